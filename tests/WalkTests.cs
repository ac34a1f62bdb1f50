using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Walking: Player reads the movement axes, plays the walk animation for their direction and moves its
/// body at walking speed; with the axes at rest it stands.</summary>
public class WalkTests : TestWorld
{
    [Fact]
    public void PlayerWalksWhereTheAxesPointAndStopsWhenTheyRest()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        Player player = Player.intance;
        Vector3 start = player.transform.position;

        Input.SetAxis("Horizontal", 1);
        EngineLoop.Run(50);
        Assert.Equal(Vector2.right, player.playerAnimation[1].faceDir);
        Assert.InRange(player.transform.position.x - start.x, 0.5f * player.walkSpeed, 1.01f * player.walkSpeed);
        Assert.Equal(start.y, player.transform.position.y, 3);

        Input.SetAxis("Horizontal", 0);
        EngineLoop.Run(5);
        Vector3 stopped = player.transform.position;
        EngineLoop.Run(10);
        Assert.Equal(stopped, player.transform.position);
        Assert.Empty(EngineLoop.errors);
    }
}
