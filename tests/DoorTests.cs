/*
 * Moves the player through doors, cave entrances and exits, the teleport pad and the map in loaded
 * scenes. It drives input axes, OnClick messages and the day cycle's clock, then checks the active
 * scene, the spawn position, dialog text and the gold kept across loads. Start loads the ship with
 * the profile key set and, if a scene@spawnpoint is given, loads that through the Save System and
 * waits for its bare name. Walk holds an axis for a number of frames and then waits 60 more. Click
 * sends OnClick and runs 60 frames. Door schedules are tested by writing the hour straight into
 * the current date.
 */
using PixelCrushers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Doors, caves, teleports and the map through the host's scenes: the player walks into a door, a cave
/// door's dialogs, the teleport pad and its menu, M's map.</summary>
public class DoorTests : TestWorld
{
    /// <summary>The ship, then through the Save System to SCENE@SPAWNPOINT.</summary>
    static void Start(string scene = null)
    {
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        // Without a scene the test starts in the ship itself.
        if (scene == null) return;
        SaveSystem.LoadScene(scene);
        WaitFor(scene.Split('@')[0]);
    }

    static void Walk(string axis, float value, int frames)
    {
        Input.SetAxis(axis, value);
        EngineLoop.Run(frames);
        // The axis goes back to 0 before the extra 60 frames, so the player stops and the door's
        // load can finish.
        Input.SetAxis(axis, 0);
        EngineLoop.Run(60);
    }

    static void Click(string name)
    {
        GameObject.Find(name).SendMessage("OnClick");
        EngineLoop.Run(60);
    }

