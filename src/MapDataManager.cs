/*
 * Saves each scene's changes to a tile map and restores them on the next visit. DataMap,
 * DataTileLayer and DataTile are JsonUtility-serializable mirrors of one tile layer. Awake
 * initializes the TiledMapComponent and publishes its map and "Main" layer through GameManager
 * statics. saveMapChanges walks that layer and writes only altered or occupied tiles to
 * "<level>_Change.ms" under GameManager.savePath, and OnDestroy calls it so leaving the scene
 * saves. Start passes that file, or a default file when none exists, to loadMapChanges, which
 * waits for DayCycle before replaying tiles and objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using X_UniTMX;
using System.Linq;

[System.Serializable]
class DataMap
{
    public DataTileLayer tileLayer;
}

[System.Serializable]
class DataTileLayer
{
    public string name;
    public DataTile[] tiles;
}

[System.Serializable]
class DataTile
{
    public int x;
    public int y;
    public int id;
    public int wateredDate;
    /// <summary>
    /// The default of -1 marks an object that is not a thrown collectable; the loader applies
    /// expiry and CollectableItem data only when this is above -1.
    /// </summary>
    public int thrownDate = -1;
    public int thrownQty;
    public int quality;

    public bool hasObject;
    public string name;
    public string objectId;
    public string objectType;
    public string basicObject;
    public string[] itemInfo;
}
public class MapDataManager : MonoBehaviour
{
    public static MapDataManager intance;
    public string defultMapDataPath;
    private void Awake()
    {
        // Done in Awake so the map and layer statics exist before any Start method, including this
        // class's own loader.
        this.GetComponent<TiledMapComponent>().Initialize();
        GameManager.currentMap = this.GetComponent<TiledMapComponent>().TiledMap;
        GameManager.mainLayer = this.GetComponent<TiledMapComponent>().TiledMap.GetTileLayer("Main");
    }

    // Start is called before the first frame update
    void Start()
    {
        intance = this;
        // For a scene named A1, this gives savePath + separator + "A1_Change.ms". loadedLevelName
        // is the active scene's name.
        string path = GameManager.savePath + Path.DirectorySeparatorChar + Application.loadedLevelName + "_Change.ms";
        if (File.Exists(path))
        {
            StartCoroutine(loadMapChanges(path));
        }
        else if (!path.Equals(string.Empty))
        {
            StartCoroutine(loadMapChanges(defultMapDataPath));
        }
    }
    [ContextMenu("SaveData")]
    public void saveMapChanges()
    {
        DataMap dataMap = new DataMap();
        dataMap.tileLayer = new DataTileLayer();
        TileLayer main = GameManager.mainLayer;

        dataMap.tileLayer.name = main.Name;

        List<DataTile> tiles = new List<DataTile>();
        // Keeps only tiles whose id differs from the map's original or that carry an object;
        // untouched tiles come back from the map itself.
        for (int i = 0; i < main.Tiles.Width; i++)
        {
            for (int j = 0; j < main.Tiles.Height; j++)
            {
                if (main.Tiles[i, j] != null)
                {
                    if (main.Tiles[i, j].CurrentID != main.Tiles[i, j].OriginalID || main.Tiles[i, j].hasObject)
                    {
                        DataTile newDataTile = new DataTile();
                        newDataTile.x = i;
                        newDataTile.y = j;
                        newDataTile.id = main.Tiles[i, j].CurrentID;
                        // Watering counts only for the current day; a tile watered on an earlier
                        // day saves -1, so its tint is not restored.
                        newDataTile.wateredDate = main.Tiles[i, j].lastWaterDate == DayCycle.intance.currentDateTime.Date ? main.Tiles[i, j].lastWaterDate : -1;
                        newDataTile.hasObject = main.Tiles[i, j].hasObject;


                        if (main.Tiles[i, j].hasObject)
                        {
                            newDataTile.objectId = main.Tiles[i, j].basicObject.basicId;
                            newDataTile.objectType = main.Tiles[i, j].basicObject.basicType;
                            newDataTile.basicObject = main.Tiles[i, j].basicObject.getSaveString();

                            BasicObject currentobj = main.Tiles[i, j].basicObject;
                            // A thrown item stores its date, quantity and quality so the loader
                            // can age it out; other objects keep thrownDate at -1.
                            if (currentobj.GetComponent<CollectableItem>() != null)
                            {
                                newDataTile.thrownDate = currentobj.GetComponent<CollectableItem>().thrownDate;
                                newDataTile.thrownQty = currentobj.GetComponent<CollectableItem>().quantity;
                                newDataTile.quality = currentobj.GetComponent<CollectableItem>().quality;
                            }
                            else
                            {
                                newDataTile.thrownDate = -1;
                            }

                        }
                        else
                        {
                            newDataTile.objectId = null;
                            newDataTile.objectType = null;
                            newDataTile.basicObject = null;
                        }

                        tiles.Add(newDataTile);

                    }
                }
            }
        }


        dataMap.tileLayer.tiles = tiles.ToArray();
        string path = GameManager.savePath + Path.DirectorySeparatorChar + Application.loadedLevelName + "_Change.ms";
        System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
        using (StreamWriter writer = new StreamWriter(file))
        {
            // The file is JsonUtility JSON, turned into bytes with Encoding.Default and written as
            // one Base64 line. loadMapChanges reverses these steps and must use the same encoding.
            // FileMode.Create truncates any older file.
            writer.WriteLine(Convert.ToBase64String(Encoding.Default.GetBytes(JsonUtility.ToJson(dataMap))));
        }

        file.Close();
        print("Path : " + path);
    }
    /// <summary>
    /// Waits for DayCycle.hasLoaded because the watering and thrown-item checks below compare
    /// against its current date.
    /// </summary>
    [ContextMenu("LoadData")]
    public IEnumerator loadMapChanges(string path)
    {
        //whien data is Loaded

        yield return new WaitUntil(() => DayCycle.intance.hasLoaded);


        if (File.Exists(path))
        {
            FileStream fstream = File.Open(path, FileMode.Open);
            DataMap dataMap = new DataMap();

            using (StreamReader reader = new StreamReader(fstream))
            {
                dataMap = JsonUtility.FromJson<DataMap>(Encoding.Default.GetString(Convert.FromBase64String(reader.ReadToEnd())));
            }
            DataTileLayer dataTileLayer = dataMap.tileLayer;

            foreach (var tile in dataTileLayer.tiles)
            {
                // The saved id is applied first; the tint and object steps then act on the tile
                // now at that position.
                GameManager.mainLayer.SetTile(tile.x, tile.y, tile.id);

                if (tile.wateredDate == DayCycle.intance.currentDateTime.Date)
                {
                    // A 0.65 grey tint marks a tile watered today; lastWaterDate is restored so
                    // the next save keeps it.
                    GameManager.mainLayer.Tiles[tile.x, tile.y].TileGameObject.GetComponent<SpriteRenderer>().color = new Color(.65f, .65f, .65f, 1f);
                    GameManager.mainLayer.Tiles[tile.x, tile.y].lastWaterDate = tile.wateredDate;
                }

                //rebuild object

                if (tile.hasObject)
                {
                    // createObjectOnTile builds the object from its type and id. setSavaString
                    // then restores the object's own state from the string that getSaveString
                    // produced at save time.
                    GameObject newObject = GameManager.createObjectOnTile(new Vector2(tile.x, tile.y), tile.objectType, tile.objectId);
                    newObject.GetComponent<BasicObject>().setSavaString(tile.basicObject);



                    if (tile.thrownDate > -1)
                    {
                        // A thrown item lasts one day. If it was thrown on day 10, it reloads on
                        // day 11 (difference 1) and is destroyed on day 12 (difference 2).
                        if (DayCycle.intance.currentDateTime.Date - tile.thrownDate > 1)
                        {
                            Destroy(newObject);
                        }
                        else
                        {
                            // If the created object has no CollectableItem, it gets one with the
                            // saved id and type, plus a trigger CircleCollider2D and a 0.85 scale.
                            if (newObject.GetComponent<CollectableItem>() == null)
                            {
                                newObject.AddComponent<CollectableItem>();
                                newObject.GetComponent<CollectableItem>().ItemId = tile.objectId;
                                newObject.GetComponent<CollectableItem>().ItemType = tile.objectType;
                                newObject.AddComponent<CircleCollider2D>().isTrigger = true;
                                newObject.transform.localScale = new Vector3(.85f, .85f, .85f);

                            }

                            newObject.GetComponent<CollectableItem>().quantity = tile.thrownQty;
                            newObject.GetComponent<CollectableItem>().quality = tile.quality;
                            newObject.GetComponent<CollectableItem>().thrownDate = tile.thrownDate;

                        }

                    }
                }
            }
        }

        yield return null;
    }

    private void OnDestroy()
    {
        // Saving here means each time this object is destroyed, including on scene unload, the
        // change file is rewritten. This needs GameManager.mainLayer and DayCycle.intance to be
        // available at that moment.
        saveMapChanges();
    }
}
