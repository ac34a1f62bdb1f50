/*
 * Sells two teleport unlocks for gold through a chat dialog. Start hides each TeleportMessage
 * object already bought, going by PlayerPrefs flags. Touching the player opens the dialog with the
 * price written into its text. BuyTele1 or BuyTele2 charge the price, hide the object and store
 * the flag.
 */
using PixelCrushers.DialogueSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Teleportmessage : MonoBehaviour
{

    public List<DataDialoag> dialoagList;
    public float price;

    private void Start()
    {
        if (PlayerPrefs.GetInt("telemessage1") == 1)
        {
            GameObject.Find("TeleportMessage1").SetActive(false);
        }
        else
        {
            GameObject.Find("TeleportMessage1").SetActive(true);
        }
        // The second purchase is stored as 2, not 1, so only a value of 2 counts as bought here.
        if (PlayerPrefs.GetInt("telemessage2") == 2)
        {
            GameObject.Find("TeleportMessage2").SetActive(false);
        }
        else
        {
            GameObject.Find("TeleportMessage2").SetActive(true);
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.CompareTag("Player"))
        {
            foreach (var data in dialoagList)
            {
                // The text is changed in place, so after the first touch the word price is gone
                // and later touches change nothing further.
                data.DialoagText = data.DialoagText.Replace("price", "$" + price.ToString());
            }
            ChatDialoagUIManager.intance.openChatDialoag(0, dialoagList);
        
        }
    }

    public void BuyTele1()
    {
        // When gold is short nothing is deducted; a toast tells the player instead.
        if (PlayerDataManager.intance.playerData.PlayerGold >= price)
        {
            GameObject.Find("TeleportMessage1").SetActive(false);
            PlayerDataManager.intance.playerData.PlayerGold -= price;
            PlayerPrefs.SetInt("telemessage1", 1);
        }
        else
        {
            MessageToast.intance.showToast("You don't have enough money to buy this item.");
        }
    }
    public void BuyTele2()
    {
        if (PlayerDataManager.intance.playerData.PlayerGold >= price)
        {
            GameObject.Find("TeleportMessage2").SetActive(false);
            PlayerDataManager.intance.playerData.PlayerGold -= price;
            PlayerPrefs.SetInt("telemessage2", 2);
        }
        else
        {
            MessageToast.intance.showToast("You don't have enough money to buy this item.");
        }
    }
}
