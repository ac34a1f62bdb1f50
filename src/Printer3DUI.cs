/*
 * A single printer menu lists unlocked print items in a grid, shows details for the selected one,
 * and charges gold to add copies of it to the player's bag. Update loads the item list once a save
 * path exists, and OnDestroy writes it back as one JSON object per line. Opening the menu rebuilds
 * the grid, which selects the first entry and fills the right panel through UpdateSelectedUI.
 * PrintItem then checks season, gold and bag space in that order. isPlaying stays true from each
 * tween toggle until the tween's onFinished callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class Printer3DUI : MonoBehaviour {
	/// <summary>
	/// Awake sets this only if it is still null, so the first instance to wake keeps it and later
	/// ones leave it unchanged.
	/// </summary>
	public static Printer3DUI instance;

	public bool isOpen;
	public bool hasLoaded;
	public bool isPlaying;
	public UITweener popUpTween;
	public GameObject itemPrefeb;
	public List<PrintItemData> items;
	PrintItem selectedPrintItem;
	public GameObject selectedObject;
	public UILabel sellPrice;
	public UpDownCounter noOfItem;
	public Vector2 printerPos;

	public UIGrid piGrid;

	[Header("Right Informaition Dialog")]
	public UILabel rightItemName;
	public UILabel rightItemType;
	public UILabel rightItemDesc;
	public UISprite R_HID_SP;
	public UISprite R_HID_SU;
	public UISprite R_HID_FA;
	public UISprite R_HID_SS;
	public Color HID_ActiveColor;
	public Color HID_DeactiveColor;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
	void Start()
	{
		EventDelegate.Add(popUpTween.onFinished, new EventDelegate.Callback(() =>
		{
			isPlaying = false;
		}
		));
	}

	public void AddUnlockedItem(PrintItemData item)
	{
		items.Add(item);
	}

	public void Update()
	{
		// Loading waits for a nonempty save path and then runs once, because hasLoaded stops it
		// from repeating every frame.
		if (!hasLoaded && !GameManager.savePath.Equals(string.Empty))
		{
			LoadData();
			hasLoaded = true;
		}
	}

	public void OpenPrinterUI(Vector2 pos)

	{
		isOpen = true;
		GameManager.isMenuOpen = isOpen;
		isPlaying = true;
		popUpTween.Toggle();
		printerPos = pos;
		UpdateGrid();
	}

	public void ClosePrinterUI()
	{
		isOpen = false;
		GameManager.isMenuOpen = isOpen;
		isPlaying = true;
		popUpTween.Toggle();
	}

	private void UpdateGrid()
	{
		var length = piGrid.GetChildList().Count;
		foreach (Transform child in piGrid.GetChildList())
		{
			// Old entries are destroyed right away, before the new ones are added in the same
			// call.
			DestroyImmediate(child.gameObject);
		}
		print("Printer Grid Update" + items.Count);
		print(JsonUtility.ToJson(new VendorData()
        {
            items = items
        }));
		for (int i = 0; i < items.Count; i++)
		{
			print("Item i=>" + i);
			// Each entry gets its item's JSON and flags, plus an onSelect trigger that makes it
			// the selected item; the lambda captures this iteration's go.
			var go = Instantiate(itemPrefeb, piGrid.transform, false);
			piGrid.AddChild(go.transform);
			string json = JsonUtility.ToJson(items[i]);
			go.GetComponent<PrintItem>().setSavaString(json);
			go.GetComponent<PrintItem>().isPrinter = true;
			go.GetComponent<PrintItem>().Unlocked = true;
			go.AddComponent<UIEventTrigger>();
			EventDelegate.Add(go.GetComponent<UIEventTrigger>().onSelect, new EventDelegate.Callback(() =>
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUI();
			}));
			// The first entry is selected automatically, so the right panel is filled whenever the
			// list is nonempty.
			if (i == 0)
			{
				selectedPrintItem = go.GetComponent<PrintItem>();
				UpdateSelectedUI();
			}
		}
		// With no items, the detail panels are hidden and LeftText is shown; UpdateSelectedUI
		// switches them back.
		if (items.Count == 0)
        {
            transform.Find("RightSidePanel").gameObject.SetActive(false);
            transform.Find("Sidepanel").gameObject.SetActive(false);
			transform.Find("LeftText").gameObject.SetActive(true);
        }
	}

	public void UpdateSelectedUI()
	{
        transform.Find("RightSidePanel").gameObject.SetActive(true);
        transform.Find("Sidepanel").gameObject.SetActive(true);
        transform.Find("LeftText").gameObject.SetActive(false);
		R_HID_SP.gameObject.SetActive(true);
		R_HID_SS.gameObject.SetActive(true);
		R_HID_SU.gameObject.SetActive(true);
		R_HID_FA.gameObject.SetActive(true);
		// The prefab path is "Type\Id" under Resources, and it supplies both the sprite and
		// hudInformation.
		var prefab = Resources.Load<GameObject>(selectedPrintItem.Type + "\\" + selectedPrintItem.Id);
		// The preview, price and detail texts are only updated when selectedObject is assigned.
		if (selectedObject != null && selectedObject)
		{
			selectedObject.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = prefab.GetComponentInChildren<SpriteRenderer>().sprite;
			selectedObject.transform.GetChild(1).gameObject.SetActive(false);
			selectedObject.transform.GetChild(2).GetComponent<UILabel>().text = selectedPrintItem.Id;
			// The price is the per-item print price times the counter, so 25 with a count of 3
			// shows "$ 75".
			sellPrice.text = "$ " + (selectedPrintItem.PrintPrice * noOfItem.Value).ToString();

			var hudInformation = prefab.GetComponent<BasicObject>().hudInformation;
			rightItemDesc.text = hudInformation.ItemDetail;
			// An empty name or type in hudInformation falls back to the item's Id or Type.
			rightItemName.text = hudInformation.ItemName.Equals(string.Empty) ? selectedPrintItem.Id : hudInformation.ItemName;
			rightItemType.text = hudInformation.ItemType.Equals(string.Empty) ? selectedPrintItem.Type : hudInformation.ItemType;
			// Each season marker is tinted active or inactive from the prefab's matching flag.
			R_HID_SP.color = hudInformation.isSP ? HID_ActiveColor : HID_DeactiveColor;
			R_HID_SU.color = hudInformation.isSU ? HID_ActiveColor : HID_DeactiveColor;
			R_HID_FA.color = hudInformation.isFA ? HID_ActiveColor : HID_DeactiveColor;
			R_HID_SS.color = hudInformation.isSS ? HID_ActiveColor : HID_DeactiveColor;
		}
	}



	public void SaveData()
	{
		VendorData data = new VendorData();
		data.items = items;

		string path = null;
		path = GameManager.savePath + "/_3DPrinterItems.ms";

		// FileMode.Create truncates an existing file, so the file ends up holding just the current
		// list.
		FileStream filestream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

		using (StreamWriter outputFile = new StreamWriter(filestream))
		{
			for (int i = 0; i < data.items.Count; i++)
			{
				outputFile.WriteLine(JsonUtility.ToJson(data.items[i]));
			}
		}
		filestream.Close();
	}

	public void LoadData()
	{
		string path = null;
		path = GameManager.savePath + "/_3DPrinterItems.ms";
		print(path);
		if (File.Exists(path))
		{

			FileStream filestream = File.Open(path, FileMode.Open);
			VendorData data = new VendorData();
			data.items = new List<PrintItemData>();

			using (StreamReader outputFile = new StreamReader(filestream))
			{

				// Each line is parsed as one PrintItemData, which matches the format SaveData
				// writes.
				while (!outputFile.EndOfStream)
				{
					data.items.Add(JsonUtility.FromJson<PrintItemData>(outputFile.ReadLine()));
				}
			}
			print(data.items.ToString());
			items = data.items;
		}
		else
		{
			// With no saved file, the printer starts with an empty list.
			items = new List<PrintItemData>();

		}

	}

	public void PrintItem()
	{
        if (checkSeedSeason())
        {
            // Cost must be strictly below the player's gold: with 100 gold, an item costing 100 is
            // refused.
            if (selectedPrintItem && selectedPrintItem.PrintPrice * noOfItem.Value < PlayerDataManager.intance.playerData.PlayerGold)
            {
                // Gold is only deducted after the bag accepts the items, so a full bag costs
                // nothing.
                if (HUDBagPack.intance.addItemToHDU(selectedPrintItem.Type, selectedPrintItem.Id, noOfItem.Value))
                {
                    PlayerDataManager.intance.playerData.PlayerGold -= selectedPrintItem.PrintPrice * noOfItem.Value;
                    playBuySound();

                }
                else
                {
                    MessageToast.intance.showToast("Your inventory is full!", 2, 0.5f, 0.25f);
                }
                // Refreshes the panel after an attempt, whether or not the bag accepted the items.
                UpdateSelectedUI();
            } else
            {
                MessageToast.intance.showToast("You don't have enough money to print item.", 2, 0.5f, 0.25f);
            }
        }
        else
        {
            MessageToast.intance.showToast("Cannot print items that are out of season.", 2, 0.5f, 0.25f);
        }
	}
	void OnDestroy()
	{
		// Saving on destroy is what persists items that AddUnlockedItem added during play.
		SaveData();
	}

	public void Reset()
	{
		items.Clear();
	}

    public void playBuySound()
    {
        GetComponent<AudioSource>().Play();
    }

    public bool checkSeedSeason()
    {
        var prefab = Resources.Load<GameObject>(selectedPrintItem.Type + "\\" + selectedPrintItem.Id);
        // The item can be printed only when one of its season flags matches the current session;
        // isSS is paired with Winter.
        if ((prefab.GetComponent<BasicObject>().hudInformation.isSP && DayCycle.intance.currentDateTime.currentSession == TimeSession.Spring) ||
            (prefab.GetComponent<BasicObject>().hudInformation.isSU && DayCycle.intance.currentDateTime.currentSession == TimeSession.Summer) ||
            (prefab.GetComponent<BasicObject>().hudInformation.isFA && DayCycle.intance.currentDateTime.currentSession == TimeSession.Fall) ||
            (prefab.GetComponent<BasicObject>().hudInformation.isSS && DayCycle.intance.currentDateTime.currentSession == TimeSession.Winter))
        {
            return true;
        }else
        {
            return false;
        }
    }
}
