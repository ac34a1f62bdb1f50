/*
 * Drives the player through the game's scenes with faked axes, keys and pointer: walking and the
 * camera, the cell highlight, slot choice and eating, energy use, state carried through a door,
 * pickups, fainting, level-ups, outfits and debug keys. Open loads a scene and returns
 * Player.intance after three frames; Press holds a key chord and Point moves and clicks the
 * pointer on world coordinates. Tests set Input axes and must put them back to 0 themselves, or
 * the player keeps moving. Each test ends with AssertNoErrors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player's jobs through Player, HUDBagPack and what they call, on the host's game scenes: walking,
/// aiming, the bag, energy and health, skills, outfits and the debug keys.</summary>
public class PlayerTests : TestWorld
{
    /// <summary>
    /// Runs before every test's scene, giving the profile name and its folder under dataPath.
    /// </summary>
    public PlayerTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    static Player Open(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Run(3);
        return Player.intance;
    }

    static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) Input.SetKey(k, true);
        EngineLoop.Step();
        // Keys come up in reverse, one frame each, so in RightControl + F9 the F9 goes up while
        // control is still held.
        for (int i = keys.Length - 1; i >= 0; i--)
        {
            Input.SetKey(keys[i], false);
            EngineLoop.Step();
        }
    }

    static void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
        EngineLoop.Step();
    }

    /// <summary>The mouse on a world point for a frame, then (button 0 or 1) a click there.</summary>
    static void Point(float x, float y, int button = -1)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        EngineLoop.Step();
        // A negative button means hover only, used to read the highlight.
        if (button < 0) return;
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Input.SetMouseButton(button, false);
        EngineLoop.Step();
    }

    /// <summary>
    /// Comparing the joined errors with "" prints every message when it fails.
    /// </summary>
    static void AssertNoErrors() => Assert.Equal("", string.Join("\n", EngineLoop.errors));

    /// <summary>
    /// Walking moves the camera and the footstep sound; once a message dialog shows, the player
    /// stays put and the footsteps stop although the axis is still held.
    /// </summary>
    [Fact]
    public void TheCameraFollowsTheWalkAndAnOpenDialogHoldsThePlayer()
    {
        Player player = Open("Spaceship_Interior");
        Input.SetAxis("Horizontal", 1);
        EngineLoop.Run(20);
        Assert.True(FootStepmusic.intance.audio.enabled);
        // Precision 2: the camera's x matches the player's to two decimal places.
        Assert.Equal(player.transform.position.x, Camera.main.transform.position.x, 2);

        MessageDialog.intance.show("held");
        EngineLoop.Step();
        Vector3 held = player.transform.position;
        EngineLoop.Run(20);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal(held, player.transform.position);
        Assert.False(FootStepmusic.intance.audio.enabled);
        AssertNoErrors();
    }

    /// <summary>
    /// The highlight snaps to the cell under the pointer: (5.5, -2.5) lies in cell (5, -3), next to
    /// the player and green; the player's own cell is red and a cell five away is fully
    /// transparent.
    /// </summary>
    [Fact]
    public void TheHighlightIsGreenInReachRedOnThePlayersCellAndHiddenFarOff()
    {
        Player player = Open("02FarmingArea");   // on cell (4, -3)
        Point(5.5f, -2.5f);
        Assert.Equal(Color.green, player.selectionImage.color);
        Assert.Equal(new Vector3(5, -3, 0), player.selectionImage.transform.position);
        Point(4.5f, -2.5f);
        Assert.Equal(Color.red, player.selectionImage.color);
        Point(9.5f, -2.5f);
        Assert.Equal(0, player.selectionImage.color.a);
        AssertNoErrors();
    }

    [Fact]
    public void TheWheelAndAClickChooseASlotAndAFruitIsEatenThroughItsDialog()
    {
        // Scrolling down one step selects the pickaxe; clicking Slot0 selects the tomato.
        Player player = Open("02FarmingArea");
        HUDBagPack bag = HUDBagPack.intance;
        Assert.True(bag.addItemToHDU("Plant\\Fruit", "Tomato", 2));
        Input.SetAxis("Mouse ScrollWheel", -1);
        EngineLoop.Step();
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal("Pickage", bag.currentSelectedHUDItem.itemId);
        Click("Slot0");
        Assert.Equal("Tomato", bag.currentSelectedHUDItem.itemId);

        (player.Player_Health, player.Player_Energy) = (5, 20);
        Point(12.5f, -2.5f, 1);   // out of reach: the right click goes to the held fruit
        Assert.True(ConfirmDialog.intance.isopen);
        // Sixty frames let the dialog's fade finish before yes is clicked; eating one of 2
        // tomatoes takes health from 5 to 7 and energy from 20 to 30.
        EngineLoop.Run(60);
        Click("yesBtn");
        Assert.Equal((7f, 30f, 1), (player.Player_Health, player.Player_Energy, bag.hudItems[0].NoOfItem));
        AssertNoErrors();
    }

    [Fact]
    public void EnergyIsSpentOnlyWithAToolHeldAndNoMenuOpen()
    {
        // Energy is spent only when the selected slot is a tool and no menu is open: the first two
        // calls leave 50, and after Alpha1 one point is spent.
        Player player = Open("02FarmingArea");
        HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Tomato", 1);
        GameManager.isMenuOpen = true;
        player.DecreseEnergy(1);
        GameManager.isMenuOpen = false;
        Click("Slot0");
        player.DecreseEnergy(1);
        Assert.Equal(50, player.Player_Energy);
        Press(KeyCode.Alpha1);
        player.DecreseEnergy(1);
        Assert.Equal(49, player.Player_Energy);
        AssertNoErrors();
    }

    [Fact]
    public void SpentEnergyAndFreeCraftingLastThroughADoor()
    {
        // Two points spent and free crafting switched on with RightControl + F9, then the walk
        // through the door; the same Player object arrives with 48 energy and crafting still free.
        Player player = Open("02FarmingArea");
        Press(KeyCode.Alpha1);
        player.DecreseEnergy(2);
        Press(KeyCode.RightControl, KeyCode.F9);
        Input.SetAxis("Vertical", 1);   // up into the farm's door to the flight deck
        // Loops frames until the flight deck is active, with the up axis still held.
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "01SpaceShipFlightdeck");
        Input.SetAxis("Vertical", 0);
        EngineLoop.Run(60);
        Assert.Same(player, Player.intance);
        Assert.Equal((48f, true), (Player.intance.Player_Energy, Player.intance.craftFree));
        AssertNoErrors();
    }

    [Fact]
    public void AnItemThatDoesNotFitStaysOutOfTheBag()
    {
        // Seven full stacks of RedShroom fill the bag, so walking over the tomato leaves it in the
        // scene and shows the full-bag toast.
        Player player = Open("02FarmingArea");
        Assert.True(HUDBagPack.intance.addItemToHDU("Plant\\Collectable", "RedShroom", 7 * HUDBagPack.BAG_MAX_LIMIT));
        Input.SetAxis("Horizontal", -1);   // over the tomato lying at (2.5, -2.5)
        EngineLoop.Run(25);
        Input.SetAxis("Horizontal", 0);
        EngineLoop.Run(20);
        Assert.NotNull(Object.FindObjectOfType<Fruit>());
        Assert.DoesNotContain(HUDBagPack.intance.hudItems, i => i.itemId == "Tomato");
        Assert.StartsWith("Your inv", MessageToast.intance.messageLebel.text);
    }

    /// <summary>The tomato walked over and straight back is taken once; two logs on one spot, taken in one step, are
    /// the first collecting level.</summary>
    [Fact]
    public void APickupIsTakenOnceAndTwoLogsAtOnceGiveTheFirstCollectingLevel()
    {
        // A second log is spawned on the farm's log so both are taken in one step.
        Player player = Open("02FarmingArea");
        Object.Instantiate(Resources.Load<GameObject>("Rock\\Wood")).transform.position = new Vector3(1.5f, -2.5f, 0);   // on the farm's log
        // Left for 16 frames onto the tomato, back right 6, still 40, then left 25 onto the logs,
        // and a stop.
        foreach ((int axis, int frames) in new[] { (-1, 16), (1, 6), (0, 40), (-1, 25), (0, 5) })
        {
            Input.SetAxis("Horizontal", axis);
            EngineLoop.Run(frames);
        }
        Assert.Equal((1, 2), (HUDBagPack.intance.hudItems.Find(i => i.itemId == "Tomato").NoOfItem, HUDBagPack.intance.hudItems.Find(i => i.itemId == "Wood").NoOfItem));
        // The first collecting level shows one message and raises total energy to 60.
        Assert.Equal((1, 60f), (player.collectMessgae, player.totalPlayerEnergy));
        Assert.StartsWith("\nCongratulations, you are now level 1 with Collecting!", MessageDialog.intance.messagelbl.text);
        AssertNoErrors();
    }

    [Fact]
    public void FaintingWakesThePlayerInTheShipAtHalfHealth()
    {
        // Zero health sends the player to the ship: at SpawnMorning with health 5, energy 25 and
        // the next day.
        Open("02FarmingArea").Player_Health = 0;
        int day = DayCycle.intance.currentDateTime.dayFromStartng;
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "Spaceship_Interior");
        EngineLoop.Run(3);
        Player player = Player.intance;
        Assert.Equal(GameObject.Find("SpawnMorning").transform.position, player.transform.position);
        Assert.Equal((5f, 25f, day + 1), (player.Player_Health, player.Player_Energy, DayCycle.intance.currentDateTime.dayFromStartng));
        Assert.StartsWith("You were knocked out!", MessageDialog.intance.messagelbl.text);
        EngineLoop.Run(60);
        Click("MessageDialog/okBtn");
        // The clock runs 2300 frames after the dialog closes, reaching hour 7.
        EngineLoop.Run(2300);   // the clock runs on
        Assert.Equal(7, DayCycle.intance.currentDateTime.Hour);
        AssertNoErrors();
    }

    [Fact]
    public void AFarmingCountRaisesTheLevelWithItsMessageAndTheWaterTank()
    {
        // Setting farmingLevel to 1 raises the level on the next frame: the message count, the
        // PlayerPrefs key with the profile name appended, the congratulation dialog and the
        // menu-open flag while it shows.
        Player player = Open("Spaceship_Interior");
        player.farmingLevel = 1;
        EngineLoop.Step();

        Assert.Equal(1, player.FarmMessgae);
        Assert.Equal(1, PlayerPrefs.GetInt("FramingplayerlevelAlice"));
        Assert.StartsWith("\nCongratulations, you are now level 1 with Farming!", MessageDialog.intance.messagelbl.text);
        Assert.True(GameManager.isMenuOpen);
        EngineLoop.Run(60);
        Click("MessageDialog/okBtn");
        EngineLoop.Run(60);
        Assert.False(GameManager.isMenuOpen);
        // After the dialog closes the water tank holds 25 and the first farming sprite is the blue
        // image.
        Assert.Equal(25, FarmingTool.instance.totalWaterInGun);
        Assert.Same(player.blueimage, player.FramingSprite[0].sprite2D);
        AssertNoErrors();
    }

    [Fact]
    public void ACaveLevelFlagOpensTheNextLevel()
    {
        // The flag is set before the scene loads so the player reads it at start: Level2 opens,
        // Level3 stays off.
        PlayerPrefs.SetString("Level1Alice", "Level1");
        Player player = Open("Spaceship_Interior");
        Assert.True(player.Level2.activeSelf);
        Assert.False(player.Level3.activeSelf);
    }

    [Fact]
    public void APartButtonThenASuitButtonChangeTheOutfit()
    {
        // InputFile runs the written lines as button presses; Suit1's collider is off on a new
        // game, so its press changes nothing and the head keeps its hair controller.
        Player player = Open("Spaceship_Interior");
        Assert.False(GameObject.Find("Suit1").GetComponent<BoxCollider>().enabled);   // locked on a new game
        string file = Path.Combine(dataPath, "input.txt");
        File.WriteAllLines(file, new[] { "button Hair_Button", "button Suit0", "button Suit1" });
        Assert.True(InputFile.Run(file));
        Assert.Equal(Color.gray, player.Hair_Button.color);
        Assert.Equal("Collider_hair", GameObject.Find("head").GetComponent<Animator>().runtimeAnimatorController.name);   // Suit1 stays off
        AssertNoErrors();
    }

    [Fact]
    public void TheDebugKeysRefillGiveGoldAndDustAndFreeCrafting()
    {
        // RightControl + F1 refills health and energy to 10 and 50, + F5 gives 100000 gold and 100
        // dust, + F9 frees crafting; LeftShift alone adds 10000 gold.
        Player player = Open("Spaceship_Interior");
        PlayerData data = PlayerDataManager.intance.playerData;
        (player.Player_Health, player.Player_Energy) = (3, 5);
        Press(KeyCode.RightControl, KeyCode.F1);
        Assert.Equal((10f, 50f), (player.Player_Health, player.Player_Energy));
        Press(KeyCode.RightControl, KeyCode.F5);
        Assert.Equal((100000f, 100), (data.PlayerGold, data.playerDust));
        Press(KeyCode.RightControl, KeyCode.F9);
        Assert.True(player.craftFree);
        Press(KeyCode.LeftShift);
        Assert.Equal(110000f, data.PlayerGold);
        AssertNoErrors();
    }
}
