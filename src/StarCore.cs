/// <summary>
/// Keeps a quantity starting at one and pushes every new value into an attached CollectableItem
/// component, when found.
/// </summary>
public class StarCore : BasicObject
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
