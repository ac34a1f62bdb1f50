/*
 * Restores and saves the objects placed on one scene's tilemap. Awake publishes the parent
 * Tilemap, its Grid and its GridInformation into GameManager's statics. Start runs one-time
 * resets, then starts loading this scene's change file, or defultMapDataPath if there is none.
 * Saving writes one DataTile per child transform, as Base64 of JSON, to the scene's _Change.ms
 * file under GameManager.savePath, and OnDestroy saves, so leaving the scene writes that file.
 * Loading waits for DayCycle, recreates each object through GameManager.createObjectOnTileM, and
 * restores its save string, crop watering and thrown-item state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using X_UniTMX;

public class GridDataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so it is still unset during other scripts' Awake.
    /// </summary>
    public static GridDataManager intance;
    public string defultMapDataPath;
    public Tilemap tileMap;

    /// <summary>
    /// Must run before any GameManager helper that reads mainTileMap, mGrid or mGridInfo.
    /// </summary>
    private void Awake()
    {
        tileMap = GetComponentInParent<Tilemap>();
        GameManager.mainTileMap = tileMap;
        GameManager.mGrid = tileMap.GetComponentInParent<Grid>();
        GameManager.mGridInfo = GameManager.mGrid.GetComponent<GridInformation>();
    }
    void Start()
    {
        // Entering Spaceship_Interior with the main menu open reloads the day cycle and toggles
        // the menu shut.
        if (SceneManager.GetActiveScene().name.Equals("Spaceship_Interior") && MainMenu.intance && MainMenu.intance.isopen)
        {
            DayCycle.intance.LoadDayCycleData();

            FindObjectOfType<MainMenu>().toogleMainMenu();

        }
        // GetInt gives 0 when the pref is absent, so this runs the first time and again after
        // GameManager.Awake clears all prefs on a version change.
        if(PlayerPrefs.GetInt("reset") == 0)
        {
            FarmingTool.instance.fillWaterGun();
            HUDBagPack.intance.ResetHudBagPack();
            HUDBagPack.intance.InitHudDefaultTool();
            PlayerPrefs.SetInt("reset", 1);
        }
        intance = this;

        // The concatenated path is never empty, so any scene without a saved file loads
        // defultMapDataPath; e.g. scene Farm reads persistentDataPath/newgame/Farm_Change.ms.
        string path = Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("newgame") + Path.DirectorySeparatorChar + SceneManager.GetActiveScene().name + "_Change.ms";
        Debug.Log(path);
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

        DataMap data = new DataMap();
        data.tileLayer = new DataTileLayer();
        data.tileLayer.name = "main";


        List<DataTile> dataTiles = new List<DataTile>();

        foreach (Transform obj in transform)
        {
            if (obj != null)
            {
                DataTile item = new DataTile();
                // Floor rounds toward negative infinity, so a child at x = -0.3 is saved as -1,
                // not 0.
                item.x = (int)Math.Floor(obj.position.x);
                item.y = (int)Math.Floor(obj.position.y);
                item.id = 11;

                Vector3Int index = new Vector3Int(item.x, item.y,0);
                // Saving clears the isWatered property on each child's cell as a side effect.
                GameManager.mGridInfo.SetPositionProperty(index,"isWatered", 0);

                item.hasObject = true;
                if (obj.GetComponent<BasicObject>() != null)
                {

                    BasicObject basicObject = obj.GetComponent<BasicObject>();
                    item.objectId = basicObject.basicId;
                    item.objectType = basicObject.basicType;
                    item.basicObject = basicObject.getSaveString();

                    if (basicObject.GetComponent<CollectableItem>() != null)
                    {
                        item.thrownDate = basicObject.GetComponent<CollectableItem>().thrownDate;
                        item.thrownQty = basicObject.GetComponent<CollectableItem>().quantity;
                    }
                    else
                    {
                        // -1 marks an object that was not thrown; the loader skips the age check
                        // for it.
                        item.thrownDate = -1;
                    }
                }
                else
                {
                    // Children without a BasicObject are saved with no type or id.
                    item.objectId = null;
                    item.objectType = null;
                    item.basicObject = null;
                }
                dataTiles.Add(item);
            }

        }

        data.tileLayer.tiles = dataTiles.ToArray();

        string outputFilePath = null;

        Debug.Log(GameManager.savePath);
        outputFilePath = GameManager.savePath + "//" + SceneManager.GetActiveScene().name + "_Change.ms";



        // FileMode.Create replaces any earlier file; the JSON is encoded with Encoding.Default and
        // the loader decodes it with the same encoding.
        FileStream fs = new FileStream(outputFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        using (StreamWriter outputFile = new StreamWriter(fs))
        {
            outputFile.WriteLine(System.Convert.ToBase64String(
            System.Text.Encoding.Default.GetBytes(
                 JsonUtility.ToJson(data)
             )));
        }
        fs.Close();

        print("Path : " + outputFilePath);
    }

    [ContextMenu("LoadData")]
    public IEnumerator loadMapChanges(string path)
    {
        // Waits for DayCycle to finish loading, because the crop and thrown-item steps below read
        // its dates.
        yield return new WaitUntil(() => DayCycle.intance && DayCycle.intance.hasLoaded == true);
        if (File.Exists(path))
        {
            Debug.Log(path);
            FileStream fs = File.Open(path, FileMode.Open);
            DataMap data = new DataMap();

            using (StreamReader Reader = new StreamReader(fs))
            {
                data = JsonUtility.FromJson<DataMap>(
                           System.Text.Encoding.Default.GetString(
                               System.Convert.FromBase64String(
                                   Reader.ReadToEnd()
                               )
                           )
                         );
            }

            DataTileLayer dataTiles = data.tileLayer;
            foreach (DataTile tile in dataTiles.tiles)
            {
                // JsonUtility writes null strings as empty ones, so entries saved without a
                // BasicObject come back with an empty type and id and are skipped.
                if (tile.hasObject && tile.objectType != string.Empty && tile.objectId != string.Empty)//instantiate that object
                {
                    print(" data tile object>>>>>" + JsonUtility.ToJson(tile));
                    GameObject obj = GameManager.createObjectOnTileM(new Vector2(tile.x, tile.y), tile.objectType, tile.objectId);

                    // A crop last watered before the most recent rain takes that rain's time, so
                    // rain while the scene was unloaded counts as watering.
                    if (tile.objectType.Equals("Plant\\Crop"))
                    {
                        DataCrop dataCrop = JsonUtility.FromJson<DataCrop>(tile.basicObject);
                        if (dataCrop != null)
                        {
                            if (DayCycle.intance.GetLastRainDateTime() > dataCrop.lastWatering)
                            {
                                dataCrop.lastWatering = DayCycle.intance.GetLastRainDateTime();
                                tile.basicObject = JsonUtility.ToJson(dataCrop);
                            }
                        }
                    }
                    if (tile.basicObject != null && obj.GetComponent<BasicObject>())
                    {
                        obj.GetComponent<BasicObject>().setSavaString(tile.basicObject);
                    }
                    // An item is destroyed when currentDateTime.Date minus thrownDate exceeds 1:
                    // thrown on 10 and now 12 gives 2 and it goes, while now 11 gives 1 and it
                    // stays.
                    if (tile.thrownDate > -1)
                    {
                        if (DayCycle.intance.currentDateTime.Date - tile.thrownDate > 1)
                        {

                            Destroy(obj);
                        }
                        else
                        {
                            // Objects whose prefab lacks CollectableItem get one, plus a trigger
                            // CircleCollider2D and a 0.85 scale, before the saved quantity and
                            // date are applied.
                            if (obj.GetComponent<CollectableItem>() == null)
                            {
                                obj.AddComponent<CollectableItem>();
                                obj.GetComponent<CollectableItem>().ItemId = tile.objectId;
                                obj.GetComponent<CollectableItem>().ItemType = tile.objectType;

                                obj.AddComponent<CircleCollider2D>().isTrigger = true;
                                obj.transform.localScale = new Vector3(.85f, .85f, .85f);
                            }
                            obj.GetComponent<CollectableItem>().quantity = tile.thrownQty;
                            obj.GetComponent<CollectableItem>().thrownDate = tile.thrownDate;
                        }
                    }
                }
            }
        }
        else
        {
            Debug.Log("File Does Not Exists");
        }
        yield return null;
    }

    /// <summary>
    /// Saving here writes the file whenever this object is destroyed, including when its scene
    /// unloads.
    /// </summary>
    private void OnDestroy()
    {
        saveMapChanges();
    }
}
