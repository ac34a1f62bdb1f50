/*
 * Holds a count, default one, mirrored on each set into any attached CollectableItem.
 */
using UnityEngine;

public class BlueShroom : BasicObject {
	int quantity = 1;

	public BlueShroom() {
		
	}
	
	public int Quantity
	{
		get { return quantity; }
		set {
			quantity = value;
			if (GetComponent<CollectableItem>())
				GetComponent<CollectableItem>().quantity = quantity;
		}
	}
	
}
