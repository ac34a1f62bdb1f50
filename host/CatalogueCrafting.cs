// The crafting prefabs: the timed devices (Frog, Crocodile, Winedevice: placed from the bag, taken up with the pickaxe,
// right-clicked to open their menus) and the 3D printer, standing on their cells; what the devices make and take (an
// emerald, a dead tomato and its wine, besides the ores and bars); the recipe tile (its icon) and the ingredient
// cell (icon and quantity) of the crafting menus.
using UnityEngine;

public static partial class Catalogue
{
    static void Crafting()
    {
        foreach (var (kind, offset) in new[] { (typeof(Frog), new Vector2(0, -0.2f)), (typeof(Crocodile), new Vector2(0.3f, -0.2f)),
            (typeof(Winedevice), new Vector2(0, -0.2f)), (typeof(Printer3D), Vector2.zero) })
        {
            BasicObject device = Good("Object\\" + kind.Name, 0, typeof(BoxCollider2D), typeof(Animator), kind);
            device.gameObject.tag = "Object";
            device.GetComponent<BoxCollider2D>().offset = offset;   // on the cell it was placed on, after its Start's shift
            device.GetComponent<BoxCollider2D>().size = Vector2.one / 2;   // before that shift, in no neighbour's middle (a sprinkler waters those)
            device.hudInformation.ItemName = kind.Name;
        }
        Good("Rock\\Emerald", 30, typeof(BasicObject)).hudInformation.ItemDetail = "A green stone the crocodile digests out of rock.";
        Good("Plant\\DeadFruit\\Wine\\Earth Wine", 60, typeof(BasicObject)).hudInformation.ItemDetail = "Wine from dead earth crops.";
        GameObject tile = Scenes.Make("RecipeTile");
        Scenes.Make("Icon", tile.transform, typeof(UI2DSprite));
        EngineLoop.RegisterResource("UI\\RecipeTile", tile);
        GameObject cell = Scenes.Make("IngredientCell");
        Scenes.Make("Icon", cell.transform, typeof(UI2DSprite));
        Scenes.Make("Quantity", cell.transform, typeof(UILabel));
        EngineLoop.RegisterResource("UI\\IngredientCell", cell);
    }
}
