/*
 * Runs a placeable wine device that ferments an item until a stored in-game time and then hands it
 * back. Each frame, Update drives the animator's Digesting and Finished flags and sets fermentDone
 * once the DayCycle time reaches the target. primaryAction either picks the device up or places a
 * new one at the player's action position. secondryAction moves through three states: idle opens
 * the crafting UI, working shows a toast, and done collects the item. The save methods round-trip
 * the item string and every ferment field through JSON.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class Winedevice : BasicObject
{
	public string itemString;
	public bool ferment;
	public bool fermentDone;
	public bool fermentSuccess;
	public int fermentDate;
	public int fermentHour;
	public int fermentMinutes;
	public int fermentSeason;
	public int fermentDays;
	public Animator anim;


	void Start()
	{
		anim = this.GetComponent<Animator>();
		// Start offsets the device from the position it was created at, by half a unit right and
		// 0.7 up.
		transform.position += new Vector3(0.5f, 0.7f, 0f);
	}

	void Update()
	{
		if (ferment)
		{
			anim.SetBool("Digesting", true);
		}
		else
		{
			anim.SetBool("Digesting", false);
		}

		// Date, hour and minute are compared as one time, so with a target of 10:30 the time 11:15
		// passes. A season past the target's (neither its season nor the one before) passes too.
		if (DayCycle.intance
			&& (DayCycle.intance.currentDateTime.currentSession == fermentSeason
			&& DayCycle.intance.currentDateTime.Date * 1440 + DayCycle.intance.currentDateTime.Hour * 60 + DayCycle.intance.currentDateTime.Minute >= fermentDate * 1440 + fermentHour * 60 + fermentMinutes
			|| DayCycle.intance.currentDateTime.currentSession != fermentSeason && (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != fermentSeason)
			&& !fermentDone
			&& ferment &&
			!fermentDone)
		{
			// This is only reached while ferment is true. The flag then stays true until
			// collectCraftItem clears it.
			fermentDone = true;
		}

		anim.SetBool("Finished", fermentDone);
	}

	public override void primaryAction(string actiondetail = "")
	{
		// "Pickage" picks the device up and an empty detail places one. Any other detail does
		// nothing.
		if (actiondetail.Equals("Pickage"))
		{
			Vector2? frogpos = Player.intance.getPlayerActionPosition();
			if (frogpos != null)
			{
				if (!ferment)
				{
					// The device is destroyed only after the bag accepts it. Otherwise it stays
					// where it is and a toast appears.
					if (HUDBagPack.intance.addItemToHDU(basicType, basicId, 1, 0))
					{
						GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
						Destroy(this.gameObject);
					}
					else
					{
						MessageToast.intance.showToast("Your First Bag inventory is Full !!", 2f, 0.5f, 0.25f);
					}
				}
				else
				{
					MessageToast.intance.showToast("Can't pickup Wine Device when it's working!", 2f, 0.5f, 0.25f);
				}
			}
		}
		else if (actiondetail.Equals(string.Empty))
		{
			if (FarmingGrid.instance == null)
				return;
			Vector2? frogpos = Player.intance.getPlayerActionPosition();
			Debug.Log("Frogpos>>>>>" + frogpos);
			if (frogpos != null)
			{
				Debug.Log(frogpos != null);

				// The cast truncates toward zero, so (3.7, -1.2) becomes (3, -1).
				Vector2 frogposwithoffset = new Vector2((int)frogpos.Value.x, (int)frogpos.Value.y);

                // This tests what is under the mouse cursor, limited to placeLayerMask. It does
                // not test frogpos.
                RaycastHit2D hit = Physics2D.CircleCast(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.1f, Vector2.zero,
                        0, Player.intance.placeLayerMask);
                BasicObject go = null;

                Debug.Log(hit.collider);
                if (hit)
                {
                    go = hit.collider.gameObject.GetComponent<BasicObject>();
                }
                bool isObjectExist = go != null;
                bool isPathway = false;

                if (isObjectExist)
                {
                    isPathway = go != null && go.basicType == "Object" && go.basicId == "Pathway";
                }
                // Placement needs an empty cursor spot or a Pathway object there. A hit collider
                // that has no BasicObject blocks placement.
                if ((hit.collider == null && !isObjectExist) || (isObjectExist && isPathway))
                {
                    GameObject billboard = GameManager.createObjectOnTileM(frogposwithoffset, basicType, basicId);
					HUDItem ho = HUDBagPack.intance.currentSelectedHUDItem;
					// Placing a device uses up one of the currently selected bag items.
					ho.NoOfItem--;
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                }
            }
		}
    }


    public override void secondryAction(string actiondetail = "")
	{
		GameObject wineUI = GameObject.Find("WineUINew");
		if (!fermentDone && !ferment)
		{
			GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
			// The device is handed to the crafting UI before the menu opens.
			wineUI.GetComponent<CraftingUI>().wineInstance = this;
			wineUI.transform.GetChild(0).gameObject.SetActive(true);
			wineUI.GetComponent<TweenColor>().Toggle();
			wineUI.GetComponent<CraftingUI>().toogleCraftMenu();
		}
		else if (!fermentDone && ferment)
		{
			MessageToast.intance.showToast("Wine Device is working !!", 2f, 0.5f, 0.25f);
		}
		else if (fermentDone && ferment)
		{
			// This needs both flags to be set. With fermentDone true and ferment false, nothing
			// happens.
			collectCraftItem();
		}
	}

	public override string getSaveString()
	{
		// setSavaString reads back exactly these fields, so any new field must be added in both
		// methods.
		var fermentTime = new DataFermentTime(ferment, fermentDone, fermentSuccess, fermentDate, fermentHour, fermentMinutes, fermentSeason, fermentDays);
		DataChest wineData = new DataChest()
		{
			myCraftItem = itemString,
			myFermentData = fermentTime,
		};
		return JsonUtility.ToJson(wineData);
	}

	public override void setSavaString(string s)
	{
		DataChest wineData = JsonUtility.FromJson<DataChest>(s);
		itemString = wineData.myCraftItem;
		ferment = wineData.myFermentData.ferment;
		fermentSuccess = wineData.myFermentData.fermentSuccess;
		fermentDone = wineData.myFermentData.fermentDone;
		fermentDate = wineData.myFermentData.fermentDate;
		fermentHour = wineData.myFermentData.fermentHour;
		fermentMinutes = wineData.myFermentData.fermentMinutes;
		fermentSeason = wineData.myFermentData.fermentSeason;
		fermentDays = wineData.myFermentData.fermentDays;
	}

	public void collectCraftItem()
	{
		GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
		// itemString holds a CraftItemData as JSON. If the bag is full, nothing is reset, so the
		// player can collect again later.
		CraftItemData wineCraftItemData = JsonUtility.FromJson<CraftItemData>(itemString);
		if (HUDBagPack.intance.addItemToHDU(wineCraftItemData.Type, wineCraftItemData.Id, 1, 100))
		{
			// After clearing the item and both flags, the device is idle again and secondryAction
			// will reopen the crafting UI.
			itemString = string.Empty;
			fermentDone = false;
			ferment = false;
		}
		else
		{
			MessageToast.intance.showToast("Your First Bag inventory is Full !!", 2f, 0.5f, 0.25f);
		}
	}
}
