using System.Collections.Generic;
using System.IO;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rod (FishingTool) at the farm's pond, the player standing on the cell beside it (x 10): a click with the
/// rod casts the bobber at the highlighted water, a click at the bite rolls the catch, and a fish's mini-game takes
/// its RequiredCatchHit presses while the dot crosses the hit region.</summary>
public class FishingTests : TestWorld
{
    /// <summary>The farm with the rod selected, two bobbers (as a conversation gives them), the player beside the pond.</summary>
    FishingTool AtThePond()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
        SceneManager.LoadScene("02FarmingArea");
        EngineLoop.Run(6);   // past the woods planter's first spawn day, drawn 0.1 s in
        DialogueManager.PlaySequence("UpdatePlayerBobbers(2)");
        Player.intance.transform.position = new Vector3(10, -3, 0);
        Input.SetKey(KeyCode.Alpha3, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Alpha3, false);
        EngineLoop.Step();
        return Player.intance.fishingTool;
    }

    static void Point(float x, float y)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        EngineLoop.Step();
    }

    static void Press()
    {
        Input.SetMouseButton(0, true);
        EngineLoop.Step();
        Input.SetMouseButton(0, false);
        EngineLoop.Step();
    }

    /// <summary>Casts at the pond's first cell with the given seed for the roll, then clicks once the bite shows.</summary>
    static void CastAndStrike(FishingTool rod, int seed)
    {
        Point(11.5f, -2.5f);
        Random.InitState(seed);
        Press();
        Scenes.RunUntil(() => rod.PredictionIconBG.activeSelf);
        Press();
    }

    /// <summary>Presses while the dot is well inside the hit region (or, missing, well outside it).</summary>
    static void Strike(FishingTool rod, bool hit = true)
    {
        Transform left = rod.HitRegion.transform.GetChild(0), right = rod.HitRegion.transform.GetChild(1);
        float Off() => Mathf.Abs(rod.slidingDot.transform.position.x - (left.position.x + right.position.x) / 2);
        float half = (right.position.x - left.position.x) / 2;
        Scenes.RunUntil(() => hit ? Off() < half - 0.35f : Off() > half + 0.35f);
        Press();
    }

    static Fish CatchAFish(FishingTool rod)
    {
        CastAndStrike(rod, 3);
        Assert.True(rod.fishingControl.activeSelf);
        Assert.Same(rod.FishIcon, rod.PredictionIcon.sprite);
        Fish fish = Object.FindObjectsOfType<Fish>().Single();
        for (int i = 0; i < fish.RequiredCatchHit; i++)
        {
            Assert.True(rod.ActiveBobber != null);
            Strike(rod);
        }
        Assert.True(rod.ActiveBobber == null);
        return fish;
    }

    [Fact]
    public void ACastAtThePondEndsWithTheFishInTheBagAndItsPopup()
    {
        FishingTool rod = AtThePond();
        float energy = Player.intance.Player_Energy;

        Fish fish = CatchAFish(rod);

        Assert.Equal(energy - 1, Player.intance.Player_Energy);
        HUDItem slot = HUDBagPack.intance.hudItems[0];
        Assert.Equal((fish.basicType, fish.basicId, 1, fish.FishLength), (slot.itemType, slot.itemId, slot.NoOfItem, slot.Quality));
        Assert.True(rod.FishInfoCanvas.activeInHierarchy);
        Assert.Equal((fish.basicId, fish.FishLength + "cm"), (rod.FishNameText.text, rod.FishLengthText.text));
        PlayerData data = PlayerDataManager.intance.playerData;
        Assert.Equal((1, 1), (Player.intance.fishingLevel, data.fishCaught));
        Assert.Equal(new[] { fish.basicType + "\\" + fish.basicId }, data.fishCollected);
        EngineLoop.Run(160);
        Assert.False(rod.FishInfoCanvas.activeInHierarchy);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ACaughtFishSellsAtTheMarketForItsPricePerCmTimesItsLength()
    {
        Fish fish = CatchAFish(AtThePond());
        (string id, int length) = (fish.basicId, fish.FishLength);
        GameManager.intance.saveData();
        PixelCrushers.SaveSystem.LoadScene("A2@TeleportTarget");
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "A2");
        EngineLoop.Run(5);
        Point(6, -3);   // the stall: a right click opens it
        Input.SetMouseButton(1, true);
        EngineLoop.Step();
        Input.SetMouseButton(1, false);
        EngineLoop.Run(60);
        MarketTests.Click(MarketPlaceUI.intance.inventoryItems.First(s => s.itemId == id).gameObject);
        MarketTests.Click(GameObject.Find("Sell0"));
        Assert.Equal(length * 0.96f, PlayerDataManager.intance.playerData.PlayerGold, 3);   // a bait fish's 1 a cm, race 0's 0.96 today
        Assert.Empty(EngineLoop.errors);
    }

    /// <summary>A fish let go, an other item taken at the bite, then a fish: each cast counts its own hits, and a
    /// rolled catch goes from the scene once let go or shown.</summary>
    [Fact]
    public void EachCastCountsItsOwnHitsAndLeavesNoRolledCatchBehind()
    {
        FishingTool rod = AtThePond();
        Assert.Same(rod, GameManager.intance.fishingTool);
        CastAndStrike(rod, 3);
        while (rod.ActiveBobber != null) Strike(rod, hit: false);
        EngineLoop.Run(60);
        CastAndStrike(rod, 11);
        Assert.Same(rod.OtherIcon, rod.PredictionIcon.sprite);
        EngineLoop.Step();
        Assert.Empty(Object.FindObjectsOfType<Fish>());
        EngineLoop.Run(160);   // its popup closes

        Fish fish = CatchAFish(rod);

        EngineLoop.Run(160);
        Assert.Empty(Object.FindObjectsOfType<Fish>());
        Assert.Equal(new[] { (fish.basicId, 1), ("Stone", 1) }, HUDBagPack.intance.hudItems.Where(s => !s.isEmpty).Select(s => (s.itemId, s.NoOfItem)));
        Assert.Equal(2, Player.intance.fishingLevel);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AFullBagDropsTheFishOnTheGround()
    {
        FishingTool rod = AtThePond();
        Assert.True(HUDBagPack.intance.addItemToHDU("Plant\\Collectable", "RedShroom", 7 * HUDBagPack.BAG_MAX_LIMIT));

        Fish fish = CatchAFish(rod);

        CollectableItem dropped = Object.FindObjectsOfType<CollectableItem>().Single(c => c.ItemId == fish.basicId);
        Assert.Equal((fish.basicType, fish.basicId, fish.FishLength), (dropped.ItemType, dropped.ItemId, dropped.quality));
        Assert.Same(GameManager.mainTileMap.transform, dropped.transform.parent);
        Assert.DoesNotContain(HUDBagPack.intance.hudItems, s => s.itemId == fish.basicId);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void MissesThatLeaveTooFewPressesEndTheCast()
    {
        FishingTool rod = AtThePond();
        CastAndStrike(rod, 3);
        Fish fish = Object.FindObjectsOfType<Fish>().Single();

        for (int i = 0; i < 4 - fish.RequiredCatchHit; i++) Strike(rod, hit: false);
        Assert.True(rod.ActiveBobber != null);
        Strike(rod, hit: false);

        Assert.True(rod.ActiveBobber == null);
        Assert.False(rod.fishingControl.activeSelf);
        Assert.All(HUDBagPack.intance.hudItems, s => Assert.True(s.isEmpty));
        Assert.Empty(EngineLoop.errors);
    }

    /// <summary>The throw reaches one pond cell per bobber (throw distance 2, 4, 6); the highlight, and with it the
    /// cast, reaches one cell past the bobbers; land takes no bobber.</summary>
    [Fact]
    public void TheRangeGrowsWithTheBobbers()
    {
        FishingTool rod = AtThePond();
        Transform dots = rod.ThrowDotsContainer.transform;
        int Shown() => Enumerable.Range(0, 3).Count(i => dots.GetChild(i).gameObject.activeSelf);

        Point(11.5f, -2.5f);
        Assert.Equal((2, 1), (FishingTool.BobberDistance, Shown()));
        Point(12.5f, -2.5f);
        Assert.Equal((4, 2), (FishingTool.BobberDistance, Shown()));
        DialogueManager.PlaySequence("UpdatePlayerBobbers(3)");
        Point(13.5f, -2.5f);
        Assert.Equal((6, 3), (FishingTool.BobberDistance, Shown()));

        foreach (float x in new[] { 9.5f, 15.5f })   // land beside the player; four cells past the pond's edge
        {
            Point(x, -2.5f);
            Press();
            EngineLoop.Run(30);
            Assert.True(rod.ActiveBobber == null);
        }
        Assert.Equal(0f, Player.intance.selectionImage.color.a);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheRollReachesTheLastTreasureAndTheLastOtherItem()
    {
        FishingTool rod = AtThePond();
        var caught = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            rod.PredictTreasure();
            rod.PredictOtherItems();
        }
        foreach (BasicObject item in Object.FindObjectsOfType<BasicObject>().Where(b => b.name.EndsWith("(Clone)")))
            caught.Add(item.basicType + "\\" + item.basicId);
        Assert.Contains(Scenes.FishingTreasure.Last(), caught);
        Assert.Contains(Scenes.FishingOther.Last(), caught);
    }
}
