/*
 * Chooses one dialogue entry per in-game day for an NPC and opens its chat and shop window when
 * the player right-clicks near it. The choice is stored in PlayerPrefs as "day,index", so the same
 * entry is kept until the date changes. Loading happens once, in Start, or else in the first
 * Update after the day cycle exists. The static instance points to the NPC that started most
 * recently.
 */
using System.Collections.Generic;
using UnityEngine;


public class NPCDialoags : MonoBehaviour
{
    public bool functions = true;
    public string message;
    public List<DataDialoag> dialoagList;
    public int chatIndex = -1;
    public Sprite displayIcon;
    public string vendorName;
    public static NPCDialoags intance;
    public bool isLoaded;
    [TextArea]
    public string vendorInitShopData;
    public int[] randomQuantities;
    public int seedAmount = 1;

    void Start()
    {
        intance = this;
        if (DayCycle.intance && !isLoaded)
        {
            int day = DayCycle.intance.currentDateTime.Date;
            // With nothing stored, the default "-1,-1" forces a fresh pick. A stored "5,2" on day
            // 5 keeps index 2 with four entries, but with two entries index 2 is out of range, so
            // a new one is drawn.
            string prevdata = PlayerPrefs.GetString("Today_Chat_index", "-1,-1");
            string[] tokens = prevdata.Split(',');
            int storedDay = int.Parse(tokens[0]);
            chatIndex = int.Parse(tokens[1]);
            if (storedDay != day || chatIndex == -1 || chatIndex > dialoagList.Count - 1)
            {
                chatIndex = UnityEngine.Random.Range(0, dialoagList.Count);
                PlayerPrefs.SetString("Today_Chat_index", day + "," + chatIndex);
            }
            isLoaded = true;
        }

    }
    void Update()
    {
        if (DayCycle.intance && !isLoaded)
        {
            int day = DayCycle.intance.currentDateTime.Date;
            string prevdata = PlayerPrefs.GetString("Today_Chat_index", "-1,-1");
            string[] tokens = prevdata.Split(',');
            int storedDay = int.Parse(tokens[0]);
            chatIndex = int.Parse(tokens[1]);
            if (storedDay != day || chatIndex == -1 || chatIndex > dialoagList.Count - 1)
            {
                chatIndex = UnityEngine.Random.Range(0, dialoagList.Count);
                PlayerPrefs.SetString("Today_Chat_index", day + "," + chatIndex);
            }
            isLoaded = true;
        }
    }

    private void OnMouseOver()
    {
        // GetMouseButton is true every frame the button is held, and the click sound plays even
        // when the NPC is out of reach.
        if (Input.GetMouseButton(1))
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
            Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 playerPosition = Player.intance.transform.position;

            if (Vector2.Distance(position, playerPosition) < 3f)
            {
                // Saved shop data for this vendor name takes priority; the inspector text is only
                // the fallback.
                string shopdata = PlayerPrefs.GetString(vendorName + "_vendor_shop_data", vendorInitShopData);
                string dialoagText = dialoagList[chatIndex].DialoagText;
                ChatDialoagUIManager.intance.openChatDialoagSingle(vendorName, shopdata, displayIcon, functions, message, chatIndex, dialoagList);
            }
        }
    }
}
