/*
 * Keeps a list of random item placements, each pairing an item prefab with a room, and spawns the
 * current room's item whenever the active scene changes. Start loads the list from a
 * Base64-encoded JSON file under GameManager.savePath, or builds five entries when the file is
 * missing. OnDestroy writes the list back. On each new day of the year, Update adds one entry if
 * fewer than five remain. RemoveItem drops the current room's matching entry. Awake publishes the
 * instance through Instance.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class RandomItem : MonoBehaviour
{
    public List<GameObject> GameObjectList;
    public List<string> Scenelist;

    private GameObject item;
    string CurrentScene = string.Empty;
    private int CurrentDay = 0;
    
    string path = GameManager.savePath + "//Random_Items_Change.ms";
    
    /// <summary>
    /// Entries added by AddOneRandomItemToList never share a room, or a Type and Id pair, with an
    /// existing entry.
    /// </summary>
    public List<RandomItemInfo> FiveRandomItems;
    public static RandomItem Instance;
    
    void Awake()
    {
        Instance = this;
    }
    
    // Use this for initialization
    void Start ()
    {
        // CurrentScene stays empty, so the first Update spawns this room's item.
        CurrentDay = DayCycle.intance.currentDateTime._dayOfYear;
       LoadData();

            
    }

    void LoadData()
    {
        string filePath = null;
        filePath = GameManager.savePath + "//Random_Items_Change.ms";
        
        FiveRandomItems = new List<RandomItemInfo>();
        if(File.Exists(filePath))
        {
            FileStream fileStream = File.Open(filePath, FileMode.Open);
            using (StreamReader stream = new StreamReader(fileStream))
            {
                // The file holds Base64 text of JSON bytes in Encoding.Default. The trailing
                // newline written by SaveDataChnges is whitespace, which Convert.FromBase64String
                // skips.
                RandomItemInfoData data =
                    JsonUtility.FromJson<RandomItemInfoData>(
                        Encoding.Default.GetString(Convert.FromBase64String(stream.ReadToEnd())));
                FiveRandomItems = data.Items;
            }
        }
        else
        {
            PredictFiveRandomItemsInit();
        }
    }
    
    
    
    /// <summary>
    /// Only the in-memory list is replaced; the file changes when OnDestroy saves.
    /// </summary>
    public void ResetRandomItem()
    {
        FiveRandomItems = new List<RandomItemInfo>();
        PredictFiveRandomItemsInit();
    }
    
    void PredictFiveRandomItemsInit()
    {
        // Rejected picks are simply retried, so this needs at least five scenes and five distinct
        // items to finish.
        while (FiveRandomItems.Count < 5)
        {
            AddOneRandomItemToList();
        }
    }
    
    bool AddOneRandomItemToList()
    {
        // The int overload excludes the upper bound, so both picks are valid indexes from 0 to
        // Count minus 1.
        int RoomPick = Random.Range(0, Scenelist.Count);
        int ItemPick = Random.Range(0, GameObjectList.Count);
                    
        string scene = Scenelist[RoomPick];
        BasicObject basic = GameObjectList[ItemPick].GetComponent<BasicObject>();
        string Type = basic.basicType;
        string Id = basic.basicId;
        // A pick is rejected if its item is already placed anywhere or its room already has an
        // item. For example, rolling a taken room with a new item still returns false.
        RandomItemInfo takenItem = FiveRandomItems.Find((o) => (o.Type.Equals(Type) && o.Id.Equals(Id)) || o.SceneName == scene);
        if (takenItem != null)
        {
            return false;
        }
        
        RandomItemInfo newItem = new RandomItemInfo();
        newItem.Id = Id;
        newItem.Type = Type;
        newItem.SceneName = scene;
        FiveRandomItems.Add(newItem);
        return true;
    }
    
    // Update is called once per frame
    void Update ()
    {
        if (DayCycle.intance.currentDateTime._dayOfYear != CurrentDay)
        {
            AutoRespawnRandomItems();
            CurrentDay = DayCycle.intance.currentDateTime._dayOfYear;
        }
        
		
        // CurrentDay is already synced above, so in practice this fires when the active scene name
        // differs from the last one seen.
        if (!SceneManager.GetActiveScene().name.Equals(CurrentScene) || DayCycle.intance.currentDateTime._dayOfYear != CurrentDay)
        {
           
            CurrentScene = SceneManager.GetActiveScene().name;
            CurrentDay = DayCycle.intance.currentDateTime._dayOfYear;
            SpawnAvailableItemInToScene();
        } 
    }

    /// <summary>
    /// Adds exactly one entry per day change, retrying until a pick is accepted, and only while
    /// fewer than five remain.
    /// </summary>
    void AutoRespawnRandomItems()
    {
        if (FiveRandomItems.Count < 5)
        {
            while (!AddOneRandomItemToList())
            {
                
            }
        }
    }
    
    void SpawnAvailableItemInToScene()
    {
        string scene = SceneManager.GetActiveScene().name;
        RandomItemInfo roomItem = FiveRandomItems.Find((o) => o.SceneName == scene);
        if (roomItem != null)
        {

            Vector2 position;
            
            // The first visit rolls a position and stores it on the entry, so later visits and
            // saves reuse the same spot.
            if (roomItem.HasPosition)
            {
                position = new Vector2(roomItem.x,roomItem.y);
            }
            else
            {
                // The int overload is used, so x is a whole number from 20 to 49 and the cast back
                // to int loses nothing.
                float x = Random.Range(20, 50);
                float y = Random.Range(-20, -50);
                position = new Vector2(x,y);
                roomItem.x = (int) x;
                roomItem.y = (int)y;
                roomItem.HasPosition = true;
            }
            // This path uses "/", while PrintItem builds its resource paths with "\".
            GameObject go = Instantiate(Resources.Load<GameObject>(roomItem.Type + "/"+ roomItem.Id), position, Quaternion.identity);
            
        }
    }
    
    void OnDestroy()
    {
        SaveDataChnges();
    }
    
    void SaveDataChnges()
    {
        string filePath = null;
        filePath = GameManager.savePath + "//Random_Items_Change.ms";
        
        // Each save replaces the file, so the list's later changes (an item taken, a new day's item) are kept.
        {
            // FileMode.Create truncates any existing file, so each save writes the whole list
            // afresh.
            FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            RandomItemInfoData data = new RandomItemInfoData();
            data.Items = FiveRandomItems;
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.WriteLine(
                    Convert.ToBase64String(Encoding.Default.GetBytes(JsonUtility.ToJson(data))));
            }

            fs.Close();
        }
    }

    /// <summary>
    /// When no entry matches, the list is unchanged. A removed entry's slot is refilled by
    /// AutoRespawnRandomItems on the next day change.
    /// </summary>
    public void RemoveItem(string Type, string Id)
    {
        print("Removed cAlled  ==>");
        // The item is matched by Type and Id in the current room, so the same item picked up elsewhere keeps it.
        RandomItemInfo pickedItem = FiveRandomItems.Find((o) => o.Type.Equals(Type) && o.Id.Equals(Id) && o.SceneName == SceneManager.GetActiveScene().name);
        print("OBJECT ==>" + JsonUtility.ToJson(pickedItem));
        if (pickedItem != null)
        {
            FiveRandomItems.Remove(pickedItem);
        }
    }
}

/// <summary>
/// x and y are meaningful only once HasPosition is true; until then SpawnAvailableItemInToScene
/// rolls them.
/// </summary>
[System.Serializable]
public class RandomItemInfo
{
    public string Id;
    public string Type;
    public string SceneName;
    public bool HasPosition;
    public int x;
    public int y;
}

[System.Serializable]
public class RandomItemInfoData
{
    public List<RandomItemInfo> Items;
}
