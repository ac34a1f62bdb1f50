/*
 * Checks the game's start through the title menu: whether Continue and Resume are enabled, what
 * New Game writes and where it puts the player, the story start, and the name screen's refusals.
 * Each test reaches the menu through OpenTitleMenu and drives the name entry through
 * Scenes.NewGame, whose result says whether the game started.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The start's jobs, through the scenes the host builds: the title menu, New Game and story New Game,
/// and the name screen's refusals.</summary>
public class StartTests : TestWorld
{
    /// <summary>
    /// Loads the title scene again and runs two frames before finding MainLoad, so a menu opened
    /// after a profile is written sees that profile.
    /// </summary>
    static MainLoad OpenTitleMenu()
    {
        SceneManager.LoadScene("MenuScreen");
        EngineLoop.Run(2);
        return Object.FindObjectOfType<MainLoad>();
    }

    [Fact]
    public void TitleMenuEnablesContinueOnlyWhenAProfileExists()
    {
        MainLoad menu = OpenTitleMenu();
        Assert.False(menu.continues.GetComponent<Button>().enabled);
        Assert.False(menu.resume.GetComponent<Button>().enabled);
        // With no profile, the Continue text is drawn in the exact grey given here; once a profile
        // exists, the Resume text is white.
        Assert.Equal(new Color(0.50980395f, 0.50980395f, 0.50980395f, 1), menu.continuestext.color);

        // An empty file under User, named after the player, is enough for the menu to count a
        // profile.
        File.Create(Path.Combine(dataPath, "User", "Alice")).Close();
        menu = OpenTitleMenu();
        Assert.True(menu.continues.GetComponent<Button>().enabled);
        Assert.True(menu.resume.GetComponent<Button>().enabled);
        Assert.Equal(Color.white, menu.resumetext.color);
    }

    [Fact]
    public void NewGameMakesTheProfileAndStartsOnTheShipWithTheDefaultTools()
    {
        OpenTitleMenu();
        Assert.True(Scenes.NewGame("Alice", false));

        Assert.Equal("Spaceship_Interior", SceneManager.GetActiveScene().name);
        Assert.True(Directory.Exists(Path.Combine(dataPath, "Alice")));
        Assert.True(File.Exists(Path.Combine(dataPath, "User", "Alice")));
        Assert.Equal("Alice", PlayerPrefs.GetString("newgame"));
        Assert.Equal(5, PlayerPrefs.GetInt("Clickvalue"));
        Assert.Equal(GameObject.Find("SpawnMorning").transform.position, Player.intance.transform.position);
        Assert.Equal(new[] { "FarmingTool", "Pickage", "Fishing" }, HUDBagPack.intance.roundPenelItems.ConvertAll(t => t.itemId));

        int minute = DayCycle.intance.currentDateTime.Minute;
        // Scenes.PlayFrames frames of play must move the day clock's minute past where it was.
        EngineLoop.Run(Scenes.PlayFrames);
        Assert.True(DayCycle.intance.currentDateTime.Minute > minute);

        // Quitting must leave the saved location in PlayerPrefs and the bag file in the profile
        // folder.
        Application.Quit();
        Assert.Equal("Spaceship_Interior", PlayerPrefs.GetString("playerLocation"));
        Assert.True(File.Exists(Path.Combine(dataPath, "Alice", "HUDBagPack.ms")));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void StoryNewGameStartsOnTheFlightDeck()
    {
        OpenTitleMenu();
        Assert.True(Scenes.NewGame("Bob", true));

        Assert.Equal("01SpaceShipFlightdeck", SceneManager.GetActiveScene().name);
        Assert.True(File.Exists(Path.Combine(dataPath, "User", "Bob")));
        Assert.Equal(GameObject.Find("FlightDeck").transform.position, Player.intance.transform.position);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void NameScreenRefusesAnEmptyOrTakenName()
    {
        OpenTitleMenu();
        Assert.False(Scenes.NewGame("", false));
        Assert.Equal("Please Enter Player Name", Object.FindObjectOfType<NewGame>().validatioText.text);
        Assert.Equal("Username", SceneManager.GetActiveScene().name);

        // A folder with the player's name already in the data path makes the name taken, and no
        // User file is then written for it.
        Directory.CreateDirectory(Path.Combine(dataPath, "Carol"));
        OpenTitleMenu();
        Assert.False(Scenes.NewGame("Carol", false));
        Assert.Equal("Player name already exists", Object.FindObjectOfType<NewGame>().validatioText.text);
        Assert.False(File.Exists(Path.Combine(dataPath, "User", "Carol")));
    }
}
