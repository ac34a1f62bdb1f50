/*
 * Keeps the farm's tilled, watered, fertilized, path and fence tilemaps for the active scene and
 * saves them between visits. Awake finds the tilemaps by object name and publishes the static
 * instance. Start reloads the scene's save file, or the default data if there is none, and then
 * recolours the grass for the season. Player tools call the apply methods for a cell. OnDestroy
 * writes every grass-free cell back to the save file, and the next load restores only recently
 * ploughed or cropped cells.
 */
#pragma warning disable 0649
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
using System;


public class OtherFarming : MonoBehaviour
{
    public Tilemap grassLayer;
    public Tilemap fertilizeLayer;
    public Tilemap tilledLayer;
    public Tilemap waterLayer;
    public Tilemap allowedLayer;
    public Tilemap pathLayer;
    public Tilemap fenceLayer;
    public Grid grid;

    public TileBase grassTile;
    public TileBase wateredTile;
    public TileBase fertilizerTile;
    public TileBase dirtTile;
    public TileBase tilledTile;
    public TileBase grownCropTile;
    public TileBase pathTile;
    public TileBase fenceTile;
    public TileBase winterTile;
    public TileBase springTile;

    public string defultMapDataPath;

    public static OtherFarming instance;

    private void Awake()
    {
        // The newest OtherFarming to wake becomes the shared instance, which the static callers
        // rely on.
        instance = this;
        grid = GetComponent<Grid>();
        grassLayer = GameObject.Find("GrassLayer").GetComponent<Tilemap>();
        tilledLayer = GameObject.Find("TilledLayer").GetComponent<Tilemap>();
        waterLayer = GameObject.Find("WaterLayer").GetComponent<Tilemap>();
        fertilizeLayer = GameObject.Find("FertilizerLayer").GetComponent<Tilemap>();
        allowedLayer = GameObject.Find("FarmingAllowedLayer").GetComponent<Tilemap>();
        pathLayer = GameObject.Find("PathLayer").GetComponent<Tilemap>();
        fenceLayer = GameObject.Find("Fences1").GetComponent<Tilemap>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The save file is named after the scene, so each farm scene keeps its own file under
        // GameManager.savePath.
        string path = GameManager.savePath + Path.DirectorySeparatorChar + SceneManager.GetActiveScene().name + "_Farming.ms";
        if (File.Exists(path))
        {
            loadMapChanges(path);
        }
        else if (!path.Equals(string.Empty))
        {
            // With no scene save, the data at defultMapDataPath is loaded instead. loadMapChanges
            // ignores a path that does not exist.
            loadMapChanges(defultMapDataPath);
        }

        Debug.Log("currentDateTime.seasonName.ToString()>>>" + DayCycle.intance.currentDateTime.seasonName.ToString());
        //Winter
        if (DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
        {
            // FloodFill replaces the tiles connected to this fixed cell that match its tile, so
            // the seasonal tile covers only that connected grass area.
            grassLayer.FloodFill(new Vector3Int(-14, -81, 0), winterTile);

        }
        else if (DayCycle.intance.currentDateTime.seasonName.ToString() == "Spring")
        {
            grassLayer.FloodFill(new Vector3Int(-14, -81, 0), springTile);
        }

    }

    [ContextMenu("SaveData")]
    public void saveMapChanges()
    {
        OFDataMap saveData = new OFDataMap();

        saveData.tileLayer = new OFDataTileLayer();

        List<OFDataTile> tiles = new List<OFDataTile>();

        // Walks every cell in the grass layer's bounds. Only cells without a grass tile are saved,
        // so every saved entry has hasGrass false.
        foreach (var position in grassLayer.cellBounds.allPositionsWithin)
        {
            var tile = grassLayer.GetTile(position);

            if (tile == null)
            {
                OFDataTile otile = new OFDataTile();

                otile.x = position.x;
                otile.y = position.y;
                otile.hasGrass = false;
                otile.waterDate = -1;

                if (tilledLayer.GetTile(position) != null)
                {
                    // Stored as 1 for the plain tilled tile and 2 for any other tile, such as
                    // grownCropTile. Cells without a tilled tile keep the default 0.
                    otile.tilled = tilledLayer.GetTile(position).name.Equals(tilledTile.name) ? 1 : 2;
                }
               
                if ( GameManager.mGridInfo.GetPositionProperty(position, "isWatered", 0) == 1 )
                {
                    // Watering is saved as today's date and compared with the date again on load.
                    // A value of -1 means the cell was not watered.
                    otile.waterDate = DayCycle.intance.currentDateTime.Date;
                }

                if (fertilizeLayer.GetTile(position) != null)
                {
                    otile.fertilize = true;
                }

                otile.plaughDate = GameManager.mGridInfo.GetPositionProperty(position, "plaughDate", 0);

                otile.hasCrop = (GameManager.mGridInfo.GetPositionProperty(position, "hasObject", 0) == 1);

                tiles.Add(otile);
            }

        }

        saveData.tileLayer.tiles = tiles.ToArray();

        string path = null;


        path = GameManager.savePath + Path.DirectorySeparatorChar + SceneManager.GetActiveScene().name + "_Farming.ms";
        // FileMode.Create replaces any earlier save, so the file always holds only the latest
        // snapshot.
        FileStream file = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None);

        using (StreamWriter stream = new StreamWriter(file))
        {
            // The data is saved as JSON, turned into bytes with the system default encoding and
            // written as one Base64 line. loadMapChanges reverses these steps with the same
            // encoding.
            stream.WriteLine(System.Convert.ToBase64String(Encoding.Default.GetBytes(JsonUtility.ToJson(saveData))));
        }


        file.Close();
        print("Path : " + path);
    }

