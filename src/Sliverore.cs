/// <summary>
/// Tracks a stack count starting at one and copies each assigned count into any attached
/// CollectableItem component.
/// </summary>
public class Sliverore : BasicObject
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
