using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>A click with a tool selected: Player starts the shoot animation, SpriteAnim calls HUDBagPack when it has
/// played through, and HUDBagPack hands on to the tool (the scene's FarmingTool, or the Resources prefab of the
/// pickaxe) on the highlighted cell of the farm the host builds.</summary>
public class ToolTests : TestWorld
{
    /// <summary>The player stands on cell (4, -3) of the farm plot; the cell on the right is in reach.</summary>
    static readonly Vector3Int Target = new Vector3Int(5, -3, 0);
    /// <summary>Steps the shoot animation takes to play through: 4 sprites at its 12 fps.</summary>
    static readonly int ShotSteps = (int)(4 / 12f / EngineLoop.frameTime) + 1;

    public ToolTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    static Player OpenFarm()
    {
        SceneManager.LoadScene("02FarmingArea");
        EngineLoop.Run(3);
        return Player.intance;
    }

    /// <summary>Points at the cell's centre for a frame (the highlight follows), then presses and releases the left
    /// button.</summary>
    static void ClickOn(Vector3Int cell)
    {
        Vector3 world = GameManager.mainTileMap.GetCellCenterWorld(cell);
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        EngineLoop.Step();
        Input.SetMouseButton(0, true);
        EngineLoop.Step();
        Input.SetMouseButton(0, false);
        EngineLoop.Step();
    }

    [Fact]
    public void ClickWithTheFarmingToolPloughsAnEmptyFarmCellWhenTheShotHasPlayed()
    {
        Player player = OpenFarm();
        Assert.Equal("FarmingTool", HUDBagPack.intance.currentSelectedHUDItem.itemId);
        Tilemap tilled = FarmingGrid.instance.tilledLayer;
        float energy = player.Player_Energy;

        ClickOn(Target);
        Assert.True(player.isShooting);
        Assert.True(player.playerAnimation[2].enabled);
        Assert.Null(tilled.GetTile(Target));

        EngineLoop.Run(ShotSteps);
        Assert.Same(FarmingGrid.instance.tilledTile, tilled.GetTile(Target));
        Assert.Equal(DayCycle.intance.currentDateTime.Date, GameManager.mGridInfo.GetPositionProperty(Target, "plaughDate", -1));
        Assert.Equal(energy - 1, player.Player_Energy);
        Assert.NotNull(GameManager.mainTileMap.transform.Find("Vaccuum Effect(Clone)"));
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ClickWithThePickaxeBreaksTheRockOnTheCell()
    {
        Player player = OpenFarm();
        GameObject rock = GameManager.createObjectOnTileM(new Vector2(Target.x, Target.y), "Rock", "Rock");
        Input.SetKey(KeyCode.Alpha2, true);   // the hot bar's second entry: the pickaxe
        EngineLoop.Step();
        Input.SetKey(KeyCode.Alpha2, false);
        Assert.Equal("Pickage", HUDBagPack.intance.currentSelectedHUDItem.itemId);
        ClickOn(new Vector3Int(3, -3, 0));   // the empty cell beside the player: nothing there to hit
        EngineLoop.Run(ShotSteps + 1);
        Assert.Empty(EngineLoop.errors);
        float energy = player.Player_Energy;

        ClickOn(Target);
        Assert.True(player.isShooting);
        Assert.True(rock != null);

        EngineLoop.Run(ShotSteps + 1);   // the rock goes a frame after its hit
        Assert.True(rock == null);
        Assert.Equal(energy - 1, player.Player_Energy);
        Assert.NotNull(GameManager.mainTileMap.GetComponentInChildren<CollectableItem>());   // the drop lies on the map

        player.transform.position = new Vector3(0, -3, 0);   // beside the plot for sale
        EngineLoop.Run(3);   // the camera follows
        ClickOn(new Vector3Int(-1, -3, 0));   // a cell of it: only the plot's collider, no object, to hit
        EngineLoop.Run(ShotSteps + 1);
        Assert.Empty(EngineLoop.errors);
    }
}
