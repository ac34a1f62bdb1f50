/*
 * Sells the selected inventory item to one of four buyers, indexed 0 to 3, each with its own price
 * multiplier and reputation track. openMarketPlace copies the main inventory slots into local
 * slots, sets the day's multipliers, shows the popup and draws the labels. Each sale pays gold and
 * reputation, lowers the item count, records the amount in a per-day history handed back through
 * the save callback, and copies the slots back. A unit price is fish price per cm times quality,
 * or sell price scaled by quality percent, times the buyer multiplier, and CountEarnings discounts
 * units past 10, 20 and 30 sold that day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MarketPlaceUI : MonoBehaviour {

	public List<HUDItem> mainInventoryItems;
	public List<HUDItem> inventoryItems;
    public UITweener popUpTween;
    bool isPlaying;
    bool isopen;
    public UpDownCounter noOfItem;
    public UIButton[] btn_Sell;
    public UIButton allButton;
    [Header("UIReputation Lable")]
    public UILabel[] lbls_ReputationXP;
    public UILabel[] lbls_ReputationLevel;

    [Header("UIPrice Lable")]
    public UILabel[] lbls_MarketValue;
	public UILabel[] lbls_SellPrice;
    public UILabel[] lbls_Reputation;
    public UILabel[] lbls_SellPriceByItem;
    public UILabel[] lbls_ReputationByItem;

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
    Action<DataSelledtemList> onSave;
    public static MarketPlaceUI intance;

	/// <summary>
	/// The active toggle of group 8 picks the item; with none active the first slot is used.
	/// </summary>
	public HUDItem selectedItem{
		get{
			if (UIToggle.GetActiveToggle (8) == null) {
				return inventoryItems [0];
			}
			return UIToggle.GetActiveToggle (8).GetComponent<HUDItem> ();
		}
	}

    private int lastDayPriceChanged = -1;
    /// <summary>
    /// Per-buyer price factors, rewritten by SufflePriceMultiple from the four offsets below.
    /// </summary>
    float[] priceMultiple1 = { 1f, 1f, 1f, 1f };
    float[] priceSuffleArry = { -0.04f, -0.02f, 0.02f , 0.04f};

    /// <summary>
    /// Reputation earned is one tenth of the gold paid, for every buyer.
    /// </summary>
    float[] reputationMultiple1 = { .1f, .1f, .1f, .1f };

    float[] itemsToatlPrice = new float[4];

    /// <summary>
    /// Sales per day, item and buyer; replaced by the caller's list in openMarketPlace.
    /// </summary>
    DataSelledtemList history = new DataSelledtemList();

	// Use this for initialization
	public void Start () {
        Debug.Log("Market place called >>>>>>>>>");
        if ( intance == null)
        {
            intance = this;
        }
        // Clears the lock set by opening and closing once the popup tween finishes.
        EventDelegate.Add(popUpTween.onFinished, delegate() {
            isPlaying = false;
        });


        foreach (HUDItem model in inventoryItems) {            
			EventDelegate.Add (model.GetComponent<UIToggle> ().onChange, delegate() {
				OnSelectItem ();
			});
		}

		// Changing the count redraws prices, since the discount tiers depend on it.
		noOfItem.onValueChange = delegate(int obj) {
			UpdatePriceLebal ();
		};
        for (int i = 0; i < 4; i++)
        {
            // The copy gives each button's handler its own buyer index; the loop variable alone is
            // shared and ends at 4.
            int z = i;
            btn_Sell[z].onClick.Clear();
            EventDelegate.Add(btn_Sell[z].onClick, delegate ()
            {
                // A zero count sells nothing and plays the sound on the object named Sell Btns
                // instead.
                if (noOfItem.Value != 0)
                {
                    sellBtn(z);
                    this.GetComponent<AudioSource>().Play();
                    UpdatePriceLebal();
                }
                else
                {
                    GameObject.Find("Sell Btns").GetComponent<AudioSource>().Play();
                }
            }); 
        }
        EventDelegate.Add(allButton.onClick, delegate {
            noOfItem.Value = noOfItem.Max;
            noOfItem.displayLable.text = noOfItem.Value.ToString();
        });

		inventoryItems [0].GetComponent<UIToggle> ().value = true;
		UpdatePriceLebal ();
    }
		
	public void OnSelectItem(){
		UpdatePriceLebal ();
	}

	public void UpdatePriceLebal(){
		// With no units held the counter range is 0 to 0; otherwise it is 1 to the held count.
		noOfItem.Min = selectedItem.NoOfItem > 0 ? 1 : 0;
		noOfItem.Max = selectedItem.NoOfItem;
        if (selectedItem.NoOfItem > 0)
        {
            allButton.gameObject.SetActive(true);
        }
        else
        {
            allButton.gameObject.SetActive(false);
        }


        for (int z = 0; z < 4; z++)
        {
            int soldToday = 0;
            // Today's record for this item and buyer gives how many were already sold, which moves
            // this sale into later discount tiers.
            DataSelledtem todaySale = history.todaySell.Find((DataSelledtem obj) =>{
                return obj.DayOfYear == DayCycle.intance.currentDateTime._dayOfYear && obj.basicId.Equals(selectedItem.itemId) && obj.basicType.Equals(selectedItem.itemType) && obj.RaceNo == z;
            });
            if(todaySale != null)
            {
                soldToday = todaySale.DaySell;
            }
            itemsToatlPrice[z] = 0;


            if (PlayerDataManager.intance)
            {
                lbls_ReputationXP[z].text = PlayerDataManager.intance.playerData.PlayerReputationRacee[z].ToString("00") + "\\" + PlayerDataManager.intance.playerData.PlayerReputationRaceNextLevelXP(z).ToString("00");
                // Levels are shown one-based.
                lbls_ReputationLevel[z].text = (PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(z) + 1).ToString("0");
            }

            if (selectedItem.isEmpty) {

                lbls_MarketValue[z].text = string.Empty;
                lbls_Reputation[z].text = string.Empty;
                lbls_SellPrice[z].text = string.Empty;
                lbls_ReputationByItem[z].text = string.Empty;
                lbls_SellPriceByItem[z].text = string.Empty;
                itemsToatlPrice[z] = 0;

            } else {

                lbls_MarketValue[z].text = selectedItem.basicObject.hudInformation.Sell_Price.ToString("C", GameManager.frenchCulture);

                float unitPriceByQuality = 0;

                if (selectedItem.basicObject.basicType.StartsWith("Fishing") ) {

                    // Fish prices come from the Fish prefab loaded by type and id; quality
                    // multiplies the price per cm directly.
                    GameObject prefab_fish = Resources.Load<GameObject>(selectedItem.basicObject.basicType + "\\" + selectedItem.basicObject.basicId);

                    unitPriceByQuality = prefab_fish.GetComponent<Fish>().pricePerCm * selectedItem.Quality * priceMultiple1[z];


                } else {
                    // Quality 0 counts as full price; otherwise it is a percentage, so 80 gives
                    // 0.8 of the sell price.
                    unitPriceByQuality = selectedItem.basicObject.hudInformation.Sell_Price * priceMultiple1[z] * (selectedItem.Quality == 0 ? 1 : (selectedItem.Quality / 100.0f));
                }
                float lastUnitPrice = 0;
                
                lbls_SellPrice[z].text = unitPriceByQuality.ToString("C", GameManager.frenchCulture);
                lbls_Reputation[z].text = (unitPriceByQuality * reputationMultiple1[z]).ToString("00.0");

                // The sell price label ends up showing the price of the last unit in this batch.
                // Example: 15 sold today plus 3 now gives 18, so that unit costs 0.9 of the unit
                // price.
                if (soldToday + noOfItem.Value <= 10) {
                    lastUnitPrice = unitPriceByQuality;

                } else if (soldToday + noOfItem.Value <= 20) {
                    lastUnitPrice = unitPriceByQuality * .9f;

                } else if (soldToday + noOfItem.Value <= 30) {
                    lastUnitPrice = unitPriceByQuality * .75f;


                } else if (soldToday + noOfItem.Value > 10) {
                    lastUnitPrice = unitPriceByQuality * .5f;

                }

                // The total prices each unit in its own tier, so one batch can mix tiers.
                itemsToatlPrice[z] = CountEarnings(soldToday, noOfItem.Value, unitPriceByQuality);
                lbls_SellPrice[z].text = lastUnitPrice.ToString("C", GameManager.frenchCulture);
                lbls_SellPriceByItem[z].text = itemsToatlPrice[z].ToString("C", GameManager.frenchCulture);
                lbls_ReputationByItem[z].text = (itemsToatlPrice[z] * reputationMultiple1[z]).ToString("00.0");

            }
        }
    }



	public void sellBtn(int index){

        int soldToday = 0;
        // Looked up before the count changes, so this sale is priced from the units sold before
        // it.
        DataSelledtem todaySale = history.todaySell.Find((DataSelledtem obj) =>{
            return obj.DayOfYear == DayCycle.intance.currentDateTime._dayOfYear && obj.basicId.Equals(selectedItem.itemId) && obj.basicType.Equals(selectedItem.itemType) && obj.RaceNo == index;
        });
        if(todaySale != null)
        {
            soldToday = todaySale.DaySell;
        }
        // Computed the same way as in UpdatePriceLebal, so the payout matches the labels shown.
        float unitPriceByQuality =0;
        if (selectedItem.basicObject.basicType.StartsWith("Fishing")) {
            GameObject prefab_fish = Resources.Load<GameObject>(selectedItem.basicObject.basicType + "\\" + selectedItem.basicObject.basicId);

            unitPriceByQuality = prefab_fish.GetComponent<Fish>().pricePerCm * selectedItem.Quality * priceMultiple1[index];

        } else {
            unitPriceByQuality = selectedItem.basicObject.hudInformation.Sell_Price * priceMultiple1[index] * (selectedItem.Quality == 0 ? 1 : (selectedItem.Quality / 100.0f));
            Debug.Log("sellPrice >>>>>>" + unitPriceByQuality);
        }
        float itemSellPrice = CountEarnings(soldToday, noOfItem.Value, unitPriceByQuality);
        float itemReputation = itemSellPrice * reputationMultiple1[index];
        Debug.Log ("Reputation >>>>."+ itemReputation);

        PlayerDataManager.intance.playerData.PlayerGold += itemSellPrice;
        PlayerDataManager.intance.playerData.totalGoldEarned += itemSellPrice;
        GameObject.Find ("PlayerItems").GetComponent<Playeritem> ().Item (selectedItem.basicObject.basicType, selectedItem.basicObject.basicId, itemSellPrice);
        PlayerDataManager.intance.playerData.PlayerReputationRacee[index]  += itemReputation;
        PlayerDataManager.intance.checkForAchievements ();
        selectedItem.NoOfItem -= noOfItem.Value;
        // An existing record for today, item and buyer is extended; otherwise a new record starts
        // at this sale's count.
        if (todaySale != null)
        {
            todaySale.DaySell += noOfItem.Value;
        }
        else{
            DataSelledtem temp = new DataSelledtem();
            temp.DayOfYear = DayCycle.intance.currentDateTime._dayOfYear;
            temp.basicId = selectedItem.itemId;
            temp.basicType = selectedItem.itemType;
            temp.DaySell = noOfItem.Value;
            temp.RaceNo = index;
            history.todaySell.Add(temp);
        }

        noOfItem.Value = 0;

        // onSave is only set by openMarketPlace, which must run before any sale; the history
        // object the caller passed in is the one handed back.
        onSave(history);
        OnUnloadItem();
        UpdatePriceLebal ();
    }

	public void openMarketPlace(DataSelledtemList tempHis, Action<DataSelledtemList> save)
    {
        // A second call while open or while the tween runs does nothing.
        if (isPlaying || isopen) {
			return;
		}
        isopen = true;
        GameManager.isMenuOpen = isopen;
        isPlaying = true;
        history = tempHis;
        onSave = save;
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
        popUpTween.Toggle ();
        // Today's prices are set before any label is drawn, so the labels show what selling pays.
        SufflePriceMultiple();
		OnLoadItem ();
		inventoryItems [0].GetComponent<UIToggle> ().Set (true, true);
		UpdatePriceLebal ();

    }

	public void closeMarketPlace(){
        isopen = false;
        GameManager.isMenuOpen = isopen;
        OnUnloadItem ();
        // isPlaying stays set until the tween's onFinished handler from Start clears it, so
        // reopening waits for the close animation.
        isPlaying = true;
        popUpTween.Toggle ();
    }

    public void LateUpdate()
    {
        if (isopen && Input.GetKeyUp(KeyCode.Escape) )
        {
            closeMarketPlace();
        }
    }
        
    /// <summary>
    /// Slots are matched by index, so mainInventoryItems needs at least as many entries as
    /// inventoryItems.
    /// </summary>
    public void OnLoadItem(){
		for (int i = 0; i < inventoryItems.Count; i++) {
			inventoryItems [i].setSavaString (mainInventoryItems [i].getSaveString ());
			HUDItem temp = inventoryItems [i];

			// Hover handlers are cleared and re-added on each open so they do not stack; tools and
			// slots without a trigger get none.
			if (!temp.isTool && temp.GetComponent<UIEventTrigger> () != null) {
                temp.GetComponent<UIEventTrigger>().onHoverOver.Clear();
                EventDelegate.Add(temp.GetComponent<UIEventTrigger>().onHoverOver, delegate ()
                {
                    // temp is declared inside the loop, so each handler reads its own slot's
                    // contents at hover time.
                    if (!temp.isEmpty && !temp.isTool)
                    {
                        BasicObject obj = Resources.Load<BasicObject>(temp.itemType + "\\" + temp.itemId);
                        if (obj != null)
                        {
                            resetHIDDetail(temp.transform, obj.hudInformation, temp);
                            temp.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1.1f, 1.1f);
                        }
                    }
                });
                temp.GetComponent<UIEventTrigger>().onHoverOut.Clear();
                EventDelegate.Add (temp.GetComponent<UIEventTrigger> ().onHoverOut, delegate {
                    HideHID();
                    temp.GetComponentInChildren<UI2DSprite>().transform.localScale = new Vector3(1, 1);
                });
			}

		}
	}
	public void OnUnloadItem(){
		for (int i = 0; i < inventoryItems.Count; i++) {
			// Writes each local slot back over the same-index main slot, carrying sold counts into
			// the main inventory.
			mainInventoryItems [i].setSavaString (inventoryItems [i].getSaveString ());
		}
    }

    public void SufflePriceMultiple()
    {
        // The pattern comes from the calendar date, so the same date always gives the same
        // multipliers. Example: date 6 gives start 2, so the four buyers get 1.02, 1.04, 0.96 and
        // 0.98.
        lastDayPriceChanged = DayCycle.intance.currentDateTime._date;
        int _sufflePattren = lastDayPriceChanged % 4;
        for (int i = 0; i < 4; i++)
        {
            _sufflePattren %= 4;
            priceMultiple1[i] = 1 + priceSuffleArry[_sufflePattren];
            _sufflePattren++;
        }
    }

    public float CountEarnings(int todaySell, int saleCount, float unitPrice)
    {
        float totalPrice = 0;
        // Units are numbered from todaySell + 1 to todaySell + saleCount, each priced by its own
        // tier: full up to 10, 0.9 to 20, 0.75 to 30, then 0.5. Example: 8 sold, 5 more at 10
        // gives 2 x 10 + 3 x 9 = 47; a saleCount of 0 gives 0.
        for (int i = (todaySell + saleCount), j = (todaySell + 1); j <= i; j++)
        {
            if (j <= 10)
            {
                totalPrice = totalPrice + unitPrice;
            }
            else if (j <= 20)
            {
                totalPrice = totalPrice + unitPrice * .9f;
            }
            else if (j <= 30)
            {
                totalPrice = totalPrice + unitPrice * .75f;
            }
            else
            {
                totalPrice = totalPrice + unitPrice * .5f;
            }
        }
        return totalPrice;

    }

    public void resetHIDDetail(Transform pos, HUDBasicInformation obj, HUDItem temp)
    {
        HID_Detail.gameObject.SetActive(true);
        HID_Detail.text = obj.ItemDetail + "\n" + (obj.Health > 0 ? "\nHealth : " + obj.Health : "") + "\n";
        // An empty name or type falls back to the slot's item id or type.
        HID_Title.text = obj.ItemName.Equals("") ? temp.itemId : obj.ItemName;
        HID_Type.text = obj.ItemType.Equals("") ? temp.itemType : obj.ItemType;
        string str = obj.ItemType.Equals("") ? temp.itemType : obj.ItemType;
        // Only seeds show the four season sprites, and only when isSeasonShow is set; each is
        // coloured by its own season flag.
        if (str.Equals("Seeds"))
        {
            HID_SP.gameObject.SetActive(obj.isSeasonShow);
            HID_SU.gameObject.SetActive(obj.isSeasonShow);
            HID_FA.gameObject.SetActive(obj.isSeasonShow);
            HID_SS.gameObject.SetActive(obj.isSeasonShow);

            HID_SP.color = (obj.isSP ? HID_ActiveColor : HID_DeactiveColor);
            HID_SU.color = (obj.isSU ? HID_ActiveColor : HID_DeactiveColor);
            HID_FA.color = (obj.isFA ? HID_ActiveColor : HID_DeactiveColor);
            HID_SS.color = (obj.isSS ? HID_ActiveColor : HID_DeactiveColor);
        }
        else
        {
            HID_SP.gameObject.SetActive(false);
            HID_SU.gameObject.SetActive(false);
            HID_FA.gameObject.SetActive(false);
            HID_SS.gameObject.SetActive(false);
        }
        // The dialog sits at the slot's world position plus the offset scaled by
        // GameManager.AspectRatio.
        HID_Detail.transform.position = pos.position + HID_offSet * GameManager.AspectRatio;
    }

    public void HideHID()
    {
        HID_Detail.gameObject.SetActive(false);
    }

}
