/*
 * Picks a vendor's rotating stock. setRandomIndex steps an index through randomItemQuantities once
 * for each season and day since the stored mySeason and myDay. giveRandomItems then uses that
 * index to choose how many and which entries of myRandomItems go into the vendor UI's session
 * list. writeShopTime and loadShopTime keep mySeason and myDay in a per-vendor file, so the
 * rotation carries across sessions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class randomItemControl : MonoBehaviour
{
    public int[] randomItemQuantities;
    /// <summary>
    /// This is read at the same index as randomItemQuantities, so both arrays need at least as many
    /// entries as the rotation reaches.
    /// </summary>
    public int[] randomItemIndexes;
    public int randomItemIndex;
    public int itemIndexSelection;
    public int mySeason;
    public int myDay;
    public List<PrintItemData> myRandomItems;
    public VendorSellUI mySellUI;
    public string vendorName;

    void Start()
    {

    

    }

    // Update is called once per frame
    void Update()
    {

    }
        
    /// <summary>
    /// Advances randomItemIndex once per season and once per day elapsed since the stored
    /// mySeason/myDay, wrapping past the last entry of randomItemQuantities. The index starts from
    /// the stored counters, so the rotation goes on from the last call's day, and the counters
    /// catch up to the current date, so a second call on the same day adds no steps.
    /// </summary>
    public void setRandomIndex()
    {
        // Example: with 4 quantities, mySeason 1 and myDay 2, the start is 3. Moving to season 2
        // wraps it to 0 and resets myDay, and date 1 then steps it to 1.
        randomItemIndex = (mySeason + myDay) % randomItemQuantities.Length;

        // Each season passed, the last one into the first of a new year too, starts its days
        // from day 0.
        while(mySeason != DayCycle.intance.currentDateTime.currentSession)
        {
            if(randomItemIndex < randomItemQuantities.Length - 1)
            {
                randomItemIndex += 1;
            } else
            {
                randomItemIndex = 0;
            }
            // Season numbers wrap through Season.seasons, so the first season of a new year is
            // reached by stepping past the last.
            mySeason = (mySeason + 1) % Season.seasons.Length;
            myDay = 0;
        }

        while(myDay < DayCycle.intance.currentDateTime.Date)
        {
            if(randomItemIndex < randomItemQuantities.Length - 1)
            {
                randomItemIndex += 1;
            } else
            {
                randomItemIndex = 0;
            }
            myDay += 1;
            
        }
        
        
        itemIndexSelection = randomItemIndex;
        giveRandomItems();
    }

    public void giveRandomItems()
    {
        
        int thisNumber = 0;
        bool wineSelected = false;
        bool hasWine= false;
        // Random.Range with ints excludes its upper bound, so the extra is 0 to Count - 1, and the
        // total is capped at the list size. For example, a base of 2, a list of 5 and a roll of 4
        // give 6, cut to 5.
        int numberOfItems = randomItemQuantities[randomItemIndex] + UnityEngine.Random.Range(0,myRandomItems.Count);
        if(numberOfItems > myRandomItems.Count)
        {
            numberOfItems = myRandomItems.Count;
        }
        // The selection starts from the rotation index plus that step's offset.
        itemIndexSelection += randomItemIndexes[randomItemIndex];
        // Reduces the offset into range by repeated subtraction, so an offset of 12 with 5 items
        // ends at 2. An empty list gives no items.
        while (myRandomItems.Count > 0 && itemIndexSelection >= myRandomItems.Count)
        {
            itemIndexSelection -= myRandomItems.Count; 
        }
        // The loop walks the list from that start, wrapping to 0 after the last entry, once per
        // counted item. An item out of season is skipped but still uses up a count.
        for (; thisNumber < numberOfItems; thisNumber ++)
        {
            Debug.Log(itemIndexSelection);
            // Wine entries are matched by their full type path. Only the first wine actually added
            // sets wineSelected, and later wine entries are then passed over.
            if(myRandomItems[itemIndexSelection].Type == "Plant\\DeadFruit\\Wine")
            {
                hasWine = true;
            } else
            {
                hasWine = false;
            }
            if(!hasWine || hasWine && !wineSelected)
            {
                    // The prefab is loaded from Resources by Type and Id and must carry a
                    // BasicObject.
                    GameObject itemPrefab = Resources.Load<GameObject>(myRandomItems[itemIndexSelection].Type + "\\" + myRandomItems[itemIndexSelection].Id);
                    Debug.Log(itemPrefab);
                    HUDBasicInformation hudInformation = itemPrefab.GetComponent<BasicObject>().hudInformation;
                    // An item is added only when its HUD flags allow the current season: isSP for
                    // Spring, isSU for Summer, isFA for Fall and isSS for Odd. Winter has no
                    // branch, so nothing is added then.
                    if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Spring && hudInformation.isSP)
                    {
                        VendorSellUI.instance.sessionPrintItem.Add(myRandomItems[itemIndexSelection]);
                        
                        if (myRandomItems[itemIndexSelection].Type == "Plant\\DeadFruit\\Wine")
                        {
                            wineSelected = true;
                        }
                            
                    } else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Summer && hudInformation.isSU)
                    {
                            VendorSellUI.instance.sessionPrintItem.Add(myRandomItems[itemIndexSelection]);
                        if (myRandomItems[itemIndexSelection].Type == "Plant\\DeadFruit\\Wine")
                        {
                            wineSelected = true;
                        }
                        } else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Fall && hudInformation.isFA)
                    {
                            VendorSellUI.instance.sessionPrintItem.Add(myRandomItems[itemIndexSelection]);
                        if (myRandomItems[itemIndexSelection].Type == "Plant\\DeadFruit\\Wine")
                        {
                            wineSelected = true;
                        }
                        } else if (DayCycle.intance.currentDateTime.seasonName == SeasonName.Odd && hudInformation.isSS)
                    {
                            VendorSellUI.instance.sessionPrintItem.Add(myRandomItems[itemIndexSelection]);
                        if (myRandomItems[itemIndexSelection].Type == "Plant\\DeadFruit\\Wine")
                        {
                            wineSelected = true;
                        }
                        }
            }
            if(itemIndexSelection < myRandomItems.Count - 1)
            {
                itemIndexSelection += 1;
            } else
            {
                itemIndexSelection = 0;
            }
        }
    }


    public void writeShopTime()
    {
            StreamWriter sw;
            // The file is named after VendorSellUI.instance.vendorName, not this component's
            // vendorName field, and holds mySeason and then myDay on separate lines.
            sw = new StreamWriter(GameManager.savePath + "/" + VendorSellUI.instance.vendorName + "ShopTime");
            sw.WriteLine(mySeason);
            sw.WriteLine(myDay);
            sw.Close();
    }

    public void loadShopTime()
    {
            StreamReader reader;
            // Without a saved file, the counters keep their current values.
            if (File.Exists(GameManager.savePath + "/" + VendorSellUI.instance.vendorName + "ShopTime"))
            {
                reader = new StreamReader(GameManager.savePath + "/" + VendorSellUI.instance.vendorName + "ShopTime");
                
                mySeason = int.Parse(reader.ReadLine());
                myDay = int.Parse(reader.ReadLine());
                reader.Close();
                
            }
    }
}
