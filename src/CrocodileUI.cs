/*
 * Shows a crocodile's chest panel next to a working copy of the player's inventory, lets the
 * player move item stacks between the two, and runs a timed "digest" that turns rocks in the chest
 * into dust. openChest copies the crocodile's digest state in and loads both slot sets through
 * OnLoadItem. closeChest writes the state back, and OnUnloadItem hands the chest contents to the
 * callback that openChest stored, so openChest must come first. The handlers registered in Start
 * and the per-frame Update share the carry state (selectedItem, lastSelect, howerItem,
 * pressedItem, noOfSelectedItem and the modifier flags). Update also polls checkFerment until the
 * target time is reached.
 */
using System;
using UnityEngine;

public class CrocodileUI : MonoBehaviour
{
	/// <summary>
	/// The player's real inventory slots. OnLoadItem and OnUnloadItem copy them to and from
	/// inventoryItems by index, so this list needs at least as many entries as inventoryItems.
	/// </summary>
	public System.Collections.Generic.List<HUDItem> mainInventoryItems;

	/// <summary>
	/// The panel's working copy of the inventory. Indices below FirstBagSize form the first bag,
	/// and indices from SECOND_BAG_START form the second. UpdateUnloackedBagsBG reads indices up to
	/// 27, so this list needs at least 28 slots.
	/// </summary>
	public System.Collections.Generic.List<HUDItem> inventoryItems;

	/// <summary>
	/// The crocodile's slots. OnLoadItem reads citem[i] for each of these, so the array passed to
	/// openChest must be at least this long.
	/// </summary>
	public System.Collections.Generic.List<HUDItem> chestItem;

	/// <summary>
	/// Its onFinished callback clears isPlaying. openChest ignores requests while isPlaying is
	/// true.
	/// </summary>
	public UITweener popUpTween;

	public GameObject colliderMask;

	public UI2DSprite selectedItemSprite;

	/// <summary>
	/// Set by openChest and closeChest when the fade toggles, and cleared only when popUpTween
	/// finishes.
	/// </summary>
	public bool isPlaying;

	public bool isopen;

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
	/// Only the first instance to run Start stores itself here; later instances leave it unchanged.
	/// </summary>
	public static CrocodileUI intance;

	public Crocodile myCroc;

	/// <summary>
	/// True while a digest is running. It blocks ctrl transfers and long-press pickup.
	/// </summary>
	public bool ferment;

	public bool fermentDone;

	public bool fermentSuccess;

	public GameDateTime fermentTime;

	/// <summary>
	/// fermentDate, fermentHour, fermentMinutes and fermentSeason together hold the game time at
	/// which the digest finishes. The date is counted within the season.
	/// </summary>
	public int fermentDate;

	public int fermentHour;

	public int fermentMinutes;

	public int fermentSeason;

	/// <summary>
	/// Counts how many times the projected time passed midnight. checkFerment reads zero as
	/// "finishes on the day after it started".
	/// </summary>
	public int fermentDays;

	public UILabel fermentText;

	public Dust dustPrefab;

	/// <summary>
	/// Time.time of the last slot press. Update turns a press held past longPress into a pickup.
	/// </summary>
	private float pressTime;

	/// <summary>
	/// At 0.01 seconds, a held press becomes a pickup almost at once, typically on the next frame.
	/// </summary>
	private float longPress = 0.01f;

	/// <summary>
	/// The slot the carried stack came from. While carrying, Update shows this slot's count minus
	/// the carried count. A drop with no target restores the stack here.
	/// </summary>
	private HUDItem lastSelect;

	private HUDItem pressedItem;

	/// <summary>
	/// The drop target, set by onDragOver or by hovering with the right button held. Null means the
	/// release returns the stack to lastSelect.
	/// </summary>
	private HUDItem howerItem;

	private Vector2 selectedItemPosition;

	/// <summary>
	/// JSON save string of the carried stack, or empty when nothing is carried. Start sets it to
	/// empty before the first Update reads it.
	/// </summary>
	private string _selectedItem;

	/// <summary>
	/// Set by openChest and invoked by OnUnloadItem with one save string per chest slot.
	/// </summary>
	private Action<string[]> onChestUIClose;

	private bool ctrlClicked;

	private bool isRightClick;

	private bool isShiftClicked;

	private int noOfSelectedItem;

	public GameObject myStartButton;

	public GameObject myTakeButton;

	public UILabel dustQuantity;

	public HUDItem dustHudItem;

