/// <summary>
/// Stores a count defaulting to one and mirrors each assigned value onto an attached
/// CollectableItem component when present.
/// </summary>
public class Stone : BasicObject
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