    [ContextMenu("LoadData")]
    public void loadMapChanges(string path)
    {
        if (File.Exists(path))
        {
            FileStream file = File.Open(path, FileMode.Open);

            OFDataMap data = new OFDataMap();

            using (StreamReader stream = new StreamReader(file))
            {
                // The whole file is read as one Base64 string. A file not written by
                // saveMapChanges fails to decode here.
                data = JsonUtility.FromJson<OFDataMap>(Encoding.Default.GetString(System.Convert.FromBase64String(stream.ReadToEnd())));
            }

            OFDataTileLayer tileLayer = data.tileLayer;

            foreach (var otiles in tileLayer.tiles)
            {
                Vector3Int position = new Vector3Int(otiles.x, otiles.y, 0);
                int daysSincePlough = (DayCycle.intance.currentDateTime.Date - otiles.plaughDate);
                
                if ( !otiles.hasGrass )
                {
                    // Ploughed cells revert to grass after a while. A cell ploughed on day 10 and
                    // loaded on day 13 gives 3 and is restored. On day 14 it gives 4 and is
                    // skipped unless it holds a crop, so the grass tile stays.
                    if ( daysSincePlough < 4 || otiles.hasCrop )
                    {
                        grassLayer.SetTile(position, null);

                        if (otiles.tilled > 0)
                        {
                            // A saved 1 restores the plain tilled tile and 2 restores the
                            // grown-crop tile. A 0 leaves the tilled layer untouched.
                            tilledLayer.SetTile(position, otiles.tilled == 1 ? tilledTile : grownCropTile);
                        }


                        if (allowedLayer.GetTile(position) != null)
                        {
                            // Water carries over only on the day it was applied, or on any day
                            // while it is raining. It is restored only on cells where farming is
                            // allowed.
                            if (otiles.waterDate == DayCycle.intance.currentDateTime.Date || DayCycle.RainTime )
                            {
                                GameManager.mGridInfo.SetPositionProperty(position, "isWatered", 1);
                                waterLayer.SetTile(position, wateredTile);
                            }
                        }

                        if (otiles.fertilize)
                        {
                            fertilizeLayer.SetTile(position, fertilizerTile);
                        }

                        // The plough date is written back so the next save keeps the original date
                        // instead of today's.
                        GameManager.mGridInfo.SetPositionProperty(position, "plaughDate", otiles.plaughDate);
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Saving on destroy persists the farm whenever the scene unloads, with no explicit save
        // call.
        saveMapChanges();
    }


    public void applyPlough(Vector3Int position)
    {

        // Tools act only on cells painted in the allowed layer. Other cells return without any
        // change or energy cost.
        if (allowedLayer == null || allowedLayer.GetTile(position) == null)
        {
            return;
        }

        // Ploughing toggles the cell: an existing tilled tile is removed at no cost. An empty cell
        // is tilled for 1 energy, and a grass-covered cell is left alone.
        if (tilledLayer && tilledLayer.GetTile(position) != null)
        {
             tilledLayer.SetTile(position, null);
        }
        else if (grassLayer && grassLayer.GetTile(position) == null)
        {
            Player.intance.DecreseEnergy(1);
            tilledLayer.SetTile(position, tilledTile);
            GameManager.mGridInfo.SetPositionProperty(position, "plaughDate", DayCycle.intance.currentDateTime.Date);

            // Rain waters a newly ploughed cell at once.
            if(waterLayer && DayCycle.RainTime)
            {
               waterLayer.SetTile(position, wateredTile);
            }
        }
    }


    public void applysprinkler(Vector3Int position)
    {


       
     // Unlike applyWater, this checks no allowed layer, but it waters only tilled cells without
     // grass.
     if (grassLayer && grassLayer.GetTile(position) == null)
     {
             if( tilledLayer && tilledLayer.GetTile(position) != null)
             {
               if ( waterLayer)
               {

                  waterLayer.SetTile(position, wateredTile);
               }
             }
      }

    }

    public bool applyVacuum(Vector3Int position)
    {


        if (allowedLayer == null || allowedLayer.GetTile(position) == null)
        {
            return false;
        }

        // Winter grass cannot be cleared, so after Start has flood-filled winter tiles this
        // returns false for those cells.
        if (grassLayer.GetTile(position) != null && (grassLayer.GetTile(position).name) != winterTile.name)
        {

            if (grassLayer)
            {
                grassLayer.SetTile(position, null);
                GameObject.Find("GAIN-TRADER").GetComponent<ParticleSystem>().Play();
                // Clearing grass raises the fifth entry of PlayerReputationRacee by one.
                PlayerDataManager.intance.playerData.PlayerReputationRacee[4]++;
            }

            if (tilledLayer)
            {
                // The energy cost and particle effect apply whenever a tilled layer is assigned,
                // even if the cell had no tilled tile.
                Player.intance.DecreseEnergy(1);
                GameObject.Find("GAIN-WEEDLE").GetComponent<ParticleSystem>().Play();
                tilledLayer.SetTile(position, null);
            }

            if (waterLayer)
            {
                waterLayer.SetTile(position, null);
            }

            if (fertilizeLayer)
            {
                fertilizeLayer.SetTile(position, null);
            }

            // Resetting the plough date to today means the cleared cell counts as freshly ploughed
            // for the next load's four-day rule.
            GameManager.mGridInfo.SetPositionProperty(position, "plaughDate", DayCycle.intance.currentDateTime.Date);

            return true;
        }
        return false;
    }

    public void applyWater(Vector3Int position)
    {

        // Any allowed cell can be watered, whether or not it is tilled.
        if (allowedLayer == null || allowedLayer.GetTile(position) == null)
        {
            return;
        }

        if (waterLayer)
        {
            waterLayer.SetTile(position, wateredTile);
        }
    }


    public void applyWaters(Vector3Int position)
    {

        Vector3Int rightpos = new Vector3Int(position.x + 1, position.y, position.z);
        Vector3Int leftpos = new Vector3Int(position.x - 1, position.y, position.z);
        Vector3Int toppos = new Vector3Int(position.x, position.y + 1, position.z);
        Vector3Int bottompos = new Vector3Int(position.x, position.y - 1, position.z);
        Vector3Int topleftpos = new Vector3Int(position.x - 1, position.y + 1, position.z);
        Vector3Int toprightpos = new Vector3Int(position.x + 1, position.y + 1, position.z);
        Vector3Int bottomrightpos = new Vector3Int(position.x + 1, position.y - 1, position.z);
        Vector3Int bottomleftpos = new Vector3Int(position.x - 1, position.y - 1, position.z);

        // The 3x3 watering area is all or nothing. If any of the nine cells lies outside the
        // allowed layer, none are watered.
        if (allowedLayer == null || allowedLayer.GetTile(position) == null || allowedLayer.GetTile(rightpos) == null || allowedLayer.GetTile(leftpos) == null || allowedLayer.GetTile(toppos) == null || allowedLayer.GetTile(bottomleftpos) == null || allowedLayer.GetTile(bottompos) == null || allowedLayer.GetTile(topleftpos) == null || allowedLayer.GetTile(toprightpos) == null || allowedLayer.GetTile(bottomrightpos) == null)
        {
            return;
        }

        // Each of the nine cells is then watered on its own, and only if it has no grass and has a
        // tilled tile.
        if (grassLayer && grassLayer.GetTile(position) == null && tilledLayer && tilledLayer.GetTile(position) != null && waterLayer)
        {
            waterLayer.SetTile(position, wateredTile);
        }

        if (grassLayer && grassLayer.GetTile(rightpos) == null && tilledLayer && tilledLayer.GetTile(rightpos) != null && waterLayer)
        {
            waterLayer.SetTile(rightpos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(leftpos) == null && tilledLayer && tilledLayer.GetTile(leftpos) != null && waterLayer)
        {
            waterLayer.SetTile(leftpos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(toppos) == null && tilledLayer && tilledLayer.GetTile(toppos) != null && waterLayer)
        {
            waterLayer.SetTile(toppos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(bottompos) == null && tilledLayer && tilledLayer.GetTile(bottompos) != null && waterLayer)
        {
            waterLayer.SetTile(bottompos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(topleftpos) == null && tilledLayer && tilledLayer.GetTile(topleftpos) != null && waterLayer)
        {
            waterLayer.SetTile(topleftpos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(toprightpos) == null && tilledLayer && tilledLayer.GetTile(toprightpos) != null && waterLayer)
        {
            waterLayer.SetTile(toprightpos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(bottomrightpos) == null && tilledLayer && tilledLayer.GetTile(bottomrightpos) != null && waterLayer)
        {
            waterLayer.SetTile(bottomrightpos, wateredTile);
        }
        if (grassLayer && grassLayer.GetTile(bottomleftpos) == null && tilledLayer && tilledLayer.GetTile(bottomleftpos) != null && waterLayer)
        {
            waterLayer.SetTile(bottomleftpos, wateredTile);


        }
    }
    

    public bool Sprinklerchecker(Vector3Int position)
    {
        // Returns true when the cell is covered by grass or tilled soil.
        if(grassLayer.GetTile(position) != null || tilledLayer.GetTile(position) != null || tilledLayer.GetTile(position) != null)
        {
            return true;
        }
        return false;
    }


    public bool applyFetilizer(Vector3Int position)
    {
        
        if (allowedLayer == null || allowedLayer.GetTile(position) == null)
        {
            return false;
        }

        // Fertilizer needs a tilled tile on an allowed cell. Success plays the effect and raises
        // the first entry of PlayerReputationRacee by one.
        if (tilledLayer.GetTile(position) != null && fertilizeLayer)
        {
            GameObject.Find("GAIN-WEEDLE").GetComponent<ParticleSystem>().Play();
            PlayerDataManager.intance.playerData.PlayerReputationRacee[0]++;
            fertilizeLayer.SetTile(position, fertilizerTile);
            return true;
        }
        return false;
    }

    public bool applyFetilizernull(Vector3Int position)
    {

        if (allowedLayer == null || allowedLayer.GetTile(position) == null)
        {
            return false;
        }

        // Removes fertilizer under the same allowed and tilled conditions that applyFetilizer uses
        // to add it.
        if (tilledLayer.GetTile(position) != null && fertilizeLayer)
        {
            fertilizeLayer.SetTile(position, null);
            return true;
        }
        return false;
    }

    public bool isPositionPlaugh(Vector3Int position)
    {

        // Compares tiles by name, so a cell holding grownCropTile reports false even though it is
        // tilled.
        return tilledLayer && tilledLayer.GetTile(position) != null && tilledLayer.GetTile(position).name.Equals(tilledTile.name);
    }

    public void addGrownCropTile(Vector3Int position)
    {
        if (tilledLayer)
        {
            // Replaces the tilled tile, so saveMapChanges records this cell as tilled value 2.
            tilledLayer.SetTile(position, grownCropTile);
        }
    }

    public void addRemovePathTile(Vector3Int position, bool remove = false)
    {
        if (pathLayer)
        {
            if (remove)
            {
                pathLayer.SetTile(position, null);
            }
            else
            {
                // With remove left false, the path tile is placed. Passing true clears the cell.
                pathLayer.SetTile(position, pathTile);
            }
        }
    }

    public void addRemoveFenceTile(Vector3Int position, bool remove = false)
    {
        if (fenceLayer)
        {
            if (remove)
            {
                fenceLayer.SetTile(position, null);
            }
            else
            {
                // With remove left false, the fence tile is placed. Passing true clears the cell.
                fenceLayer.SetTile(position, fenceTile);
            }
        }
    }
}
/// <summary>
/// The next three classes are the save file's JSON shape. JsonUtility needs [Serializable] and
/// public fields to include them.
/// </summary>
[Serializable]
class OFDataMap
{
    public OFDataTileLayer tileLayer;
}

[Serializable]
class OFDataTileLayer
{
    public OFDataTile[] tiles;
}

[Serializable]
class OFDataTile
{
    public int x;
    public int y;
    public int waterDate;
    public int plaughDate;
    public bool hasGrass;
    public bool fertilize;
    public bool hasCrop;
    /// <summary>
    /// Holds 0 for no tilled tile, 1 for tilledTile and 2 for any other tilled-layer tile.
    /// </summary>
    public int tilled;
}
