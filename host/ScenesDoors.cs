// Doors, caves, teleports and the maps. Every game scene: the Save System's scene transition with its loading
// screen (progress bar), the teleport sound, the teleport menu's destinations (TeleportScenc A1 and A2, shown once
// unlocked) and the map's content (MapGPS: parts and buildings on tile coordinates, the marker, the hover label, the
// dust label). Per scene: the ship's door to the flight deck (Door2, DontWakeDoor); the flight deck's doors to the
// ship and to the farm (Door, the farm's on a schedule), its teleport pad (Teleport2) and the teleport message
// seller (Teleportmessage); the farm's door back; the cave door in A1 (CaveDoor, closed on Tuesdays) that opens the
// player's level picker (Cavemessage, its levels the player's cave gates) and the DoorManager that places the player back at it;
// a cave exit in each cave level (CaveExitDoor).
using System.Collections.Generic;
using System.Linq;
using PixelCrushers;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    /// <summary>Called at the end of GameScene: the scene being built is the active one.</summary>
    static void DoorsAndMaps()
    {
        if (SaveSystem.instance.GetComponent<SceneTransitionManager>() == null)
        {
            SceneTransitionManager transition = SaveSystem.instance.gameObject.AddComponent<SceneTransitionManager>();
            transition.leaveSceneDuration = 1.1f;   // the screen closes once a dialog's one-second fade is done
            transition.screenCover = Make("LoadingScreen", SaveSystem.instance.transform, typeof(Canvas), typeof(LoadingScreen));
            transition.screenCover.GetComponent<LoadingScreen>().progressSlider = Make("ProgressBar", transition.screenCover.transform, typeof(RectTransform), typeof(UnityEngine.UI.Slider)).GetComponent<UnityEngine.UI.Slider>();
            transition.screenCover.SetActive(false);
        }
        Make("TeleportAudio", typeof(AudioSource));
        TeleportMenu();
        Map();
        string scene = SceneManager.GetActiveScene().name;
        if (scene == "Spaceship_Interior")
        {
            Door2 deck = Solid("FlightDeckDoor", 8, -3).AddComponent<Door2>();
            (deck.outsideSceneName, deck.spawnObject) = ("01SpaceShipFlightdeck", "FlightDeck");
            Make("DontWake", typeof(BoxCollider2D), typeof(DontWakeDoor)).transform.position = new Vector3(7, -3, 0);
            GameObject.Find("DontWake").GetComponent<BoxCollider2D>().isTrigger = true;
        }
        if (scene == "01SpaceShipFlightdeck")
        {
            Door(Solid("ShipDoor", 0, -3), "Spaceship_Interior", "SpawnMorning").doorSound = true;
            Door.ScheduleInfo hours = Door(Solid("FarmDoor", 8, -3), "02FarmingArea", "FarmingArea").scheduleInfo;
            (hours.followSchedule, hours.OpenTime, hours.CloseTime) = (true, "05:00", "21:00");
            Teleport2 pad = Make("TeleportPad", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Teleport2)).GetComponent<Teleport2>();
            pad.transform.position = new Vector3(4, 0, 0);
            pad.GetComponent<BoxCollider2D>().isTrigger = true;
            (pad._render, pad.sprites) = (pad.GetComponent<SpriteRenderer>(), new[] { new Sprite(), new Sprite(), new Sprite() });
            Fill(pad);
            Teleportmessage seller = Solid("TeleportSeller", 4, -6).AddComponent<Teleportmessage>();
            seller.price = 50;
            seller.dialoagList = Lines("Teleport messages, price each.");
            seller.dialoagList[0].buttons = new List<DataDialoagBTNSetting> {
                new DataDialoagBTNSetting { btnText = "MESSAGE 1", btnColorIndex = 0, EndOnClick = true, onClick = new EventDelegate(seller.BuyTele1) },
                new DataDialoagBTNSetting { btnText = "MESSAGE 2", btnColorIndex = 1, EndOnClick = true, onClick = new EventDelegate(seller.BuyTele2) },
                new DataDialoagBTNSetting { btnText = "NO", btnColorIndex = 3, EndOnClick = true } };
            for (int i = 1; i <= 2; i++) Make("TeleportMessage" + i, typeof(UILabel)).GetComponent<UILabel>().text = "Teleport message " + i + " for sale";
        }
        if (scene == "02FarmingArea")
        {
            Make("FarmingArea").transform.position = new Vector3(4, 1, 0);
            Door(Solid("FlightDeckDoor", 4, 3), "01SpaceShipFlightdeck", "FlightDeck");
        }
        if (scene == "A1") Caves();
        if (scene.StartsWith("Level"))
        {
            CaveExitDoor exit = Fill(Solid("CaveExit", 4, -6).AddComponent<CaveExitDoor>());
            (exit.index, exit.scence, exit.Message) = (0, "A1", "Leave the caves?");
        }
    }

    /// <summary>A1: the cave door above the teleport target (closed on Tuesdays, 06:00 - 23:00), which opens the
    /// player's cave picker, and the DoorManager whose door 0 (the cave door's own Door, no scene) has the cave's mouth,
    /// CAVES-EXIT, as target.</summary>
    static void Caves()
    {
        GameObject mouth = Make("CAVES-EXIT");
        mouth.transform.position = new Vector3(4, -1, 0);
        GameObject cave = Solid("CaveDoor", 4, 1);
        CaveDoor door = Fill(cave.AddComponent<CaveDoor>());
        door.Message = "Enter the caves?";
        (door.scheduleInfo.followSchedule, door.scheduleInfo.Tue, door.scheduleInfo.OpenTime, door.scheduleInfo.CloseTime) = (true, false, "06:00", "23:00");
        Fill(cave.AddComponent<Door>()).target = mouth.transform;
        Make("DoorManager", typeof(DoorManager)).GetComponent<DoorManager>().doors = new[] { cave.GetComponent<Door>() };
    }

    /// <summary>The cave picker (Cavemessage) the player holds: its levels are the player's cave gates.</summary>
    static void CavePicker(Player p, Transform parent)
    {
        Cavemessage picker = Make("Cavemessage", parent, typeof(UIPanel), typeof(TweenAlpha), typeof(Cavemessage)).GetComponent<Cavemessage>();
        picker.tweener = Popup(picker.gameObject);
        picker.GetComponent<UIPanel>().alpha = 0;
        for (int i = 1; i <= 10; i++)
        {
            GameObject level = i == 1 ? Make("Level1") : (GameObject)typeof(Player).GetField("Level" + i).GetValue(p);   // the gates Player opens
            level.transform.SetParent(picker.transform, false);
            level.AddComponent<BoxCollider>();
            typeof(Cavemessage).GetField("Level" + i).SetValue(picker, level.AddComponent<UIButton>());
            Make("Label", level.transform, typeof(UILabel)).GetComponent<UILabel>().text = "Level " + i;
        }
        Fill(picker);
        UIButton exit = NguiButton("CaveExit", picker.transform, null);
        exit.onClick.Add(new EventDelegate(picker, "Exitbtn"));
        Make("Label", exit.transform, typeof(UILabel)).GetComponent<UILabel>().text = "Exit";
    }

    /// <summary>The teleport menu's destinations, three levels under it as TeleportScenc asks: A1 and A2 (teleports 1, 2).</summary>
    static void TeleportMenu()
    {
        Mapgpsmenu menu = Object.FindObjectOfType<Mapgpsmenu>();
        menu.GetComponent<UIPanel>().alpha = 0;
        Transform pins = Make("Pins", Make("Map", menu.transform).transform).transform;
        foreach (int i in new[] { 1, 2 })
        {
            TeleportScenc pin = Make("TeleportA" + i, pins, typeof(UI2DSprite), typeof(BoxCollider), typeof(AudioSource), typeof(UIButton), typeof(TeleportScenc)).GetComponent<TeleportScenc>();
            (pin.outsideSceneName, pin.spawnObject, pin.locationName, pin.unlockIndex) = ("A" + i, "TeleportTarget", "A" + i, i);
            EventDelegate.Add(pin.GetComponent<UIButton>().onClick, pin.Teleport);
        }
    }

    /// <summary>The map: a 256 x 256 tile world on a 512 x 512 image centred on the panel; the parts A0..A3 in a row,
    /// the farm area below them; the buildings by the scene each stands for.</summary>
    static void Map()
    {
        MapGPS map = GameObject.Find("MapGPS").GetComponent<MapGPS>();
        map.GetComponent<UIPanel>().alpha = 0;
        EventDelegate.Add(map.GetComponent<TweenAlpha>().onFinished, map.onFinish);
        (map.tileMapsize, map.mapImagesize, map.mapOffset) = (new Vector2(256, 256), new Vector2(512, 512), new Vector2(-256, -256));
        map.parts = Enumerable.Range(0, 4).Select(i => new MapPart { mapPart = MapPartName.A0 + i, firstTilePostion = new Vector2(64 * i, 0) })
            .Append(new MapPart { mapPart = MapPartName.Framing_Area, firstTilePostion = new Vector2(0, 64) }).ToList();
        map.buildings = new List<MapBuilding>();
        foreach (var (name, scene, part, x, y) in new[] { ("Spaceship", "Spaceship_Interior", MapPartName.Framing_Area, 20, 10), ("Flight deck", "01SpaceShipFlightdeck", MapPartName.Framing_Area, 24, 10),
            ("Farm", "02FarmingArea", MapPartName.Framing_Area, 30, 30), ("Brock's seeds", "SEEDS", MapPartName.A2, 40, 20), ("Marla's shop", "FARM", MapPartName.A2, 44, 20), ("Caves", "Level1", MapPartName.A1, 4, 0) })
            map.buildings.Add(new MapBuilding { BuildingName = name, BuildingSceneName = scene, mapPartName = part, TilePos = new Vector2(x, y),
                BuildingObject = Make("Map" + name.Split(' ', '\'')[0], map.transform, typeof(UI2DSprite), typeof(BoxCollider), typeof(UIEventTrigger)).transform });
    }

    /// <summary>A solid (non-trigger) 1 x 2 collider at (x, y), as a door is.</summary>
    static GameObject Solid(string name, float x, float y)
    {
        GameObject door = Make(name, typeof(BoxCollider2D));
        door.transform.position = new Vector3(x, y, 0);
        door.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
        return door;
    }

    static Door Door(GameObject door, string scene, string spawn)
    {
        Door d = Fill(door.AddComponent<Door>());
        (d.outsideSceneName, d.spawnObject) = (scene, spawn);
        return d;
    }
}
