/*
 * Holds one player's saved state (names, currency, settings, skill counters, unlocks and
 * reputation) as a serializable object whose constructor fills the defaults. Reputation is turned
 * into levels when asked: race values by list index, vendor values by dictionary key. Each
 * next-level method calls the current-level method, and each XP method calls the next-level
 * method, so all three read the stored value at call time.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData {

    public string PlayerName;
    public string SpaceshipName;
    public string PlayerGender;

    public float PlayerGold;
    public int playerWater;

    public string currentScene;

    public int playerBobbers;
	public int playerDust;

    // sfx/music
    public float soundVolume;
    public float musicVolume;
    public float ambienctVolume;
    public int resolutionSelect;
    public int windowSelect;
    public bool muteMusic;
    public bool muteSound;
    public bool muteAmbience;

    public int farmingLevel;
    public int farmingAmount;

    public int fishingLevel;
    public int fishingAmount;

    public int collectLevel;
    public int collectAmount;

    public int bobberDistance;
    public int treeChopMod; 
    public float totalGoldEarned;

    public List<string> itemsCrafted;
    public List<string> fishCollected;

    public int timesCrafted;
    public int fishCaught;

    public bool rainCheck;

    public bool[] teleportsUnlocked;

    public bool[] suitsUnlocked;

    public string[] questItems;

    // Reputation
    public List<double> PlayerReputationRacee;
    public List<int> PlayerReputationLevel;
    public Dictionary<string, double> _PlayerReputationVendor;
    

    /// <summary>
    /// Allocates every collection at a fixed size: 12 teleport flags, 4 suits with only the first
    /// unlocked, 20 empty quest slots, and 6 race entries. Fields not set here start at zero or
    /// false.
    /// </summary>
    public PlayerData()
    {
        soundVolume = 0.8f;
        musicVolume = 0.5f;
        ambienctVolume = 1f;
        resolutionSelect = 1;
        windowSelect = 1;

        itemsCrafted = new List<string>();
        fishCollected = new List<string>();

        teleportsUnlocked = new bool[12];

        suitsUnlocked = new bool[]
        {
            true,
            false,
            false,
            false
        };

        questItems = new string[]
        {
            "", "", "", "","", "", "", "","", "", "", "",
            "", "", "", "","", "", "", ""
        };

        PlayerReputationRacee = new List<double>() { 0, 0, 0, 0, 0, 0 };
        PlayerReputationLevel = new List<int>() { 0, 0, 0, 0, 0, 0 };
        // These keys are the only names the vendor methods accept. Any other name throws
        // KeyNotFoundException.
        _PlayerReputationVendor = new Dictionary<string, double>() { {"Brock",0 }, {"Dagoba",0 }, {"Emerald",0 }, {"Marla",0 }, {"Sarmon",0 }, {"Sillion",0 }, {"Slarah",0 }, {"Stinky",0 }, {"Thornla",0 }, {"Trunk",0 }, {"Zaragon",0 } };
        
    }

    public Dictionary<string, double> PlayerReputationVendor { get { return _PlayerReputationVendor; } set { _PlayerReputationVendor = value; } }

    public string[] QuestItems { get { return questItems; } set { questItems = value; } }

    /// <summary>
    /// Thresholds run 500, 975, 1450 and so on, stepping by 475. A reputation equal to a
    /// threshold reaches its level, and a count past every threshold stops at 100. An
    /// out-of-range raceNO throws.
    /// </summary>
    public int PlayerReputationRaceLevel(int raceNO)
    {
        int level = 0;
        double levelReq = 500;
        int LevelChecker = 1;
        for(int i = 1; i <= 100; i++)
        {
            // Strict less-than means a value equal to the threshold reaches that level.
            if(PlayerReputationRacee[raceNO] < levelReq)
            {
                return level;
            }
            levelReq = 475 * (LevelChecker) + 500;
            level += 1;
            LevelChecker++;
        }
        return level;
    }

    /// <summary>
    /// Mathf.Clamp raises a value below its minimum up to that minimum. The level is always one
    /// below the minimum, so this yields the level plus one, for example 1 becomes 2.
    /// </summary>
    public int PlayerReputationRaceNextLevel(int raceNO)
    {
        return Mathf.Clamp(PlayerReputationRaceLevel(raceNO), PlayerReputationRaceLevel(raceNO) + 1, 100);
    }

    /// <summary>
    /// Steps the threshold once per level held. A reputation of 600 is level 1, which gives one
    /// pass and a result of 975. The loop bound is re-evaluated on every pass.
    /// </summary>
    public double PlayerReputationRaceNextLevelXP(int raceNO)
    {
        double levelReq = 500;
        int LevelChecker = 1;
        for (int i = 1; i < PlayerReputationRaceNextLevel(raceNO); i++)
        {
            levelReq = 475 * (LevelChecker) + 500;
            LevelChecker++;
        }
        return levelReq;
    }

    public int PlayerReputationVendorLevel(string vendorName)
    {
        int level = 0;
        double levelReq = 500;
        for (int i = 1; i <= 100; i++)
        {
            // Unlike the race rule, a value exactly on the threshold has not reached it, so 500 is
            // level 0 and 501 is level 1.
            if (PlayerReputationVendor[vendorName] <= levelReq)
            {
                return level;
            }
            // Each threshold is 2.67 times the last, using a float literal widened to double: 500,
            // about 1335, about 3564.
            levelReq = (levelReq * 1.67f) + (levelReq);
            level += 1;
        }
        return level;
    }

    public int PlayerReputationVendorNextLevel(string vendorName)
    {
        return Mathf.Clamp(PlayerReputationVendorLevel(vendorName), PlayerReputationVendorLevel(vendorName) + 1, 100);
    }

    /// <summary>
    /// Multiplies 500 by 2.67 once per level held. A reputation of 501 (level 1) returns about
    /// 1335.
    /// </summary>
    public double PlayerReputationVendorNextLevelXP(string vendorName)
    {
        double levelReq = 500;
        for (int i = 1; i < PlayerReputationVendorNextLevel(vendorName); i++)
        {
            levelReq = levelReq * 1.67f + levelReq;
        }
        return levelReq;
    }
}
