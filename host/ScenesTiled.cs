// The Tiled-map farm "Framing_Area": a game scene whose ground is a TMX map read through X-UniTMX (MapDataManager
// makes its "Main" layer the game's), with the auto grass, the auto edges on "Upper1", the trees planted once and the
// rocks ObjectCreator puts on tiles.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using X_UniTMX;

public static partial class Scenes
{
    /// <summary>The scene's map, 12 × 8 tiles of grass (188) with harvestable grass (856) at (6..7, 1) and dirt (1) at
    /// (1..3, 5); "Upper1" starts empty. Tile (x, y) lies on world x..x+1, -y-1..-y.</summary>
    public const string FramingMap = @"<map width=""12"" height=""8"" tilewidth=""32"" tileheight=""32"">
 <layer name=""Main"" width=""12"" height=""8""><data encoding=""csv"">
188,188,188,188,188,188,188,188,188,188,188,188,
188,188,188,188,188,188,856,856,188,188,188,188,
188,188,188,188,188,188,188,188,188,188,188,188,
188,188,188,188,188,188,188,188,188,188,188,188,
188,188,188,188,188,188,188,188,188,188,188,188,
188,1,1,1,188,188,188,188,188,188,188,188,
188,188,188,188,188,188,188,188,188,188,188,188,
188,188,188,188,188,188,188,188,188,188,188,188
 </data></layer>
 <layer name=""Upper1"" width=""12"" height=""8""/>
</map>";

    /// <summary>The player at tile (4, 3); trees and wood east of column 8, a rock on tile (9, 1).</summary>
    static void FramingArea()
    {
        GameScene("SpawnMorning");
        // the Tiled map's changes are MapDataManager's: no object-layer manager on the grid to write the same file
        UnityEngine.Object.DestroyImmediate(GameObject.Find("ObjectLayer").GetComponent<GridDataManager>());
        Make("Seed Plant", typeof(AudioSource));
        GameObject map = Make("Map", typeof(TiledMapComponent));
        TiledMapComponent tiled = map.GetComponent<TiledMapComponent>();
        tiled.MapTMX = new TextAsset { text = FramingMap };
        map.AddComponent<MapDataManager>().defultMapDataPath = "";
        AutoGrass grass = map.AddComponent<AutoGrass>();
        grass.autoTiles = new List<int> { 1, 832, 833, 834, 835 };
        grass.randomSpwnObjects = new List<BasicObject> { Resources.Load<GameObject>("Plant\\Fruit\\Grass").GetComponent<BasicObject>() };
        AutoEdgeTileRemove edges = map.AddComponent<AutoEdgeTileRemove>();
        edges.tileMap = tiled;
        // a corner tile 900 + its corners (bottom left 1, top left 2, top right 4, bottom right 8) where grass meets bare ground,
        // 920 + its corners where grass meets the harvestable grass
        edges.autoEdgeDetail = new[] { Edges(new List<int> { 1, 832, 833, 834, 835 }, 900), Edges(new List<int> { 856 }, 920) };
        RandomTreePlanting trees = map.AddComponent<RandomTreePlanting>();
        trees.restrictionArea = new[] { new RestrictionArea { startX = 0, startY = 0, endX = 8, endY = 8 } };
        trees.treePlanter = new[] { new RandomTreePlanter { treeSeeds = new List<Seed> { Resources.Load<GameObject>("Plant\\Seed\\TreeSeed").GetComponent<Seed>() },
            otherItem = new List<BasicObject> { Resources.Load<GameObject>("Rock\\Wood").GetComponent<BasicObject>() }, allowTileId = new List<int> { 188 },
            isotherItermPlaced = true, noOfTreeToPlant = 6, startX = 8, startY = 2, endX = 11, endY = 7 } };
        map.AddComponent<ObjectCreator>().firstTimeCreateObjects = new List<ObjectOnTile> { new ObjectOnTile { basicObject = Resources.Load<GameObject>("Rock\\Rock").GetComponent<BasicObject>(), tilePos = new Vector2(9, 1), loadString = "" } };
    }

    /// <summary>Corner tiles on grass (188) beside the edge tiles: tile + the mask of the corners they touch.</summary>
    static AutoEdgeDetail Edges(List<int> edgeTiles, int tile) => new AutoEdgeDetail { EdgeRemoveTileID = edgeTiles, EdgeCornerAddTileID = 188,
        autoTiles = Enumerable.Range(1, 15).Select(m => new AutoTileDetail { TileID = tile + m, BottomLeft = (m & 1) != 0, TopLeft = (m & 2) != 0, TopRight = (m & 4) != 0, BottomRight = (m & 8) != 0 }).ToList() };
}
