/*
 * Runs the day cycle through new games started from the title scene, and checks the clock text,
 * calendar rollover, saving, sleeping, passing out, rain, lighting and music. StartGame seeds
 * Unity's random generator before the new profile begins, so the same seed repeats the same rolls.
 * Click fires a UI Button's onClick or, for anything else, sends OnClick, then steps one frame.
 * GoTo loads scene@spawnpoint and waits for the bare scene name. Hour turns game time into frames:
 * 2250 frames over 60 ticks is 37.5 frames a tick, which lets later runs be read as clock minutes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game's day: the clock and calendar, the sleep that ends the day, the weather, light and music,
/// through the scenes the host builds.</summary>
public class DayTests : TestWorld
{
    /// <summary>Frames of a game hour: 60 ticks of 0.75 s.</summary>
    const int Hour = 2250;

    static void StartGame(int seed = 1)
    {
        // Random here is UnityEngine.Random, because no System namespace is imported.
        Random.InitState(seed);
        SceneManager.LoadScene("MenuScreen");
        EngineLoop.Run(2);
        // The second argument is false; the call must report success for the game to count as
        // started.
        Assert.True(Scenes.NewGame("Alice", false));
    }

    static void Click(string name)
    {
        GameObject target = GameObject.Find(name);
        // A UnityEngine.UI.Button is fired through its onClick event; any other object gets an
        // OnClick message.
        if (target.GetComponent<UnityEngine.UI.Button>() != null) target.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        else target.SendMessage("OnClick");
        EngineLoop.Step();
    }

    static void GoTo(string scene)
    {
        PixelCrushers.SaveSystem.LoadScene(scene);
        // The spawn point after '@' is dropped when the scene name is compared.
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene.Split('@')[0]);
        EngineLoop.Run(3);
    }

    [Fact]
    public void TheClockRunsAMinuteATickRollsTheCalendarAndComesBackFromItsSave()
    {
        StartGame();
        DayCycle.intance.LoadDayCycleData();   // loaded again, as GridDataManager and GameManager do
        // One hour of frames from the start gives 07 : 00 AM on day 01, so a new game's clock
        // starts at 06:00.
        EngineLoop.Run(Hour);
        Assert.Equal("07 : 00 AM\n01 Mon", DayCycle.intance.dateLabel.text);
        Assert.Equal("Spring", DayCycle.intance.seisonLable.text);

        GameManager.intance.StartNewGame();   // New Game from the game's menu: the title menu, a new profile
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "MenuScreen");
        EngineLoop.Run(2);
        Assert.True(Scenes.NewGame("Bob", false));
        EngineLoop.Run(Hour);
        // Assert.Single requires that only one DayCycle is left after going back to the title
        // screen and starting a second profile.
        Assert.Equal("07 : 00 AM\n01 Mon", Assert.Single(Object.FindObjectsOfType<DayCycle>()).dateLabel.text);

        // Minute 59 rolls the hour over to 11 while the date stays 29; then addDay from 29 gives
        // Summer and date 0, so a season's dates run from 0 to 29 here.
        var time = new GameDateTime { _hour = 10, _minute = 59, _date = 29 };
        time.addMinute();
        Assert.Equal((11, 0, 29), (time.Hour, time.Minute, time.Date));
        time.addDay();
        Assert.Equal((SeasonName.Summer, 0), (time.seasonName, time.Date));
        // Date 14 of session 4 at 23:59, on day 119 of the year: one more minute wraps the season,
        // date, hour and day of year to 0 and raises Year to 1.
        time = new GameDateTime { _hour = 23, _minute = 59, _date = 14, currentSession = 4, _dayOfYear = 119 };
        time.addMinute();
        Assert.Equal((SeasonName.Spring, 0, 1, 0, 0), (time.seasonName, time.Date, time.Year, time.Hour, time._dayOfYear));

        DayCycle.intance.currentDateTime = time;
        DayCycle.intance.UpdateUI();
        // The wrapped time is saved, the live time is replaced with a blank one, and the load must
        // bring the same day count back.
        GameManager.intance.saveData();
        DayCycle.intance.currentDateTime = new GameDateTime();
        DayCycle.intance.LoadDayCycleData();   // as a scene of the continued profile loads it
        Assert.Equal(time.dayFromStartng, DayCycle.intance.currentDateTime.dayFromStartng);
        // Year is 1 at this point, yet the title reads YEAR 2, so the text shows the year plus
        // one.
        Assert.Equal("DAY 0 OF SPRING YEAR 2", DayCycle.intance.Titlesummary.text);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void SleepingAtHalfPastTenOrElevenWakesAtSixTheNextDayWithTheSummaryAndTimeRunsOnceItIsClosed()
    {
        StartGame();
        foreach (int hour in new[] { 22, 23 })
        {
            GameDateTime time = DayCycle.intance.currentDateTime;
            (time._hour, time._minute) = (hour, 30);
            int day = time.dayFromStartng;
            // Energy is set to 1 so that the refill to full after sleeping can be seen.
            Player.intance.Player_Energy = 1;
            // The 12.5 recorded for fishing must show as "12,50 €" in the summary, with a comma as
            // the decimal separator.
            Playeritem.intance.Item("Fishing", "Fish", 12.5f);
            Click("Bed");
            EngineLoop.Run(60);
            Click("ConfiremDialog/yesBtn");
            EngineLoop.Run(100);

            Assert.Equal((6, 0, day + 1), (time.Hour, time.Minute, time.dayFromStartng));
            // A time scale of 0 keeps the clock stopped while the summary is shown.
            Assert.Equal(0, Time.timeScale);
            Assert.True(Player.intance.summaryDialog.GetComponent<Canvas>().enabled);
            Assert.Equal("12,50 €", Player.intance.summaryDialog.GetComponent<DaySummaryDialog>().fishText.text);
            Assert.Equal(Player.intance.totalPlayerEnergy, Player.intance.Player_Energy);

            Click("SummaryDialog/CloseButton");
            // 50 frames for the fade, then one hour of frames takes the clock from 06:00 to 07:00.
            EngineLoop.Run(50 + Hour);   // the black screen lifts in a second, then time runs
            Assert.Equal((7, 0), (time.Hour, time.Minute));
            Assert.False(Player.intance.summaryDialog.GetComponent<Canvas>().enabled);
        }
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheSummaryClosedDuringTheFadeToBlackLiftsItAndTheClockAndWalkingRunOn()
    {
        StartGame();
        GameDateTime time = DayCycle.intance.currentDateTime;
        int day = time.dayFromStartng;
        Click("Bed");
        EngineLoop.Run(60);
        Click("ConfiremDialog/yesBtn");
        // Only 10 frames pass, so the summary is closed while the screen is still fading to black.
        EngineLoop.Run(10);
        Click("SummaryDialog/CloseButton");
        EngineLoop.Run(100);
        float y = Player.intance.transform.position.y;
        Input.SetAxis("Vertical", -1);
        EngineLoop.Run(20);
        Input.SetAxis("Vertical", 0);
        // 420 frames at 37.5 frames a tick is about 11 ticks, hence Minute > 5 on the morning of
        // the next day.
        EngineLoop.Run(300);

        Assert.Equal(0, GameManager.intance.m_blackScreenCover.GetComponent<UI2DSprite>().color.a);
        Assert.Equal((6, day + 1), (time.Hour, time.dayFromStartng));
        Assert.True(time.Minute > 5);
        // Holding the vertical axis at -1 for 20 frames must move the player more than 1 unit down
        // once the cover is gone.
        Assert.True(Player.intance.transform.position.y < y - 1);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void StayingUpPastOneOnSeedsOrInTheShipWakesOnTheShipAtHalfAndTheClockRunsOn()
    {
        StartGame();
        foreach (bool seeds in new[] { true, false })   // then in the ship it woke in
        {
            if (seeds) GoTo("SEEDS@Inside");
            GameDateTime time = DayCycle.intance.currentDateTime;
            (time._hour, time._minute, Player.intance.midnightMsg) = (0, 59, true);   // the midnight warning seen
            Scenes.RunUntil(() => Player.intance.lateMsg, 100);   // 01:00: passed out
            Scenes.RunUntil(() => !Player.intance.lateMsg, 300);
            EngineLoop.Run(60);
            Assert.Equal("Spaceship_Interior", SceneManager.GetActiveScene().name);
            Assert.True(MessageDialog.intance.isopen);
            Assert.StartsWith("You didn't get enough rest!", MessageDialog.intance.messagelbl.text);
            // Passing out leaves 5 health and 25 energy.
            Assert.Equal((5f, 25f), (Player.intance.Player_Health, Player.intance.Player_Energy));
            Click("MessageDialog/okBtn");
            EngineLoop.Run(400);
            // 400 frames is about 10.7 ticks of 37.5 frames, enough to take the clock from 05:55
            // past 06:00.
            Assert.Equal(6, time.Hour);   // from 05:55
        }
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ARainyDayRainsOnTheFarmAndNotInACave()
    {
        DayCycle.RainTime = false;
        // Each seed gets a reset engine loop, re-registered scenes and its own profile name, so
        // every attempt is a fresh new game.
        for (int seed = 1; !DayCycle.RainTime; seed++)   // the first seed whose roll gives a rainy day
        {
            EngineLoop.Reset();
            Scenes.Register();
            Random.InitState(seed);
            SceneManager.LoadScene("MenuScreen");
            EngineLoop.Run(2);
            Assert.True(Scenes.NewGame("Alice" + seed, false));
            EngineLoop.Run(10);
        }
        // The last rain date must be today, meaning the roll made the current day rainy.
        Assert.Equal(DayCycle.intance.currentDateTime.dayFromStartng, DayCycle.intance.GetLastRainDateTime().dayFromStartng);

        GoTo("02FarmingArea@SpawnMorning");
        Assert.True(Object.FindObjectOfType<Rain>().rain.isPlaying);
        Assert.True(Object.FindObjectOfType<RainAudio>().GetComponent<AudioSource>().isPlaying);
        GoTo("Level1@CaveEntrance");
        Assert.False(Object.FindObjectOfType<Rain>().rain.isPlaying);
        Assert.False(Object.FindObjectOfType<RainAudio>().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void TheFlightDeckKeepsItsIndoorLightAndTheFarmLampsFollowTheWinterEvening()
    {
        StartGame();
        GoTo("01SpaceShipFlightdeck@FlightDeck");
        // Color32 converts to Color with each channel over 255, so this expects a grey of 110 with
        // alpha 0.
        Assert.Equal(new Color32(110, 110, 110, 0), (Color)RenderSettings.ambientLight);
        Assert.True(Player.intance.lights.gameObject.activeSelf);

        GoTo("02FarmingArea@SpawnMorning");
        // 19:00 in session 4: the lamp must be at 2.5 and the light post at 5.
        DayCycle.intance.currentDateTime = new GameDateTime { _hour = 19, currentSession = 4 };
        EngineLoop.Step();
        Assert.Equal(2.5f, GameObject.Find("Lamp").GetComponent<Light>().intensity);
        Assert.Equal(5f, GameObject.Find("LightPost").GetComponent<Light>().intensity);
    }

    [Fact]
    public void TheNightLightLastsUntilSixAndASceneInTheLightsListKeepsItsOwn()
    {
        StartGame();
        GoTo("SEEDS@Inside");
        DayCycle.intance.currentDateTime._hour = 3;
        EngineLoop.Step();
        // At 03:00 the ambient light is the night grey of 35.
        Assert.Equal(new Color32(35, 35, 35, 0), (Color)RenderSettings.ambientLight);

        // With SEEDS added to the light's scene list, noon keeps the same grey of 35 in both
        // seasons.
        Object.FindObjectOfType<DayNightLight>().SceneItem.Add("SEEDS");
        foreach (int season in new[] { 0, 4 })   // noon in spring, then in winter
        {
            DayCycle.intance.currentDateTime = new GameDateTime { _hour = 12, currentSession = season };
            EngineLoop.Step();
            Assert.Equal(new Color32(35, 35, 35, 0), (Color)RenderSettings.ambientLight);
        }
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void MusicPlaysARandomTrackInTheShipAndIsMutedOnTheFlightDeck()
    {
        StartGame();
        EngineLoop.Run(200);
        MusicPlaylist music = MusicPlaylist.intance;
        Assert.True(music.myAudio.isPlaying && !music.myAudio.mute);
        // The clip that is playing must be one of the playlist's clips.
        Assert.Contains(music.myAudio.clip, music.audiomusic);

        GoTo("01SpaceShipFlightdeck@FlightDeck");
        EngineLoop.Run(200);
        Assert.True(MusicPlaylist.intance.myAudio.mute);
        Assert.Empty(EngineLoop.errors);
    }
}
