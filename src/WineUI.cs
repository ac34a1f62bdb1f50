/*
 * Runs a wine-making panel with three jobs: it mirrors the player's inventory slots and one
 * chest's slots, it moves stacks between them, and it runs a timed ferment that turns dead fruit
 * in the chest into wine. openChest copies ferment state in from wineDeviceInstance, loads the
 * slot save strings through OnLoadItem and fades the panel in. closeChest writes that state back
 * and hands the chest's strings to the stored callback through OnUnloadItem. A held stack lives as
 * a JSON save string in _selectedItem, with lastSelect as its source slot and noOfSelectedItem as
 * its count. Update samples Ctrl, Shift and right-mouse each frame, and the slot handlers
 * registered in Start act on those flags. startFermenting sets the due moment, and Update polls
 * checkFerment until it is reached, then calls createWine.
 */
using System.Collections.Generic;
using UnityEngine;

public class WineUI : MonoBehaviour
{
    /// <summary>
    /// Source of the inventory state; OnLoadItem copies save strings from here into inventoryItems
    /// by index and OnUnloadItem copies them back, so this list needs at least as many entries as
    /// inventoryItems.
    /// </summary>
    public List<HUDItem> mainInventoryItems;
    /// <summary>
    /// The panel's own inventory slots. Indexes below HUDBagPack.intance.FirstBagSize make up the
    /// first bag, and indexes from SECOND_BAG_START up to but excluding SECOND_BAG_START +
    /// SecondBagSize make up the second; the handlers check these ranges before letting a stack
    /// land.
    /// </summary>
    public List<HUDItem> inventoryItems;
    /// <summary>
    /// The opened chest's slots; OnLoadItem reads citem at the same index, so the array passed to
    /// openChest needs at least chestItem.Count entries.
    /// </summary>
    public List<HUDItem> chestItem;
    /// <summary>
    /// Start hooks this tween's onFinished to clear isPlaying, which is what lets openChest accept
    /// the next call.
    /// </summary>
    public UITweener popUpTween;
    /// <summary>
    /// Shown while a stack is held and hidden when the hold is cleared, by the selectedItem setter
    /// and the isItemSelected setter.
    /// </summary>
    public GameObject colliderMask;
    /// <summary>
    /// Follows the cursor in Update while a stack is held; its child UILabel shows the held count.
    /// </summary>
    public UI2DSprite selectedItemSprite;

    /// <summary>
    /// The hover dialog: resetHIDDetail fills and positions these, and HideHID hides the detail
    /// label again.
    /// </summary>
    [HeaderAttribute("Hower Informaition Dialog")]
    public UILabel HID_Title;
    public UILabel HID_Type;
    public UILabel HID_Detail;
    /// <summary>
    /// Four season markers, shown only for items of type "Seeds" and tinted with HID_ActiveColor or
    /// HID_DeactiveColor from the isSP, isSU, isFA and isSS flags.
    /// </summary>
    public UISprite HID_SP;
    public UISprite HID_SU;
    public UISprite HID_FA;
    public UISprite HID_SS;
    public Color HID_ActiveColor;
    public Color HID_DeactiveColor;
    /// <summary>
    /// Scaled by GameManager.AspectRatio and added to the hovered slot's world position to place
    /// the detail label.
    /// </summary>
    public Vector3 HID_offSet;

    /// <summary>
    /// Reports a hold whenever _selectedItem is non-empty. The setter only shows or hides the mask
    /// and the cursor sprite; it does not touch _selectedItem, so setting it does not change what
    /// the getter returns.
    /// </summary>
    public bool isItemSelected
    {
        // Start sets _selectedItem to string.Empty before any frame runs, so Equals here has an
        // object to call on.
        get => !_selectedItem.Equals(System.String.Empty);
        set
        {
            colliderMask.SetActive(value);
            selectedItemSprite.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// The held stack as a DataHUDItem JSON string. Assigning empty ends the hold. Assigning a
    /// string parses it, loads the prefab at itemType + "\\" + itemId from Resources for the cursor
    /// sprite, shows the mask and picks the held count.
    /// </summary>
    private string selectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            // Ending a hold hides the mask and the cursor sprite and zeroes the count that Update
            // subtracts from the source slot.
            if (value.Equals(string.Empty) || value == null)
            {
                _selectedItem = string.Empty;
                colliderMask.SetActive(false);
                selectedItemSprite.gameObject.SetActive(false);
                noOfSelectedItem = 0;
            }
            else
            {
                _selectedItem = value;
                // The prefab must exist under that Resources path and carry a SpriteRenderer in
                // its children, or the next line has nothing to read.
                GameObject itemObjPrefab = Resources.Load<GameObject>(JsonUtility.FromJson<DataHUDItem>(value).itemType + "\\" + JsonUtility.FromJson<DataHUDItem>(value).itemId);
                selectedItemSprite.sprite2D = itemObjPrefab.GetComponentInChildren<SpriteRenderer>().sprite;
                colliderMask.SetActive(true);
                selectedItemSprite.gameObject.SetActive(true);
                // The held count comes from the flags Update sampled. Right-click with Shift takes
                // half of the source stack by integer division (7 gives 3), right-click alone
                // takes 1, and anything else takes the whole stack. Each caller here sets
                // lastSelect before assigning this property, because this line reads
                // lastSelect.NoOfItem.
                noOfSelectedItem = isRightClick && isShiftClicked ? (lastSelect.NoOfItem) / 2 : (isRightClick ? 1 : lastSelect.NoOfItem);
            }
        }
    }

    /// <summary>
    /// Time.time of the latest press on any slot; Update compares it with longPress to decide when
    /// a press becomes a pick-up.
    /// </summary>
    private float pressTime;
    /// <summary>
    /// Seconds a press must last before Update picks up the pressed stack, as long as no drop
    /// target has been recorded.
    /// </summary>
    private float longPress = 0.01f;
    /// <summary>
    /// The slot the held stack came from. While holding, Update rewrites its NoOfItem every frame
    /// to the picked-up count minus the held count, so the slot shows what is left behind.
    /// </summary>
    private HUDItem lastSelect;
    /// <summary>
    /// The slot under the latest press; release clears it, and so does Update once it turns the
    /// press into a pick-up.
    /// </summary>
    private HUDItem pressedItem;

