/*
 * Keeps the player's save state in a PlayerData object and writes it to disk, and reads it back,
 * with BinaryFormatter, together with the Dialogue System's saved-game data. It also exposes a
 * small quest-item inventory to dialogue Lua scripts, resets data for a new game, records crafted
 * items and collected fish without duplicates, and sets Steam achievements from the stored
 * counters. Start lets the first instance claim the static `intance` and load the save.
 * LoadPlayerData sets GameManager.savePath from the "newgame" PlayerPrefs string, and
 * SavePlayerData reuses that path, so a load has to run before any save. Both methods handle the
 * two serialized objects in the same order: PlayerData first, then SavedGameData.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
using UnityEngine.SceneManagement;
using PixelCrushers;
using PixelCrushers.DialogueSystem;

public class PlayerDataManager : MonoBehaviour {

	/// <summary>
	/// Edited in the inspector, but LoadPlayerData replaces the whole object with the deserialized
	/// one whenever a save file exists.
	/// </summary>
	[SerializeField]
	public PlayerData playerData;
	public GameManager myManager;
	/// <summary>
	/// Static handle to the first instance that runs Start; only that instance loads the save, and
	/// SavePlayerData reads its playerData for the summary strings.
	/// </summary>
	public static PlayerDataManager intance = null;
	/// <summary>
	/// Output target that every GetAchievement call in checkForAchievements overwrites; it holds
	/// only the result of the most recent query.
	/// </summary>
	public bool unlockTest;
	private void Awake()
	{
		// The lambdas are never executed; they only let GetMethodInfo pick the method, which is
		// then bound to this instance so Lua calls act on the current playerData. Registration in
		// Awake happens before Start loads any save.
		Lua.RegisterFunction("AddItem", this, SymbolExtensions.GetMethodInfo(() => AddItem(string.Empty)));
		Lua.RegisterFunction("RemoveItem", this, SymbolExtensions.GetMethodInfo(() => RemoveItem(string.Empty)));
		Lua.RegisterFunction("GetItemCount", this, SymbolExtensions.GetMethodInfo(() => GetItemCount(string.Empty)));
	}
	/// <summary>
	/// Writes into the first null or empty slot. For example, ["Key", "", null] becomes ["Key",
	/// "Rope", null]. If no slot is free, the item is dropped without notice. Array.FindIndex
	/// throws if questItems was never allocated by initQuestItemInventory.
	/// </summary>
	public void AddItem(string itemName) {
		int i = System.Array.FindIndex(playerData.questItems, string.IsNullOrEmpty);
		if (i >= 0) playerData.questItems[i] = itemName;
	}

	public void RemoveItem(string itemName)
	{
		// Clears only the first matching slot, so a duplicate entry stays. The emptied slot
		// becomes free again for AddItem.
		int i = System.Array.IndexOf(playerData.questItems, itemName);
		if (i >= 0) playerData.questItems[i] = string.Empty;
	}

	public double GetItemCount(string itemName)
	{
		// Counts every slot equal to the name, so an item added twice counts as 2. An empty or
		// null name matches nothing unless free slots hold that exact value.
		return System.Array.FindAll(playerData.questItems, q => q == itemName).Length;
	}
	void Start () {
        myManager = FindObjectOfType<GameManager>();
        // A second manager that reaches Start keeps its own serialized playerData and does not
        // load from disk.
        if(intance == null)
        {
            intance = this;
            LoadPlayerData();
        }

		// Builds a debug-only cost table that is printed and not stored. Each level multiplies the
		// previous cost by 2.67 (x*1.67 + x). Level 1 is 500*2.67 = 1335, and level 2 is about
		// 3564.
		string costTable = "Level 0 : 500";

		double costt = 500;


		// Runs levels 1 through 99, so the table has 100 entries. The last value stays well inside
		// double range.
		for(int i = 1; i < 100; i++)
		{
			// 1.67f is a float literal widened to double, so each step multiplies by slightly less
			// than 1.67. F0 rounding hides this in the printed values.
			costt = ((costt * 1.67f) + costt);
			costTable += " , \n Level " + i + " : " + costt.ToString("F0");
		}

		print(costTable);

	}


	public void restart()
	{

		// Deletes every PlayerPrefs key, including "newgame", which LoadPlayerData and
		// SavePlayerData use to find the save folder. playerData and the files on disk are left as
		// they are.
		PlayerPrefs.DeleteAll();

		SaveSystem.ClearSavedGameData();

		DialogueManager.ResetDatabase();
	}

	public void SavePlayerData()
	{
		// Hands DayCycle, on the object named "DayPanel", the slot summary: gold formatted as
		// currency in GameManager.frenchCulture, then reputation levels in the order 1, 3, 4, 0,
		// 5, 2. GameObject.Find returns null if that object is absent, and then GetComponent
		// throws before anything is written.
		GameObject.Find("DayPanel").GetComponent<DayCycle>().SaveFile(PlayerPrefs.GetString("Titlesummarys"), PlayerPrefs.GetString("newgame"), intance.playerData.PlayerGold.ToString("C", GameManager.frenchCulture),intance.playerData.PlayerReputationRaceLevel(1).ToString("0") ,intance.playerData.PlayerReputationRaceLevel(3).ToString("0"), intance.playerData.PlayerReputationRaceLevel(4).ToString("0"), intance.playerData.PlayerReputationRaceLevel(0).ToString("0"), intance.playerData.PlayerReputationRaceLevel(5).ToString("0"), intance.playerData.PlayerReputationRaceLevel(2).ToString("0"));
		// savePath is set only by LoadPlayerData, so this path depends on a previous load.
		string playerDataPath = GameManager.savePath + "\\playerData.ms";
		string dialogueDataPath = GameManager.savePath + "\\playerDialogue.ms";

		// File.Create truncates any existing save. If playerData is null, the file is left empty.
		FileStream file = File.Create(playerDataPath);

		BinaryFormatter bf = new BinaryFormatter();
		if (playerData != null){
			// Copies the water gun's current amount into the data just before writing, so the save
			// holds the live value.
			if (FarmingTool.instance) playerData.playerWater = FarmingTool.instance.currentWaterInGun;
			bf.Serialize(file, playerData);
			// Written second; LoadPlayerData deserializes in this same order and treats the second
			// object as SavedGameData.
			bf.Serialize(file, SaveSystem.RecordSavedGameData());
		}
		file.Close();
	}

	public void LoadPlayerData()
	{
		// Fixes the save folder for this session from the "newgame" string; SavePlayerData later
		// writes to this same folder.
		GameManager.savePath = Application.persistentDataPath + "//" + PlayerPrefs.GetString("newgame");
		string playerDataPath = GameManager.savePath + "\\playerData.ms";
		string dialogueDataPath = GameManager.savePath + "\\playerDialogue.ms";

		Debug.Log(playerDataPath);
		// This name survives only when no save file exists. Otherwise the deserialized object
		// below replaces playerData, name included.
		playerData.PlayerName = PlayerPrefs.GetString ("newgame");		
		if (File.Exists (playerDataPath)) {
			FileStream file = File.Open (playerDataPath, FileMode.Open);
			BinaryFormatter bF = new BinaryFormatter ();
			// The binder is built with the exact types the stream is expected to contain:
			// PlayerData, the generic list, dictionary, key-value and string comparer types, and
			// the Dialogue System's SavedGameData records. The comparer is looked up by its type
			// name string.
			bF.Binder = new SaveBinder (typeof(PlayerData), typeof(List<string>), typeof(List<double>), typeof(List<int>), typeof(Dictionary<string, double>), typeof(KeyValuePair<string, double>),
				System.Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[System.String]"), typeof(SavedGameData), typeof(SavedGameData.SaveRecord), typeof(List<SavedGameData.SaveRecord>));
			playerData = (PlayerData)bF.Deserialize (file);
            // The second object in the stream. It is applied only if it really is a SavedGameData;
            // otherwise an error is logged, and the player data read above is still kept.
            object dialogueData = bF.Deserialize(file);
            Debug.Log(dialogueData);
            if ((dialogueData as SavedGameData) != null)
            {
                Debug.Log("Dialogue Manager Loading");

                SaveSystem.ApplySavedGameData(dialogueData as SavedGameData);
            }
            else
            {
                Debug.LogError("Loaded invalid Dialogue System data.");
            }
			file.Close ();

			// An older or empty save may carry no reputation levels. This fills in six zero
			// entries, the same shape resetPlayerData creates.
			if (playerData.PlayerReputationLevel.Count == 0) {
				playerData.PlayerReputationLevel = new List<int>{ 0, 0, 0, 0, 0, 0 };
			}

			print(PlayerPrefs.GetString ("newgame"));
            // When no save file exists, this block is skipped and the volume sliders keep their
            // current values.
            if(myManager)
            {
                // During Start, `intance` is assigned before this method runs, so the saved sound
                // volume is used there.
                myManager.soundSlider.value = intance ? playerData.soundVolume : myManager.soundSlider.value;
                myManager.musicSlider.value = playerData.musicVolume;
                myManager.ambienceSlider.value = playerData.ambienctVolume;
               }

		}
	}

	public void resetPlayerData()
	{
		// Zeroes gold and reputation and sets default volumes. Reputation levels are recreated as
		// six entries to match the shape LoadPlayerData expects.
		playerData.PlayerGold = 0;
		playerData.PlayerReputationLevel = new List<int>{ 0, 0, 0, 0, 0, 0 };
		playerData.PlayerName = PlayerPrefs.GetString ("newgame");

		playerData.musicVolume = .06f;
		playerData.soundVolume = .5f;
		playerData.ambienctVolume = .85f;

		// Zeroes the existing entries in place and keeps the list's length.
		for(int i = 0; i < playerData.PlayerReputationRacee.Count; i++) {
			playerData.PlayerReputationRacee [i] = 0;
		}

		// The keys are copied into a new list first, because assigning through the dictionary
		// while enumerating its own Keys can invalidate the enumerator.
		foreach(string key in new List<string>(playerData.PlayerReputationVendor.Keys))
		{
			playerData.PlayerReputationVendor[key] = 0;
		}

        SaveSystem.ClearSavedGameData();

        DialogueManager.ResetDatabase();//have to initialize it to get the items
        DialogueManager.SendUpdateTracker();
    }

	/// <summary>
	/// Replaces any existing quest items with quant null slots, which AddItem treats as free. A
	/// negative quant throws.
	/// </summary>
	public void initQuestItemInventory(int quant){
		//init
		playerData.questItems = new string[quant];
	}

	/// <summary>
	/// Appends the name only if it is not already present, so itemsCrafted works as a set. For
	/// example, ["Hoe"] plus "Hoe" stays ["Hoe"], and ["Hoe"] plus "Rod" becomes ["Hoe", "Rod"].
	/// Its Count feeds the craft_a_item (&gt;= 1) and craft_all (&gt;= 44) checks.
	/// </summary>
	public void checkItemsCrafted(string craftedItem){
		bool itemExists = false;
		if (playerData.itemsCrafted.Count > 0) {
			for (int i = 0; i < playerData.itemsCrafted.Count; i++) {
				if (playerData.itemsCrafted [i] == craftedItem) {
					itemExists = true;
				}
			}
			if (!itemExists) {
				playerData.itemsCrafted.Add (craftedItem);
			}
		} else {
			playerData.itemsCrafted.Add(craftedItem);
		}
	}
	/// <summary>
	/// Same set-style append as checkItemsCrafted. The distinct count feeds catch_every_fish, which
	/// needs 18 or more, while fishCaught counts individual catches separately.
	/// </summary>
	public void checkFishCollected(string fish){
		bool fishExists = false;
		if (playerData.fishCollected.Count > 0) {
			for (int i = 0; i < playerData.fishCollected.Count; i++) {
				if (playerData.fishCollected [i] == fish) {
					fishExists = true;
				}
			}
			if (!fishExists) {
				playerData.fishCollected.Add (fish);
			}
		} else {
			playerData.fishCollected.Add(fish);
		}
	}

	/// <summary>
	/// Each block runs only when SteamManager is initialized. It reads one achievement's state into
	/// unlockTest and prints whether the read succeeded. If the achievement is not reported as
	/// achieved, it sets the listed achievement when the player's counter reaches the threshold,
	/// then calls StoreStats whether or not anything was set. Conditions are evaluated at call
	/// time, so this has to be called again after progress changes.
	/// </summary>
	public void checkForAchievements()
	{
		if (SteamManager.Initialized)
		{
			SteamUserStats.RequestCurrentStats();
			
			// The bool printed here is GetAchievement's return value, not the achieved flag, which
			// goes into unlockTest.
			print(SteamUserStats.GetAchievement("1/1", out unlockTest));
			// Thresholds compare against totalGoldEarned, a running total, not the current
			// PlayerGold.
			print(playerData.totalGoldEarned >= 15000);

			if (unlockTest == false)
			{
				if(playerData.totalGoldEarned >= 15000)
				{
					SteamUserStats.SetAchievement ("achieve_15k");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked 15K Achievement");
			}
			else
			{
				print("15K Already Unlocked");
			}	           
		}


		//gold 50k
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/2", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.totalGoldEarned >= 50000)
				{
					SteamUserStats.SetAchievement ("Achieve_50k");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked 50K Achievement");
			}
			else
			{
				print("50K Already Unlocked");
			}	           
		}

		//gold 250k
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/3", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.totalGoldEarned >= 250000)
				{
					SteamUserStats.SetAchievement ("Achieve_250k");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked 250K Achievement");
			}
			else
			{
				print("250K Already Unlocked");
			}	           
		}

		//gold 1mill
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/4", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.totalGoldEarned >= 1000000)
				{
					SteamUserStats.SetAchievement ("achieve_1mill");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked 1M Achievement");
			}
			else
			{
				print("1M Already Unlocked");
			}	           
		}

		//gold 10mill 
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/5", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.totalGoldEarned >= 10000000)
				{
					SteamUserStats.SetAchievement ("achieve_10mill");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked 10M Achievement");
			}
			else
			{
				print("10M Already Unlocked");
			}	           
		}



		//rep 5 bonesaw
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/6", out unlockTest));
			
			if (unlockTest == false)
			{
				// Reputation blocks read PlayerReputationRaceLevel by index: 4, 1, 5, 3, 0 and 2
				// in turn, each needing level 5 or more.
				if(playerData.PlayerReputationRaceLevel(4) >= 5 )
				{
					SteamUserStats.SetAchievement ("race_trader_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_trader_5 Achievement");
			}
			else
			{
				print("race_trader_5 Already Unlocked");
			}	           
		}

		//rep 5 frishies
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/7", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.PlayerReputationRaceLevel(1) >= 5)
				{
					SteamUserStats.SetAchievement ("race_frishies_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_frishies_5 Achievement");
			}
			else
			{
				print("race_frishies_5 Already Unlocked");
			}	           
		}

		//rep 5 pirates
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/8", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.PlayerReputationRaceLevel(5) >= 5)
				{
					SteamUserStats.SetAchievement ("race_pirates_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_pirates_5 Achievement");
			}
			else
			{
				print("race_pirates_5 Already Unlocked");
			}	           
		}

		//rep 5 smellos
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/9", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.PlayerReputationRaceLevel(3) >= 5)
				{
					SteamUserStats.SetAchievement ("race_smellos_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_smellos_5 Achievement");
			}
			else
			{
				print("race_smellos_5 Already Unlocked");
			}	           
		}

		//rep 5 weedles
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/10", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.PlayerReputationRaceLevel(0) >= 5)
				{
					SteamUserStats.SetAchievement ("race_weedles_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_weedles_5 Achievement");
			}
			else
			{
				print("race_weedles_5 Already Unlocked");
			}	           
		}

		//rep 5 zores
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/11", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.PlayerReputationRaceLevel(2) >= 5)
				{
					SteamUserStats.SetAchievement ("race_zores_5");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked race_zores_5 Achievement");
			}
			else
			{
				print("race_zores_5 Already Unlocked");
			}	           
		}

		//items crafted 1
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/12", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.itemsCrafted.Count >= 1)
				{
					SteamUserStats.SetAchievement ("craft_a_item");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked craft_a_item Achievement");
			}
			else
			{
				print("craft_a_item Already Unlocked");
			}	           
		}

		//times crafted 30 
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/13", out unlockTest));
			
			if (unlockTest == false)
			{
				// timesCrafted counts every craft, while itemsCrafted.Count below counts only
				// distinct items.
				if(playerData.timesCrafted >= 30)
				{
					SteamUserStats.SetAchievement ("craft_30_items");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked craft_30_items Achievement");
			}
			else
			{
				print("craft_30_items Already Unlocked");
			}	           
		}

		//unlocked all unique items
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/14", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.itemsCrafted.Count >= 44)
				{
					SteamUserStats.SetAchievement ("craft_all");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked craft_all Achievement");
			}
			else
			{
				print("craft_all Already Unlocked");
			}	           
		}

		//buy with bobber
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/15", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.playerBobbers >= 1)
				{
					SteamUserStats.SetAchievement ("unlock_fishing_1");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked craft_all Achievement");
			}
			else
			{
				print("craft_all Already Unlocked");
			}	           
		}

		//catch a fish
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/16", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.fishCaught >= 1)
				{
					SteamUserStats.SetAchievement ("catch_1_fish");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked catch_1_fish Achievement");
			}
			else
			{
				print("catch_1_fish Already Unlocked");
			}	           
		}

		//catch every fish
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/17", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.fishCollected.Count >= 18)
				{
					SteamUserStats.SetAchievement ("catch_every_fish");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked catch_every_fish Achievement");
			}
			else
			{
				print("catch_every_fish Already Unlocked");
			}	           
		}

		//catch 100 fish
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/18", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.fishCaught >= 100)
				{
					SteamUserStats.SetAchievement ("catch_100_fish");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked catch_100_fish Achievement");
			}
			else
			{
				print("catch_100_fish Already Unlocked");
			}	           
		}

		//catch 10000 fish
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/19", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.fishCaught >= 10000)
				{
					SteamUserStats.SetAchievement ("catch_10000_fish");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked catch_10000_fish Achievement");
			}
			else
			{
				print("catch_10000_fish Already Unlocked");
			}	           
		}

		//reach Level10:caves
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/20", out unlockTest));
			
			if (unlockTest == false)
			{
				// True only if the player is in the Level10 scene at the moment of the check; past
				// visits are not recorded here.
				if(SceneManager.GetActiveScene().name == "Level10")
				{
					SteamUserStats.SetAchievement ("reach_level_10_caves");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked reach_level_10_caves Achievement");
			}
			else
			{
				print("reach_level_10_caves Already Unlocked");
			}	           
		}

		//level 10 farming
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/21", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.farmingLevel >= 10)
				{
					SteamUserStats.SetAchievement ("level_10_farming");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked level_10_farming Achievement");
			}
			else
			{
				print("level_10_farming Already Unlocked");
			}	           
		}

		//level 10 collecing
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/22", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.collectLevel >= 10)
				{
					SteamUserStats.SetAchievement ("level_10_collecting");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked level_10_collecting Achievement");
			}
			else
			{
				print("level_10_collecting Already Unlocked");
			}	           
		}

		//level 10 fishing
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/23", out unlockTest));
			
			if (unlockTest == false)
			{
				if(playerData.fishingLevel >= 10)
				{
					SteamUserStats.SetAchievement ("level_10_fishing");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked level_10_fishing Achievement");
			}
			else
			{
				print("level_10_fishing Already Unlocked");
			}	           
		}

		//level 10 all
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/24", out unlockTest));
			
			if (unlockTest == false)
			{
				// Requires all three skill levels to be 10 or more in the same check.
				if(playerData.fishingLevel >= 10 && playerData.farmingLevel >= 10 && playerData.collectLevel >= 10 )
				{
					SteamUserStats.SetAchievement ("level_10_all");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked level_10_all Achievement");
			}
			else
			{
				print("level_10_all Already Unlocked");
			}	           
		}
		
		//Unlock One Stop Shop
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/25", out unlockTest));
			
			if (unlockTest == false)
			{
				// Stops at the first unlocked teleport. An empty teleportsUnlocked array sets
				// nothing.
				for(int i = 0; i < playerData.teleportsUnlocked.Length; i++)
				{
					if(playerData.teleportsUnlocked[i] == true)
					{
						SteamUserStats.SetAchievement ("unlock_any_map");
						break;
					}
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked unlock_any_map Achievement");
			}
			else
			{
				print("unlock_any_map Already Unlocked");
			}	           
		}
		
		//Unlock All Maps
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/26", out unlockTest));
			bool runOnce = false;
			
			if (unlockTest == false)
			{
				// runOnce becomes true if any teleport is still locked, so the achievement is set
				// only when every entry is true. An empty array also leaves runOnce false.
				for(int i = 0; i < playerData.teleportsUnlocked.Length; i++)
				{
					if(playerData.teleportsUnlocked[i] == false)
					{
						runOnce = true;
					}
				}
				if(runOnce == false)
				{
					SteamUserStats.SetAchievement ("unlock_any_map");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked unlock_any_map Achievement");
			}
			else
			{
				print("unlock_any_map Already Unlocked");
			}	           
		}
		
		//Hoarder
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/27", out unlockTest));
			
			if (unlockTest == false)
			{
				// If HUDBagPack has no instance, this block sets nothing. Both bag sizes must be
				// at least 14.
				if(HUDBagPack.intance && HUDBagPack.intance.FirstBagSize >= 14 && HUDBagPack.intance.SecondBagSize >= 14)
				{
					SteamUserStats.SetAchievement ("Hoarder");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked Hoarder Achievement");
			}
			else
			{
				print("Hoarder Already Unlocked");
			}	           
		}
		
		//Return to Earth
		if (SteamManager.Initialized)
		{			
			print(SteamUserStats.GetAchievement("1/28", out unlockTest));
			
			if (unlockTest == false)
			{
				// Like the Level10 check, this tests only the active scene name, here "EarthFarm",
				// at the time of the call.
				if(SceneManager.GetActiveScene().name == "EarthFarm")
				{
					SteamUserStats.SetAchievement ("return_to_earth");
				}
			
				SteamUserStats.StoreStats();
				print("Unlocked return_to_earth Achievement");
			}
			else
			{
				print("return_to_earth Already Unlocked");
			}	           
		}
		
	}
}
