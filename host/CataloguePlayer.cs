// The items the player's jobs use: a fruit to eat, lying where the player picks it up.
using UnityEngine;

public static partial class Catalogue
{
    static void PlayerItems()
    {
        GameObject tomato = Prefab("Plant\\Fruit\\Tomato", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Fruit), typeof(CollectableItem));
        tomato.GetComponent<CircleCollider2D>().isTrigger = true;
        (tomato.GetComponent<Fruit>().hudInformation.ItemName, tomato.GetComponent<Fruit>().hudInformation.Health, tomato.GetComponent<Fruit>().hudInformation.Energy) = ("Tomato", 2, 10);
        (tomato.GetComponent<CollectableItem>().ItemType, tomato.GetComponent<CollectableItem>().ItemId) = ("Plant\\Fruit", "Tomato");
    }
}
