/*
 * Lets the player right-click a nearby vendor to open a chat showing that vendor's shop text.
 * Start picks which dialogue entry to use for the day and stores the choice in PlayerPrefs.
 * OnMouseOver fills that entry with the vendor's saved shop data and opens it.
 */
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;
using PixelCrushers.DialogueSystem;
public class Messages : MonoBehaviour
{
    public List<DataDialoag> dialoagList;
    public Sprite displayIcon;
    public string vendorName;

    public int chatIndex = -1;

    public static Messages intance;
    [TextArea]
    public string vendorInitShopData;
    // Start is called before the first frame update
    void Start()
    {
        int date = DayCycle.intance.currentDateTime.Date;
        // Stored as "date,index" under one key shared by every Messages instance; the "-1,-1"
        // default forces a fresh pick. A malformed stored value makes int.Parse throw.
        string[] splitData = PlayerPrefs.GetString("Today_Chat_index","-1,-1").Split(',');

        int lastDate = int.Parse(splitData[0]);
        chatIndex = int.Parse(splitData[1]);


        // Picks again on a new day, on the -1 default, or when the saved index no longer fits this
        // list. Integer Random.Range excludes its maximum, so a four-entry list yields 0 to 3.
        if( lastDate != date || (chatIndex == -1) || (chatIndex > dialoagList.Count - 1))
        {
            chatIndex = UnityEngine.Random.Range(0, dialoagList.Count);
            PlayerPrefs.SetString("Today_Chat_index", date + "," + chatIndex);
        }
    }


    void OnMouseOver()
    {
        // Once per click: a held button would reopen the chat the frame it closes.
        if (Input.GetMouseButtonDown(1))
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();

            Vector2 mouseHover = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 playerPos = Player.intance.transform.position;
            float distance = Vector2.Distance(mouseHover, playerPos);
            // The chat opens only if the cursor's world point is less than 3 world units from the
            // player.
            if (distance < 3f)

            {
                // Each vendor's shop text lives under "<vendorName>_vendor_shop_data";
                // vendorInitShopData is used until one is saved.
                string messageStr = PlayerPrefs.GetString(vendorName + "_vendor_shop_data", vendorInitShopData);
                dialoagList[chatIndex].DialoagText = messageStr;
                ChatDialoagUIManager.intance.openChatDialoagSingleMessage(vendorName,messageStr,displayIcon, chatIndex, dialoagList);
            }
        }
    }
}
