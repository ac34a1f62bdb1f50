/*
 * Plays the game through the engine loop: each test starts a new game from the menu, travels
 * between scenes by spawn point and drives tools with simulated keys, mouse and frames. StartGame
 * and GoTo load a scene and wait until it is active. Use presses a number key, then clicks a cell
 * while keeping the mouse on it as the camera moves. CloseMessage dismisses the dialog that
 * level-ups and warnings open. Progress is read back from the player's bag and data, from
 * PlayerPrefs keys ending in the player's name, and from files in the player's data folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Trees, rocks, minerals, pickups, the caves and the rooms' random items, through the scenes the host
/// builds: the farm's woods, the cave Level1..Level10 and the rooms.</summary>
public class NatureTests : TestWorld
{
    /// <summary>Steps the pickaxe's shot takes to play through: 4 sprites at 12 fps.</summary>
    static readonly int ShotSteps = (int)(4 / 12f / EngineLoop.frameTime) + 2;

    /// <summary>
    /// Loads the menu first so NewGame runs from it; the assert stops the test at once if the new
    /// game is refused.
    /// </summary>
    static void StartGame(string scene)
    {
        SceneManager.LoadScene("MenuScreen");
        EngineLoop.Run(2);
        Assert.True(Scenes.NewGame("Alice", false));
        GoTo(scene);
    }

    /// <summary>
    /// Takes a scene name with an optional spawn point after '@'.
    /// </summary>
    static void GoTo(string scene)
    {
        // The load goes through the save system so the player appears on the named spawn point.
        PixelCrushers.SaveSystem.LoadScene(scene);
        // Only the part before '@' is compared, so "Level1@CaveEntrance" waits for the scene
        // "Level1".
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene.Split('@')[0]);
        // A few more frames let the scene's objects start before the test reads them.
        EngineLoop.Run(10);
    }

    /// <summary>Number key KEY, then a left click on the cell (the player stands on (4, -3)) and the shot.</summary>
    static void Use(KeyCode key, int x, int y, int after = 0)
    {
        // The point is re-aimed each frame because the camera follows the player and moves the
        // cell's screen point; adding 0.5 aims at the cell's centre, so cell (5, -4) is aimed at
        // world (5.5, -4.5).
        void Step() { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x + 0.5f, y + 0.5f, 0)); EngineLoop.Step(); }   // on the cell while the camera moves
        // The key is held for one frame and released on the next so the hot bar registers one
        // selection before the click.
        Input.SetKey(key, true);
        Step();
        Input.SetKey(key, false);
        Step();
        Input.SetMouseButton(0, true);
        Step();
        Input.SetMouseButton(0, false);
        // The extra frames give time to whatever the hit starts, such as a tree's fall or a drop
        // reaching the bag.
        for (int i = 0; i < ShotSteps + after; i++) Step();
    }

    static void CloseMessage()
    {
        // The dialog is given time to appear before its OK button is pressed, and time to close
        // afterwards.
        EngineLoop.Run(60);
        MessageDialog.intance.okBtn.gameObject.SendMessage("OnClick");
        EngineLoop.Run(30);
    }

    static string Message => MessageDialog.intance.messagelbl.text;

    [Fact]
    public void ATreeSeedGrowsIntoATreeThatFallsIntoWoodAndAStumpThatBreaksIntoWood()
    {
        StartGame("02FarmingArea@SpawnMorning");
        HUDBagPack.intance.addItemToHDU("Plant\\Seed", "TreeSeed", 1);
        Use(KeyCode.Alpha2, 5, -4, 10);   // the pickaxe takes up the farm's path there
        Use(KeyCode.Alpha4, 5, -4);   // the seed, on the free 3x3 area
        // Planting on cell 5 puts the tree at the cell's centre, x 5.5; Single also checks that
        // only one tree is there.
        Assert.Single(Object.FindObjectsOfType<Tree>(), t => t.transform.position.x == 5.5f);
        Assert.DoesNotContain(HUDBagPack.intance.hudItems, s => s.itemId == "TreeSeed" && s.NoOfItem > 0);
        CloseMessage();   // farming level 1

        GoTo("Spaceship_Interior@SpawnMorning");
        // Thirty-one days take the seed from planting to its grown summer sprite.
        for (int day = 0; day < 31; day++) DayCycle.intance.currentDateTime.addDay();   // slept
        GoTo("02FarmingArea@SpawnMorning");
        Tree tree = Object.FindObjectsOfType<Tree>().Single(t => t.transform.position.x == 5.5f);
        Assert.Same(tree.seasonSprite[1].progressImage[4], tree._spriteRender.sprite);   // summer's last stage
        Steamworks.SteamUserStats.RequestCurrentStats();   // as the game's achievement check does
        // One hit per point of the tree's strength, each with time to play, and then one more.
        for (int hit = 0; hit < tree.strogness; hit++) Use(KeyCode.Alpha2, 5, -4, 50);
        Use(KeyCode.Alpha2, 5, -4, 300);   // the last: it falls
        // Unity's equality makes a destroyed object equal null, so this checks that the tree is
        // gone.
        Assert.True(tree == null);
        Assert.Contains("TREE_DEMO", Steamworks.SteamUserStats.Achieved);
        foreach (Wood wood in Object.FindObjectsOfType<Wood>())
        {
            Player.intance.transform.position = wood.transform.position;   // walked over the wood out of reach
            EngineLoop.Run(30);
        }
        // Several wood pieces may fall, so only a lower bound is checked.
        Assert.True(HUDBagPack.intance.hudItems.Single(s => s.itemId == "Wood").NoOfItem >= 2);

        CloseMessage();   // collecting level 1
        Player.intance.transform.position = Object.FindObjectsOfType<Seed>().Single(s => s.basicId == "TreeSeed").transform.position;   // walked over the seed it threw
        EngineLoop.Run(30);
        Player.intance.transform.position = new Vector3(4, -3, 0);
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemId == "TreeSeed" && s.NoOfItem == 1);
        TreeRoot stump = Object.FindObjectOfType<TreeRoot>();
        Use(KeyCode.Alpha2, 5, -4);
        Use(KeyCode.Alpha2, 5, -4, 5);
        Assert.True(stump == null);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AMineralNeedsTheCollectingLevelThenBreaksAfterItsStrengthIntoItsDrop()
    {
        StartGame("Level1@CaveEntrance");
        // The mineral is placed on a cell within reach of the player at the cave entrance.
        GameObject mineral = GameManager.createObjectOnTileM(new Vector2(4, -2), "Rock", "Mineral");
        EngineLoop.Step();
        Use(KeyCode.Alpha2, 4, -2);
        Assert.Equal("\nYou collection level is too low for this mineral.", Message);
        CloseMessage();

        // The collecting level is stored in PlayerPrefs under a key ending in the player's name;
        // level 1 is enough for this mineral.
        PlayerPrefs.SetInt("CollectplayerlevelAlice", 1);
        float energy = Player.intance.Player_Energy;
        // The first hit leaves the mineral standing; the second, with extra frames, breaks it, and
        // each hit costs one energy.
        Use(KeyCode.Alpha2, 4, -2);
        Assert.True(mineral != null);
        Use(KeyCode.Alpha2, 4, -2, 10);
        Assert.True(mineral == null);
        Assert.Equal((2, energy - 2), (Player.intance.minerals, Player.intance.Player_Energy));
        Assert.NotNull(Object.FindObjectsOfType<CollectableItem>().FirstOrDefault(c => c.transform.position.y > -2));   // its gem or metal
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ACaveRockBreaksIntoADropThatIsPickedUpAndCountedAndTheHundredthOpensTheNextLevel()
    {
        StartGame("Level1@CaveEntrance");
        Rock rock = Object.FindObjectsOfType<Rock>().First(r => r.transform.position.x == 5 && r.transform.position.y < -1);   // planted on the floor
        // The player is moved beside the rock, with y kept at -4 or above so the player stays
        // clear of the exit.
        Player.intance.transform.position = new Vector3(4, Mathf.Max(rock.transform.position.y, -4), 0);   // walked up beside it, clear of the exit
        EngineLoop.Run(5);
        // With the count at 99, this break makes it 100 and opens the next level.
        PlayerPrefs.SetInt("rockGetCountLevel1Alice", 99);
        Use(KeyCode.Alpha2, 5, (int)rock.transform.position.y, 60);   // broken, its drop widens its reach and comes to the bag
        Assert.True(rock == null);
        Assert.Equal(100, PlayerPrefs.GetInt("rockGetCountLevel1Alice"));
        Assert.Equal(1, PlayerDataManager.intance.playerData.PlayerReputationRacee[2]);   // zores
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemType.StartsWith("Rock") && s.NoOfItem == 1);
        EngineLoop.Run(60);
        Assert.Contains("You can now access Level 2 of the caves.", Message);
        Assert.Equal("Level1", PlayerPrefs.GetString("Level1Alice"));

        // A count already at 100 shows its message on entering Level7, so the check also runs when
        // a scene loads.
        PlayerPrefs.SetInt("rockGetCountLevel7Alice", 100);
        GoTo("Level7@CaveEntrance");
        Assert.Contains("You can now access Level 8 of the caves.", Message);
    }

    [Fact]
    public void TheWoodsPlantOffTheirClearingAndAddYoungTreesOnceTheirSpawnDayHasPassed()
    {
        StartGame("02FarmingArea@SpawnMorning");
        RandomTreePlantingNew woods = Object.FindObjectOfType<RandomTreePlantingNew>();
        Assert.NotEmpty(Object.FindObjectsOfType<Tree>());
        Assert.All(Object.FindObjectsOfType<Tree>(), t => Assert.True(t.transform.position.x < -8));   // none on the clearing, cells -8..-5
        (DayCycle.intance.currentDateTime._date, DayCycle.intance.currentDateTime.currentSession) = (29, 2);   // the fall's last day
        // Seeding the generator fixes the roll, so initSpawnTime gives a known spawn date.
        Random.InitState(2);   // two days on
        woods.initSpawnTime();
        // Counted from the fall's last day, the spawn date falls in season 3 on day 1.
        Assert.Equal((3, 1), (woods.nextSpawnSeason, woods.nextSpawnDay));

        int trees = Object.FindObjectsOfType<Tree>().Length;
        (DayCycle.intance.currentDateTime._date, DayCycle.intance.currentDateTime.currentSession) = (14, 4);   // the winter's last day
        Random.InitState(2);
        woods.initSpawnTime();
        // From the winter's last day, the season wraps around to 0.
        Assert.Equal((0, 1), (woods.nextSpawnSeason, woods.nextSpawnDay));
        GoTo("Spaceship_Interior@SpawnMorning");
        GoTo("02FarmingArea@SpawnMorning");
        Assert.Equal(trees, Object.FindObjectsOfType<Tree>().Length);   // the spring's day is still to come

        (DayCycle.intance.currentDateTime._date, DayCycle.intance.currentDateTime.currentSession, DayCycle.intance.currentDateTime._dayOfYear) = (0, 1, 30);   // the summer's first day: a later season, an earlier day
        // The trip to the ship and back reloads the farm, so the woods compare the date with their
        // spawn date again.
        GoTo("Spaceship_Interior@SpawnMorning");
        GoTo("02FarmingArea@SpawnMorning");
        Assert.True(Object.FindObjectsOfType<Tree>().Length > trees);
        Assert.Contains(Object.FindObjectsOfType<Tree>(), t => t.Age <= 4);   // the new ones young
    }

    [Fact]
    public void ARoomsRandomItemComesBackAtItsSpotUntilTakenThenStaysGone()
    {
        StartGame("Spaceship_Interior@SpawnMorning");
        // One of the day's listed items that lies in the seed shop or the farm building.
        RandomItemInfo seeds = RandomItem.Instance.FiveRandomItems.First(i => i.SceneName == "SEEDS" || i.SceneName == "FARM");
        string room = seeds.SceneName + "@Inside";
        GoTo(room);
        // Single also checks that the room holds exactly one copy of it.
        CollectableItem item = Object.FindObjectsOfType<CollectableItem>().Single(c => c.ItemId == seeds.Id);
        Vector3 spot = item.transform.position;

        GoTo("Spaceship_Interior@SpawnMorning");
        GoTo(room);
        item = Object.FindObjectsOfType<CollectableItem>().Single(c => c.ItemId == seeds.Id);
        Assert.Equal(spot, item.transform.position);
        Player.intance.transform.position = spot;   // walked onto it
        EngineLoop.Run(30);
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemId == seeds.Id && s.NoOfItem == 1);

        GoTo("Spaceship_Interior@SpawnMorning");
        GoTo(room);
        Assert.DoesNotContain(Object.FindObjectsOfType<CollectableItem>(), c => c.ItemId == seeds.Id);
        // Taking the item removes it from the list, leaving four.
        Assert.Equal(4, RandomItem.Instance.FiveRandomItems.Count);
        Assert.True(File.Exists(Path.Combine(dataPath, "Alice", "Random_Items_Change.ms")));
    }

    [Fact]
    public void AMoonCrystalPickedUpInACaveLeavesTheRoomsRandomMoonCrystalInItsRoom()
    {
        StartGame("Level1@CaveEntrance");
        RandomItemInfo listed = RandomItem.Instance.FiveRandomItems.Single(i => i.Id == "MoonCrystal");   // FARM's on this seed
        // The first moon crystal found on the cave floor, not the room's listed one.
        Player.intance.transform.position = Object.FindObjectsOfType<CollectableItem>().First(c => c.ItemId == "MoonCrystal").transform.position;   // walked onto one
        EngineLoop.Run(30);
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemId == "MoonCrystal" && s.NoOfItem == 1);
        GoTo(listed.SceneName + "@Inside");
        // The crystal listed for the room is still there after a cave crystal is taken.
        Assert.Contains(Object.FindObjectsOfType<CollectableItem>(), c => c.ItemId == "MoonCrystal");
        Assert.Empty(EngineLoop.errors);
    }
}
