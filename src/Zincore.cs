/// <summary>
/// Holds an item count that starts at 1; each assignment also copies the count into the object's
/// CollectableItem component, if one is present.
/// </summary>
public class Zincore : BasicObject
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
