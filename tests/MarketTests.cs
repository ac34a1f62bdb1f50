using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Trading in the host's scenes: the market square's stall (MarketPlace, MarketPlaceUI), the seed vendor's
/// shop (VendorSellUI over randomItemControl and PrintItem tiles), its upgrades, reputation and achievements.</summary>
public class MarketTests : TestWorld
{
    PlayerData Data => PlayerDataManager.intance.playerData;

    public MarketTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    /// <summary>The scene reached through a door, onto its spawn point.</summary>
    static void Open(string scene)
    {
        PixelCrushers.SaveSystem.LoadScene(scene + (scene == "A2" ? "@TeleportTarget" : "@Inside"));
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene);
        EngineLoop.Run(5);
    }

    /// <summary>NGUI's press on an object: it is selected, then clicked.</summary>
    internal static void Click(GameObject target)
    {
        if (target.GetComponent<UnityEngine.UI.Button>() != null) target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        target.SendMessage("OnSelect", true);
        target.SendMessage("OnClick");
        EngineLoop.Step();
    }

    static void Click(string name) => Click(GameObject.Find(name));

    /// <summary>Selects the shop tile showing the price, then Buy.</summary>
    static void Buy(string price)
    {
        Click(Tile(price));
        Click("Buy");
    }

    /// <summary>The shop tile showing the price.</summary>
    static GameObject Tile(string price) =>
        Object.FindObjectsOfType<PrintItem>().First(t => t.transform.GetChild(0).GetComponent<UILabel>().text == price).gameObject;

    /// <summary>Right click on the stall, then the tomatoes' slot (the crate's 30 picked up on arrival).</summary>
    MarketPlaceUI OpenStall()
    {
        RightClickStall();
        Click(MarketPlaceUI.intance.inventoryItems.First(s => s.itemId == "Tomato").gameObject);
        return MarketPlaceUI.intance;
    }

    /// <summary>Right click on the stall: it opens on its first slot.</summary>
    static MarketPlaceUI RightClickStall()
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(6, -3, 0));
        EngineLoop.Step();
        Input.SetMouseButton(1, true);
        EngineLoop.Step();
        Input.SetMouseButton(1, false);
        EngineLoop.Run(60);
        return MarketPlaceUI.intance;
    }

    float Sell(MarketPlaceUI market, int count, int race)
    {
        float before = Data.PlayerGold;
        market.noOfItem.Value = count;
        Click("Sell" + race);
        return Data.PlayerGold - before;
    }

    [Fact]
    public void SalesOfADayPassTheTiersAndTheNextDayPaysFullAgain()
    {
        Open("A2");
        DayCycle.intance.currentDateTime.addDay();   // day 1: its sales are found again by their day
        MarketPlaceUI market = RightClickStall();
        Assert.Equal("Tomato", market.selectedItem.itemId);
        Assert.Equal("9,60 €", market.lbls_SellPrice[3].text);   // drawn on opening, at the day's price
        // The Smellos pay 0.96 on day 1: 8 at full, then 2 full and 6 at 90%, then 4 at 90% and 4 at 75%.
        Assert.Equal(76.8f, Sell(market, 8, 3), 3);
        Assert.Equal(19.2f + 51.84f, Sell(market, 8, 3), 3);
        Assert.Equal(34.56f + 28.8f, Sell(market, 8, 3), 3);
        Assert.Equal(3, Object.FindObjectOfType<Playeritem>().FarmingCollected.Count);
        Assert.Contains("\"DaySell\":24", Object.FindObjectOfType<MarketPlace>().getSaveString());

        market.closeMarketPlace();
        EngineLoop.Run(60);
        DayCycle.intance.currentDateTime.addDay();
        Assert.DoesNotContain("Tomato", Object.FindObjectOfType<MarketPlace>().getSaveString());
        market = OpenStall();
        Assert.Equal(6 * 9.8f, Sell(market, 6, 3), 3);   // full price at day 2's 0.98
        Assert.Equal(211.2f + 58.8f, Data.totalGoldEarned, 2);
        Assert.Equal(27, Data.PlayerReputationRacee[3], 2);   // a tenth of the gold
    }

    [Fact]
    public void TheStallKeepsTheDaysSalesThroughAVisitElsewhere()
    {
        Open("A2");
        DayCycle.intance.currentDateTime.addDay();
        MarketPlaceUI market = OpenStall();
        Assert.Equal(96f, Sell(market, 10, 3), 3);
        market.closeMarketPlace();
        EngineLoop.Run(60);
        Open("FARM");
        Open("A2");
        Assert.Equal(3 * 8.64f, Sell(OpenStall(), 3, 3), 3);   // at 90%: the day's first ten are sold
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AFishSoldCountsOnceInTheDaySummary()
    {
        Open("A2");
        HUDBagPack.intance.addItemToHDU("Fishing\\Fish", "Trout", 1, 30);   // 30 cm at 2 a cm
        MarketPlaceUI market = OpenStall();
        Click(market.inventoryItems.First(s => s.itemId == "Trout").gameObject);
        Assert.Equal(30 * 2 * 0.96f, Sell(market, 1, 0), 3);
        Playeritem day = Object.FindObjectOfType<Playeritem>();
        Assert.Single(day.FishingCollected);
        Assert.Equal(57.6f, day.FishSoldValue, 3);

        market.closeMarketPlace();   // then the ship's bed: the day's summary
        PixelCrushers.SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "Spaceship_Interior");
        EngineLoop.Run(60);
        Click("Bed");
        EngineLoop.Run(60);
        Click("ConfiremDialog/yesBtn");
        EngineLoop.Run(100);
        Assert.Equal("57,60 €", Player.intance.summaryDialog.GetComponent<DaySummaryDialog>().fishText.text);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheShopSellsSchematicsAndItsDailyStockForTheShownPriceAndReputation()
    {
        Open("FARM");
        Click("ShopCounter");
        VendorSellUI shop = VendorSellUI.instance;
        Assert.Equal(new[] { "Scarecrow", "TomatoSeed" }, shop.sessionPrintItem.Select(i => i.Id));   // no pumpkin in spring

        Data.PlayerGold = 100;   // more than the print price, less than the price shown
        Buy("$ 250");
        Assert.Equal(100, Data.PlayerGold);
        EngineLoop.Run(40);
        Assert.StartsWith("You don't have enough money", MessageToast.intance.messageLebel.text);

        Data.PlayerGold = 1000;
        Buy("$ 250");
        Assert.Equal(750, Data.PlayerGold);
        Assert.Contains(Printer3DUI.instance.items, i => i.Id == "Scarecrow");
        Assert.Equal(25, Data.PlayerReputationVendor["Marla"]);
        Assert.Equal(25, Data.PlayerReputationRacee[3]);

        Data.PlayerGold = 0;
        Click("Buy");   // the seed, selected when the grid was rebuilt
        EngineLoop.Run(200);   // after the schematic's toast
        Assert.Equal(0, Data.PlayerGold);
        Assert.StartsWith("You don't have enough money", MessageToast.intance.messageLebel.text);

        Data.PlayerGold = 750;
        (shop.selectedPrintItem.PrintPrice, shop.selectedPrintItem.SellPrice) = (3, 60);   // a roll of three seeds (the shop rolls from the clock)
        Click("Buy");
        Assert.Equal(730, Data.PlayerGold);   // one seed at its tile's $ 20
        Assert.Equal("$ 40", shop.sellPrice.text);   // two left
        Click("Buy");
        Assert.Equal(710, Data.PlayerGold);
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemId == "TomatoSeed" && s.NoOfItem == 2);

        string[] kept = shop.sessionPrintItem.Select(i => i.Id).Where(id => id != "Scarecrow").ToArray();   // its roll: the shop reseeds from the clock
        Click("CloseShop");
        EngineLoop.Run(60);
        Assert.True(File.Exists(Path.Combine(dataPath, "Alice", "MarlaRandomItems")));
        Click("ShopCounter");   // the same day: the kept stock, without the bought schematic
        Assert.Equal(kept, shop.sessionPrintItem.Select(i => i.Id));
    }

    [Fact]
    public void AShopWithNoVendorStockOpens()
    {
        Open("FARM");
        VendorSellUI.instance.OpenVendorSellUI("Marla", null, "{\"items\":[],\"upgradeItems\":[]}", _ => { });
        Assert.Empty(VendorSellUI.instance.sessionPrintItem);
    }

    [Fact]
    public void UpgradesChargeTheShownPriceAndGiveTheirStep()
    {
        Open("FARM");
        Data.PlayerGold = 10000;
        Click("ShopCounter");
        Buy("$ 500");
        Assert.Equal((9500, 8), (Data.PlayerGold, HUDBagPack.intance.FirstBagSize));
        Buy("$ 750");
        Buy("$ 400");
        Assert.Equal((8350, 9, 8), (Data.PlayerGold, HUDBagPack.intance.FirstBagSize, HUDBagPack.intance.SecondBagSize));

        HUDBagPack.intance.FirstBagSize = 14;
        (Data.playerBobbers, Player.intance.FishigMessgae) = (1, 3);   // the rod, fishing level 3
        Click("CloseShop");
        EngineLoop.Run(60);
        Click("ShopCounter");
        Buy("$ 2000");
        Assert.Equal((8350, 14), (Data.PlayerGold, HUDBagPack.intance.FirstBagSize));
        Buy("$ 1500");
        Assert.Equal((6850, 2), (Data.PlayerGold, Data.playerBobbers));

        Data.PlayerGold = 2000;
        Buy("$ 3000");   // 2 to 3 bobbers, more than the gold
        Assert.Equal((2000, 2), (Data.PlayerGold, Data.playerBobbers));
    }

    [Fact]
    public void TheDebugReputationButtonsCrossALevelThatSocialUIShows()
    {
        Open("FARM");
        Click("RepUp");   // the Weedles +1000
        Assert.Equal((2, 1450.0), (Data.PlayerReputationRaceLevel(0), Data.PlayerReputationRaceNextLevelXP(0)));
        SocialUI social = Object.FindObjectOfType<SocialUI>();
        Assert.Equal(("2", "1000\\1450"), (social.Weedles_Level.text, social.Weedles_Xp.text));
        Click("RepDown");
        Assert.Equal(("0", "00\\500"), (social.Weedles_Level.text, social.Weedles_Xp.text));
    }

    [Fact]
    public void TheWeedlesGateOpensAtTheirLevelAndASaleSetsTheAchievementsItReaches()
    {
        Open("A2");
        BlockingGate gate = Object.FindObjectOfType<BlockingGate>();
        Assert.True(gate.tilemapCollider.enabled && gate.Message.activeSelf);
        Data.PlayerReputationRacee[0] = 2400;   // the Weedles at level 5
        EngineLoop.Step();
        Assert.False(gate.tilemapCollider.enabled || gate.Message.activeSelf);
        Sell(OpenStall(), 1, 0);
        Assert.Contains("race_weedles_5", Steamworks.SteamUserStats.Achieved);
    }
}
