// The game's prefabs, as its Resources folder held them: each registered under the path the code loads it by
// (type + "\" + id), with its components and the inspector values the code reads. Art is a blank placeholder.
using System;
using UnityEngine;

public static partial class Catalogue
{
    public static void Register() => EngineLoop.Build(() =>
    {
        Prefab("Tool\\FarmingTool", typeof(FarmingTool));
        Prefab("Tool\\Pickage", typeof(Pickage));
        Prefab("Tool\\Fishing", typeof(FishingTool));
        foreach (string effect in new[] { "Vaccuum Effect", "Watering", "WateringVacuum", "WateringSpray", "GrassVacuum", "SpreadSeed", "RockBreak", "RockSmokeTest", "Airid", "FlyingBug" })
            Prefab("Animation\\" + effect, typeof(SpriteRenderer), typeof(destroySelf)).GetComponent<destroySelf>().waitTime = 0.5f;

        Prefab("Plant\\Fruit\\Grass", typeof(SpriteRenderer), typeof(BasicObject));
        foreach (Type kind in new[] { typeof(Wood), typeof(Stone), typeof(Goldore), typeof(Sliverore), typeof(Zincore), typeof(Magnesiumore), typeof(Brassore),
            typeof(Goldbar), typeof(Sliverbar), typeof(Zincbar), typeof(Magnesiumbar), typeof(Brassbar), typeof(Mineralone) })
            Pickup("Rock", kind);
        foreach (Type kind in new[] { typeof(RedShroom), typeof(BlueShroom), typeof(OrangeShroom), typeof(SpaceBattery), typeof(StarCore), typeof(MoonCrystal) })
            Pickup("Plant\\Collectable", kind);
        Prefab("Dust\\Dust", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Dust)).GetComponent<CircleCollider2D>().isTrigger = true;

        GameObject rock = Prefab("Rock\\Rock", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rock));
        rock.tag = "Object";
        rock.GetComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0.5f);   // stands on its cell
        Rock rockType = rock.GetComponent<Rock>();
        rockType.rockImages = new[] { new Sprite() };
        rockType.strogness = 1;
        rockType.stoneType = rockType.brassType = rockType.silverType = rockType.goldType = rockType.magnesiumType = rockType.zincType = "Rock";
        (rockType.stoneId, rockType.brassId, rockType.silverId, rockType.goldId, rockType.magnesiumId, rockType.zincId) = ("Stone", "Brassore", "Sliverore", "Goldore", "Magnesiumore", "Zincore");
        Profiles();
        Fishing();
        Market();
        Menus();
        Creatures();
        Farm();
        Crafting();
        Tiled();
        Nature();
        EngineLoop.RegisterResource("PlayerPrefab", Scenes.PlayerPrefab());   // built whole, from the prefabs its rod catches
    });

    /// <summary>A prefab with the given components, registered at path; a BasicObject among them is named by the
    /// path's type and id, with its (serialized) item information.</summary>
    public static GameObject Prefab(string path, params Type[] components)
    {
        int cut = path.LastIndexOf('\\');
        var prefab = new GameObject(path.Substring(cut + 1), components);
        BasicObject basic = prefab.GetComponent<BasicObject>();
        if (basic != null) (basic.basicType, basic.basicId, basic.hudInformation) = (path.Substring(0, cut), path.Substring(cut + 1), basic.hudInformation ?? (HUDBasicInformation)Scenes.Empty(typeof(HUDBasicInformation), 0));
        EngineLoop.RegisterResource(path, prefab);
        return prefab;
    }

    /// <summary>An item that lies in the world until the player walks over it: it goes into the bag as type\id.</summary>
    static GameObject Pickup(string type, Type kind, string id = null)
    {
        GameObject item = Prefab(type + "\\" + (id ?? kind.Name), typeof(SpriteRenderer), typeof(CircleCollider2D), kind, typeof(CollectableItem));
        item.GetComponent<CircleCollider2D>().isTrigger = true;
        CollectableItem pickup = item.GetComponent<CollectableItem>();
        (pickup.ItemType, pickup.ItemId) = (type, id ?? kind.Name);
        return item;
    }
}
