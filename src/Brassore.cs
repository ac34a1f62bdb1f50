/*
 * Stores a count, starting at one, copied on each set to any CollectableItem component.
 */
using UnityEngine;

public class Brassore : BasicObject {
	int quantity = 1;

	public Brassore() {
		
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
