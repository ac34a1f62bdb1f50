// Trees and caves: the farm's woods west of the plot (RandomTreePlantingNew on its own tilemap, cells -14..-5 ×
// -8..-1, no trees on its clearing, cells -8..-5) with the seed-planting sound; the caves Level1..Level10 (spawn point CaveEntrance at (4, -3)), each a game
// scene with a floor of cells 5..6 × -5..-1 beside the entrance, in the pickaxe's reach, where Randomglass plants moon crystals, then
// RandomRockPlanting rocks and minerals, and counts the rocks picked up toward the next level.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class Scenes
{
    static Tilemap Area(string name, int x0, int x1, int y0, int y1)
    {
        Tilemap map = Make(name, GameObject.Find("Grid").transform, typeof(Tilemap), typeof(AudioSource)).GetComponent<Tilemap>();
        TileBase ground = Tile(name);
        for (int x = x0; x <= x1; x++)
            for (int y = y0; y <= y1; y++) map.SetTile(new Vector3Int(x, y, 0), ground);
        return map;
    }

    static BasicObject Kind(string path) => Resources.Load<GameObject>(path).GetComponent<BasicObject>();

    /// <summary>Called from FarmingArea: trees planted once per profile, more every one or two days.</summary>
    static void Woods()
    {
        RandomTreePlantingNew woods = Make("RandomTreePlanting", Area("Woods", -14, -5, -8, -1).transform, typeof(RandomTreePlantingNew)).GetComponent<RandomTreePlantingNew>();
        woods.restrictionArea = new[] { new RestrictionArea { startX = -8, startY = -8, endX = -4, endY = 0 } };   // a clearing by the plots for sale
        woods.treePlanter = new[] { new RandomTreePlanterNew { noOfTreeToPlant = 4, noOfMoreTreesToPlant = 2, treeSeeds = new List<Seed> { (Seed)Kind("Plant\\Seed\\TreeSeed") }, otherItem = new List<BasicObject>() } };
        Fill(woods);
    }

    static void Cave()
    {
        GameScene("CaveEntrance");
        Weather();
        Tilemap floor = Area("CaveFloor", 5, 6, -5, -1);
        Randomglass glass = Make("RandomGlass", floor.transform, typeof(Randomglass)).GetComponent<Randomglass>();   // first: it clears the rocks before they are planted
        glass.RockPlanter = new[] { new RandomGlassPlanter { otherItem = new List<BasicObject> { Kind("Plant\\Collectable\\MoonCrystal") }, noOfOtherItem = 2, isotherItermPlaced = true } };
        Fill(glass);
        RandomRockPlanting rocks = Make("RandomRockPlanting", floor.transform, typeof(RandomRockPlanting)).GetComponent<RandomRockPlanting>();
        rocks.RockPlanter = new[] { new RandomRockPlanter { otherItem = new List<BasicObject> { Kind("Rock\\Rock"), Kind("Rock\\Rock"), Kind("Rock\\Mineral") }, noOfOtherItem = 30, isotherItermPlaced = true } };
        Fill(rocks);
    }
}
