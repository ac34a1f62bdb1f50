/*
 * Keeps a farm scene's tile layers (grass, tilled soil, water, fertilizer, allowed area, paths,
 * fences) in step with player actions and carries the state of bare cells between visits. Awake
 * binds the tilemaps by GameObject name. Update waits for DayCycle to finish loading and then
 * calls loadMapChanges, which picks the seasonal grass layer and replays saved cells onto it;
 * OnDestroy calls saveMapChanges to write them back. The apply* and add* methods are the per-cell
 * edits other code calls, and several of them also write "plaughDate" into GameManager.mGridInfo,
 * which the save reads back together with "isWatered" and "hasObject". grassLayer is shared state:
 * loading can swap it for a season's tilemap, and every later edit and save uses whichever tilemap
 * it then holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;


public class FarmingGrid : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened FarmingGrid is the one other code reaches
    /// through it.
    /// </summary>
    public static FarmingGrid instance;
    /// <summary>
    /// Load path built in Start and Update from the persistent data folder, the "newgame"
    /// PlayerPrefs string and the active scene name; saveMapChanges writes to GameManager.savePath
    /// and does not read this field.
    /// </summary>
    public string path;
    /// <summary>
    /// Starts as the scene's "GrassLayer" tilemap; loadMapChanges may replace it with the current
    /// season's tilemap, and the grass checks in the other methods then use that one.
    /// </summary>
    public Tilemap grassLayer;
    public Tilemap altGrassLayer;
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

    /// <summary>
    /// Indexed by the seasonIndex passed to addGrassTile.
    /// </summary>
    public RuleTile[] newGrass;
    public TileBase pathTile;
    public TileBase fenceTile;

    /// <summary>
    /// Loaded instead when no file exists at path; if it is missing too, loadMapChanges only
    /// performs the season switch.
    /// </summary>
    public string defultMapDataPath;

    /// <summary>
    /// Becomes true at the end of the first loadMapChanges call made after DayCycle has loaded,
    /// whether or not a file was found, which stops Update from calling it again.
    /// </summary>
    public bool hasLoaded = false;

    /// <summary>
    /// Each lookup overwrites the Inspector value only when a GameObject with that exact name
    /// exists, so unmatched layers keep whatever was assigned by hand; altGrassLayer is never
    /// looked up here.
    /// </summary>
    void Awake()
    {
        instance = this;
        grid = GetComponent<Grid>();

        if (GameObject.Find("GrassLayer"))
        {
            grassLayer = GameObject.Find("GrassLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("TilledLayer"))
        {
            tilledLayer = GameObject.Find("TilledLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("WaterLayer"))
        {
            waterLayer = GameObject.Find("WaterLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("FertilizerLayer"))
        {
            fertilizeLayer = GameObject.Find("FertilizerLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("FarmingAllowedLayer"))
        {
            allowedLayer = GameObject.Find("FarmingAllowedLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("PathLayer"))
        {
            pathLayer = GameObject.Find("PathLayer").GetComponent<Tilemap>();
        }

        if (GameObject.Find("fenceLayer"))
        {
            fenceLayer = GameObject.Find("fenceLayer").GetComponent<Tilemap>();
        }


    }

    /// <summary>
    /// If DayCycle exists but has not finished loading, loadMapChanges returns without doing
    /// anything and Update repeats the attempt later.
    /// </summary>
    void Start()
    {
        this.path = Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("newgame") + Path.DirectorySeparatorChar
                    + SceneManager.GetActiveScene().name + "_Farming.ms";
        if (DayCycle.intance)
        {
            if (File.Exists(this.path))
            {
                this.loadMapChanges(this.path);
            }
            else if (!this.path.Equals(string.Empty))
            {
                this.loadMapChanges(this.defultMapDataPath);
            }
        }


    }

    public void Update()
    {

        // Runs each frame until hasLoaded is set; because loadMapChanges sets it whenever DayCycle
        // has loaded, this block in practice runs once.
        if (!hasLoaded && DayCycle.intance && DayCycle.intance.hasLoaded)
        {
            if (!Player.intance)
            {
                // With no Player present, the allowed-area overlay's GameObject is deactivated.
                this.allowedLayer.gameObject.SetActive(false);
            }

            this.path = Application.persistentDataPath + Path.DirectorySeparatorChar + PlayerPrefs.GetString("newgame") + Path.DirectorySeparatorChar
                    + SceneManager.GetActiveScene().name + "_Farming.ms";
            if (File.Exists(this.path))
            {
                this.loadMapChanges(this.path);
            }
            else if (!this.path.Equals(string.Empty))
            {
                this.loadMapChanges(this.defultMapDataPath);
            }
        }
    }

    [ContextMenu("SaveData")]
    public void saveMapChanges()
    {
        // Only cells inside grassLayer's bounds that have no grass tile are recorded; grassy
        // cells, path tiles and fence tiles are not written at all.
        FDataMap data = new FDataMap();
        data.tileLayer = new FDataTileLayer();
        List<FDataTile> tiles = new List<FDataTile>();
        if (grassLayer)
        {
            foreach (var pos in grassLayer.cellBounds.allPositionsWithin)
            {
                var grass = grassLayer.GetTile(pos);
                if (grass == null)
                {
                    FDataTile tile = new FDataTile();
                    tile.x = pos.x;
                    tile.y = pos.y;
                    tile.hasGrass = false;
                    // -1 stands for not watered; a date replaces it only when the grid property
                    // says the cell is watered at save time.
                    tile.waterDate = -1;

                    // tilled stays unassigned when no tilled tile exists; loadMapChanges treats
                    // only values above 0 as tilled.
                    if (tilledLayer.GetTile(pos) != null)
                    {

                        // 1 means the plain tilledTile, compared by name; 2 means any other tile
                        // on tilledLayer, such as grownCropTile.
                        tile.tilled = tilledLayer.GetTile(pos).name.Equals(this.tilledTile.name) ? 1 : 2;

                    }

                    // Watered state comes from mGridInfo, not from waterLayer, so a water tile
                    // placed without that property (as applyWater and applyPlough do) is not saved
                    // as watered.
                    if (GameManager.mGridInfo.GetPositionProperty(pos, "isWatered", 0) == 1)
                    {
                        tile.waterDate = DayCycle.intance.currentDateTime.Date;
                    }

                    if (fertilizeLayer.GetTile(pos) != null)
                    {
                        tile.fertilize = true;
                    }

                    // plaughDate and hasCrop feed the four-day rule in loadMapChanges.
                    tile.plaughDate = GameManager.mGridInfo.GetPositionProperty(pos, "plaughDate", 0);
                    tile.hasCrop = GameManager.mGridInfo.GetPositionProperty(pos, "hasObject", 0) == 1;

                    tiles.Add(tile);

                }
            }
        }

        data.tileLayer.tiles = tiles.ToArray();

        string filePath = null;

        // The save goes to GameManager.savePath joined with the scene name, not to the path field
        // used for loading.
        filePath = GameManager.savePath + "//" + SceneManager.GetActiveScene().name + "_Farming.ms";


        FileStream file = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        using (StreamWriter sw = new StreamWriter(file))
        {
            // The whole map is one line: JsonUtility JSON, encoded to bytes with Encoding.Default,
            // then Base64.
            sw.WriteLine(System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(JsonUtility.ToJson(data))));

        }
        file.Close();

    }


    [ContextMenu("LoadData")]
    public void loadMapChanges(string path)
    {
        Debug.Log(path);
        Debug.Log(File.Exists(path));
        if (DayCycle.intance && DayCycle.intance.hasLoaded)
        {
            if (File.Exists(path))
            {
                var file = File.Open(path, FileMode.Open);
                FDataMap data = new FDataMap();

                GameObject grassTileLayerSpring = GameObject.Find("SpringGrassLayer");
                GameObject grassTileLayerWinter = GameObject.Find("WinterGrassLayer");
                // The summer layer is the scene's plain "GrassLayer", the same object Awake binds
                // to grassLayer.
                GameObject grassTileLayerSummer = GameObject.Find("GrassLayer");
                GameObject grassTileLayerFall = GameObject.Find("FallGrassLayer");
                GameObject grassTileLayerSpace = GameObject.Find("SpaceGrassLayer");


                // Each branch dereferences all five layers, so the block runs only when every one
                // of them is found; otherwise grassLayer stays the one Awake found.
                if ((grassTileLayerSpring && grassTileLayerWinter && grassTileLayerSummer && grassTileLayerSpace && grassTileLayerFall))
                {
                    // One renderer is left on and grassLayer is pointed at that season's Tilemap,
                    // so saved cells are cleared on the visible layer; a season name matching none
                    // of the five leaves renderers and grassLayer unchanged.
                    if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerWinter.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Spring")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerSpring.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Summer")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerSummer.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Fall")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerFall.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Odd")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = true;

                        grassLayer = grassTileLayerSpace.GetComponent<Tilemap>();
                    }

                }

                // Disposing the reader also closes the file opened above.
                using (StreamReader sr = new StreamReader(file))
                {
                    // Reverses the save encoding: Base64 to bytes, Encoding.Default to text, then
                    // JSON.
                    data = JsonUtility.FromJson<FDataMap>(Encoding.Default.GetString(System.Convert.FromBase64String(sr.ReadToEnd())));

                }


                FDataTileLayer tileLayer = data.tileLayer;
                foreach (FDataTile tile in tileLayer.tiles)
                {
                    Vector3Int pos = new Vector3Int(tile.x, tile.y, 0);
                    // Example: a cell ploughed on date 10 and loaded on date 13 gives 3 and is
                    // restored; loaded on date 14 it gives 4, so unless it has a crop it is
                    // skipped and keeps whatever grass the scene has there.
                    var daysSincePlough = DayCycle.intance != null ? DayCycle.intance.currentDateTime.Date - tile.plaughDate : 0;

                    // saveMapChanges writes hasGrass as false in every record, so this holds for
                    // every saved cell.
                    if (!tile.hasGrass)
                    {
                        if (daysSincePlough < 4 || tile.hasCrop)
                        {

                            if (grassLayer)
                            {
                                grassLayer.SetTile(pos, null);
                            }

                            if (tile.tilled > 0)
                            {
                                // Code 1 restores tilledTile and code 2 restores grownCropTile,
                                // matching what saveMapChanges writes.
                                tilledLayer.SetTile(pos, tile.tilled == 1 ? this.tilledTile : this.grownCropTile);
                            }
                            // Water is restored only inside the allowed area.
                            if (DayCycle.intance && this.allowedLayer.GetTile(pos) != null)
                            {
                                // A watered cell survives a reload only on the date it was saved,
                                // or on any date while DayCycle.RainTime is true; saved watered on
                                // date 12 and loaded on date 13 without rain, it gets no water
                                // tile.
                                if (tile.waterDate == DayCycle.intance.currentDateTime.Date || (DayCycle.intance && DayCycle.RainTime))
                                {
                                    GameManager.mGridInfo.SetPositionProperty(pos, "isWatered", 1);

                                    waterLayer.SetTile(pos, wateredTile);
                                }
                            }

                            if (tile.fertilize)
                            {
                                fertilizeLayer.SetTile(pos, fertilizerTile);
                            }

                            // Writing the stored date back keeps the four-day count running from
                            // the original plough instead of restarting at each load.
                            GameManager.mGridInfo.SetPositionProperty(pos, "plaughDate", tile.plaughDate);
                        }
                    }

                }





            }
            else
            {
                // No file at this path: only the season switch runs, with the same layer mapping
                // as in the branch above.
                GameObject grassTileLayerSpring = GameObject.Find("SpringGrassLayer");
                GameObject grassTileLayerWinter = GameObject.Find("WinterGrassLayer");
                GameObject grassTileLayerSummer = GameObject.Find("GrassLayer");
                GameObject grassTileLayerFall = GameObject.Find("FallGrassLayer");
                GameObject grassTileLayerSpace = GameObject.Find("SpaceGrassLayer");


                if ((grassTileLayerSpring && grassTileLayerWinter && grassTileLayerSummer && grassTileLayerSpace && grassTileLayerFall))
                {

                    if (DayCycle.intance && (DayCycle.intance.hasLoaded) && DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerWinter.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && (DayCycle.intance.hasLoaded) && DayCycle.intance.currentDateTime.seasonName.ToString() == "Spring")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerSpring.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && (DayCycle.intance.hasLoaded) && DayCycle.intance.currentDateTime.seasonName.ToString() == "Summer")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerSummer.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && (DayCycle.intance.hasLoaded) && DayCycle.intance.currentDateTime.seasonName.ToString() == "Fall")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = true;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = false;

                        grassLayer = grassTileLayerFall.GetComponent<Tilemap>();
                    }
                    else if (DayCycle.intance && (DayCycle.intance.hasLoaded) && DayCycle.intance.currentDateTime.seasonName.ToString() == "Odd")
                    {

                        grassTileLayerSpring.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerWinter.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSummer.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerFall.GetComponent<TilemapRenderer>().enabled = false;
                        grassTileLayerSpace.GetComponent<TilemapRenderer>().enabled = true;

                        grassLayer = grassTileLayerSpace.GetComponent<Tilemap>();
                    }

                }
            }

            // Set whenever DayCycle has loaded, even when no file existed, which ends Update's
            // retries.
            this.hasLoaded = true;
        }
    }

    /// <summary>
    /// Saving here writes the grid when this component is destroyed, including when its scene
    /// unloads.
    /// </summary>
    void OnDestroy()
    {
        this.saveMapChanges();
    }



    /// <summary>
    /// Toggles tillage inside the allowed area: a tilled cell is untilled, and a bare cell is
    /// tilled at a cost of 1 energy with today's date stored as plaughDate; a cell still under
    /// grass is left alone. Untilling leaves water, fertilizer and the plaughDate property in
    /// place.
    /// </summary>
    public void applyPlough(Vector3Int position)
    {
        Debug.Log(allowedLayer.GetTile(position) == null);
        if (!allowedLayer || allowedLayer.GetTile(position) == null)
        {

            return;
        }
        if (tilledLayer && tilledLayer.GetTile(position))
        {
            tilledLayer.SetTile(position, null);
        }
        else if (grassLayer && !grassLayer.GetTile(position))
        {

            Player.intance.DecreseEnergy(1);

            tilledLayer.SetTile(position, this.tilledTile);

            GameManager.mGridInfo.SetPositionProperty(position, "plaughDate", DayCycle.intance.currentDateTime.Date);

            // In rain a freshly tilled cell gets the water tile at once; only the tile is set, not
            // the "isWatered" property.
            if (waterLayer && DayCycle.RainTime)
            {
                waterLayer.SetTile(position, wateredTile);
            }

        }
    }

    /// <summary>
    /// Waters one cell when it is bare and tilled; unlike applyWater and applyWaters it does not
    /// consult allowedLayer.
    /// </summary>
    public void applysprinkler(Vector3Int position)
    {
        if (grassLayer && !grassLayer.GetTile(position) && tilledLayer && tilledLayer.GetTile(position) && waterLayer)
        {
            this.waterLayer.SetTile(position, this.wateredTile);
        }
    }


    /// <summary>
    /// Clears grass from an allowed cell, then wipes its tilled, water and fertilizer tiles, and
    /// returns true only when grass was present. Stamping today as plaughDate means the cleared
    /// cell is saved; on a reload within three days it comes back bare, and from the fourth day on,
    /// with no crop, the scene's grass shows again.
    /// </summary>
    public bool applyVacuum(Vector3Int position)
    {

        Debug.Log(grassLayer.GetTile(position) ? grassLayer.GetTile(position).name : "null");
        if (!allowedLayer || allowedLayer.GetTile(position) == null)
        {

            return false;
        }
        if (grassLayer.GetTile(position))
        {
            if (grassLayer)
            {
                grassLayer.SetTile(position, null);
                GameObject.Find("ClickSound").GetComponent<ClickSound>().PickUpItem();
                GameObject.Find("GAIN-TRADER").GetComponent<ParticleSystem>().Play();
                // Each removal adds 1 to index 0 of PlayerReputationRacee.
                PlayerDataManager.intance.playerData.PlayerReputationRacee[0]++;
            }
            // Energy drops by 1 whenever tilledLayer is assigned, whether or not the cell was
            // actually tilled.
            if (tilledLayer)
            {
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

            GameManager.mGridInfo.SetPositionProperty(position, "plaughDate", DayCycle.intance.currentDateTime.Date);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the water tile on any allowed cell, tilled or not, without setting the "isWatered" grid
    /// property.
    /// </summary>
    public void applyWater(Vector3Int position)
    {
        if (!allowedLayer || allowedLayer.GetTile(position) == null)
        {
            return;
        }

        if (waterLayer)
        {
            waterLayer.SetTile(position, wateredTile);
        }
    }

    /// <summary>
    /// Waters a 3×3 block: for (5,5) it covers x 4 to 6 and y 4 to 6. If any of those nine cells
    /// lacks an allowedLayer tile, nothing is watered; otherwise each bare, tilled cell among them
    /// gets the water tile.
    /// </summary>
    public void applyWaters(Vector3Int position)
    {
        Vector3Int right = new Vector3Int(position.x + 1, position.y, position.z);
        Vector3Int left = new Vector3Int(position.x - 1, position.y, position.z);
        Vector3Int top = new Vector3Int(position.x, position.y + 1, position.z);
        Vector3Int down = new Vector3Int(position.x, position.y - 1, position.z);
        Vector3Int topleft = new Vector3Int(position.x - 1, position.y + 1, position.z);
        Vector3Int topright = new Vector3Int(position.x + 1, position.y + 1, position.z);
        Vector3Int downright = new Vector3Int(position.x + 1, position.y - 1, position.z);
        Vector3Int downleft = new Vector3Int(position.x - 1, position.y - 1, position.z);

        if (!allowedLayer || allowedLayer.GetTile(position) == null ||
            allowedLayer.GetTile(right) == null || allowedLayer.GetTile(left) == null ||
            allowedLayer.GetTile(top) == null || allowedLayer.GetTile(downleft) == null ||
            allowedLayer.GetTile(down) == null || allowedLayer.GetTile(topleft) == null ||
            allowedLayer.GetTile(topright) == null || allowedLayer.GetTile(downright) == null)
        {
            return;
        }

        if (grassLayer && !grassLayer.GetTile(position) && tilledLayer && tilledLayer.GetTile(position) && waterLayer)
        {
            waterLayer.SetTile(position, wateredTile);
        }


        if (grassLayer && !grassLayer.GetTile(right) && tilledLayer && tilledLayer.GetTile(right) && waterLayer)
        {
            waterLayer.SetTile(right, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(left) && tilledLayer && tilledLayer.GetTile(left) && waterLayer)
        {
            waterLayer.SetTile(left, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(top) && tilledLayer && tilledLayer.GetTile(top) && waterLayer)
        {
            waterLayer.SetTile(top, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(down) && tilledLayer && tilledLayer.GetTile(down) && waterLayer)
        {
            waterLayer.SetTile(down, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(topleft) && tilledLayer && tilledLayer.GetTile(topleft) && waterLayer)
        {
            waterLayer.SetTile(topleft, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(topright) && tilledLayer && tilledLayer.GetTile(topright) && waterLayer)
        {
            waterLayer.SetTile(topright, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(downright) && tilledLayer && tilledLayer.GetTile(downright) && waterLayer)
        {
            waterLayer.SetTile(downright, wateredTile);
        }
        if (grassLayer && !grassLayer.GetTile(downleft) && tilledLayer && tilledLayer.GetTile(downleft) && waterLayer)
        {
            waterLayer.SetTile(downleft, wateredTile);
        }
    }
    /// <summary>
    /// True when the cell holds either a grass tile or a tilled tile; it checks neither
    /// allowedLayer nor whether those layers are assigned.
    /// </summary>
    public bool Sprinklerchecker(Vector3Int position)
    {

        if (grassLayer.GetTile(position) != null || tilledLayer.GetTile(position) != null || tilledLayer.GetTile(position) != null)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Places fertilizer only on a tilled cell inside the allowed area, plays the particle effect
    /// and adds 1 to reputation index 0; returns whether it was placed.
    /// </summary>
    public bool applyFetilizer(Vector3Int position)
    {
        if (!allowedLayer || allowedLayer.GetTile(position) == null)
        {

            return false;
        }
        if (tilledLayer.GetTile(position) && fertilizeLayer)
        {
            GameObject.Find("GAIN-WEEDLE").GetComponent<ParticleSystem>().Play();
            PlayerDataManager.intance.playerData.PlayerReputationRacee[0]++;
            fertilizeLayer.SetTile(position, this.fertilizerTile);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears fertilizer under the same allowed and tilled conditions, with no effect or reputation
    /// change; returns true even when no fertilizer was there.
    /// </summary>
    public bool applyFetilizernull(Vector3Int position)
    {
        if (!allowedLayer || allowedLayer.GetTile(position) == null)
        {

            return false;
        }
        if (tilledLayer.GetTile(position) && fertilizeLayer)
        {
            fertilizeLayer.SetTile(position, null);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Compares by tile name, so a cell holding grownCropTile reports false, the same test
    /// saveMapChanges uses for code 1.
    /// </summary>
    public bool isPositionPlaugh(Vector3Int position)
    {
        return tilledLayer && tilledLayer.GetTile(position) != null && tilledLayer.GetTile(position).name.Equals(this.tilledTile.name);
    }

    /// <summary>
    /// Replaces the cell's tile with grownCropTile, which the save records as tilled code 2 and the
    /// load restores.
    /// </summary>
    public void addGrownCropTile(Vector3Int position)
    {
        if (tilledLayer)
        {
            tilledLayer.SetTile(position, this.grownCropTile);
        }
    }

    /// <summary>
    /// seasonIndex must lie within newGrass, otherwise the array access throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void addGrassTile(Vector3Int position, int seasonIndex)
    {
        if (grassLayer)
        {
            grassLayer.SetTile(position, newGrass[seasonIndex]);
        }
    }

    /// <summary>
    /// Places or clears a path tile; saveMapChanges does not record path tiles.
    /// </summary>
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
                pathLayer.SetTile(position, this.pathTile);
            }
        }
    }

    /// <summary>
    /// Works like addRemovePathTile for fenceLayer, which Awake binds from a GameObject named
    /// "fenceLayer"; fence tiles are not saved either.
    /// </summary>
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
                fenceLayer.SetTile(position, this.fenceTile);
            }
        }
    }

}
