/*
 * Runs a panel that shows a working copy of the inventory beside a chest's slots, lets the player
 * move stacks between them with the mouse, and turns ore left in the chest into bars once an
 * in-game finish time passes. openChest copies the timer fields from frogInstance and loads the
 * main inventory and the chest strings into the panel slots. closeChest writes the slots and timer
 * back and passes the chest strings to the callback given at open. Start wires press, release,
 * hover and drag-over handlers on every slot; Update turns a held press into a carry (a JSON
 * string in selectedItem, with lastSelect as its source), and the release handler places, merges,
 * swaps or returns it. Update also samples modifier keys, counts down to the time set by
 * startFermenting, and calls createWine once checkFerment reports the time reached.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;
public class FrogUI : MonoBehaviour
{
	/// <summary>
	/// Start sets this only while it is still null, so the first FrogUI to start keeps it.
	/// </summary>
	public static FrogUI intance = null;
	public UITweener popUpTween;
	/// <summary>
	/// Shown while a stack is carried and hidden when the carry ends, always together with
	/// selectedItemSprite, by the selectedItem setter.
	/// </summary>
	public GameObject colliderMask;
	public UI2DSprite selectedItemSprite;

	/// <summary>
	/// True while a stack is carried, read from _selectedItem. The setter only shows or hides the
	/// mask and cursor sprite and leaves _selectedItem unchanged, so assigning it neither starts
	/// nor ends a carry.
	/// </summary>
	public bool isItemSelected
	{
		get
		{
            if (_selectedItem.Equals(string.Empty))
            {
                return false;
            }
            else
            {
                return true;
            }
		}
        set
        {
            colliderMask.SetActive(value);
            selectedItemSprite.gameObject.SetActive(value);
        }
	}

    /// <summary>
    /// The carried stack as the JSON save string of its source slot, holding the source's full
    /// count at pick-up time, or string.Empty when nothing is carried.
    /// </summary>
    string _selectedItem;
    /// <summary>
    /// Every carry starts and ends by assigning this property. Callers must set lastSelect first,
    /// because the setter reads lastSelect.NoOfItem to size the carry.
    /// </summary>
    string selectedItem
    {
        get
        {
            return _selectedItem;
        }
        set
        {
            if(value.Equals(string.Empty) || value == null)
            {
                // Clearing also zeroes noOfSelectedItem and hides the cursor, so nothing of the
                // old carry shows on the next frame.
                _selectedItem = string.Empty;
                colliderMask.SetActive(false);
                selectedItemSprite.gameObject.SetActive(false);
                noOfSelectedItem = 0;
                return;
            }
            else
            {
                _selectedItem = value;
                // A prefab with a SpriteRenderer among its children must exist at Resources path
                // itemType\itemId, both parsed from the JSON; its sprite becomes the cursor image.
                GameObject obj = Resources.Load<GameObject>(JsonUtility.FromJson<DataHUDItem>(value).itemType + "\\" + JsonUtility.FromJson<DataHUDItem>(value).itemId);
                selectedItemSprite.sprite2D = obj.GetComponentInChildren<SpriteRenderer>().sprite;
                colliderMask.SetActive(true);
                selectedItemSprite.gameObject.SetActive(true);
                // Carry size: right button with Shift takes half the source stack rounded down (7
                // gives 3), right button alone takes 1, anything else takes the whole stack. The
                // flags are the ones Update last sampled before the carry began.
                noOfSelectedItem = isRightClick && isShiftClicked ? lastSelect.NoOfItem/2 : isRightClick ? 1 : lastSelect.NoOfItem;
            }
        }
    }

    /// <summary>
    /// Stored by openChest and invoked by OnUnloadItem with one save string per chest slot, so
    /// openChest must run before closeChest.
    /// </summary>
    System.Action<string[]> onChestUIClose;

    /// <summary>
    /// Set by openChest and closeChest when the fade starts and cleared by popUpTween's onFinished
    /// handler.
    /// </summary>
    public bool isPlaying = false;
    /// <summary>
    /// True between openChest and closeChest. It is mirrored into GameManager.isMenuOpen, which
    /// gates Update, and LateUpdate reads it before checking for Escape.
    /// </summary>
    public bool isopen = false;

    public void Start()
    {
        if (intance == null)
        {
            intance = this;
        }
        // A string field starts as null, and the isItemSelected getter calls Equals on it, so this
        // must be set before any handler or Update reads it.
        _selectedItem = string.Empty;
        // openChest returns early while isPlaying is set, so a new open waits until this handler
        // has run after the previous fade.
        EventDelegate.Add(popUpTween.onFinished, delegate ()
        {
            isPlaying = false;
        });



        // Inventory slots: each non-tool slot with a UIEventTrigger gets its handlers replaced.
        // Tool slots keep their existing handlers and take no part in moving stacks.
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            // Each pass declares a new local, so every delegate below captures its own slot and
            // not the last one in the loop.
            HUDItem item = inventoryItems[i];
            if(!item.isTool && (item.GetComponent<UIEventTrigger>() != null))
            {
                // Every list is cleared before handlers are added, so only the handlers added here
                // fire. Drag start, drag, drag end, drag out and double click are left with none.
                item.GetComponent<UIEventTrigger>().onDragStart.Clear();
                item.GetComponent<UIEventTrigger>().onDrag.Clear();
                item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
                item.GetComponent<UIEventTrigger>().onDragOut.Clear();
                item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();

                item.GetComponent<UIEventTrigger>().onDragOver.Clear();
                // Dragging across a slot makes it the drop target for the next release.
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, delegate () {
                    howerItem = item;
                });
                item.GetComponent<UIEventTrigger>().onPress.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, delegate ()
                {
                    // Records the press so Update can start a carry once more than longPress
                    // seconds pass, unless a release clears pressedItem first.
                    pressTime = Time.time;
                    pressedItem = item;


                    // Ctrl-press moves the whole stack into the chest instead, filling one slot
                    // per pass until the units run out or no slot is left.
                    if (ctrlClicked && (item.NoOfItem > 0))
                    {
                        bool added = false;
                        int quentity = item.NoOfItem;
                        while (quentity > 0)
                        {

                            // Because && binds tighter than ||, this matches (same type, same id
                            // and below BAG_MAX_LIMIT) or any empty slot. Find returns the first
                            // match in list order, so an empty slot listed before a partial stack
                            // of the same item is filled first.
                            HUDItem chestItem = this.chestItem.Find(obj => obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || obj.isEmpty);
                            if (chestItem == null)
                                break;
                            // Moves only what fits: with a limit of 20, a slot holding 15 and 12
                            // units to move takes 5, and 7 remain for the next pass.
                            int amountToBeAdded = chestItem.NoOfItem + quentity > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - chestItem.NoOfItem : quentity;
                            if (chestItem.isEmpty)
                            {
                                // An empty slot takes a copy of the source's data and then gets
                                // its own count.
                                chestItem.setSavaString(item.getSaveString());
                                chestItem.NoOfItem = amountToBeAdded;
                            }
                            else
                            {
                                chestItem.NoOfItem += amountToBeAdded;
                            }
                            quentity -= amountToBeAdded;
                            added = true;
                        }
                        // The source keeps the units that found no slot. The toast shows only when
                        // nothing could be placed.
                        if (added)
                        {
                            item.NoOfItem = quentity;
                        }
                        else
                        {
                            MessageToast.intance.showToast("All chest bag  is Full !!", 2);
                        }
                    }
                });
                item.GetComponent<UIEventTrigger>().onRelease.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, delegate ()
                {
                    // A release with nothing carried skips to the reset at the end of this
                    // handler.
                    if (isItemSelected)
                    {
                        // A right-button release over the carry's own source adds one unit, up to
                        // the count saved at pick-up. It returns before the final reset, so the
                        // carry continues, and Update then lowers the source's shown count by one.
                        if (isRightClick && howerItem.Equals(lastSelect))
                        {
                            DataHUDItem saveToItem = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                            noOfSelectedItem = (noOfSelectedItem < saveToItem.noOfItem) ? noOfSelectedItem + 1 : noOfSelectedItem;
                            return;
                        }

                        print("ON release inventory items");
                        print(lastSelect.itemId.Contains("ore"));

                        print(howerItem != null && !howerItem.Equals(lastSelect) && lastSelect.itemId.Contains("ore"));

                        // Only ids containing "ore" can leave an inventory slot. Anything else, a
                        // release with no target, or a release over the source is written back to
                        // lastSelect in the final else.
                        if (howerItem != null && !howerItem.Equals(lastSelect) && lastSelect.itemId.Contains("ore"))
                        {
                            // Types listed in HUDItem.firstBagTypes may land only at indices below
                            // FirstBagSize; every other type only from SECOND_BAG_START up to
                            // SECOND_BAG_START plus SecondBagSize. With FirstBagSize 10, a
                            // first-bag type dropped at index 12 goes back to its source.
                            bool firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                            int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                            int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;

                            int hoverItemIndex = inventoryItems.IndexOf(howerItem);
                            // The range test applies only when the target is an inventory slot. A
                            // chest target goes to the else branch, which has no range test.
                            if (inventoryItems.Contains(howerItem))
                            {
                                if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (hoverItemIndex < secondBagLimit)))
                                {


                                    firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                                    int hoverIndex = inventoryItems.IndexOf(howerItem);

                                    if ((firstBag && hoverIndex < firstBagLimit) || (!firstBag && hoverIndex >= HUDBagPack.SECOND_BAG_START && (hoverIndex < secondBagLimit)))
                                    {
                                        // A right-button or Shift carry dropped on an empty slot
                                        // places only the carried count. The source already shows
                                        // the rest, because Update holds it at the saved count
                                        // minus the carried count.
                                        if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                        {
                                            howerItem.setSavaString(selectedItem);
                                            howerItem.NoOfItem = noOfSelectedItem;
                                            selectedItem = string.Empty;
                                        }
                                        else
                                        {
                                            string hoverData = howerItem.getSaveString();
                                            // Same type and id: the units merge when the sum stays
                                            // strictly below BAG_MAX_LIMIT; otherwise they are
                                            // added back to the source. A source left at 0 after a
                                            // full carry is reset to a blank HUDItem's JSON.
                                            if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemId.Contains("ore") && howerItem.itemId.Equals(lastSelect.itemId))
                                            {
                                                Debug.Log("inside of chest");
                                                // Example: a target holding 5 plus 3 carried gives
                                                // 8, which merges when the limit is above 8. A sum
                                                // exactly at the limit is refused and the 3 go back.
                                                if ((howerItem.NoOfItem + noOfSelectedItem) < HUDBagPack.BAG_MAX_LIMIT)
                                                {
                                                    howerItem.NoOfItem += noOfSelectedItem;
                                                    if (lastSelect.NoOfItem == 0)
                                                    {
                                                        lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                    }
                                                }
                                                else
                                                {
                                                    lastSelect.NoOfItem += noOfSelectedItem;
                                                }
                                            }
                                            else
                                            {
                                                // A different item, or an empty target with no
                                                // modifier held: the slots trade save strings, so
                                                // the source receives what the target held.
                                                howerItem.setSavaString(selectedItem);
                                                selectedItem = string.Empty;
                                                lastSelect.setSavaString(hoverData);
                                            }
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
                                    lastSelect.setSavaString(selectedItem);
                                    selectedItem = string.Empty;
                                }
                            }
                            else
                            {
                                // Chest target: place, merge or swap as in the branch above,
                                // without the bag range test.
                                if (howerItem.isEmpty && (isRightClick || isShiftClicked))
                                {
                                    howerItem.setSavaString(selectedItem);
                                    howerItem.NoOfItem = noOfSelectedItem;
                                    selectedItem = string.Empty;
                                }
                                else
                                {
                                    string hoverData = howerItem.getSaveString();
                                    if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemId.Contains("ore") && howerItem.itemId.Equals(lastSelect.itemId))
                                    {
                                        if ((howerItem.NoOfItem + noOfSelectedItem) < HUDBagPack.BAG_MAX_LIMIT)
                                        {
                                            howerItem.NoOfItem += noOfSelectedItem;
                                            if (lastSelect.NoOfItem == 0)
                                            {
                                                lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                            }
                                        }
                                        else
                                        {
                                            lastSelect.NoOfItem += noOfSelectedItem;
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
                            // The carried string, still holding the count saved at pick-up, is
                            // written back to the source, which restores its full stack.
                            lastSelect.setSavaString(selectedItem);
                            selectedItem = string.Empty;
                        }
                        // The flags are cleared here because Update stops sampling keys for as
                        // long as a carry lasts.
                        isRightClick = false;
                        isShiftClicked = false;
                    }
                    // Runs on every release, with or without a carry. Clearing pressedItem keeps a
                    // quick click that Update never picked up from becoming a carry later;
                    // clearing selectedItem hides the cursor and zeroes the count.
                    howerItem = null;
                    selectedItem = string.Empty;
                    pressedItem = null;
                });
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, delegate ()
                {
                    // Empty and tool slots show no details and cannot be picked up by hovering.
                    if (!item.isEmpty && !item.isTool)
                    {
                        // Details come from a BasicObject at Resources path itemType\itemId. When
                        // none is found, the slot is neither enlarged nor described, but a
                        // right-button pick-up below still happens.
                        BasicObject basic = Resources.Load<BasicObject>(item.itemType + "\\" + item.itemId);
                        if (basic != null)
                        {
                            item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0);
                            resetHIDDetail(item.transform, basic.hudInformation, item);
                        }
                        // Holding the right button while moving over a filled slot picks from it
                        // without a press. lastSelect is set before selectedItem because the
                        // setter reads its count.
                        if (isRightClick && !isItemSelected)
                        {
                            lastSelect = item;
                            pressedItem = item;
                            selectedItem = item.getSaveString();
                        }
                    }
                    // While the right button is held, each slot passed over, including empty ones,
                    // becomes the drop target.
                    if (isRightClick)
                    {
                        howerItem = item;
                    }
                });
                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, delegate ()
                {
                    // Undoes the enlargement from hover-over and hides the detail label.
                    item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
                    HideHID();
                });
            }
        }
        // Chest slots get the same handlers, except that Ctrl-press moves units to the inventory
        // and only ids containing "bar" may leave by a drag.
        for (int i = 0; i < chestItem.Count; i++)
        {
            HUDItem item = chestItem[i];
            // The item test also skips entries that are unassigned or destroyed, which Unity's
            // object check treats as false.
            if (item && !item.isTool && (item.GetComponent<UIEventTrigger>() != null))
            {
                item.GetComponent<UIEventTrigger>().onDragStart.Clear();
                item.GetComponent<UIEventTrigger>().onDrag.Clear();
                item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
                item.GetComponent<UIEventTrigger>().onDragOut.Clear();
                item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                item.GetComponent<UIEventTrigger>().onHoverOut.Clear();

                item.GetComponent<UIEventTrigger>().onDragOver.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, delegate () {
                    print(item.name);
                    howerItem = item;
                });
                item.GetComponent<UIEventTrigger>().onPress.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, delegate ()
                {
                    pressTime = Time.time;
                    pressedItem = item;
                    print("=== ON PRESS" + ctrlClicked);
                    // Ctrl-press does nothing while ferment is set, so the chest contents stay in
                    // place until the timer ends.
                    if (ctrlClicked && (item.NoOfItem > 0) && !ferment)
                    {
                        bool added = false;

                        // The destination bag follows the chest item's type, using the same
                        // first/second bag split as drops.
                        bool firstBag = HUDItem.firstBagTypes.Contains(item.itemType);
                        int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                        int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
                        int quentity = item.NoOfItem;
                        while (quentity > 0)
                        {
                            HUDItem inventoryItem = null;
                            if (firstBag)
                            {
                                // Matches a same-id stack below BAG_MAX_LIMIT anywhere in the
                                // list, or an empty slot below FirstBagSize. Operator precedence
                                // puts the index test only on the empty-slot part.
                                inventoryItem = this.inventoryItems.Find(obj => obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && this.inventoryItems.IndexOf(obj) < firstBagLimit));
                            }
                            else
                            {
                                // As above, but an empty slot must lie from SECOND_BAG_START up to
                                // secondBagLimit.
                                inventoryItem = this.inventoryItems.Find(obj => obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && (obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && (this.inventoryItems.IndexOf(obj) >= HUDBagPack.SECOND_BAG_START && this.inventoryItems.IndexOf(obj) < secondBagLimit)));
                            }
                            if (inventoryItem == null)
                                break;
                            int amountToBeAdded = inventoryItem.NoOfItem + quentity > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - inventoryItem.NoOfItem : quentity;
                            if (inventoryItem.isEmpty)
                            {
                                inventoryItem.setSavaString(item.getSaveString());
                                inventoryItem.NoOfItem = amountToBeAdded;
                            }
                            else
                            {
                                inventoryItem.NoOfItem += amountToBeAdded;
                            }
                            quentity -= amountToBeAdded;
                            added = true;
                        }
                        // Units that found no slot stay in the chest slot. The toast names the bag
                        // only when not one unit fit.
                        if (added)
                        {
                            item.NoOfItem = quentity;
                        }
                        else
                        {
                            MessageToast.intance.showToast("Your "+ (firstBag?"First":"Second")+" Bag inventory is Full !!", 2f);
                        }
                    }
                });
                item.GetComponent<UIEventTrigger>().onRelease.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, delegate ()
                {
                    print("ON release chest items");
                    if (isItemSelected)
                    {
                        print("HOVER ITEM " + (howerItem == null ? string.Empty : howerItem.getSaveString()));
                        print("LAST ITEM " + (lastSelect == null ? string.Empty : lastSelect.getSaveString()));
                        if (isRightClick && howerItem.Equals(lastSelect))
                        {
                            DataHUDItem saveToItem = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                            noOfSelectedItem = (noOfSelectedItem < saveToItem.noOfItem) ? noOfSelectedItem + 1 : noOfSelectedItem;
                            return;
                        }

                        Debug.Log(lastSelect.itemId);

                        // Only ids containing "bar" can leave a chest slot by a drag, so anything
                        // else, ore included, goes back to its source.
                        if (howerItem != null && !howerItem.Equals(lastSelect) && lastSelect.itemId.Contains("bar"))
                        {
                            bool firstBag = HUDItem.firstBagTypes.Contains(lastSelect.itemType);
                            int firstBagLimit = HUDBagPack.intance.FirstBagSize;
                            int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;

                            print("Bag Limits ===>" + firstBagLimit + "secondBagLimit==>" + secondBagLimit);
                            int hoverItemIndex = inventoryItems.IndexOf(howerItem);
                            if (inventoryItems.Contains(howerItem))
                            {
                                print("inside farming hoverItemIndex" + hoverItemIndex);

                                print("===> (firstBag && hoverItemIndex < firstBagLimit) " + (firstBag && hoverItemIndex < firstBagLimit));
                                print("===> (!firstBag && hoverItemIndex >= 14 && hoverItemIndex < secondBagLimit) " + (!firstBag && hoverItemIndex >= HUDBagPack.SECOND_BAG_START && (hoverItemIndex < secondBagLimit)));
                                // Same bag range test as for drops from the inventory. A chest
                                // target goes to the else branch and skips it.
                                if ((firstBag && hoverItemIndex < firstBagLimit) || ((!firstBag && hoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (hoverItemIndex < secondBagLimit)))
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
                                        if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemId.Contains("bar") && howerItem.itemId.Equals(lastSelect.itemId))
                                        {
                                            if ((howerItem.NoOfItem + noOfSelectedItem) < HUDBagPack.BAG_MAX_LIMIT)
                                            {
                                                howerItem.NoOfItem += noOfSelectedItem;
                                                if (lastSelect.NoOfItem == 0)
                                                {
                                                    lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                                }
                                            }
                                            else
                                            {
                                                lastSelect.NoOfItem += noOfSelectedItem;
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
                                    lastSelect.setSavaString(selectedItem);
                                    selectedItem = string.Empty;
                                }
                            }
                            else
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
                                    if (howerItem.itemType.Equals(lastSelect.itemType) && lastSelect.itemId.Contains("bar") && howerItem.itemId.Equals(lastSelect.itemId))
                                    {
                                        if ((howerItem.NoOfItem + noOfSelectedItem) < HUDBagPack.BAG_MAX_LIMIT)
                                        {
                                            howerItem.NoOfItem += noOfSelectedItem;
                                            if (lastSelect.NoOfItem == 0)
                                            {
                                                lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
                                            }
                                        }
                                        else
                                        {
                                            lastSelect.NoOfItem += noOfSelectedItem;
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
                            lastSelect.setSavaString(selectedItem);
                            selectedItem = string.Empty;
                        }
                        isRightClick = false;
                        isShiftClicked = false;
                    }
                    howerItem = null;
                    selectedItem = string.Empty;
                    pressedItem = null;
                });
                item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, delegate ()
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
                EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, delegate ()
                {
                    HideHID();
                    item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
                });
            }
        }
	}

    /// <summary>
    /// The game's own inventory slots. OnLoadItem copies them into inventoryItems by index and
    /// OnUnloadItem copies them back, so the two lists must line up index for index.
    /// </summary>
    public List<HUDItem> mainInventoryItems;
    /// <summary>
    /// Working copies edited while the panel is open. Index ranges split them into two bags, and
    /// UpdateUnloackedBagsBG reads up to index 27, so the list needs at least 28 entries.
    /// </summary>
    public List<HUDItem> inventoryItems;
    /// <summary>
    /// Chest slots, filled from the strings given to openChest and handed back through
    /// onChestUIClose.
    /// </summary>
    public List<HUDItem> chestItem;


    /// <summary>
    /// The detail label is shown on hover by resetHIDDetail and hidden by HideHID. The four
    /// UISprites are coloured markers shown only for the Seeds type.
    /// </summary>
    [Header("Hower Informaition Dialog")]
    public UILabel HID_Title;
    public UILabel HID_Type;
    public UILabel HID_Detail;
    public UISprite HID_SP, HID_SU, HID_FA, HID_SS;
    public Color HID_ActiveColor, HID_DeactiveColor;
    public Vector3 HID_offSet;

    /// <summary>
    /// Seconds a press must last before Update turns it into a carry.
    /// </summary>
    float longPress = 0.01f;
    float pressTime;

    /// <summary>
    /// Source of the current carry. Update rewrites its count every frame while a carry lasts, and
    /// the carried data returns to it when a drop is refused.
    /// </summary>
    HUDItem lastSelect;
    /// <summary>
    /// The slot pressed and not yet released. Update turns it into a carry, and release clears it.
    /// </summary>
    HUDItem pressedItem;

    /// <summary>
    /// Drop target, set by drag-over or by right-button hover and cleared on each release.
    /// </summary>
    HUDItem howerItem;

    Vector2 selectedItemPosition;
    /// <summary>
    /// Modifier state, sampled at the end of Update only on frames when nothing is carried.
    /// </summary>
    bool ctrlClicked;
    bool isRightClick;
    bool isShiftClicked;
    /// <summary>
    /// Units carried: sized by the selectedItem setter, raised by a right-button re-release on the
    /// source, and zeroed when the carry ends.
    /// </summary>
    int noOfSelectedItem;

    /// <summary>
    /// Keeps the timer fields between sessions: openChest reads from it and closeChest writes to
    /// it.
    /// </summary>
    public Frog frogInstance;
    public GameObject Grid1Obj, Grid2Obj;
    public UILabel fermentText;
    public GameDateTime fermentTime;

    /// <summary>
    /// True from startFermenting until Update sees checkFerment report the finish time reached.
    /// </summary>
    public bool ferment;
    /// <summary>
    /// Set when the chest ore has been converted. While no timer runs, it selects the completion
    /// text.
    /// </summary>
    public bool fermentDone;
    /// <summary>
    /// Set by startFermenting when any chest slot's id contains one of the four ore names.
    /// </summary>
    public bool fermentSuccess;
    /// <summary>
    /// Finish time as the date within a season, then hour, minutes and season index, all set by
    /// startFermenting. fermentDays counts the midnights crossed and chooses between the day and
    /// hour countdowns.
    /// </summary>
    public int fermentDate;
    public int fermentHour;
    public int fermentMinutes;
    public int fermentSeason;
    public int fermentDays;
    public GameObject chestObj;

    public Brassbar brassBarPrefab;
    public Goldbar goldBarPrefab;
    public Sliverbar sliverBarPrefab;
    public Zincbar zincBarPrefab;
    public GameObject myStartButton;

    /// <summary>
    /// The timer fields are copied before the open guard, so even a refused call overwrites them.
    /// When frogInstance has no running timer, the panel keeps the values that closeChest last
    /// reset.
    /// </summary>
    public void openChest(string[] citem, System.Action<string[]> onend)
    {
        if (frogInstance.ferment)
        {
            ferment = frogInstance.ferment;
            fermentDone = frogInstance.fermentDone;
            fermentSuccess = frogInstance.fermentSuccess;
            fermentDate = frogInstance.fermentDate;
            fermentHour = frogInstance.fermentHour;
            fermentMinutes = frogInstance.fermentMinutes;
            fermentDays = frogInstance.fermentDays;
            fermentSeason = frogInstance.fermentSeason;
        }

        // Ignored while a fade is running or the panel is already open.
        if (isPlaying || isopen)
            return;
        isopen = true;
        // Update does nothing while this flag is false.
        GameManager.isMenuOpen = isopen;
        GetComponent<TweenAlpha>().Toggle();
        isPlaying = true;

        onChestUIClose = onend;

        // citem needs at least one entry per chest slot.
        OnLoadItem(citem);
    }

    public void closeChest()
    {
        // A stack still dragged goes back to its slot before the slots are saved.
        if (isItemSelected)
        {
            lastSelect.setSavaString(selectedItem);
            selectedItem = string.Empty;
        }
        // A running timer goes back to frogInstance. Otherwise the frog's timer fields are zeroed,
        // except fermentSeason, which keeps its value. fermentDone is written as false in both
        // cases.
        if (ferment)
        {
            frogInstance.ferment = ferment;
            frogInstance.fermentDone = false;

            frogInstance.fermentSuccess = fermentSuccess;
            frogInstance.fermentDate = fermentDate;
            frogInstance.fermentHour = fermentHour;
            frogInstance.fermentMinutes = fermentMinutes;
            frogInstance.fermentDays = fermentDays;
            frogInstance.fermentSeason = fermentSeason;
        }
        else
        {
            frogInstance.ferment = false;
            frogInstance.fermentDone = false;

            frogInstance.fermentSuccess = false;
            frogInstance.fermentDate = 0;
            frogInstance.fermentHour = 0;
            frogInstance.fermentMinutes = 0;
            frogInstance.fermentDays = 0;

        }

        // The panel's own flags are cleared, so the next open starts from frogInstance's state.
        ferment = false;
        fermentSuccess = false;
        fermentDone = false;

        isopen = false;
        GameManager.isMenuOpen = isopen;
        // Saves the slots and fires the open callback before the fade starts.
        OnUnloadItem();
        GetComponent<TweenAlpha>().Toggle();
        // A reopen must wait until popUpTween's onFinished clears this again.
        isPlaying = true;
    }

	void Update()
    {
        // While no menu is open, nothing below runs, including the key sampling.
        if (GameManager.isMenuOpen == false)
            return;

        // A carry starts when all hold: more than longPress seconds since the press, nothing
        // already carried, a filled pressed slot, no drop target yet, and the right button up.
        if (((Time.time - pressTime) > longPress) && !isItemSelected && pressedItem != null && !pressedItem.isEmpty && howerItem == null && !isRightClick)
        {
            lastSelect = pressedItem;
            selectedItem = pressedItem.getSaveString();
            pressedItem = null;
        }

        if (ferment)
        {
            fermentText.gameObject.SetActive(true);
            myStartButton.gameObject.SetActive(false);
            // Countdown while unfinished. Cases not handled below, such as the same season with
            // fermentDays 0 and a finish hour already past, leave the previous text unchanged.
            if (!checkFerment())
            {
                if (fermentSeason == DayCycle.intance.currentDateTime.currentSession)
                {
                    if (fermentDays > 0)
                    {
                        // Days left are the gap between finish date and today: a finish on date 12
                        // seen on date 9 shows 3 Days.
                        fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(fermentDate - DayCycle.intance.currentDateTime.Date).ToString() + " Days.";
                    }
                    else if (fermentDays == 0)
                    {
                        // A later finish hour today shows hours: finish 15 at hour 13 gives "2
                        // Hours.", and finish 14 at hour 13 gives "1 Hour."
                        if (fermentHour > DayCycle.intance.currentDateTime.Hour)
                        {
                            if (Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour) > 1)
                            {
                                fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hours.";
                            }
                            else
                            {
                                fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hour.";
                            }
                        }
                        else if (fermentHour == DayCycle.intance.currentDateTime.Hour && fermentMinutes >= DayCycle.intance.currentDateTime.Minute)
                        {
                            // Same hour with minutes still ahead: a finish at 14:40 seen at 14:25
                            // shows 15 Minutes.
                            fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(fermentMinutes - DayCycle.intance.currentDateTime.Minute).ToString() + " Minutes.";
                        }
                    }
                }
                else
                {
                    // Across a season change, the remaining days are shown as finish date + season
                    // length - today.
                    fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs((fermentDate + DayCycle.intance.currentDateTime.season.totalDay) - DayCycle.intance.currentDateTime.Date).ToString() + " Days.";
                }
            }
            else
            {
                // The chest ore is converted once, and clearing ferment stops further checks on
                // later frames.
                createWine();
                fermentText.text = "Digestion Complete! \n Please Take.";
                fermentDone = true;
                ferment = false;
                fermentSuccess = false;
            }
        }
        else
        {
            // The start button appears only when the chest holds ore and no bars, both judged by
            // exact id matches.
            if (!checkChestForBar())
            {
                if (checkChestForOre())
                {
                    myStartButton.SetActive(true);
                }
                else
                {
                    myStartButton.SetActive(false);
                }
            }
            else
            {
                myStartButton.SetActive(false);
            }
            // While no timer runs, fermentDone chooses between the completion prompt and the
            // insert prompt.
            if (fermentDone)
            {

                fermentText.text = "Digestion Complete! \n Please Take Bars.";
            }
            else
            {
                fermentText.text = "Please Insert \n Brass, Gold, Silver or Zinc Ore.";
            }
        }

        if (isItemSelected)
        {
            // The cursor sprite follows the UI camera mouse position, moved 0.05 left and 0.05 up.
            selectedItemPosition = GameManager.uiCameraMousePosition;
            selectedItemPosition.x -= 0.05f;
            selectedItemPosition.y += 0.05f;
            selectedItemSprite.transform.position = selectedItemPosition;


            // Each frame the source shows the count saved at pick-up minus the carried count, so
            // 10 saved with 4 carried shows 6. This is what makes a partial carry look split.
            int noOfItem = 0;
            if (lastSelect != null)
            {
                noOfItem = noOfSelectedItem;
                DataHUDItem saveToItem = JsonUtility.FromJson<DataHUDItem>(selectedItem);
                lastSelect.NoOfItem = saveToItem.noOfItem - noOfItem;
            }
            selectedItemSprite.GetComponentInChildren<UILabel>().text = string.Empty + noOfItem;
            // Returning here skips the key sampling below, so the modifier flags keep their
            // pick-up values for the whole carry.
            return;
        }
        else
        {

            // Any held key other than Ctrl hides the hover details; with Ctrl held they stay
            // visible.
            if (Input.anyKey)
            {
                if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
                {
                }
                else
                {
                    HideHID();
                }
            }
        }


        ctrlClicked = (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
        isRightClick = Input.GetMouseButton(1);
        isShiftClicked = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }

    /// <summary>
    /// Escape closes the panel only while it is open, and this check runs after the frame's Update.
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
    /// Fills the hover label from the item's HUDBasicInformation and places it beside the hovered
    /// slot. An empty name or type falls back to the slot's itemId or itemType.
    /// </summary>
    public void resetHIDDetail(Transform pos, HUDBasicInformation obj, HUDItem temp)
    {
        HID_Detail.gameObject.SetActive(true);
        // The health line is added only when Health is above 0.
        HID_Detail.text = obj.ItemDetail + "\n" + (obj.Health > 0 ? "\nHealth : " + obj.Health : string.Empty) + "\n";
        HID_Title.text = obj.ItemName.Equals(string.Empty) ? temp.itemId : obj.ItemName;
        HID_Type.text = obj.ItemType.Equals(string.Empty) ? temp.itemType : obj.ItemType;
        string type = obj.ItemType.Equals(string.Empty) ? temp.itemType : obj.ItemType;
        // The four markers appear only for type "Seeds" and only when isSeasonShow is set. Each is
        // coloured active or inactive by its own flag.
        if (type.Equals("Seeds"))
        {
            HID_SP.gameObject.SetActive(obj.isSeasonShow);
            HID_SU.gameObject.SetActive(obj.isSeasonShow);
            HID_FA.gameObject.SetActive(obj.isSeasonShow);
            HID_SS.gameObject.SetActive(obj.isSeasonShow);

            HID_SP.color = obj.isSP ? HID_ActiveColor : HID_DeactiveColor;
            HID_SU.color = obj.isSU ? HID_ActiveColor : HID_DeactiveColor;
            HID_FA.color = obj.isFA ? HID_ActiveColor : HID_DeactiveColor;
            HID_SS.color = obj.isSS ? HID_ActiveColor : HID_DeactiveColor;
        }
        else
        {
            HID_SP.gameObject.SetActive(false);
            HID_SU.gameObject.SetActive(false);
            HID_FA.gameObject.SetActive(false);
            HID_SS.gameObject.SetActive(false);
        }
        // The label sits at the slot's position plus HID_offSet multiplied by
        // GameManager.AspectRatio.
        HID_Detail.transform.position = pos.position + HID_offSet * GameManager.AspectRatio;
    }

    public void HideHID()
    {
        HID_Detail.gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies by index, so mainInventoryItems must be at least as long as inventoryItems. An empty
    /// string in citem becomes a blank HUDItem's JSON, which reverses what OnUnloadItem stores.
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


        // Recolours the bag slots on every open from HUDBagPack's current sizes.
        UpdateUnloackedBagsBG();
    }

    /// <summary>
    /// Empty chest slots are stored as string.Empty, which OnLoadItem turns back into blank slots.
    /// </summary>
    public void OnUnloadItem()
    {
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            mainInventoryItems[i].setSavaString(inventoryItems[i].getSaveString());
        }

        string[] citem = new string[chestItem.Count];
        for (int i = 0; i < chestItem.Count; i++)
        {
            citem[i] = chestItem[i].isEmpty ? string.Empty : chestItem[i].getSaveString();
        }
        onChestUIClose.Invoke(citem);
    }


    /// <summary>
    /// Only indices 7 to 13 and 21 to 27 are recoloured, white when inside the unlocked size and
    /// black otherwise. With FirstBagSize 10, 7 to 9 turn white and 10 to 13 black. Indices 0 to 6
    /// and 14 to 20 are never changed here.
    /// </summary>
    void UpdateUnloackedBagsBG()
    {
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

        for (int i = (7 + 14); i < (14 + 14); i++)
        {
            // A slot counts as unlocked when its index is below SECOND_BAG_START plus
            // SecondBagSize.
            if (i < HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize)
            {
                inventoryItems[i].GetComponent<UISprite>().color = Color.white;
            }
            else
            {

                inventoryItems[i].GetComponent<UISprite>().color = Color.black;
            }
        }
    }
    public void startFermenting()
    {

        fermentSuccess = false;
        // fermentSuccess becomes true when any slot's id contains one of the four ore names.
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId.Contains("Brassore") || chestItem[i].itemId.Contains("Goldore") || chestItem[i].itemId.Contains("Sliverore") || chestItem[i].itemId.Contains("Zincore"))
            {
                fermentSuccess = true;
            }
        }
        // A running timer is never restarted.
        if (ferment == false)
        {
            if (fermentSuccess)
            {
                ferment = true;
                fermentDays = 0;
                fermentDate = DayCycle.intance.currentDateTime.Date;
                fermentSeason = DayCycle.intance.currentDateTime.currentSession;
                fermentHour = DayCycle.intance.currentDateTime.Hour;
                fermentMinutes = DayCycle.intance.currentDateTime.Minute;
                // Adds 30 minutes per unit in every chest slot, ore or not. From 22:45, three
                // units step to 23:15, 23:45 and 00:15, and the last step crosses midnight.
                for (int i = 0; i < chestItem.Count; i++)
                {
                    for (int p = 0; p < chestItem[i].NoOfItem; p++)
                    {
                        fermentMinutes += 30;
                        // Minutes carry into the next hour, and hour 23 wraps to 0.
                        if (fermentMinutes >= 60)
                        {
                            fermentMinutes = fermentMinutes - 60;
                            if (fermentHour < 23)
                            {
                                fermentHour++;
                            }
                            else
                            {
                                fermentHour = 0;
                            }
                        }
                        // Landing in hour 0 with under 30 minutes means this step passed midnight,
                        // which advances both the finish date and the day count.
                        if (fermentHour == 0)
                        {
                            if (fermentMinutes < 30)
                            {
                                fermentDate++;
                                fermentDays++;
                            }
                        }
                    }
                    // Checked after each slot: a finish date at or past the current season's
                    // totalDay wraps into the next season, and after the last index of
                    // Season.seasons the season wraps to 0. With totalDay 28, date 29 becomes date
                    // 1 of the next season.
                    if (fermentDate >= DayCycle.intance.currentDateTime.season.totalDay)
                    {
                        fermentDate = fermentDate - DayCycle.intance.currentDateTime.season.totalDay;
                        if (fermentSeason == Season.seasons.Length - 1)
                        {
                            fermentSeason = 0;
                        }
                        else
                        {
                            fermentSeason = fermentSeason + 1;
                        }

                    }

                }
            }
        }

    }

    /// <summary>
    /// This returns true once the current in-game time has reached the stored finish time. A
    /// different season with fermentDays 0 and a finish hour earlier than now also counts as done,
    /// as does a season past the finish season (neither it nor the one before).
    /// </summary>
    public bool checkFerment()
    {
        // Trace with a finish at date 5, 14:30, fermentDays 0, in the current season. At date 5,
        // 14:40, no part of this test holds, so it returns true. At 13:50 the hours differ and the
        // nested tests end in false. At 15:00 the next test fails and it returns true.
        if ((fermentSeason != DayCycle.intance.currentDateTime.currentSession || fermentDate > DayCycle.intance.currentDateTime.Date || fermentHour != DayCycle.intance.currentDateTime.Hour || fermentMinutes > DayCycle.intance.currentDateTime.Minute))
        {
            // Same season and date with a finish hour earlier than the current hour falls through
            // to true.
            if ((fermentSeason != DayCycle.intance.currentDateTime.currentSession || fermentDate != DayCycle.intance.currentDateTime.Date || fermentHour >= DayCycle.intance.currentDateTime.Hour))
            {
                // Same season with today past the finish date falls through to true.
                if ((fermentDate >= DayCycle.intance.currentDateTime.Date || fermentSeason != DayCycle.intance.currentDateTime.currentSession))
                {
                    // A different season with fermentDays 0, the same hour and the minutes reached
                    // also falls through to true.
                    if ((fermentSeason == DayCycle.intance.currentDateTime.currentSession || fermentDays != 0 || fermentHour != DayCycle.intance.currentDateTime.Hour || fermentMinutes > DayCycle.intance.currentDateTime.Minute))
                    {
                        if (fermentSeason != DayCycle.intance.currentDateTime.currentSession && (fermentDays == 0 && fermentHour < DayCycle.intance.currentDateTime.Hour || (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != fermentSeason))
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
        }

        return true;

    }

    /// <summary>
    /// Turns ore slots into bars in place: type, id and icon change to the matching bar prefab's,
    /// and NoOfItem is kept, so 12 ore become 12 bars. Ids are matched with Contains. The icon is
    /// the UI2DSprite on the slot's child at index 2, so slots must keep that child order.
    /// </summary>
    public void createWine()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId.Contains("Brassore"))
            {
                chestItem[i].itemId = brassBarPrefab.basicId;
                chestItem[i].itemType = brassBarPrefab.basicType;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = brassBarPrefab.gameObject.GetComponent<SpriteRenderer>().sprite;
            }
            if (chestItem[i].itemId.Contains("Goldore"))
            {
                chestItem[i].itemType = goldBarPrefab.basicType;
                chestItem[i].itemId = goldBarPrefab.basicId;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = goldBarPrefab.gameObject.GetComponent<SpriteRenderer>().sprite;
            }
            if (chestItem[i].itemId.Contains("Sliverore"))
            {
                chestItem[i].itemType = sliverBarPrefab.basicType;
                chestItem[i].itemId = sliverBarPrefab.basicId;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = sliverBarPrefab.gameObject.GetComponent<SpriteRenderer>().sprite;
            }
            if (chestItem[i].itemId.Contains("Zincore"))
            {
                chestItem[i].itemType = zincBarPrefab.basicType;
                chestItem[i].itemId = zincBarPrefab.basicId;
                chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = zincBarPrefab.gameObject.GetComponent<SpriteRenderer>().sprite;
            }
        }
    }
    /// <summary>
    /// Exact id comparison, so an id that only contains a bar name does not count here.
    /// </summary>
    public bool checkChestForBar()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId == "Brassbar" || chestItem[i].itemId == "Sliverbar" || chestItem[i].itemId == "Zincbar" || chestItem[i].itemId == "Goldbar")
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Exact id comparison, unlike the Contains tests in startFermenting and createWine. Update
    /// uses the result to show the start button.
    /// </summary>
    public bool checkChestForOre()
    {
        for (int i = 0; i < chestItem.Count; i++)
        {
            if (chestItem[i].itemId == "Brassore" || chestItem[i].itemId == "Sliverore" || chestItem[i].itemId == "Goldore" || chestItem[i].itemId == "Zincore")
            {
                return true;
            }
        }
        return false;
    }
}
