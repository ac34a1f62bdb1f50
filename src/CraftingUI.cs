/*
 * Drives a crafting panel: recipes come from JSON strings, selecting one shows its details and
 * ingredient icons, and crafting checks and takes ingredients from a working copy of the
 * inventory. It then either adds the result at once or, with useCraftTime, starts a timed job
 * stored on a Frog, Crocodile or Winedevice. toogleCraftMenu calls OnLoadItem on opening, which
 * copies mainInventoryItems into inventoryItems and collects or shows any device job. On closing
 * it calls OnUnloadItem, which copies the slots back and stores a new job. Unlocked recipe ids are
 * kept one per line in a craftItems file and re-added at Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Serializable recipe record read and written by JsonUtility. Type and Id form the Resources path
/// of the result prefab, and the craft time is split into hours and minutes.
/// </summary>
[Serializable]
public class CraftItemData
{
    public string Type;
    public string Id;
    public string Icon;
    /// <summary>
    /// When a JSON entry leaves out craftHours or craftMinutes, JsonUtility keeps these initializer
    /// values, so such a recipe takes one hour.
    /// </summary>
    public int craftHours = 1;
    public int craftMinutes = 0;
    /// <summary>
    /// Each entry is matched against inventory slots by Type and Id. The first entry's Type alone
    /// also picks the dust and dead-fruit rules in craftNewObject.
    /// </summary>
    public List<Ingredient> ingradients;
}
/// <summary>
/// JsonUtility cannot read a bare top-level array, so both loadString and extraLoadString wrap
/// their recipes in an object with an items field.
/// </summary>
[Serializable]
public class CraftItemList
{
    public List<CraftItemData> items;
}

public class CraftingUI : MonoBehaviour {

    public bool isPlaying;
    public bool isOpen;
    public UIGrid ciGrid;
    public UIGrid ingradientGrid;
    public GameObject itemPrefeb;
    public GameObject ingradiantPrefeb;
    public GameObject createButton;
    public GameObject collectButton;
    /// <summary>
    /// Paired by index with inventoryItems. OnLoadItem copies each slot's save string into the
    /// matching working slot and OnUnloadItem copies it back, so inventoryItems needs at least as
    /// many entries as this list.
    /// </summary>
    public List<HUDItem> mainInventoryItems;

    public List<HUDItem> inventoryItems;
    /// <summary>
    /// JSON of a CraftItemList whose items become the grid entries built in Start.
    /// </summary>
    public string loadString;
    /// <summary>
    /// JSON of a CraftItemList searched by Id in addToCGrid; its entries appear on the grid only
    /// once unlocked.
    /// </summary>
    public string extraLoadString;
    /// <summary>
    /// Ids written one per line by saveNewCraftItem; filled only on the object registered as
    /// instance.
    /// </summary>
    public List<string> unlockedCraftItems;
    /// <summary>
    /// Set by each entry's select handler and read by every check and removal step. craftNewObject
    /// reads its ingradients[0] before any check, so a recipe needs at least one ingredient.
    /// </summary>
    public CraftItem selectedCraftItem;

    [Header("Right Informaition Dialog")]
    public UILabel rightItemName;
    public UILabel rightItemType;
    public UILabel rightItemDesc;

    /// <summary>
    /// Assigned only by the object named Crafting. addToCGrid and loadExtraCraftItems compare
    /// against it so that only this object reads or writes the unlock file.
    /// </summary>
    public static CraftingUI instance;
    /// <summary>
    /// Set to true on every craftNewObject call that has a selection, before the ingredient checks,
    /// and never cleared here.
    /// </summary>
    public bool craftedItem;
    /// <summary>
    /// Turns on timed crafting. The select handler adds the required time to the description and
    /// blocks new selections while any device is busy, and craftNewObject starts a job instead of
    /// adding the result.
    /// </summary>
    public bool useCraftTime;
    /// <summary>
    /// True while this panel holds a job whose finish time is in craftTime. It is reset when a
    /// result is collected or dust is granted, and when an idle device is shown.
    /// </summary>
    public bool craftTimeSet;
    /// <summary>
    /// Finish time of the current job. It is compared by Hour and Minute only against
    /// DayCycle.intance.currentDateTime to build the remaining-time text.
    /// </summary>
    public GameDateTime craftTime;
    /// <summary>
    /// Recipe of a job started in this session. OnUnloadItem writes it into the devices and clears
    /// it after its delay, and OnLoadItem clears it when a device is reset.
    /// </summary>
    public CraftItem myCraftTimeItem;
    public string craftTitle;
    public string craftDescription;

    /// <summary>
    /// Devices this panel serves, any of which may be null. The device blocks in OnLoadItem,
    /// OnUnloadItem and craftNewObject skip the null ones.
    /// </summary>
    public Frog frogInstance;
    public Winedevice wineInstance;
    public Crocodile crocInstance;

    public UILabel descObj;
    public UILabel titleObj;
    /// <summary>
    /// Result held for the Winedevice until collectCraftItem adds it to the bag.
    /// </summary>
    public string tempID;
    public string tempType;

    /// <summary>
    /// Builds one grid entry per recipe in loadString. Each entry carries a CraftItem filled from
    /// the recipe's JSON and a UIEventTrigger whose select handler fills the right-hand panel and
    /// the ingredient grid.
    /// </summary>
    void Start () {
		// Only the object named Crafting becomes the shared instance. Other crafting panels still
		// build their grids but skip the unlock file.
		if(gameObject.name == "Crafting")
        {
            instance = this;
        }

        CraftItemList tempItems = JsonUtility.FromJson<CraftItemList>(loadString);
        for (int i = 0; i < tempItems.items.Count; i++)
        {
            GameObject go = Instantiate(itemPrefeb, ciGrid.transform);

            // save text string to new gameobject
            string json = JsonUtility.ToJson(tempItems.items[i]);
            go.AddComponent<CraftItem>().setSavaString(json);
            go.AddComponent<UIEventTrigger>();
            // go is declared inside the loop body, so each handler captures its own entry and
            // reads that entry's CraftItem when selected.
            EventDelegate.Add(go.GetComponent<UIEventTrigger>().onSelect, delegate {
                List<Ingredient> ingradients = go.GetComponent<CraftItem>().ingradients;
                // The selection is assigned before the busy check, so selecting during a running
                // job still changes selectedCraftItem, although the panel keeps showing the old
                // details.
                selectedCraftItem = go.GetComponent<CraftItem>();
                // Equivalent to: refresh the panel unless timed crafting is on and
                // checkIfObjectIsFermenting reports a busy device.
                if ((useCraftTime && !checkIfObjectIsFermenting()) || !useCraftTime)
                {
                    if (selectedCraftItem != null)
                    {
                        
                        Debug.Log(selectedCraftItem.Type + "\\" + selectedCraftItem.Id);
                        // Prefabs are loaded from Resources under the path "Type/Id". The same
                        // path rule is used for ingredients and device results.
                        GameObject item = Resources.Load(selectedCraftItem.Type + "/" + selectedCraftItem.Id, typeof(GameObject)) as GameObject;
                        // The loaded prefab needs a BasicObject component; its hudInformation
                        // supplies the displayed text.
                        HUDBasicInformation tempHud = item.GetComponent<BasicObject>().hudInformation;
                        // With useCraftTime on and a recipe of 2 hours 30 minutes, the description
                        // ends with a blank line and then Needs 2 Hours and 30 Minutes.
                        rightItemDesc.text = tempHud.ItemDetail + (useCraftTime ? "\n\nNeeds " + selectedCraftItem.craftHours + " Hours and " + selectedCraftItem.craftMinutes + " Minutes." : string.Empty);
                        // An empty ItemName or ItemType on the prefab falls back to the recipe's
                        // Id or Type.
                        rightItemName.text = (tempHud.ItemName.Equals(string.Empty) ? selectedCraftItem.Id : tempHud.ItemName);
                        rightItemType.text = (tempHud.ItemType.Equals(string.Empty) ? selectedCraftItem.Type : tempHud.ItemType);
                    }
                    else
                    {
                        rightItemDesc.text = string.Empty;
                        rightItemName.text = string.Empty;
                        rightItemType.text = string.Empty;
                    }
                    // DestroyImmediate removes the previous recipe's icons within this call, so
                    // the grid holds only the new ones once it is filled below.
                    foreach (Transform child in ingradientGrid.GetChildList())
                    {
                        DestroyImmediate(child.gameObject);
                    }
   
                    foreach (Ingredient ingradient in ingradients)
                    {
                        GameObject _ingradient = Instantiate(ingradiantPrefeb, ingradientGrid.transform, false);
                        ingradientGrid.AddChild(_ingradient.transform);
                        // Only icons with a UI2DSprite child get a sprite and quantity; the others
                        // stay in the grid blank.
                        if (_ingradient.GetComponentInChildren<UI2DSprite>() != null)
                        {
                            GameObject item = Resources.Load(ingradient.Type + "/" + ingradient.Id, typeof(GameObject)) as GameObject;
                            Debug.Log(ingradient.Type + "\\" + ingradient.Id);
                            // The icon reuses the sprite of the first SpriteRenderer in the
                            // ingredient's own prefab, loaded with the same Type/Id rule.
                            _ingradient.GetComponentInChildren<UI2DSprite>().sprite2D = item.GetComponentInChildren<SpriteRenderer>().sprite;
                            // The first UILabel under the icon shows the required quantity as
                            // text, for example 3 for an ingredient that needs three.
                            _ingradient.GetComponentsInChildren<UILabel>()[0].text = ingradient.quantity + string.Empty; 
                        }
                    }
                }
            });
        }

        // Unlocked recipes are added after the built-in ones, so addToCGrid's duplicate check
        // skips any id already built from loadString.
        if (instance == this)
        {
            loadExtraCraftItems();
        }

    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Runs when the menu opens. It pauses the game, checks the Frog, Crocodile and Winedevice in
    /// that order, and last copies the main inventory into the working slots. The three device
    /// blocks share craftTitle, craftDescription, craftTime, craftTimeSet and the create button, so
    /// when more than one device is present the later block's state is what stays.
    /// </summary>
    public void OnLoadItem()
    {
        GameManager.isGamePause = true;
        ciGrid.gameObject.SetActive(true);

        // A finished job: the stored JSON is read back to decide between a bag item and Teleport
        // Dust.
        if (frogInstance && frogInstance.fermentDone)
        {
            CraftItemData frogCraftItemData = JsonUtility.FromJson<CraftItemData>(frogInstance.itemString);
            Debug.Log(frogCraftItemData.Id);
            // A non-dust result goes straight into the bag. When addItemToHDU returns false the
            // device keeps its finished job, so the next opening tries again.
            if (frogCraftItemData.Type != "Dust")
            {
                bool added = HUDBagPack.intance.addItemToHDU(frogCraftItemData.Type, frogCraftItemData.Id, 1, 100);
                if (added)
                {
                    frogInstance.itemString = string.Empty;
                    frogInstance.fermentDone = false;
                    frogInstance.ferment = false;
                    craftTitle = "Frog";
                    craftDescription = "Use to turn mineral ore into bars";
                    myCraftTimeItem = null;
                    craftTimeSet = false;
                    createButton.SetActive(true);
                }
            }
            else
            {
                // A dust result resets every device present, not only the one that finished, adds
                // one to playerDust and shows a toast. The title ends as that of the last device
                // reset.
                if (frogInstance) {
                    frogInstance.itemString = string.Empty;
                    frogInstance.fermentDone = false;
                    frogInstance.ferment = false;
                    craftTitle = "Frog";
                    craftDescription = "Use to turn mineral ore into bars";
                }
                if (crocInstance)
                {
                    crocInstance.itemString = string.Empty;
                    crocInstance.fermentDone = false;
                    crocInstance.ferment = false;
                    craftTitle = "Croc";
                    craftDescription = "Craft Teleport Dust and Emeralds";
                }
                if (wineInstance)
                {
                    wineInstance.itemString = string.Empty;
                    wineInstance.fermentDone = false;
                    wineInstance.ferment = false;
                    craftTitle = "Wine Device";
                    craftDescription = "Use Dead Crops to create drinks";
                }
                myCraftTimeItem = null;
                craftTimeSet = false;
                createButton.SetActive(true);
                PlayerDataManager.intance.playerData.playerDust += 1;
                MessageToast.intance.showToast("Teleport Dust added!", 2f, 0.5f, 0.25f);
            }
            // Both labels are refreshed whether or not the item was added.
            descObj.text = craftDescription;
            titleObj.text = craftTitle;

        }
        else if (frogInstance && frogInstance.ferment && !frogInstance.fermentDone)
        {
            // A job is still running. Its finish time is rebuilt from the fields OnUnloadItem or
            // craftNewObject stored on the device, and the create button is hidden so no second
            // job starts.
            CraftItemData frogCraftItemData = JsonUtility.FromJson<CraftItemData>(frogInstance.itemString);
            Debug.Log((DayCycle.intance.currentDateTime - craftTime).ToString());
            craftTitle = "Please Wait";
            // The stored season is set directly, and the stored day, hour and minute are added
            // onto a new GameDateTime. These are the same fields that craftNewObject and
            // OnUnloadItem read from craftTime.
            craftTime = new GameDateTime();
            craftTime.currentSession = frogInstance.fermentSeason;
            craftTime.addDay(frogInstance.fermentDate);
            craftTime.addHour(frogInstance.fermentHour);
            craftTime.addMinute(frogInstance.fermentMinutes);
            craftTimeSet = true;
            createButton.SetActive(false);
            GameObject item = Resources.Load(frogCraftItemData.Type + "/" + frogCraftItemData.Id, typeof(GameObject)) as GameObject;
            HUDBasicInformation tempHud = item.GetComponent<BasicObject>().hudInformation;
            // Here the required time comes from the result prefab's own CraftItem component rather
            // than from the stored JSON, so that prefab needs one.
            rightItemDesc.text = tempHud.ItemDetail + (useCraftTime ? "\n\nNeeds " + item.GetComponent<CraftItem>().craftHours + " Hours and " + item.GetComponent<CraftItem>().craftMinutes + " Minutes." : string.Empty);
            rightItemName.text = (tempHud.ItemName.Equals(string.Empty) ? selectedCraftItem.Id : tempHud.ItemName);
            rightItemType.text = (tempHud.ItemType.Equals(string.Empty) ? selectedCraftItem.Type : tempHud.ItemType);
            // Remaining time uses only Hour and Minute, never the day. With the job due at 14:10:
            // at 12:20 the hour gap is 2, giving 2 Hours. At 13:05 the gap is 1 and 10 ≥ 5, giving
            // 1 Hour. At 13:40 the gap is 1 and 10 < 40, giving 20 + 10 = 30 Minutes. At 14:03 the
            // gap is 0, giving 7 Minutes.
            if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) > 1)
            {
                craftDescription = ((craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hours";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute >= DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hour";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute < DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((Mathf.Abs(60 - DayCycle.intance.currentDateTime.Minute) + craftTime.Minute)).ToString() + " Minutes";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 0 && (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)) > 0)
            {
                // Reached only when the hours match. If the minutes match too, no branch applies
                // and craftDescription keeps its earlier value.
                craftDescription = (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)).ToString() + " Minutes";
            }

            titleObj.text = craftTitle;
            descObj.text = craftDescription;
        }
        else if ((frogInstance && !frogInstance.ferment))
        {
            // An idle Frog: the panel shows its default text, re-enables crafting and drops any
            // job time left from an earlier opening.
            craftTitle = "Frog";
            craftDescription = "Use to turn mineral ore into bars";
            descObj.text = craftDescription;
            titleObj.text = craftTitle;
            createButton.SetActive(true);
            craftTimeSet = false;
            craftTime = new GameDateTime();
            myCraftTimeItem = null;
        }

        // Same steps for the Crocodile. Because they run after the Frog block, they overwrite the
        // shared title, description and job fields when both devices are present.
        if (crocInstance && crocInstance.fermentDone)
        {
            CraftItemData crocCraftItemData = JsonUtility.FromJson<CraftItemData>(crocInstance.itemString);
            Debug.Log(crocCraftItemData.Id);
            if (crocCraftItemData.Type != "Dust")
            {
                bool added = HUDBagPack.intance.addItemToHDU(crocCraftItemData.Type, crocCraftItemData.Id, 1, 100);
                if (added)
                {
                    crocInstance.itemString = string.Empty;
                    crocInstance.fermentDone = false;
                    crocInstance.ferment = false;
                    craftTitle = "Croc";
                    craftDescription = "Craft Teleport Dust and Emeralds";
                    myCraftTimeItem = null;
                    craftTimeSet = false;
                    createButton.SetActive(true);
                    Debug.Log("Reset?");
                }
            }
            else
            {
                if (frogInstance)
                {
                    frogInstance.itemString = string.Empty;
                    frogInstance.fermentDone = false;
                    frogInstance.ferment = false;
                    craftTitle = "Frog";
                    craftDescription = "Use to turn mineral ore into bars";
                }
                if (crocInstance)
                {
                    crocInstance.itemString = string.Empty;
                    crocInstance.fermentDone = false;
                    crocInstance.ferment = false;
                    craftTitle = "Croc";
                    craftDescription = "Craft Teleport Dust and Emeralds";
                }
                if (wineInstance)
                {
                    wineInstance.itemString = string.Empty;
                    wineInstance.fermentDone = false;
                    wineInstance.ferment = false;
                    craftTitle = "Wine Device";
                    craftDescription = "Use Dead Crops to create drinks";
                }
                myCraftTimeItem = null;
                craftTimeSet = false;
                createButton.SetActive(true);
                PlayerDataManager.intance.playerData.playerDust += 1;
                MessageToast.intance.showToast("Teleport Dust added!", 2f, 0.5f, 0.25f);
            }
            descObj.text = craftDescription;
            titleObj.text = craftTitle;
        }
        else if (crocInstance && crocInstance.ferment && !crocInstance.fermentDone)
        {
            // This running-job branch and the Winedevice one update only descObj, so titleObj
            // keeps whatever it showed before.
            CraftItemData crocCraftItemData = JsonUtility.FromJson<CraftItemData>(crocInstance.itemString);
            Debug.Log((DayCycle.intance.currentDateTime - craftTime).ToString());
            craftTitle = "Please Wait";
            craftTime = new GameDateTime();
            craftTime.currentSession = crocInstance.fermentSeason;
            craftTime.addDay(crocInstance.fermentDate);
            craftTime.addHour(crocInstance.fermentHour);
            craftTime.addMinute(crocInstance.fermentMinutes);
            craftTimeSet = true;
            createButton.SetActive(false);
            GameObject item = Resources.Load(crocCraftItemData.Type + "/" + crocCraftItemData.Id, typeof(GameObject)) as GameObject;
            HUDBasicInformation tempHud = item.GetComponent<BasicObject>().hudInformation;
            rightItemDesc.text = tempHud.ItemDetail + (useCraftTime ? "\n\nNeeds " + item.GetComponent<CraftItem>().craftHours + " Hours and " + item.GetComponent<CraftItem>().craftMinutes + " Minutes." : string.Empty);
            rightItemName.text = (tempHud.ItemName.Equals(string.Empty) ? selectedCraftItem.Id : tempHud.ItemName);
            rightItemType.text = (tempHud.ItemType.Equals(string.Empty) ? selectedCraftItem.Type : tempHud.ItemType);
            if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) > 1)
            {
                craftDescription = ((craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hours";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute >= DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour))).ToString() + " Hour";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute < DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((Mathf.Abs(60 - DayCycle.intance.currentDateTime.Minute) + craftTime.Minute)).ToString() + " Minutes";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 0 && (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)) > 0)
            {
                craftDescription = (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)).ToString() + " Minutes";
            }

            descObj.text = craftDescription;
        }
        else if ((crocInstance && !crocInstance.ferment))
        {
            craftTitle = "Croc";
            craftDescription = "Craft Teleport Dust and Emeralds";
            descObj.text = craftDescription;
            titleObj.text = craftTitle;
            createButton.SetActive(true);
            craftTimeSet = false;
            craftTime = new GameDateTime();
            myCraftTimeItem = null;
        }

        // A finished non-dust Winedevice result is not added here. It is parked in tempID and
        // tempType and the collect button is shown; collectCraftItem then adds it and resets the
        // device.
        if (wineInstance && wineInstance.fermentDone)
        {
            CraftItemData wineCraftItemData = JsonUtility.FromJson<CraftItemData>(wineInstance.itemString);
           
            if (wineCraftItemData.Type != "Dust")
            {
                tempID = wineCraftItemData.Id;
                tempType = wineCraftItemData.Type;
                collectButton.SetActive(true);
            }
            else
            {
                // This dust branch resets only the Winedevice, while the Frog and Crocodile dust
                // branches reset every device present.
                if (wineInstance)
                {
                    wineInstance.itemString = string.Empty;
                    wineInstance.fermentDone = false;
                    wineInstance.ferment = false;
                    craftTitle = "Wine Device";
                    craftDescription = "Use Dead Crops to create drinks";
                }
                myCraftTimeItem = null;
                craftTimeSet = false;
                createButton.SetActive(true);
                PlayerDataManager.intance.playerData.playerDust += 1;
                MessageToast.intance.showToast("Teleport Dust added!", 2f, 0.5f, 0.25f);
            }
            descObj.text = craftDescription;
            titleObj.text = craftTitle;
        }
        else if (wineInstance && wineInstance.ferment && !wineInstance.fermentDone)
        {
            CraftItemData wineCraftItemData = JsonUtility.FromJson<CraftItemData>(wineInstance.itemString);
            Debug.Log((DayCycle.intance.currentDateTime - craftTime).ToString());
            craftTitle = "Please Wait";
            craftTime = new GameDateTime();
            craftTime.currentSession = wineInstance.fermentSeason;
            craftTime.addDay(wineInstance.fermentDate);
            craftTime.addHour(wineInstance.fermentHour);
            craftTime.addMinute(wineInstance.fermentMinutes);
            craftTimeSet = true;
            createButton.SetActive(false);
            GameObject item = Resources.Load(wineCraftItemData.Type + "/" + wineCraftItemData.Id, typeof(GameObject)) as GameObject;
            HUDBasicInformation tempHud = item.GetComponent<BasicObject>().hudInformation;
            rightItemDesc.text = tempHud.ItemDetail + (useCraftTime ? "\n\nNeeds " + item.GetComponent<CraftItem>().craftHours + " Hours and " + item.GetComponent<CraftItem>().craftMinutes + " Minutes." : string.Empty);
            rightItemName.text = (tempHud.ItemName.Equals(string.Empty) ? selectedCraftItem.Id : tempHud.ItemName);
            rightItemType.text = (tempHud.ItemType.Equals(string.Empty) ? selectedCraftItem.Type : tempHud.ItemType);
            if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) > 1)
            {
                craftDescription = ((craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hours";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute >= DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour))).ToString() + " Hour";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute < DayCycle.intance.currentDateTime.Minute)
            {
                craftDescription = ((Mathf.Abs(60 - DayCycle.intance.currentDateTime.Minute) + craftTime.Minute)).ToString() + " Minutes";
            }
            else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 0 && (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)) > 0)
            {
                craftDescription = (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)).ToString() + " Minutes";
            }

            descObj.text = craftDescription;
        }
        else if ((wineInstance && !wineInstance.ferment))
        {
            craftTitle = "Wine Device";
            craftDescription = "Use Dead Crops to create drinks";
            descObj.text = craftDescription;
            titleObj.text = craftTitle;
            createButton.SetActive(true);
            craftTimeSet = false;
            craftTime = new GameDateTime();
            myCraftTimeItem = null;
        }

        // The panel works on inventoryItems. Copying by index from mainInventoryItems here, and
        // back in OnUnloadItem, keeps the two lists in step.
        for (int i = 0; i < mainInventoryItems.Count; i++)
        {
            inventoryItems[i].setSavaString(mainInventoryItems[i].getSaveString());
        }
    }

    /// <summary>
    /// Coroutine started by toogleCraftMenu when the menu closes. It unpauses the game, copies the
    /// working slots back to the main inventory and stores any job started this session on every
    /// present device. After a short wait it clears the job and hides the panel's first child.
    /// </summary>
    public IEnumerator OnUnloadItem()
    {
        Debug.Log("Does this first");
        GameManager.isGamePause = false;
        for (int i = 0; i < mainInventoryItems.Count; i++)
        {
            mainInventoryItems[i].setSavaString(inventoryItems[i].getSaveString());
        }
        // OnLoadItem never assigns myCraftTimeItem, so a job it only rebuilt is not written again
        // here.
        if (frogInstance && craftTimeSet && myCraftTimeItem)
        {
            // The recipe fields are copied into a plain CraftItemData, so the JSON has the shape
            // OnLoadItem reads back.
            CraftItemData frogCraftItemData = new CraftItemData();
            frogCraftItemData.ingradients = myCraftTimeItem.ingradients;
            frogCraftItemData.Id = myCraftTimeItem.Id;
            frogCraftItemData.Type = myCraftTimeItem.Type;
            frogCraftItemData.craftHours = myCraftTimeItem.craftHours;
            frogCraftItemData.craftMinutes = myCraftTimeItem.craftMinutes;
            frogInstance.itemString = JsonUtility.ToJson(frogCraftItemData);
            // The finish time is stored as separate date, hour, minute and season fields, which
            // OnLoadItem adds back onto a new GameDateTime.
            frogInstance.fermentDate = craftTime.Date;
            frogInstance.fermentHour = craftTime.Hour;
            frogInstance.fermentMinutes = craftTime.Minute;
            frogInstance.fermentSeason = craftTime.currentSession;
            // ferment is set from craftTimeSet, which the guard above has shown to be true.
            frogInstance.ferment = craftTimeSet;

        }
        if (crocInstance && craftTimeSet && myCraftTimeItem)
        {
            CraftItemData crocCraftItemData = new CraftItemData();
            crocCraftItemData.ingradients = myCraftTimeItem.ingradients;
            crocCraftItemData.Id = myCraftTimeItem.Id;
            crocCraftItemData.Type = myCraftTimeItem.Type;
            crocCraftItemData.craftHours = myCraftTimeItem.craftHours;
            crocCraftItemData.craftMinutes = myCraftTimeItem.craftMinutes;
            crocInstance.itemString = JsonUtility.ToJson(crocCraftItemData);
            crocInstance.fermentDate = craftTime.Date;
            crocInstance.fermentHour = craftTime.Hour;
            crocInstance.fermentMinutes = craftTime.Minute;
            crocInstance.fermentSeason = craftTime.currentSession;
            crocInstance.ferment = craftTimeSet;

        }

        if (wineInstance && craftTimeSet && myCraftTimeItem)
        {
            CraftItemData wineCraftItemData = new CraftItemData();
            wineCraftItemData.ingradients = myCraftTimeItem.ingradients;
            wineCraftItemData.Id = myCraftTimeItem.Id;
            wineCraftItemData.Type = myCraftTimeItem.Type;
            wineCraftItemData.craftHours = myCraftTimeItem.craftHours;
            wineCraftItemData.craftMinutes = myCraftTimeItem.craftMinutes;
            wineInstance.itemString = JsonUtility.ToJson(wineCraftItemData);
            wineInstance.fermentDate = craftTime.Date;
            wineInstance.fermentHour = craftTime.Hour;
            wineInstance.fermentMinutes = craftTime.Minute;
            wineInstance.fermentSeason = craftTime.currentSession;
            wineInstance.ferment = craftTimeSet;

        }

        // WaitForSeconds runs on scaled time; the job is cleared only after this pause.
        yield return new WaitForSeconds(0.3f);
        myCraftTimeItem = null;
        // isOpen is checked after the wait, so reopening the menu within that time keeps the
        // panel's first child visible.
        if (!isOpen)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
        Debug.Log(isOpen);
    }

    /// <summary>
    /// Flips isOpen and runs the matching half: OnLoadItem at once on opening, and OnUnloadItem as
    /// a coroutine on closing.
    /// </summary>
    public void toogleCraftMenu()
    {
        Debug.Log("Menu Craft Toggle");
        isOpen = !isOpen;
        if (isOpen == true)
        {
            OnLoadItem();
            Debug.Log("Menu Turned On");
        }
        else
        {
            Debug.Log("Menu Turned Off");
             StartCoroutine(OnUnloadItem());
        }
    }

    /// <summary>
    /// Only clears the flag. It neither copies the inventory back nor starts OnUnloadItem, but a
    /// running OnUnloadItem reads the flag after its wait.
    /// </summary>
    public void turnOffCraftingMenu()
    {
        isOpen = false;
    }

    /// <summary>
    /// ferment stays true until a result is collected or reset, so a finished but uncollected job
    /// also counts as busy. Null devices are skipped.
    /// </summary>
    public bool checkIfObjectIsFermenting()
    {
        if ((frogInstance && frogInstance.ferment))
        {
            return true;
        }
        else if (wineInstance && wineInstance.ferment)
        {
            return true;
        }
        else if (crocInstance && crocInstance.ferment)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Check if the player have sufficinet ingradient to create selected crafEt item
    /// </summary>
    public bool CheckIngardientsCount()
    {
        List<int> AmountReducedFromInventory = new List<int>();
        // Every ingredient is checked even after one falls short, and an empty ingredient list
        // gives true.
        bool canCraft = true;
        foreach (Ingredient ing in selectedCraftItem.ingradients)
        {
            int remaining = 0;
            // Counts are summed over all slots with the same Type and Id. Needing 5 with slots
            // holding 3 and 4 gives 7, which is enough.
            List<HUDItem> huds = inventoryItems.FindAll(delegate (HUDItem obj) { return obj.itemType.Equals(ing.Type) && obj.itemId.Equals(ing.Id); });
            foreach (HUDItem hud in huds)
            {
                remaining += hud.NoOfItem;
            }
            if(remaining < ing.quantity)
            {
                canCraft = false;
            }
        }
        return canCraft;
    }

    /// <summary>
    /// Compares playerDust with the first ingredient's quantity only; any other ingredients of a
    /// dust recipe are not counted.
    /// </summary>
    public bool checkDustCount()
    {
        if (PlayerDataManager.intance.playerData.playerDust >= selectedCraftItem.ingradients[0].quantity)
        {
            return true;
        }
        return false;
    }
    public bool checkDeadEarthFruitCount()
    {
        // Counts down from the first ingredient's quantity, subtracting every slot whose itemType
        // is the Dead Earth path, whatever its itemId. It succeeds as soon as the count drops
        // below 1: needing 3 with slots of 2 and 1 succeeds at the second slot.
        int remaining = selectedCraftItem.ingradients[0].quantity;
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            if (inventoryItems[i].itemType.Equals("Plant\\DeadFruit\\Dead Earth"))
            {
                remaining -= inventoryItems[i].NoOfItem;
            }

            // The test sits inside the loop, so with an empty inventoryItems the result is false
            // even when the quantity is 0.
            if (remaining < 1)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same count as checkDeadEarthFruitCount, but for slots whose itemType is the Dead Space path.
    /// </summary>
    public bool checkDeadSpaceFruitCount()
    {
        int remaining = selectedCraftItem.ingradients[0].quantity;
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            if (inventoryItems[i].itemType.Equals("Plant\\DeadFruit\\Dead Space"))
            {
                remaining -= inventoryItems[i].NoOfItem;
            }

            if (remaining < 1)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Takes each ingredient's quantity from the matching slots in list order, draining each slot
    /// before moving on. Needing 5 with slots of 3 and 4, the first slot goes to 0 leaving 2, and
    /// the second goes to 2. Later matching slots lose 0.
    /// </summary>
    public void RemoveIngredientFromInventory()
    {
        foreach (Ingredient ing in selectedCraftItem.ingradients)
        {
            int remaining = ing.quantity;
            List<HUDItem> huds = inventoryItems.FindAll(delegate (HUDItem obj) { return obj.itemType.Equals(ing.Type) && obj.itemId.Equals(ing.Id); });
            foreach (HUDItem hud in huds)
            {
                MonoBehaviour.print("==> Remaining " + remaining  + "hu.NoOfItem=> "+ hud.NoOfItem);
                // Equal counts take this branch, so a slot holding exactly the rest ends at 0.
                if (remaining <= hud.NoOfItem)
                {
                    hud.NoOfItem -= remaining;
                    remaining = 0;
                    MonoBehaviour.print("IN less Remaining ");
                }
                else
                {
                    remaining -= hud.NoOfItem;
                    hud.NoOfItem = 0;
                    MonoBehaviour.print("IN Greater Remaining ");
                }
                MonoBehaviour.print("==> Remaining " + remaining + "hu.NoOfItem=>" + hud.NoOfItem);
            }
        }
    }

    /// <summary>
    /// Same draining for dead-fruit recipes. Slots are matched by the first ingredient's Type
    /// alone, and only that ingredient's quantity is used.
    /// </summary>
    public void RemoveDeadFruitFromInventory()
    {
        int remaining = selectedCraftItem.ingradients[0].quantity;
        List<HUDItem> huds = inventoryItems.FindAll(delegate (HUDItem obj) { return obj.itemType.Equals(selectedCraftItem.ingradients[0].Type); });
        foreach (HUDItem hud in huds)
        {
            MonoBehaviour.print("==> Remaining " + remaining + "hu.NoOfItem=> " + hud.NoOfItem);
            if (remaining <= hud.NoOfItem)
            {
                hud.NoOfItem -= remaining;
                remaining = 0;
                MonoBehaviour.print("IN less Remaining ");
            }
            else
            {
                remaining -= hud.NoOfItem;
                hud.NoOfItem = 0;
                MonoBehaviour.print("IN Greater Remaining ");
            }
            MonoBehaviour.print("==> Remaining " + remaining + "hu.NoOfItem=>" + hud.NoOfItem);
        }
    }

    /// <summary>
    /// Nothing here keeps playerDust from going below zero. checkDustCount is the only guard, and
    /// craftNewObject passes it by when craftFree is set.
    /// </summary>
    public void removeDust(int amount)
    {
        Debug.Log(amount);
        PlayerDataManager.intance.playerData.playerDust -= amount;
    }
    /// <summary>
    /// Crafts the selected recipe. It picks the ingredient check by the first ingredient's Type,
    /// finds a slot for the result and removes the ingredients. Then it either adds the result at
    /// once or, with useCraftTime, starts a timed job stored on every present device. Without a
    /// selection it does nothing.
    /// </summary>
    public void craftNewObject()
    {
        if (selectedCraftItem != null)
        {
            craftedItem = true;

        bool canCraft = false;
            // Dust and the two dead-fruit Types each have their own check; any other first Type
            // uses CheckIngardientsCount over all ingredients.
            if (selectedCraftItem.ingradients[0].Type != "Dust" && !selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Earth") && !selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Space"))
        {
            canCraft = CheckIngardientsCount();
        }
            else if(selectedCraftItem.ingradients[0].Type == "Dust")
            {
                canCraft = checkDustCount();
            }
            else if (selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Earth"))
            {
                canCraft = checkDeadEarthFruitCount();
            }
            else if (selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Space"))
            {
                canCraft = checkDeadSpaceFruitCount();
            }

            // craftFree on Player.intance overrides the ingredient result.
            if (Player.intance.craftFree)
            {
                canCraft = true;
            }

            if (!canCraft)
            {
                MonoBehaviour.print("You can not craft selected item. \n\n You don't have sufficient ingredient to craft this.");
                MessageToast.intance.showToast("You don't have enough ingredients to craft " + selectedCraftItem.Id, 2f, 0.5f, 0.25f);
                return;
            }


        // The result slot is the first non-empty slot already holding this Type and Id, or else
        // the first empty slot.
        HUDItem freeSpInventory = inventoryItems.Find(delegate (HUDItem obj) { return obj.itemType.Equals(selectedCraftItem.Type) && obj.itemId.Equals(selectedCraftItem.Id) && !obj.isEmpty; });
        freeSpInventory = freeSpInventory == null ? inventoryItems.Find(delegate (HUDItem obj) { return obj.isEmpty; }) : freeSpInventory;

        // With no slot found, the toast is shown and nothing is removed or crafted, even in timed
        // mode where the slot would not be written.
        if (freeSpInventory == null)
        {
            MessageToast.intance.showToast("Your inventory is Full !!", 2f, 0.5f, 0.25f);
        }


        if (freeSpInventory != null && canCraft)
        {
            PlayerDataManager.intance.playerData.timesCrafted++;
            // The tracked name joins Type and Id with a single backslash, as Type\Id.
            PlayerDataManager.intance.checkItemsCrafted(selectedCraftItem.Type + "\\" + selectedCraftItem.Id);
            // Removal uses the same three-way split on the first ingredient's Type as the check
            // above.
            if (selectedCraftItem.ingradients[0].Type != "Dust" && !selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Earth") && !selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Space"))
            {
                RemoveIngredientFromInventory();
            }
                else if (selectedCraftItem.ingradients[0].Type == "Dust")
                {
                    removeDust(selectedCraftItem.ingradients[0].quantity);
                }
            else if (selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Earth") || selectedCraftItem.ingradients[0].Type.Equals("Plant\\DeadFruit\\Dead Space"))
                {
                    RemoveDeadFruitFromInventory();
                }
            // Immediate mode writes the result into the chosen working slot and also calls
            // HUDBagPack.intance.addItemToHDU with that slot's Quality.
            if (!useCraftTime)
            {
                freeSpInventory.itemType = selectedCraftItem.Type;
                freeSpInventory.itemId = selectedCraftItem.Id;
                freeSpInventory.NoOfItem++;
                    bool added = HUDBagPack.intance.addItemToHDU(freeSpInventory.itemType, freeSpInventory.itemId, 1, freeSpInventory.Quality);
                    if (added)
                    {

                    }
            }
            else if (!craftTimeSet)
            {
                // Timed mode starts a job only when none is set. The finish time is the current
                // season, date, hour and minute plus the recipe's craftHours and craftMinutes, so
                // at 13:40 a one-hour recipe is due at 14:40.
                craftTime = new GameDateTime();
                craftTime.currentSession = DayCycle.intance.currentDateTime.currentSession;
                craftTime.addDay(DayCycle.intance.currentDateTime.Date);
                craftTime.addHour(DayCycle.intance.currentDateTime.Hour);
                craftTime.addMinute(DayCycle.intance.currentDateTime.Minute);
                craftTime.addHour(selectedCraftItem.craftHours);
                craftTime.addMinute(selectedCraftItem.craftMinutes);
                myCraftTimeItem = selectedCraftItem;
                craftTimeSet = true;
                craftTitle = "Please Wait";
                // This combined text remains only when none of the branches below match, which
                // happens when both hour and minute are equal.
                craftDescription = Mathf.Abs(DayCycle.intance.currentDateTime.Hour - craftTime.Hour).ToString() + " Hours " + (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute) + " Minutes").ToString();
                craftTitle = "Please Wait";
                // Same remaining-time rules as in OnLoadItem.
                if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) > 1)
                    {
                        craftDescription = ((craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hours";
                    }
                    else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute >= DayCycle.intance.currentDateTime.Minute)
                    {
                        craftDescription = (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour)).ToString() + " Hour";
                    }
                    else if (Mathf.Abs(craftTime.Hour - DayCycle.intance.currentDateTime.Hour) == 1 && craftTime.Minute < DayCycle.intance.currentDateTime.Minute)
                    {
                        craftDescription = ((Mathf.Abs(60 - DayCycle.intance.currentDateTime.Minute) + craftTime.Minute)).ToString() + " Minutes";
                    }
                    else if ((Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)) > 0)
                    {
                        craftDescription = (Mathf.Abs(DayCycle.intance.currentDateTime.Minute - craftTime.Minute)).ToString() + " Minutes";
                    }
                    // The job is stored on every present device at once, as JSON of the selected
                    // CraftItem plus the finish time split into fields.
                    if (frogInstance) {
                        frogInstance.itemString = JsonUtility.ToJson(myCraftTimeItem);
                        frogInstance.fermentDate = craftTime.Date;
                        frogInstance.fermentHour = craftTime.Hour;
                        frogInstance.fermentMinutes = craftTime.Minute;
                        frogInstance.fermentSeason = craftTime.currentSession;
                        frogInstance.ferment = craftTimeSet;
                    }
						if (crocInstance) {
						crocInstance.itemString = JsonUtility.ToJson (myCraftTimeItem);
						crocInstance.fermentDate = craftTime.Date;
						crocInstance.fermentHour = craftTime.Hour;
						crocInstance.fermentMinutes = craftTime.Minute;
						crocInstance.fermentSeason = craftTime.currentSession;
						crocInstance.ferment = craftTimeSet;
					}
					if (wineInstance) {
						wineInstance.itemString = JsonUtility.ToJson (myCraftTimeItem);
						wineInstance.fermentDate = craftTime.Date;
						wineInstance.fermentHour = craftTime.Hour;
						wineInstance.fermentMinutes = craftTime.Minute;
						wineInstance.fermentSeason = craftTime.currentSession;
						wineInstance.ferment = craftTimeSet;
					}
					descObj.text = craftDescription;
            titleObj.text = craftTitle;
            // Hiding the create button keeps a second job from starting until the result is
            // collected.
            createButton.SetActive(false);
            }
        }
        }
    }

    /// <summary>
    /// Adds the parked Winedevice result with quantity 1 and 100 as the last argument. When the bag
    /// refuses it, the device and buttons stay as they are so the player can try again.
    /// </summary>
    public void collectCraftItem()
    {
        bool added = HUDBagPack.intance.addItemToHDU(tempType, tempID, 1, 100);
        if (added)
        {
            wineInstance.itemString = string.Empty;
            wineInstance.fermentDone = false;
            wineInstance.ferment = false;
            craftTitle = "Wine Device";
            craftDescription = "Use Dead Crops to create drinks";
            myCraftTimeItem = null;
            craftTimeSet = false;
            createButton.SetActive(true);
            collectButton.SetActive(false);
            Debug.Log("Reset?");
        }
    }

    /// <summary>
    /// Adds to the grid the unlocked recipe whose Id matches craftItemName, with the same select
    /// handler as Start, and records the id. An unknown id, or one already on the grid, returns
    /// without change; in the duplicate case the id is not added to unlockedCraftItems.
    /// </summary>
    public void addToCGrid(string craftItemName, bool saveData)
    {
        CraftItemList extraItems = JsonUtility.FromJson<CraftItemList>(extraLoadString);
        CraftItemData objectToAdd = null;
        // The loop does not stop at a match, so when an id repeats in extraLoadString the last
        // entry wins.
        for (int i = 0; i < extraItems.items.Count; i++)
        {
            if (craftItemName == extraItems.items[i].Id)
            {
                objectToAdd = extraItems.items[i];
            }
        }
        if (objectToAdd == null)
        {
            return;
        }
        // This relies on every child of ciGrid carrying a CraftItem.
        for (int i = 0; i < ciGrid.transform.childCount; i++)
        {
            if (ciGrid.transform.GetChild(i).GetComponent<CraftItem>().Id == objectToAdd.Id)
            {
                return;
            }
        }
        GameObject go = Instantiate(itemPrefeb, ciGrid.transform);

        // save text string to new gameobject
        string json = JsonUtility.ToJson(objectToAdd);
        go.AddComponent<CraftItem>().setSavaString(json);
        go.AddComponent<UIEventTrigger>();
        // Same handler as in Start, with the same busy check and icon filling.
        EventDelegate.Add(go.GetComponent<UIEventTrigger>().onSelect, delegate {
            List<Ingredient> ingradients = go.GetComponent<CraftItem>().ingradients;
            selectedCraftItem = go.GetComponent<CraftItem>();
                if ((useCraftTime && !checkIfObjectIsFermenting()) || !useCraftTime)
                {
                    if (selectedCraftItem != null)
                    {
                        
                        Debug.Log(selectedCraftItem.Type + "\\" + selectedCraftItem.Id);
                        GameObject item = Resources.Load(selectedCraftItem.Type + "/" + selectedCraftItem.Id, typeof(GameObject)) as GameObject;
                        HUDBasicInformation tempHud = item.GetComponent<BasicObject>().hudInformation;
                        rightItemDesc.text = tempHud.ItemDetail + (useCraftTime ? "\n\nNeeds " + selectedCraftItem.craftHours + " Hours and " + selectedCraftItem.craftMinutes + " Minutes." : string.Empty);
                        rightItemName.text = (tempHud.ItemName.Equals(string.Empty) ? selectedCraftItem.Id : tempHud.ItemName);
                        rightItemType.text = (tempHud.ItemType.Equals(string.Empty) ? selectedCraftItem.Type : tempHud.ItemType);
                    }
                    else
                    {
                        rightItemDesc.text = string.Empty;
                        rightItemName.text = string.Empty;
                        rightItemType.text = string.Empty;
                    }
                    foreach (Transform child in ingradientGrid.GetChildList())
                    {
                        DestroyImmediate(child.gameObject);
                    }
   
                    foreach (Ingredient ingradient in ingradients)
                    {
                        GameObject _ingradient = Instantiate(ingradiantPrefeb, ingradientGrid.transform, false);
                        ingradientGrid.AddChild(_ingradient.transform);
                        if (_ingradient.GetComponentInChildren<UI2DSprite>() != null)
                        {
                            GameObject item = Resources.Load(ingradient.Type + "/" + ingradient.Id, typeof(GameObject)) as GameObject;
                            Debug.Log(ingradient.Type + "\\" + ingradient.Id);
                            _ingradient.GetComponentInChildren<UI2DSprite>().sprite2D = item.GetComponentInChildren<SpriteRenderer>().sprite;
                            _ingradient.GetComponentsInChildren<UILabel>()[0].text = ingradient.quantity + string.Empty; 
                        }
                    }
                }
            });
        // Only the main instance writes the unlock to disk. Loading passes false, so reading the
        // file does not write it again, but the id joins the list the next unlock rewrites.
        if (saveData && instance == this)
        {
            saveNewCraftItem(objectToAdd.Id);
        }
        else if (instance == this)
        {
            unlockedCraftItems.Add(objectToAdd.Id);
        }
    }

    /// <summary>
    /// Adds the id and rewrites the whole file from unlockedCraftItems, one id per line.
    /// StreamWriter opened with a path replaces any previous content.
    /// </summary>
    public void saveNewCraftItem(string craftItemName)
    {
        unlockedCraftItems.Add(craftItemName);
        // The file path is savePath joined with //craftItems; loadExtraCraftItems reads the same
        // path.
        StreamWriter sw = new StreamWriter(GameManager.savePath + "//craftItems");
        for (int i = 0; i < unlockedCraftItems.Count; i++)
        {
            sw.WriteLine(unlockedCraftItems[i]);
        }
        sw.Close();
    }

    /// <summary>
    /// Replays the unlock file. Each line is passed to addToCGrid with saveData false, so the grid
    /// and unlockedCraftItems are rebuilt without rewriting the file. A missing file adds nothing.
    /// </summary>
    public void loadExtraCraftItems()
    {
        if (File.Exists(GameManager.savePath + "//craftItems"))
        {   
            StreamReader sr = new StreamReader(GameManager.savePath + "//craftItems");
            // ReadLine is called only inside the instance test; Start calls this method only when
            // that test already holds.
            while (!sr.EndOfStream)
            {
                if (instance == this)
                {
                    addToCGrid(sr.ReadLine(),false);
                }
            }
            sr.Close();
        }
    }

}
