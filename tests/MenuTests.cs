/*
 * Drives the pause menu, its inventory, collections, quest-item and settings screens, and a placed
 * chest's screen through real scenes. Input is faked by setting keys, axes and mouse buttons on
 * Input and stepping EngineLoop frame by frame, and NGUI's pointer events are faked by sending
 * UICamera's message names straight to named objects. Each test opens a scene, arranges bag or
 * player data through the game's singletons, acts, then checks slot contents, label text and
 * flags, ending with no errors collected by EngineLoop. Timing rests on frame counts: the menu's
 * fade takes about 55 frames, and Escape is ignored while it plays.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The pause menu and its screens (inventory, collections, quest items, settings) and the chest with its
/// screen, through the scenes the host builds; the pointer's messages are NGUI's UICamera's.</summary>
public class MenuTests : TestWorld
{
    /// <summary>
    /// Kept equal to the bag's per-stack limit so the stack assertions follow it.
    /// </summary>
    const int Max = HUDBagPack.BAG_MAX_LIMIT;

    /// <summary>
    /// xUnit builds a new instance for each test, so the profile name and its folder under dataPath
    /// are set up before every scene load.
    /// </summary>
    public MenuTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    static void Open(string scene)
    {
        // Three frames let the loaded scene's objects start, so singletons such as
        // MainMenu.intance exist when the test reads them.
        SceneManager.LoadScene(scene);
        EngineLoop.Run(3);
    }

    static void Key(KeyCode key, int frames = 1)
    {
        // The key stays down for the given frames, and one more frame after release lets code that
        // watches for the key going up see it before the next call.
        Input.SetKey(key, true);
        EngineLoop.Run(frames);
        Input.SetKey(key, false);
        EngineLoop.Step();
    }

    /// <summary>
    /// Find takes a name or a slash path; an unknown name gives null and the SendMessage call then
    /// throws, failing the test at that step.
    /// </summary>
    static void Send(string name, string message, object arg = null) => GameObject.Find(name).SendMessage(message, arg);

    /// <summary>A press on from (right button, shift or ctrl held as asked), a drag onto to (none: no drag), the release.</summary>
    static void Drag(string from, string to, int button = 0, params KeyCode[] held)
    {
        // Modifiers and the button go down a frame before OnPress so handlers reading Input at
        // press time see them.
        foreach (KeyCode k in held) Input.SetKey(k, true);
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Send(from, "OnPress", true);
        EngineLoop.Step();
        if (to != null)
        {
            // The NGUI order: drag start, drag over the target with the dragged object as
            // argument, a frame, then drag end, all before the release.
            Send(from, "OnDragStart");
            Send(to, "OnDragOver", GameObject.Find(from));
            EngineLoop.Step();
            Send(from, "OnDragEnd");
        }
        // With no target this is a plain click, used to select a slot or, with Ctrl held, to
        // quick-move a stack.
        Send(from, "OnPress", false);
        Input.SetMouseButton(button, false);
        // Keys come up only after the release message, so its handler still sees them held.
        foreach (KeyCode k in held) Input.SetKey(k, false);
        EngineLoop.Step();
    }

    static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

    static HUDItem Item(string name) => GameObject.Find(name).GetComponent<HUDItem>();

    /// <summary>
    /// A slot's id and count as one tuple, so a single assertion compares a whole slot.
    /// </summary>
    static (string, int) Held(string name) => (Item(name).itemId, Item(name).NoOfItem);

    /// <summary>Escape, and the menu's fade played out.</summary>
    static void Escape()
    {
        Key(KeyCode.Escape);
        EngineLoop.Run(55);
    }

    /// <summary>
    /// Escape toggles the menu together with the pause and menu-open flags, but a second Escape
    /// during the fade is ignored; an open map or message dialog takes Escape instead of the menu.
    /// </summary>
    [Fact]
    public void EscapeOpensAndClosesThePauseMenuAndMTogglesTheMap()
    {
        Open("Spaceship_Interior");
        MainMenu menu = MainMenu.intance;
        Key(KeyCode.Escape);
        Assert.True(menu.isopen && GameManager.isGamePause && GameManager.isMenuOpen);
        Key(KeyCode.Escape);   // while the fade plays: ignored
        Assert.True(menu.isopen);
        EngineLoop.Run(55);
        Assert.Equal(1, menu.GetComponent<UIPanel>().alpha);
        Escape();
        Assert.False(menu.isopen || GameManager.isGamePause || GameManager.isMenuOpen);

        Key(KeyCode.M);
        Assert.True(MapGPS.intance.isopen);
        EngineLoop.Run(55);   // the map's fade
        Escape();   // closes the map first, not opening the menu
        Assert.False(MapGPS.intance.isopen || menu.isopen);

        MessageDialog.intance.show("a dialog");
        EngineLoop.Step();
        Escape();
        Assert.False(menu.isopen);
        // Hides the dialog again before the error check.
        MessageDialog.intance.toogle();
        Assert.Empty(EngineLoop.errors);
    }

    /// <summary>
    /// The stone lands in Item14 and the tomato in Item0, as the first assertions read them.
    /// </summary>
    [Fact]
    public void TheInventoryMovesSplitsAndMergesStacksAndTheBagTakesThemOnClose()
    {
        Open("Spaceship_Interior");
        HUDBagPack.intance.addItemToHDU("Rock", "Stone", 9);
        HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Tomato", 1);
        Escape();
        // A whole stack moved to an empty slot leaves the source at count 0.
        Drag("Item14", "Item16");
        Assert.Equal((0, ("Stone", 9)), (Item("Item14").NoOfItem, Held("Item16")));
        // Right button with RightShift splits 9 stones: 9 / 2 = 4 go to the target and 5 stay.
        Drag("Item16", "Item15", 1, KeyCode.RightShift);   // half, rounded down
        Assert.Equal((("Stone", 4), ("Stone", 5)), (Held("Item15"), Held("Item16")));
        // Dropping the 4 back onto the 5 merges them into 9 and empties the source.
        Drag("Item15", "Item16");
        Assert.Equal((0, ("Stone", 9)), (Item("Item15").NoOfItem, Held("Item16")));
        // A press and release with no drag selects the slot and fills the right-hand detail
        // labels.
        Drag("Item0", null);
        Assert.Equal(("Tomato", "Plant\\Fruit"), (Text("MainMenu/Inventory/rightItemName"), Text("MainMenu/Inventory/rightItemType")));
        Send("Item0", "OnHover", true);
        Assert.Equal("Tomato", Text("MainMenu/Inventory/HID_Title"));

        // Closing the menu writes the screen's slots back into hudItems, whose indexes match the
        // Item numbers.
        Escape();
        Assert.Equal(("Stone", 9), (HUDBagPack.intance.hudItems[16].itemId, HUDBagPack.intance.hudItems[16].NoOfItem));
        Assert.True(HUDBagPack.intance.hudItems[14].isEmpty);
        Assert.Equal("", HUDBagPack.intance.hudItems[15].itemId);   // the stack merged away leaves no item behind

        Escape();
        Input.SetMouseButton(1, true);   // a right-button pick-up at a drag's start, released over no slot: back
        EngineLoop.Step();
        Send("Item16", "OnPress", true);
        Send("Item16", "OnDragStart");
        Send("Item16", "OnPress", false);
        Input.SetMouseButton(1, false);
        EngineLoop.Step();
        Assert.Equal(("Stone", 9), Held("Item16"));
        Input.SetMouseButton(0, true);   // the menu closed during a drag: the stack stays in the bag
        Send("Item16", "OnPress", true);
        EngineLoop.Step();
        Escape();
        Send("Item16", "OnPress", false);
        Input.SetMouseButton(0, false);
        Assert.Equal(("Stone", 9), (HUDBagPack.intance.hudItems[16].itemId, HUDBagPack.intance.hudItems[16].NoOfItem));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AStackStaysInItsBagWithinItsSizeAndUnderTheLimit()
    {
        Open("Spaceship_Interior");
        // With a first bag of 9, Item9 is drawn black as a locked slot; Max + 5 stones fill Item14
        // with Max and Item15 with 5.
        HUDBagPack.intance.FirstBagSize = 9;
        HUDBagPack.intance.addItemToHDU("Rock", "Stone", Max + 5);
        Escape();
        Assert.Equal(Color.black, GameObject.Find("Item9").GetComponent<UISprite>().color);   // locked
        Drag("Item15", "Item0");   // a second-bag item
        Drag("Item15", "Item27");  // past the second bag's size
        Assert.Equal(("Stone", 5), Held("Item15"));
        // Item14 already holds Max, so adding 5 would pass the limit and the drop is refused.
        Drag("Item15", "Item14");   // would pass the limit: back to its slot
        Assert.Equal((("Stone", Max), ("Stone", 5)), (Held("Item14"), Held("Item15")));
        Drag("Item0", "TrashBin");
        Send("Item15", "OnPress", true);   // the drag over the bin, then its end: thrown away
        EngineLoop.Step();
        Send("Item15", "OnDragStart");
        Send("TrashBin", "OnDragOver", GameObject.Find("Item15"));
        // The drag leaves the bin before it ends, yet the stack is still thrown away, so the hover
        // seen during the drag decides.
        Send("TrashBin", "OnDragOut", GameObject.Find("Item15"));
        Send("Item15", "OnDragEnd");
        Send("Item15", "OnPress", false);
        Assert.True(Item("Item15").isEmpty);
        Escape();
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AChestIsPlacedFilledClosedReopenedAndTakenUpWhenEmpty()
    {
        Open("02FarmingArea");
        HUDBagPack.intance.addItemToHDU("Object", "Chest", 1);
        HUDBagPack.intance.addItemToHDU("Rock", "Stone", 10);
        Send("Slot0", "OnClick");
        Mouse(5.5f, -2.5f, 0);
        // Single fails unless exactly one chest stands right of x = 5, which picks out the one
        // just placed.
        Chest chest = Object.FindObjectsOfType<Chest>().Single(c => c.transform.position.x > 5);
        Key(KeyCode.Alpha1);
        Mouse(5.5f, -2.5f, 1);
        EngineLoop.Run(20);
        Assert.True(ChestUI.intance.isopen);

        // Chest slots 0 to 19 each get one Wood through the slot's JSON save string, so they are
        // occupied.
        for (int i = 0; i < 20; i++) Item("ChestItem" + i).setSavaString("{\"itemType\":\"Rock\",\"itemId\":\"Wood\",\"noOfItem\":1}");
        // Max - 4 stones in ChestItem20 leave room for exactly 4 of the bag's 10.
        Item("ChestItem20").setSavaString("{\"itemType\":\"Rock\",\"itemId\":\"Stone\",\"noOfItem\":" + (Max - 4) + "}");
        Drag("BagItem14", null, 0, KeyCode.LeftControl);   // room for 4: the other 6 stay in the bag
        Assert.Equal((("Stone", Max), ("Stone", 6)), (Held("ChestItem20"), Held("BagItem14")));
        Drag("ChestItem0", "BagItem15");
        Input.SetMouseButton(0, true);   // still dragged as Escape closes the chest: back in its slot
        Send("ChestItem1", "OnPress", true);
        EngineLoop.Step();
        Key(KeyCode.Escape);
        Send("ChestItem1", "OnPress", false);
        Input.SetMouseButton(0, false);
        EngineLoop.Run(10);
        Assert.False(ChestUI.intance.isopen);
        // On close the chest keeps each slot as a JSON string, with "" for an empty one: slot 0
        // was moved out, slot 1 came back from the drag.
        Assert.Contains("Wood", HUDBagPack.intance.hudItems[15].itemId);
        Assert.Equal("", chest.items[0]);
        Assert.Contains("Wood", chest.items[1]);
        Assert.Contains("\"noOfItem\":" + Max, chest.items[20]);

        // The close plays out before the right click reopens the same chest.
        EngineLoop.Run(50);
        Mouse(5.5f, -2.5f, 1);
        EngineLoop.Run(20);
        Assert.Equal(("Stone", Max), Held("ChestItem20"));
        // Bag slots from 16 up to the second bag's end get Wood, so the only room left is
        // BagItem14 with its 6 stones.
        for (int i = 16; i < 14 + HUDBagPack.intance.SecondBagSize; i++) Item("BagItem" + i).setSavaString("{\"itemType\":\"Rock\",\"itemId\":\"Wood\",\"noOfItem\":1}");
        Drag("ChestItem20", null, 0, KeyCode.LeftControl);   // room for Max - 6 beside the bag's 6: the other 6 stay
        Assert.Equal((("Stone", Max), ("Stone", 6)), (Held("BagItem14"), Held("ChestItem20")));
        Send("ChestUI/ChestClose", "OnClick");
        EngineLoop.Run(50);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void CollectionsShowTheListsCellsAndTheDaysCollectedItems()
    {
        // Two tomato records and a stone record; the grid lists cells in its own order, including
        // ones never recorded.
        Open("Spaceship_Interior");
        Playeritem.intance.Item("Plant\\Fruit", "Tomato", 5);   // as a sale at the market records it
        Playeritem.intance.Item("Plant\\Fruit", "Tomato", 5);
        Playeritem.intance.Item("Rock", "Stone", 2);
        Escape();
        Send("CollectionsTab", "OnClick");
        EngineLoop.Step();
        Transform grid = GameObject.Find("MainMenu/Collections/Grid").transform;
        Assert.Equal(new[] { "Tomato", "RedShroom", "Stone", "Goldore" }, grid.GetComponentsInChildren<CollectionItem>().Select(c => c.Id));
        // Child 2 of the grid is the Stone cell.
        grid.GetChild(2).gameObject.SendMessage("OnSelect", true);
        Assert.Equal(("Stone", "Rock"), (Text("MainMenu/Collections/rightItemName"), Text("MainMenu/Collections/rightItemType")));
        Send("FarmButton", "OnClick");
        Assert.Single(GameObject.Find("Collected").GetComponentsInChildren<UnityEngine.UI.Image>());   // the tomato, once
        Escape();
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheQuestItemGridShowsTheSavedItemsAndAPickedUpOne()
    {
        Open("Spaceship_Interior");
        // Slot 0 already holds a Key, so the picked-up letter goes into the next entry.
        PlayerDataManager.intance.playerData.questItems[0] = "Key";
        Send("QuestLetter", "OnClick");
        Assert.Equal(new[] { "Key", "Letter" }, PlayerDataManager.intance.playerData.questItems.Take(2));
        Escape();
        Send("QuestItemsTab", "OnClick");
        EngineLoop.Step();
        Assert.Equal(20, GameObject.Find("MainMenu/QuestItems/Grid").transform.childCount);
        // The grid keeps 20 boxes; the letter's prefab is cloned into the second one.
        Assert.Equal("Letter(Clone)", GameObject.Find("QuestBox1").transform.GetChild(0).name);
        Send("QuestBox1", "OnHover", true);
        Assert.Equal(("Letter", "A sealed letter for Brock."), (Text("InfoTitle"), Text("InfoText")));
        Send("QuestBox1", "OnHover", false);
        // Leaving the hover destroys the info box, so Find returns null.
        Assert.Null(GameObject.Find("InfoBox"));
        Escape();
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SoundSettingsGoIntoThePlayersDataAndComeBackWithIt()
    {
        Open("Spaceship_Interior");
        Escape();
        Send("SettingsTab", "OnClick");
        EngineLoop.Run(2);
        Assert.Equal(0.8f, GameObject.Find("SoundSlider").GetComponent<UnityEngine.UI.Slider>().value);
        GameObject.Find("SoundSlider").GetComponent<UnityEngine.UI.Slider>().value = 0.3f;
        GameObject.Find("MusicToggle").GetComponent<UnityEngine.UI.Toggle>().isOn = false;
        EngineLoop.Run(2);
        PlayerData data = PlayerDataManager.intance.playerData;
        Assert.Equal((0.3f, true, 0f), (data.soundVolume, data.muteMusic, GameObject.Find("MusicSlider").GetComponent<UnityEngine.UI.Slider>().value));
        Assert.Equal(0f, GameObject.Find("AudioManager").GetComponent<AudioSource>().volume);
        // The small size button takes the game out of full screen.
        Send("smallsize", "OnClick");
        Assert.False(Screen.fullScreen);
        Escape();
        // The data is saved explicitly before the scene is reloaded, and the reload shows the
        // saved slider and toggle.
        GameManager.intance.saveData();

        Open("Spaceship_Interior");
        Escape();
        Send("SettingsTab", "OnClick");
        EngineLoop.Run(2);
        Assert.Equal((0.3f, false), (GameObject.Find("SoundSlider").GetComponent<UnityEngine.UI.Slider>().value, GameObject.Find("MusicToggle").GetComponent<UnityEngine.UI.Toggle>().isOn));
        Escape();
        // Full screen is restored so later tests start in it.
        Screen.fullScreen = true;
        Assert.Empty(EngineLoop.errors);
    }

    /// <summary>
    /// Moves the pointer onto a world point at z 0, lets one frame see the hover, clicks for one
    /// frame, then gives 3 frames for the result.
    /// </summary>
    internal static void Mouse(float x, float y, int button)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        EngineLoop.Step();
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Input.SetMouseButton(button, false);
        EngineLoop.Run(3);
    }
}
