/// <summary>
/// Holds a count starting at one; each assignment is also copied into an attached CollectableItem
/// component, if present.
/// </summary>
public class SpaceBattery : BasicObject
{
	private int quantity = 1;

	public int Quantity
	{
		get
		{
			return quantity;
		}
		set
		{
			quantity = value; 
			if (this.GetComponent<CollectableItem>() != null) { this.GetComponent<CollectableItem>().quantity = this.quantity; }
		}
	}
}
