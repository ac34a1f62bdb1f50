/*
 * Drives creature and NPC behaviour in loaded scenes through the engine loop and simulated mouse
 * input, then checks positions, health, saved files and scene changes. The constructor stores the
 * profile key and loads the ship scene, so each test starts there. Go switches scenes through the
 * Save System's scene loader with a scene@spawnpoint string and waits for the bare scene name.
 * Click projects a world point through the current main camera and presses a mouse button for one
 * frame. Each of the five tests ends by requiring that the engine loop gathered no errors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Walking NPCs and creatures: the walker on its path nodes and the rover on its waypoints halting while a
/// chat is open, the critter inside its fence; the woods' enemies chasing, hurt by clicks, dropping wood, staying
/// dead until their spawn day, hurting the player down to fainting; the scenes' small parts.</summary>
public class CreatureTests : TestWorld
{
    public CreatureTests()
    {
        // Stored before the first scene load, so the key already exists when the ship scene
        // starts.
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
    }

    static void Go(string scene)
    {
        PixelCrushers.SaveSystem.LoadScene(scene);
        // Split('@')[0] drops the spawn point: "Forest@Entrance" waits for the active scene
        // "Forest", and a name without '@' is compared whole.
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene.Split('@')[0]);
        EngineLoop.Run(3);
    }

    static void Click(float x, float y, int button)
    {
        // The point sits at z = 0 and goes through Camera.main, so whichever scene is loaded
        // decides where on screen the click lands.
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        // Press, step, release, step: the button is down for exactly one frame, and the release is
        // seen on the next frame.
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Input.SetMouseButton(button, false);
        EngineLoop.Step();
    }

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Joining the errors with newlines makes a failure print every gathered message instead of
    /// just a count.
    /// </summary>
    static void AssertNoErrors() => Assert.Equal("", string.Join("\n", EngineLoop.errors));

    [Fact]
    public void TheWalkerAndTheRoverHaltWhileAChatIsOpenAndWalkOnAfterItCloses()
    {
        Go("SEEDS@Inside");
        Vector3 walker = At("Walker"), rover = At("Rover");
        EngineLoop.Run(50);
        Assert.NotEqual(walker, At("Walker"));
        // A precision of 1 rounds both sides to one decimal, so the rover must have moved about 1
        // unit to the right in 50 frames.
        Assert.Equal(1, At("Rover").x - rover.x, 1);

        // Button 1 is a right click at (6, -3), which must open the chat.
        Click(6, -3, 1);
        Assert.True(ChatDialoagUIManager.intance.isopen);
        (walker, rover) = (At("Walker"), At("Rover"));
        EngineLoop.Run(150);
        // Both positions are compared as one tuple, so a single assertion shows that neither moved
        // in 150 frames while the chat was open.
        Assert.Equal((walker, rover), (At("Walker"), At("Rover")));

        // Choosing Option3 must close the chat, which the menu-open flag then confirms.
        GameObject.Find("Option3").SendMessage("OnClick");
        EngineLoop.Run(100);
        Assert.False(GameManager.isMenuOpen);
        Assert.NotEqual(walker, At("Walker"));
        // At the earlier rate of about 1 unit per 50 frames, 100 frames give about 2, inside 1.5
        // to 2.1.
        Assert.InRange(At("Rover").x - rover.x, 1.5f, 2.1f);
        Assert.InRange(At("Walker").x, -0.3f, 5.3f);   // turned back at its end nodes
        Assert.Equal(-7, At("Walker").y, 3);
        AssertNoErrors();
    }

    [Fact]
    public void AnEnemyChasesTheNearPlayerAndItsTouchHurtsThePlayerDownToFainting()
    {
        Go("Forest@Entrance");
        Player player = Player.intance;
        // The spawner's first child is moved 2 units to the player's right, close enough for it to
        // notice the player.
        enemyWalk enemy = GameObject.Find("EnemySpawner").transform.GetChild(0).GetComponent<enemyWalk>();
        enemy.transform.position = player.transform.position + new Vector3(2, 0, 0);
        EngineLoop.Run(5);
        Assert.True(enemy.playerFound);
        // The enemy is on the right, so chasing means a negative x velocity equal to its chase
        // speed, to two decimals.
        Assert.Equal(-enemy.playerFoundMoveSpeed, enemy.rigb.velocity.x, 2);   // toward the player at its speed a second
        // The first touch must come within the bound given as the second argument, and it leaves 9
        // health.
        Scenes.RunUntil(() => player.isHurt, 100);
        Assert.Equal(9, player.Player_Health);

        // While a message dialog is open, the enemy must stay exactly where it was after the next
        // frame; OK then closes the dialog.
        MessageDialog.intance.show("held");
        EngineLoop.Step();
        Vector3 held = enemy.transform.position;
        EngineLoop.Run(30);
        Assert.Equal(held, enemy.transform.position);
        MessageDialog.intance.okBtn.gameObject.SendMessage("OnClick");

        // Health first falls to 1 or less, and then rises again once the faint restores it.
        Scenes.RunUntil(() => player.Player_Health <= 1, 800);
        Scenes.RunUntil(() => player.Player_Health > 1, 100);
        Assert.Equal(player.totalPlayerHealth / 2, player.Player_Health);   // fainted: half restored
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "Spaceship_Interior", 800);
        Assert.Equal("Spaceship_Interior", SceneManager.GetActiveScene().name);   // on the ship
        Assert.Equal(player.totalPlayerHealth / 2, Player.intance.Player_Health);   // no more hits once knocked out
        AssertNoErrors();
    }

    [Fact]
    public void ClicksKillAnEnemyThatDropsWoodAndStaysDeadAcrossVisitsUntilItsSpawnDay()
    {
        Go("Forest@Entrance");
        Transform spawner = GameObject.Find("EnemySpawner").transform;
        Enemy enemy = spawner.GetChild(0).GetComponent<Enemy>();
        // Without its walk component the enemy stays at (6, -5), so all three clicks land on it.
        enemy.GetComponent<enemyWalk>().enabled = false;   // held still where it is clicked
        enemy.transform.position = new Vector3(6, -5, 0);
        for (int i = 0; i < 3; i++)
        {
            Click(6, -5, 0);
            EngineLoop.Run(30);
        }
        Assert.False(enemy.gameObject.activeSelf);
        // The kill must leave exactly three collectables whose ItemId is Wood.
        Assert.Equal(3, Object.FindObjectsOfType<CollectableItem>().Count(w => w.ItemId == "Wood"));
        int spawnDate = spawner.GetComponent<enemySpawner>().spawnDate;
        Assert.InRange(spawnDate, 1, 2);   // one or two days on

        Go("Spaceship_Interior@SpawnMorning");
        // The forest's enemy file is checked after leaving for the ship; its first line must equal
        // the spawner's spawn date.
        Assert.Equal(new[] { spawnDate.ToString(), "0", "True", "False" }, File.ReadAllLines(Path.Combine(GameManager.savePath, "Forest_Enemies.ms")));
        Go("Forest@Entrance");
        Assert.False(GameObject.Find("EnemySpawner").transform.GetChild(0).gameObject.activeSelf);

        while (DayCycle.intance.currentDateTime.Date < spawnDate) DayCycle.intance.nextDay();
        Go("Spaceship_Interior@SpawnMorning");
        Go("Forest@Entrance");
        enemy = GameObject.Find("EnemySpawner").transform.GetChild(0).GetComponent<Enemy>();
        Assert.True(enemy.gameObject.activeSelf);
        // The enemy comes back at full health, not at the health it had when it died.
        Assert.Equal(enemy.maxHealth, enemy.health);
        AssertNoErrors();
    }

    [Fact]
    public void TheCritterWandersInsideItsFenceTurningAtIt()
    {
        Go("Forest@Entrance");
        WalkAI critter = Object.FindObjectOfType<WalkAI>();
        var faced = new System.Collections.Generic.HashSet<Vector2>();
        // For 1500 frames the critter's position must stay inside the box x -7.5..-0.5 and y
        // -13.5..-8.5 on every single step.
        for (int i = 0; i < 1500; i++)
        {
            EngineLoop.Step();
            faced.Add(critter.faceDir);
            Assert.InRange(critter.transform.position.x, -7.5f, -0.5f);
            Assert.InRange(critter.transform.position.y, -13.5f, -8.5f);
        }
        // At least three distinct face directions show that it turned more than once.
        Assert.True(faced.Count >= 3);
        Assert.Equal(1.5f, critter.speed);   // its own after each touch of the fence
        AssertNoErrors();
    }

    [Fact]
    public void TheWoodsSmallPartsShipSteamNameSortingAndChangeSeason()
    {
        // The variable is set before the forest loads, and its value must then appear as the
        // component's steamname.
        System.Environment.SetEnvironmentVariable("STEAM_PERSONA_NAME", "Ann");
        Go("Forest@Entrance");
        Transform ship = GameObject.Find("Ship").transform;
        EngineLoop.Run(220);   // past its longest wait
        Assert.True(Mathf.Abs(ship.position.x - Camera.main.transform.position.x) > 5);   // off screen, to cross it
        Assert.Equal("Ann", Object.FindObjectOfType<steamControl>().steamname);
        Assert.Equal("PlayerLower", GameObject.Find("EnemySpawner").transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName);

        // The button's onClick is invoked directly; after 40 frames the confirm dialog's yes leads
        // back to the ship with Summer as the season.
        GameObject.Find("ChangeSeason").GetComponent<Button>().onClick.Invoke();
        EngineLoop.Run(40);
        ConfirmDialog.intance.yesBtn.gameObject.SendMessage("OnClick");
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == "Spaceship_Interior");
        Assert.Equal(SeasonName.Summer, DayCycle.intance.currentDateTime.seasonName);
        Assert.Equal("Spaceship_Interior", SceneManager.GetActiveScene().name);
        AssertNoErrors();
    }
}
