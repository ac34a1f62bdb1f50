/*
 * Keeps an item count for this object and copies each change into its CollectableItem component,
 * when one is attached.
 */
using UnityEngine;

public class Mineralone : BasicObject
{
    int quantity = 1;

    public Mineralone ()
    {
    }

    public int Quantity {
        get { 
            return quantity;
        }
        set {
            quantity = value;
            // Without a CollectableItem, only the local count changes.
            if (GetComponent <CollectableItem> () != null)
                GetComponent <CollectableItem> ().quantity = quantity;
        }
    }
}
