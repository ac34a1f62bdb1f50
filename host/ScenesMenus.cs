// The pause menu every game scene holds (MainMenu, faded in and out, its tabs InventoryTab, CollectionsTab,
// QuestItemsTab, SettingsTab and CraftingTab showing one page each): the inventory (MainMenuInventory over the menu's slots
// Item0..Item27, the TrashBin), the collections (CollectionUI's cells, populateCollectedList with FarmButton,
// MineButton, FishButton), the quest items (questItemInventory's boxes QuestBox0..QuestBox19), the settings (the
// Sound, Music and Ambient sliders and toggles, WindowDropdown, ResolutionDropdown, fullsize and smallsize), crafting
// (host/ScenesCrafting.cs); the chest screen (ChestUI: BagItem0..BagItem27, ChestItem0..ChestItem20, ChestClose), and
// what they call: the placement sound, and a quest item to pick up (QuestLetter).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the pause menu's five pages, each shown by its own tab, then the chest screen over
    /// the same bag slots. GameObject.Find("ClickSound") here and in Settings needs that object in
    /// the scene already, or the call on its result throws a NullReferenceException.
    /// </summary>
    static void Menus(MainMenu menu, HUDBagPack bag)
    {
        // The menu starts fully transparent with its tween idle, and menu.onFinish runs each time
        // that tween completes.
        Fade(menu.gameObject, menu.onFinish);
        menu.mainPlayer = Make("PlayerPreview", menu.transform, typeof(Animator));
        // Passing false keeps the sound object's local position, rotation and scale as they were,
        // now relative to the menu.
        GameObject.Find("ClickSound").transform.SetParent(menu.transform, false);
        Make("PlacementAudio", typeof(AudioSource));
        GameObject letter = Make("QuestLetter", typeof(UIButton), typeof(questItem));
        letter.GetComponent<questItem>().questItemPrefab = Resources.Load<GameObject>("Quest Item Prefabs/Letter");
        EventDelegate.Add(letter.GetComponent<UIButton>().onClick, letter.GetComponent<questItem>().addItemToGrid);
        // The order must match tabs below: index 0 is the page shown as the menu is built, and
        // index 4 is the crafting tab that sideMenuItems[4] reads after the loop.
        GameObject[] pages = { Inventory(menu, bag), Collections(menu), QuestItems(menu), Settings(menu), Crafting(menu, bag) };
        string[] tabs = { "InventoryTab", "CollectionsTab", "QuestItemsTab", "SettingsTab", "CraftingTab" };
        menu.sideMenuItems = new List<UIToggle>();
        for (int i = 0; i < pages.Length; i++)
        {
            UIToggle tab = Make(tabs[i], menu.transform, typeof(UIToggle)).GetComponent<UIToggle>();
            // Copied into a loop-local so the lambda below captures this iteration's page and not
            // the last one.
            GameObject page = pages[i];
            // All five tabs share group 12, so NGUI keeps one on at a time; switching tabs turns
            // the old one off, whose onChange then hides its page.
            tab.group = 12;
            EventDelegate.Add(tab.onChange, () => page.SetActive(tab.value));
            page.SetActive(i == 0 || page == menu.craftWindow);   // the crafting page: hidden as the menu opens
            // The list's order matches pages, so sideMenuItems[i] is the tab of pages[i].
            menu.sideMenuItems.Add(tab);
        }
        CraftingUI craft = menu.craftWindow.transform.parent.GetComponent<CraftingUI>();   // its tab opens and closes it
        // The craft menu is toggled only when the tab and craft.isOpen disagree. Example: tab on
        // with isOpen false opens it; a second onChange with the tab still on finds isOpen true
        // and does nothing.
        EventDelegate.Add(menu.sideMenuItems[4].onChange, () => { if (menu.sideMenuItems[4].value != craft.isOpen) craft.toogleCraftMenu(); });
        ChestScreen(bag);
    }

    /// <summary>A screen that fades in and out: its panel starts unseen, its tween waits for Toggle.</summary>
    static void Fade(GameObject screen, EventDelegate.Callback onFinish)
    {
        // Alpha 0 keeps the screen unseen until its tween raises it; disabling the tween stops it
        // playing as soon as it's added.
        screen.AddComponent<UIPanel>().alpha = 0;
        TweenAlpha tween = screen.AddComponent<TweenAlpha>();
        tween.enabled = false;
        // The callback is optional: ChestScreen passes null, while the main menu passes its own
        // onFinish.
        if (onFinish != null) EventDelegate.Add(tween.onFinished, onFinish);
    }

    /// <summary>Bag slots a screen draws, locked ones darkened (UISprite).</summary>
    static List<HUDItem> Slots(string name, int count, Transform parent) =>
        Enumerable.Range(0, count).Select(i => Slot(name + i, parent)).Select(s => { s.gameObject.AddComponent<UISprite>(); return s; }).ToList();

    /// <summary>The icon that follows the pointer while a stack is dragged, with its count.</summary>
    static UI2DSprite Dragged(Transform parent)
    {
        // The icon and its Count label stay inactive until a drag shows them.
        GameObject sprite = Make("Dragged", parent, typeof(UI2DSprite));
        Make("Count", sprite.transform, typeof(UILabel));
        sprite.SetActive(false);
        return sprite.GetComponent<UI2DSprite>();
    }

    static GameObject Inventory(MainMenu menu, HUDBagPack bag)
    {
        GameObject page = Make("Inventory", menu.transform);
        Make("RightPanel", page.transform);
        // inventoryItems is the bag's own hudItems list, not a copy, so this page and the HUD read
        // the same slots; only the 28 menu slots are new objects.
        MainMenuInventory inventory = page.AddComponent<MainMenuInventory>();
        (inventory.inventoryItems, inventory.inventoryMenuItems) = (bag.hudItems, Slots("Item", 28, page.transform));
        inventory.selectedItemSprite = Dragged(page.transform);
        inventory.HID_Detail = Make("HID_Detail", page.transform, typeof(UILabel), typeof(AudioSource)).GetComponent<UILabel>();
        // The assignment inside the call stores the bin in trashBin and also hands it to Make, so
        // Icon becomes the bin's child.
        Make("Icon", (inventory.trashBin = Make("TrashBin", page.transform)).transform, typeof(UI2DSprite));
        Fill(inventory);
        return page;
    }

    static GameObject Collections(MainMenu menu)
    {
        GameObject page = Make("Collections", menu.transform);
        CollectionUI collection = page.AddComponent<CollectionUI>();
        collection.ciGrid = Make("Grid", page.transform, typeof(UIGrid)).GetComponent<UIGrid>();
        collection.itemPrefeb = Resources.Load<GameObject>("UI\\CollectionCell");
        // In this verbatim string each doubled backslash reaches the JSON parser as an escape, so
        // once parsed the first Type reads Plant\Fruit, the same folder form the Resources paths
        // use.
        collection.loadString = @"{""items"":[{""Type"":""Plant\\Fruit"",""Id"":""Tomato""},{""Type"":""Plant\\Collectable"",""Id"":""RedShroom""},{""Type"":""Rock"",""Id"":""Stone""},{""Type"":""Rock"",""Id"":""Goldore""}]}";
        Fill(collection);
        populateCollectedList collected = Make("Collected", page.transform, typeof(populateCollectedList)).GetComponent<populateCollectedList>();
        (collected.collecteditems, collected.playerItems) = (Resources.Load<GameObject>("UI\\CollectedItem"), GameObject.Find("PlayerItems"));
        collected.ScrollView = Make("ScrollView", page.transform, typeof(ScrollRect));
        Make("CollectionBackground", page.transform, typeof(Image)).GetComponent<Image>().enabled = false;
        // Each iteration gets its own kind, so the three buttons pass "Farm", "Mine" and "Fish" to
        // OnShowItem and not the last value three times.
        foreach (string kind in new[] { "Farm", "Mine", "Fish" })
            EventDelegate.Add(Make(kind + "Button", page.transform, typeof(UIButton)).GetComponent<UIButton>().onClick, () => collected.OnShowItem(kind));
        return page;
    }

    static GameObject QuestItems(MainMenu menu)
    {
        GameObject page = Make("QuestItems", menu.transform);
        GameObject grid = Make("Grid", page.transform);   // child 0, as questItemInventory reads it
        GameObject info = Make("InfoBox", page.transform);
        // All twenty boxes share the one info box and, through Label, the same title and text
        // labels.
        for (int i = 0; i < 20; i++)
        {
            questItemBox box = Make("QuestBox" + i, grid.transform, typeof(questItemBox), typeof(UIEventTrigger)).GetComponent<questItemBox>();
            Make("Background", box.transform);
            box.infoBox = info;
            (box.infoTitle, box.infoText) = (Label("InfoTitle", info.transform), Label("InfoText", info.transform));
            EventDelegate.Add(box.GetComponent<UIEventTrigger>().onHoverOver, box.updateInfoBox);
            EventDelegate.Add(box.GetComponent<UIEventTrigger>().onHoverOut, box.turnOffInfoBox);
        }
        // Hidden once all boxes are wired; their hover-over and hover-out triggers call the box's
        // own handlers.
        info.SetActive(false);
        // Added last, after the grid is child 0 and holds all twenty boxes.
        page.AddComponent<questItemInventory>();
        return page;
    }

    /// <summary>
    /// Finds the child first and makes a label only when it's missing: the first QuestBox creates
    /// InfoTitle and InfoText, and the other nineteen get those same two.
    /// </summary>
    static UILabel Label(string name, Transform parent) =>
        (parent.Find(name) ?? Make(name, parent, typeof(UILabel)).transform).GetComponent<UILabel>();

    static GameObject Settings(MainMenu menu)
    {
        GameObject page = Make("Settings", menu.transform);
        Make("menuclick", page.transform, typeof(AudioSource), typeof(menuclick));
        ScreenDropDown screen = page.AddComponent<ScreenDropDown>();
        string[] names = { "Sound", "Music", "Ambient" };
        Slider[] sliders = names.Select(n => Make(n + "Slider", page.transform, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>()).ToArray();
        Toggle[] toggles = names.Select(n => Make(n + "Toggle", page.transform, typeof(RectTransform), typeof(Toggle), typeof(Audiotoggle)).GetComponent<Toggle>()).ToArray();
        // Index i pairs a slider with its toggle: 0 is Sound, 1 Music, 2 Ambient; exactly one of
        // the three flags is true per toggle, and every toggle starts on.
        for (int i = 0; i < 3; i++)
        {
            Audiotoggle mute = toggles[i].GetComponent<Audiotoggle>();
            (mute.mainSlider, mute.isSound, mute.isMusic, mute.isAmbiance, toggles[i].isOn) = (sliders[i], i == 0, i == 1, i == 2, true);
        }
        (screen.soundSlider, screen.musicSlider, screen.ambientSlider) = (sliders[0], sliders[1], sliders[2]);
        (screen.soundToggle, screen.musicToggle, screen.ambientToggle) = (toggles[0], toggles[1], toggles[2]);
        screen.myDropdown = Dropdown("WindowDropdown", page.transform, screen, "Windowed", "Full Screen");
        // The dropdown's value is an index into these options in the order given, from 0, so value
        // 1 stands for 640 x 480.
        screen.myDropdownresolution = Dropdown("ResolutionDropdown", page.transform, screen, "1280 x 768", "640 x 480", "800 x 600", "1280 x 768", "1024 x 768");
        // The GameManager on LoadGame gets the same three slider objects as the settings page, not
        // copies.
        GameManager manager = GameObject.Find("LoadGame").GetComponent<GameManager>();
        (manager.soundSlider, manager.musicSlider, manager.ambienceSlider) = (sliders[0], sliders[1], sliders[2]);
        // This is the ClickSound that Menus moved under the menu before the pages were built.
        ClickSound click = GameObject.Find("ClickSound").GetComponent<ClickSound>();
        UnityEngine.Object.DestroyImmediate(click.mainSlider.gameObject);   // the scene's own slider instead
        click.mainSlider = sliders[0];
        // The music slider (index 1) also drives an AudioVolume added to AudioManager.
        GameObject.Find("AudioManager").AddComponent<AudioVolume>().mainSlider = sliders[1];
        ScreenSize size = Make("ScreenSize", page.transform, typeof(ScreenSize)).GetComponent<ScreenSize>();
        EventDelegate.Add(Make("fullsize", page.transform, typeof(UIButton)).GetComponent<UIButton>().onClick, size.Full);
        EventDelegate.Add(Make("smallsize", page.transform, typeof(UIButton)).GetComponent<UIButton>().onClick, size.Small);
        return page;
    }

    static Dropdown Dropdown(string name, Transform parent, ScreenDropDown screen, params string[] options)
    {
        Dropdown dropdown = Make(name, parent, typeof(RectTransform), typeof(Dropdown)).GetComponent<Dropdown>();
        dropdown.captionText = Make("Label", dropdown.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        dropdown.AddOptions(options.ToList());
        // The new index is ignored: any change to either dropdown runs the same
        // updateScreenSettings call.
        dropdown.onValueChanged.AddListener(_ => screen.updateScreenSettings());
        return dropdown;
    }

    static void ChestScreen(HUDBagPack bag)
    {
        GameObject panel = Make("ChestUI");
        // Fade adds the UIPanel and TweenAlpha first; without it the GetComponent<TweenAlpha>()
        // below would return null.
        Fade(panel, null);
        ChestUI chest = panel.AddComponent<ChestUI>();
        (chest.popUpTween, chest.mainInventoryItems) = (panel.GetComponent<TweenAlpha>(), bag.hudItems);
        (chest.inventoryItems, chest.chestItem) = (Slots("BagItem", 28, panel.transform), Slots("ChestItem", 21, panel.transform));
        chest.selectedItemSprite = Dragged(panel.transform);
        Fill(chest);
        EventDelegate.Add(Make("ChestClose", panel.transform, typeof(UIButton)).GetComponent<UIButton>().onClick, chest.closeChest);
    }
}
