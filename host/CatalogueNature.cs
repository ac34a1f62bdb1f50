// Trees, rocks and minerals: the tree seed (a pickup that plants the tree on a free 3×3 area), the tree with its
// seasons' growth stages and trunk, the stump it leaves, the mineral with its gem and metal drops, and the stone a
// rock drops (an item the game counts as "Rock": reputation, the collecting tally and the caves' rock counters).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Catalogue
{
    static void Nature()
    {
        Seed seed = Pickup("Plant\\Seed", typeof(Seed), "TreeSeed").GetComponent<Seed>();
        (seed.plantType, seed.plantId, seed.requireEmptyTile) = ("Plant\\Tree", "Tree", 9);

        GameObject tree = Prefab("Plant\\Tree\\Tree", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(ParticleSystem), typeof(Tree));
        tree.tag = "GridObjects";
        (tree.GetComponent<BoxCollider2D>().isTrigger, tree.GetComponent<BoxCollider2D>().offset) = (true, new Vector2(0, 0.5f));   // its cell; the player behind it
        Tree t = tree.GetComponent<Tree>();
        t._spriteRender = tree.GetComponent<SpriteRenderer>();
        t.seasonSprite = Season.seasons.Select(s => new SeasonSprite { seasonName = s.Name, progressImage = Frames(5).ToList() }).ToList();
        (t.progressImage, t.trunkSeasonSprites, t.strogness) = (t.seasonSprite[0].progressImage, Frames(Season.seasons.Length), 5);
        (t.woodType, t.woodId, t.seedType, t.seedId, t.treeRootType, t.treeRootId) = ("Rock", "Wood", "Plant\\Seed", "TreeSeed", "Plant\\Tree", "TreeRoot");
        (t.explosion, t.explosionLeaf) = (Resources.Load<GameObject>("Animation\\RockSmokeTest"), Resources.Load<GameObject>("Animation\\GrassVacuum"));
        t.trunkRenderer = Scenes.Make("Trunk", tree.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Scenes.Make("Base", t.trunkRenderer.transform);   // where the wood falls around
        t.woodChopExplosion = Scenes.Make("Chips", tree.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        GameObject stump = Prefab("Plant\\Tree\\TreeRoot", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TreeRoot));
        stump.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
        TreeRoot root = stump.GetComponent<TreeRoot>();
        (root.woodType, root.woodId, root.strogness, root.seasonSprites) = ("Rock", "Wood", 2, Frames(Season.seasons.Length));

        GameObject mineral = Prefab("Rock\\Mineral", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Minerial));
        mineral.tag = "Object";
        mineral.GetComponent<BoxCollider2D>().offset = new Vector2(0, 1);   // Start moves it half a cell right and down
        Minerial m = mineral.GetComponent<Minerial>();
        (m.minerialLockId, m.strogness, m.rockImages) = ("MIN0", 2, Frames(1));
        foreach (FieldInfo f in typeof(Minerial).GetFields().Where(f => f.Name.EndsWith("Type") && f.Name != "rockType"))
            f.SetValue(m, "Rock");
        (m.brassId, m.silverId, m.goldId, m.magnesiumId, m.zincId) = ("Brassore", "Sliverore", "Goldore", "Magnesiumore", "Zincore");
        foreach (FieldInfo f in typeof(Minerial).GetFields().Where(f => f.Name.StartsWith("Emerald") && f.Name.EndsWith("Id")))
            f.SetValue(m, "Mineralone");   // the gems

        Pickup("Rock\\Collectable", typeof(Stone), "Rock");
        Rock rock = Resources.Load<GameObject>("Rock\\Rock").GetComponent<Rock>();
        (rock.stoneType, rock.stoneId) = ("Rock\\Collectable", "Rock");
    }
}