    static void WaitFor(string scene)
    {
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene);
        EngineLoop.Run(30);
    }

    [Fact]
    public void WalkingIntoADoorLoadsItsSceneOnItsSpawnPointBehindTheLoadingScreen()
    {
        Start();
        // The gold is set before the walk and must still be 70 after the load.
        PlayerDataManager.intance.playerData.PlayerGold = 70;
        Walk("Horizontal", 1, 35);   // the DontWakeDoor, then the door (Door2) to the flight deck
        Assert.True(GameManager.intance.noWakeUp);
        // The loading cover belongs to the Save System's scene transition manager: it is active
        // during the load, then inactive with its slider at 1.
        GameObject cover = SaveSystem.instance.GetComponent<SceneTransitionManager>().screenCover;
        Assert.True(cover.activeSelf);
        WaitFor("01SpaceShipFlightdeck");
        Assert.Equal(GameObject.Find("FlightDeck").transform.position, Player.intance.transform.position);
        Assert.Equal(70, PlayerDataManager.intance.playerData.PlayerGold);   // saved on the way
        Assert.False(cover.activeSelf);
        Assert.Equal(1, cover.GetComponent<LoadingScreen>().progressSlider.value);

        Walk("Horizontal", 1, 35);   // the farm's door (Door), open 05:00 - 21:00
        WaitFor("02FarmingArea");
        Assert.Equal(GameObject.Find("FarmingArea").transform.position, Player.intance.transform.position);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void AScheduledDoorRefusesAfterClosingAndOnItsClosedDayByName()
    {
        Start("01SpaceShipFlightdeck@FlightDeck");
        // At hour 21 the 05:00 - 21:00 door refuses, so the closing hour itself already counts as
        // closed.
        DayCycle.intance.currentDateTime._hour = 21;
        Walk("Horizontal", 1, 35);
        Assert.Equal("01SpaceShipFlightdeck", SceneManager.GetActiveScene().name);
        Assert.Equal("It will open between 05:00 - 21:00", MessageDialog.intance.messagelbl.text);
        Click("MessageDialog/okBtn");

        DayCycle.intance.currentDateTime._hour = 7;
        // Hour 7 falls inside 05:00 - 21:00.
        Assert.True(GameObject.Find("FarmDoor").GetComponent<Door>().CheckSchedule());
        SaveSystem.LoadScene("A1@TeleportTarget");
        WaitFor("A1");
        // Day of year 1 gets the name Tuesday, and the closed-day message takes the place of the
        // cave dialog.
        DayCycle.intance.currentDateTime._dayOfYear = 1;   // Tuesday: the caves are closed
        Walk("Vertical", 1, 30);
        Assert.Equal("It's closed for Tuesday.", MessageDialog.intance.messagelbl.text);
        Assert.False(CavemessageDailog.intance.isopen);
    }

    [Fact]
    public void AnOvernightScheduleIsOpenAfterMidnightUntilItsCloseTime()
    {
        Start("A1@TeleportTarget");
        GameObject cave = GameObject.Find("CaveDoor");
        (cave.GetComponent<CaveDoor>().scheduleInfo.OpenTime, cave.GetComponent<CaveDoor>().scheduleInfo.CloseTime) = ("20:00", "04:00");
        (cave.GetComponent<Door>().scheduleInfo.OpenTime, cave.GetComponent<Door>().scheduleInfo.CloseTime) = ("20:00", "04:00");
        // 03:00 lies in a window that wraps past midnight: open from 20:00, closed from 04:00.
        // Both schedule components on the cave door carry the same times.
        DayCycle.intance.currentDateTime._hour = 3;
        Assert.True(cave.GetComponent<Door>().CheckSchedule());
        Walk("Vertical", 1, 30);
        Assert.Equal("Enter the caves?", CavemessageDailog.intance.messagelbl.text);
        Click("CavemessageDailog/okBtn");
        Click("Level1");
        WaitFor("Level1");

        CaveExitDoor exit = Object.FindObjectOfType<CaveExitDoor>();
        (exit.scheduleInfo.followSchedule, exit.scheduleInfo.OpenTime, exit.scheduleInfo.CloseTime) = (true, "20:00", "04:00");
        // The exit is checked at the same 03:00 before the hour moves on to 04:00.
        Assert.True(exit.CheckSchedule());
        DayCycle.intance.currentDateTime._hour = 4;   // closed from 04:00
        Walk("Vertical", -1, 25);
        // The refusal text quotes the exit's own times, and the exit's dialog stays closed.
        Assert.Equal("It will open between 20:00 - 04:00", MessageDialog.intance.messagelbl.text);
        Assert.False(CaveExitDoorMessage.intance.isopen);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheCavePickerLoadsAnOpenLevelAndTheExitLeadsBackToTheCaveDoor()
    {
        Start("A1@TeleportTarget");
        PlayerDataManager.intance.playerData.PlayerGold = 70;
        // The key joins "Level1" with the profile name; once it is set, the level 2 button is
        // shown and the level 3 button is not.
        PlayerPrefs.SetString("Level1Alice", "Level1");   // the player reached the end of level 1
        EngineLoop.Run(2);
        Assert.True(Cavemessage.intance.Level2.gameObject.activeInHierarchy);
        Assert.False(Cavemessage.intance.Level3.gameObject.activeInHierarchy);

        Walk("Vertical", 1, 30);
        Assert.Equal("Enter the caves?", CavemessageDailog.intance.messagelbl.text);
        Click("CavemessageDailog/okBtn");
        Assert.True(Cavemessage.intance.isopen);
        Click("Level2");
        WaitFor("Level2");
        Assert.Equal(GameObject.Find("CaveEntrance").transform.position, Player.intance.transform.position);
        // The gold set before entering must survive the cave's load.
        Assert.Equal(70, PlayerDataManager.intance.playerData.PlayerGold);   // saved on the way

        Walk("Vertical", -1, 25);
        Click("CaveExitDoorMessage/yesBtn");
        WaitFor("A1");
        Assert.Equal(GameObject.Find("CAVES-EXIT").transform.position, Player.intance.transform.position);   // DoorManager, door 0
        Assert.False(GameManager.isMenuOpen);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheTeleportPadOpensItsMenuAndAnUnlockedDestinationCostsADust()
    {
        Start("01SpaceShipFlightdeck@FlightDeck");
        PlayerData data = PlayerDataManager.intance.playerData;
        (data.playerDust, data.PlayerGold) = (1, 10060);
        // The unlock takes 10000 of the 10060 gold and leaves 60; the first message costs 50,
        // which leaves the 10 checked below.
        PixelCrushers.DialogueSystem.DialogueManager.PlaySequence("UpdatePlayerTeleports(2)");   // 10000 gold
        EngineLoop.Run(2);
        Assert.False(GameObject.Find("TeleportA1").GetComponent<UI2DSprite>().enabled);
        // After the unlock, A1's sprite is off and A2's is on.
        Assert.True(GameObject.Find("TeleportA2").GetComponent<UI2DSprite>().enabled);

        Walk("Vertical", -1, 25);   // the teleport message seller: its chat, the first message for 50 gold
        Assert.Equal("Teleport messages, $50 each.", Object.FindObjectOfType<Teleportmessage>().dialoagList[0].DialoagText);
        Assert.True(ChatDialoagUIManager.intance.isopen);
        EngineLoop.Run(150);
        Click("Option0");
        Assert.Equal(10, data.PlayerGold);
        // The bought message object is gone from the scene.
        Assert.Null(GameObject.Find("TeleportMessage1"));

        Walk("Vertical", 1, 46);   // back up onto the pad, and stand there
        EngineLoop.Run(100);
        Assert.True(Mapgpsmenu.intance.isopen);
        Click("TeleportA1");   // locked: nothing
        // A click on the locked A1 opens no confirm dialog.
        Assert.False(ConfirmDialog.intance.isopen);
        Click("TeleportA2");
        Assert.Equal("Use 1 Teleport Dust to Teleport to A2?", ConfirmDialog.intance.messagelbl.text);
        Click("ConfirmDialog/yesBtn");
        WaitFor("A2");
        EngineLoop.Run(60);   // the teleport's arrival
        Assert.Equal(GameObject.Find("TeleportTarget").transform.position, Player.intance.transform.position);
        // The single dust the player held is spent on the trip.
        Assert.Equal(0, PlayerDataManager.intance.playerData.playerDust);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void MShowsTheMapWithTheMarkerWhereThePlayerStandsAndBuildingsByHover()
    {
        Start("A2@TeleportTarget");
        Input.SetKey(KeyCode.M, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.M, false);
        EngineLoop.Step();
        MapGPS map = MapGPS.intance;
        Assert.True(map.isopen && map.isPlaying);
        map.toogleMapGPS();   // ignored while the map fades in
        Assert.True(map.isopen);
        Walk("Horizontal", 1, 20);
        Vector3 at = Player.intance.transform.position;   // A2 starts at tile 128 of 256 tiles on 512 pixels
        // The marker's local x is (128 + x) * 2 - 256 and its y is 256 + y * 2; for example, x = 3
        // and y = -10 give (6, 236).
        Assert.Equal(new Vector3((128 + at.x) * 2 - 256, 256 + at.y * 2, 0), map.playerFace.transform.localPosition);
        // EventDelegate.Execute runs the icon's hover-over delegates directly, which sets the
        // label's text and moves the label to the icon.
        EventDelegate.Execute(GameObject.Find("MapBrock").GetComponent<UIEventTrigger>().onHoverOver);
        Assert.Equal("Brock's seeds", map.informationText.text);
        Assert.Equal(GameObject.Find("MapBrock").transform.localPosition, map.informationText.transform.localPosition);

        // A plain SceneManager load with no spawn point: inside a building the marker must sit on
        // that building's map icon.
        SceneManager.LoadScene("Spaceship_Interior");   // a building's scene: the marker on its icon
        EngineLoop.Run(3);
        Assert.Equal(GameObject.Find("MapSpaceship").transform.localPosition, MapGPS.intance.playerFace.transform.localPosition);
        Assert.Empty(EngineLoop.errors);
    }
}
