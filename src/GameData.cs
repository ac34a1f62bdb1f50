/*
 * Holds a session, player name, player location and seven further values, all as strings in a
 * Serializable class. The constructor copies its ten arguments into the fields one to one, in
 * declaration order.
 */
using System;
using UnityEngine;

[Serializable]
public class GameData
{

    public string session;
    public string playername;
    public string playerlocation;

    public string Coin;
    public string Frishie;
    public string Smello;
    public string Trader;
    public string Weedle;
    public string Pirate;
    public string Zore;
   
    public GameData(string sessions, string playernames, string playerlocations, string Coins, string Frishies, string Smellos, string Traders, string Weedles, string Pirates, string Zores)
    {
        session = sessions;

        playername = playernames;
        playerlocation = playerlocations;

        Coin = Coins;
        Frishie = Frishies;
        Smello = Smellos;
        Trader = Traders;
        Weedle = Weedles;
        Pirate = Pirates;
        Zore = Zores;
      
    }


}
