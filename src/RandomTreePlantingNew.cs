/*
 * Plants trees once per scene, game version and object name, then adds more trees on later scene
 * loads once a saved in-game spawn date is reached. Start builds the list of tiled cells. On the
 * first run it clears existing growth, has each RandomTreePlanterNew plant, and shortly afterwards
 * saves a next spawn day and season. On later runs it reads those saved values. A coroutine then
 * waits for DayCycle to load, compares them with the current date, plants more trees without
 * clearing, and saves a new date one or two days ahead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using TMPro;
using UnityEngine.SceneManagement;

public class RandomTreePlantingNew : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start by the Tilemap on this object or a parent.
    /// </summary>
    public Tilemap tileMap;
    public Tilemap mainMapLayer;
    /// <summary>
    /// Every tiled cell counts here, with no hasObject check of the kind the rock planter uses.
    /// </summary>
    private List<Vector3Int> availablePlaces;
    /// <summary>
    /// Static and reset to an empty list by each instance's Start.
    /// </summary>
    public static List<Vector2> usedPlaces;
    public RestrictionArea[] restrictionArea;
    public RandomTreePlanterNew[] treePlanter;
    public static RandomTreePlantingNew instance;

    /// <summary>
    /// spawnDay and spawnSeason hold the date last read from DayCycle. nextSpawnDay and
    /// nextSpawnSeason hold the saved date from which new trees may spawn.
    /// </summary>
    public int spawnSeason;
    public int spawnDay;
    public int nextSpawnSeason;
    public int nextSpawnDay;

    void Awake ()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        tileMap = GetComponentInParent<Tilemap>();
        availablePlaces = new List<Vector3Int>();
        usedPlaces = new List<Vector2>();
        foreach (var v3 in tileMap.cellBounds.allPositionsWithin)
        {
            TileBase tb = tileMap.GetTile(v3);

            if (tb != null)
            {
                availablePlaces.Add(v3);
            }
        }

        // The key has no separator before the object name. Scene Level1, GameVersion 3 and object
        // Trees give RandomTreePlanted_Level1_3Trees. A missing key reads as 0, which means not
        // yet planted.
        if(PlayerPrefs.GetInt("RandomTreePlanted_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion")+this.gameObject.name) == 0)
        {
            PlayerPrefs.SetInt("RandomTreePlanted_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion") + this.gameObject.name,1);
            print("Planting Random Tree . . .");
            plantingTree();
            // initSpawnTime runs 0.1 s later and reads DayCycle.intance directly, so a DayCycle
            // must exist by then.
            Invoke("initSpawnTime", 0.1f);
        }
        else
        {
            // If these keys are missing they read as 0, giving day 0 of season 0.
            nextSpawnDay = PlayerPrefs.GetInt("nextSpawnDay_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion") + this.gameObject.name);
            nextSpawnSeason = PlayerPrefs.GetInt("nextSpawnSeason_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion") + this.gameObject.name);
            StartCoroutine(updateSpawnTime());
        }
    }

    [ContextMenu("plantingTree")]
    void plantingTree() {
        if (availablePlaces.Count > 0)
        {
            // Only the first planting clears existing trees, seeds, rocks, grass and roots.
            ClearAllTree();
            for (int x = 0; x < treePlanter.Length; x++)
            {
                treePlanter[x].PlantRandomTree(tileMap, restrictionArea, availablePlaces);
            }
        }
    }
    /// <summary>
    /// Adds trees on top of what is already there, with no clearing.
    /// </summary>
    void plantNewTrees()
    {
        if (availablePlaces.Count > 0)
        {
            for (int x = 0; x < treePlanter.Length; x++)
            {
                treePlanter[x].PlantMoreRandomTrees(tileMap, restrictionArea, availablePlaces);
            }
        }
    }

    [ContextMenu("ClearAllTree")]
    void ClearAllTree() {
        // Also removes Seed and Rock objects, the same types RandomRockPlanting.ClearAllRock
        // removes, plus Grass and TreeRoot. Only active objects are found.
        Tree[] treeGameObjects = FindObjectsOfType<Tree>();
        for (int i = 0; i < treeGameObjects.Length; i++)
        {
            Destroy(treeGameObjects[i].gameObject);
        }

        Seed[] seedGameObjects = FindObjectsOfType<Seed>();
        for (int i = 0; i < seedGameObjects.Length; i++)
        {
            Destroy(seedGameObjects[i].gameObject);
        }

        Rock[] rockGameObjects = FindObjectsOfType<Rock>();
        for (int i = 0; i < rockGameObjects.Length; i++)
        {
            Destroy(rockGameObjects[i].gameObject);
        }
        Grass[] grassGameObjects = FindObjectsOfType<Grass>();
        for (int i = 0; i < grassGameObjects.Length; i++)
        {
            Destroy(grassGameObjects[i].gameObject);
        }

        TreeRoot[] rootGameObjects = FindObjectsOfType<TreeRoot>();
        for (int i = 0; i < rootGameObjects.Length; i++)
        {
            Destroy(rootGameObjects[i].gameObject);
        }
    }

    public void initSpawnTime()
    {
        spawnSeason = DayCycle.intance.currentDateTime.currentSession;
        nextSpawnSeason = spawnSeason;
        spawnDay = DayCycle.intance.currentDateTime.Date;
        // Random.Range with int arguments excludes the maximum, so this adds 1 or 2. With totalDay
        // 28, date 27 and a roll of 2, the result is 29, which wraps to day 1 of the next season.
        nextSpawnDay = spawnDay + Random.Range(1, 3);
        if(nextSpawnDay > Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay)
        {
            nextSpawnDay -= Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay;
            nextSpawnSeason = (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length;
        }
        PlayerPrefs.SetInt("nextSpawnDay_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion")+this.gameObject.name, nextSpawnDay);
        PlayerPrefs.SetInt("nextSpawnSeason_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion")+this.gameObject.name, nextSpawnSeason);
    }

    IEnumerator updateSpawnTime()
    {
        // Blocks until a DayCycle exists and reports hasLoaded, so the date read below is the
        // loaded one.
        yield return new WaitUntil(() => DayCycle.intance && DayCycle.intance.hasLoaded);
        spawnDay = DayCycle.intance.currentDateTime.Date;
        spawnSeason = DayCycle.intance.currentDateTime.currentSession;
        // This check runs a single time per Start and the coroutine then ends. New trees therefore
        // appear only when the scene loads. The day counts only in the saved season.
        if (spawnDay >= nextSpawnDay || spawnSeason != nextSpawnSeason)
        {
            // Trees spawn in the saved season or any later one. The season just before it, as the
            // last season before a date wrapped into the first, is still early.
            if (spawnSeason == nextSpawnSeason || (spawnSeason + 1) % Season.seasons.Length != nextSpawnSeason)
            {
                // With a saved date of season 1, day 10, the current date season 1, day 12 spawns.
                // Season 0 does not, and season 2 does.
                plantNewTrees();
                // Reschedules the same way as initSpawnTime. Starting from the current season
                // means that without a wrap the next date stays in this season.
                nextSpawnSeason = spawnSeason;
                spawnDay = DayCycle.intance.currentDateTime.Date;
                nextSpawnDay = spawnDay + Random.Range(1, 3);
                if (nextSpawnDay > Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay)
                {
                    nextSpawnDay -= Season.seasons[DayCycle.intance.currentDateTime.currentSession].totalDay;
                    nextSpawnSeason = (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length;
                }
                // The new date is saved right away, so the next scene load compares against it.
                PlayerPrefs.SetInt("nextSpawnDay_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion") + this.gameObject.name, nextSpawnDay);
                PlayerPrefs.SetInt("nextSpawnSeason_" + SceneManager.GetActiveScene().name + "_" + PlayerPrefs.GetInt("GameVersion") + this.gameObject.name, nextSpawnSeason);
            }
        }
        yield return null;
    }
}
