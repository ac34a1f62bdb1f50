/*
 * Runs drag and drop for the menu's inventory slots, which hold a copy of the bag slots while the
 * menu is open. A held stack is kept as the JSON save string of its source slot in selectedItem,
 * and noOfSelectedItem says how many of it are carried; each frame Update shows the rest in the
 * source slot and moves the cursor icon. Press, drag and release handlers added in Start pick up
 * stacks and swap, merge or split them within the bag that accepts their type, and the trash bin
 * removes them. Hovering a slot shows an information popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class MainMenuInventory : MonoBehaviour
{
    public static MainMenuInventory intance;
    /// <summary>
    /// Menu slots, indexed like the bag slots in inventoryItems; OnLoadItem and OnUnloadItem copy
    /// between the two lists index by index.
    /// </summary>
    public List<HUDItem> inventoryMenuItems;
    public List<HUDItem> inventoryItems;
    public GameObject trashBin;
    public Sprite hovertrashbin;
    public Sprite cantrashbin;
    public GameObject colliderMask;
    public UI2DSprite selectedItemSprite;
    /// <summary>
    /// True while a held stack is over the trash bin, and for up to 0.1 seconds after it leaves.
    /// </summary>
    public bool trashbincheck = false;
    [Header("Right Informaition Dialog")]
    public UI2DSprite rightItemSprite;
    public UILabel rightItemName;
    public UILabel rightItemType;
    public UILabel rightItemDesc;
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
    /// <summary>
    /// Time of the last slot press, read by Update for the long-press pick-up.
    /// </summary>
    float pressTime = 0;
    /// <summary>
    /// Slot the held stack came from.
    /// </summary>
    HUDItem lastSelect;
    /// <summary>
    /// Slot under the last press, cleared once its stack is picked up or the pointer is released.
    /// </summary>
    HUDItem pressedItem;
    /// <summary>
    /// Drop target: the slot last dragged over, or the slot hovered while right-click mode is on.
    /// </summary>
    HUDItem howerItem;
    string _selectedItem;
    /// <summary>
    /// Reading tells whether a save string is held; writing only shows or hides the cursor icon and
    /// leaves the held string as it is.
    /// </summary>
    public bool isItemSelected
    {
        get
        {
            return !_selectedItem.Equals(string.Empty);
        }
        set
        {
            selectedItemSprite.gameObject.SetActive(value);
        }
    }
    string selectedItem
    {
        /* when you drag the item from backpack */
        get
        {
            return _selectedItem;
        }
        // Clearing also resets the carried count. For a new stack the carried count is half the
        // source with right click and Shift (integer halving, so 7 gives 3), one with right click
        // alone, or else the whole of lastSelect, so lastSelect must be set before this is
        // assigned.
        set
        {
            if (value.Equals(string.Empty) || value == null)
            {
                _selectedItem = string.Empty;
                selectedItemSprite.gameObject.SetActive(false);
                noOfSelectedItem = 0;
            }
            else
            {
                _selectedItem = value;
                
                GameObject obj = Resources.Load<GameObject>(JsonUtility.FromJson<DataHUDItem>(value).itemType + "\\" + JsonUtility.FromJson<DataHUDItem>(value).itemId);
                selectedItemSprite.sprite2D = obj.GetComponentInChildren<SpriteRenderer>().sprite;
                selectedItemSprite.gameObject.SetActive(true);

                noOfSelectedItem = (isRightClick&&isShiftClicked)? lastSelect.NoOfItem / 2: (isRightClick) ? 1 : lastSelect.NoOfItem;
            }
        }
    }
    Vector2 selectedItemPosition;
    /// <summary>
    /// Right mouse and Shift latch true once seen and stay so until a drop, a trash or an unload
    /// clears them.
    /// </summary>
    bool isRightClick = false;
    bool isShiftClicked = false;
    bool isInventoryOpen = false;
    /// <summary>
    /// How many of the held stack are carried; the source slot shows the remainder.
    /// </summary>
    int noOfSelectedItem = 0;
    public UILabel dustText;
    public float alpha = 0.5f;

    /// <summary>
    /// Seconds a press must last before Update lifts the pressed stack.
    /// </summary>
    float longPress = 0.01f;

    /// <summary>
    /// Wires every non-tool slot that has a UIEventTrigger, clearing each handler list first so
    /// that handlers are not added twice.
    /// </summary>
    public void Start()
    {
        _selectedItem = string.Empty;
        intance = this;

        for (int i = 0; i < inventoryMenuItems.Count; i++)
        {
            HUDItem item_temp = inventoryMenuItems[i];
            if (item_temp.isTool) continue;
            if (item_temp.GetComponent<UIEventTrigger>() != null )
            {
                item_temp.GetComponent<UIEventTrigger>().onDragStart.Clear();
                item_temp.GetComponent<UIEventTrigger>().onDrag.Clear();
                item_temp.GetComponent<UIEventTrigger>().onDragEnd.Clear();
                item_temp.GetComponent<UIEventTrigger>().onDragOut.Clear();
                item_temp.GetComponent<UIEventTrigger>().onDragOver.Clear();
                item_temp.GetComponent<UIEventTrigger>().onPress.Clear();
                item_temp.GetComponent<UIEventTrigger>().onDragEnd.Clear();

                // A drag start lifts the whole pressed stack if nothing is held and no drop target
                // is set.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onDragStart, delegate ()
                {
                    trashbincheck = false;
                    pressedItem = item_temp;
                    if (!isItemSelected && pressedItem != null && !pressedItem.isEmpty && howerItem == null)
                    {
                        lastSelect = pressedItem;
                        selectedItem = pressedItem.getSaveString();
                        pressedItem = null;
                    }
                });
                // Dragging over a slot makes it the drop target and dims the held icon.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onDragOver, delegate ()
                {
                    selectedItemSprite.color = new Color(1f, 1f, 1f, 0.7f);
                    trashbincheck = false;
                    howerItem = item_temp;
                });
                // A drag that ends while the trash flag is set empties the source slot and drops
                // everything held.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onDragEnd, delegate () {
                    Debug.Log("isItemSelected>>" + isItemSelected);
                    if(isItemSelected && trashbincheck)
                    {
                        trashBin.GetComponentInChildren<UI2DSprite>().sprite2D = cantrashbin;
                        lastSelect.NoOfItem = 0;
                        lastSelect.itemType = string.Empty;
                        lastSelect.itemId = string.Empty;
                        selectedItem = string.Empty;
                        isRightClick = false;
                        isShiftClicked = false;
                        trashbincheck = false;
                    }
                });
                // A press records its time for the long-press check and fills the right panel from
                // the prefab's HUDBasicInformation, falling back to itemId and itemType when the
                // name or type there is empty.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onPress, delegate ()
                {
                    pressTime = Time.time;
                    pressedItem = item_temp;
                    if (item_temp.isEmpty)
                    {
                        transform.gameObject.transform.Find("RightPanel").gameObject.SetActive(false);
                        rightItemSprite.gameObject.SetActive(true);
                        rightItemDesc.text = string.Empty;
                        rightItemName.text = string.Empty;
                        rightItemType.text = string.Empty;
                    }
                    else
                    {
                        GameObject obj = Resources.Load<GameObject>(item_temp.itemType + "\\" + item_temp.itemId);
                        HUDBasicInformation h = obj.GetComponent<BasicObject>().hudInformation;
                        rightItemDesc.text = h.ItemDetail;
                        rightItemName.text = (h.ItemName.Equals(string.Empty))? item_temp.itemId : h.ItemName;
                        rightItemType.text = (h.ItemType.Equals(string.Empty)) ? item_temp.itemType : h.ItemType;
                        rightItemSprite.sprite2D = obj.GetComponentInChildren<SpriteRenderer>().sprite;
                        rightItemSprite.gameObject.SetActive(true);
                    }
                });
                item_temp.GetComponent<UIEventTrigger>().onRelease.Clear();
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onRelease, delegate ()
                {
                    if (isItemSelected)
                    {
                        // Releasing a right-click pick-up over its own source adds one to the
                        // carried count, up to the stack's saved size, and keeps the stack held.
                        // Example: carrying 1 of 6, each such release adds one until 6 are
                        // carried.
                        if ((isRightClick) && howerItem == lastSelect)
                        {

                            DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                            noOfSelectedItem = (noOfSelectedItem < dataHUDItem.noOfItem) ? noOfSelectedItem + 1 : noOfSelectedItem;
                            return;
                        }
                        if (howerItem != null && !(howerItem).Equals(lastSelect))
                        {
                            // The target must lie in the bag for the item's type: first-bag types
                            // need an index below FirstBagSize, and all other types need an index
                            // from SECOND_BAG_START up to, but not including, SECOND_BAG_START +
                            // SecondBagSize.
                            bool isfirstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                            int firstBagSize = HUDBagPack.intance.FirstBagSize;
                            int secondBagSize = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
                            int index = inventoryMenuItems.IndexOf(howerItem);
                            if ((isfirstBag && index < firstBagSize) || (!isfirstBag && index >= HUDBagPack.SECOND_BAG_START && index < secondBagSize))
                            {
                                // With right click or Shift, a drop on an empty slot takes the
                                // saved stack and then overwrites its count with the carried
                                // count. Example: right click and Shift on 10 carries 5, the
                                // target gets 5, and Update has already left 10 - 5 = 5 in the
                                // source.
                                if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                {
                                    howerItem.setSavaString(selectedItem);
                                    howerItem.NoOfItem = noOfSelectedItem;
                                    selectedItem = string.Empty;
                                }
                                else
                                {
                                    string hoverData = howerItem.getSaveString();
                                    // The same item merges only while the total stays below
                                    // BAG_MAX_LIMIT, and a source left with none is emptied as
                                    // the trash bin empties it. Otherwise the held count goes back
                                    // to the source slot.
                                    if (howerItem.itemType.Equals(lastSelect.itemType) && howerItem.itemId.Equals(lastSelect.itemId))
                                    {
                                        if ((howerItem.NoOfItem + noOfSelectedItem) < HUDBagPack.BAG_MAX_LIMIT)
                                        {
                                            howerItem.NoOfItem += noOfSelectedItem;
                                            if (lastSelect.NoOfItem == 0)
                                            {
                                                lastSelect.itemType = string.Empty;
                                                lastSelect.itemId = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            lastSelect.NoOfItem += noOfSelectedItem;
                                        }

                                    }
                                    else
                                    {
                                        // Different items swap: the target takes the held stack,
                                        // and the source takes the target's previous save string.
                                        howerItem.setSavaString(selectedItem);
                                        selectedItem = string.Empty;
                                        lastSelect.setSavaString(hoverData);
                                    }
                                }
                            }
                            else
                            {
                                // A target in the wrong bag sends the stack back to its source.
                                lastSelect.setSavaString(selectedItem);
                                selectedItem = string.Empty;
                            }
                        }
                        else
                        {
                            // No target, or a release over the source itself, also restores the
                            // source.
                            lastSelect.setSavaString(selectedItem);
                            selectedItem = string.Empty;
                        }
                        isRightClick = false;
                        isShiftClicked = false;

                    }
                    // After any release that reaches here, nothing is held and no drop target
                    // remains.
                    howerItem = null;
                    selectedItem = string.Empty;
                    pressedItem = null;

                });

                item_temp.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
                item_temp.GetComponent<UIEventTrigger>().onClick.Clear();

                item_temp.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                // Hovering shows the popup and enlarges the icon of a non-empty, non-tool slot; in
                // right-click mode, hovering with nothing held lifts a single item, and any
                // hovered slot becomes the drop target.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onHoverOver, delegate ()
                {
                    if (!item_temp.isEmpty && !item_temp.isTool)
                    {
                        BasicObject basicObject = Resources.Load<BasicObject>(item_temp.itemType + "\\" + item_temp.itemId);
                        if (basicObject != null)
                        {
                            resetHIDDetail(item_temp.transform, basicObject.hudInformation, item_temp);
                            item_temp.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0);
                        }
                        if (isRightClick)
                        {
                            
                            if (!isItemSelected)
                            {
                                lastSelect = item_temp;                  
                                pressedItem = item_temp;
                                selectedItem = item_temp.getSaveString();
                            }

                        }
                    }
                    if (isRightClick)
                    {
                        howerItem = item_temp;
                    }
                });
                item_temp.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                // Leaving a slot hides the popup and resets the icon scale.
                EventDelegate.Add(item_temp.GetComponent<UIEventTrigger>().onHoverOut, delegate ()
                {
                    HideHID();
                    item_temp.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1f, 1f, 0);

                });
            }
        }
        // The trash bin gets its own UIEventTrigger, and its handlers work on the same held state
        // as the slots.
        trashBin.AddComponent<UIEventTrigger>();

        trashBin.GetComponent<UIEventTrigger>().onDragOver.Clear();
        trashBin.GetComponent<UIEventTrigger>().onDragOut.Clear();
        trashBin.GetComponent<UIEventTrigger>().onRelease.Clear();

        EventDelegate.Add(trashBin.GetComponent<UIEventTrigger>().onDragOver, delegate ()
        {
            if (isItemSelected)
            {
                trashbincheck = true;
                trashBin.GetComponentInChildren<UI2DSprite>().sprite2D = hovertrashbin;
            }
        });
        // Leaving the bin restores its sprite and clears trashbincheck after 0.1 seconds, so a
        // drag that ends just after leaving still trashes the stack.
        EventDelegate.Add(trashBin.GetComponent<UIEventTrigger>().onDragOut, delegate ()
        {
            if (isItemSelected)
            {
                trashBin.GetComponentInChildren<UI2DSprite>().sprite2D = cantrashbin;
                StartCoroutine(trashItem());
            
            }
        });
        // Releasing over the bin discards the carried amount: Update has already reduced the
        // source to the uncarried remainder, and the source is cleared only if nothing remains.
        // Example: carrying 3 of 8 leaves 5 in the source.
        EventDelegate.Add(trashBin.GetComponent<UIEventTrigger>().onRelease, delegate ()
        {
            if(isItemSelected)
            {
                noOfSelectedItem = 0;
                if(lastSelect.NoOfItem == 0)
                {
                    lastSelect.itemType = string.Empty;
                    lastSelect.itemId = string.Empty;
                }
                selectedItem = string.Empty;
                isRightClick = false;
                isShiftClicked = false;
            }
        });
    }
    IEnumerator trashItem()
    {

        yield return new WaitForSeconds(0.1f);
        trashbincheck = false;

    }
    void Update()
    {
        // Runs only while the menu is open and its slots have been loaded.
        if (!GameManager.isMenuOpen) return;
        if (!isInventoryOpen) return;
        // A press held longer than longPress on a filled slot, with no drop target and no right
        // click, lifts the whole stack.
        if ((Time.time - pressTime) > longPress && !isItemSelected && pressedItem != null && !pressedItem.isEmpty && howerItem == null && !isRightClick)
        {
            lastSelect = pressedItem;
            selectedItem = pressedItem.getSaveString();
            pressedItem = null;
        }

        /* update dust text */
        if (dustText)
        {
            dustText.text = PlayerDataManager.intance.playerData.playerDust.ToString();
        }
        /* update selected item poistion */
        if (isItemSelected)
        {
            // While a stack is held, the icon follows the UI camera mouse position with a small
            // offset, and the source count is recomputed each frame as the saved count minus the
            // carried count; returning here skips the popup and mouse checks below.
            transform.gameObject.transform.Find("RightPanel").gameObject.SetActive(true);
            selectedItemPosition = GameManager.uiCameraMousePosition;
            selectedItemPosition.x -= 0.05f;
            selectedItemPosition.y += 0.05f;
            selectedItemSprite.transform.position = selectedItemPosition;
            int selectedNoOfItem = 0;
            if (lastSelect != null)
            {
                selectedNoOfItem = noOfSelectedItem;
                DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                lastSelect.NoOfItem = (dataHUDItem.noOfItem - selectedNoOfItem);
            }
            
            selectedItemSprite.GetComponentInChildren<UILabel>().text = string.Empty + selectedNoOfItem;
            return;
        }

        /* clear HID during the press*/
        if (Input.anyKey)
        {
            // Any key except Control hides the popup.
            if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
            {
                HideHID();
            }

        }
        /* check for right click */
        if (!isRightClick)
        {
            // Polled only while nothing is held, so a click during a drag does not change the
            // mode.
            isRightClick = Input.GetMouseButton(1);
        }
        if (!isShiftClicked)
        {
            isShiftClicked = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
        }

    }
    /// <summary>
    /// Fills the popup for one item and places it next to the slot; a Health line appears only for
    /// health above 0, and name and type fall back to itemId and itemType.
    /// </summary>
    public void resetHIDDetail(Transform pos, HUDBasicInformation obj,HUDItem temp)
    {
        /* HID */
        HID_Detail.GetComponent<AudioSource>().Play();
        HID_Detail.gameObject.SetActive(true);
        HID_Detail.text = obj.ItemDetail + "\n" + ((obj.Health > 0) ? "\nHealth : "+obj.Health : string.Empty)+"\n";
        HID_Title.text = (obj.ItemName.Equals(string.Empty)) ? temp.itemId : obj.ItemName;
        HID_Type.text = (obj.ItemType.Equals(string.Empty)) ? temp.itemType : obj.ItemType;

        string hidType = (obj.ItemType.Equals(string.Empty)) ? temp.itemType : obj.ItemType;
        // Season markers appear only for the type "Seeds"; isSeasonShow shows or hides all four
        // together, and each one is coloured by its own season flag.
        if (hidType.Equals("Seeds"))
        {
            HID_SP.gameObject.SetActive(obj.isSeasonShow);
            HID_SU.gameObject.SetActive(obj.isSeasonShow);
            HID_FA.gameObject.SetActive(obj.isSeasonShow);
            HID_SS.gameObject.SetActive(obj.isSeasonShow);
            HID_SP.color = (obj.isSP) ? HID_ActiveColor : HID_DeactiveColor;
            HID_SU.color = (obj.isSU) ? HID_ActiveColor : HID_DeactiveColor;
            HID_FA.color = (obj.isFA) ? HID_ActiveColor : HID_DeactiveColor;
            HID_SS.color = (obj.isSS) ? HID_ActiveColor : HID_DeactiveColor;
        }
        else
        {
            HID_SP.gameObject.SetActive(false);
            HID_SU.gameObject.SetActive(false);
            HID_FA.gameObject.SetActive(false);
            HID_SS.gameObject.SetActive(false);
        }

        // The offset is scaled by GameManager.AspectRatio before it is added to the slot position.
        HID_Detail.transform.position = pos.position + HID_offSet * GameManager.AspectRatio;
    }

    public void HideHID()
    {
        HID_Detail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies each bag slot into the menu slot with the same index through save strings, then
    /// shades the locked slots.
    /// </summary>
    public void OnLoadItem()
    {
        isInventoryOpen = true;
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            inventoryMenuItems[i].setSavaString(inventoryItems[i].getSaveString());
       
        }
        UpdateUnloackedBagsBG();
    }

    public void OnUnloadItem()
    {
        isInventoryOpen = false;
        // A stack still dragged goes back to its slot before the bag takes the slots.
        if (isItemSelected)
        {
            lastSelect.setSavaString(selectedItem);
            selectedItem = string.Empty;
            isRightClick = false;
            isShiftClicked = false;
        }
        // Each menu slot is then written back to the bag slot with the same index.
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            inventoryItems[i].setSavaString(inventoryMenuItems[i].getSaveString());
        }
    }

    /// <summary>
    /// Slots 7 to 13 of the first bag and 21 to 27 of the second bag are white when unlocked and
    /// black otherwise. Example: with FirstBagSize 10, slots 7, 8 and 9 are white and slots 10 to
    /// 13 are black.
    /// </summary>
    private void UpdateUnloackedBagsBG()
    {
        for (int i = 7; i < 14; i++)
        {
            if (i < HUDBagPack.intance.FirstBagSize)
            {
                inventoryMenuItems[i].GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                inventoryMenuItems[i].GetComponent<UISprite>().color = Color.black;
            }
        }

        for (int i = 21; i < 28; i++)
        {
            if (i < HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize)
            {
                inventoryMenuItems[i].GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                inventoryMenuItems[i].GetComponent<UISprite>().color = Color.black;
            }
        }
    }
}
