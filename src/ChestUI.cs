/*
 * Runs a chest window with two grids of HUDItem slots: a working copy of the player's inventory
 * and the chest's own slots. openChest copies the main inventory and the chest's save strings into
 * these slots, and closeChest writes them back and passes the chest strings to the caller's
 * callback. Start wires press, release and hover handlers on each non-tool slot that has a
 * UIEventTrigger. Update turns a press held past longPress into a pick-up, moves the held stack
 * with the mouse and samples the Ctrl, Shift and right-button state. The release handlers then
 * merge, swap, split or return the held stack, and Ctrl+press moves a whole stack to the other
 * side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestUI : MonoBehaviour {

	public List<HUDItem> mainInventoryItems;
	public List<HUDItem> inventoryItems;
	public List<HUDItem> chestItem;
	public UITweener popUpTween;
	public GameObject colliderMask;
	public UI2DSprite selectedItemSprite;
	/// <summary>
	/// True while the open or close fade runs, and openChest ignores calls while it is set; the
	/// popUpTween finish handler added in Start clears it.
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
	/// Seconds a press must last before Update picks the stack up; at 0.01 almost any press that
	/// lasts past a frame counts.
	/// </summary>
	float longPress = 0.01f;
	/// <summary>
	/// Start sets this only on the first instance; later instances leave it pointing at the first.
	/// </summary>
	public static ChestUI intance;
	float pressTime;

	/// <summary>
	/// Source slot of the held stack; it must be set before selectedItem is assigned, because the
	/// setter reads its count.
	/// </summary>
	HUDItem lastSelect;
	HUDItem pressedItem;
	/// <summary>
	/// Drop target; it is set by drag-over, or by hover while the right button is held, and every
	/// release clears it.
	/// </summary>
	HUDItem howerItem;

	Vector2 selectedItemPosition;

	/// <summary>
	/// Save string of the held stack taken at pick-up, so its count stays the full original stack
	/// while the source slot shrinks.
	/// </summary>
	string _selectedItem;

	Action<string[]> onChestUIClose;
	/// <summary>
	/// Reads true while a stack is held; its setter only shows or hides the mask and the drag
	/// sprite and leaves the held string alone.
	/// </summary>
	public bool isItemSelected {
		get {
			return !_selectedItem.Equals (string.Empty);
		} set {
			colliderMask.SetActive (value);
			selectedItemSprite.gameObject.SetActive (value);
		}
	}

	/// <summary>
	/// Assigning empty drops the selection and zeroes the held count. Assigning a save string loads
	/// the item's prefab from itemType\itemId for the drag sprite and sets how many units are held.
	/// </summary>
	string selectedItem {
		get {
			return _selectedItem;
		} set {
			if (value.Equals (string.Empty) || value == null) {
				_selectedItem = string.Empty;
				colliderMask.SetActive (false);
				selectedItemSprite.gameObject.SetActive (false);
				noOfSelectedItem = 0;
			} else {
				_selectedItem = value;
				GameObject itemPrefab = Resources.Load<GameObject> (JsonUtility.FromJson<DataHUDItem> (value).itemType + @"\" + JsonUtility.FromJson<DataHUDItem> (value).itemId);
				selectedItemSprite.sprite2D = itemPrefab.GetComponentInChildren<SpriteRenderer> ().sprite;
				colliderMask.SetActive (true);
				selectedItemSprite.gameObject.SetActive (true);
				// Right button with Shift takes half by integer division, so a stack of 7 gives 3;
				// the right button alone takes 1; a plain press takes the whole stack.
				noOfSelectedItem = isRightClick && isShiftClicked ? lastSelect.NoOfItem / 2 : isRightClick ? 1 : lastSelect.NoOfItem;
			}
		}
	}
	/// <summary>
	/// Update refreshes these three flags only while nothing is held, so the modifiers in force at
	/// pick-up stay in force until release.
	/// </summary>
	bool ctrlClicked;
	bool isRightClick;
	bool isShiftClicked;

	/// <summary>
	/// Units carried by the drag; Update subtracts this from the source slot's original count every
	/// frame.
	/// </summary>
	int noOfSelectedItem;

	public void Start ()
	{
		if (ChestUI.intance == null) {
			ChestUI.intance = this;
		}
		// Must not be null, because the isItemSelected getter calls Equals on it.
		_selectedItem = string.Empty;
		EventDelegate.Add (popUpTween.onFinished, () => {
			isPlaying = false;
		});
		for (int i = 0; i < inventoryItems.Count; i++) {
			var item = inventoryItems [i];
			// Tool slots and slots without a UIEventTrigger get no handlers. For the rest, the
			// listed events are cleared so that only the handlers below run.
			if (!item.isTool && item.GetComponent<UIEventTrigger> () != null) {

				item.GetComponent<UIEventTrigger> ().onDragStart.Clear ();
				item.GetComponent<UIEventTrigger> ().onDrag.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragEnd.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragOut.Clear ();
				item.GetComponent<UIEventTrigger> ().onDoubleClick.Clear ();
				item.GetComponent<UIEventTrigger> ().onHoverOver.Clear ();
				item.GetComponent<UIEventTrigger> ().onHoverOut.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragOver.Clear ();
				// Dragging across a slot marks it as the drop target.
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onDragOver, () => {
					howerItem = item;
				});
				item.GetComponent<UIEventTrigger> ().onPress.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onPress, () => {
					pressTime = Time.time;
					pressedItem = item;
					// Ctrl+press moves the slot's whole stack into the chest.
					if (ctrlClicked && item.NoOfItem > 0) {
						bool isTransfered = false;
						int chunk = item.NoOfItem;
						while (chunk > 0) {
							// List order decides which slot fills next: the first chest slot that
							// holds the same item with room left, or that is empty.
							HUDItem targetSlot = chestItem.Find ((obj) => {
								return (((obj.itemType.Equals (item.itemType) && obj.itemId.Equals (item.itemId)) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty));
							});
							if (targetSlot == null) {
								break;
							}
							// Moves at most the room left under BAG_MAX_LIMIT. For example, 30
							// units sent to a slot with room for 5 move 5 units, and the other 25
							// go round the loop to the next slot.
							int size = (targetSlot.NoOfItem + chunk > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - targetSlot.NoOfItem : chunk);
							if (targetSlot.isEmpty) {
								targetSlot.setSavaString (item.getSaveString ());
								targetSlot.NoOfItem = size;
							} else {
								targetSlot.NoOfItem += size;
							}
							chunk -= size;
							isTransfered = true;
						}
						// The source keeps the units still left in the chunk when the targets ran out
						// partway.
						if (isTransfered) {
							item.NoOfItem = chunk;
						} else {
							// Nothing moved because no chest slot qualified, so the source is left
							// as it was.
							MessageToast.intance.showToast ("All chest bag  is Full !!", 2, 0.5f, 0.25f);
						}
					}
				        
				});
				item.GetComponent<UIEventTrigger> ().onRelease.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onRelease, () => {
					// Only a held stack is dropped; a release without one just clears the tracking
					// state at the end.
					if (isItemSelected) {
						// Releasing the right button over the source slot adds one more unit to
						// the held count, up to the original stack size. It then returns early so
						// the selection survives for the next right click.
						if (isRightClick && howerItem.Equals (lastSelect)) {
							DataHUDItem currentSelected = JsonUtility.FromJson<DataHUDItem> (selectedItem);
							noOfSelectedItem = noOfSelectedItem < currentSelected.noOfItem ? noOfSelectedItem + 1 : noOfSelectedItem;
							return;
						} else {
							MonoBehaviour.print ("ON release inventory items");
							if (howerItem != null && !howerItem.Equals (lastSelect)) {
								// Bag rule: item types in firstBagTypes may land only in slots
								// below FirstBagSize. Other types may land only in the unlocked
								// second-bag range, which starts at SECOND_BAG_START.
								bool firstBag = HUDItem.firstBagTypes.Contains (lastSelect.itemType);
								var firstBagLimit = HUDBagPack.intance.FirstBagSize ;
								var secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
								var hoverItemIndex = inventoryItems.IndexOf (howerItem);
								if (inventoryItems.Contains (howerItem)) {
									if (((firstBag) && (hoverItemIndex < firstBagLimit)) || ((!firstBag) && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (hoverItemIndex < secondBagLimit))) {
										firstBag = HUDItem.firstBagTypes.Contains (lastSelect.itemType);
										var keepHoverItemIndex = inventoryItems.IndexOf (howerItem);
										if (((firstBag) && (keepHoverItemIndex < firstBagLimit)) || ((!firstBag) && (keepHoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (keepHoverItemIndex < secondBagLimit))) {
											if (howerItem.isEmpty) {
												// A right-button or Shift pick-up dropped on an
												// empty slot places only the held units; the source
												// keeps the remainder that Update already gave it.
												if (isRightClick || isShiftClicked) {
													howerItem.setSavaString (selectedItem);
													howerItem.NoOfItem = noOfSelectedItem;
													selectedItem = string.Empty;
													// The jump skips the merge and swap steps below.
													goto JUMP;
												}
											}
											var hoverData = howerItem.getSaveString ();
											// Same item: the stacks merge when the sum stays below
											// BAG_MAX_LIMIT. A sum equal to or above the limit is
											// refused, and the held units are added back to the
											// source.
											if (howerItem.itemType.Equals (lastSelect.itemType) && howerItem.itemId.Equals (lastSelect.itemId)) {
												if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT) {
													howerItem.NoOfItem += noOfSelectedItem;
													// A source emptied by the merge is reset to a blank
													// HUDItem so that it reads as empty.
													if (lastSelect.NoOfItem == 0) {
														lastSelect.setSavaString (JsonUtility.ToJson (new HUDItem ()));
													}
												} else {
													lastSelect.NoOfItem += noOfSelectedItem;

												}

											} else {
												// Different item, or an empty target on a plain
												// drag: the slots swap. The target takes the held
												// string and the source takes the target's old data.
												howerItem.setSavaString (selectedItem);
												selectedItem = string.Empty;
												lastSelect.setSavaString (hoverData);
											}
										JUMP:
											;
										} else {
											// The target is outside the allowed bag range, so the
											// source gets back its original save string, full
											// count included.
											lastSelect.setSavaString (selectedItem);
											selectedItem = string.Empty;
										}
									} else {
										lastSelect.setSavaString (selectedItem);
										selectedItem = string.Empty;
									}

								} else {
									// A chest target has no bag rule, so only split placement,
									// merge or swap apply.
									if (howerItem.isEmpty) {
										if (isRightClick || isShiftClicked) {
											howerItem.setSavaString (selectedItem);
											howerItem.NoOfItem = noOfSelectedItem;
											selectedItem = string.Empty;
											goto JUMP;
										}
									}
									var hoverData = howerItem.getSaveString ();
									if (howerItem.itemType.Equals (lastSelect.itemType) && howerItem.itemId.Equals (lastSelect.itemId)) {
										if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT) {
											howerItem.NoOfItem += noOfSelectedItem;
											if (lastSelect.NoOfItem == 0) {
												lastSelect.setSavaString (JsonUtility.ToJson (new HUDItem ()));
											}
										} else {
											lastSelect.NoOfItem += noOfSelectedItem;

										}
									} else {
										howerItem.setSavaString (selectedItem);
										selectedItem = string.Empty;
										lastSelect.setSavaString (hoverData);
									}
								JUMP:
									;
								}
							} else {

								// With no target, or a drop back on its own source, the stack
								// returns unchanged.
								lastSelect.setSavaString (selectedItem);
								selectedItem = string.Empty;
							}
						}
						isRightClick = false;
						isShiftClicked = false;
					}
					// Reached on every release except the right-click increment. Clearing
					// selectedItem also zeroes the held count, so Update stops adjusting the
					// source.
					howerItem = null;
					selectedItem = string.Empty;
					pressedItem = null;
				});

				item.GetComponent<UIEventTrigger> ().onHoverOver.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onHoverOver, () => {
					if (!item.isEmpty && !item.isTool) {
						// The prefab under Resources at itemType\itemId supplies the hover dialog
						// text.
						BasicObject prefab = Resources.Load<BasicObject> (item.itemType + @"\" + item.itemId);
						if (prefab != null) {
							item.GetComponentInChildren<UI2DSprite> ().transform.localScale = new Vector3 (1.1f,1.1f,0);
							resetHIDDetail (item.transform,prefab.hudInformation, item);
						} 
						// Moving over a filled slot with the right button held and nothing in hand
						// picks up from that slot. lastSelect is set first because the
						// selectedItem setter reads its count.
						if (isRightClick && !isItemSelected) {
							lastSelect = item;
							pressedItem = item;
							selectedItem = item.getSaveString ();
						}
					} 
					// While the right button is down, hover rather than drag-over tracks the drop
					// target.
					if (isRightClick) {
						howerItem = item;
					}
				});
				item.GetComponent<UIEventTrigger> ().onHoverOut.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onHoverOut, () => {
					item.GetComponentInChildren<UI2DSprite> ().transform.localScale = new Vector3 (1.0f,1.0f,0);
					HideHID ();
				});

			}
		}

		for (int i = 0; i < chestItem.Count; i++) {
			var item = chestItem [i];
			if (!item.isTool && item.GetComponent<UIEventTrigger> () != null) {

				item.GetComponent<UIEventTrigger> ().onDragStart.Clear ();
				item.GetComponent<UIEventTrigger> ().onDrag.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragEnd.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragOut.Clear ();
				item.GetComponent<UIEventTrigger> ().onDoubleClick.Clear ();
				item.GetComponent<UIEventTrigger> ().onHoverOver.Clear ();
				item.GetComponent<UIEventTrigger> ().onHoverOut.Clear ();
				item.GetComponent<UIEventTrigger> ().onDragOver.Clear ();
				EventDelegate.Add(item.GetComponent<UIEventTrigger>().onDragOver, () => {
					print(item.name);
					howerItem = item;
				});
				item.GetComponent<UIEventTrigger> ().onPress.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onPress, () => {
					pressTime = Time.time;
					pressedItem = item;
					print ("=== ON PRESS" + ctrlClicked);
					// Ctrl+press on a chest slot moves its stack into the inventory copy and obeys
					// the bag rule.
					if (ctrlClicked && item.NoOfItem > 0) {
						bool isTransfered = false;
						bool firstBag = HUDItem.firstBagTypes.Contains (item.itemType);
						var firstBagLimit = HUDBagPack.intance.FirstBagSize ;
						var secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
						int chunk = item.NoOfItem;
						while (chunk > 0) {
							HUDItem targetSlot = null;
							if (firstBag) {
								targetSlot = inventoryItems.Find ((obj) => {
									// A matching partial stack qualifies anywhere in the
									// inventory. An empty slot qualifies only below FirstBagSize
									// for first-bag types, or inside the unlocked second-bag range
									// for other types.
									return (((obj.itemType.Equals (item.itemType) && obj.itemId.Equals (item.itemId)) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && inventoryItems.IndexOf (obj) < firstBagLimit));
								});
							} else {
								targetSlot = inventoryItems.Find ((obj) => {
									return (((obj.itemType.Equals (item.itemType) && obj.itemId.Equals (item.itemId)) && obj.NoOfItem < HUDBagPack.BAG_MAX_LIMIT) || (obj.isEmpty && inventoryItems.IndexOf (obj) >= HUDBagPack.SECOND_BAG_START && inventoryItems.IndexOf (obj) < secondBagLimit));
								});
							}
							if (targetSlot == null) {
								break;
							}
							int size = (targetSlot.NoOfItem + chunk > HUDBagPack.BAG_MAX_LIMIT ? HUDBagPack.BAG_MAX_LIMIT - targetSlot.NoOfItem : chunk);
							if (targetSlot.isEmpty) {
								targetSlot.setSavaString (item.getSaveString ());
								targetSlot.NoOfItem = size;
							} else {
								targetSlot.NoOfItem += size;
							}
							chunk -= size;
							isTransfered = true;
						}
						if (isTransfered) {
							item.NoOfItem = chunk;
						} else {
							// The toast names the bag that the item's type belongs to.
							MessageToast.intance.showToast ("Your " + (firstBag ? "First" : "Second") + " Bag inventory is Full !!", 2, 0.5f, 0.25f);
						}
					}

				});
				item.GetComponent<UIEventTrigger> ().onRelease.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onRelease, () => {
					MonoBehaviour.print ("ON release chest items");
					if (isItemSelected) {
						print ("HOVER ITEM " + (howerItem == null ? string.Empty : howerItem.getSaveString ()));
						print ("LAST ITEM " + (lastSelect == null ? string.Empty : lastSelect.getSaveString ()));
						// Same rules as on release over inventory slots: right-click increment
						// over the source, bag check for inventory targets, then split, merge,
						// swap or return.
						if (isRightClick && howerItem.Equals (lastSelect)) {
							DataHUDItem currentSelected = JsonUtility.FromJson<DataHUDItem> (selectedItem);
							noOfSelectedItem = noOfSelectedItem < currentSelected.noOfItem ? noOfSelectedItem + 1 : noOfSelectedItem;
							return;
						} else {
							if (howerItem != null && !howerItem.Equals (lastSelect)) {
								bool firstBag = HUDItem.firstBagTypes.Contains (lastSelect.itemType);
								var firstBagLimit = HUDBagPack.intance.FirstBagSize ;
								var secondBagLimit = HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize;
								print ("Bag Limits ===>" + firstBagLimit + "secondBagLimit==>" + secondBagLimit);
								var hoverItemIndex = inventoryItems.IndexOf (howerItem);
								if (inventoryItems.Contains (howerItem)) {
									print ("inside farming hoverItemIndex" + hoverItemIndex);
									print ("===> (firstBag && hoverItemIndex < firstBagLimit) " + ((firstBag) && (hoverItemIndex < firstBagLimit)));
									print ("===> (!firstBag && hoverItemIndex >= 14 && hoverItemIndex < secondBagLimit) " + ((!firstBag) && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (hoverItemIndex < secondBagLimit)));
									if (((firstBag) && (hoverItemIndex < firstBagLimit)) || ((!firstBag) && (hoverItemIndex >= HUDBagPack.SECOND_BAG_START) && (hoverItemIndex < secondBagLimit))) {
										if (howerItem.isEmpty) {
											if (isRightClick || isShiftClicked) {
												howerItem.setSavaString (selectedItem);
												howerItem.NoOfItem = noOfSelectedItem;
												selectedItem = string.Empty;
												goto JUMP;
											}
										}
										var hoverData = howerItem.getSaveString ();
										if (howerItem.itemType.Equals (lastSelect.itemType) && howerItem.itemId.Equals (lastSelect.itemId)) {
											if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT) {
												howerItem.NoOfItem += noOfSelectedItem;
											} else {
												lastSelect.NoOfItem += noOfSelectedItem;
											}
										} else {
											howerItem.setSavaString (selectedItem);
											selectedItem = string.Empty;
											lastSelect.setSavaString (hoverData);  
										}
									JUMP:
										;
									} else {
										lastSelect.setSavaString (selectedItem);
										selectedItem = string.Empty;
									}

								} else {
									if (howerItem.isEmpty) {
										if (isRightClick || isShiftClicked) {
											howerItem.setSavaString (selectedItem);
											howerItem.NoOfItem = noOfSelectedItem;
											selectedItem = string.Empty;
											goto JUMP;
										}
									}
									var hoverData = howerItem.getSaveString ();
									if (howerItem.itemType.Equals (lastSelect.itemType) && howerItem.itemId.Equals (lastSelect.itemId)) {
										if (howerItem.NoOfItem + noOfSelectedItem < HUDBagPack.BAG_MAX_LIMIT) {
											howerItem.NoOfItem += noOfSelectedItem;
										} else {
											lastSelect.NoOfItem += noOfSelectedItem;
										}
									} else {
										howerItem.setSavaString (selectedItem);
										selectedItem = string.Empty;
										lastSelect.setSavaString (hoverData);

									}
								JUMP:
									;
								}

							} else {
								lastSelect.setSavaString (selectedItem);
								selectedItem = string.Empty;
							}
						}
						isRightClick = false;
						isShiftClicked = false;
					}
					howerItem = null;
					selectedItem = string.Empty;
					pressedItem = null;
				});

				item.GetComponent<UIEventTrigger> ().onHoverOver.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onHoverOver, () => {
					if (!item.isEmpty && !item.isTool) {
						BasicObject prefab = Resources.Load<BasicObject> (item.itemType + @"\" + item.itemId);
						if (prefab != null) {
							resetHIDDetail (item.transform, prefab.hudInformation, item);
							item.GetComponentInChildren<UI2DSprite> ().transform.localScale = new Vector3 (1.1f,1.1f,0);
						} 
						if (isRightClick && !isItemSelected) {
							lastSelect = item;
							pressedItem = item;
							selectedItem = item.getSaveString ();
						}
					} 
					if (isRightClick) {
						howerItem = item;
					}
				});
				item.GetComponent<UIEventTrigger> ().onHoverOut.Clear ();
				EventDelegate.Add (item.GetComponent<UIEventTrigger> ().onHoverOut, () => {
					HideHID ();
				
					item.GetComponentInChildren<UI2DSprite> ().transform.localScale = new Vector3 (1.0f,1.0f,0);
				});

			}
		}

	}

	/// <summary>
	/// Ignored while a fade runs or the chest is already open. Setting GameManager.isMenuOpen lets
	/// Update run, and onend later receives the chest's save strings from closeChest.
	/// </summary>
	public void openChest(string[] citem, Action<string[]> onend){
		if (isPlaying || isopen) {
			return;
		}
		isopen = true;
		GameManager.isMenuOpen = isopen;
		GetComponent<TweenAlpha> ().Toggle ();
		isPlaying = true;

		onChestUIClose = onend;
		OnLoadItem (citem);
	}
	public void closeChest(){
		// A stack still dragged goes back to its slot before the slots are saved.
		if (isItemSelected) {
			lastSelect.setSavaString (selectedItem);
			selectedItem = string.Empty;
		}
		isopen = false;
		GameManager.isMenuOpen = isopen;
		// OnUnloadItem invokes the callback stored by openChest, so closeChest needs a prior
		// openChest.
		OnUnloadItem ();
		GetComponent<TweenAlpha> ().Toggle ();
		// Stays set until the popUpTween finish handler clears it, which blocks a reopen during
		// the fade.
		isPlaying = true;
	}

	void Update ()
	{
		// Nothing below runs while GameManager.isMenuOpen is false.
		if (!GameManager.isMenuOpen) {
			return;
		}

		// A press becomes a pick-up once longPress has passed, provided that nothing is held, the
		// slot has items, no drop target is tracked and the right button was not down.
		if (Time.time - pressTime > longPress && !isItemSelected && pressedItem != null && !pressedItem.isEmpty && howerItem == null && !isRightClick) {
			lastSelect = pressedItem;
			selectedItem = pressedItem.getSaveString ();
			pressedItem = null;
		} 

		if (isItemSelected) {
			selectedItemPosition = GameManager.uiCameraMousePosition;
			// The drag sprite sits slightly left of and above the cursor.
			selectedItemPosition.x -= 0.05f;
			selectedItemPosition.y += 0.05f;
			selectedItemSprite.transform.position = selectedItemPosition;

			int selectedCount = 0;
			if (lastSelect != null) {
				selectedCount = noOfSelectedItem;
				// The source shows the original count minus the held units; for example, a stack
				// of 10 with 3 held shows 7.
				DataHUDItem currentSelected = JsonUtility.FromJson<DataHUDItem> (selectedItem);
				lastSelect.NoOfItem = currentSelected.noOfItem - selectedCount;
			}
			selectedItemSprite.GetComponentInChildren<UILabel> ().text = string.Empty + selectedCount;
			// Returning here leaves the modifier flags as they were at pick-up.
			return;

		} else if (Input.anyKey) {
			// Any key pressed without Ctrl down hides the hover dialog.
			if (!(Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl))) { 
				HideHID();
			}
		}
		ctrlClicked = (Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl));
		isRightClick = Input.GetMouseButton (1);
		isShiftClicked = (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift));

	}

	public void LateUpdate(){
		// Releasing Escape closes an open chest; GetKeyUp is true only in the frame of the
		// release.
		if (isopen && Input.GetKeyUp (KeyCode.Escape)) {
			closeChest ();
		}
	}

	/// <summary>
	/// Fills and places the hover dialog. A Health line appears only when Health is above 0, and
	/// the item id and type stand in for an empty name and type.
	/// </summary>
	public void resetHIDDetail(Transform pos, HUDBasicInformation obj, HUDItem temp){
		HID_Detail.gameObject.SetActive (true);
		HID_Detail.text = obj.ItemDetail + "\n" + (obj.Health > 0 ? "\nHealth : " + obj.Health : string.Empty)+"\n";
		HID_Title.text = obj.ItemName.Equals (string.Empty)?temp.itemId:obj.ItemName;
		HID_Type.text = obj.ItemType.Equals(string.Empty)?temp.itemType:obj.ItemType;

		string type = obj.ItemType.Equals(string.Empty)?temp.itemType:obj.ItemType;
		// Season markers appear only for the type Seeds; isSeasonShow decides whether they show,
		// and each marker is tinted active or inactive by its own flag.
		if (type.Equals("Seeds")) {
			HID_SP.gameObject.SetActive (obj.isSeasonShow);
			HID_SU.gameObject.SetActive (obj.isSeasonShow);
			HID_FA.gameObject.SetActive (obj.isSeasonShow);
			HID_SS.gameObject.SetActive (obj.isSeasonShow);
			HID_SP.color = (obj.isSP) ? HID_ActiveColor : HID_DeactiveColor;
			HID_SU.color = (obj.isSU) ? HID_ActiveColor : HID_DeactiveColor;
			HID_FA.color = (obj.isFA) ? HID_ActiveColor : HID_DeactiveColor;
			HID_SS.color = (obj.isSS) ? HID_ActiveColor : HID_DeactiveColor;

		} else {
			HID_SP.gameObject.SetActive (false);
			HID_SU.gameObject.SetActive (false);
			HID_FA.gameObject.SetActive (false);
			HID_SS.gameObject.SetActive (false);
		}
		// The offset is scaled by GameManager.AspectRatio before it is added to the slot position.
		HID_Detail.transform.position = (pos.position+ HID_offSet*GameManager.AspectRatio);
	}
	public void HideHID(){
		HID_Detail.gameObject.SetActive (false);
	}

	/// <summary>
	/// Copies the main inventory into the working slots by index, so mainInventoryItems must be at
	/// least as long as inventoryItems, and citem at least as long as chestItem.
	/// </summary>
	public void OnLoadItem(string[] citem){
		for (int i = 0; i < inventoryItems.Count; i++) {
			inventoryItems [i].setSavaString (mainInventoryItems [i].getSaveString ());
		}
		for (int i = 0; i < chestItem.Count; i++) {
			// Null or empty chest entries become a blank HUDItem.
			if (!string.IsNullOrEmpty (citem [i])) {
				chestItem [i].setSavaString (citem [i]);
			} else {
				chestItem [i].setSavaString(JsonUtility.ToJson (new HUDItem ()));
			}
		}
		UpdateUnloackedBagsBG ();
	}

	public void OnUnloadItem(){
		for (int i = 0; i < inventoryItems.Count; i++) {
			mainInventoryItems [i].setSavaString (inventoryItems [i].getSaveString ());
		}
		string[] chestSaveStrings = new string[chestItem.Count];
		for (int i = 0; i < chestItem.Count; i++) {
			// Empty slots are saved as empty strings, which OnLoadItem turns back into blank
			// slots.
			chestSaveStrings[i] = chestItem [i].isEmpty ? string.Empty : chestItem [i].getSaveString ();
		}
		onChestUIClose.Invoke (chestSaveStrings);
	}

	/// <summary>
	/// Tints the lockable slots. Indices 7 to 13 are white when below FirstBagSize and black
	/// otherwise, and indices 21 to 27 are tinted the same way against the end of the second bag.
	/// With FirstBagSize 10, slots 7 to 9 show white and slots 10 to 13 show black.
	/// </summary>
	private void UpdateUnloackedBagsBG(){
		for (int i = 7; i < 14; i++) {
			if (i < HUDBagPack.intance.FirstBagSize) {
				inventoryItems [i].GetComponent<UISprite> ().color = Color.white;
			} else {
				inventoryItems [i].GetComponent<UISprite> ().color = Color.black;
			}
		}
		for (int i = 21; i < 28; i++) {
			if (i < HUDBagPack.SECOND_BAG_START + HUDBagPack.intance.SecondBagSize) {
				inventoryItems [i].GetComponent<UISprite> ().color = Color.white;
			} else {
				inventoryItems [i].GetComponent<UISprite> ().color = Color.black;
			}
		}
	}
}
