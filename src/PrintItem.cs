/*
 * Drives one priced item entry in an NGUI list and its shared hover panel. Children are read by
 * index: child 0 holds the price label, child 1 the badge sprite, and child 2 the item icon.
 * Setting Unlocked or calling setSavaString rebuilds icon, badge and price from the prefab at
 * Type\Id in Resources. Start wires hover handlers that fill the panel from that resource's
 * hudInformation and enlarge the icon. getSaveString and setSavaString round-trip the fields
 * through PrintItemData as JSON.
 */
using UnityEngine;

public class PrintItem : MonoBehaviour
{
    
    [Header("Hower Informaition Dialog")]
    public UILabel HID_Title;
    public UILabel HID_Type;
    public UILabel HID_Detail;
    public UISprite HID_SP;
    public UISprite HID_SU;
    public UISprite HID_FA;
    public UISprite HID_SS;
    public Color HID_ActiveColor;
    public Color HID_DeactiveColor;

    public Vector3 HID_offSet;

    public  string Id { get; set; }
    public  string Type { get; set; }

    public float SellPrice { get; set; }
    public float PrintPrice { get; set; }

    public bool isPrinter { get; set; }
    public bool VendorItem { get; set; }
    
    /// <summary>
    /// Backing field for Unlocked; assigning it directly stores the flag without rebuilding the
    /// view.
    /// </summary>
    public bool _unlocked;
    
    
    // Use this for initialization
    public void Start()
    {
        // Clearing drops any handlers already on the trigger, including ones set in the inspector,
        // so only the handler below runs on hover.
        gameObject.GetComponent<UIEventTrigger>().onHoverOver.Clear();
        EventDelegate.Add(gameObject.GetComponent<UIEventTrigger>().onHoverOver, () =>
        {  
            // The resource is loaded on every hover; if none exists at Type\Id, the panel and icon
            // are left as they were.
            BasicObject TMP_Basic = Resources.Load<BasicObject>(Type + "\\"+ Id);
            if (TMP_Basic != null)
            {
                resetHIDDetail(gameObject.transform, TMP_Basic.hudInformation, Id, Type);
                // Enlarges the icon by 10 percent; the hover-out handler sets the scale back to 1.
                transform.GetChild(2).GetComponent<UI2DSprite>().transform.localScale = new Vector3(1.1f,1.1f,0);
             
            }
          
        });
        gameObject.GetComponent<UIEventTrigger>().onHoverOut.Clear();
        EventDelegate.Add(gameObject.GetComponent<UIEventTrigger>().onHoverOut ,()=>
        {
            HideHID();
            transform.GetChild(2).GetComponent<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
        });
    }
    /// <summary>
    /// The setter rebuilds the view even when the value is unchanged; the getter has no side
    /// effect.
    /// </summary>
    public bool Unlocked
    {
        get { return _unlocked; }
        set
        {
            _unlocked = value;
            updateUIView();
        }
    }
    
    

