/*
 * One inventory slot holding a count and a quality of an item whose prefab is loaded from
 * Resources at itemType + "\" + itemId. Setting NoOfItem or Quality redraws the slot's labels and
 * icon through updateUIView. getSaveString and setSavaString move a slot's contents as DataHUDItem
 * JSON, while tool slots save only "Tool " plus their id. The static type lists decide which bag
 * accepts an item and which items show a length instead of a stack count.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDItem : MonoBehaviour
{
    /// <summary>
    /// Item types kept in the first bag; MainMenuInventory's drop logic checks the source slot's
    /// itemType against this list.
    /// </summary>
    public static List<string> firstBagTypes = new List<string>
    {
        "Plant\\Collectable",
        "Plant\\Crop",
        "Plant\\Fruit",
        "Plant\\DeadFruit",
        "Plant\\DeadFruit\\Dead Earth",
        "Plant\\DeadFruit\\Wine",
        "Plant\\DeadFruit\\Dead Space",
        "Plant\\Seed",
        "Plant\\Tree",
        "Object",
        "Fishing\\Fish\\Angle",
        "Fishing\\Fish\\Bait",
        "Fishing\\Fish\\Predatory"
    };
    public static List<string> secondBagTypes = new List<string>
    {
        "Rock"
    };
    /// <summary>
    /// Base types shown with a length in centimetres taken from Quality rather than with a count.
    /// </summary>
    public static List<string> NotStackable = new List<string>
    {
        "Fishing\\Fish\\Angle",
        "Fishing\\Fish\\Bait",
        "Fishing\\Fish\\Predatory"
    };
    public string itemType = string.Empty;
    public string itemId = string.Empty;
    public bool isTool = false;

    /// <summary>
    /// Backing field; writing it directly skips the redraw that the NoOfItem setter does.
    /// </summary>
    public int _noOfItem = 0;
    public int NoOfItem
    {
        get
        {
            return _noOfItem;
        }
        set
        {
            _noOfItem = value;
            updateUIView();
        }
    }

    public int _quality = 0;
    public int Quality
    {
        get
        {
            return _quality;
        }
        set
        {
            _quality = value;
            updateUIView();
        }
    }

    /// <summary>
    /// A zero or negative count counts as empty, whatever itemType and itemId still hold.
    /// </summary>
    public bool isEmpty
    {
        get
        {
            return NoOfItem < 1;
        }
    }

    /// <summary>
    /// Empty slots report stackable because basicObject is null for them.
    /// </summary>
    public bool Stackable
    {
        get
        {
            if (basicObject == null) return true;
            return !NotStackable.Contains(basicObject.basicType);
        }
    }

    /// <summary>
    /// Loads the prefab on every read and returns its BasicObject, or null when the slot is empty.
    /// </summary>
    public BasicObject basicObject
    {
        get
        {
            if (!isEmpty)
            {
                Debug.Log(itemType + "\\" + itemId);
                GameObject obj = Resources.Load<GameObject>(itemType + "\\" + itemId);
                return obj.GetComponent<BasicObject>();
            }
            return null;
        }
    }


    /// <summary>
    /// Hides both label groups, then shows one: child 0 with a length for non-stackable items or a
    /// bare count when Quality is 0, or child 1 with count and percentage when Quality is above 0.
    /// Example: 4 items at quality 80 show "4" and "80%". The icon prefers BasicObject.iconSprite
    /// and falls back to the prefab's first SpriteRenderer sprite.
    /// </summary>
    private void updateUIView()
    {
        if (isTool)
        {
            return;
        }
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);

        if (!isEmpty)
        {
            if (NotStackable.Contains(basicObject.basicType))
            {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(0).GetComponentsInChildren<UILabel>()[0].text = Quality + " cm";
            }       
            else if (Quality > 0)
            {
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(1).GetComponentsInChildren<UILabel>()[0].text = NoOfItem + string.Empty;
                transform.GetChild(1).GetComponentsInChildren<UILabel>()[1].text = Quality + "%";
            }
            else
            {
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(0).GetComponentInChildren<UILabel>().text = NoOfItem + string.Empty;
            }

        }

        if (GetComponentInChildren<UI2DSprite>() != null)
        {
            if (!isEmpty)
            {
                GameObject obj = Resources.Load<GameObject>(itemType + "\\" + itemId);
                Sprite sp = (basicObject.iconSprite != null) ? basicObject.iconSprite : obj.GetComponentInChildren<SpriteRenderer>().sprite;
                GetComponentInChildren<UI2DSprite>().sprite2D = sp;
            }
            else
            {
                GetComponentInChildren<UI2DSprite>().sprite2D = null;
            }
        }

    }


    public string getSaveString()
    {
        DataHUDItem dataHUDItem = new DataHUDItem();
        // Tool slots save only their id, so a tool slot never carries a count or a quality.
        if (isTool)
        {
            return "Tool " + itemId;
        }
        dataHUDItem.istool = this.isTool;
        dataHUDItem.itemType = itemType;
        dataHUDItem.itemId = itemId;
        dataHUDItem.noOfItem = NoOfItem;
        dataHUDItem.quality = Quality;

        return JsonUtility.ToJson(dataHUDItem);
    }

    /// <summary>
    /// Non-tool slots take all five fields from the JSON, and the NoOfItem and Quality assignments
    /// each redraw; the final call redraws once more, tool slots included.
    /// </summary>
    public void setSavaString(string s)
    {
        if (!isTool)
        {
            DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(s);
            this.isTool = dataHUDItem.istool;
            itemType = dataHUDItem.itemType;
            itemId = dataHUDItem.itemId;
            NoOfItem = dataHUDItem.noOfItem;
            Quality = dataHUDItem.quality;
        }
        updateUIView();
        return;
    }

    public void primaryAction(string actiondetail="")
    {
        if (!isEmpty)
        {
            basicObject.primaryAction(string.Empty);
        }
    }
    public void secondryAction(string actiondetail = "")
    {
        if (!isEmpty)
        {
            basicObject.secondryAction(string.Empty);
        }
    }
}

[System.Serializable]
public class DataHUDItem
{
    public bool istool = false;
    public string itemType = string.Empty;
    public string itemId = string.Empty;
    public int noOfItem = 0;
    public int quality = 0;
}
