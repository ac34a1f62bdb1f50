/*
 * Unlocks cave levels from saved rock counts and plants rocks on free tilemap cells when the scene
 * starts. Start collects the tiled cells that the grid info marks as free, then plantingRock
 * clears existing Seed and Rock objects and hands that list to each RandomRockPlanter in turn.
 * Every frame, Update sets the first planter's noOfOtherItem from the weekday and the number of
 * GridObjects-tagged objects, and reloads the ten per-level counters from PlayerPrefs. While
 * Camerafollow is true, it also checks the counter for the active scene. Reaching 100 activates
 * that level's lock object, saves an unlock flag, shows a message and clears Camerafollow so the
 * check stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using TMPro;
using UnityEngine.SceneManagement;

public class RandomRockPlanting : MonoBehaviour
{
    public string levelName;
    /// <summary>
    /// Per-level objects that Update activates once that scene's level is unlocked. Each may be
    /// left unassigned, since every use checks it first.
    /// </summary>
    public GameObject itemLockLevel1;
    public GameObject itemLockLevel2;
    public GameObject itemLockLevel3;
    public GameObject itemLockLevel4;
    public GameObject itemLockLevel5;
    public GameObject itemLockLevel6;
    public GameObject itemLockLevel7;
    public GameObject itemLockLevel8;
    public GameObject itemLockLevel9;
    public GameObject itemLockLevel10;
    /// <summary>
    /// Overwritten in Start by the Tilemap found on this object or its parents, so a value set in
    /// the inspector is not kept.
    /// </summary>
    public Tilemap tileMap;
    public Tilemap mainMapLayer;
    public GameObject noitem;
    public GameObject Cameraposisiton;
    /// <summary>
    /// Cells that have a tile and a hasObject grid property of 0. They are gathered once in Start
    /// and passed to every planter.
    /// </summary>
    private List<Vector3Int> availablePlaces;
    /// <summary>
    /// Static, so it is shared by all instances of this class. Start replaces it with an empty list
    /// each time a RandomRockPlanting starts.
    /// </summary>
    public static List<Vector2> usedPlaces;
    public RestrictionArea[] restrictionArea;
    /// <summary>
    /// Planters run in array order in plantingRock. Update also reads and writes index 0 every
    /// frame, so at least one entry is needed.
    /// </summary>
    public RandomRockPlanter[] RockPlanter;
    /// <summary>
    /// Points at the first instance to wake, as set in Awake.
    /// </summary>
    public static RandomRockPlanting instance;
    
    /// <summary>
    /// Copies of the saved per-level rock counts, refreshed from PlayerPrefs every frame. Changing
    /// these fields has no lasting effect, because the next Update overwrites them and the unlock
    /// check reads PlayerPrefs directly.
    /// </summary>
    public int rockGetCountLevel1;
    public int rockGetCountLevel2;
    public int rockGetCountLevel3;
    public int rockGetCountLevel4;
    public int rockGetCountLevel5;
    public int rockGetCountLevel6;
    public int rockGetCountLevel7;
    public int rockGetCountLevel8;
    public int rockGetCountLevel9;
    public int rockGetCountLevel10;
    /// <summary>
    /// Gates the level unlock check in Update. It is cleared right after an unlock, so the flag,
    /// message and sound happen once per object.
    /// </summary>
    public bool Camerafollow = true;

    void Awake ()
    {
        // Unity's == treats a destroyed object as null, so a new instance takes over once the
        // previous one is gone. While it is alive, later instances leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        // date stays null when no DayCycle exists. The switch below is guarded by the same check,
        // so it is never read in that case.
        GameDateTime date = DayCycle.intance ? DayCycle.intance.currentDateTime : null;
        // This scene-wide tag search runs every frame, and its length feeds the planter's item
        // count below.
        GameObject[] foundGameObjects = GameObject.FindGameObjectsWithTag("GridObjects");
        Debug.Log(">>>>>>>>>>>>" + foundGameObjects.Length);
        Debug.Log(">>>>>>>>>>>>" + RockPlanter[0].noOfOtherItem);
        if (DayCycle.intance)
        {
            // Monday fixes the count at 200. Every other day uses the number of GridObjects plus
            // 40, so 25 tagged objects give 65. A Day string matching no case leaves the previous
            // value in place.
            switch (date.Day)
            {
                case "Sun":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
                case "Mon":
                    RockPlanter[0].noOfOtherItem = (200);
                    break;
                case "Tue":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
                case "Wed":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
                case "Thu":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
                case "Fri":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
                case "Sat":
                    RockPlanter[0].noOfOtherItem = (foundGameObjects.Length + 40);
                    break;
            }
        }

        // Each key gets the newgame string appended, which picks the save slot: a suffix of "B"
        // reads rockGetCountLevel1B. A missing key reads as 0.
        rockGetCountLevel1 = PlayerPrefs.GetInt("rockGetCountLevel1" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel2 = PlayerPrefs.GetInt("rockGetCountLevel2" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel3 = PlayerPrefs.GetInt("rockGetCountLevel3" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel4 = PlayerPrefs.GetInt("rockGetCountLevel4" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel5 = PlayerPrefs.GetInt("rockGetCountLevel5" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel6 = PlayerPrefs.GetInt("rockGetCountLevel6" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel7 = PlayerPrefs.GetInt("rockGetCountLevel7" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel8 = PlayerPrefs.GetInt("rockGetCountLevel8" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel9 = PlayerPrefs.GetInt("rockGetCountLevel9" + PlayerPrefs.GetString("newgame"));
        rockGetCountLevel10 = PlayerPrefs.GetInt("rockGetCountLevel10" + PlayerPrefs.GetString("newgame"));
        if (Camerafollow == true)
        {
            // Only the case matching the active scene name runs. A scene with any name other than
            // Level1 to Level10 skips the whole block.
            switch (SceneManager.GetActiveScene().name)
            {
                case "Level1":
                    // The stored string equals the scene name once this level is unlocked for the
                    // current save slot. This branch therefore handles the not-yet-unlocked case.
                    if (PlayerPrefs.GetString("Level1" + PlayerPrefs.GetString("newgame")) != "Level1")
                    {
                        // The threshold reads PlayerPrefs, not the field set above. A count of 99
                        // leaves the level locked, and 100 or more unlocks it.
                        if (PlayerPrefs.GetInt("rockGetCountLevel1" + PlayerPrefs.GetString("newgame")) >= 100)
                        {
                            if (itemLockLevel1)
                            {
                                itemLockLevel1.SetActive(true);
                            }

                            // Saving the flag sends later frames, and later loads of this scene,
                            // into the else branch instead.
                            PlayerPrefs.SetString("Level1" + PlayerPrefs.GetString("newgame"), "Level1");
                            MessageDialog.intance.show("\nYou can now access Level 2 of the caves.");

                            // Plays the AudioSource on the parent object when one is attached.
                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            // Stops the whole unlock block for this object. The else branch that
                            // keeps the lock object active stops running too.
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        // The level is already unlocked in this save slot, so the lock object is
                        // activated again every frame while Camerafollow is true.
                        if (itemLockLevel1)
                        {
                            itemLockLevel1.SetActive(true);
                        }
                    }
                    break;
                // Levels 2 to 9 repeat the Level1 logic with their own key, counter and lock
                // object. Each message names the next level.
                case "Level2":
                    if (PlayerPrefs.GetString("Level2" + PlayerPrefs.GetString("newgame")) != "Level2")
                    {
                        // Same fixed threshold of 100 as Level1. It is not scaled per level.
                        if (PlayerPrefs.GetInt("rockGetCountLevel2" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel2)
                            {
                                itemLockLevel2.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level2" + PlayerPrefs.GetString("newgame"), "Level2");
                            MessageDialog.intance.show("\nYou can now access Level 3 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel2)
                        {
                            itemLockLevel2.SetActive(true);
                        }
                    }
                    break;
                case "Level3":
                    if (PlayerPrefs.GetString("Level3" + PlayerPrefs.GetString("newgame")) != "Level3")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel3" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel3)
                            {
                                itemLockLevel3.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level3" + PlayerPrefs.GetString("newgame"), "Level3");
                            MessageDialog.intance.show("\nYou can now access Level 4 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel3)
                        {
                            itemLockLevel3.SetActive(true);
                        }
                    }
                    break;
                case "Level4":
                    if (PlayerPrefs.GetString("Level4" + PlayerPrefs.GetString("newgame")) != "Level4")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel4" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel4)
                            {
                                itemLockLevel4.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level4" + PlayerPrefs.GetString("newgame"), "Level4");
                            MessageDialog.intance.show("\nYou can now access Level 5 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel4)
                        {
                            itemLockLevel4.SetActive(true);
                        }
                    }
                    break;
                case "Level5":
                    if (PlayerPrefs.GetString("Level5" + PlayerPrefs.GetString("newgame")) != "Level5")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel5" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel5)
                            {
                                itemLockLevel5.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level5" + PlayerPrefs.GetString("newgame"), "Level5");
                            MessageDialog.intance.show("\nYou can now access Level 6 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel5)
                        {
                            itemLockLevel5.SetActive(true);
                        }
                    }
                    break;
                case "Level6":
                    if (PlayerPrefs.GetString("Level6" + PlayerPrefs.GetString("newgame")) != "Level6")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel6" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel6)
                            {
                                itemLockLevel6.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level6" + PlayerPrefs.GetString("newgame"), "Level6");
                            MessageDialog.intance.show("\nYou can now access Level 7 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel6)
                        {
                            itemLockLevel6.SetActive(true);
                        }
                    }
                    break;
                case "Level7":
                    if (PlayerPrefs.GetString("Level7" + PlayerPrefs.GetString("newgame")) != "Level7")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel7" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel7)
                            {
                                itemLockLevel7.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level7" + PlayerPrefs.GetString("newgame"), "Level7");
                            // Shown once, in the same frame the flag is saved.
                            MessageDialog.intance.show("\nYou can now access Level 8 of the caves.");
                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel7)
                        {
                            itemLockLevel7.SetActive(true);
                        }
                    }
                    break;
                case "Level8":
                    if (PlayerPrefs.GetString("Level8" + PlayerPrefs.GetString("newgame")) != "Level8")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel8" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel8)
                            {
                                itemLockLevel8.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level8" + PlayerPrefs.GetString("newgame"), "Level8");
                            MessageDialog.intance.show("\nYou can now access Level 9 of the caves.");
                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel8)
                        {
                            itemLockLevel8.SetActive(true);
                        }
                    }
                    break;
                case "Level9":
                    if (PlayerPrefs.GetString("Level9" + PlayerPrefs.GetString("newgame")) != "Level9")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel9" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel9)
                            {
                                itemLockLevel9.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level9" + PlayerPrefs.GetString("newgame"), "Level9");
                            MessageDialog.intance.show("\nYou can now access Level 10 of the caves.");

                            if (transform.parent.GetComponent<AudioSource>())
                            {
                                transform.parent.GetComponent<AudioSource>().Play();
                            }
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel9)
                        {
                            itemLockLevel9.SetActive(true);
                        }
                    }
                    break;
                // Level10 has no following level. Unlocking it only activates the object, saves
                // the flag and clears Camerafollow, with no message or sound.
                case "Level10":
                    if (PlayerPrefs.GetString("Level10" + PlayerPrefs.GetString("newgame")) != "Level10")
                    {
                        if (PlayerPrefs.GetInt("rockGetCountLevel10" + PlayerPrefs.GetString("newgame")) >= (100))
                        {
                            if (itemLockLevel10)
                            {
                                itemLockLevel10.SetActive(true);
                            }

                            PlayerPrefs.SetString("Level10" + PlayerPrefs.GetString("newgame"), "Level10");
                            Camerafollow = false;
                        }
                    }
                    else
                    {
                        if (itemLockLevel10)
                        {
                            itemLockLevel10.SetActive(true);
                        }
                    }
                    break;
            }
        }
    }

    void Start()
    {
        // GetComponentInParent also searches this object itself before walking up the parents.
        tileMap = GetComponentInParent<Tilemap>();
        availablePlaces = new List<Vector3Int>();
        usedPlaces = new List<Vector2>();
        // allPositionsWithin covers every cell in the tilemap's bounding box, including empty
        // ones, so the null tile check below is needed.
        foreach (var v3 in tileMap.cellBounds.allPositionsWithin)
        {
            TileBase tb = tileMap.GetTile(v3);

            // GetPositionProperty is given 0 as its default, so a cell with no hasObject entry
            // counts as free.
            if (tb != null && GameManager.mGridInfo.GetPositionProperty(v3, "hasObject", 0) == 0)
            {
                availablePlaces.Add(v3);
            }
        }
        print("Planting Random Rock . . .");
        // Rocks are replanted on every scene start. Trees, by contrast, are planted only once per
        // saved key.
        plantingRock();
    }

    /// <summary>
    /// Also callable from the component's context menu in the inspector.
    /// </summary>
    [ContextMenu("plantingRock")]
    void plantingRock() {
        // With no free cells nothing is cleared, so existing rocks stay in place.
        if (availablePlaces.Count > 0)
        {
            // Destroy takes effect at the end of the frame, so the old objects still exist while
            // the planters run below.
            ClearAllRock();
            for (int x = 0; x < RockPlanter.Length; x++)
            {
                // Every planter receives the same list instance, not a copy, so any change one
                // planter makes to it is seen by the next.
                RockPlanter[x].PlantRandomRock(tileMap, restrictionArea, availablePlaces);
            }
        }
    }

    [ContextMenu("ClearAllRock")]
    void ClearAllRock() {
        // FindObjectsOfType returns only active objects, so inactive Seed or Rock objects survive
        // the clear.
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
    }

}
