/*
 * Keeps one GameManager alive across scene loads and holds static state that other scripts share.
 * That state is the X_UniTMX map and layer, plus the Unity Tilemap, Grid and GridInformation that
 * GridDataManager.Awake publishes, so the M-suffixed helpers need that Awake to have run first.
 * The static helpers turn positions into tile indices or tiles and spawn Resources prefabs onto
 * tiles. Scene changes go through loadSceneByName, which pauses, saves every system, runs the
 * caller's callback, loads the scene through the PixelCrushers SaveSystem and fades the cover out.
 * Update polls the active scene name each frame to tear the singletons down at MenuScreen and to
 * show or hide the black cover around LoadingScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PixelCrushers;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using X_UniTMX;
using Random = UnityEngine.Random;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Claimed by the first GameManager to Awake; any later one destroys its own GameObject.
    /// </summary>
    public static GameManager intance = null;
    /// <summary>
    /// Compared with the GameVersion pref in Awake; any difference wipes all PlayerPrefs and the
    /// files in the current save folder.
    /// </summary>
    public static int currentGameVersion = 0;

    public static int currentDoorIndex = 0;
    public string spawnObject;
    /// <summary>
    /// Set true for the length of a scene load or black fade, then restored to its earlier value,
    /// so a load started while paused ends paused.
    /// </summary>
    public static bool isGamePause = false;
    public static Map currentMap;
    public string steamname;
    [HideInInspector]     public CSteamID steamID;
    public static TileLayer mainLayer;
    public static Tilemap mainTileMap;
    public static Grid mGrid;
    public static GridInformation mGridInfo;
    /// <summary>
    /// Built from persistentDataPath, a slash, then the newgame pref; set in Awake and used as the
    /// folder for each scene's _Change.ms file.
    /// </summary>
    public static string savePath;
    public static bool isMenuOpen = false;
    public static CultureInfo frenchCulture;

    /// <summary>
    /// The camera is fetched lazily and fetched again once the cached one is destroyed, since a
    /// destroyed Unity object compares equal to null.
    /// </summary>
    public static Vector3 mainCameraMousePosition
    {
        get
        {
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
            }
            return mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    /// <summary>
    /// Gives Vector3.zero while no UICamera is current, so callers cannot tell that case from a
    /// pointer at the world origin.
    /// </summary>
    public static Vector3 uiCameraMousePosition
    {
        get
        {
            if (uiCamera == null)
            {
                uiCamera = UICamera.currentCamera;
            }
            if (uiCamera != null)
            {
                return uiCamera.ScreenToWorldPoint(Input.mousePosition);
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    private static Camera mainCamera;
    private static Camera uiCamera;
    public static bool willSpawn = false;
    public AudioSource myAudio;
    public Slider soundSlider;
    public Slider ambienceSlider, musicSlider;
    public static float AspectRatio;
    public Texture2D[] mousePointerTexture;
    [SerializeField]
    public FadeSprite m_blackScreenCover;
    [SerializeField]
    public Slider Loader;
    public TextMeshProUGUI logoLabel;
    public FishingTool fishingTool;
    public Canvas panel;
    public bool showingScreen = false;
    /// <summary>
    /// Update only ever sets this to true, on any frame where 02FarmingArea is the active scene.
    /// </summary>
    public bool noWakeUp = false;
    public GameObject dialogueCanvas;

    /// <summary>
    /// LocalToCell reads the position as tilemap-local, not world, and the cell's z is dropped.
    /// </summary>
    public static Vector2 getTileIndexM(Vector2 WorldPosition)
    {
        Vector3Int index = mainTileMap.LocalToCell(WorldPosition);
        return new Vector2(index.x, index.y);
    }

    /// <summary>
    /// Snaps the point to its map tile, turns that tile's world position into layer-local
    /// coordinates and negates y so rows below the layer origin count up from 0.
    /// </summary>
    public static Vector2 getTileIndex(Vector2 WorldPosition)
    {
        Vector2 index = mainLayer.LayerGameObject.transform.InverseTransformPoint(currentMap.TiledPositionToWorldPoint(currentMap.WorldPointToTileIndex(WorldPosition)));
        index.y = -index.y;

        // Clamping keeps the index on the layer, so an off-map point gives the nearest edge tile:
        // with Width 20, an x of -3 becomes 0 and an x of 25 becomes 19.
        index = new Vector2(Mathf.Clamp(index.x, 0, mainLayer.Tiles.Width - 1), Mathf.Clamp(index.y, 0, mainLayer.Tiles.Height - 1));

        return index;
    }

    /// <summary>
    /// Both coordinates are truncated toward zero, so -0.5 reads cell 0; the explicit cast throws
    /// if the cell holds a TileBase that is not a Tile, and an empty cell comes back as null.
    /// </summary>
    public static UnityEngine.Tilemaps.Tile getTileM(Vector2 pos)
    {
        return (UnityEngine.Tilemaps.Tile)mainTileMap.GetTile(new Vector3Int((int)pos.x, (int)pos.y, 0));
    }

    /// <summary>
    /// Uses the same clamped index as getTileIndex, so a point off the map returns an edge tile
    /// rather than null; hasTile tells the two cases apart.
    /// </summary>
    public static X_UniTMX.Tile getTile(Vector2 WorldPosition)
    {
        Vector2 index = mainLayer.LayerGameObject.transform.InverseTransformPoint(currentMap.TiledPositionToWorldPoint(currentMap.WorldPointToTileIndex(WorldPosition)));
        index.y = -index.y;

        index = new Vector2(Mathf.Clamp(index.x, 0, mainLayer.Tiles.Width - 1), Mathf.Clamp(index.y, 0, mainLayer.Tiles.Height - 1));

        return mainLayer.Tiles[index.x, index.y];
    }
    public static bool hasTile(Vector2 WorldPosition)
    {
        Vector2 index = mainLayer.LayerGameObject.transform.InverseTransformPoint(currentMap.TiledPositionToWorldPoint(currentMap.WorldPointToTileIndex(WorldPosition)));
        index.y = -index.y;

        // A point off the map has no tile: clamping would move its index onto the map's edge.
        if (index != new Vector2(Mathf.Clamp(index.x, 0, mainLayer.Tiles.Width - 1), Mathf.Clamp(index.y, 0, mainLayer.Tiles.Height - 1)))
            return false;

        // An empty cell of the layer holds no tile.
        try
        {
            X_UniTMX.Tile tile = mainLayer.Tiles[index.x, index.y];
            return tile != null;
        }
        catch(Exception e)
        {
            return false;
        }
    }

    void Update()
    {
        // Clearing the statics before destroying lets the next GameManager to Awake become the
        // singleton instead of destroying itself.
        if (SceneManager.GetActiveScene().name.Equals("MenuScreen"))
        {
            PlayerDataManager.intance = null;
            intance = null;
            Player.intance = null;
            HUDBagPack.intance = null;
            if (DayCycle.intance) Destroy(DayCycle.intance.gameObject);
            DayCycle.intance = null;
            Destroy(this.gameObject);
        }

        // showingScreen makes each coroutine start only once: the cover goes on when LoadingScreen
        // becomes active and off on the first frame after it is left.
        if (SceneManager.GetActiveScene().name.Equals("LoadingScreen") && !showingScreen)
        {
            StartCoroutine(turnOnBlackScreen());
        }
        else if (!SceneManager.GetActiveScene().name.Equals("LoadingScreen") && showingScreen)
        {
            StartCoroutine(turnOffBlackScreen());
        }

        if (SceneManager.GetActiveScene().name.Equals("02FarmingArea"))
        {
            noWakeUp = true;
        }

        // A zero scale hides the dialogue canvas without deactivating it, and setting the scale
        // each frame keeps it in step with isMenuOpen.
        if (isMenuOpen)
        {
            dialogueCanvas.transform.localScale = Vector3.zero;
        }
        else
        {
            dialogueCanvas.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Takes tile indices, not a world position, and indexes the layer without clamping.
    /// </summary>
    public static GameObject createObjectOnTile(Vector2 tilePosition, string objectType, string objectId)
    {
        X_UniTMX.Tile t = mainLayer.Tiles[tilePosition.x, tilePosition.y];

        return createObjectOnTile(t, objectType, objectId);
    }

    public static GameObject createObjectOnTile(X_UniTMX.Tile t, string objectType, string objectId)
    {
        GameObject gameObject = null;

        // The prefab path is objectType, a backslash, then objectId; nothing is created and null
        // is returned if the prefab is missing or the tile has no GameObject.
        GameObject objectPrefab = Resources.Load<GameObject>(objectType + "\\" + objectId);
        if (objectPrefab != null && t.TileGameObject != null)
        {
            gameObject = Instantiate(objectPrefab);
            gameObject.transform.parent = t.TileGameObject.transform;
            gameObject.transform.localScale = Vector2.one;
            gameObject.transform.localPosition = Vector2.zero;

            // Stores the spawned BasicObject on the tile, or null when the prefab has none.
            t.basicObject = gameObject.GetComponent<BasicObject>();
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // Order is the product of truncated -y and truncated x, e.g. local position (3,
                // -4) gives 4 × 3 = 12.
                gameObject.GetComponent<SpriteRenderer>().sortingOrder = (int)(-t.tileLocalPosition.y) * (int)(t.tileLocalPosition.x);
            }
        }

        return gameObject;
    }

    /// <summary>
    /// Takes a position local to mainTileMap and relies on mainTileMap and mGridInfo from
    /// GridDataManager.Awake; returns null if the prefab is missing.
    /// </summary>
    public static GameObject createObjectOnTileM(Vector2 position, string objectType, string objectId)
    {
        GameObject gameObject = null;

        GameObject objectPrefab = Resources.Load<GameObject>(objectType + "\\" + objectId);
        if (objectPrefab != null)
        {
            gameObject = Instantiate(objectPrefab);
            gameObject.transform.parent = mainTileMap.transform;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = position;
            Vector3Int index = new Vector3Int((int)position.x, (int)position.y,0);
            // Marks the truncated cell with hasObject = 1 in the grid information.
            mGridInfo.SetPositionProperty(index, "hasObject", 1);

            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // Order is the absolute value of truncated y, e.g. a y of -7.6 gives 7.
                gameObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.Abs((int)position.y);
            }
        }

        return gameObject;
    }

    private void Awake()
    {

        // The save folder is worked out before the version check because that check deletes the
        // files in it.
        savePath = Application.persistentDataPath + "/" + PlayerPrefs.GetString("newgame");
        Debug.Log(Application.persistentDataPath);
        if (PlayerPrefs.GetInt("GameVersion", 0) != currentGameVersion)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("GameVersion", currentGameVersion);
            // Directory.GetFiles throws if the folder does not exist; a failure deleting one file
            // is ignored and the loop moves on to the next.
            var files = Directory.GetFiles(savePath);
            foreach (var file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch
                { }
            }

        }
        myAudio = GameObject.Find("AudioManager").GetComponent<AudioSource>();

        // The first instance is kept across loads and resets the door index; a duplicate is
        // destroyed at once.
        if (intance == null)
        {
            intance = this;
            DontDestroyOnLoad(this.gameObject);
            currentDoorIndex = 0;
        }

        else
        {
            DestroyImmediate(this.gameObject);
        }

        isGamePause = false;

        frenchCulture = new CultureInfo("fr-FR");
        if (GameObject.Find("LoadGame"))
        {
            this.transform.parent = GameObject.Find("LoadGame").transform;
        }

        // The dialogue canvas is the first child of QuestTrackerHUD; Update shows or hides it by
        // scale.
        dialogueCanvas = GameObject.Find("QuestTrackerHUD").transform.GetChild(0).gameObject;
    }

    public void loadSceneByName(string name)
    {
        StartCoroutine(LoadSceneAsyncs(name, () =>
        {
        }));
    }

    public void loadSceneByName(string name, UnityEngine.Events.UnityAction runAfterFadeIN)
    {
        StartCoroutine(LoadSceneAsyncs(name, runAfterFadeIN));

    }

    public void loadBlackScene(UnityEngine.Events.UnityAction runAfterFadeIN)
    {

        StartCoroutine(LoadBlack(runAfterFadeIN));

    }


    /// <summary>
    /// Everything is saved before the load is requested, so the outgoing scene's state is written
    /// while its objects still exist.
    /// </summary>
    public IEnumerator LoadSceneAsyncs(string sceneName, UnityEngine.Events.UnityAction runAfterFadeIN)
    {
        bool wasPaused = GameManager.isGamePause;
        GameManager.isGamePause = true;
        saveData();
        FootStepmusic.intance.audio.enabled = false;
        Player.intance.stand();

        if (FarmingGrid.instance)
        {
            FarmingGrid.instance.saveMapChanges();
        }

        if(enemySpawner.instance != null)
        {
            enemySpawner.instance.saveEnemyStates();
        }
        // Runs while the old scene's objects are still there to be reset; the load below happens on a later frame.
        runAfterFadeIN();

        // The target is sceneName@spawnObject, e.g. Town and Door2 give Town@Door2; the part after
        // @ names where the player appears.
        PixelCrushers.SaveSystem.LoadScene(sceneName +"@"+ spawnObject);

        if (m_blackScreenCover)
        {
            yield return StartCoroutine(m_blackScreenCover.FadeOut());
        }
        // WaitForSeconds uses scaled time, so this second does not pass while Time.timeScale is
        // zero.
        yield return new WaitForSeconds(1);
        GameManager.isGamePause = wasPaused;
        Debug.Log("fade out complete");
        yield return null;
    }


    /// <summary>
    /// Unlike LoadSceneAsyncs, the scene stays the same and the callback runs only once the fade-in
    /// has finished.
    /// </summary>
    public IEnumerator LoadBlack( UnityEngine.Events.UnityAction runAfterFadeIN)
    {
        bool wasPaused = GameManager.isGamePause;
        GameManager.isGamePause = true;
        saveData();
        FootStepmusic.intance.audio.enabled = false;

        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        runAfterFadeIN();
        GameManager.isGamePause = wasPaused;
        yield return null;
    }


    /// <summary>
    /// Sets the cover's alpha to 1 at once, with no fade, and shows its first child.
    /// </summary>
    public IEnumerator turnOnBlackScreen()
    {
        Color newColor = m_blackScreenCover.GetComponent<UI2DSprite>().color;
        newColor = new Color(newColor.r, newColor.g, newColor.b, 1);
        m_blackScreenCover.GetComponent<UI2DSprite>().color = newColor;
        showingScreen = true;
        m_blackScreenCover.transform.GetChild(0).gameObject.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// The fade-out is started but not awaited, so the first child is hidden while the cover is
    /// still fading.
    /// </summary>
    public IEnumerator turnOffBlackScreen()
    {
        StartCoroutine(m_blackScreenCover.GetComponent<FadeSprite>().FadeOut());
        showingScreen = false;
        m_blackScreenCover.transform.GetChild(0).gameObject.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Needs PlayerDataManager.intance and HUDBagPack.intance to be set; AutoGrass is saved only
    /// when its scene has one.
    /// </summary>
    public void saveData()
    {
        DayCycle.saveData();
        PlayerDataManager.intance.SavePlayerData();
        HUDBagPack.intance.SaveData();
        if (AutoGrass.intance != null)
            AutoGrass.intance.SaveData();
    }

    /// <summary>
    /// Location and data are saved only outside the five menu, loading and name-entry scenes tested
    /// below.
    /// </summary>
    public void OnApplicationQuit()
    {
        Debug.Log("Quitting Game");
        if (SceneManager.GetActiveScene().name != "MenuScreen")
        {
            if (SceneManager.GetActiveScene().name != "LoadingScreen")
            {
                if (SceneManager.GetActiveScene().name != "ContinueGame")
                {
                    if (SceneManager.GetActiveScene().name != "Username")
                    {
                        if (SceneManager.GetActiveScene().name != "UsernameStory")
                        {
                            PlayerPrefs.SetString("playerLocation", SceneManager.GetActiveScene().name);
                            saveData();
                        }
                    }
                }
            }

        }
    }

    public void OnExit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Saves, goes to the menu, then resets every system to its new-game defaults inside the
    /// after-fade callback. The printer's list and the random items belong to the scene, which
    /// saves them into this profile as it goes; the new profile's scenes start them anew.
    /// </summary>
    public void StartNewGame()
    {
        Debug.Log("StartNewGameGetInt>>>" + PlayerPrefs.GetString("plot"));
        Debug.Log(SceneManager.GetActiveScene().name);

        PlayerPrefs.SetString("playerLocation", SceneManager.GetActiveScene().name);

        saveData();
        // The callback runs inside LoadSceneAsyncs after its save and before the menu scene is
        // requested, so it acts on the current singletons, which Update then clears once
        // MenuScreen is active.
        loadSceneByName("MenuScreen", () =>
        {
            DayCycle.intance.LoadDayCycleData();
            currentDoorIndex = 0;
            Player.intance.PlayerAwake();
            PlayerDataManager.intance.resetPlayerData();
            HUDBagPack.intance.ResetHudBagPack();
            FarmingTool.instance.fillWaterGun();
            HUDBagPack.intance.InitHudDefaultTool();
            MainMenu.intance.isopen = false;
            isMenuOpen = false;
        });
    }

}
