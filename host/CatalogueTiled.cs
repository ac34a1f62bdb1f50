// The Tiled farm's prefabs: the water gun and the vacuum, and a tree with its seed for the trees planted at random
// (the tomato seed and its crop are the farm's, CatalogueFarm).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Catalogue
{
    static void Tiled()
    {
        Prefab("Tool\\WaterGun", typeof(WaterGun));
        Prefab("Tool\\Vacuum", typeof(Vacuum));
        Sower("OakSeed", "Plant\\Tree", "Oak", 9);
        GameObject oak = Prefab("Plant\\Tree\\Oak", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Tree));
        oak.tag = "Object";
        Scenes.Make("Trunk", oak.transform, typeof(SpriteRenderer));
        Tree tree = Grown(oak.GetComponent<Tree>(), 5);
        (tree.seedType, tree.seedId, tree.woodType, tree.woodId, tree.seasonSprite) = ("Plant\\Seed", "OakSeed", "Rock", "Wood", new List<SeasonSprite>());
        tree.trunkSeasonSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
    }

    static Seed Sower(string id, string plantType, string plantId, int tiles)
    {
        Seed seed = Scenes.Fill(Prefab("Plant\\Seed\\" + id, typeof(SpriteRenderer), typeof(Seed)).GetComponent<Seed>());
        (seed.plantType, seed.plantId, seed.requireEmptyTile, seed.hudInformation.Sell_Price) = (plantType, plantId, tiles, 5);
        seed.hudInformation.isSeasonShow = seed.hudInformation.isSP = seed.hudInformation.isSU = seed.hudInformation.isFA = seed.hudInformation.isSS = true;
        return seed;
    }

    /// <summary>A plant drawn by its own renderer through stages sprites.</summary>
    static T Grown<T>(T plant, int stages) where T : Plant
    {
        plant._spriteRender = plant.GetComponent<SpriteRenderer>();
        plant.progressImage = Enumerable.Range(0, stages).Select(i => new Sprite()).ToList();
        return plant;
    }
}
