/*
 * Runs an input file end to end. A new game is started from the menu, a script is written to the
 * data path, and the runner executes it with console output captured. The script loads the farm,
 * moves right, points at cell (5, -3) and clicks to plough it, then names a button that no object
 * has. That run and a run on a missing file must both fail, each with its own message.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start's input file: New Game, then the player's lines run in order through the engine's input.</summary>
public class InputFileTests : TestWorld
{
    [Fact]
    public void AnInputFileWalksToTheFarmPloughsACellAndStopsAtALineItCannotRunAsAMissingFileDoes()
    {
        SceneManager.LoadScene("MenuScreen");
        EngineLoop.Run(2);
        Assert.True(Scenes.NewGame("Alice", false));
        string file = Path.Combine(dataPath, "input.txt");
        File.WriteAllLines(file, new[] {
            "# to the farm, a step right, plough the next cell",
            "scene 02FarmingArea@SpawnMorning", "wait 50", "axis Horizontal 1 10", "point 5.5 -2.5", "click left", "wait 30",
            "button NoSuchButton", "report" });
        var output = new StringWriter();
        // Console output goes into a StringWriter and is restored in finally, even if an assert
        // throws.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Both runs must return false; the || reaches the second run only because the first
        // returns false.
        try { Assert.False(InputFile.Run(file) || InputFile.Run(file + ".none")); }
        finally { Console.SetOut(console); }

        Assert.Equal("02FarmingArea", SceneManager.GetActiveScene().name);
        Assert.True(Player.intance.transform.position.x > 4.9f);
        Assert.Same(FarmingGrid.instance.tilledTile, FarmingGrid.instance.tilledLayer.GetTile(new Vector3Int(5, -3, 0)));
        Assert.Contains(file + ":8: no active object NoSuchButton", output.ToString());
        Assert.Contains(file + ".none: no such file", output.ToString());
        // No "Gold:" text shows that the report line after the failing button never ran.
        Assert.DoesNotContain("Gold:", output.ToString());
        Assert.Empty(EngineLoop.errors);
    }
}
