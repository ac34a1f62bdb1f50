/// <summary>
/// Holds an item count that starts at 1; setting it also copies the new value into the object's
/// CollectableItem component, when one is found.
/// </summary>
public class Wood : BasicObject
{
    private int quantity = 1;
    public int Quantity
    {
        get
        {
            return this.quantity;
        }
        set
        {
            this.quantity = value;
            if (this.GetComponent<CollectableItem>() != null)
            {
                this.GetComponent<CollectableItem>().quantity = this.quantity;
            }
        }
    }
}
