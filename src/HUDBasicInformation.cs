/*
 * Serializable item description: name, type, detail, health and energy, a print toggle, four
 * season flags with a show flag, and buy and sell prices; canSell starts true.
 */
using UnityEngine;


[System.Serializable]
public class HUDBasicInformation 
{
    // Basic Elements
    public string ItemName;
    public string ItemType;
    public string ItemDetail;
    public int Health;
    public int Energy;
    public bool dontPrint;

    // Season Setting
    [Header("Season Setting")]
    public bool isSeasonShow;
    public bool isSP;
    public bool isSU;
    public bool isFA;
    public bool isSS;

    // Price Setting
    public float Buy_Price;
    public float Sell_Price;
    [Header("Price Setting")]
    public bool canSell = true;

}
