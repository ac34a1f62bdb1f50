/*
 * Tests the Tiled farm through the game's own entry points: GameManager's map lookups and
 * placement, tool clicks and direct tool actions, and the day clock. Each test opens the farm with
 * Open and checks tile IDs, objects or saved state. Loading the ship scene and then the farm again
 * is how a test makes the farm save and reload.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The Tiled farm Framing_Area: its TMX map made the game's through MapDataManager, the tools on the aimed
/// tile, auto grass and edges, the trees and the rock placed once, and the changes saved with the scene.</summary>
public class TiledTests : TestWorld
{
    /// <summary>The player stands on tile (4, 3); tile (5, 3) on its right is in reach.</summary>
    static readonly Vector2 Right = new Vector2(5.5f, -3.5f);
    static readonly int ShotSteps = (int)(4 / 12f / EngineLoop.frameTime) + 1;

    public TiledTests()
    {
        PlayerPrefs.SetString("newgame", "Alice");
        Directory.CreateDirectory(Path.Combine(dataPath, "Alice"));
    }

    /// <summary>
    /// Loads the farm, runs three frames, fills the gun and returns the main-layer tile under
    /// Right, index (5, 3).
    /// </summary>
    static X_UniTMX.Tile Open()
    {
        SceneManager.LoadScene("Framing_Area");
        EngineLoop.Run(3);
        FarmingTool.instance.fillWaterGun();   // as a new game's first scene does
        return GameManager.getTile(Right);
    }

    /// <summary>
    /// Aims for one frame so the action tile follows the pointer, presses and releases the left
    /// button over two frames, then runs the given frames, 31 unless the caller asks for fewer.
    /// </summary>
    static void ClickOn(Vector2 world, int steps = 31)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        EngineLoop.Step();
        Input.SetMouseButton(0, true);
        EngineLoop.Step();
        Input.SetMouseButton(0, false);
        EngineLoop.Run(steps);
    }

    [Fact]
    public void TheMapsMainLayerIsTheGamesAndWorldPointsFindItsTiles()
    {
        X_UniTMX.Tile tile = Open();
        Assert.Equal("Main", GameManager.mainLayer.Name);
        Assert.Same(GameManager.currentMap.GetTileLayer("Main"), GameManager.mainLayer);
        // Tile indices count rows downward while world y falls: the point (5.5, -3.5) gives index
        // (5, 3), and that tile's local position keeps y negative as (5, -3).
        Assert.Equal(new Vector2(5, 3), GameManager.getTileIndex(Right));
        Assert.Equal((188, new Vector2(5, -3)), (tile.CurrentID, tile.tileLocalPosition));
        Assert.True(GameManager.hasTile(Right));
        Assert.False(GameManager.hasTile(new Vector2(50, 50)));   // off the map
        // Placing on index (6, 1) links the object to that tile as basicObject and puts it at (6,
        // -2), one unit below the row's local y of -1.
        GameObject grass = GameManager.createObjectOnTile(new Vector2(6, 1), "Plant\\Fruit", "Grass");
        Assert.Same(grass.GetComponent<BasicObject>(), GameManager.mainLayer.Tiles[6, 1].basicObject);
        Assert.Equal(new Vector3(6, -2, 0), grass.transform.position);
    }

    [Fact]
    public void TheGunVacuumsPloughsAndWatersATileAndASeedIsSownOnIt()
    {
        X_UniTMX.Tile tile = Open();
        // The same click three times moves the tile on in order: first to ID 1, then ploughed,
        // then watered, with 14 left in the gun after Open's fill.
        ClickOn(Right);
        Assert.Equal(1, tile.CurrentID);
        ClickOn(Right);
        Assert.Equal(833, tile.CurrentID);   // ploughed across
        ClickOn(Right);
        Assert.Equal((DayCycle.intance.currentDateTime.Date, 14), (tile.lastWaterDate, FarmingTool.instance.currentWaterInGun));

        // Selecting bag slot 0 with seeds in it turns the next click into sowing; two frames are
        // enough, and one of the two seeds is used.
        HUDBagPack.intance.addItemToHDU("Plant\\Seed", "TomatoSeed", 2);
        HUDBagPack.intance.currentSelected = 0;
        ClickOn(Right, 2);
        Assert.Equal("Tomato", tile.basicObject.basicId);
        Assert.Equal(1, HUDBagPack.intance.hudItems[0].NoOfItem);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void TheVacuumTakesHarvestableGrassTheWaterGunWatersAndThePickaxeActsOnTheTilesObject()
    {
        Open();
        Player.intance.transform.position = new Vector3(6, -2, 0);   // tile (6, 2), below the harvestable grass
        EngineLoop.Run(3);   // the camera follows
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector2(6.5f, -1.5f));
        EngineLoop.Step();
        X_UniTMX.Tile tile = Player.intance.getPlayerActionTile();
        // The vacuum's action is called on the loaded prefab itself, with no instance and no
        // click, and still clears the aimed tile and adds one Grass.
        Resources.Load<GameObject>("Tool\\Vacuum").GetComponent<Vacuum>().primaryAction("");
        Assert.Equal(1, tile.CurrentID);
        Assert.Contains(HUDBagPack.intance.hudItems, s => s.itemId == "Grass" && s.NoOfItem == 1);

        WaterGun gun = Object.Instantiate(Resources.Load<GameObject>("Tool\\WaterGun")).GetComponent<WaterGun>();
        EngineLoop.Step();
        gun.primaryAction("");
        Assert.Equal((DayCycle.intance.currentDateTime.Date, 14), (tile.lastWaterDate, gun.currentWaterInGun));

        GameObject crop = GameManager.createObjectOnTile(tile, "Plant\\Crop", "Tomato");
        crop.GetComponent<Crop>().planting();
        Resources.Load<GameObject>("Tool\\Pickage").GetComponent<Pickage>().primaryAction("");
        EngineLoop.Run(2);
        Assert.False(tile.hasObject);   // an unripe crop is pulled up
    }

    [Fact]
    public void BareTilesRegrowGrassAfterThreeDaysAndTheEdgesFollowTheGun()
    {
        X_UniTMX.Tile tile = Open();
        X_UniTMX.TileLayer upper = GameManager.currentMap.GetTileLayer("Upper1");
        Assert.Equal(909, upper.Tiles[2, 4].CurrentID);   // the grass above the dirt at (1..3, 5): a corner tile
        Assert.Equal(932, upper.Tiles[5, 1].CurrentID);   // and left of the harvestable grass, the second detail's
        Assert.Null(upper.Tiles[5, 4]);
        ClickOn(Right);
        Assert.Equal(906, upper.Tiles[5, 4].CurrentID);   // under the vacuumed tile: its top corners
        GameManager.intance.saveData();

        // After leaving, adding three days and coming back, the vacuumed tile and the map's own
        // dirt at (1, 5) both show ID 188, the ID tile (5, 3) had on first opening.
        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        DayCycle.intance.currentDateTime.addDay(3);
        tile = Open();
        EngineLoop.Run(3);
        Assert.Equal(188, tile.CurrentID);
        Assert.Equal(188, GameManager.mainLayer.Tiles[1, 5].CurrentID);   // the map's own dirt too
    }

    [Fact]
    public void TreesAndTheRockArePlacedOnTheFirstVisitOnly()
    {
        Open();
        // Every main-layer tile in the 12 by 8 area that holds an object, in column then row
        // order, so two visits compare item by item.
        X_UniTMX.Tile[] objects() => Enumerable.Range(0, 12).SelectMany(x => Enumerable.Range(0, 8).Select(y => GameManager.mainLayer.Tiles[x, y])).Where(t => t.hasObject).ToArray();
        X_UniTMX.Tile[] first = objects();
        Assert.Equal("Rock", GameManager.mainLayer.Tiles[9, 1].basicObject.basicId);
        Assert.Contains(first, t => t.basicObject is Tree);
        Assert.All(first, t => Assert.True(t.tileLocalPosition.x >= 8));   // none west of column 8, the spared area

        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        Open();
        Assert.Equal(first.Select(t => (t.tileLocalPosition, t.basicObject.basicId)), objects().Select(t => (t.tileLocalPosition, t.basicObject.basicId)));
    }

    [Fact]
    public void AMatureTreeDropsOneSeedInFifteenDaysAndFelledAmongTakenTilesLeavesItsStumpAndWoodAndNoSeed()
    {
        Open();
        // Seven reloads of the farm, each a chance for a mature tree to drop a seed; the test then
        // allows any count from one up to one per tree.
        for (int visit = 0; visit < 7; visit++)
        {
            SceneManager.LoadScene("Spaceship_Interior");
            EngineLoop.Run(3);
            if (visit == 0) DayCycle.intance.currentDateTime.addDay(31);   // every tree mature, its last seed long ago
            Open();   // a tree whose last seed is 15 days old may drop one as the farm loads
        }
        int seeds = Object.FindObjectsOfType<Seed>().Length;
        Assert.InRange(seeds, 1, Object.FindObjectsOfType<Tree>().Length);

        Tree tree = Object.FindObjectsOfType<Tree>().First();
        Vector3 at = tree.transform.parent.localPosition;
        // Fills every empty tile within four of the tree's parent position, on both axes, with a
        // rock.
        foreach (X_UniTMX.Tile t in Enumerable.Range(0, 12).SelectMany(x => Enumerable.Range(0, 8).Select(y => GameManager.mainLayer.Tiles[x, y])))
            if (!t.hasObject && Mathf.Abs(t.tileLocalPosition.x - at.x) <= 4 && Mathf.Abs(t.tileLocalPosition.y - at.y) <= 4)
                GameManager.createObjectOnTile(t, "Rock", "Rock");   // a crowded farm
        // Strikes a frame apart until one point of strength is left; the last strike then fells
        // the tree, and 210 frames let the fall run out.
        while (tree.strogness > 1)
        {
            tree.primaryAction("Pickage");
            EngineLoop.Step();
        }
        tree.primaryAction("Pickage");
        EngineLoop.Run(210);   // it falls
        // A destroyed Unity object compares equal to null through UnityEngine.Object's equality,
        // while Assert.Null would still see the C# reference.
        Assert.True(tree == null);
        Assert.NotNull(Object.FindObjectOfType<TreeRoot>());
        Assert.NotEmpty(Object.FindObjectsOfType<Wood>());
        // Felled with no free tile near it, the tree adds no seed, so the count stays unchanged.
        Assert.Equal(seeds, Object.FindObjectsOfType<Seed>().Length);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void ChangedTilesAndTheirObjectsAreSavedWithTheSceneAndLoadedBack()
    {
        X_UniTMX.Tile tile = Open();
        DayCycle.intance.currentDateTime.addDay(2);
        ClickOn(Right);
        ClickOn(Right);
        ClickOn(Right);
        GameManager.createObjectOnTile(tile, "Plant\\Crop", "Tomato").GetComponent<Crop>().planting();
        // The two woods get thrown dates of today and two days earlier, so loading can keep one
        // and clear the other.
        GameObject wood = GameManager.createObjectOnTile(new Vector2(3, 3), "Rock", "Wood");
        wood.GetComponent<CollectableItem>().thrownDate = DayCycle.intance.currentDateTime.Date;
        GameManager.createObjectOnTile(new Vector2(2, 3), "Rock", "Wood").GetComponent<CollectableItem>().thrownDate = DayCycle.intance.currentDateTime.Date - 2;

        SceneManager.LoadScene("Spaceship_Interior");
        EngineLoop.Run(3);
        Assert.True(File.Exists(Path.Combine(dataPath, "Alice", "Framing_Area_Change.ms")));
        tile = Open();
        Assert.Equal((833, DayCycle.intance.currentDateTime.Date, "Tomato"), (tile.CurrentID, tile.lastWaterDate, tile.basicObject.basicId));
        Assert.Equal("Wood", GameManager.mainLayer.Tiles[3, 3].basicObject.basicId);   // dropped today
        // One frame after the load is enough for the wood dropped two days ago to be gone.
        EngineLoop.Step();
        Assert.False(GameManager.mainLayer.Tiles[2, 3].hasObject);   // dropped two days ago: gone
    }
}
