/*
 * A vendor object shifted half a unit on x and y. Its secondary action logs its items, and the
 * items string is saved and restored exactly as held.
 */
using UnityEngine;
using UnityEngine.UI;


public class VendorShop : BasicObject
{
    public string items;

    private void Start()
    {
        transform.localPosition += new Vector3(0.5f, 0.5f, 0);
    }

    public override void secondryAction(string actiondetail = "")
    {
        OpenVendorUI();
    }

    private void OpenVendorUI()
    {
        print("Vendor OPen "+items);
    }

    /// <summary>
    /// Replaces items with the string given.
    /// </summary>
    void CloseVendorUI(string obj)
    {
        print("Vendor close " + obj);
        items = obj;
    }
    public override string getSaveString()
    {
        return items;
    }
    public override void setSavaString(string s)
    {
        items = s;
    }
}
