// The trading scenes: the market square (A2) with its stall (MarketPlace, MarketPlaceUI) and a gate that opens at a
// race level (BlockingGate), and the seed vendor's room (FARM) with its counter that opens the vendor's shop
// (VendorSellUI over randomItemControl, its pages turned by ScrollViewNavigator) with the vendor's stock as the
// vendor's NPCDialoags holds it. Both hold the unlock sound and the reputation screen (SocialUI).
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class Scenes
{
    /// <summary>The seed vendor's stock: a schematic for the 3D printer, two seeds of her daily random stock (the
    /// pumpkin out of season in spring) and the three upgrades.</summary>
    public const string SeedsStock = @"{""items"":[
        {""Id"":""Scarecrow"",""Type"":""Object"",""SellPrice"":250,""PrintPrice"":50,""Unlocked"":false,""VendorItem"":false},
        {""Id"":""TomatoSeed"",""Type"":""Plant\\Seed"",""SellPrice"":20,""PrintPrice"":4,""Unlocked"":true,""VendorItem"":true},
        {""Id"":""PumpkinSeed"",""Type"":""Plant\\Seed"",""SellPrice"":30,""PrintPrice"":4,""Unlocked"":true,""VendorItem"":true}],
      ""upgradeItems"":[{""Id"":""FirstBagUpgrade"",""Type"":""Object\\Upgrades""},{""Id"":""SecondBagUpgrade"",""Type"":""Object\\Upgrades""},
        {""Id"":""FishingUpgrade"",""Type"":""Object\\Upgrades""}]}";

    /// <summary>The square: a crate of 40 tomatoes on the spawn point, the stall east of it (6, -3), the market's
    /// panel with a copy of the bag's slots (MarketSlot0..27, toggle group 8), its counter (CountUp, CountDown, All)
    /// and a sell button per race (Sell0..3), and the Weedles' gate (open from their level 2).</summary>
    static void MarketSquare()
    {
        GameScene("TeleportTarget");
        TradeHud();
        GameObject crate = Object.Instantiate(Resources.Load<GameObject>("Plant\\Fruit\\Tomato"), new Vector3(4, -3, 0), Quaternion.identity);
        crate.GetComponent<CollectableItem>().quantity = 40;
        StartingObjects(("Object", "MarketPlace", new Vector2(6, -3)));   // the stall, on the object layer that saves its day's sales
        MarketPlaceUI ui = Make("MarketPlaceUI", typeof(UIPanel), typeof(TweenAlpha), typeof(AudioSource), typeof(MarketPlaceUI)).GetComponent<MarketPlaceUI>();
        ui.popUpTween = Popup(ui.gameObject);
        ui.mainInventoryItems = Object.FindObjectOfType<HUDBagPack>().hudItems;
        ui.inventoryItems = new System.Collections.Generic.List<HUDItem>();
        for (int i = 0; i < ui.mainInventoryItems.Count; i++)
        {
            HUDItem slot = Slot("MarketSlot" + i, ui.transform);
            slot.gameObject.AddComponent<UIToggle>().group = 8;
            slot.gameObject.AddComponent<UIEventTrigger>();
            ui.inventoryItems.Add(slot);
        }
        ui.noOfItem = Make("Count", ui.transform, typeof(UpDownCounter)).GetComponent<UpDownCounter>();
        ui.noOfItem.IncrementAmount = 1;
        Fill(ui.noOfItem);
        NguiButton("CountUp", ui.transform, ui.noOfItem.Next);
        NguiButton("CountDown", ui.transform, ui.noOfItem.Prev);
        ui.allButton = NguiButton("All", ui.transform, null);
        GameObject sell = Make("Sell Btns", ui.transform, typeof(AudioSource));
        ui.btn_Sell = new UIButton[4];
        ui.lbls_ReputationXP = new UILabel[4]; ui.lbls_ReputationLevel = new UILabel[4]; ui.lbls_MarketValue = new UILabel[4]; ui.lbls_SellPrice = new UILabel[4];
        ui.lbls_Reputation = new UILabel[4]; ui.lbls_SellPriceByItem = new UILabel[4]; ui.lbls_ReputationByItem = new UILabel[4];
        for (int z = 0; z < 4; z++)
        {
            ui.btn_Sell[z] = NguiButton("Sell" + z, sell.transform, null);
            foreach (var (labels, name) in new[] { (ui.lbls_ReputationXP, "RepXP"), (ui.lbls_ReputationLevel, "RepLevel"), (ui.lbls_MarketValue, "Value"), (ui.lbls_SellPrice, "UnitPrice"),
                (ui.lbls_Reputation, "UnitRep"), (ui.lbls_SellPriceByItem, "Total"), (ui.lbls_ReputationByItem, "TotalRep") })
                labels[z] = Make(name + z, ui.transform, typeof(UILabel)).GetComponent<UILabel>();
        }
        Fill(ui);
        NguiButton("CloseMarket", ui.transform, ui.closeMarketPlace);
        BlockingGate gate = Fill(Make("WeedlesGate", typeof(BlockingGate)).GetComponent<BlockingGate>());
        (gate.RaceNo, gate.RaceLevel) = (0, 2);
        gate.tilemap = Make("GateTiles", gate.transform, typeof(Tilemap), typeof(TilemapRenderer)).GetComponent<TilemapRenderer>();
        gate.tilemapCollider = gate.tilemap.gameObject.AddComponent<TilemapCollider2D>();
        Make("Text", gate.Message.transform, typeof(UILabel)).GetComponent<UILabel>().text = "The Weedles let in friends of level 2";
    }

    /// <summary>The seed vendor Marla's room: her ShopData (NPCDialoags with her stock), the counter (ShopCounter)
    /// that opens her shop as her chat's SHOP does, and the shop panel: schematic and stock tiles in Grid (pages
    /// Next/Prev), upgrades in UpgradeGrid, the selected item's side panels, Buy, CloseShop and the debug RepUp/RepDown.</summary>
    static void SeedsShop()
    {
        GameScene("Inside");
        TradeHud();
        NPCDialoags vendor = Make("MarlaShopData", typeof(NPCDialoags)).GetComponent<NPCDialoags>();
        (vendor.vendorName, vendor.vendorInitShopData, vendor.randomQuantities, vendor.seedAmount) = ("Marla", SeedsStock, new[] { 2 }, 2);
        vendor.dialoagList = Lines("Seeds for every season, [PlayerName].", "Plant early, [PlayerName].");   // as long as Brock's: they share the day's index
        Fill(vendor);
        VendorSellUI shop = Make("VendorSellUI", typeof(UIPanel), typeof(TweenAlpha), typeof(randomItemControl), typeof(VendorSellUI)).GetComponent<VendorSellUI>();
        shop.popUpTween = Popup(shop.gameObject);
        randomItemControl stock = shop.GetComponent<randomItemControl>();
        (stock.randomItemQuantities, stock.randomItemIndexes) = (new[] { 2 }, new[] { 0 });
        Fill(stock);
        Make("RightSidePanel", shop.transform);
        Make("Sidepanel", shop.transform);
        shop.selectedObject = Make("Selected", shop.transform);
        for (int i = 0; i < 3; i++) Make("Part" + i, shop.selectedObject.transform, typeof(UI2DSprite));
        shop.itemPrefeb = Resources.Load<GameObject>("UI\\PrintItem");
        ScrollViewNavigator pages = Make("Pages", shop.transform, typeof(ScrollViewNavigator)).GetComponent<ScrollViewNavigator>();
        pages.scrollBar = Make("ScrollBar", pages.transform, typeof(UIScrollBar)).GetComponent<UIScrollBar>();
        shop.piGrid = Make("Grid", pages.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        pages._parrent = shop.piGrid.transform;
        pages.nextBtn = NguiButton("Next", pages.transform, pages.Next);
        pages.prevBtn = NguiButton("Prev", pages.transform, pages.Prev);
        shop.upgrdeGrid = Make("UpgradeGrid", shop.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        Fill(shop);
        NguiButton("Buy", shop.transform, shop.BuyItem);
        NguiButton("CloseShop", shop.transform, shop.CloseVendorSellUI);
        NguiButton("RepUp", shop.transform, shop.IncreseLevel);
        NguiButton("RepDown", shop.transform, shop.DEIncreseLevel);
        Button("ShopCounter", () => VendorSellUI.instance.OpenVendorSellUI(vendor.vendorName, vendor.displayIcon,
            PlayerPrefs.GetString(vendor.vendorName + "_vendor_shop_data", vendor.vendorInitShopData),
            items => PlayerPrefs.SetString(vendor.vendorName + "_vendor_shop_data", items)));
        CraftingShop(shop);
    }

    /// <summary>What both trading scenes hold: the day's sold items, the toast, the unlock sound and SocialUI.</summary>
    static void TradeHud()
    {
        Make("Unlock Sound", typeof(AudioSource));
        Fill(Make("SocialUI", typeof(SocialUI)).GetComponent<SocialUI>());
    }

    static TweenAlpha Popup(GameObject panel)
    {
        TweenAlpha tween = panel.GetComponent<TweenAlpha>();
        tween.enabled = false;
        return tween;
    }

    static UIButton NguiButton(string name, Transform parent, EventDelegate.Callback onClick)
    {
        UIButton button = Make(name, parent, typeof(BoxCollider), typeof(UIButton)).GetComponent<UIButton>();
        if (onClick != null) EventDelegate.Add(button.onClick, onClick);
        return button;
    }
}
