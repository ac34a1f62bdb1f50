/*
 * Drives the farm scene with simulated mouse clicks, key presses and scene loads, then checks
 * tilemap layers, bag counts, crop state and player data. The constructor runs before every test:
 * it marks a new game for a named save folder, clears the static rain flag and loads the farm at
 * its morning spawn. The helpers build on one another. Click aims at a cell's centre and waits out
 * a shot, Hold picks a bag slot, Sow chains the two to plough, water and plant, and NextDay passes
 * a night through the ship. Each test ends by asserting that the engine loop logged no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Farming on the host's farm (02FarmingArea): the farming gun, seeds to crops to harvest, fertiliser and
/// the bars, sprinklers, paths, the plots, and the farm kept across scene loads. The player stands on cell (4, -3);
/// the cells around it are in reach.</summary>
public class FarmTests : TestWorld
{
    /// <summary>
    /// Cell is one step right of the player's cell (4, -3), and Up is the cell directly above Cell;
    /// both are in reach without moving.
    /// </summary>
    static readonly Vector3Int Cell = new Vector3Int(5, -3, 0), Up = new Vector3Int(5, -2, 0);
    /// <summary>
    /// Engine steps for a tool's shot are a third of a second of frames plus two spare. With a
    /// frame time of 0.02 s, 0.333 / 0.02 = 16.67, which truncates to 16, giving 18 steps.
    /// </summary>
    static readonly int ShotSteps = (int)(4 / 12f / EngineLoop.frameTime) + 2;
    /// <summary>
    /// Read on each use rather than cached, so after a Go the tests see whatever instance the grid
    /// holds at that moment.
    /// </summary>
    FarmingGrid Farm => FarmingGrid.instance;

    public FarmTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        // The save name's folder under dataPath is created before the first load, so saving during
        // a test has a folder to write into.
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
        DayCycle.RainTime = false;   // a static of the game: an earlier test's rain stays
        // The text after '@' names the spawn point; Go strips it off when waiting for the scene.
        Go("02FarmingArea@SpawnMorning");
    }

    /// <summary>
    /// Loads through the save system, which takes "Scene@Spawn", then steps until the active
    /// scene's name matches. For "02FarmingArea@SpawnMorning", the split leaves "02FarmingArea".
    /// Five more steps let the new scene's objects run their first updates before a test reads
    /// them.
    /// </summary>
    static void Go(string scene)
    {
        PixelCrushers.SaveSystem.LoadScene(scene);
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene.Split('@')[0]);
        EngineLoop.Run(5);
    }

    /// <summary>Sleeps in the ship and comes back to the farm the next morning.</summary>
    static void NextDay()
    {
        Go("Spaceship_Interior@SpawnMorning");
        // Sleep is triggered on the player directly, not through the bed, and 100 steps give the
        // day summary time to open before it is closed.
        Player.intance.OnPlayerSleep();
        EngineLoop.Run(100);
        Player.intance.summaryDialog.GetComponent<DaySummaryDialog>().close();
        Go("02FarmingArea@SpawnMorning");
    }

    /// <summary>The mouse on the cell's centre, a click of the button, and time for a tool's shot.</summary>
    static void Click(Vector3Int cell, int button = 0)
    {
        // Cell to world centre on the main tilemap, then to screen space, so the tool aims at
        // exactly that cell.
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameManager.mainTileMap.GetCellCenterWorld(cell));
        // A step with the mouse already in place, so frame logic sees the new position before the
        // press.
        EngineLoop.Step();
        // Held for one frame and then released, which is a single click; button 1 is the right
        // button, used here to harvest and to open the plot dialog.
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Input.SetMouseButton(button, false);
        EngineLoop.Run(ShotSteps);
    }

    /// <summary>Selects the bag slot holding id (or the hot bar's tool) by clicking it.</summary>
    internal static void Hold(string id)
    {
        // Takes the first slot with this id that is a tool or holds at least one item. Inactive
        // children are included, so hidden slots count too. First throws when nothing matches.
        HUDItem slot = HUDBagPack.intance.GetComponentsInChildren<HUDItem>(true).First(s => s.itemId == id && (s.isTool || s.NoOfItem > 0));
        // Runs the slot's NGUI click handlers as a real click would, then steps once so the
        // selection takes effect.
        EventDelegate.Execute(slot.GetComponent<UIEventTrigger>().onClick);
        EngineLoop.Step();
    }

    /// <summary>
    /// Sums over every slot, so a stack split across slots counts in full; an absent id gives 0.
    /// </summary>
    static int Count(string id) => HUDBagPack.intance.hudItems.Where(s => s.itemId == id).Sum(s => s.NoOfItem);

    /// <summary>
    /// Matches on an exact x and a floored y, so a crop drawn above its cell's base still matches.
    /// For example, y -2.5 floors to row -3. Returns null when no crop matches.
    /// </summary>
    static Crop CropOn(Vector3Int cell) => Object.FindObjectsOfType<Crop>().FirstOrDefault(c => c.transform.position.x == cell.x && Mathf.Floor(c.transform.position.y) == cell.y);

    /// <summary>Ploughs and waters the cell, then sows the seed from the bag.</summary>
    void Sow(string seed, Vector3Int cell, bool water = true)
    {
        Hold("FarmingTool");
        // On a bare cell, the gun's first shot ploughs and the second waters. A grassy cell needs
        // one more shot first, which is why tests clear Up before sowing there.
        Click(cell);
        if (water) Click(cell);
        // Exactly one seed is added, so a sown seed leaves the count at 0 and a refused one leaves
        // it at 1.
        HUDBagPack.intance.addItemToHDU("Plant\\Seed", seed, 1, 0);
        Hold(seed);
        Click(cell);
        EngineLoop.Run(100);
        if (MessageDialog.intance.isopen) MessageDialog.intance.okBtn.gameObject.SendMessage("OnClick");   // the farming level's message
        EngineLoop.Run(30);
    }

    static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        EngineLoop.Step();
        Input.SetKey(key, false);
        EngineLoop.Step();
    }

    [Fact]
    public void TheGunVacuumsGrassIntoTheBagPloughsAndWatersFromItsTankWhichThePondRefills()
    {
        // Energy is read before any shot, so the last assert shows that the shots cost energy.
        float energy = Player.intance.Player_Energy;
        // Up starts with grass: the first shot clears the grass tile and puts one Grass in the
        // bag.
        Click(Up);
        Assert.Null(Farm.grassLayer.GetTile(Up));
        Assert.Equal(1, Count("Grass"));
        Click(Up);
        Assert.Same(Farm.tilledTile, Farm.tilledLayer.GetTile(Up));
        Click(Up);
        Assert.Same(Farm.wateredTile, Farm.waterLayer.GetTile(Up));
        // One watering shot takes one unit from the tank.
        Assert.Equal(FarmingTool.instance.totalWaterInGun - 1, FarmingTool.instance.currentWaterInGun);
        // The bar shows current over total, so 14/15 means one of fifteen units spent, compared to
        // three decimals.
        Assert.Equal(14f / 15, PlayerInfoUI.intance.waterGunBar.fillAmount, 3);
        Assert.True(Player.intance.Player_Energy < energy);

        Player.intance.transform.position = new Vector3(10, -3, 0);   // at the pond's edge
        EngineLoop.Run(5);
        // A shot at the pond cell beside the player refills the tank to its total.
        Click(new Vector3Int(11, -3, 0));
        Assert.Equal(FarmingTool.instance.totalWaterInGun, FarmingTool.instance.currentWaterInGun);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SownWateredEachDayTheTomatoGrowsASpriteADayIsHarvestedRipeAndRegrows()
    {
        Sow("TomatoSeed", Cell);
        Crop crop = CropOn(Cell);
        Assert.Equal(0, Count("TomatoSeed"));
        Assert.Equal("Tomato0", crop._spriteRender.sprite.name);
        Hold("FarmingTool");
        // Race index 3's reputation; the checks below expect it to rise by exactly one per tomato
        // harvested.
        double plants = PlayerDataManager.intance.playerData.PlayerReputationRacee[3];
        for (int day = 1; day <= 7; day++)
        {
            NextDay();
            crop = CropOn(Cell);
            // Each value is paired with its day, so a failure names the day. The sprite follows
            // min(day, 3), giving Tomato1 on day 1 and Tomato3 from day 3, except on day 6.
            Assert.Equal((day, "Tomato" + (day == 6 ? 2 : Mathf.Min(day, 3))), (day, crop._spriteRender.sprite.name));   // regrown two days after its harvest
            Assert.Equal(plants + Count("Tomato"), PlayerDataManager.intance.playerData.PlayerReputationRacee[3]);   // a gain per harvest, none per load
            Click(Cell, 1);   // a right click harvests only a ripe crop
            // Traced: days 1 to 4 harvest nothing, so the count stays 0. Day 5 makes 1, day 6
            // stays at 1 while the plant regrows, and day 7 makes 2.
            Assert.Equal((day, day < 5 ? 0 : day < 7 ? 1 : 2), (day, Count("Tomato")));
            Assert.Equal(plants + Count("Tomato"), PlayerDataManager.intance.playerData.PlayerReputationRacee[3]);
            // A left click with the held gun waters the cell, so the crop survives the night.
            Click(Cell);
        }
        Assert.Equal("Tomato2", crop._spriteRender.sprite.name);   // renewable: it stays and grows back
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ACropLeftDryDiesTheNextDay()
    {
        Sow("TomatoSeed", Cell, false);
        Assert.NotNull(CropOn(Cell));
        NextDay();
        EngineLoop.Run(5);
        Assert.Null(CropOn(Cell));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ASeedOutOfSeasonOrOnSoilNotPloughedIsNotSown()
    {
        // Pumpkin is refused in this season: the seed stays in the bag and a toast names the
        // reason.
        Sow("PumpkinSeed", Cell);
        Assert.Null(CropOn(Cell));
        Assert.Equal(1, Count("PumpkinSeed"));
        Assert.StartsWith("Pumpkin Out Of", MessageToast.intance.messageLebel.text);

        HUDBagPack.intance.addItemToHDU("Plant\\Seed", "TomatoSeed", 1, 0);
        Hold("TomatoSeed");
        // (4, -4) is never ploughed in this test, so the tomato seed must stay in the bag.
        Click(new Vector3Int(4, -4, 0));
        Assert.Null(CropOn(new Vector3Int(4, -4, 0)));
        Assert.Equal(1, Count("TomatoSeed"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void FertiliserAndAGoldBarFertiliseTheTilledCellAndTheCropOnItOnceEach()
    {
        Sow("TomatoSeed", Cell);
        Crop crop = CropOn(Cell);
        int quality = crop.quality;
        double reputation = PlayerDataManager.intance.playerData.PlayerReputationRacee[0];
        HUDBagPack.intance.addItemToHDU("Object", "Fertilizer", 1, 0);
        Hold("Fertilizer");
        Click(Cell);
        Assert.Same(Farm.fertilizerTile, Farm.fertilizeLayer.GetTile(Cell));
        Assert.True(crop.isFertilize && crop.quality >= Mathf.Min(quality + 10, 80));   // 10..19 more, at most 80
        // The one fertiliser is used up, and race index 0's reputation rises by one.
        Assert.Equal((0, reputation + 1), (Count("Fertilizer"), PlayerDataManager.intance.playerData.PlayerReputationRacee[0]));

        Hold("FarmingTool");
        // Two gun shots on Up, the first clearing the grass and the second tilling, leave it
        // unwatered before the gold bar goes on.
        Click(Up);
        Click(Up);
        HUDBagPack.intance.addItemToHDU("Rock", "Goldbar", 1, 0);
        Hold("Goldbar");
        Click(Up);
        Assert.Same(Farm.fertilizerTile, Farm.fertilizeLayer.GetTile(Up));
        Assert.Equal(0, HUDBagPack.intance.GetComponentsInChildren<HUDItem>(true).Where(s => s.itemId == "Goldbar").Sum(s => s.NoOfItem));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheSprinklerTakenUpWithThePickaxeAndPlacedBesideACropWatersIt()
    {
        Sow("TomatoSeed", Cell, false);
        Crop crop = CropOn(Cell);
        // Sown dry, so the crop starts unwatered.
        Assert.False(crop.isWateredOnBithDay);
        // The pickaxe at (3, -4) takes up the sprinkler: one goes into the bag, none is left in
        // the scene, and the crop is still dry.
        Key(KeyCode.Alpha2);
        Click(new Vector3Int(3, -4, 0));
        Assert.Equal(1, Count("Sprinkler"));
        Assert.Null(Object.FindObjectOfType<Sprinkler>());
        Assert.False(crop.isWateredOnBithDay);

        Hold("Sprinkler");
        // Placed at (4, -4), beside Cell; two steps later the crop and its cell both count as
        // watered.
        Click(new Vector3Int(4, -4, 0));
        EngineLoop.Run(2);
        Assert.Equal(0, Count("Sprinkler"));
        Assert.True(crop.isWateredOnBithDay);
        Assert.Same(Farm.wateredTile, Farm.waterLayer.GetTile(Cell));
        // The crop surviving the night shows that the sprinkler's watering counts, unlike the dry
        // crop in ACropLeftDryDiesTheNextDay.
        NextDay();
        Assert.NotNull(CropOn(Cell));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheWaterGunWatersTheAimedCellOnlyWithWaterInIt()
    {
        // above is sown dry; aimed is the cell left of the player's cell (4, -3).
        Vector3Int above = new Vector3Int(3, -2, 0), aimed = new Vector3Int(3, -3, 0);
        Hold("FarmingTool");
        Click(above);   // the grass vacuumed
        Sow("TomatoSeed", above, false);
        Hold("FarmingTool");
        Click(aimed);
        // A WaterGun is spawned from Resources and stepped once to start up. Its tank is then
        // emptied, so the first primaryAction must leave the aimed cell dry.
        WaterGun gun = Object.Instantiate(Resources.Load<GameObject>("Tool\\WaterGun")).GetComponent<WaterGun>();
        EngineLoop.Step();
        gun.currentWaterInGun = 0;
        gun.primaryAction("");
        Assert.Null(Farm.waterLayer.GetTile(aimed));
        // After a refill, the same action waters the aimed cell but not the crop above it.
        gun.fillWaterGun();
        gun.primaryAction("");
        Assert.Same(Farm.wateredTile, Farm.waterLayer.GetTile(aimed));
        Assert.False(CropOn(above).isWateredOnBithDay);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheStartingChestKeepsWhatItHoldsAndOnceTakenUpStaysInTheBag()
    {
        // The chest's first slot gets a JSON item entry, then a round trip through the ship shows
        // that the entry is kept.
        Object.FindObjectOfType<Chest>().items[0] = "{\"itemType\":\"Rock\",\"itemId\":\"Wood\",\"noOfItem\":1}";
        Go("Spaceship_Interior@SpawnMorning");
        Go("02FarmingArea@SpawnMorning");
        Chest chest = Object.FindObjectsOfType<Chest>().Single();
        Assert.Contains("Wood", chest.items[0]);
        chest.items[0] = "";
        Key(KeyCode.Alpha2);
        Click(new Vector3Int(4, -2, 0));
        // The save is made by hand before leaving, so the reload sees the chest as taken up.
        GameManager.intance.saveData();   // as a door does
        Go("Spaceship_Interior@SpawnMorning");
        Go("02FarmingArea@SpawnMorning");
        Assert.Empty(Object.FindObjectsOfType<Chest>());
        Assert.Equal(1, Count("Chest"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void APathTakenUpWithThePickaxeIsLaidAgainFromTheBag()
    {
        Vector3Int path = new Vector3Int(5, -4, 0);
        // (5, -4) starts as a path tile, taken up into the bag as one Pathway and laid back from
        // it.
        Assert.Same(Farm.pathTile, Farm.pathLayer.GetTile(path));
        Key(KeyCode.Alpha2);
        Click(path);
        Assert.Null(Farm.pathLayer.GetTile(path));
        Assert.Equal(1, Count("Pathway"));
        Hold("Pathway");
        Click(path);
        EngineLoop.Step();
        Assert.Same(Farm.pathTile, Farm.pathLayer.GetTile(path));
        Assert.Equal(0, Count("Pathway"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void APlotBoughtThroughItsDialogIsChargedAndStaysOpenAfterAReload()
    {
        // 600 gold, so the $500 plot leaves exactly 100.
        PlayerDataManager.intance.playerData.PlayerGold = 600;
        Player.intance.transform.position = new Vector3(1, -3, 0);
        EngineLoop.Run(5);
        Input.mousePosition = Camera.main.WorldToScreenPoint(GameManager.mainTileMap.GetCellCenterWorld(new Vector3Int(-1, -3, 0)));
        Input.SetMouseButton(1, true);   // held: NO closes the dialog all the same
        // 150 steps for the dialog to show; choosing Option3 must then close it while the button
        // is still held.
        EngineLoop.Run(150);
        GameObject.Find("Option3").SendMessage("OnClick");
        EngineLoop.Run(60);
        Assert.False(ChatDialoagUIManager.intance.isopen);
        Input.SetMouseButton(1, false);
        // A fresh right click on the same cell reopens the dialog, and Option0 accepts the $500
        // price.
        Click(new Vector3Int(-1, -3, 0), 1);
        EngineLoop.Run(150);
        Assert.Contains("$500", ChatDialoagUIManager.intance.displayText.text);
        GameObject.Find("Option0").SendMessage("OnClick");
        EngineLoop.Run(5);
        Assert.Equal(100, PlayerDataManager.intance.playerData.PlayerGold);
        Assert.Null(GameObject.Find("Plot1"));
        Player.intance.transform.position = new Vector3(0, -3, 0);
        EngineLoop.Run(5);
        if (MessageDialog.intance.isopen) MessageDialog.intance.okBtn.gameObject.SendMessage("OnClick");   // the collecting level's message
        HUDBagPack.intance.addItemToHDU("Object", "Sprinkler", 1, 0);
        Hold("Sprinkler");
        Click(new Vector3Int(-1, -4, 0));   // on the bought plot
        Assert.Equal(0, Count("Sprinkler"));
        Go("Spaceship_Interior@SpawnMorning");
        Go("02FarmingArea@SpawnMorning");
        Assert.Null(GameObject.Find("Plot1"));
        Assert.Null(Farm.waterLayer.GetTile(new Vector3Int(0, -4, 0)));   // the farm's cell on its right: not its own
        Assert.NotNull(GameObject.Find("Plot2"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheFarmComesBackAfterTheSceneIsLeftWithARainyDayCountingAsWatering()
    {
        Sow("TomatoSeed", Cell);
        int quality = CropOn(Cell).quality;
        // Leaving and returning reloads the farm from its saved state. The crop keeps age 0 and
        // its quality, along with its tilled and watered tiles.
        Go("Spaceship_Interior@SpawnMorning");
        Go("02FarmingArea@SpawnMorning");
        Crop crop = CropOn(Cell);
        Assert.Equal((0, quality), (crop.Age, crop.quality));
        Assert.Same(Farm.tilledTile, Farm.tilledLayer.GetTile(Cell));
        Assert.Same(Farm.wateredTile, Farm.waterLayer.GetTile(Cell));
        Assert.Single(Object.FindObjectsOfType<Sprinkler>());   // the starting objects came once
        Assert.Single(Object.FindObjectsOfType<Fertilizer>());

        // Two nights pass after the hand watering; a rain date of today then makes the third night
        // count as watered.
        NextDay();
        NextDay();
        PlayerPrefs.SetString(DayCycle.STR_LAST_RAIN_DAY, JsonUtility.ToJson(DayCycle.intance.currentDateTime));   // it rained today
        NextDay();
        Assert.False(CropOn(Cell).isDeath);   // three days from its last watering by hand
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ADeadCropTakenUpWithThePickaxeGivesItsDeadFruitWhichAFullBagThrowsOnTheGround()
    {
        Sow("TomatoSeed", Cell);
        Hold("FarmingTool");
        Click(Up);   // the grass vacuumed
        Sow("TomatoSeed", Up);
        // Three nights with no more watering leave both crops dead.
        for (int day = 0; day < 3; day++) NextDay();
        Assert.True(CropOn(Cell).isDeath && CropOn(Up).isDeath);
        Key(KeyCode.Alpha2);
        // The pickaxe on Up removes the dead crop and puts one DeadTomato, and no Tomato, in the
        // bag.
        Click(Up);
        Assert.Null(CropOn(Up));
        HUDItem dead = HUDBagPack.intance.hudItems.First(s => s.itemId == "DeadTomato");
        Assert.Equal((1, 0), (dead.NoOfItem, Count("Tomato")));

        // The DeadTomato stack is topped up to BAG_MAX_LIMIT, then every other slot is filled with
        // RedShroom until addItemToHDU returns false.
        Assert.True(HUDBagPack.intance.addItemToHDU(dead.itemType, dead.itemId, HUDBagPack.BAG_MAX_LIMIT - 1, dead.Quality));
        while (HUDBagPack.intance.addItemToHDU("Plant\\Collectable", "RedShroom", HUDBagPack.BAG_MAX_LIMIT)) { }   // the bag full
        // With no room left, taking up the dead crop on Cell drops its DeadTomato on the ground as
        // a CollectableItem.
        Click(Cell);
        EngineLoop.Run(10);
        Assert.Null(CropOn(Cell));
        Assert.Equal("Plant\\DeadFruit\\Dead Earth", Object.FindObjectsOfType<CollectableItem>().Single(c => c.ItemId == "DeadTomato").ItemType);
        Assert.Empty(EngineLoop.errors);
    }
}
