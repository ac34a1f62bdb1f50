// The market's and the vendors' prefabs: the goods they trade (a fruit that lies in the world, a schematic, a fish;
// the seeds are the farm's) with their prices and seasons, the three upgrades a vendor sells with their price lists,
// and the shop's tile (PrintItem: price, badge, icon, then its hover card).
using System;
using UnityEngine;

public static partial class Catalogue
{
    static void Market()
    {
        HUDBasicInformation tomato = Good("Plant\\Fruit\\Tomato", 10, typeof(Fruit), typeof(CircleCollider2D), typeof(CollectableItem)).hudInformation;
        (tomato.ItemName, tomato.Health, tomato.Energy) = ("Tomato", 2, 10);   // eaten by the player
        Good("Object\\Scarecrow", 40, typeof(BasicObject));
        Prefab("Object\\MarketPlace", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MarketPlace));   // the stall at A2
        ((Fish)Good("Fishing\\Fish\\Trout", 0, typeof(Fish))).pricePerCm = 2;
        Upgrade<FirstBagUpgrade>("Farming bag").VPriceList = new() { 500, 750, 1000, 1250, 1500, 1750, 2000 };
        Upgrade<SecondBagUpgrade>("Mineral bag").VPriceList = new() { 400, 600, 800, 1000, 1200, 1400, 1600 };
        Upgrade<FishingUpgrade>("Fishing line").VPriceList = new() { 0, 1500, 3000 };   // by the bobbers it starts from

        GameObject tile = Scenes.Make("PrintItem", typeof(PrintItem));
        Scenes.Make("Price", tile.transform, typeof(UILabel));
        Scenes.Make("Badge", tile.transform, typeof(UI2DSprite));
        Scenes.Make("Icon", tile.transform, typeof(UI2DSprite));
        Scenes.Fill(tile.GetComponent<PrintItem>());
        EngineLoop.RegisterResource("UI\\PrintItem", tile);
    }

    /// <summary>A good at path selling for price, in every season; one with a CollectableItem lies in the world until
    /// picked up.</summary>
    static BasicObject Good(string path, float price, params Type[] components)
    {
        GameObject good = Prefab(path, components);
        good.AddComponent<SpriteRenderer>();
        BasicObject basic = Scenes.Fill(good.GetComponent<BasicObject>());
        basic.hudInformation.Sell_Price = price;
        basic.hudInformation.isSeasonShow = basic.hudInformation.isSP = basic.hudInformation.isSU = basic.hudInformation.isFA = basic.hudInformation.isSS = true;
        CollectableItem pickup = good.GetComponent<CollectableItem>();
        if (pickup != null) (pickup.ItemType, pickup.ItemId, good.GetComponent<CircleCollider2D>().isTrigger) = (basic.basicType, basic.basicId, true);
        return basic;
    }

    static T Upgrade<T>(string name) where T : UpgradeBase
    {
        T upgrade = Prefab("Object\\Upgrades\\" + typeof(T).Name, typeof(SpriteRenderer), typeof(T)).GetComponent<T>();
        (upgrade.Name, upgrade.Type, upgrade.Description) = (name, "Upgrade", "One more step for the " + name.ToLower() + ".");
        return upgrade;
    }
}
