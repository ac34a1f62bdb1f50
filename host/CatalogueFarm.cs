// The farm's prefabs: the seeds the vendor sells (Seed, each with the crop it grows: the tomato, renewable, in spring
// and summer; the pumpkin in fall), their crops (four growth sprites, a dead one) with their fruits and dead fruits,
// the fertiliser, the sprinkler (its sprite steps and fade on trigger children the casts pass by) and the path. The
// metal bars that fertilise as well are the mine's (Catalogue).
using System.Linq;
using UnityEngine;

public static partial class Catalogue
{
    static void Farm()
    {
        Seed("Tomato", 5, true, SeasonName.Spring, SeasonName.Summer).hudInformation.ItemType = "Seeds";
        Seed("Pumpkin", 8, false, SeasonName.Fall).hudInformation.isSP = false;   // not a spring seed
        Good("Object\\Fertilizer", 10, typeof(Fertilizer), typeof(CircleCollider2D), typeof(CollectableItem));
        Good("Object\\Pathway", 5, typeof(Pathway), typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0.5f);

        GameObject sprinkler = Good("Object\\Sprinkler", 50, typeof(Sprinkler), typeof(BoxCollider2D)).gameObject;
        sprinkler.tag = "sprinkler";
        sprinkler.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);   // its Start moves it half a cell right
        GameObject steps = Scenes.Make("Sprite", sprinkler.transform, typeof(CircleCollider2D), typeof(Sprinklersprite));
        (steps.GetComponent<Sprinklersprite>()._render, steps.GetComponent<Sprinklersprite>().sprites) = (sprinkler.GetComponent<SpriteRenderer>(), new[] { new Sprite(), new Sprite(), new Sprite() });
        GameObject fade = Scenes.Make("Fade", sprinkler.transform, typeof(CircleCollider2D), typeof(sprinklerFade));
        fade.GetComponent<sprinklerFade>().sprite = sprinkler.GetComponent<SpriteRenderer>();   // its Start comes after the first trigger
        foreach (GameObject child in new[] { steps, fade })
            (child.layer, child.GetComponent<CircleCollider2D>().isTrigger, child.GetComponent<CircleCollider2D>().radius) = (2, true, 1);   // Ignore Raycast
        EngineLoop.RegisterResource("Object\\Sprinkler", sprinkler);   // with its children, out of the world
    }

    /// <summary>The seed Plant\Seed\&lt;plant&gt;Seed, a good that also lies in the world, and the crop it grows with its
    /// fruit and dead fruit.</summary>
    static BasicObject Seed(string plant, float price, bool renewable, params SeasonName[] seasons)
    {
        Seed seed = (Seed)Good("Plant\\Seed\\" + plant + "Seed", price, typeof(Seed), typeof(CircleCollider2D), typeof(CollectableItem));
        (seed.plantType, seed.plantId, seed.requireEmptyTile) = ("Plant\\Crop", plant, 1);
        if (Resources.Load<GameObject>("Plant\\Fruit\\" + plant) == null) Good("Plant\\Fruit\\" + plant, price * 2, typeof(Fruit), typeof(CircleCollider2D), typeof(CollectableItem));
        Good("Plant\\DeadFruit\\Dead Earth\\Dead" + plant, price / 2, typeof(BasicObject));
        GameObject prefab = Prefab("Plant\\Crop\\" + plant, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Crop));
        (prefab.tag, prefab.GetComponent<BoxCollider2D>().offset) = ("Object", new Vector2(0.5f, 0.5f));
        Crop crop = prefab.GetComponent<Crop>();
        crop._spriteRender = prefab.GetComponent<SpriteRenderer>();
        crop.progressImage = Enumerable.Range(0, 4).Select(i => new Sprite { name = plant + i }).ToList();
        (crop.deathImage, crop.season) = (new Sprite { name = "Dead" + plant }, seasons.ToList());
        (crop.fruiteType, crop.fruiteId, crop.deadFruiteType, crop.deadFruiteId) = ("Plant\\Fruit", plant, "Plant\\DeadFruit\\Dead Earth", "Dead" + plant);
        (crop.isRenewable, crop.renewableDay) = (renewable, 2);
        return seed;
    }
}
