/*
 * Collects every cell of the parent tilemap that holds a tile, then, if any exist, destroys all
 * Seed and Rock objects and calls PlantRandomRock on each planter with those cells and the
 * restriction areas. Afterwards it counts objects tagged "Glass" and, below 11, sets the first
 * planter's noOfOtherItem to that count plus one. The first instance to wake becomes the static
 * instance, and Start resets the static usedPlaces.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections.Generic;


public class Randomglass : MonoBehaviour

{
    public Tilemap tileMap;
    public Tilemap mainMapLayer;
    public GameObject noitem;
    List<Vector3Int> availablePlaces;
    public static List<Vector2> usedPlaces;
    public RestrictionArea[] restrictionArea;
    public RandomGlassPlanter[] RockPlanter;
    public static Randomglass instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    void Update()
    {

    }
    void Start()
    {
        tileMap = GetComponentInParent<Tilemap>();
        availablePlaces = new List<Vector3Int>();
        usedPlaces = new List<Vector2>();
        foreach (Vector3Int position in tileMap.cellBounds.allPositionsWithin)
        {
            // Only cells holding a tile become candidates, and empty cells in the bounding box are
            // skipped.
            var tile = tileMap.GetTile(position); if (tile != null) { availablePlaces.Add(position); }
        }
        print("Planting Random Rock . . .");

        // This runs before the Glass count below, so the noOfOtherItem set there only affects
        // later plantingRock calls.
        plantingRock();
        
   


        GameDateTime currentDateTime = DayCycle.intance.currentDateTime;

        GameObject[] go = GameObject.FindGameObjectsWithTag("Glass");
        Debug.Log(">>>>>>>>>>>>" + go.Length);
        Debug.Log(">>>>>>>>>>>>" + RockPlanter[0].noOfOtherItem);
        // For example, 4 Glass objects set noOfOtherItem to 5. Every listed day assigns the same
        // value, and a Day outside these seven leaves it unchanged.
        if (go.Length < 11)
        {
            switch (currentDateTime.Day)
            {
                case "Sun":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Mon":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Tue":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Wed":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Thu":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Fri":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
                case "Sat":
                    RockPlanter[0].noOfOtherItem = go.Length + 1;
                    break;
            }
        }
    }
    [ContextMenu("plantingRock")]
    void plantingRock()
    {
        // With no tiled cells, nothing is cleared or planted.
        if (availablePlaces.Count > 0)
        {
            ClearAllRock();
            {
                for (int i = 0; i < RockPlanter.Length; i++)
                {
                    RockPlanter[i].PlantRandomRock(tileMap, restrictionArea, availablePlaces);
                }
            }
        }
    }

    [ContextMenu("ClearAllRock")]
    void ClearAllRock()
    {
        Seed[] seeds = FindObjectsOfType<Seed>();

        for (int i = 0; i < seeds.Length; i++)
        {
            // Destroy takes effect at the end of the frame, so these objects still exist while the
            // planters run in the same call.
            Destroy(seeds[i].gameObject);
        }

        Rock[] rocks = FindObjectsOfType<Rock>();

        for (int i = 0; i < rocks.Length; i++)
        {
            Destroy(rocks[i].gameObject);
        }
    }
}
