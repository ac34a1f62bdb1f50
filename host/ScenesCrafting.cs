// The crafting screens: the pause menu's crafting page (CraftingUI "Crafting", its tab CraftingTab: the recipe grid,
// the selected recipe's name, type, text and ingredients, CraftButton) and the timed devices' menus in every game
// scene (FrogUINew, CrocUINew, WineUINew: the same menu with craft time, CraftButton, CollectButton, CloseButton); in
// FARM Stinky's counter (CraftCounter) selling the crafting schematics, and the 3D printer (at (5.5, -2.5)) with its
// screen's parts (Printer3DUI: the unlocked prints' grid, PrintCountUp, PrintCountDown, PrintButton, ClosePrinter).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The pause menu's recipes: the frog, from the farm's log and tomatoes.</summary>
    const string Recipes = @"{""items"":[{""Type"":""Object"",""Id"":""Frog"",""ingradients"":[{""Type"":""Rock"",""Id"":""Wood"",""quantity"":1},
        {""Type"":""Plant\\Fruit"",""Id"":""Tomato"",""quantity"":10}]}]}";
    /// <summary>The recipes a crafting schematic unlocks (addToCGrid finds them by Id).</summary>
    const string ExtraRecipes = @"{""items"":[{""Type"":""Object"",""Id"":""Crocodile"",""ingradients"":[{""Type"":""Plant\\Fruit"",""Id"":""Tomato"",""quantity"":10}]},
        {""Type"":""Object"",""Id"":""Winedevice"",""ingradients"":[{""Type"":""Plant\\Fruit"",""Id"":""Tomato"",""quantity"":10}]}]}";
    /// <summary>Each device's recipes, an hour's work: ore into a bar, stone into an emerald, dead tomatoes into wine.</summary>
    static readonly (string menu, string recipes)[] DeviceRecipes = {
        ("FrogUINew", @"{""items"":[{""Type"":""Rock"",""Id"":""Goldbar"",""craftHours"":1,""ingradients"":[{""Type"":""Rock"",""Id"":""Goldore"",""quantity"":3}]}]}"),
        ("CrocUINew", @"{""items"":[{""Type"":""Rock"",""Id"":""Emerald"",""craftHours"":1,""ingradients"":[{""Type"":""Rock"",""Id"":""Stone"",""quantity"":5}]}]}"),
        ("WineUINew", @"{""items"":[{""Type"":""Plant\\DeadFruit\\Wine"",""Id"":""Earth Wine"",""craftHours"":1,""ingradients"":[{""Type"":""Plant\\DeadFruit\\Dead Earth"",""Id"":""DeadTomato"",""quantity"":2}]}]}") };
    /// <summary>Stinky's stock: the two crafting schematics.</summary>
    const string CraftStock = @"{""items"":[{""Id"":""Crocodile"",""Type"":""Object"",""SellPrice"":300,""Unlocked"":false,""VendorItem"":false},
        {""Id"":""Winedevice"",""Type"":""Object"",""SellPrice"":200,""Unlocked"":false,""VendorItem"":false}],""upgradeItems"":[]}";

    /// <summary>The crafting page (returned for its tab; MainMenu's craftWindow) and the devices' menus.</summary>
    static GameObject Crafting(MainMenu menu, HUDBagPack bag)
    {
        CraftingUI craft = CraftMenu("Crafting", menu.transform, bag, Recipes);
        craft.extraLoadString = ExtraRecipes;
        foreach (var (name, recipes) in DeviceRecipes)
        {
            CraftingUI device = CraftMenu(name, null, bag, recipes);
            device.useCraftTime = true;
            device.gameObject.AddComponent<TweenColor>().enabled = false;
            NguiButton("CloseButton", device.transform.GetChild(0), device.toogleCraftMenu);
            device.transform.GetChild(0).gameObject.SetActive(false);
        }
        return menu.craftWindow = craft.transform.GetChild(0).gameObject;
    }

    /// <summary>A crafting menu: child 0 the panel it shows and hides (texts, ingredients, buttons, its copy of the bag),
    /// the recipe grid beside it.</summary>
    static CraftingUI CraftMenu(string name, Transform parent, HUDBagPack bag, string recipes)
    {
        CraftingUI craft = Make(name, parent, typeof(CraftingUI)).GetComponent<CraftingUI>();
        Transform panel = Make("Panel", craft.transform).transform;
        craft.ciGrid = Make("Recipes", craft.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        craft.ingradientGrid = Make("Ingredients", panel, typeof(UIGrid)).GetComponent<UIGrid>();
        (craft.itemPrefeb, craft.ingradiantPrefeb) = (Resources.Load<GameObject>("UI\\RecipeTile"), Resources.Load<GameObject>("UI\\IngredientCell"));
        (craft.mainInventoryItems, craft.inventoryItems) = (bag.hudItems, Enumerable.Range(0, 28).Select(i => Slot(name + "Slot" + i, panel)).ToList());
        foreach (string label in new[] { "rightItemName", "rightItemType", "rightItemDesc", "titleObj", "descObj" })
            typeof(CraftingUI).GetField(label).SetValue(craft, Label(label, panel));
        craft.createButton = NguiButton("CraftButton", panel, craft.craftNewObject).gameObject;
        (craft.collectButton = NguiButton("CollectButton", panel, craft.collectCraftItem).gameObject).SetActive(false);
        craft.loadString = recipes;
        return Fill(craft);
    }

    /// <summary>FARM's crafting schematics and printer, after Marla's shop (shop).</summary>
    static void CraftingShop(VendorSellUI shop)
    {
        shop.craftItems = new List<string> { "Crocodile", "Winedevice" };
        Button("CraftCounter", () => shop.OpenVendorSellUI("Stinky", null, PlayerPrefs.GetString("Stinky_vendor_shop_data", CraftStock),
            items => PlayerPrefs.SetString("Stinky_vendor_shop_data", items)));
        Object.Instantiate(Resources.Load<GameObject>("Object\\Printer3D")).transform.position = new Vector3(5, -3, 0);
    }

    /// <summary>The 3D printer's screen as Printer3DUI reads it, before it is filled.</summary>
    static void PrinterScreen(Printer3DUI printer)
    {
        printer.gameObject.AddComponent<AudioSource>();
        foreach (string part in new[] { "RightSidePanel", "Sidepanel", "LeftText" }) Make(part, printer.transform);
        printer.selectedObject = Make("Selected", printer.transform);
        Make("Icon", printer.selectedObject.transform, typeof(UI2DSprite));
        Make("Badge", printer.selectedObject.transform);
        Make("Name", printer.selectedObject.transform, typeof(UILabel));
        printer.itemPrefeb = Resources.Load<GameObject>("UI\\PrintItem");
        printer.piGrid = Make("Prints", printer.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        printer.noOfItem = Fill(Make("PrintCount", printer.transform, typeof(UpDownCounter)).GetComponent<UpDownCounter>());
        (printer.noOfItem.IncrementAmount, printer.noOfItem.Max, printer.noOfItem.Min) = (1, 99, 1);
        NguiButton("PrintCountUp", printer.transform, printer.noOfItem.Next);
        NguiButton("PrintCountDown", printer.transform, printer.noOfItem.Prev);
        NguiButton("PrintButton", printer.transform, printer.PrintItem);
        NguiButton("ClosePrinter", printer.transform, printer.ClosePrinterUI);
    }
}
