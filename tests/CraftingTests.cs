using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Crafting in the host's scenes: the pause menu's crafting page (CraftingUI "Crafting"), the unlocks a vendor's
/// schematic adds, the timed devices (Frog, Crocodile, Winedevice) with their menus, and the 3D printer.</summary>
public class CraftingTests : TestWorld
{
    PlayerData Data => PlayerDataManager.intance.playerData;

    public CraftingTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    /// <summary>The scene reached through a door, onto its spawn point.</summary>
    static void Open(string scene)
    {
        CameraController before = CameraController.intance;   // a scene loaded again: its new camera
        PixelCrushers.SaveSystem.LoadScene(scene + (scene == "FARM" ? "@Inside" : "@SpawnMorning"));
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene && CameraController.intance != null && CameraController.intance != before);
        EngineLoop.Run(5);
    }

    static void Click(string name) => MarketTests.Click(GameObject.Find(name));

    /// <summary>The recipe tile of the menu whose icon is the recipe's id.</summary>
    static void Recipe(string menu, string id) =>
        GameObject.Find(menu).GetComponentsInChildren<CraftItem>().Single(c => c.Id == id).gameObject.SendMessage("OnSelect", true);

    static void Mouse(float x, float y, int button) => MenuTests.Mouse(x, y, button);

    static void Escape()
    {
        Input.SetKey(KeyCode.Escape, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.Escape, false);
        EngineLoop.Run(55);
    }

    static int Held(string id) => HUDBagPack.intance.hudItems.Where(s => s.itemId == id).Sum(s => s.NoOfItem);

    [Fact]
    public void ARecipeIsCraftedFromTheBagInThePauseMenuAndRefusedWhenShort()
    {
        Open("Spaceship_Interior");
        HUDBagPack.intance.addItemToHDU("Rock", "Wood", 1);
        HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Tomato", 15);
        Escape();
        Click("CraftingTab");
        Recipe("Crafting", "Frog");
        Assert.Equal("Frog", GameObject.Find("MainMenu/Crafting/Panel/rightItemName").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "1", "10" }, GameObject.Find("MainMenu/Crafting/Panel/Ingredients").GetComponentsInChildren<UILabel>().Select(l => l.text));
        Click("CraftButton");
        Click("CraftButton");   // no wood left: refused
        Escape();
        Assert.Equal((1, 0, 5), (Held("Frog"), Held("Wood"), Held("Tomato")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void VendorUnlocksAreKeptAcrossLoadsWithALaterUnlockInBetween()
    {
        Open("FARM");
        foreach (string price in new[] { "$ 300", "$ 200" })
        {
            Data.PlayerGold = 1000;
            Click("CraftCounter");
            EngineLoop.Run(60);
            Object.FindObjectsOfType<PrintItem>().First(t => t.transform.GetChild(0).GetComponent<UILabel>().text == price).gameObject.SendMessage("OnSelect", true);
            Click("Buy");
            Click("CloseShop");
            EngineLoop.Run(60);
            Open("FARM");   // the profile's next load
        }
        Assert.Equal(new[] { "Frog", "Crocodile", "Winedevice" }, GameObject.Find("Crafting").GetComponentsInChildren<CraftItem>().Select(c => c.Id));
        Assert.Equal(new[] { "Crocodile", "Winedevice" }, File.ReadAllLines(Path.Combine(dataPath, "Alice", "craftItems")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void EachDeviceIsPlacedCraftsUntilALaterDaysEarlierHourAcrossALoadAndIsCollectedAndTakenUp()
    {
        var jobs = new[] { ("Frog", "FrogUINew", "Rock", "Goldore", 3, "Goldbar"), ("Crocodile", "CrocUINew", "Rock", "Stone", 5, "Emerald"),
            ("Winedevice", "WineUINew", "Plant\\DeadFruit\\Dead Earth", "DeadTomato", 2, "Earth Wine") };
        foreach (var (device, menu, type, ingredient, quantity, result) in jobs)
        {
            Open("02FarmingArea");
            HUDBagPack.intance.addItemToHDU("Object", device, 1);
            HUDBagPack.intance.addItemToHDU(type, ingredient, quantity);
            FarmTests.Hold(device);   // the bag is kept: an earlier device is in it too
            Mouse(5.5f, -2.5f, 0);
            Input.SetKey(KeyCode.Alpha1, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.Alpha1, false);
            Mouse(5.5f, -2.5f, 1);
            Recipe(menu, result);
            Click(menu + "/Panel/CraftButton");
            Click(menu + "/Panel/CloseButton");
            EngineLoop.Run(20);
            Assert.Equal(0, Held(ingredient));

            Open("02FarmingArea");   // the device comes back from the farm's saved objects, still working
            GameDateTime now = DayCycle.intance.currentDateTime;
            (now._date, now._hour) = (now._date + 1, 2);   // the next day, before the hour the craft ends at
            if (device != "Frog") (now.currentSession, now._date) = (now.currentSession + 1, 0);   // the next season's first day
            EngineLoop.Step();
            Mouse(5.5f, -2.5f, 1);
            Assert.Equal(1, Held(result));
            Input.SetKey(KeyCode.Alpha2, true);   // the pickaxe takes the device up again
            EngineLoop.Step();
            Input.SetKey(KeyCode.Alpha2, false);
            Mouse(5.5f, -2.5f, 0);
            EngineLoop.Run(30);
            Assert.Equal(1, Held(device));
        }
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ADeviceIsPlacedOnlyOnAnEmptyCellOrAPathAndTheSprinklerWateringItPlacesNoCopy()
    {
        Open("02FarmingArea");
        HUDBagPack.intance.addItemToHDU("Object", "Frog", 3);
        HUDBagPack.intance.addItemToHDU("Object", "Winedevice", 2);
        FarmTests.Hold("Frog");
        Mouse(4.5f, -1.5f, 0);   // the chest's cell
        Mouse(5.5f, -2.5f, 0);   // an empty cell, then taken
        Mouse(5.5f, -2.5f, 0);
        Mouse(5.5f, -3.5f, 0);   // the path's cell
        Assert.Equal((2, 1), (Object.FindObjectsOfType<Frog>().Length, Held("Frog")));

        FarmTests.Hold("Winedevice");
        Mouse(3.5f, -2.5f, 0);   // above the farm's sprinkler
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(4.5f, -3.5f, 0));   // an empty cell in reach
        EngineLoop.Run(300);   // the sprinkler waters its neighbours every 6 s
        Assert.Equal((1, 1), (Object.FindObjectsOfType<Winedevice>().Length, Held("Winedevice")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ThePrinterPrintsAnUnlockedItemForGoldInSeasonAndKeepsItsList()
    {
        Open("FARM");
        EngineLoop.Run(2);
        Printer3DUI.instance.AddUnlockedItem(new PrintItemData { Type = "Object", Id = "Scarecrow", PrintPrice = 50 });
        Mouse(5.5f, -2.5f, 1);
        Assert.True(Printer3DUI.instance.isOpen);
        Click("PrintCountUp");
        Click("PrintButton");   // no gold
        Data.PlayerGold = 1000;
        DayCycle.intance.currentDateTime.currentSession = (int)SeasonName.Winter;   // no item's season
        Click("PrintButton");
        Assert.Equal((0, 1000f), (Held("Scarecrow"), Data.PlayerGold));
        DayCycle.intance.currentDateTime.currentSession = TimeSession.Summer;
        Click("PrintButton");
        Assert.Equal((2, 900f), (Held("Scarecrow"), Data.PlayerGold));
        Open("FARM");
        EngineLoop.Run(2);
        Assert.Equal("Scarecrow", Printer3DUI.instance.items.Single().Id);
        Assert.Empty(EngineLoop.errors);
    }
}