    void updateUIView()
    {
        // The rebuild runs only if some child carries a UI2DSprite. The icon is then taken from
        // child 2, and a prefab with a SpriteRenderer beneath it must exist at Type\Id.
        if (GetComponentInChildren<UI2DSprite>() != null)
        {

            GameObject TMP_GameObject = Resources.Load<GameObject>(Type + "\\"+ Id);
            transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = TMP_GameObject.GetComponentInChildren<SpriteRenderer>().sprite;
           
            Debug.Log(VendorItem);
            // Non-vendor entries get a badge: the upgrade sprite when Type is exactly
            // Object\Upgrades, the schematic sprite for any other type. Vendor entries have the
            // badge hidden.
            if (Type != "Object\\Upgrades" && !VendorItem)
            {
                transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = VendorSellUI.instance.schematicSprite;
            }
            else if (Type == "Object\\Upgrades" && !VendorItem)
            {
                transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = VendorSellUI.instance.upgradeSprite;
            }
            else if (VendorItem)
            {
                transform.GetChild(1).gameObject.SetActive(false);
            }

            // For example, isPrinter true with PrintPrice 12.5 and SellPrice 8 shows "$ 12.5".
            float shownPrice = isPrinter ? PrintPrice : SellPrice;
            print("isPrinter ==>" + isPrinter);
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).GetComponentsInChildren<UILabel>()[0].text = "$ " + shownPrice;
            if (!VendorItem)
            {
                transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
    public string getSaveString()
    {
        PrintItemData data = new PrintItemData()
        {
            Id = this.Id,
            Type = this.Type,
            SellPrice = this.SellPrice,
            PrintPrice = this.PrintPrice,
            Unlocked = this.Unlocked,
            VendorItem = this.VendorItem
        };

        return JsonUtility.ToJson(data);
    }

    /// <summary>
    /// Type and Id are assigned before Unlocked because that setter already rebuilds the view from
    /// them. The final updateUIView call is needed because VendorItem is assigned after that first
    /// rebuild.
    /// </summary>
    public void setSavaString(string s)
    {
        PrintItemData data = JsonUtility.FromJson<PrintItemData>(s);
        this.Type = data.Type;
        this.Id = data.Id;
        this.SellPrice = data.SellPrice;
        this.PrintPrice = data.PrintPrice;
        this.Unlocked = data.Unlocked;
        this.VendorItem = data.VendorItem;
        
        updateUIView();
    }


    /// <summary>
    /// The title falls back to Id when ItemName is empty, and the type line falls back to Types
    /// when ItemType is empty. The four HID_ sprites are all shown and tinted by the object's
    /// matching flags.
    /// </summary>
    public void resetHIDDetail(Transform pos, HUDBasicInformation obj, string Id, string Types)
    {
        Debug.Log(obj.ItemType);
        // Only Seeds make the panel visible here; for other types it is still filled and moved but
        // keeps whatever active state it had.
        if (obj.ItemType == "Seeds")
        {
            HID_Detail.gameObject.SetActive(true);
        }
        // For example, ItemDetail "Grows fast" with Health 3 gives "Grows fast\n\nHealth : 3\n",
        // and with Health 0 gives "Grows fast\n\n".
        HID_Detail.text =  obj.ItemDetail + "\n" + (obj.Health > 0 ? "\nHealth : " +obj.Health : string.Empty) + "\n";
        HID_Title.text = (obj.ItemName.Equals(string.Empty)) ? Id : obj.ItemName;
        HID_Type.text = (obj.ItemType.Equals(string.Empty)) ? Types : obj.ItemType;

        string tmp = (obj.ItemType.Equals(string.Empty)) ? Types : obj.ItemType;
        HID_SP.gameObject.SetActive(true);
        HID_SU.gameObject.SetActive(true);
        HID_FA.gameObject.SetActive(true);
        HID_SS.gameObject.SetActive(true);


        HID_SP.color = obj.isSP ? HID_ActiveColor : HID_DeactiveColor;
        HID_SU.color = obj.isSU ? HID_ActiveColor : HID_DeactiveColor;
        HID_FA.color = obj.isFA ? HID_ActiveColor : HID_DeactiveColor;
        HID_SS.color = obj.isSS ? HID_ActiveColor : HID_DeactiveColor;

        // For example, HID_offSet (0,1,0) at an aspect ratio of 1.5 places the panel 1.5 units
        // above pos.
        HID_Detail.transform.position = pos.position + HID_offSet * GameManager.AspectRatio;
    }

    /// <summary>
    /// Only the detail label's object is hidden; the four sprites keep the active state
    /// resetHIDDetail gave them.
    /// </summary>
    public void HideHID()
    {
        HID_Detail.gameObject.SetActive(false);
    }

}

/// <summary>
/// JsonUtility writes these public fields under their own names, so renaming one stops existing
/// save strings from filling it.
/// </summary>
[System.Serializable]
public class PrintItemData
{
    public string Id;
    public string Type;
    public float SellPrice;
    public float PrintPrice;
    public bool Unlocked;
    public bool VendorItem;
}
