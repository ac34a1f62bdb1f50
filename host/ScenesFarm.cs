// What the farm's jobs look up in 02FarmingArea besides FarmingGrid's layers: the path layer and the seasons' new grass,
// grass on the plot's top rows and bottom row in each season's layer, the sounds and the effect the farming scripts
// find by name, the starting objects (ObjectCreator) and the plots (PlotDialogUiManager) with the objects buying one
// hides or moves. The water the gun refills at is the pond (ScenesFishing).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class Scenes
{
    /// <summary>The starting objects, once per profile: a sprinkler and a path laid on the plot beside the spawn
    /// point, a fertiliser, a gold bar and a pumpkin seed three cells below it, to pick up, and a chest.</summary>
    public static readonly (string type, string id, Vector2 cell)[] FarmStart =
    {
        ("Object", "Sprinkler", new Vector2(3, -4)), ("Object", "Pathway", new Vector2(5, -4)),
        ("Object", "Fertilizer", new Vector2(4, -6)), ("Rock", "Goldbar", new Vector2(4, -6)), ("Plant\\Seed", "PumpkinSeed", new Vector2(4, -6)),
        ("Object", "Chest", new Vector2(4, -1)),   // an empty chest on cell (4, -2), raised a cell as a placed chest is
    };

    /// <summary>The scene's ObjectCreator: it lays the objects on the object layer (which saves them) once per profile.</summary>
    static void StartingObjects(params (string type, string id, Vector2 cell)[] objects)
    {
        ObjectCreator start = Make("ObjectCreator", typeof(ObjectCreator)).GetComponent<ObjectCreator>();
        start.tileMap = GameObject.Find("ObjectLayer").GetComponent<Tilemap>();
        start.firstTimeCreateObjects = new List<ObjectOnTile>();
        foreach (var (type, id, cell) in objects)
            start.firstTimeCreateObjects.Add(new ObjectOnTile { basicObject = Resources.Load<GameObject>(type + "\\" + id).GetComponent<BasicObject>(), tilePos = cell, loadString = "" });
    }

    /// <summary>Called at the end of FarmingArea with its FarmingGrid.</summary>
    static void FarmScene(FarmingGrid farm)
    {
        farm.pathLayer = Make("PathLayer", farm.transform, typeof(Tilemap), typeof(TilemapRenderer)).GetComponent<Tilemap>();
        farm.pathTile = Tile("Path");
        farm.newGrass = new RuleTile[5];
        for (int i = 0; i < 5; i++) (farm.newGrass[i] = ScriptableObject.CreateInstance<RuleTile>()).name = "NewGrass" + i;
        foreach (string season in new[] { "SpringGrassLayer", "WinterGrassLayer", "GrassLayer", "FallGrassLayer", "SpaceGrassLayer" })
            for (int x = 0; x < 10; x++)
                foreach (int y in new[] { -1, -2, -8 }) GameObject.Find(season).GetComponent<Tilemap>().SetTile(new Vector3Int(x, y, 0), farm.grassTile);
        foreach (string sound in new[] { "Seed Plant", "SprinklerSound" }) Make(sound, typeof(AudioSource));
        Make("GAIN-SMELLOS", typeof(ParticleSystem));   // a ripe crop's reputation effect

        StartingObjects(FarmStart);

        // The plots for sale west of the farm: Plot1 (cells -6..-1 × -8..-1) opens its dialog on a right click.
        foreach (string name in new[] { "Plot2", "Plot3", "Plot4", "Plot5", "Fences1", "Fences2", "Fences3", "Fences4", "Fences5", "leftexample", "leftexample1", "MainMap", "MainMap1", "MainMap2" })
            Make(name);
        GameObject plot = Make("Plot1", typeof(BoxCollider2D), typeof(PlotDialogUiManager));
        (plot.GetComponent<BoxCollider2D>().offset, plot.GetComponent<BoxCollider2D>().size) = (new Vector2(-3, -4), new Vector2(6, 8));
        PlotDialogUiManager plots = Fill(plot.GetComponent<PlotDialogUiManager>());
        plots.VPriceList = new List<float> { 500, 1000, 1500, 2000, 2500, 3000 };
        plots.dialoagList = Lines("This plot is for sale: price.");
        plots.dialoagList[0].buttons = new List<DataDialoagBTNSetting> {
            new DataDialoagBTNSetting { btnText = "BUY", btnColorIndex = 0, EndOnClick = true, onClick = new EventDelegate(plots.BuyPlot) },
            new DataDialoagBTNSetting { btnText = "NO", btnColorIndex = 3, EndOnClick = true } };
    }
}
