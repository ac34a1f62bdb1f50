using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Walking NPCs and creatures: the walker on its path nodes and the rover on its waypoints halting while a
/// chat is open, the critter inside its fence; the woods' enemies chasing, hurt by clicks, dropping wood, staying
/// dead until their spawn day, hurting the player down to fainting; the scenes' small parts.</summary>
public class CreatureTests : TestWorld
{
    public CreatureTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
    }

    static void Go(string scene)
    {
        PixelCrushers.SaveSystem.LoadScene(scene);
        Scenes.RunUntil(() => SceneManager.GetActiveScene().name == scene.Split('@')[0]);
        EngineLoop.Run(3);
    }

    static void Click(float x, float y, int button)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.SetMouseButton(button, true);
        EngineLoop.Step();
        Input.SetMouseButton(button, false);
        EngineLoop.Step();
    }

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    static void AssertNoErrors() => Assert.Equal("", string.Join("\n", EngineLoop.errors));

    [Fact]
    public void TheWalkerAndTheRoverHaltWhileAChatIsOpenAndWalkOnAfterItCloses()
    {
        Go("SEEDS@Inside");
        Vector3 walker = At("Walker"), rover = At("Rover");
        EngineLoop.Run(50);
        Assert.NotEqual(walker, At("Walker"));
        Assert.Equal(1, At("Rover").x - rover.x, 1);

        Click(6, -3, 1);
        Assert.True(ChatDialoagUIManager.intance.isopen);
        (walker, rover) = (At("Walker"), At("Rover"));
        EngineLoop.Run(150);
        Assert.Equal((walker, rover), (At("Walker"), At("Rover")));

        GameObject.Find("Option3").SendMessage("OnClick");
        EngineLoop.Run(100);
        Assert.False(GameManager.isMenuOpen);
        Assert.NotEqual(walker, At("Walker"));
        Assert.InRange(At("Rover").x - rover.x, 1.5f, 2.1f);
        Assert.InRange(At("Walker").x, -0.3f, 5.3f);   // turned back at its end nodes
        Assert.Equal(-7, At("Walker").y, 3);
        AssertNoErrors();
    }
}
