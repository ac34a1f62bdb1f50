/*
 * Runs a vendor shop window. Opening parses the vendor's stock JSON, then either picks the entries
 * to show for the current season or reloads the pick saved earlier that day, and builds two card
 * grids: one for schematics and vendor goods, and one for upgrades. Selecting a card fills the
 * side panel. Buying charges gold, adds reputation to the vendor and its race, and sends the item
 * to the 3D printer, the crafting grid or the bag. Closing saves the shown pick to a per-vendor
 * file, hands the updated stock back as JSON through the callback given at open, and clears the
 * lists. vendorName and raceNo, set at open, are shared by the reputation, purchase and file code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shape of the stock JSON passed to OpenVendorSellUI and returned on close; this class reads and
/// writes items and upgradeItems, and does not set randomVendorItems when writing.
/// </summary>
[Serializable]
public class VendorData
{
	public List<PrintItemData> items;
	public List<PrintItemData> upgradeItems;
	public List<PrintItemData> randomVendorItems;
}

public class VendorSellUI : MonoBehaviour
{
	private bool isOpen = false;
	private bool isPlaying = false;
	/// <summary>
	/// Set false by OpenVendorSellUI so the next Update resets the scroll bar to the top once, then
	/// set back to true.
	/// </summary>
	private bool isReady = true;
	public UITweener popUpTween;
	/// <summary>
	/// Only the first component to run Start is kept as the shared instance.
	/// </summary>
	public static VendorSellUI instance;
	public UILabel displayText;
	public UI2DSprite displayIcon;
	/// <summary>
	/// Full stock parsed from the vendor JSON; OnUnLoadData hands this list back, so removing an
	/// entry here drops it from the saved stock.
	/// </summary>
	public List<PrintItemData> printItems;
	/// <summary>
	/// Entries actually shown in the item grid for this visit: the season-filtered subset of
	/// printItems or the list reloaded from the per-vendor file, then trimmed by setSeedAmount and
	/// setWineAmount.
	/// </summary>
	public List<PrintItemData> sessionPrintItem;
	public List<PrintItemData> upgradeItems;

	/// <summary>
	/// Ids that, once bought, go to the crafting grid instead of the 3D printer; matched on Id
	/// alone.
	/// </summary>
	public List<string> craftItems;
	public string craftItemLoadString;

	public UIGrid piGrid;
	public UIGrid upgrdeGrid;

	/// <summary>
	/// Callback given at open; receives the stock JSON when the window closes.
	/// </summary>
	private Action<string> onVendorUIClose;
	public GameObject itemPrefeb;

	public PrintItem selectedPrintItem;
	public GameObject selectedObject;

	public UILabel sellPrice;
	public UILabel raceRepAdd;
	public UILabel vendorRepAdd;
	public GameObject image;

	public string vendorName;
	public UILabel vendorRep;
	public UILabel vendorXP;
	public UILabel raceRep;

	private Sprite vendorIcon;

	private int raceNo;
	public bool isOpenFirstTime = true;
	/// <summary>
	/// While false, Update pins the scroll bar to 0 every frame; initUpgradeGrid sets it true after
	/// the tween settles and CloseVendorSellUI clears it.
	/// </summary>
	public bool upgradeGridSetup = false;

	public randomItemControl myItemControl;

	/// <summary>
	/// Fraction of a price added as reputation, keyed by vendorName; e.g. a 200-gold purchase adds
	/// 200 * 0.1 = 20 to both vendor and race reputation. A vendorName missing from this dictionary
	/// makes the indexer throw KeyNotFoundException.
	/// </summary>
	public Dictionary<string, float> reputationMultiple = new Dictionary<string, float>
	{
			{ "Brock",0.1f },
			{ "Dagoba",0.1f},
			{ "Emerald",0.1f},
			{ "Marla",0.1f},
			{ "Sarmon",0.1f},
			{ "Sillion",0.1f},
			{ "Slarah",0.1f},
			{ "Stinky",0.1f},
			{ "Thornla",0.1f},
			{ "Trunk",0.1f},
			{ "Zaragon",0.1f}
	};

	#region Hover Over Information Dialog
	[Header("Hower Informaition Dialog")]
	//SideBar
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
	#endregion
	#region Right Panel Information Dialog

	[Header("Right Informaition Dialog")]
	public UILabel rightItemName;
	public UILabel rightItemType;
	public UILabel rightItemDesc;
	public UISprite R_HID_SP;
	public UISprite R_HID_SU;
	public UISprite R_HID_FA;
	public UISprite R_HID_SS;
	public UI2DSprite rightItemIcon;
	/// <summary>
	/// Hud data of the card last shown by UpdateSelectedUI; BuyPrinterItem reads its season flags.
	/// </summary>
	HUDBasicInformation selectedHBI;
	#endregion

	public Sprite schematicSprite;
	public Sprite upgradeSprite;

	// Use this for initialization
	void Start()
	{
		// The randomItemControl on the same object holds the shop time and random-item list that
		// OnLoadData and OnUnLoadData use.
		myItemControl = GetComponent<randomItemControl>();
		displayIcon.sprite2D = vendorIcon;
		if (instance == null)
		{
			instance = this;
		}

		// Each time the pop-up tween finishes, the per-frame scroll reset in Update runs for
		// another half second, then initUpgradeGrid stops it.
		EventDelegate.Add(popUpTween.onFinished, delegate ()
		{
			isPlaying = false;


			Invoke("initUpgradeGrid", 0.5f);
		});
	}

	/// <summary>
	/// Pins the grid's scroll bar to 0 every frame while upgradeGridSetup is false, and once after
	/// each open through isReady, so rebuilt grids start scrolled to the top.
	/// </summary>
	private void Update()
	{
		if (!upgradeGridSetup)
		{
			GetComponentInChildren<ScrollViewNavigator>().GetComponentInChildren<UIScrollBar>().value = 0f;
		}

		if (!isReady)
        {
			GetComponentInChildren<ScrollViewNavigator>().GetComponentInChildren<UIScrollBar>().value = 0f;
			isReady = true;
        }
	}

	void initUpgradeGrid()
    {
		GetComponentInChildren<ScrollViewNavigator>().GetComponentInChildren<UIScrollBar>().value = 0f;
		upgradeGridSetup = true;
	}
	/// <summary>
	/// Maps vendorName to the race index used with PlayerReputationRacee and
	/// PlayerReputationRaceLevel; several vendors share an index, and a name not listed leaves
	/// raceNo at whatever the previous vendor set.
	/// </summary>
	void trackVendorRace()
	{
		switch (vendorName)
		{
			case "Sillion":
				raceNo = 5; break;
			case "Brock":
				raceNo = 2; break;
			case "Dagoba":
				raceNo = 5; break;
			case "Emerald":
				raceNo = 2; break;
			case "Marla":
				raceNo = 3; break;
			case "Sarmon":
				raceNo = 1; break;
			case "Slarah":
				raceNo = 1; break;
			case "Trunk":
				raceNo = 0; break;
			case "Thornla":
				raceNo = 0; break;
			case "Stinky":
				raceNo = 3; break;
			case "Zaragon":
				raceNo = 4; break;
		}
	}

	/// <summary>
	/// Order matters: vendorName must be set before OnLoadData, which uses it for the per-vendor
	/// file path, and trackVendorRace must run before UpdateReputation reads raceNo. pitem is the
	/// stock as VendorData JSON; an empty string skips loading.
	/// </summary>
	public void OpenVendorSellUI(string name, Sprite icon, string pitem, Action<string> onclose)
	{
		displayText.text = name;
		displayIcon.sprite2D = icon;
		isReady = false;
		isOpen = true;
		GameManager.isMenuOpen = isOpen;
		isPlaying = true;
		onVendorUIClose = onclose;
		popUpTween.Toggle();
		vendorName = name;
		OnLoadData(pitem);
		trackVendorRace();
		UpdateReputation();
	}

	/// <summary>
	/// writeRandomItemData runs before OnUnLoadData because the latter clears sessionPrintItem; in
	/// the reverse order the saved file would be empty. isPlaying stays true until the closing
	/// tween finishes.
	/// </summary>
	public void CloseVendorSellUI()
	{
		Debug.Log("closevendorsellui");
		writeRandomItemData();
		upgradeGridSetup = false;
		isOpen = false;

		GameManager.isMenuOpen = isOpen;
		isPlaying = true;

		popUpTween.Toggle();

		OnUnLoadData();
	}

	/// <summary>
	/// Rebuilds the upgrade cards from upgradeItems; with recreate true the first card is selected
	/// and shown at once.
	/// </summary>
	void UpdateUpgradeItemsGrid(bool recreate = false)
	{
		// DestroyImmediate removes the old cards at once, so the grid's child list holds only the
		// cards built below.
		foreach (Transform t in upgrdeGrid.GetChildList())
		{
			DestroyImmediate(t.gameObject);
		}
		Debug.Log("UpdateUpgradeItemsGrid");
		for (int i = 0; i < upgradeItems.Count; i++)
		{
			var go = Instantiate(itemPrefeb, upgrdeGrid.transform, false);
			upgrdeGrid.AddChild(go.transform);
			var temp = upgradeItems[i];

			// Prefabs load from Resources at Type\Id; the prefab's UpgradeBase.GetPrice is written
			// into the entry before it is serialized onto the card, so the card shows that price.
			var bo = Resources.Load<GameObject>(temp.Type + "\\" + temp.Id);
			var uBo = bo.GetComponent<UpgradeBase>();
			print("Upgrade " + temp.SellPrice);
			temp.SellPrice = uBo.GetPrice();


			var tempS = JsonUtility.ToJson(temp);

			go.GetComponent<PrintItem>().setSavaString(tempS);

			go.AddComponent<UIEventTrigger>();
			// Each handler captures its own go, so selecting a card makes that card
			// selectedPrintItem.
			EventDelegate.Add(go.GetComponent<UIEventTrigger>().onSelect, delegate ()
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUpgradeUI();
			});
			if (recreate && i == 0)
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUpgradeUI();
			}
		}
	}

	/// <summary>
	/// Shows the chosen upgrade in the right panel with the four season markers hidden; the sprite,
	/// price and texts are filled in only when selectedObject is assigned.
	/// </summary>
	void UpdateSelectedUpgradeUI()
	{
		Debug.Log("UpdateSelectedUpgradeUI");
		gameObject.transform.Find("RightSidePanel").gameObject.SetActive(true);
		gameObject.transform.Find("Sidepanel").gameObject.SetActive(true);
		R_HID_SP.gameObject.SetActive(false);
		R_HID_SS.gameObject.SetActive(false);
		R_HID_SU.gameObject.SetActive(false);
		R_HID_FA.gameObject.SetActive(false);



		var bo = Resources.Load<GameObject>(selectedPrintItem.Type + "\\" + selectedPrintItem.Id);

		if (selectedObject != null)
		{
			print("UpdateSelectedUpgradeUI ==> " + (selectedPrintItem.Type + "\\" + selectedPrintItem.Id));
			selectedObject.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = bo.GetComponentInChildren<SpriteRenderer>().sprite;
			selectedObject.transform.GetChild(2).gameObject.SetActive(false);
			sellPrice.text = "$ " + selectedPrintItem.SellPrice.ToString();
			// The reputation preview uses a fixed 0.1; e.g. SellPrice 150 shows +15.
			raceRepAdd.text = "+" + (selectedPrintItem.SellPrice * 0.1).ToString();
			vendorRepAdd.text = "+" + (selectedPrintItem.SellPrice * 0.1).ToString();


			var uBi = bo.GetComponent<UpgradeBase>();

			rightItemDesc.text = uBi.Description;
			rightItemName.text = uBi.Name;
			rightItemType.text = uBi.Type;

			Debug.Log(selectedPrintItem.Type);
			// Icon rule: non-vendor upgrades get upgradeSprite, other non-vendor entries get
			// schematicSprite, and vendor goods get none.
			if (selectedPrintItem.Type == "Object\\Upgrades" && !selectedPrintItem.VendorItem)
			{
				rightItemIcon.sprite2D = upgradeSprite;
			}
			else if (selectedPrintItem.Type != "Object\\Upgrades" && !selectedPrintItem.VendorItem)
			{
				rightItemIcon.sprite2D = schematicSprite;
			}
			else if (selectedPrintItem.VendorItem)
			{
				rightItemIcon.sprite2D = null;
			}

		}
	}

	/// <summary>
	/// Rebuilds the item grid from sessionPrintItem, wires select and hover handlers on each card,
	/// and selects the first card, which refreshes the side panel through UpdateSelectedUI.
	/// </summary>
	void UpdateGrid()
	{
		int children = piGrid.GetChildList().Count;
		foreach (Transform t in piGrid.GetChildList())
		{
			DestroyImmediate(t.gameObject);
		}
		for (int i = 0; i < sessionPrintItem.Count; i++)
		{
			var temp = Printer3DUI.instance.items.Find(o => o.Type == sessionPrintItem[i].Type && o.Id == sessionPrintItem[i].Id);
			var go = Instantiate(itemPrefeb, piGrid.transform, false);
			piGrid.AddChild(go.transform);

			var tempS = JsonUtility.ToJson(sessionPrintItem[i]);

			go.GetComponent<PrintItem>().setSavaString(tempS);

			// Vendor goods get a new random quantity each time the grid is built. PrintPrice, read
			// as the quantity cap, is replaced by a random value from 1 up to it, and SellPrice,
			// read as the unit price, is multiplied by that value; e.g. SellPrice 10 and quantity
			// 3 give 30 for the stack.
			if (go.GetComponent<PrintItem>().VendorItem)
			{
				UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
				go.GetComponent<PrintItem>().PrintPrice = Mathf.RoundToInt(UnityEngine.Random.Range(1, go.GetComponent<PrintItem>().PrintPrice));
				go.GetComponent<PrintItem>().SellPrice = go.GetComponent<PrintItem>().SellPrice * go.GetComponent<PrintItem>().PrintPrice;
			}

			go.AddComponent<UIEventTrigger>();
			EventDelegate.Add(go.GetComponent<UIEventTrigger>().onSelect, delegate ()
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUI();
			});

			// Hover opens the season dialog only for seeds; any card whose prefab loads as
			// BasicObject is scaled to 1.1 on hover and back to 1 on hover out.
			go.GetComponent<UIEventTrigger>().onHoverOver.Clear();
			EventDelegate.Add(go.GetComponent<UIEventTrigger>().onHoverOver, delegate ()
			{
				var hoverItem = go.GetComponent<PrintItem>();
				var bo = Resources.Load<BasicObject>(hoverItem.Type + "\\" + hoverItem.Id);
				if (bo != null)
				{
					if (hoverItem.Type == "Plant\\Seed")
					{
						this.ResetHIDDetail(go.transform, bo.hudInformation, hoverItem);
					}
					go.transform.GetChild(2).GetComponent<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f, 0);
				}
			});

			go.GetComponent<UIEventTrigger>().onHoverOut.Clear();
			EventDelegate.Add(go.GetComponent<UIEventTrigger>().onHoverOut, delegate ()
			{
				HideHID();
				go.transform.GetChild(2).GetComponent<UI2DSprite>().transform.localScale = new Vector3(1, 1, 0);
			});


			if (i == 0)
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUI();
			}
		}
		// The side panels are hidden only when printItems, not the shown list, is empty.
		if (printItems.Count == 0)
		{

			gameObject.transform.Find("RightSidePanel").gameObject.SetActive(false);
			gameObject.transform.Find("Sidepanel").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the right panel for a schematic or vendor card. The name falls back to Id when the hud
	/// name is empty. The type reads Schematic, or Type X quantity for vendor goods. The season
	/// markers are colored from the hud flags, and selectedHBI is stored for the season check in
	/// BuyPrinterItem.
	/// </summary>
	void UpdateSelectedUI()
	{
		gameObject.transform.Find("RightSidePanel").gameObject.SetActive(true);
		gameObject.transform.Find("Sidepanel").gameObject.SetActive(true);
		R_HID_SP.gameObject.SetActive(true);
		R_HID_SS.gameObject.SetActive(true);
		R_HID_SU.gameObject.SetActive(true);
		R_HID_FA.gameObject.SetActive(true);

		if (selectedObject != null)
		{
			var bo = Resources.Load<GameObject>(selectedPrintItem.Type + "\\" + selectedPrintItem.Id);
			if (selectedObject)
			{
				selectedObject.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = bo.GetComponentInChildren<SpriteRenderer>().sprite;
				selectedObject.transform.GetChild(2).gameObject.SetActive(false);
				sellPrice.text = "$ " + selectedPrintItem.SellPrice.ToString();
				raceRepAdd.text = "+" + (selectedPrintItem.SellPrice * 0.1).ToString();
				vendorRepAdd.text = "+" + (selectedPrintItem.SellPrice * 0.1).ToString();

				var hdi = bo.GetComponent<BasicObject>().hudInformation;
				selectedHBI = hdi;
				rightItemDesc.text = hdi.ItemDetail;
				rightItemName.text = hdi.ItemName.Equals(string.Empty) ? this.selectedPrintItem.Id : hdi.ItemName;
				if (!selectedPrintItem.VendorItem)
				{
					rightItemType.text = "Schematic";
				}
				else
				{
					rightItemType.text = selectedPrintItem.Type + " X " + selectedPrintItem.PrintPrice;
				}



				Debug.Log(selectedPrintItem.Type);
				if (selectedPrintItem.Type == "Object\\Upgrades" && !selectedPrintItem.VendorItem)
				{
					rightItemIcon.sprite2D = upgradeSprite;
				}
				else if (selectedPrintItem.Type != "Object\\Upgrades" && !selectedPrintItem.VendorItem)
				{
					rightItemIcon.sprite2D = schematicSprite;
				}
				else if (selectedPrintItem.VendorItem)
				{
					rightItemIcon.sprite2D = null;
				}


				R_HID_SP.color = hdi.isSP ? HID_ActiveColor : HID_DeactiveColor;
				R_HID_SU.color = hdi.isSU ? HID_ActiveColor : HID_DeactiveColor;
				R_HID_FA.color = hdi.isFA ? HID_ActiveColor : HID_DeactiveColor;
				R_HID_SS.color = hdi.isSS ? HID_ActiveColor : HID_DeactiveColor;
			}

		}
	}

	/// <summary>
	/// Routes by the exact Type string Object\Upgrades; every other entry goes through
	/// BuyPrinterItem.
	/// </summary>
	public void BuyItem()
	{
		if (selectedPrintItem == null)
		{
			return;
		}

		if (selectedPrintItem.Type.Equals("Object\\Upgrades"))
		{
			BuyUpgradeItem();
		}
		else
		{
			BuyPrinterItem();
		}
	}

	void BuyUpgradeItem()
	{
		// The upgrade path compares the shown price with gold but deducts no gold here. It only
		// calls Upgrade(1).
		if (!selectedPrintItem.Unlocked && selectedPrintItem.SellPrice < PlayerDataManager.intance.playerData.PlayerGold)
		{
			Debug.Log("BuyUpgradeItem");
			var bo = Resources.Load<GameObject>(selectedPrintItem.Type + "\\" + selectedPrintItem.Id);

			bo.GetComponent<UpgradeBase>().Upgrade(1);

			// The rebuild re-reads prices from the prefabs and selects the first upgrade card
			// again.
			UpdateUpgradeItemsGrid(true);
		}
		else if (selectedPrintItem.Unlocked)
		{
			MessageToast.intance.showToast("Item already upgraded.", 2f, 0.5f, 0.25f);
		}
		else
		{
			MessageToast.intance.showToast("You don't have enough money to buy this item.", 2f, 0.5f, 0.25f);
		}
	}

	/// <summary>
	/// Only Plant\Seed entries are checked for season, against selectedHBI, so UpdateSelectedUI
	/// must have run for this selection. Branches are tried in order: schematic unlock, vendor
	/// purchase, then the out-of-season, already-unlocked and not-enough-money toasts.
	/// </summary>
	void BuyPrinterItem()
	{
		bool inSeason = true;
		if (selectedPrintItem.Type.Equals("Plant\\Seed"))
		{
			inSeason = false;
			if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Spring && selectedHBI.isSP)
			{
				inSeason = true;
			}
			if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Summer && selectedHBI.isSU)
			{
				inSeason = true;
			}
			if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Fall && selectedHBI.isFA)
			{
				inSeason = true;
			}
			if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Odd && selectedHBI.isSS)
			{
				inSeason = true;
			}
		}

		// Schematic purchase. Every condition must hold at once. The gold check is strict, so gold
		// exactly equal to SellPrice, the amount later deducted, is refused.
		if (selectedPrintItem && inSeason && !selectedPrintItem.Unlocked && selectedPrintItem.SellPrice < PlayerDataManager.intance.playerData.PlayerGold && !selectedPrintItem.VendorItem)
		{
			selectedPrintItem.Unlocked = true;
			// This entry, found by Type and Id, is the one removed from both lists below, so a
			// bought schematic leaves the vendor's stock.
			var temp = sessionPrintItem.Find(o => o.Type == selectedPrintItem.Type && o.Id == selectedPrintItem.Id);
			var isCraftItem = craftItems.Find(s => s == selectedPrintItem.Id) != null;
			temp.Unlocked = true;
			if (!isCraftItem)
			{
				Printer3DUI.instance.AddUnlockedItem(temp);
			}
			else
			{
				CraftingUI.instance.addToCGrid(selectedPrintItem.Id, true);
			}
			PlayerDataManager.intance.playerData.PlayerGold -= selectedPrintItem.SellPrice;

			var repPrice = selectedPrintItem.SellPrice * reputationMultiple[vendorName];

			PlayerDataManager.intance.playerData.PlayerReputationVendor[vendorName] += repPrice;
			PlayerDataManager.intance.playerData.PlayerReputationRacee[raceNo] += repPrice;
			UpdateReputation();
			// Removing it from printItems drops the schematic from the stock returned on close;
			// the grid rebuild then reselects the first card.
			printItems.Remove(temp);
			sessionPrintItem.Remove(temp);
			UpdateGrid();
			GameObject.Find("Unlock Sound").GetComponent<AudioSource>().Play();
			MessageToast.intance.showToast("Schematic added to 3D printer.", 2f, 0.5f, 0.25f);
		}
		else if (selectedPrintItem.VendorItem && selectedPrintItem.SellPrice / selectedPrintItem.PrintPrice < PlayerDataManager.intance.playerData.PlayerGold)
		{
			// Gold and reputation are only taken and given after the bag accepts the item. A full
			// bag costs the player nothing. SellPrice is the price of the whole quantity left, so
			// one unit costs it divided by that quantity.
			if (HUDBagPack.intance.addItemToHDU(selectedPrintItem.Type, selectedPrintItem.Id, 1, 0))
			{
				// With SellPrice 30 and PrintPrice 3 the unit price is 10; the else branch below
				// then leaves 2 units priced 20.
				var unitPrice = selectedPrintItem.SellPrice / selectedPrintItem.PrintPrice;
				PlayerDataManager.intance.playerData.PlayerGold -= unitPrice;
				var temp = sessionPrintItem.Find(o => o.Type == selectedPrintItem.Type && o.Id == selectedPrintItem.Id);

				var repPrice = unitPrice * reputationMultiple[vendorName];

				PlayerDataManager.intance.playerData.PlayerReputationVendor[vendorName] += repPrice;
				PlayerDataManager.intance.playerData.PlayerReputationRacee[raceNo] += repPrice;
				UpdateReputation();
				// For vendor items PrintPrice holds the remaining quantity. At 1 or less the entry
				// leaves the stock and the grid is rebuilt. Otherwise the quantity and its price
				// drop by one unit and the card stays selected.
				if (selectedPrintItem.PrintPrice <= 1)
				{
					printItems.Remove(temp);
					sessionPrintItem.Remove(temp);
					UpdateGrid();
				}
				else
				{
					selectedPrintItem.PrintPrice--;
					selectedPrintItem.SellPrice -= unitPrice;
					Debug.Log(selectedPrintItem.PrintPrice);
				}
				// Refreshes the panel so the new quantity and price show.
				UpdateSelectedUI();
			}
			else
			{
				MessageToast.intance.showToast("There's no space in your inventory!", 2f, 0.5f, 0.25f);
			}
		}
		else if (!inSeason)
		{
			MessageToast.intance.showToast("Item out of Season.", 2f, 0.5f, 0.25f);
		}
		else if (selectedPrintItem.Unlocked && !selectedPrintItem.VendorItem)
		{
			MessageToast.intance.showToast("Item alredy unlocked for printing.", 2f, 0.5f, 0.25f);
		}
		else
		{
			MessageToast.intance.showToast("You don't have enough money to buy this item.", 2f, 0.5f, 0.25f);
		}
	}

	/// <summary>
	/// Builds sessionPrintItem and upgradeItems from the vendor JSON. On a new day or season, or
	/// with no saved file, the shown list is picked fresh. It takes entries the 3D printer doesn't
	/// already hold, skips vendor goods already unlocked, and keeps only those whose prefab flags
	/// the current season. Otherwise the day's saved pick is reloaded from file. Seed and wine
	/// stock is then trimmed and both grids are rebuilt.
	/// </summary>
	void OnLoadData(string pitems)
	{

		int[] quantity = FindObjectOfType<NPCDialoags>().randomQuantities;

		// Shop time is loaded before the comparison below reads mySeason and myDay.
		myItemControl.loadShopTime();

		if (!pitems.Equals(string.Empty))
		{
			Debug.Log(vendorName);
			var temp = JsonUtility.FromJson<VendorData>(pitems);
			printItems = temp.items;

			for (int i = 0; i < printItems.Count; i++)
            {
				// Unlocked vendor goods are collected in myRandomItems; OnUnLoadData clears that
				// list again.
				if(printItems[i].VendorItem && printItems[i].Unlocked)
                {
					myItemControl.myRandomItems.Add(printItems[i]);
                }
            }

			if (myItemControl.mySeason != DayCycle.intance.currentDateTime.currentSession  || myItemControl.myDay != DayCycle.intance.currentDateTime.Date || !File.Exists(GameManager.savePath + "/" + vendorName + "RandomItems"))
            {
				for (int i = 0; i < printItems.Count; i++)
				{
					if (!hasPrintItem(printItems[i].Id, printItems[i].Type))
					{
						if (!printItems[i].VendorItem || (printItems[i].VendorItem && !printItems[i].Unlocked))
						{
							Debug.Log(printItems[i].Type + "\\" + printItems[i].Id);
							var bo = Resources.Load<GameObject>(printItems[i].Type + "\\" + printItems[i].Id);
							Debug.Log(bo);
							var hbi = bo.GetComponent<BasicObject>().hudInformation;
							if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Spring && hbi.isSP)
							{
								this.sessionPrintItem.Add(printItems[i]);
							}
							else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Summer && hbi.isSU)
							{
								this.sessionPrintItem.Add(printItems[i]);
							}
							else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Fall && hbi.isFA)
							{
								this.sessionPrintItem.Add(printItems[i]);
							}
							else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Odd && hbi.isSS)
							{
								this.sessionPrintItem.Add(printItems[i]);
							}
						}
					}
				}
				upgradeItems = temp.upgradeItems;
				myItemControl.setRandomIndex();
			}
			else
            {

				if (myItemControl.mySeason == DayCycle.intance.currentDateTime.currentSession && myItemControl.myDay == DayCycle.intance.currentDateTime.Date && File.Exists(GameManager.savePath + "/" + vendorName + "RandomItems"))
				{
					loadRandomItemData();
				}
				else
				{
					myItemControl.setRandomIndex();
				}
				upgradeItems = temp.upgradeItems;
			}
		
		}


		// Both trims take NPCDialoags.intance.seedAmount as their limit.
		setSeedAmount(NPCDialoags.intance.seedAmount);
		setWineAmount(NPCDialoags.intance.seedAmount);
		// The item grid is built after the trims, so removed entries get no card.
		UpdateGrid();
		UpdateUpgradeItemsGrid(true);
	}

	/// <summary>
	/// Serializes the stock before the lists are cleared; clearing first would hand the callback
	/// empty lists. The callback is skipped when none was given.
	/// </summary>
	void OnUnLoadData()
	{
		var ret = JsonUtility.ToJson(new VendorData() { items = printItems, upgradeItems = upgradeItems });
		onVendorUIClose?.Invoke(ret);

		myItemControl.writeShopTime();

		myItemControl.myRandomItems.Clear();
		sessionPrintItem.Clear();
		printItems.Clear();
	}

	/// <summary>
	/// Vendor XP reads as current\next with two-digit padding; e.g. 7 and 50 print as 07\50.
	/// </summary>
	void UpdateReputation()
	{
		vendorXP.text = PlayerDataManager.intance.playerData.PlayerReputationVendor[vendorName].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationVendorNextLevelXP(vendorName).ToString("00");
		vendorRep.text = PlayerDataManager.intance.playerData.PlayerReputationVendorLevel(vendorName).ToString("0");
		raceRep.text = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(raceNo).ToString("0");
	}

	//Hover Over on Seed Item to show their Season with seed info
	public void ResetHIDDetail(Transform pos, HUDBasicInformation obj, PrintItem temp)
	{
		this.HID_Detail.gameObject.SetActive(true);
		// The health line is added only when Health is above 0; e.g. Health 3 appends a blank
		// line, then Health : 3.
		HID_Detail.text = obj.ItemDetail + "\n" +
						(obj.Health > 0 ? string.Format("\nHealth : {0}", obj.Health) : string.Empty) + "\n";
		HID_Title.text = obj.ItemName.Equals(string.Empty) ? temp.Id : obj.ItemName;
		HID_Type.text = obj.ItemType.Equals(string.Empty) ? temp.Type : obj.ItemType;
		//Report Active season
		this.HID_SP.color = obj.isSP ? HID_ActiveColor : HID_DeactiveColor;
		this.HID_SU.color = obj.isSU ? HID_ActiveColor : HID_DeactiveColor;
		this.HID_FA.color = obj.isFA ? HID_ActiveColor : HID_DeactiveColor;
		this.HID_SS.color = obj.isSS ? HID_ActiveColor : HID_DeactiveColor;
		// The dialog sits at the card's position plus HID_offSet scaled by
		// GameManager.AspectRatio.
		this.HID_Detail.transform.position = pos.position + (HID_offSet * GameManager.AspectRatio);
	}

	//Hide Hower Information
	public void HideHID()
	{
		this.HID_Detail.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds 1000 reputation to race index 0 only; DEIncreseLevel takes the same amount back.
	/// </summary>
	public void IncreseLevel()
	{
		PlayerDataManager.intance.playerData.PlayerReputationRacee[0] += 1000;
	}

	public void DEIncreseLevel()
	{
		PlayerDataManager.intance.playerData.PlayerReputationRacee[0] -= 1000;
	}

	/// <summary>
	/// Linear search of the 3D printer's items for a matching Id and Type; OnLoadData uses it to
	/// skip entries the printer already holds.
	/// </summary>
	public bool hasPrintItem(string ID, string type)
	{


		for (int i = 0; i < Printer3DUI.instance.items.Count; i++)
		{
			if (Printer3DUI.instance.items[i].Id == ID && Printer3DUI.instance.items[i].Type == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Writes sessionPrintItem to the vendor's RandomItems file under savePath, one JSON object per
	/// line, replacing any earlier content.
	/// </summary>
	public void writeRandomItemData()
	{
		StreamWriter writer = new StreamWriter(GameManager.savePath + "//" + vendorName + "RandomItems");
		for (int k = 0; k < sessionPrintItem.Count; k++)
		{

			var tempS = JsonUtility.ToJson(sessionPrintItem[k]);
			writer.WriteLine(tempS);
		}
		writer.Close();
	}

	/// <summary>
	/// Reads that file line by line and applies the season filter again, so a saved entry is shown
	/// only if its prefab flags the current season; without the file nothing is added.
	/// </summary>
	public void loadRandomItemData()
	{
		if (File.Exists(GameManager.savePath + "//" + vendorName + "RandomItems"))
		{
			StreamReader reader = new StreamReader(GameManager.savePath + "//" + vendorName + "RandomItems");
			while (!reader.EndOfStream)
			{
				var temp = JsonUtility.FromJson<PrintItemData>(reader.ReadLine());
				Debug.Log(temp.Type + "\\" + temp.Id);
				var bo = Resources.Load<GameObject>(temp.Type + "\\" + temp.Id);
				Debug.Log(bo);
				var hbi = bo.GetComponent<BasicObject>().hudInformation;
				if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Spring && hbi.isSP)
				{
					this.sessionPrintItem.Add(temp);
				}
				else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Summer && hbi.isSU)
				{
					this.sessionPrintItem.Add(temp);
				}
				else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Fall && hbi.isFA)
				{
					this.sessionPrintItem.Add(temp);
				}
				else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Odd && hbi.isSS)
				{
					this.sessionPrintItem.Add(temp);
				}
			}
			reader.Close();
		}
	}

	/// <summary>
	/// Keeps at most newQuantity vendor seed entries in sessionPrintItem, removing from the end.
	/// The first pass counts them; the second walks backward, which keeps the remaining indices
	/// valid after RemoveAt, and removes while the count exceeds the limit. E.g. 5 seeds with a
	/// limit of 2 lose the last 3. The outer check compares the limit with the whole list size, so
	/// a limit at or above that size trims nothing.
	/// </summary>
	public void setSeedAmount(int newQuantity)
    {
		int seedCount = 0;

		if (newQuantity < this.sessionPrintItem.Count)
        {
			for (int i = sessionPrintItem.Count; i > 0; i--)
			{
				if (sessionPrintItem[i - 1].Type == "Plant\\Seed" && sessionPrintItem[i - 1].VendorItem)
				{
					seedCount++;
				}
			}
			for (int i = sessionPrintItem.Count; i > 0; i--)
			{
				if (sessionPrintItem[i - 1].Type == "Plant\\Seed" && sessionPrintItem[i - 1].VendorItem && seedCount > newQuantity)
				{
					sessionPrintItem.RemoveAt(i - 1);
					seedCount--;
				}
			}
		}
	}

	/// <summary>
	/// Same trim as setSeedAmount, applied to vendor Plant\DeadFruit entries whose Id contains
	/// Wine.
	/// </summary>
	public void setWineAmount(int newQuantity)
	{
		int wineCount = 0;

		if (newQuantity < this.sessionPrintItem.Count)
		{
			for (int i = sessionPrintItem.Count; i > 0; i--)
			{
				if (sessionPrintItem[i - 1].Type == "Plant\\DeadFruit" && sessionPrintItem[i - 1].Id.Contains("Wine") && sessionPrintItem[i - 1].VendorItem)
				{
					wineCount++;
				}
			}
			for (int i = sessionPrintItem.Count; i > 0; i--)
			{
				if (sessionPrintItem[i - 1].Type == "Plant\\DeadFruit" && sessionPrintItem[i - 1].Id.Contains("Wine") && sessionPrintItem[i - 1].VendorItem && wineCount > newQuantity)
				{
					sessionPrintItem.RemoveAt(i - 1);
					wineCount--;
				}
			}
		}
	}
}
