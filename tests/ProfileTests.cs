/*
 * Runs player profiles through the title scene and the helpers on Scenes: creating a profile,
 * quitting so it saves, starting the program afresh, then Continue, Resume, deleting a slot and
 * New Game from inside the game. A fresh start is EngineLoop.Reset followed by Scenes.Register and
 * a new title scene. Gold comes from the RightControl + F5 debug chord, which gives 100000. Files
 * are read back under dataPath and GameManager.savePath, and keys in PlayerPrefs, to check what
 * was saved.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Profiles through the host's scenes: saving, the Continue screen, Resume, deleting a slot, New Game from
/// inside the game and the screens' Back buttons.</summary>
public class ProfileTests : TestWorld
{
    static void OpenTitleMenu()
    {
        SceneManager.LoadScene("MenuScreen");
        // Two frames let the title scene's objects start.
        EngineLoop.Run(2);
    }

    /// <summary>A new profile that quits at once (saving), then a fresh start of the program on the title menu.</summary>
    static void PlayAndQuit(string name, System.Action play = null)
    {
        OpenTitleMenu();
        Assert.True(Scenes.NewGame(name, false));
        play?.Invoke();
        // Quitting saves the profile; errors are checked before the reset so faults during play
        // are still reported.
        Application.Quit();
        Assert.Empty(EngineLoop.errors);
        EngineLoop.Reset();
        Scenes.Register();
        OpenTitleMenu();
    }

    /// <summary>
    /// F5 goes up before RightControl, so the chord is seen with control held throughout.
    /// </summary>
    static void Earn()
    {
        Input.SetKey(KeyCode.RightControl, true);
        Input.SetKey(KeyCode.F5, true);
        EngineLoop.Step();
        Input.SetKey(KeyCode.F5, false);
        EngineLoop.Step();
        Input.SetKey(KeyCode.RightControl, false);
    }

    [Fact]
    public void AGameHourChangeSavesThePlayerTheSlotSummaryAndTheClock()
    {
        OpenTitleMenu();
        Assert.True(Scenes.NewGame("Alice", false));
        Earn();
        EngineLoop.Run(2400);

        Assert.Equal(7, DayCycle.intance.currentDateTime.Hour);
        Assert.Contains("\"_minute\":0,\"_hour\":7", PlayerPrefs.GetString("AliceDayCycleDate"));   // saved at 07:00
        Assert.True(File.Exists(GameManager.savePath + "\\playerData.ms"));
        Assert.True(new FileInfo(Path.Combine(dataPath, "User", "Alice")).Length > 0);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ContinueBringsBackTheProfilesGoldBagClockAndScene()
    {
        // The profile earns gold, takes 3 RedShroom and plays 100 frames before quitting.
        PlayAndQuit("Alice", () => { Earn(); HUDBagPack.intance.addItemToHDU("Plant\\Collectable", "RedShroom", 3); EngineLoop.Run(100); });
        Assert.True(Scenes.Continue("Alice"));

        Assert.Equal("Spaceship_Interior", SceneManager.GetActiveScene().name);
        Assert.Equal(GameObject.Find("SpawnMorning").transform.position, Assert.Single(Object.FindObjectsOfType<Player>()).transform.position);   // the camera's
        Assert.Equal(100000, PlayerDataManager.intance.playerData.PlayerGold);
        Assert.Contains(HUDBagPack.intance.hudItems, i => i.itemId == "RedShroom" && i.NoOfItem == 3);
        // The clock returns at 6 and at least minute 2, as the 100 frames left it, not reset to
        // the day's start.
        Assert.Equal(6, DayCycle.intance.currentDateTime.Hour);
        Assert.True(DayCycle.intance.currentDateTime.Minute >= 2);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ResumeLoadsTheSavedSceneAsTheQuitLeftItAndAnUnknownLocationLoadsNothing()
    {
        var cell = new Vector3Int(5, -3, 0);
        PlayAndQuit("Alice", () =>
        {
            // A scene name and spawn point joined by @; the cell is ploughed there, then quitting
            // inside the play saves the farm's file before the fresh start.
            PixelCrushers.SaveSystem.LoadScene("02FarmingArea@SpawnMorning");
            Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "02FarmingArea");
            EngineLoop.Run(5);
            FarmingGrid.instance.applyPlough(cell);
            Application.Quit();
            Assert.True(File.Exists(Path.Combine(dataPath, "Alice", "02FarmingArea_Farming.ms")));   // saved as the quit destroyed the farm
        });
        Assert.Equal("02FarmingArea", PlayerPrefs.GetString("playerLocation"));
        // Resume reads playerLocation, loads the farm with the player at SpawnMorning, and the
        // ploughed tile is back.
        Scenes.Resume();
        Assert.Equal("02FarmingArea", SceneManager.GetActiveScene().name);
        Assert.Equal(GameObject.Find("SpawnMorning").transform.position, Assert.Single(Object.FindObjectsOfType<Player>()).transform.position);
        Assert.NotNull(FarmingGrid.instance.tilledLayer.GetTile(cell));

        OpenTitleMenu();
        PlayerPrefs.SetString("playerLocation", "Nowhere");
        // An unknown location loads nothing, leaving the title scene active.
        Scenes.Resume();
        Assert.Equal("MenuScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HoldingAnEntryDeletesItsSlotAndTheCurrentProfileComesFirst()
    {
        // Alice and Carol are saved and closed; Bob is the current profile and heads the Continue
        // list.
        PlayAndQuit("Alice");
        PlayAndQuit("Carol");
        OpenTitleMenu();
        Assert.True(Scenes.NewGame("Bob", false));
        GameObject.Find("NewGameButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();   // to the title menu through the game's scene transition
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "MenuScreen");
        EngineLoop.Run(2);
        GameObject.Find("Continue").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Scenes.RunUntil(() => Object.FindObjectOfType<PopulatePlayerList>() != null);
        EngineLoop.Run(2);
        Transform list = Object.FindObjectOfType<PopulatePlayerList>().transform;
        Assert.Equal("Bob", list.GetChild(0).GetComponentInChildren<MyButton>().playername.text);

        EventTrigger bob = Scenes.Showing("Bob").GetComponentInParent<EventTrigger>();
        // Holding an entry deletes its slot: Bob's is pressed first, then Carol's after the
        // reload, leaving only Alice's file and button.
        bob.OnPointerDown(null);
        EngineLoop.Run(25);   // the fill is full after 20 frames; the screen fades to reload
        Scenes.Showing("Carol").GetComponentInParent<EventTrigger>().OnPointerDown(null);   // the entry after Bob's
        EngineLoop.Run(150);

        Assert.False(File.Exists(Path.Combine(dataPath, "User", "Bob")));
        Assert.False(File.Exists(Path.Combine(dataPath, "User", "Carol")));
        Assert.True(File.Exists(Path.Combine(dataPath, "User", "Alice")));
        Assert.Equal(new[] { "Alice" }, Object.FindObjectsOfType<MyButton>().Select(b => b.playername.text));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void NewGameFromInsideTheGameResetsAndStartsOverAtDayOneWithTheDefaultTools()
    {
        // New Game from inside the game clears gold and every non-tool stack and draws five random
        // items, without touching the profile saved before.
        OpenTitleMenu();
        Assert.True(Scenes.NewGame("Alice", false));
        Earn();
        HUDBagPack.intance.addItemToHDU("Plant\\Collectable", "RedShroom", 3);
        Printer3DUI.instance.AddUnlockedItem(new PrintItemData { Type = "Object", Id = "Scarecrow", PrintPrice = 50 });   // a bought schematic
        string rooms = Rooms();
        GameObject.Find("NewGameButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal(0, PlayerDataManager.intance.playerData.PlayerGold);
        Assert.DoesNotContain(HUDBagPack.intance.hudItems, i => i.NoOfItem > 0 && !i.isTool);
        Assert.Equal(5, RandomItem.Instance.FiveRandomItems.Count);

        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "MenuScreen");
        EngineLoop.Run(2);
        Assert.True(Scenes.NewGame("Bob", false));
        // The new profile starts on day 0 at 6 with the three default tools in the round panel, no
        // gold and no printer schematics.
        Assert.Equal(0, DayCycle.intance.currentDateTime.Date);
        Assert.Equal(6, DayCycle.intance.currentDateTime.Hour);
        Assert.Equal(new[] { "FarmingTool", "Pickage", "Fishing" }, HUDBagPack.intance.roundPenelItems.ConvertAll(t => t.itemId));
        Assert.Equal(0, PlayerDataManager.intance.playerData.PlayerGold);
        Assert.Empty(Printer3DUI.instance.items);

        OpenTitleMenu();   // the first profile kept what it had saved
        Assert.True(Scenes.Continue("Alice"));
        Assert.Contains(Printer3DUI.instance.items, i => i.Id == "Scarecrow");
        Assert.Equal(100000, PlayerDataManager.intance.playerData.PlayerGold);
        Assert.Contains(HUDBagPack.intance.hudItems, i => i.itemId == "RedShroom");
        // Continuing Alice brings back the schematic, gold, shroom and the same five random items.
        Assert.Equal(rooms, Rooms());
        Assert.Empty(EngineLoop.errors);
    }

    /// <summary>
    /// Each random item as id@scene followed by x,y, joined into one string so two draws compare in
    /// one assertion.
    /// </summary>
    static string Rooms() => string.Join(" ", RandomItem.Instance.FiveRandomItems.Select(i => i.Id + "@" + i.SceneName + i.x + "," + i.y));

    [Fact]
    public void BackOnTheContinueAndNewGameScreensReturnsToTheTitleMenu()
    {
        PlayAndQuit("Alice");
        // For each title button, the screen it opens has a Back button that returns to the title
        // scene.
        foreach (string screen in new[] { "Continue", "NewGameButton" })
        {
            GameObject.Find(screen).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Scenes.RunUntil(() => SceneManager.GetActiveScene().name != "MenuScreen");
            EngineLoop.Run(2);
            GameObject.Find("Back").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "MenuScreen");
            Assert.Equal("MenuScreen", SceneManager.GetActiveScene().name);
            EngineLoop.Run(2);
        }
        Assert.Empty(EngineLoop.errors);
    }
}
