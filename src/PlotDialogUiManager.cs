/*
 * Manages five purchasable land plots: each has a PlayerPrefs key (plot, plot1, plot2, plot3,
 * plot4) that holds 1 to 5 once bought. Start reapplies the bought state by hiding that plot's
 * Plot and Fences objects and moving a linked object, and the BuyPlot methods make the same
 * changes after taking gold. A right click near the player opens a dialogue whose price token is
 * replaced by getPlotPrice, which picks a price from VPriceList by how many plots are owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlotDialogUiManager : MonoBehaviour
{
    /// <summary>
    /// Dialogue entries shown on right click; any "price" in their text is replaced with the
    /// current plot price.
    /// </summary>
    public List<DataDialoag> dialoagList;
    /// <summary>
    /// getPlotPrice reads entry n when n plots are owned, with n from 0 to 5.
    /// </summary>
    public List<float> VPriceList;
    public int pricenumber;
    public Sprite displayIcon;
    public string vendorName;
    [TextArea]
    public string vendorInitShopData;

    void Start()
    {
        // With Steam running the player's Steam persona name is logged, otherwise this object's
        // name.
        if(SteamManager.Initialized)
        {
            string name = Steamworks.SteamFriends.GetPersonaName();
            Debug.Log (name);

        }
        else
        {
         Debug.Log(">>"+this.name);   
        }
         // Each key is checked against its own marker value, so a key holding any other number
         // counts as not bought.
         if(PlayerPrefs.GetInt("plot")==1)
        {
         
            
             GameObject.Find("Plot1").SetActive(false);
             GameObject.Find("Fences1").SetActive(false);
             GameObject.Find("leftexample").transform.position=new Vector2(75.3f, -17.5f);
               
           
        }
        else
        {
              // GameObject.Find only returns active objects, so these lines rely on the plot and
              // fences already being active in the scene.
              GameObject.Find("Plot1").SetActive(true );
             GameObject.Find("Fences1").SetActive(true);
            
            
        }

          if(PlayerPrefs.GetInt("plot1")==2)
        {
         
             GameObject.Find("Plot2").SetActive(false);
             GameObject.Find("Fences2").SetActive(false);
            GameObject.Find("leftexample1").transform.position=new Vector2(75.3f, -33.6f);
               
           
        }
        else
        {
              GameObject.Find("Plot2").SetActive(true);
             GameObject.Find("Fences2").SetActive(true);
            
            
        }
           if(PlayerPrefs.GetInt("plot2")==3)
        {
         
             GameObject.Find("Plot3").SetActive(false);
             GameObject.Find("Fences3").SetActive(false);
             GameObject.Find("MainMap2").transform.position=new Vector2(45.7f, -70.5f);
               
           
        }
        else
        {
              GameObject.Find("Plot3").SetActive(true);
             GameObject.Find("Fences3").SetActive(true);
            
            
        }
           if(PlayerPrefs.GetInt("plot3")==4)
        {
         
             GameObject.Find("Plot4").SetActive(false);
             GameObject.Find("Fences4").SetActive(false);
             GameObject.Find("MainMap1").transform.position=new Vector2(44.5f, -70.5f);
               
           
        }
        else
        {
              GameObject.Find("Plot4").SetActive(true);
             GameObject.Find("Fences4").SetActive(true);
            
            
        }
          if(PlayerPrefs.GetInt("plot4")==5)
        {
         
             GameObject.Find("Plot5").SetActive(false);
             GameObject.Find("Fences5").SetActive(false);
             GameObject.Find("MainMap").transform.position=new Vector2(-6.2f, -70.5f);
        }
        else
        {
              GameObject.Find("Plot5").SetActive(true);
             GameObject.Find("Fences5").SetActive(true);
            
        }
    }
    void OnMouseOver()
    {

        // Once per click: a held button would reopen the dialogue the frame it closes.
        if(Input.GetMouseButtonDown(1))
        {
       // The cursor is converted to world space; the Vector2 keeps only x and y for the distance
       // check.
       Vector2 point = Camera.main.ScreenToWorldPoint (Input.mousePosition);
       Vector2 playerPoint = Player.intance.transform.position;
        // The click sound plays on every right click over this object, even when the player is too
        // far away.
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
        // The dialogue opens only when the cursor is under 3 world units from the player.
        if(Vector2.Distance(point,playerPoint) < 3)
        {        
            // The price goes into copies of the entries, so the shared entries keep their
            // "price" token and each open shows the price for the plots owned now.
            List<DataDialoag> pricedList = new List<DataDialoag>();
            foreach(DataDialoag ddata in dialoagList)
            {
                pricedList.Add(new DataDialoag { npcIconIndex = ddata.npcIconIndex, DialoagText = ddata.DialoagText.Replace("price","$"+getPlotPrice().ToString()), autoNextDialoag = ddata.autoNextDialoag, buttons = ddata.buttons });
            }
          
            ChatDialoagUIManager.intance.openChatDialoag(0, pricedList);
        }
        }
    }
    /// <summary>
    /// Counts owned plots by checking each key for its marker value, then returns VPriceList at
    /// that count; with plot and plot2 bought the index is 2 and VPriceList[2] is returned.
    /// </summary>
    public float getPlotPrice( )
    {
        int index=0;
         if(PlayerPrefs.GetInt("plot")==1)
         {
             index=index+1;
         Debug.Log("index1"+index);
         }
          if(PlayerPrefs.GetInt("plot1")==2)
         {
             index=index+1;
         Debug.Log("index2"+index);
         }
          if(PlayerPrefs.GetInt("plot2")==3)
         {
             index=index+1;
         Debug.Log("index3"+index);
         }
          if(PlayerPrefs.GetInt("plot3")==4)
         {
             index=index+1;
         Debug.Log("index4"+index);
         }
          if(PlayerPrefs.GetInt("plot4")==5)
         {
             index=index+1;
         Debug.Log("index5"+index);
         }
      
        Debug.Log("index"+index);
        
        // The list must have an entry at every count that can be reached, up to index 5 with all
        // plots owned.
        return VPriceList[index];
    }
      public void BuyPlot()
    {
        
        // The check and the charge both read the price before the plot key is set, so the buyer
        // pays the price for the plots owned before this purchase.
        if(PlayerDataManager.intance.playerData.PlayerGold >= getPlotPrice())
        {
        
             GameObject.Find("Fences1").SetActive(false);
            GameObject.Find("Plot1").SetActive(false);
             GameObject.Find("leftexample").transform.position=new Vector2(75.3f, -17.5f);
            PlayerDataManager.intance.playerData.PlayerGold -=getPlotPrice();
            // Setting the key last also raises the price that getPlotPrice returns for the next
            // plot.
            PlayerPrefs.SetInt("plot",1);
        }
        else
        {
             // With too little gold nothing in the scene or the saved keys changes.
             MessageToast.intance.showToast("You don't have enough money to buy this item.",2f, 0.5f,0.25f);
        } 
         
    
    }
    /// <summary>
    /// Same steps as BuyPlot for the second plot, stored as plot1 = 2.
    /// </summary>
    public void BuyPlot1()
    {
        
        if(PlayerDataManager.intance.playerData.PlayerGold >= getPlotPrice())
        {
         GameObject.Find("Fences2").SetActive(false);
            GameObject.Find("Plot2").SetActive(false);
             GameObject.Find("leftexample1").transform.position=new Vector2(75.3f, -33.6f);
            PlayerDataManager.intance.playerData.PlayerGold -=getPlotPrice();  
            PlayerPrefs.SetInt("plot1",2); 
        }
        else
        {
             MessageToast.intance.showToast("You don't have enough money to buy this item.",2f, 0.5f,0.25f);
        } 
         
    
    }
      /// <summary>
      /// Third plot: hides Fences3 and Plot3, moves MainMap2 and stores plot2 = 3.
      /// </summary>
      public void BuyPlot2()
    {
        
        if(PlayerDataManager.intance.playerData.PlayerGold >= getPlotPrice())
        {
        
             GameObject.Find("Fences3").SetActive(false);
            GameObject.Find("Plot3").SetActive(false);
             GameObject.Find("MainMap2").transform.position=new Vector2(45.7f, -70.5f);
            PlayerDataManager.intance.playerData.PlayerGold -=getPlotPrice();
            PlayerPrefs.SetInt("plot2",3);
        }
        else
        {
             MessageToast.intance.showToast("You don't have enough money to buy this item.",2f, 0.5f,0.25f);
        } 
         
    
    }
      /// <summary>
      /// Fourth plot, stored as plot3 = 4.
      /// </summary>
      public void BuyPlot3()
    {
        
        if(PlayerDataManager.intance.playerData.PlayerGold >= getPlotPrice())
        {
           GameObject.Find("Fences4").SetActive(false);
            GameObject.Find("Plot4").SetActive(false);
             GameObject.Find("MainMap1").transform.position=new Vector2(44.5f, -70.5f);
            PlayerDataManager.intance.playerData.PlayerGold -=getPlotPrice();   
            PlayerPrefs.SetInt("plot3",4);
        }
        else
        {
             MessageToast.intance.showToast("You don't have enough money to buy this item.",2f, 0.5f,0.25f);
        } 
         
    
    }
    /// <summary>
    /// Fifth plot, stored as plot4 = 5.
    /// </summary>
    public void BuyPlot4()
    {
        
        if(PlayerDataManager.intance.playerData.PlayerGold >= getPlotPrice())
        {
           GameObject.Find("Fences5").SetActive(false);
            GameObject.Find("Plot5").SetActive(false);
             GameObject.Find("MainMap").transform.position=new Vector2(-6.2f, -70.5f);
            PlayerDataManager.intance.playerData.PlayerGold -=getPlotPrice();     
            PlayerPrefs.SetInt("plot4",5);
        }
        else
        {
             MessageToast.intance.showToast("You don't have enough money to buy this item.",2f, 0.5f,0.25f);
        } 
         
    
    }
}