    /// <summary>
    /// Drop target: set by onDragOver, or by onHoverOver while the right button is down. Every
    /// release clears it.
    /// </summary>
    private HUDItem howerItem;
    private Vector2 selectedItemPosition;
    /// <summary>
    /// Backing JSON for selectedItem; an empty string means nothing is held.
    /// </summary>
    private string _selectedItem;

    /// <summary>
    /// Each non-tool slot that has a UIEventTrigger gets its old listeners cleared and new press,
    /// release, hover and drag-over handlers added, so calling this again does not stack duplicate
    /// handlers.
    /// </summary>
    void Start()
    {
        // The first WineUI to start becomes the static instance; later ones leave it unchanged.
        if (intance == null)
        {
            intance = this;
        }

        // Must be set before Update or any handler reads isItemSelected.
        _selectedItem = string.Empty;
        // openChest ignores calls while isPlaying is set; this callback is the only place shown
        // that clears it after the fade tween ends.
        EventDelegate.Add(popUpTween.onFinished, () => { isPlaying = false; });

        //INIT INVENTORY ITEM
        if (mainInventoryItems == null)
        {
            for (int i = 0; i < Grid1Obj.transform.childCount; i++)
            {
                mainInventoryItems.Add(Grid1Obj.transform.GetChild(i).GetComponent<HUDItem>());
            }
        }
        if (inventoryItems == null)
        {
            for (int i = 0; i < Grid2Obj.transform.childCount; i++)
            {
                mainInventoryItems.Add(Grid2Obj.transform.GetChild(i).GetComponent<HUDItem>());
            }
        }

        //INIT CHEST ITEM

        if (chestItem == null)
        {
            for (int i = 0; i < chestObj.transform.childCount; i++)
            {
                mainInventoryItems.Add(Grid2Obj.transform.GetChild(i).GetComponent<HUDItem>());
            }
        }


        //ADD LISTENER TO INVENTORY ITEM
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            // A fresh local per iteration, so each lambda below acts on its own slot rather than
            // on the last one in the list.
            HUDItem item = inventoryItems[i];

            // Tool slots and slots without a UIEventTrigger get no handlers and cannot be picked
            // up or dropped on through this panel.
            if (!item.isTool && item.GetComponent<UIEventTrigger>() != null)
            {
                //REMOVE OLD EVENT LISTNER                
                item.GetComponent<UIEventTrigger>().onDragStart.Clear();
                item.GetComponent<UIEventTrigger>().onDrag.Clear();
                item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
                item.GetComponent<UIEventTrigger>().onDragOut.Clear();
                item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                // onDragStart, onDrag, onDragEnd, onDragOut and onDoubleClick stay empty after
                // this. Moving a stack goes through onPress, the long-press pick-up in Update,
                // onDragOver and onRelease.
                item.GetComponent<UIEventTrigger>().onDragOver.Clear();

                //ADD NEW EVENT LISTENS
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, () => { howerItem = item; });

                // On press, the handler records the time and slot for the long-press pick-up. If
                // Ctrl was held on the last sampled frame, the stack is not empty and no ferment
                // is running, it moves the whole stack into chest slots.
                item.GetComponent<UIEventTrigger>().onPress.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, () =>
                {
                    pressTime = Time.time;
                    pressedItem = item;
                    // While fermenting, Ctrl-click cannot move inventory items into the chest.
                    if (ctrlClicked && item.NoOfItem > 0 && !ferment)
                    {
                        bool added = false;
                        // Items still to be placed; each pass of the loop fills one chest slot and
                        // subtracts what it took.
                        int counter = item.NoOfItem;
                        while (counter > 0)
                        {
                            // Takes the first chest slot, in list order, that either holds the
                            // same type and id below the bag limit or is empty. An empty slot that
                            // comes before a matching partial stack is therefore filled first.
                            HUDItem availableSlot = chestItem.Find(obj => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT)) || obj.isEmpty);
                            // No slot can take more, so the loop stops and the rest stays in the
                            // source.
                            if (availableSlot == null)
                            {
                                break;
                            }

                            // How much this slot takes: all of counter if it fits, or just enough
                            // to reach the limit. Example: a slot 7 below the limit with counter
                            // 10 takes 7, leaving 3 for the next pass. A slot filled to the limit
                            // no longer matches the Find.
                            int remain = availableSlot.NoOfItem + counter > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - availableSlot.NoOfItem : counter;
                            if (availableSlot.isEmpty)
                            {
                                // An empty slot copies the source's whole save string to get its
                                // type and id, then has its count overwritten with what it
                                // received.
                                availableSlot.setSavaString(item.getSaveString());
                                availableSlot.NoOfItem = remain;
                            }
                            else
                            {
                                availableSlot.NoOfItem = availableSlot.NoOfItem + remain;
                            }

                            counter -= remain;
                            added = true;
                        }

                        // The source keeps only the leftover, which is 0 when everything moved. If
                        // no slot took anything, the source is left unchanged and a toast is shown
                        // instead.
                        if (added)
                        {
                            item.NoOfItem = counter;
                        }
                        else
                        {
                            MessageToast.intance.showToast("All chest bag  is Full !!", 2, .5f, .25f);
                        }
                    }
                });

                item.GetComponent<UIEventTrigger>().onRelease.Clear();
                // On release, a held stack is resolved against howerItem. Afterwards the hover
                // target, the held stack and the pressed slot are cleared, unless the release over
                // the source slot returns early below.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, () =>
                {

                    if (isItemSelected)
                    {
                        if (isRightClick && howerItem.Equals(lastSelect))
                        {
                            DataHUDItem selectedData = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                            // selectedData.noOfItem is the count stored when the stack was picked
                            // up, so each right-click release on the source adds one to the held
                            // count and stops at that original count (for example 1, 2, 3, up to 3
                            // for a stack of 3).
                            noOfSelectedItem = noOfSelectedItem < selectedData.noOfItem ? noOfSelectedItem + 1 : noOfSelectedItem;
                            // Returning skips the clean-up at the end, so the stack stays held and
                            // the flags keep their values.
                            return;
                        }
                        else
                        {
                            print("ON release inventory items");
                            print(lastSelect.itemType.Contains("DeadFruit"));
                            print(lastSelect.itemType);

                            // From this handler, a stack moves to another slot only if its type
                            // contains "DeadFruit"; anything else goes back to lastSelect in the
                            // final else.
                            if (howerItem != null && !howerItem.Equals(lastSelect) && lastSelect.itemType.Contains("DeadFruit"))
                            {
                                bool firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                                int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                                // The second bag spans SECOND_BAG_START up to, but not including,
                                // this value.
                                int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
                                int hoverItemIndex = inventoryItems.IndexOf(howerItem);
                                // An inventory target must lie in the bag that matches the held
                                // type; chest targets skip the range test and go to the else
                                // branch further down.
                                if (inventoryItems.Contains(howerItem))
                                {
                                    if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit)))
                                    {
                                        //CHECKING FOR swiping
                                        firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                                        hoverItemIndex = inventoryItems.IndexOf(howerItem);
                                        if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit)))
                                        {
                                            // Right- or Shift-dropping onto an empty slot places
                                            // just the held part. The source keeps the remainder
                                            // that Update already wrote into lastSelect.NoOfItem.
                                            if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                            {
                                                // The save string carries the count from pick-up
                                                // time, so the next line overrides it with the held
                                                // count.
                                                howerItem.setSavaString(selectedItem);
                                                howerItem.NoOfItem = noOfSelectedItem;
                                                selectedItem = string.Empty;
                                            }
                                            else
                                            {
                                                // The target's old contents are kept so that they
                                                // can go to the source if the two slots swap.
                                                string hoverData = howerItem.getSaveString();
                                                // Same type and id, with a type containing
                                                // "DeadFruit", means the stacks merge instead of
                                                // swapping.
                                                if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemType.Contains("DeadFruit") && howerItem.itemId.Equals(lastSelect.itemId))
                                                {
                                                    Debug.Log("inside of chest");
                                                    // The merge takes place only if the sum stays
                                                    // strictly below the limit. Example: a target of 5
                                                    // and a held count of 3 gives 8. A source emptied by
                                                    // the pick-up is reset to the empty-slot string that
                                                    // OnLoadItem also uses.
                                                    if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
                                                    {
                                                        howerItem.NoOfItem = howerItem.NoOfItem + noOfSelectedItem;
                                                        if (lastSelect.NoOfItem == 0)
                                                        {
                                                            lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // If the merge would reach the limit, the held count
                                                        // is added back onto the source and the target keeps
                                                        // its count.
                                                        lastSelect.NoOfItem = lastSelect.NoOfItem + noOfSelectedItem;
                                                    }
                                                }
                                                else
                                                {
                                                    // Different items swap places: the target takes the
                                                    // held string, which carries the full count from
                                                    // pick-up time, and the source takes the target's
                                                    // old string.
                                                    howerItem.setSavaString(selectedItem);
                                                    selectedItem = string.Empty;
                                                    lastSelect.setSavaString(hoverData);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Writing the held string back restores the source to
                                            // its count at pick-up time.
                                            lastSelect.setSavaString(selectedItem);
                                            selectedItem = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        lastSelect.setSavaString(selectedItem);
                                        selectedItem = string.Empty;
                                    }
                                }
                                else
                                {
                                    // The target is a chest slot: the same empty-slot, merge and
                                    // swap rules apply, with no bag range test.
                                    if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                    {
                                        howerItem.setSavaString(selectedItem);
                                        howerItem.NoOfItem = noOfSelectedItem;
                                        selectedItem = string.Empty;
                                    }
                                    else
                                    {
                                        string hoverData = howerItem.getSaveString();
                                        if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemType.Contains("DeadFruit") && howerItem.itemId.Equals(lastSelect.itemId))
                                        {
                                            if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
                                            {
                                                howerItem.NoOfItem = howerItem.NoOfItem + noOfSelectedItem;
                                                if (lastSelect.NoOfItem == 0)
                                                {
                                                    lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                }
                                            }
                                            else
                                            {
                                                lastSelect.NoOfItem = lastSelect.NoOfItem + noOfSelectedItem;
                                            }
                                        }
                                        else
                                        {
                                            howerItem.setSavaString(selectedItem);
                                            selectedItem = string.Empty;
                                            lastSelect.setSavaString(hoverData);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No valid target: the source gets its original string and count
                                // back.
                                lastSelect.setSavaString(selectedItem);
                                selectedItem = string.Empty;
                            }
                        }

                        // Cleared so that the next hold starts from fresh input; Update samples
                        // these flags again once nothing is held.
                        isRightClick = false;
                        isShiftClicked = false;
                    }

                    // Runs on every release, whether or not a stack was held. After a merge,
                    // clearing the hold leaves lastSelect with the count Update last wrote into
                    // it.
                    howerItem = null;
                    selectedItem = string.Empty;
                    pressedItem = null;
                });

                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                // Hovering over a non-empty, non-tool slot enlarges its sprite and shows the info
                // dialog. With the right button down and nothing held, it also picks up one item,
                // or half the stack with Shift. While the right button is down, the slot also
                // becomes the drop target.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, () =>
                {
                    if (!item.isEmpty && !item.isTool)
                    {
                        // Uses the same Resources path scheme as the selectedItem setter; if no
                        // BasicObject is found there, no dialog is shown.
                        BasicObject basic = Resources.Load<BasicObject>(item.itemType + "\\" + item.itemId);
                        if (basic != null)
                        {
                            item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0);
                            resetHIDDetail(item.transform, basic.hudInformation, item);
                        }

                        if (isRightClick && !isItemSelected)
                        {
                            // lastSelect must be set before selectedItem, because the setter reads
                            // its count to work out the held amount.
                            lastSelect = item;
                            pressedItem = item;
                            selectedItem = item.getSaveString();
                        }
                    }

                    if (isRightClick)
                    {
                        howerItem = item;
                    }
                });

                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                // Undoes the 1.1 hover enlargement and hides the dialog.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, () =>
                {
                    item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
                    HideHID();
                });
            }
        }


        //ADD LISTENER TO CHEST ITEM
        for (int i = 0; i < chestItem.Count; i++)
        {
            HUDItem item = chestItem[i];
            // The chest slots get handlers built the same way; the differences are that Ctrl-click
            // moves items into the bag matching their type and that only items whose id contains
            // "Wine" can be dropped elsewhere.
            if (!item.isTool && item.GetComponent<UIEventTrigger>() != null)
            {
                //REMOVE OLD EVENT LISTNER                
                item.GetComponent<UIEventTrigger>().onDragStart.Clear();
                item.GetComponent<UIEventTrigger>().onDrag.Clear();
                item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
                item.GetComponent<UIEventTrigger>().onDragOut.Clear();
                item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                item.GetComponent<UIEventTrigger>().onDragOver.Clear();

                //ADD NEW EVENT LISTENS
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, () => { print(item.name); howerItem = item; });

                item.GetComponent<UIEventTrigger>().onPress.Clear();
                // With Ctrl held, the stack moves into inventory slots. Unlike the inventory
                // handler, this one does not check ferment, so a chest slot can be emptied while a
                // ferment runs.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, () =>
                {
                    pressTime = Time.time;
                    pressedItem = item;
                    print("=== ON PRESS" + ctrlClicked);
                    if (ctrlClicked && item.NoOfItem > 0)
                    {
                        bool added = false;
                        // HUDItem.firstBagTypes decides which bag may receive new stacks of this
                        // type.
                        bool firstBag = HUDItem.firstBagTypes.Contains(item.itemType);
                        int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                        int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
                        int counter = item.NoOfItem;
                        while (counter > 0)
                        {
                            HUDItem availableSlot = null;
                            if (firstBag)
                            {
                                // Matching partial stacks are accepted at any index, but empty
                                // slots only below FirstBagSize. Example: with FirstBagSize 10,
                                // only empty slots 0 to 9 qualify.
                                availableSlot = inventoryItems.Find(obj => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT)) || (obj.isEmpty && inventoryItems.IndexOf(obj) < firstBagLimit));
                            }
                            else
                            {
                                // Empty slots qualify only inside the second bag's index range.
                                availableSlot = inventoryItems.Find(obj => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT)) || (obj.isEmpty && (inventoryItems.IndexOf(obj) >= HUDBagPack.SECOND_BAG_START && inventoryItems.IndexOf(obj) < secondBagLimit)));
                            }

                            if (availableSlot == null)
                            {
                                break;
                            }

                            // Same fill rule as the inventory transfer: take all, or just enough
                            // to reach the limit.
                            int remain = availableSlot.NoOfItem + counter > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - availableSlot.NoOfItem : counter;
                            if (availableSlot.isEmpty)
                            {
                                availableSlot.setSavaString(item.getSaveString());
                                availableSlot.NoOfItem = remain;
                            }
                            else
                            {
                                availableSlot.NoOfItem = availableSlot.NoOfItem + remain;
                            }

                            counter -= remain;
                            added = true;
                        }

                        if (added)
                        {
                            item.NoOfItem = counter;
                        }
                        else
                        {
                            // The toast names the bag that had no room.
                            MessageToast.intance.showToast("Your " + (firstBag ? "First" : "Second") + " Bag inventory is Full !!", 2, .5f, .25f);
                        }
                    }
                });

                item.GetComponent<UIEventTrigger>().onRelease.Clear();
                // Same release flow as the inventory slots, except that the gate below checks
                // lastSelect.itemId for "Wine" instead of checking the type for "DeadFruit".
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, () =>
                {
                    print("ON release chest items");
                    if (isItemSelected)
                    {
                        print("HOVER ITEM " + (howerItem == null ? string.Empty : howerItem.getSaveString()));
                        print("LAST ITEM " + (lastSelect == null ? string.Empty : lastSelect.getSaveString()));

                        if (isRightClick && howerItem.Equals(lastSelect))
                        {
                            DataHUDItem selectedData = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                            noOfSelectedItem = noOfSelectedItem < selectedData.noOfItem ? noOfSelectedItem + 1 : noOfSelectedItem;
                            return;
                        }
                        else
                        {
                            //CHECKING swiping
                            if (howerItem != null && !howerItem.Equals(lastSelect) && lastSelect.itemId.Contains("Wine"))
                            {
                                // Only held items whose id contains "Wine" get this far; an
                                // inventory target must then lie in the bag matching the item's
                                // type.
                                bool firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                                int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                                int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;

                                print("Bag Limits ===>" + firstBagLimit + "secondBagLimit==>" + secondBagLimit);

                                int hoverItemIndex = inventoryItems.IndexOf(howerItem);
                                if (inventoryItems.Contains(howerItem))
                                {
                                    print("inside farming hoverItemIndex" + hoverItemIndex);
                                    print("===> (firstBag && hoverItemIndex < firstBagLimit) " + (firstBag && hoverItemIndex < firstBagLimit));
                                    print("===> (!firstBag && hoverItemIndex >= 14 && hoverItemIndex < secondBagLimit) " + (!firstBag && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit)));

                                    // Outside the matching bag's range, the stack goes back to its
                                    // source in the else branch.
                                    if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit)))
                                    {
                                        if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                        {
                                            howerItem.setSavaString(selectedItem);
                                            howerItem.NoOfItem = noOfSelectedItem;
                                            selectedItem = string.Empty;
                                        }
                                        else
                                        {
                                            string hoverData = howerItem.getSaveString();

                                            print(howerItem.itemType);
                                            // Merging needs the same type and id and a type
                                            // containing "DeadFruit"; any other pair of items
                                            // swaps.
                                            if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemType.Contains("DeadFruit") && howerItem.itemId.Equals(lastSelect.itemId))
                                            {
                                                if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
                                                {
                                                    howerItem.NoOfItem = howerItem.NoOfItem + noOfSelectedItem;
                                                    if (lastSelect.NoOfItem == 0)
                                                    {
                                                        lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                    }
                                                }
                                                else
                                                {
                                                    lastSelect.NoOfItem = lastSelect.NoOfItem + noOfSelectedItem;
                                                }
                                            }
                                            else
                                            {
                                                howerItem.setSavaString(selectedItem);
                                                selectedItem = string.Empty;
                                                lastSelect.setSavaString(hoverData);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The target is outside the allowed bag, so the source
                                        // gets its full stack back.
                                        lastSelect.setSavaString(selectedItem);
                                        selectedItem = string.Empty;
                                    }
                                }
                                else
                                {
                                    // A chest-to-chest drop follows the same empty-slot, merge and
                                    // swap rules without a range test.
                                    if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                    {
                                        howerItem.setSavaString(selectedItem);
                                        howerItem.NoOfItem = noOfSelectedItem;
                                        selectedItem = string.Empty;
                                    }
                                    else
                                    {
                                        string hoverData = howerItem.getSaveString();
                                        if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemType.Contains("DeadFruit") && howerItem.itemId.Equals(lastSelect.itemId))
                                        {
                                            if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
                                            {
                                                howerItem.NoOfItem = howerItem.NoOfItem + noOfSelectedItem;
                                                if (lastSelect.NoOfItem == 0)
                                                {
                                                    lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                }
                                            }
                                            else
                                            {
                                                lastSelect.NoOfItem = lastSelect.NoOfItem + noOfSelectedItem;
                                            }
                                        }
                                        else
                                        {
                                            howerItem.setSavaString(selectedItem);
                                            selectedItem = string.Empty;
                                            lastSelect.setSavaString(hoverData);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // No target, or not a wine item: the stack returns to its source.
                                lastSelect.setSavaString(selectedItem);
                                selectedItem = string.Empty;
                            }
                        }

                        // Flags are reset only when a hold was resolved, matching the inventory
                        // handler.
                        isRightClick = false;
                        isShiftClicked = false;
                    }

                    howerItem = null;
                    selectedItem = string.Empty;
                    pressedItem = null;
                });

                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                // Same hover behaviour as the inventory slots: the dialog, the right-button
                // pick-up and recording the drop target.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, () =>
                {
                    if (!item.isEmpty && !item.isTool)
                    {
                        BasicObject basic = Resources.Load<BasicObject>(item.itemType + "\\" + item.itemId);
                        if (basic != null)
                        {
                            resetHIDDetail(item.transform, basic.hudInformation, item);
                            item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0);
                        }

                        if (isRightClick && !isItemSelected)
                        {
                            lastSelect = item;
                            pressedItem = item;
                            selectedItem = item.getSaveString();
                        }
                    }

                    if (isRightClick)
                    {
                        howerItem = item;
                    }
                });

                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                // Hides the dialog and restores the sprite's normal scale.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, () =>
                {
                    HideHID();
                    item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
                });
            }
        }
    }

    /// <summary>
    /// Ferment state is pulled from wineDeviceInstance only when that device reports fermenting.
    /// Otherwise the panel's fields keep whatever closeChest left in them. The call is then refused
    /// while a fade is playing or the panel is already open. wineDeviceInstance must be assigned
    /// beforehand.
    /// </summary>
    public void openChest(string[] citem, System.Action<string[]> onend)
    {
        Debug.Log(wineDeviceInstance);
        // This copy runs before the isPlaying and isopen guard, so even a refused call updates the
        // panel's ferment fields.
        if (wineDeviceInstance.ferment)
        {
            ferment = wineDeviceInstance.ferment;
            fermentDone = wineDeviceInstance.fermentDone;
            fermentSuccess = wineDeviceInstance.fermentSuccess;
            fermentDate = wineDeviceInstance.fermentDate;
            fermentHour = wineDeviceInstance.fermentHour;
            fermentMinutes = wineDeviceInstance.fermentMinutes;
            fermentDays = wineDeviceInstance.fermentDays;
            fermentSeason = wineDeviceInstance.fermentSeason;
        }

        if (isPlaying || isopen)
        {
            return;
        }

        isopen = true;
        // Update does nothing while GameManager.isMenuOpen is false, so this line is what starts
        // the per-frame work.
        GameManager.isMenuOpen = isopen;
        GetComponent<TweenAlpha>().Toggle();
        isPlaying = true;
        // Stored until closeChest, where OnUnloadItem invokes it with the chest's save strings.
        onChestUIClose = onend;
        OnLoadItem(citem);
    }

    /// <summary>
    /// Ends the panel session: any held stack is put back, ferment state is written back to the
    /// device, and the inventory and chest strings are saved. No isPlaying check is made here, so a
    /// close can start during the opening fade.
    /// </summary>
    public void closeChest()
    {
        // A stack still dragged goes back to its slot before the slots are saved.
        if (isItemSelected)
        {
            lastSelect.setSavaString(selectedItem);
            selectedItem = string.Empty;
        }
        if (ferment)
        {
            // While a ferment runs, the device gets every field except fermentDone, which is
            // written as false.
            wineDeviceInstance.ferment = ferment;
            wineDeviceInstance.fermentDone = false;
            wineDeviceInstance.fermentSuccess = fermentSuccess;
            wineDeviceInstance.fermentDate = fermentDate;
            wineDeviceInstance.fermentHour = fermentHour;
            wineDeviceInstance.fermentMinutes = fermentMinutes;
            wineDeviceInstance.fermentDays = fermentDays;
            wineDeviceInstance.fermentSeason = fermentSeason;
        }
        else
        {
            // With no ferment running, the device's fields are zeroed, but fermentSeason keeps its
            // old value.
            wineDeviceInstance.ferment = false;
            wineDeviceInstance.fermentDone = false;
            wineDeviceInstance.fermentSuccess = false;
            wineDeviceInstance.fermentDate = 0;
            wineDeviceInstance.fermentHour = 0;
            wineDeviceInstance.fermentMinutes = 0;
            wineDeviceInstance.fermentDays = 0;
        }

        ferment = false;
        fermentSuccess = false;
        fermentDone = false;
        isopen = false;
        GameManager.isMenuOpen = isopen;
        // Invokes onChestUIClose, so this needs an earlier openChest to have stored a callback.
        OnUnloadItem();
        GetComponent<TweenAlpha>().Toggle();
        isPlaying = true;
    }

    /// <summary>
    /// True from the start of an open or close fade until popUpTween finishes.
    /// </summary>
    public bool isPlaying;
    /// <summary>
    /// While set, LateUpdate closes the panel on Escape.
    /// </summary>
    public bool isopen;
    /// <summary>
    /// Runs only while a menu is open. Each frame it does five things in order: turns a long press
    /// into a pick-up, updates or finishes the ferment, sets the start button and status text,
    /// moves the held sprite, and then samples the input flags for the next events.
    /// </summary>
    void Update()
    {
        if (!GameManager.isMenuOpen)
        {
            return;
        }

        // The pick-up needs all of these: the press outlasts longPress, nothing is already held,
        // the pressed slot is not empty, no drop target has been recorded, and the right button is
        // not down.
        if (Time.time - pressTime > longPress && !isItemSelected && pressedItem != null && !pressedItem.isEmpty && howerItem == null && !isRightClick)
        {
            lastSelect = pressedItem;
            selectedItem = pressedItem.getSaveString();
            pressedItem = null;
        }

        // During a ferment, the status text is shown and the start button hidden; once
        // checkFerment reports done, the wine is created.
        if (ferment)
        {
            fermentText.gameObject.SetActive(true);
            myStartButton.gameObject.SetActive(false);
            if (!checkFerment())
            {
                if (fermentSeason == DayCycle.intance.currentDateTime.currentSession)
                {
                    if (fermentDate != DayCycle.intance.currentDateTime.Date)
                    {
                        // On a different day in the due season, the text counts whole days only.
                        // Example: due day 12 and today 9 shows 3 Days.
                        fermentText.text = "Fermenting,\n Please Wait: " + Mathf.Abs(fermentDate - DayCycle.intance.currentDateTime.Date).ToString() + " Days.";
                    }
                    else if (fermentDate == DayCycle.intance.currentDateTime.Date)
                    {
                        if (fermentHour > DayCycle.intance.currentDateTime.Hour)
                        {
                            // On the due day, the text shows hours left while the due hour is
                            // ahead; "Hours" is used only when more than 1 remains.
                            fermentText.text = Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour) > 1 ? "Fermenting,\n Please Wait: " + Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hours." : "Fermenting,\n Please Wait: " + Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hour.";
                        }
                        else if (fermentHour == DayCycle.intance.currentDateTime.Hour)
                        {
                            if (fermentMinutes >= DayCycle.intance.currentDateTime.Minute)
                            {
                                // In the due hour, the text shows minutes left until the due
                                // minute.
                                fermentText.text = "Fermenting,\n Please Wait: " + Mathf.Abs(fermentMinutes - DayCycle.intance.currentDateTime.Minute).ToString() + " Minutes.";
                            }
                        }
                    }
                }
                else
                {
                    // The due date lies in the next season. Example: totalDay 28, due day 2 and
                    // today 27 gives 2 + 28 - 27 = 3 days left.
                    fermentText.text = "Fermenting,\n Please Wait: " + Mathf.Abs(fermentDate + DayCycle.intance.currentDateTime.season.totalDay - DayCycle.intance.currentDateTime.Date).ToString() + " Days.";
                }
            }
            else
            {
                // Completion converts the chest contents and clears ferment, so on the next frame
                // Update takes the else branch and shows the "Take Wine" text.
                createWine();
                fermentText.text = "Done Fermenting! \n Please Take.";
                fermentDone = true;
                ferment = false;
            }
        }
        else
        {
            // Wine in the chest hides the start button; otherwise the button is shown only if a
            // slot's type is exactly "DeadFruit".
            if (checkChestForWine())
            {
                myStartButton.gameObject.SetActive(false);
            }
            else
            {
                if (checkChestForFruit())
                {
                    myStartButton.SetActive(true);
                }
                else
                {
                    myStartButton.SetActive(false);
                }
            }
            // fermentDone stays set until closeChest clears it, so the take message remains until
            // the panel closes.
            if (fermentDone)
            {
                fermentText.text = "Done Fermenting! \n Please Take Wine.";
            }
            else
            {
                fermentText.text = "Please insert \n Dead Fruit.";
            }
            if (!checkChestForWine())
            {
                myStartButton.gameObject.SetActive(true);
            }
        }

        // While holding, the sprite sits 0.05 left of and 0.05 above the cursor in UI-camera
        // space. The label shows the held count. Returning here skips the flag sampling below, so
        // Ctrl, Shift and the right button keep their values from before the pick-up.
        if (isItemSelected)
        {
            selectedItemPosition = GameManager.uiCameraMousePosition;
            selectedItemPosition.x = selectedItemPosition.x - .05f;
            selectedItemPosition.y = selectedItemPosition.y + .05f;
            selectedItemSprite.transform.position = selectedItemPosition;
            int selectedItemCount = 0;
            if (lastSelect != null)
            {
                selectedItemCount = noOfSelectedItem;
                DataHUDItem selected = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                // Example: 10 picked up with right-click and Shift holds 5, so the source shows 5;
                // a right-click release over the source raises the held count to 6, and the source
                // then shows 4.
                lastSelect.NoOfItem = selected.noOfItem - selectedItemCount;
            }

            selectedItemSprite.GetComponentInChildren<UILabel>().text = string.Empty + (selectedItemCount);
            return;
        }
        else
        {
            // Any key or mouse button held without Ctrl hides the dialog; Ctrl keeps it visible.
            if (Input.anyKey)
            {
                if (!(Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
                {
                    HideHID();
                }
            }
        }

        // Read here and used by the slot handlers on later press, release and hover events.
        ctrlClicked = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        isRightClick = Input.GetMouseButton(1);
        isShiftClicked = Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift);
    }

    /// <summary>
    /// Uses GetKeyUp, so the panel closes when Escape is released, not when it is pressed.
    /// </summary>
    public void LateUpdate()
    {
        if (isopen)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                closeChest();
            }
        }
    }

    /// <summary>
    /// Fills the dialog from the item's HUDBasicInformation, falling back to the slot's id or type
    /// when the name or type is empty. The season markers appear only for type "Seeds". The label
    /// is then placed at the slot's position plus the scaled offset.
    /// </summary>
    public void resetHIDDetail(Transform pos, HUDBasicInformation obj, HUDItem temp)
    {
        HID_Detail.gameObject.SetActive(true);
        // A Health line is added only when Health is above 0. Example: detail "Sweet" with Health
        // 5 gives "Sweet\n\nHealth : 5\n".
        HID_Detail.text = obj.ItemDetail + "\n" + ((obj.Health > 0) ? "\nHealth : " + obj.Health : string.Empty) + "\n";

        HID_Title.text = (obj.ItemName.Equals(string.Empty)) ? temp.itemId : obj.ItemName;
        HID_Type.text = (obj.ItemType.Equals(string.Empty)) ? temp.itemType : obj.ItemType;


        // The same fallback rule as for HID_Type, so the "Seeds" test uses the displayed type.
        string type = (obj.ItemType.Equals(string.Empty)) ? temp.itemType : obj.ItemType;
        if (type.Equals("Seeds"))
        {
            //enable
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
            //dissable
            HID_SP.gameObject.SetActive(false);
            HID_SU.gameObject.SetActive(false);
            HID_FA.gameObject.SetActive(false);
            HID_SS.gameObject.SetActive(false);
        }

        HID_Detail.transform.position = pos.position + (HID_offSet * GameManager.AspectRatio);
    }

    /// <summary>
    /// Called on hover-out and from Update on key input; it hides only the detail label object.
    /// </summary>
    public void HideHID()
    {
        HID_Detail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies each main inventory string into the panel slot at the same index. Chest entries that
    /// are empty strings become the empty-slot JSON, which is the reverse of how OnUnloadItem saves
    /// empty slots. The bag backgrounds are then updated.
    /// </summary>
    public void OnLoadItem(string[] citem)
    {
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            inventoryItems[i].setSavaString(mainInventoryItems[i].getSaveString());
        }

        for (int i = 0; i < chestItem.Count; i++)
        {
            if (!citem[i].Equals(string.Empty))
            {
                chestItem[i].setSavaString(citem[i]);
            }
            else
            {
                chestItem[i].setSavaString(JsonUtility.ToJson(new HUDItem()));
            }
        }
        UpdateUnloackedBagsBG();
    }

    /// <summary>
    /// Copies panel inventory slots back into the main inventory by index, saves empty chest slots
    /// as string.Empty and others as their save string, then passes the chest array to the callback
    /// stored by openChest.
    /// </summary>
    public void OnUnloadItem()
    {
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            mainInventoryItems[i].setSavaString(inventoryItems[i].getSaveString());
        }

        string[] save = new string[chestItem.Count];
        for (int i = 0; i < chestItem.Count; i++)
        {
            save[i] = (chestItem[i].isEmpty) ? string.Empty : chestItem[i].getSaveString();
        }
        onChestUIClose.Invoke(save);
    }

    /// <summary>
    /// Tints slots 7 to 13 white when their index is below FirstBagSize and black otherwise; slots
    /// 21 to 27 are tested against the second bag's end. Example: with FirstBagSize 10, slots 7 to
    /// 9 are white and 10 to 13 black. inventoryItems needs at least 28 entries.
    /// </summary>
    void UpdateUnloackedBagsBG()
    {

        //inventory item
        for (int i = 7; i < 14; i++)
        {
            if (i < HUDBagPack.intance.FirstBagSize)
            {
                inventoryItems[i].GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                inventoryItems[i].GetComponent<UISprite>().color = Color.black;
            }
        }

        for (int i = 21; i < 28; i++)
        {
            if (i < (HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize))
            {
                inventoryItems[i].GetComponent<UISprite>().color = Color.white;
            }
            else
            {
                inventoryItems[i].GetComponent<UISprite>().color = Color.black;
            }
        }
    }


    private bool isShiftClicked = false;
    /// <summary>
    /// Set by openChest and called once by OnUnloadItem with the chest's save strings.
    /// </summary>
    private System.Action<string[]> onChestUIClose;
    private bool ctrlClicked = false;
    private bool isRightClick = false;

    /// <summary>
    /// The size of the held part; the selectedItem setter and right-click releases set it, and
    /// Update subtracts it from the source slot each frame.
    /// </summary>
    private int noOfSelectedItem;
    /// <summary>
    /// Set by Start on the first instance only.
    /// </summary>
    public static WineUI intance;

    /// <summary>
    /// Grid parents whose children Start reads as slots when the matching list is null.
    /// </summary>
    public GameObject Grid1Obj;
    public GameObject Grid2Obj;
    public GameObject chestObj;
    /// <summary>
    /// Set by startFermenting when any chest slot's type contains "DeadFruit", and copied to and
    /// from the device.
    /// </summary>
    public bool fermentSuccess;

    public UILabel fermentText;
    public Winedevice wineDevice;
    public GameObject myStartButton;
    public GameObject myTakeButton;
    /// <summary>
    /// True from startFermenting until createWine runs or the panel closes; it hides the start
    /// button and blocks Ctrl-click transfers from the inventory into the chest.
    /// </summary>
    public bool ferment;
    public bool fermentDone;
    public GameDateTime fermentTime;
    /// <summary>
    /// The due moment uses DayCycle terms: day of season, hour, minute and season index.
    /// startFermenting sets it and checkFerment compares against it.
    /// </summary>
    public int fermentDate;
    public int fermentHour;
    public int fermentMinutes;
    public int fermentSeason;
    /// <summary>
    /// startFermenting sets this to 4; closeChest zeroes it on the device when no ferment is
    /// running. checkFerment's cross-season cases test it for 0.
    /// </summary>
    public int fermentDays;

    /// <summary>
    /// createWine copies basicType, basicId and the SpriteRenderer sprite from these objects into
    /// converted chest slots.
    /// </summary>
    public Fruit spaceWine;
    public Fruit earthWine;
    public Winedevice wineDeviceInstance;
    /// <summary>
    /// fermentSuccess is set if any chest slot's type contains "DeadFruit". If no ferment is
    /// running and fruit is present, the due moment becomes the current time four days later.
    /// </summary>
    public void startFermenting()
    {
        fermentSuccess = false;
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemType.Contains("DeadFruit"))
            {
                fermentSuccess = true;
            }
        }
        if (ferment == false && fermentSuccess == true)
        {
            ferment = true;
            fermentDate = DayCycle.intance.currentDateTime.Date + 4;
            fermentDays = 4;
            fermentSeason = DayCycle.intance.currentDateTime.currentSession;
            // Past the season's end, the date wraps and the season index advances, going back to 0
            // after the last season. Example: with totalDay 28 and today 26, 30 becomes day 2 of
            // the next season; a due day of exactly 28 becomes 0.
            if (fermentDate >= DayCycle.intance.currentDateTime.season.totalDay)
            {
                fermentDate = fermentDate - DayCycle.intance.currentDateTime.season.totalDay;
                if (fermentSeason == Season.seasons.Length - 1)
                {
                    fermentSeason = 0;
                }
                else
                {
                    fermentSeason++;
                }
            }
            // The due hour and minute equal the current ones, so the ferment finishes at the same
            // time of day four days later.
            fermentHour = DayCycle.intance.currentDateTime.Hour;
            fermentMinutes = DayCycle.intance.currentDateTime.Minute;
        }
    }

    /// <summary>
    /// Reports true once the due season is current and the due date and time are reached. Any day
    /// after the due date also counts, as does a season past the due season.
    /// </summary>
    public bool checkFerment()
    {
        // Every branch below depends on whether today is in the due season.
        bool sameSeason = fermentSeason == DayCycle.intance.currentDateTime.currentSession;
        // Example: due on day 12 at 14:30. Day 12 or later at 14:35 returns true here, and day 12
        // at 15:00 matches the next branch.
        if (sameSeason && fermentDate <= DayCycle.intance.currentDateTime.Date && fermentHour == DayCycle.intance.currentDateTime.Hour && fermentMinutes <= DayCycle.intance.currentDateTime.Minute)
        {
            return true;
        }
        else if (sameSeason && fermentDate == DayCycle.intance.currentDateTime.Date && fermentHour < DayCycle.intance.currentDateTime.Hour)
        {
            return true;
        }
        else if (sameSeason && fermentDate < DayCycle.intance.currentDateTime.Date)
        {
            return true;
        }
        else if (!sameSeason && fermentDays == 0 && fermentHour == DayCycle.intance.currentDateTime.Hour && fermentMinutes <= DayCycle.intance.currentDateTime.Minute)
        {
            // Outside the due season and with fermentDays at 0, the ferment is done once the due
            // hour is reached and its minute has passed.
            return true;
        }
        else
        {
            // A season past the due season (neither it nor the one before) is done too.
            return !sameSeason && (fermentDays == 0 && fermentHour < DayCycle.intance.currentDateTime.Hour || (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != fermentSeason);
        }
    }

    /// <summary>
    /// Each chest slot whose id contains one of the listed space ids becomes spaceWine, and each
    /// whose id exactly equals one of the earth ids becomes earthWine. Only type, id and the icon
    /// change, so the count stays the same. The icon is the UI2DSprite on child index 2 of the
    /// slot.
    /// </summary>
    public void createWine()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId.Contains("SpacebeetrootDead") || chestItem[i].itemId.Contains("SpacecoralDead") || chestItem[i].itemId.Contains("BlueherbDead") || chestItem[i].itemId.Contains("TaintedberriesDead") || chestItem[i].itemId.Contains("TubefruitDead") || chestItem[i].itemId.Contains("PurpleislandDead") || chestItem[i].itemId.Contains("CosmiclimabeanDead") || chestItem[i].itemId.Contains("SpacecoralDead"))
            {
                chestItem[i].itemType = spaceWine.basicType;
                chestItem[i].itemId = spaceWine.basicId;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = spaceWine.GetComponent<SpriteRenderer>().sprite;
            }
            if (chestItem[i].itemId.Equals("BlueberryDead") || chestItem[i].itemId.Equals("CoffeeDead") || chestItem[i].itemId.Equals("GrapeDead") || chestItem[i].itemId.Equals("StrawberryDead") || chestItem[i].itemId.Equals("SunflowerDead") || chestItem[i].itemId.Equals("TomatoDead"))
            {
                chestItem[i].itemType = earthWine.basicType;
                chestItem[i].itemId = earthWine.basicId;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = earthWine.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }

    /// <summary>
    /// Matches ids exactly, so only slots whose itemId equals one of these two strings count.
    /// </summary>
    public bool checkChestForWine()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId == "Space Wine" || chestItem[i].itemId == "Earth Wine")
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An exact match on "DeadFruit", whereas startFermenting accepts any type containing it, so
    /// these two tests can give different answers for the same chest.
    /// </summary>
    public bool checkChestForFruit()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemType == "DeadFruit")
            {
                return true;
            }
        }
        return false;
    }
}