	/// <summary>
	/// The getter tests the stored string. The setter only shows or hides the mask and sprite and
	/// does not change the selection.
	/// </summary>
	public bool isItemSelected
	{
		get
		{
			return !this._selectedItem.Equals(string.Empty);
		}
		set
		{
			this.colliderMask.SetActive(value);
			this.selectedItemSprite.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Keeps the carry state consistent. Assigning empty hides the dragged sprite and zeroes the
	/// count. Assigning a save string loads its icon and picks the carried count.
	/// </summary>
	private string selectedItem
	{
		get
		{
			return this._selectedItem;
		}
		set
		{
			if (value.Equals(string.Empty) || value == null)
			{
				this._selectedItem = string.Empty;
				this.colliderMask.SetActive(false);
				this.selectedItemSprite.gameObject.SetActive(false);
				this.noOfSelectedItem = 0;
			}
			else
			{
				this._selectedItem = value;
				// The item's prefab is loaded from the Resources path itemType\itemId and must
				// have a SpriteRenderer in its children.
				GameObject itemPrefab = Resources.Load<GameObject>(JsonUtility.FromJson<DataHUDItem>(value).itemType + "\\" + JsonUtility.FromJson<DataHUDItem>(value).itemId);
				this.selectedItemSprite.sprite2D = itemPrefab.GetComponentInChildren<SpriteRenderer>().sprite;
				this.colliderMask.SetActive(true);
				this.selectedItemSprite.gameObject.SetActive(true);
				// Right plus shift carries half the source stack using integer division, so 7
				// gives 3. Right alone carries 1, and any other input carries the whole stack.
				// lastSelect must be assigned before this setter runs.
				this.noOfSelectedItem = ((!this.isRightClick || !this.isShiftClicked) ? ((!this.isRightClick) ? this.lastSelect.NoOfItem : 1) : (this.lastSelect.NoOfItem / 2));
			}
		}
	}

	/// <summary>
	/// Replaces the NGUI trigger handlers on each slot with this panel's own. Each list is cleared
	/// first, so these handlers are the only ones. Tool slots and slots without a UIEventTrigger
	/// get none.
	/// </summary>
	public void Start()
	{
		if (CrocodileUI.intance == null)
		{
			CrocodileUI.intance = this;
		}
		this._selectedItem = string.Empty;
		EventDelegate.Add(this.popUpTween.onFinished, delegate
		{
			this.isPlaying = false;
		});
		for (int i = 0; i < this.inventoryItems.Count; i++)
		{
			HUDItem item = this.inventoryItems[i];
			if (item != null && !item.isTool && item.GetComponent<UIEventTrigger>() != null)
			{
				item.GetComponent<UIEventTrigger>().onDragStart.Clear();
				item.GetComponent<UIEventTrigger>().onDrag.Clear();
				item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
				item.GetComponent<UIEventTrigger>().onDragOut.Clear();
				item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
				item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
				item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
				item.GetComponent<UIEventTrigger>().onDragOver.Clear();
				// During a drag, the slot the pointer passes over becomes the drop target.
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, delegate
				{
					this.howerItem = item;
				});
				item.GetComponent<UIEventTrigger>().onPress.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, delegate
				{
					this.pressTime = Time.time;
					this.pressedItem = item;
					// Ctrl-press works only on a non-empty slot and only while no digest is
					// running. Every pass of the loop fills one chest slot.
					if (this.ctrlClicked && item.NoOfItem > 0 && !this.ferment)
					{
						bool moved = false;
						int remaining = item.NoOfItem;
						while (remaining > 0)
						{
							// Ctrl-press moves the whole stack into chest slots: matching stacks
							// under BAG_MAX_LIMIT first in list order, else empty slots. Whatever
							// is left when no slot is found stays in the source.
							HUDItem targetSlot = this.chestItem.Find((HUDItem obj) => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || obj.isEmpty);
							if (targetSlot == null)
							{
								break;
							}
							// Fills the target up to BAG_MAX_LIMIT. With a limit of 20, a target
							// holding 17 and 10 remaining takes 3, and the other 7 go round the
							// loop again.
							int moveCount = (targetSlot.NoOfItem + remaining <= HUDBagPack.BAG_MAX_LIMIT) ? remaining : (HUDBagPack.BAG_MAX_LIMIT - targetSlot.NoOfItem);
							if (targetSlot.isEmpty)
							{
								// An empty target first copies the source's type and id, then
								// takes only the moved count.
								targetSlot.setSavaString(item.getSaveString());
								targetSlot.NoOfItem = moveCount;
							}
							else
							{
								targetSlot.NoOfItem += moveCount;
							}
							remaining -= moveCount;
							moved = true;
						}
						// The source keeps what did not fit. The toast appears only when no unit
						// moved at all.
						if (moved)
						{
							item.NoOfItem = remaining;
						}
						else
						{
							MessageToast.intance.showToast("All chest bag  is Full !!", 2f, 0.5f, 0.25f);
						}
					}
				});
				item.GetComponent<UIEventTrigger>().onRelease.Clear();
				// Resolves a drop when the press ends: merge, swap, place a partial stack, or
				// return the stack to lastSelect.
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, delegate
				{
					if (this.isItemSelected)
					{
						// A right-button release on the source slot picks up one more unit, up to
						// the source's saved count. The early return keeps the carry going.
						if (this.isRightClick && this.howerItem == this.lastSelect)
						{
							DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(this.selectedItem);
							this.noOfSelectedItem = ((this.noOfSelectedItem >= dataHUDItem.noOfItem) ? this.noOfSelectedItem : (this.noOfSelectedItem + 1));
							return;
						}
						else
						{
							MonoBehaviour.print("ON release inventory items");
							// A release over nothing, or back over the source, falls through to
							// restore the source from the carried string.
							bool hasTarget = this.howerItem != null && this.howerItem != this.lastSelect;
							if (hasTarget)
							{
								// The carried item's type decides which bag may hold it. Dropping
								// into an inventory slot outside that bag's unlocked range sends
								// the stack back.
								bool firstBag = HUDItem.firstBagTypes.Contains(this.lastSelect.itemType);
								int firstBagLimit = HUDBagPack.intance.FirstBagSize;
								int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
								int hoverItemIndex = this.inventoryItems.IndexOf(this.howerItem);
								bool inInventory = this.inventoryItems.Contains(this.howerItem);
								if (inInventory)
								{
									// For example, with FirstBagSize 10, first-bag types accept
									// indices 0 to 9. Other types accept SECOND_BAG_START up to
									// SECOND_BAG_START + SecondBagSize - 1.
									if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit))
									{
										string saveString;
										// A right-click or shift carry into an empty slot places
										// just the carried count. The source already shows the
										// remainder because Update sets it each frame.
										if (this.howerItem.isEmpty && (this.isRightClick || this.isShiftClicked))
										{
											this.howerItem.setSavaString(this.selectedItem);
											this.howerItem.NoOfItem = this.noOfSelectedItem;
											this.selectedItem = string.Empty;
										}
										else
										{
											// The target's old contents are kept first so a swap
											// can give them to the source.
											saveString = this.howerItem.getSaveString();
											if (this.howerItem.itemType.Equals(this.lastSelect.itemType) && this.howerItem.itemId.Equals(this.lastSelect.itemId))
											{
												// A merge happens only if the sum stays strictly
												// below BAG_MAX_LIMIT. Otherwise the carried count
												// is added back to the source. A source emptied by
												// the carry is reset to a blank HUDItem.
												if (this.howerItem.NoOfItem + this.noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
												{
													this.howerItem.NoOfItem += this.noOfSelectedItem;
													if (this.lastSelect.NoOfItem == 0)
													{
														this.lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
													}
												}
												else
												{
													this.lastSelect.NoOfItem += this.noOfSelectedItem;
												}
											}
											else
											{
												// Different items swap: the target gets the carried
												// stack and the source gets the target's old
												// contents.
												this.howerItem.setSavaString(this.selectedItem);
												this.selectedItem = string.Empty;
												this.lastSelect.setSavaString(saveString);
											}
										}
									}
									else
									{
										// The slot is outside the allowed bag range, so the source
										// is restored from the carried string.
										this.lastSelect.setSavaString(this.selectedItem);
										this.selectedItem = string.Empty;
									}
								}
								else
								{
									// Chest targets skip the bag range check but follow the same
									// place, merge and swap rules.
									if (this.howerItem.isEmpty && (this.isRightClick || this.isShiftClicked))
									{
										this.howerItem.setSavaString(this.selectedItem);
										this.howerItem.NoOfItem = this.noOfSelectedItem;
										this.selectedItem = string.Empty;
									}
									else
									{
										string saveString = this.howerItem.getSaveString();
										if (this.howerItem.itemType.Equals(this.lastSelect.itemType) && this.howerItem.itemId.Equals(this.lastSelect.itemId))
										{
											if (this.howerItem.NoOfItem + this.noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
											{
												this.howerItem.NoOfItem += this.noOfSelectedItem;
												if (this.lastSelect.NoOfItem == 0)
												{
													this.lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
												}
											}
											else
											{
												this.lastSelect.NoOfItem += this.noOfSelectedItem;
											}
										}
										else
										{
											this.howerItem.setSavaString(this.selectedItem);
											this.selectedItem = string.Empty;
											this.lastSelect.setSavaString(saveString);
										}
									}
								}
							}
							else
							{
								this.lastSelect.setSavaString(this.selectedItem);
								this.selectedItem = string.Empty;
							}
							// Update reads these flags from input again only on frames when
							// nothing is carried.
							this.isRightClick = false;
							this.isShiftClicked = false;
						}
					}
					// Runs after every release that did not return early, even when nothing was
					// carried. It ends the carry and the press.
					this.howerItem = null;
					this.selectedItem = string.Empty;
					this.pressedItem = null;
				});
				item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
				// Enlarges the icon and shows the info panel. With the right button held and
				// nothing carried, hovering picks up the slot, so a right-drag starts without a
				// long press.
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, delegate
				{
					if (!item.isEmpty && !item.isTool)
					{
						BasicObject basicObject = Resources.Load<BasicObject>(item.itemType + "\\" + item.itemId);
						if (basicObject != null)
						{
							item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0f);
							this.resetHIDDetail(item.transform, basicObject.hudInformation, item);
						}
						if (this.isRightClick && !this.isItemSelected)
						{
							this.lastSelect = item;
							this.pressedItem = item;
							this.selectedItem = item.getSaveString();
						}
					}
					// With the right button held, hovering also sets the drop target, so a
					// right-button release lands on the last slot hovered.
					if (this.isRightClick)
					{
						this.howerItem = item;
					}
				});
				item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, delegate
				{
					item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1f, 1f, 0f);
					this.HideHID();
				});
			}
		}
		// The chest handlers match the inventory handlers, except that ctrl-press sends items into
		// the inventory and Dust cannot be ctrl-moved.
		for (int j = 0; j < this.chestItem.Count; j++)
		{
			HUDItem item = this.chestItem[j];
			if (!item.isTool && item.GetComponent<UIEventTrigger>() != null)
			{
				item.GetComponent<UIEventTrigger>().onDragStart.Clear();
				item.GetComponent<UIEventTrigger>().onDrag.Clear();
				item.GetComponent<UIEventTrigger>().onDragEnd.Clear();
				item.GetComponent<UIEventTrigger>().onDragOut.Clear();
				item.GetComponent<UIEventTrigger>().onDoubleClick.Clear();
				item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
				item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
				item.GetComponent<UIEventTrigger>().onDragOver.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, delegate
				{
					UnityEngine.Debug.Log(item.name);
					this.howerItem = item;
				});
				item.GetComponent<UIEventTrigger>().onPress.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onPress, delegate
				{
					this.pressTime = Time.time;
					this.pressedItem = item;
					UnityEngine.Debug.Log("=== ON PRESS" + this.ctrlClicked);
					// Ctrl-press is refused for Dust slots, which leave the chest through
					// takeDust.
					if (this.ctrlClicked && item.NoOfItem > 0 && !this.ferment && !item.itemType.Equals("Dust"))
					{
						bool moved = false;
						bool firstBag = HUDItem.firstBagTypes.Contains(item.itemType);
						int firstBagLimit = HUDBagPack.intance.FirstBagSize;
						int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
						int remaining = item.NoOfItem;
						while (remaining > 0)
						{
							HUDItem targetSlot;
							if (firstBag)
							{
								// A matching stack below the limit is accepted at any inventory
								// index. Empty slots are accepted only inside the unlocked range
								// of the item's bag.
								targetSlot = this.inventoryItems.Find((HUDItem obj) => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && this.inventoryItems.IndexOf(obj) < firstBagLimit));
							}
							else
							{
								targetSlot = this.inventoryItems.Find((HUDItem obj) => (obj.itemType.Equals(item.itemType) && obj.itemId.Equals(item.itemId) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && this.inventoryItems.IndexOf(obj) >= HUDBagPack.SECOND_BAG_START && this.inventoryItems.IndexOf(obj) < secondBagLimit));
							}
							if (targetSlot == null)
							{
								break;
							}
							int moveCount = (targetSlot.NoOfItem + remaining <= HUDBagPack.BAG_MAX_LIMIT) ? remaining : (HUDBagPack.BAG_MAX_LIMIT - targetSlot.NoOfItem);
							if (targetSlot.isEmpty)
							{
								targetSlot.setSavaString(item.getSaveString());
								targetSlot.NoOfItem = moveCount;
							}
							else
							{
								targetSlot.NoOfItem += moveCount;
							}
							remaining -= moveCount;
							moved = true;
						}
						if (moved)
						{
							item.NoOfItem = remaining;
						}
						else
						{
							// The toast names the bag that the item type required.
							MessageToast.intance.showToast("Your " + ((!firstBag) ? "Second" : "First") + " Bag inventory is Full !!", 2f, 0.5f, 0.25f);
						}
					}
				});
				item.GetComponent<UIEventTrigger>().onRelease.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onRelease, delegate
				{
					UnityEngine.Debug.Log("ON release chest items");
					if (this.isItemSelected)
					{
						UnityEngine.Debug.Log("HOVER ITEM " + ((!(this.howerItem == null)) ? this.howerItem.getSaveString() : string.Empty));
						UnityEngine.Debug.Log("LAST ITEM " + ((!(this.lastSelect == null)) ? this.lastSelect.getSaveString() : string.Empty));
						if (this.isRightClick && this.howerItem == this.lastSelect)
						{
							DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(this.selectedItem);
							this.noOfSelectedItem = ((this.noOfSelectedItem >= dataHUDItem.noOfItem) ? this.noOfSelectedItem : (this.noOfSelectedItem + 1));
							return;
						}
						else
						{
							if (this.howerItem != null && this.howerItem != this.lastSelect)
							{
								// Drops from the chest use the same bag rules as the inventory
								// handler, decided by the carried item's type.
								bool firstBag = HUDItem.firstBagTypes.Contains(this.lastSelect.itemType);
								int firstBagLimit = HUDBagPack.intance.FirstBagSize;
								int secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
								UnityEngine.Debug.Log("Bag Limits ===>" + firstBagLimit + "secondBagLimit==>" + secondBagLimit);
								int hoverItemIndex = this.inventoryItems.IndexOf(this.howerItem);
								if (this.inventoryItems.Contains(this.howerItem))
								{
									UnityEngine.Debug.Log("inside farming hoverItemIndex" + hoverItemIndex);
									UnityEngine.Debug.Log("===> (firstBag && hoverItemIndex < firstBagLimit) " + (firstBag && hoverItemIndex < firstBagLimit));
									UnityEngine.Debug.Log("===> (!firstBag && hoverItemIndex >= 14 && hoverItemIndex < secondBagLimit) " + (!firstBag && hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit));
									if ((firstBag && hoverItemIndex < firstBagLimit) || (!firstBag && hoverItemIndex >= HUDBagPack.SECOND_BAG_START && hoverItemIndex < secondBagLimit))
									{
										string saveString;
										if (this.howerItem.isEmpty && (this.isRightClick || this.isShiftClicked))
										{
											this.howerItem.setSavaString(this.selectedItem);
											this.howerItem.NoOfItem = this.noOfSelectedItem;
											this.selectedItem = string.Empty;
										}
										else
										{
											saveString = this.howerItem.getSaveString();
											if (this.howerItem.itemType.Equals(this.lastSelect.itemType) && this.howerItem.itemId.Equals(this.lastSelect.itemId))
											{
												if (this.howerItem.NoOfItem + this.noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
												{
													this.howerItem.NoOfItem += this.noOfSelectedItem;
													if (this.lastSelect.NoOfItem == 0)
													{
														this.lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
													}
												}
												else
												{
													this.lastSelect.NoOfItem += this.noOfSelectedItem;
												}
											}
											else
											{
												this.howerItem.setSavaString(this.selectedItem);
												this.selectedItem = string.Empty;
												this.lastSelect.setSavaString(saveString);
											}
										}
									}
									else
									{
										this.lastSelect.setSavaString(this.selectedItem);
										this.selectedItem = string.Empty;
									}
								}
								else
								{
									if (this.howerItem.isEmpty && (this.isRightClick || this.isShiftClicked))
									{
										this.howerItem.setSavaString(this.selectedItem);
										this.howerItem.NoOfItem = this.noOfSelectedItem;
										this.selectedItem = string.Empty;
									}
									else
									{
										string saveString = this.howerItem.getSaveString();
										if (this.howerItem.itemType.Equals(this.lastSelect.itemType) && this.howerItem.itemId.Equals(this.lastSelect.itemId))
										{
											if (this.howerItem.NoOfItem + this.noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT)
											{
												this.howerItem.NoOfItem += this.noOfSelectedItem;
												if (this.lastSelect.NoOfItem == 0)
												{
													this.lastSelect.setSavaString(JsonUtility.ToJson(new HUDItem()));
												}
											}
											else
											{
												this.lastSelect.NoOfItem += this.noOfSelectedItem;
											}
										}
										else
										{
											this.howerItem.setSavaString(this.selectedItem);
											this.selectedItem = string.Empty;
											this.lastSelect.setSavaString(saveString);
										}
									}
								}
							}
							else
							{
								this.lastSelect.setSavaString(this.selectedItem);
								this.selectedItem = string.Empty;
							}
							this.isRightClick = false;
							this.isShiftClicked = false;
						}
					}
					this.howerItem = null;
					this.selectedItem = string.Empty;
					this.pressedItem = null;
				});
				item.GetComponent<UIEventTrigger>().onHoverOver.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOver, delegate
				{
					if (!item.isEmpty && !item.isTool)
					{
						BasicObject basicObject = Resources.Load<BasicObject>(item.itemType + "\\" + item.itemId);
						if (basicObject != null)
						{
							this.resetHIDDetail(item.transform, basicObject.hudInformation, item);
							item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0f);
						}
						if (this.isRightClick && !this.isItemSelected)
						{
							this.lastSelect = item;
							this.pressedItem = item;
							this.selectedItem = item.getSaveString();
						}
					}
					if (this.isRightClick)
					{
						this.howerItem = item;
					}
				});
				item.GetComponent<UIEventTrigger>().onHoverOut.Clear();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onHoverOut, delegate
				{
					this.HideHID();
					item.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1f, 1f, 0f);
				});
			}
		}
	}

	/// <summary>
	/// Starts a digest when some chest slot's itemType contains "Rock". The target time is the
	/// current DayCycle time plus 30 minutes for each item in every chest slot.
	/// </summary>
	public void startFermenting()
	{
		this.fermentSuccess = false;
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (this.chestItem[i].itemType.Contains("Rock"))
			{
				this.fermentSuccess = true;
			}
		}
		// Does nothing if a digest is already running or no rock is present.
		if (!this.ferment && this.fermentSuccess)
		{
			this.ferment = true;
			this.fermentDays = 0;
			this.fermentDate = DayCycle.intance.currentDateTime.Date;
			this.fermentSeason = DayCycle.intance.currentDateTime.currentSession;
			this.fermentHour = DayCycle.intance.currentDateTime.Hour;
			this.fermentMinutes = DayCycle.intance.currentDateTime.Minute;
			// Every chest slot's count is added, not only rocks. For example, 6 items starting at
			// 22:00 step through 22:30, 23:00, 23:30, 0:00 (a day is counted here), 0:30 and 1:00,
			// so the date moves forward by 1.
			for (int i = 0; i < this.chestItem.Count; i++)
			{
				for (int j = 0; j < this.chestItem[i].NoOfItem; j++)
				{
					this.fermentMinutes += 30;
					// A minute total of 60 or more rolls over into the next hour: from 30 minutes,
					// one more item gives 60, that is 0 minutes of the next hour.
					if (this.fermentMinutes >= 60)
					{
						this.fermentMinutes -= 60;
						// Hour 23 wraps to 0.
						if (this.fermentHour < 23)
						{
							this.fermentHour++;
						}
						else
						{
							this.fermentHour = 0;
						}
					}
					// A day is counted whenever the projected time lands in hour 0 below 30
					// minutes. This condition is checked once per item of 30 minutes, so it stands
					// in for crossing midnight.
					if (this.fermentHour == 0 && this.fermentMinutes < 30)
					{
						this.fermentDate++;
						this.fermentDays++;
					}
				}
				// Checked after each slot, not after each item. The date is reduced by the current
				// season's totalDay, and the season index advances, going from the last season
				// back to 0.
				if (this.fermentDate >= DayCycle.intance.currentDateTime.season.totalDay)
				{
					this.fermentDate -= DayCycle.intance.currentDateTime.season.totalDay;
					if (this.fermentSeason == Season.seasons.Length - 1)
					{
						this.fermentSeason = 0;
					}
					else
					{
						this.fermentSeason++;
					}
				}
			}
		}
	}

	/// <summary>
	/// A running digest is copied from the crocodile before the open guard. This happens even when
	/// the open request is then ignored.
	/// </summary>
	public void openChest(string[] citem, Action<string[]> onend)
	{
		if (this.myCroc.ferment)
		{
			this.ferment = this.myCroc.ferment;
			this.fermentDone = this.myCroc.fermentDone;
			this.fermentSuccess = this.myCroc.fermentSuccess;
			this.fermentDate = this.myCroc.fermentDate;
			this.fermentHour = this.myCroc.fermentHour;
			this.fermentMinutes = this.myCroc.fermentMinutes;
			this.fermentDays = this.myCroc.fermentDays;
			this.fermentSeason = this.myCroc.fermentSeason;
		}
		if (this.isPlaying || this.isopen)
		{
			return;
		}
		this.isopen = true;
		GameManager.isMenuOpen = this.isopen;
		// Starts the fade. isPlaying stays true until popUpTween reports that it has finished.
		base.GetComponent<TweenAlpha>().Toggle();
		this.isPlaying = true;
		this.onChestUIClose = onend;
		// Loads the slots after onChestUIClose is stored, because OnUnloadItem on close calls it.
		this.OnLoadItem(citem);
	}

	/// <summary>
	/// Only LateUpdate calls this in the shown code, and only while isopen is true. OnUnloadItem
	/// passes the chest contents to the stored callback.
	/// </summary>
	public void closeChest()
	{
		// A stack still dragged goes back to its slot before the slots are saved.
		if (this.isItemSelected)
		{
			this.lastSelect.setSavaString(this.selectedItem);
			this.selectedItem = string.Empty;
		}
		if (this.ferment)
		{
			this.myCroc.ferment = this.ferment;
			this.myCroc.fermentDone = false;
			this.myCroc.fermentSuccess = this.fermentSuccess;
			this.myCroc.fermentDate = this.fermentDate;
			this.myCroc.fermentHour = this.fermentHour;
			this.myCroc.fermentMinutes = this.fermentMinutes;
			this.myCroc.fermentDays = this.fermentDays;
			this.myCroc.fermentSeason = this.fermentSeason;
		}
		else
		{
			this.myCroc.ferment = false;
			this.myCroc.fermentDone = false;
			this.myCroc.fermentSuccess = false;
			this.myCroc.fermentDate = 0;
			this.myCroc.fermentHour = 0;
			this.myCroc.fermentMinutes = 0;
			this.myCroc.fermentDays = 0;
		}
		// The panel's own flags are cleared, so the next crocodile opened starts from its own state.
		this.ferment = false;
		this.fermentSuccess = false;
		this.fermentDone = false;
		this.isopen = false;
		GameManager.isMenuOpen = this.isopen;
		this.OnUnloadItem();
		base.GetComponent<TweenAlpha>().Toggle();
		this.isPlaying = true;
	}

	/// <summary>
	/// Works only while a menu is open. It refreshes the dust label, turns a long press into a
	/// pickup, moves the carried sprite, and otherwise reads modifier keys and updates the digest
	/// text and buttons.
	/// </summary>
	private void Update()
	{
		if (!GameManager.isMenuOpen)
		{
			return;
		}
		if (PlayerDataManager.intance)
		{
			this.dustQuantity.text = PlayerDataManager.intance.playerData.playerDust.ToString();
		}
		// A press held past longPress, with no drop target, no right button and no running digest,
		// picks up the whole stack. lastSelect is set before selectedItem because that setter
		// reads it.
		if (Time.time - this.pressTime > this.longPress && !this.isItemSelected && this.pressedItem != null && !this.pressedItem.isEmpty && this.howerItem == null && !this.isRightClick && !this.ferment)
		{
			this.lastSelect = this.pressedItem;
			this.selectedItem = this.pressedItem.getSaveString();
			this.pressedItem = null;
		}
		if (this.isItemSelected && !this.ferment)
		{
			// The dragged icon follows the pointer, offset 0.05 to the left and up.
			this.selectedItemPosition = GameManager.uiCameraMousePosition;
			this.selectedItemPosition.x -= 0.05f;
			this.selectedItemPosition.y += 0.05f;
			this.selectedItemSprite.transform.position = this.selectedItemPosition;
			int selectedCount = 0;
			if (this.lastSelect != null)
			{
				selectedCount = this.noOfSelectedItem;
				DataHUDItem dataHUDItem = JsonUtility.FromJson<DataHUDItem>(this.selectedItem);
				// The source shows its saved count minus the carried count, so 12 with 5 carried
				// shows 7. It is recomputed each frame, so right-click increments show up at once.
				this.lastSelect.NoOfItem = dataHUDItem.noOfItem - selectedCount;
			}
			this.selectedItemSprite.GetComponentInChildren<UILabel>().text = string.Empty + selectedCount;
			// Returning here keeps the modifier flags from pickup time until the drop.
			return;
		}
		else if (Input.anyKey)
		{
			if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
			{
				this.HideHID();
			}
		}
		this.ctrlClicked = (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
		this.isRightClick = Input.GetMouseButton(1);
		this.isShiftClicked = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift));
		if (this.ferment)
		{
			this.fermentText.gameObject.SetActive(true);
			this.myStartButton.SetActive(false);
			// While not yet due, the countdown shows days when the date differs, hours when the
			// target hour is later, and minutes when the hour matches. Across seasons, the day
			// count also uses the season's totalDay.
			if (!this.checkFerment())
			{
				if (this.fermentSeason == DayCycle.intance.currentDateTime.currentSession)
				{
					if (this.fermentDate != DayCycle.intance.currentDateTime.Date)
					{
						this.fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(this.fermentDate - DayCycle.intance.currentDateTime.Date).ToString() + " Days.";
					}
					else if (this.fermentDate == DayCycle.intance.currentDateTime.Date)
					{
						if (this.fermentHour > DayCycle.intance.currentDateTime.Hour)
						{
							this.fermentText.text = ((Mathf.Abs(this.fermentHour - DayCycle.intance.currentDateTime.Hour) <= 1) ? ("Fermenting,\n Please Wait: " + Mathf.Abs(this.fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hour.") : ("Digesting,\n Please Wait: " + Mathf.Abs(this.fermentHour - DayCycle.intance.currentDateTime.Hour).ToString() + " Hours."));
						}
						else if (this.fermentHour == DayCycle.intance.currentDateTime.Hour && this.fermentMinutes >= DayCycle.intance.currentDateTime.Minute)
						{
							this.fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(this.fermentMinutes - DayCycle.intance.currentDateTime.Minute).ToString() + " Minutes.";
						}
					}
				}
				else
				{
					this.fermentText.text = "Digesting,\n Please Wait: " + Mathf.Abs(this.fermentDate + DayCycle.intance.currentDateTime.Date - DayCycle.intance.currentDateTime.season.totalDay).ToString() + " Days.";
				}
			}
			else
			{
				// When due, rocks become dust and ferment is cleared, so the next frame takes the
				// idle branch and shows the take prompt.
				this.createWine();
				this.fermentText.text = "Done Digesting! \n Please Take.";
				this.fermentDone = true;
				this.ferment = false;
			}
		}
		else
		{
			// Any dust in the chest shows Take and hides Start. Otherwise Start appears only when
			// checkChestForRocks approves the chest.
			if (!this.checkChestForDust())
			{
				if (this.checkChestForRocks())
				{
					this.myStartButton.SetActive(true);
				}
				else
				{
					this.myStartButton.SetActive(false);
				}
				this.myTakeButton.SetActive(false);
			}
			else
			{
				this.myStartButton.SetActive(false);
				this.myTakeButton.SetActive(true);
			}
			if (this.fermentDone)
			{
				this.fermentText.text = "Done Digesting! \n Please Take Dust.";
			}
			else
			{
				this.fermentText.text = "Please insert \n Rocks.";
			}
		}
	}

	/// <summary>
	/// Adds the counts of all Dust slots to the player's dust and blanks those slots by clearing
	/// the count, id and type.
	/// </summary>
	public void takeDust()
	{
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (!this.chestItem[i].isEmpty && this.chestItem[i].itemType.Equals("Dust"))
			{
				PlayerDataManager.intance.playerData.playerDust += this.chestItem[i].NoOfItem;
				this.chestItem[i].NoOfItem = 0;
				this.chestItem[i].itemId = string.Empty;
				this.chestItem[i].itemType = string.Empty;
			}
		}
	}

	/// <summary>
	/// True when any slot has a non-empty id and the type Dust.
	/// </summary>
	public bool checkChestForDust()
	{
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (!this.chestItem[i].itemId.Equals(string.Empty) && this.chestItem[i].itemType.Equals("Dust"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The answer follows the last non-empty slot, and empty slots leave it unchanged. For example,
	/// Rock, empty, Seeds gives false, while Seeds, Rock, empty gives true.
	/// </summary>
	public bool checkChestForRocks()
	{
		bool result = false;
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (this.chestItem[i].itemType.Equals("Rock"))
			{
				result = true;
			}
			else if (!this.chestItem[i].itemType.Equals(string.Empty) && !this.chestItem[i].itemType.Equals("Rock"))
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Escape closes the panel only while it is open.
	/// </summary>
	public void LateUpdate()
	{
		if (this.isopen && Input.GetKeyUp(KeyCode.Escape))
		{
			this.closeChest();
		}
	}

	/// <summary>
	/// Reads DayCycle fresh on each call. Update calls this every frame while a digest runs.
	/// </summary>
	public bool checkFerment()
	{
		// The digest is finished when the current time is at or past the target within the same
		// season, or when the season has moved on and no whole day was counted (fermentDays == 0)
		// and the hour and minute have been reached, or when the season has moved on past the
		// target's (neither the target's season nor the one before it).
		return (this.fermentSeason == DayCycle.intance.currentDateTime.currentSession && this.fermentDate <= DayCycle.intance.currentDateTime.Date && this.fermentHour == DayCycle.intance.currentDateTime.Hour && this.fermentMinutes <= DayCycle.intance.currentDateTime.Minute) || (this.fermentSeason == DayCycle.intance.currentDateTime.currentSession && this.fermentDate == DayCycle.intance.currentDateTime.Date && this.fermentHour < DayCycle.intance.currentDateTime.Hour) || (this.fermentDate < DayCycle.intance.currentDateTime.Date && this.fermentSeason == DayCycle.intance.currentDateTime.currentSession) || (this.fermentSeason != DayCycle.intance.currentDateTime.currentSession && this.fermentDays == 0 && this.fermentHour == DayCycle.intance.currentDateTime.Hour && this.fermentMinutes <= DayCycle.intance.currentDateTime.Minute) || (this.fermentSeason != DayCycle.intance.currentDateTime.currentSession && this.fermentDays == 0 && this.fermentHour < DayCycle.intance.currentDateTime.Hour) || (this.fermentSeason != DayCycle.intance.currentDateTime.currentSession && (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != this.fermentSeason);
	}

	/// <summary>
	/// Fills the info panel from hudInformation, using the slot's own id or type when the name or
	/// type is empty. The Health line appears only when health is above 0. The four season icons
	/// appear only for Seeds. The panel is placed at the slot plus HID_offSet scaled by
	/// AspectRatio.
	/// </summary>
	public void resetHIDDetail(Transform pos, HUDBasicInformation obj, HUDItem temp)
	{
		this.HID_Detail.gameObject.SetActive(true);
		this.HID_Detail.text = obj.ItemDetail + "\n" + ((obj.Health > 0) ? ("\nHealth : " + obj.Health) : string.Empty) + "\n";
		this.HID_Title.text = (obj.ItemName.Equals(string.Empty) ? temp.itemId : obj.ItemName);
		this.HID_Type.text = (obj.ItemType.Equals(string.Empty) ? temp.itemType : obj.ItemType);
		string text = obj.ItemType.Equals(string.Empty) ? temp.itemType : obj.ItemType;
		if (text.Equals("Seeds"))
		{
			this.HID_SP.gameObject.SetActive(obj.isSeasonShow);
			this.HID_SU.gameObject.SetActive(obj.isSeasonShow);
			this.HID_FA.gameObject.SetActive(obj.isSeasonShow);
			this.HID_SS.gameObject.SetActive(obj.isSeasonShow);
			this.HID_SP.color = ((!obj.isSP) ? this.HID_DeactiveColor : this.HID_ActiveColor);
			this.HID_SU.color = ((!obj.isSU) ? this.HID_DeactiveColor : this.HID_ActiveColor);
			this.HID_FA.color = ((!obj.isFA) ? this.HID_DeactiveColor : this.HID_ActiveColor);
			this.HID_SS.color = ((!obj.isSS) ? this.HID_DeactiveColor : this.HID_ActiveColor);
		}
		else
		{
			this.HID_SP.gameObject.SetActive(false);
			this.HID_SU.gameObject.SetActive(false);
			this.HID_FA.gameObject.SetActive(false);
			this.HID_SS.gameObject.SetActive(false);
		}
		this.HID_Detail.transform.position = pos.position + this.HID_offSet * GameManager.AspectRatio;
	}

	public void HideHID()
	{
		this.HID_Detail.gameObject.SetActive(false);
	}

	/// <summary>
	/// Copies the real inventory in by index. A chest entry holding an empty string becomes a blank
	/// HUDItem.
	/// </summary>
	public void OnLoadItem(string[] citem)
	{
		for (int i = 0; i < this.inventoryItems.Count; i++)
		{
			this.inventoryItems[i].setSavaString(this.mainInventoryItems[i].getSaveString());
		}
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (!citem[i].Equals(string.Empty))
			{
				this.chestItem[i].setSavaString(citem[i]);
			}
			else
			{
				this.chestItem[i].setSavaString(JsonUtility.ToJson(new HUDItem()));
			}
		}
		this.UpdateUnloackedBagsBG();
	}

	/// <summary>
	/// Copies the working inventory back and skips null slots. Empty chest slots become empty
	/// strings, which OnLoadItem turns back into blank items.
	/// </summary>
	public void OnUnloadItem()
	{
		for (int i = 0; i < this.inventoryItems.Count; i++)
		{
			if (this.inventoryItems[i] != null)
			{
				this.mainInventoryItems[i].setSavaString(this.inventoryItems[i].getSaveString());
			}
		}
		string[] chestSaveStrings = new string[this.chestItem.Count];
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			chestSaveStrings[i] = (this.chestItem[i].isEmpty ? string.Empty : this.chestItem[i].getSaveString());
		}
		// onChestUIClose must already be set by openChest.
		this.onChestUIClose(chestSaveStrings);
	}

	/// <summary>
	/// Colours slots 7 to 13 and 21 to 27 white when unlocked and black when not. For example, with
	/// FirstBagSize 10, slots 7 to 9 are white and 10 to 13 are black.
	/// </summary>
	private void UpdateUnloackedBagsBG()
	{
		for (int i = 7; i < 14; i++)
		{
			if (i < HUDBagPack.intance.FirstBagSize)
			{
				this.inventoryItems[i].GetComponent<UISprite>().color = UnityEngine.Color.white;
			}
			else
			{
				this.inventoryItems[i].GetComponent<UISprite>().color = UnityEngine.Color.black;
			}
		}
		for (int i = 21; i < 28; i++)
		{
			if (i < HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize)
			{
				this.inventoryItems[i].GetComponent<UISprite>().color = UnityEngine.Color.white;
			}
			else
			{
				this.inventoryItems[i].GetComponent<UISprite>().color = UnityEngine.Color.black;
			}
		}
	}

	/// <summary>
	/// Turns each slot whose itemId contains "Rock" into dustPrefab's type and id. The count is
	/// kept, so each rock becomes one dust. The icon is child index 2 of the slot.
	/// </summary>
	public void createWine()
	{
		for (int i = 0; i < this.chestItem.Count; i++)
		{
			if (this.chestItem[i].itemId.Contains("Rock"))
			{
				this.chestItem[i].itemType = this.dustPrefab.basicType;
				this.chestItem[i].itemId = this.dustPrefab.basicId;
				this.chestItem[i].transform.GetChild(2).GetComponent<UI2DSprite>().sprite2D = this.dustPrefab.GetComponent<SpriteRenderer>().sprite;
			}
		}
	}
}
