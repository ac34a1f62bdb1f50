// The menus' prefabs: the chest (placed from the bag, its 21 slots empty), the quest items the quest item grid
// shows, a collection cell with its icon, and the icon a collected item shows.
using System.Linq;
using UnityEngine;

public static partial class Catalogue
{
    static void Menus()
    {
        GameObject chest = Prefab("Object\\Chest", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Chest));
        chest.tag = "Object";
        chest.GetComponent<BoxCollider2D>().offset = new Vector2(0, -0.5f);   // on the cell below its raised position
        Chest box = chest.GetComponent<Chest>();
        (box.items, box.animationSprite) = (Enumerable.Repeat("", 21).ToArray(), new[] { new Sprite(), new Sprite() });
        (box.hudInformation.ItemName, box.hudInformation.ItemDetail) = ("Chest", "Holds 21 stacks of anything.");
        foreach (var (name, info) in new[] { ("Key", "Opens the captain's locker."), ("Map", "The old mines, drawn by hand."), ("Letter", "A sealed letter for Brock.") })
            Prefab("Quest Item Prefabs\\" + name, typeof(RectTransform), typeof(questItemInfo)).GetComponent<questItemInfo>().itemInfo = info;
        GameObject cell = Scenes.Make("CollectionCell");
        Scenes.Make("Icon", cell.transform, typeof(UI2DSprite));
        EngineLoop.RegisterResource("UI\\CollectionCell", cell);
        Prefab("UI\\CollectedItem", typeof(RectTransform));
    }
}
