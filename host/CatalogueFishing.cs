// The rod's prefabs: the bobber it throws and the fish it catches, each under Fishing\Fish\<rod's kind>\<id> with the
// hits its mini-game needs and its kind's price per cm; the treasure and other items it pulls up are items the
// catalogue holds already.
using UnityEngine;

public static partial class Catalogue
{
    /// <summary>The fish of each kind, in the order of FishingTool.PredictFish's odds, with their RequiredCatchHit, and
    /// the kind's price per cm.</summary>
    public static readonly (string kind, float pricePerCm, (string id, int hits)[] fish)[] Fish =
    {
        ("Bait", 1, new[] { ("Goldfish", 2), ("Minnow", 2), ("Eel", 3), ("Perch", 2), ("Shiner", 2), ("Sunfish", 2), ("Smelt", 2) }),
        ("Angle", 2, new[] { ("Trout", 3), ("Salmon", 3), ("Bass", 3), ("Carp", 3), ("Walleye", 3), ("Crappie", 3) }),
        ("Predatory", 3, new[] { ("Pike", 4), ("Catfish", 4), ("Gar", 4), ("Sturgeon", 4), ("Muskie", 4) }),
    };

    static void Fishing()
    {
        Prefab("Fishing\\Bobber", typeof(SpriteRenderer));
        foreach (var (kind, pricePerCm, fish) in Fish)
            foreach (var (id, hits) in fish)
            {
                Fish caught = Prefab("Fishing\\Fish\\" + kind + "\\" + id, typeof(SpriteRenderer), typeof(Fish)).GetComponent<Fish>();
                (caught.RequiredCatchHit, caught.pricePerCm) = (hits, pricePerCm);
            }
    }
}
