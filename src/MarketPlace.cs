/*
 * A market object placed in the world. Right-clicking it opens the market UI with its sale
 * history, and the UI's callback swaps in the history it returns. Saving writes that history as
 * JSON, pruned to the sales from the current day of year.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketPlace : BasicObject
{
    DataSelledtemList history = new DataSelledtemList();   // a market never saved yet opens with no sales
    public override void secondryAction(string actiondetail = "")
    {
      
    }
    public void OnMouseOver()
    {
        // OnMouseOver runs every frame the cursor is over the collider, and the right button (1)
        // must be pressed in that very frame.
        if (Input.GetMouseButtonDown(1))
        {
            openMarketPlace();
        }
    }

    void openMarketPlace()
    {
        MarketPlaceUI.intance.openMarketPlace(history, (obj) => {
            history = obj;
            print("Save Sell Histroy");
        });
        print("Open Market Place");
    }
    public override string getSaveString()
    {

        if (history==null)
        {
            history = new DataSelledtemList();
        }
        // Prunes the kept list itself, not just the saved text: on day 40, only entries whose
        // DayOfYear is 40 remain.
        history.todaySell = history.todaySell.FindAll(obj => obj.DayOfYear.Equals(DayCycle.intance.currentDateTime._dayOfYear));
        return JsonUtility.ToJson(history);
    }
    public override void setSavaString(string s)
    {
        history = JsonUtility.FromJson<DataSelledtemList>(s); 
    }

}
[Serializable]
public class DataSelledtemList
{
    public List<DataSelledtem> todaySell;
    public DataSelledtemList()
    {
        todaySell = new List<DataSelledtem>();
    }
}

[Serializable]
public class DataSelledtem
{
    public int DayOfYear;
    public string basicType;
    public string basicId;
    public int DaySell;
    public int RaceNo;
}
