// The scenes the start passes through, built in code as far as the game's scripts need them (Unity would load them
// from scene files): the objects GameObject.Find looks up, the components the scripts get and the inspector fields
// they read.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Frames the start plays after New Game: ten seconds of game time.</summary>
    public const int PlayFrames = 500;

    /// <summary>Registers the scenes and the game's prefabs (Catalogue).</summary>
    public static void Register()
    {
        Catalogue.Register();
        EngineLoop.RegisterScene("MenuScreen", MenuScreen);
        EngineLoop.RegisterScene("Username", () => Username(false));
        EngineLoop.RegisterScene("UsernameStory", () => Username(true));
        EngineLoop.RegisterScene("Spaceship_Interior", () => { GameScene("SpawnMorning"); Bed(); });
        EngineLoop.RegisterScene("01SpaceShipFlightdeck", () => GameScene("FlightDeck"));
        EngineLoop.RegisterScene("02FarmingArea", FarmingArea);
        EngineLoop.RegisterScene("ContinueGame", ContinueScreen);
        EngineLoop.RegisterScene("SEEDS", Seeds);
        for (int level = 1; level <= 10; level++) EngineLoop.RegisterScene("Level" + level, Cave);
        EngineLoop.RegisterScene("A1", () => { GameScene("TeleportTarget"); Outdoors(); });
        EngineLoop.RegisterScene("A2", MarketSquare);
        EngineLoop.RegisterScene("FARM", SeedsShop);
        EngineLoop.RegisterScene("Forest", Forest);
        EngineLoop.RegisterScene("Framing_Area", FramingArea);
    }

    /// <summary>Title menu, then New Game (or story New Game) with the name typed into the name scene.
    /// Returns false when the name scene refuses the name; its validation text says why.</summary>
    public static bool NewGame(string name, bool story)
    {
        Click(story ? "StoryButton" : "NewGameButton");
        RunUntil(() => UnityEngine.Object.FindObjectOfType<NewGame>() != null);
        NewGame screen = UnityEngine.Object.FindObjectOfType<NewGame>();
        EngineLoop.Run(2);
        screen.nameText.text = name;
        string before = SceneManager.GetActiveScene().name;
        Click("OK");
        EngineLoop.Step();
        if (screen.validatioText.text != "")
        {
            Console.WriteLine(screen.validatioText.text);
            return false;
        }
        RunUntil(() => SceneManager.GetActiveScene().name != before);
        EngineLoop.Run(2);
        return true;
    }

    static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    public static void RunUntil(Func<bool> done, int maxFrames = 200)
    {
        for (int i = 0; i < maxFrames && !done(); i++) EngineLoop.Step();
    }

    public static void Report()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        if (DayCycle.intance != null) Console.WriteLine("Clock: " + DayCycle.intance.currentDateTime);
        if (HUDBagPack.intance == null) return;
        var items = new List<string>();
        foreach (HUDItem item in HUDBagPack.intance.GetComponentsInChildren<HUDItem>(true))
            if (item.isTool || item.NoOfItem > 0) items.Add(item.itemId + (item.isTool ? "" : " x" + item.NoOfItem));
        Console.WriteLine("Bag: " + string.Join(", ", items) + "; selected " + HUDBagPack.intance.currentHUDItemBagSelected?.name);
        if (Player.intance != null)
            Console.WriteLine("Player: " + Player.intance.transform.position + ", energy " + Player.intance.Player_Energy + ", health " + Player.intance.Player_Health);
        if (PlayerDataManager.intance != null && PlayerDataManager.intance.playerData != null)
            Console.WriteLine("Gold: " + PlayerDataManager.intance.playerData.PlayerGold + ", dust " + PlayerDataManager.intance.playerData.playerDust);
        if (PlayerDataManager.intance != null && PlayerDataManager.intance.playerData != null) ReportProgress(PlayerDataManager.intance.playerData);
        Console.WriteLine("Achievements: " + string.Join(", ", Steamworks.SteamUserStats.Achieved));
    }

    // ---- builders ----

    static void MenuScreen()
    {
        Make("menuclick", typeof(AudioSource), typeof(menuclick));
        Make("MenuMusic", typeof(AudioSource), typeof(mainMenuAudio));
        MainLoad load = Make("MainLoad", typeof(MainLoad)).GetComponent<MainLoad>();
        load.continues = Make("Continue", typeof(RectTransform), typeof(Button));
        load.resume = Make("Resume", typeof(RectTransform), typeof(Button));
        load.continuestext = Make("ContinueText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        load.resumetext = Make("ResumeText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        Fill(load);
        Button("NewGameButton", load.StartNewGame);
        Button("StoryButton", load.StartNewStoryGame);
        load.continues.GetComponent<Button>().onClick.AddListener(load.ContinueGame);
        load.resume.GetComponent<Button>().onClick.AddListener(load.LoadContinue);
    }

    static void Username(bool story)
    {
        Make("menuclick", typeof(AudioSource), typeof(menuclick));
        Fill(Make("PlayerDataManager", typeof(PlayerDataManager)).GetComponent<PlayerDataManager>());
        NewGame screen = Make("NewGame", typeof(NewGame)).GetComponent<NewGame>();
        screen.nameText = Make("NameText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        screen.validatioText = Make("ValidationText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        Fill(screen);
        Button("OK", story ? (UnityEngine.Events.UnityAction)screen.okBtnStory : screen.okBtn);
        Button("Back", screen.backBtn);
    }

    static void GameScene(string spawnpoint)
    {
        Transform spawn = Make(spawnpoint).transform;
        spawn.position = new Vector3(4, -3, 0);
        Make("AudioManager", typeof(AudioSource));
        Fill(Make("ClickSound", typeof(ClickSound)).GetComponent<ClickSound>());
        GameObject tracker = Make("QuestTrackerHUD");
        Make("Tracker", tracker.transform);
        Make("Main Camera", typeof(Camera), typeof(CameraController)).tag = "MainCamera";
        if (GameManager.intance == null) Session();
        else if (Player.intance != null) Player.intance.transform.position = spawn.position;   // the kept player
        Make("MapGPSMenu", typeof(UIPanel), typeof(TweenAlpha), typeof(Mapgpsmenu)).GetComponent<TweenAlpha>().enabled = false;
        HelpScript help = Make("HelpDialog", typeof(UIPanel), typeof(TweenAlpha), typeof(HelpScript)).GetComponent<HelpScript>();
        help.tweener = help.GetComponent<TweenAlpha>();
        help.tweener.enabled = false;
        Fill(help);
        Dialogs();
        Fill(Make("PlayerInfoUI", typeof(PlayerInfoUI)).GetComponent<PlayerInfoUI>());
        Day();
        Make("FootStepmusic", typeof(AudioSource), typeof(FootStepmusic));
        Fill(Make("FarmingTool", typeof(FarmingTool)).GetComponent<FarmingTool>());
        MainMenu menu = Make("MainMenu", typeof(MainMenu)).GetComponent<MainMenu>();
        menu.head = Make("head", menu.transform, typeof(SpriteRenderer), typeof(Animator));
        menu.body = Make("body", menu.transform, typeof(SpriteRenderer), typeof(Animator));
        menu.pant = Make("pant", menu.transform, typeof(SpriteRenderer), typeof(Animator));
        menu.boot = Make("boot", menu.transform, typeof(SpriteRenderer), typeof(Animator));
        Fill(menu);
        Menus(menu, UnityEngine.Object.FindObjectOfType<HUDBagPack>());
        GameSceneProfiles(Camera.main.GetComponent<CameraController>());
        PlayerScene();
        DoorsAndMaps();
    }

    /// <summary>What the game keeps through scene loads, built by the first game scene of a game session: GameManager
    /// (its object kept by its Awake) with the fade screen, the player's data, the bag, the day's tallies and the
    /// player (unless the camera is to spawn it, on Continue and Resume), and the clock (kept by its own Awake).
    /// GameManager.Update ends them on the title menu.</summary>
    static void Session()
    {
        GameManager manager = Make("LoadGame", typeof(GameManager)).GetComponent<GameManager>();
        manager.m_blackScreenCover = Make("BlackScreen", manager.transform, typeof(UI2DSprite), typeof(FadeSprite)).GetComponent<FadeSprite>();
        manager.m_blackScreenCover.GetComponent<UI2DSprite>().color = Color.clear;   // clear until a fade
        Make("Loading", manager.m_blackScreenCover.transform).SetActive(false);
        manager.mousePointerTexture = new[] { Resources.Load<Texture2D>("HarvestCursor") };   // over a ripe crop
        Fill(manager);
        Fill(Make("PlayerDataManager", manager.transform, typeof(PlayerDataManager)).GetComponent<PlayerDataManager>());
        DayCycle day = Make("DayPanel", typeof(UIPanel), typeof(DayCycle)).GetComponent<DayCycle>();
        day.dayNames = new[] { "Morning", "Noon", "Afternoon", "Evening" };
        day.nightNames = new[] { "Night" };
        day.seasonNames = Enum.GetNames(typeof(SeasonName));
        Fill(day);
        HUDBagPack bag = Make("HUDBagPack", manager.transform, typeof(HUDBagPack)).GetComponent<HUDBagPack>();
        for (int i = 0; i < 28; i++) bag.hudItems.Add(Slot("Slot" + i, bag.transform));
        for (int i = 0; i < HUDBagPack.defaultTools.Length; i++) bag.roundPenelItems.Add(Slot("Tool" + i, bag.transform));
        Fill(bag);
        Make("PlayerItems", manager.transform, typeof(Playeritem));
        if (!GameManager.willSpawn) UnityEngine.Object.Instantiate(Resources.Load<GameObject>("PlayerPrefab"));   // it goes under LoadGame as it wakes
    }

    /// <summary>The farm: a game scene with a Grid of the tilemaps FarmingGrid finds by name (the five season grass
    /// layers, tilled, water, fertilizer and the farming-allowed plot around the spawn point) and the object layer
    /// GridDataManager makes the main tilemap.</summary>
    static void FarmingArea()
    {
        GameScene("SpawnMorning");
        Outdoors();
        Pond();
        Woods();
        GameObject grid = GameObject.Find("Grid");
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Plant\\Fruit\\Tomato")).transform.position = new Vector3(2.5f, -2.5f, 0);   // to pick up
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Rock\\Wood")).transform.position = new Vector3(1.5f, -2.5f, 0);
        var layers = new Dictionary<string, Tilemap>();
        foreach (string name in new[] { "SpringGrassLayer", "WinterGrassLayer", "GrassLayer", "FallGrassLayer", "SpaceGrassLayer", "TilledLayer", "WaterLayer", "FertilizerLayer", "FarmingAllowedLayer" })
            layers[name] = Make(name, grid.transform, typeof(Tilemap), typeof(TilemapRenderer)).GetComponent<Tilemap>();
        FarmingGrid farm = grid.AddComponent<FarmingGrid>();
        farm.grid = grid.GetComponent<Grid>();
        farm.grassLayer = layers["GrassLayer"];
        farm.tilledLayer = layers["TilledLayer"];
        farm.waterLayer = layers["WaterLayer"];
        farm.fertilizeLayer = layers["FertilizerLayer"];
        farm.allowedLayer = layers["FarmingAllowedLayer"];
        farm.grassTile = Tile("Grass");
        farm.wateredTile = Tile("Watered");
        farm.fertilizerTile = Tile("Fertilizer");
        farm.dirtTile = Tile("Dirt");
        farm.tilledTile = Tile("Tilled");
        farm.grownCropTile = Tile("GrownCrop");
        Fill(farm);
        TileBase plot = Tile("Allowed");
        for (int x = 0; x < 10; x++)
            for (int y = -8; y < 0; y++) farm.allowedLayer.SetTile(new Vector3Int(x, y, 0), plot);
        FarmScene(farm);
    }

    // ---- helpers ----

    static UnityEngine.Tilemaps.Tile Tile(string name)
    {
        var tile = ScriptableObject.CreateInstance<UnityEngine.Tilemaps.Tile>();
        tile.name = name;
        return tile;
    }

    /// <summary>A bag slot as HUDItem draws it: child 0 with the count label, child 1 with count and quality
    /// labels, and the icon.</summary>
    public static HUDItem Slot(string name, Transform parent)
    {
        GameObject slot = Make(name, parent, typeof(HUDItem), typeof(UIEventTrigger));
        Make("Count", slot.transform, typeof(UILabel));
        GameObject both = Make("CountQuality", slot.transform);
        Make("Count", both.transform, typeof(UILabel));
        Make("Quality", both.transform, typeof(UILabel));
        Make("Icon", slot.transform, typeof(UI2DSprite));
        return slot.GetComponent<HUDItem>();
    }

    static void Button(string name, UnityEngine.Events.UnityAction onClick) =>
        Make(name, typeof(RectTransform), typeof(Button)).GetComponent<Button>().onClick.AddListener(onClick);

    public static GameObject Make(string name, params Type[] components) => Make(name, null, components);

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>Does for a component what loading it from a scene does: serialized strings, lists, arrays and
    /// [Serializable] records the builder left null get their empty values, and each inspector reference to an
    /// engine or plugin component, GameObject or asset that the builder left unset gets a plain child object
    /// (or a blank asset) of its own, as the scene's wiring would.</summary>
    public static T Fill<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(component) != null) continue;
                object value = Empty(f.FieldType, 0) ?? Wire(component.transform, f.Name, f.FieldType);
                if (value != null) f.SetValue(component, value);
            }
        return component;
    }

    internal static object Empty(Type type, int depth)
    {
        if (type == typeof(string)) return "";
        if (type.IsArray) return typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()) ? null : Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (depth > 3 || type.IsAbstract || type.IsValueType || typeof(UnityEngine.Object).IsAssignableFrom(type) || !type.IsDefined(typeof(SerializableAttribute), false)) return null;
        object record = Activator.CreateInstance(type, true);
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.GetValue(record) == null && !f.IsInitOnly) f.SetValue(record, Empty(f.FieldType, depth + 1));
        return record;
    }

    static object Wire(Transform owner, string name, Type type)
    {
        if (type.IsArray && IsEngine(type.GetElementType())) return Array.CreateInstance(type.GetElementType(), 0);
        if (type == typeof(GameObject)) return Make(name, owner);
        if (!IsEngine(type) || type.IsAbstract) return null;
        if (typeof(Component).IsAssignableFrom(type)) return Make(name, owner, type).GetComponent(type);
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D)) return Resources.Load(name, type);
        return null;
    }

    static bool IsEngine(Type type) =>
        (type.Namespace ?? "").StartsWith("UnityEngine") || type.Namespace == "TMPro" ||
        (type.Namespace == null && (type.Name.StartsWith("UI") || type.Name.StartsWith("Tween") || type.Name == "TypewriterEffect"));
}
