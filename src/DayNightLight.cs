/*
 * Each frame, it reads the in-game hour from DayCycle and turns the player spotlight on only in a
 * fixed set of scene names. It then sets RenderSettings.ambientLight from one of two tables: the
 * winter table (Winter) or the table for the other seasons (Other). Both tables check the scene
 * before the hour. Names in SceneItem are left alone, a fixed list of scenes gets a steady grey of
 * 110, the cave list gets its own dim grey, and only the remaining scenes follow the clock. Winter
 * also swaps the material of every sprite tagged Glass, GridObjects or Collectable to match the
 * time of day. Other never touches materials, so those sprites keep whatever Winter last gave
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DayNightLight : MonoBehaviour
{
    /// <summary>
    /// Current in-game hour, rewritten at the start of each Update and read by Other and Winter. It
    /// is expected to be 0 to 23; a value outside that range leaves the light unchanged in Other
    /// and falls into the night branch in Winter.
    /// </summary>
    int gamehour;
    /// <summary>
    /// Scene names, set in the Inspector, where neither table changes the ambient light or
    /// materials. This list is checked first, so it wins over every other scene list.
    /// </summary>
    public List<string> SceneItem;
    /// <summary>
    /// Materials that Winter hands to tagged sprites by hour band: night for the late hours,
    /// morning and evening for the bands around the day, and spriteMaterial for 11 to 15.
    /// </summary>
    public Material nightMaterial;
    public Material morningMaterial;
    public Material eveningMaterial;
    public Material spriteMaterial;
    /// <summary>
    /// Must be assigned, because Update calls SetActive on it every frame: on for the scenes listed
    /// there and off everywhere else.
    /// </summary>
    public GameObject playerSpotlight;
    /// <summary>
    /// Replaced in Start by a fixed list, so whatever the Inspector holds is discarded before the
    /// first Update.
    /// </summary>
    public List<string> caveSceneName;


    void Start()
    {
        Debug.Log("daylight called");
        // Cave scenes get a grey of 80 outside winter and 10 in winter, whatever the hour.
        caveSceneName = new List<string>() { "Level1", "Level2", "Level3", "Level4", "Level5" , "Level6" , "Level7" , "Level7" ,"Level8","Level9" ,"Level10"};
    }

    // Update is called once per frame
    void Update()
    {
        // Falls back to hour 6 when no DayCycle exists; the season then counts as not winter.
        gamehour = DayCycle.intance ? DayCycle.intance.currentDateTime.Hour : 6;

        // The spotlight scenes differ from the fixed-light list in Other and Winter. A2Door, the
        // housing and door scenes and SEEDS get the spotlight but still follow the clock, unless
        // listed in SceneItem. BEACH, Cockpit and EarthFarm keep a steady light with no spotlight.
        if (SceneManager.GetActiveScene().name.Equals("Spaceship_Interior") || SceneManager.GetActiveScene().name.Equals("A2Door") || SceneManager.GetActiveScene().name.Equals("A2HousingGirlDoor") ||
                         SceneManager.GetActiveScene().name.Equals("A2HousingGuys") || SceneManager.GetActiveScene().name.Equals("C1Door") || SceneManager.GetActiveScene().name.Equals("B1Door") ||SceneManager.GetActiveScene().name.Equals("B3Door")||
                         SceneManager.GetActiveScene().name.Equals("SEEDS") || SceneManager.GetActiveScene().name.Equals("FARM")  ||
                         SceneManager.GetActiveScene().name.Equals("ARMOR") || SceneManager.GetActiveScene().name.Equals("GENERAL") ||
                         SceneManager.GetActiveScene().name.Equals("GIRLS") || SceneManager.GetActiveScene().name.Equals("GUYS")||
                         SceneManager.GetActiveScene().name.Equals("01SpaceShipFlightdeck")|| SceneManager.GetActiveScene().name.Equals("02FarmingArea")) {
            playerSpotlight.SetActive(true);
        }
        else
        {
            playerSpotlight.SetActive(false);
        }

        // Compares the enum name as text. Without a DayCycle, the short-circuit skips the lookup
        // and the non-winter table runs.
        if (DayCycle.intance && DayCycle.intance.currentDateTime.seasonName.ToString() == "Winter")
        {
            Winter();
        }
        else
        {
            Other();
        }
    }

    /// <summary>
    /// Non-winter lighting picks one grey level by scene, then by hour, and changes no materials.
    /// Hours 11 to 17 are full brightness. For example, hour 6 hits the first hour band and gives
    /// 80, hour 23 gives 40, and hours 0 to 5 fall through every earlier test to the last band and
    /// give 35.
    /// </summary>
    void Other()
    {
        // The scenes in SceneItem keep the light they have.
        if (SceneItem.Contains(SceneManager.GetActiveScene().name)) 
        {
        }
        else if (SceneManager.GetActiveScene().name.Equals("Spaceship_Interior") ||
            SceneManager.GetActiveScene().name.Equals("01SpaceShipFlightdeck") ||
            SceneManager.GetActiveScene().name.Equals("02FarmingArea") ||
            SceneManager.GetActiveScene().name.Equals("ARMOR") ||
            SceneManager.GetActiveScene().name.Equals("BEACH") ||
            SceneManager.GetActiveScene().name.Equals("Cockpit") ||
            SceneManager.GetActiveScene().name.Equals("FARM") ||
            SceneManager.GetActiveScene().name.Equals("GENERAL") ||
            SceneManager.GetActiveScene().name.Equals("GIRLS") ||
            SceneManager.GetActiveScene().name.Equals("GUYS") ||
            SceneManager.GetActiveScene().name.Equals("EarthFarm"))
        {
            // Fixed brightness for these scenes at any hour; Winter uses the same value.
            RenderSettings.ambientLight = new Color32(110, 110, 110, 0);
        }
        else if (caveSceneName.Contains(SceneManager.GetActiveScene().name))
        {
            RenderSettings.ambientLight = new Color32(80, 80, 80, 0);
        }
        else if (gamehour > 5 && gamehour < 7)
        {
            RenderSettings.ambientLight = new Color32(80, 80, 80, 0);
        }
        else if (gamehour >= 7 && gamehour < 8)
        {
            RenderSettings.ambientLight = new Color32(110, 110, 110, 0);
        }
        else if (gamehour >= 8 && gamehour < 9)
        {
            RenderSettings.ambientLight = new Color32(130, 130, 130, 0);
        }
        else if (gamehour >= 9 && gamehour < 10)
        {
            RenderSettings.ambientLight = new Color32(150, 150, 150, 0);
        }
        else if (gamehour >= 10 && gamehour < 11)
        {
            RenderSettings.ambientLight = new Color32(180, 180, 180, 0);
        }
        else if (gamehour >= 11 && gamehour < 15)
        {
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
        }
        else if (gamehour >= 15 && gamehour < 18)
        {
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
        }
        else if (gamehour >= 18 && gamehour < 19)
        {
            RenderSettings.ambientLight = new Color32(160, 160, 160, 0);
        }
        else if (gamehour >= 19 && gamehour < 20)
        {
            RenderSettings.ambientLight = new Color32(130, 130, 130, 0);
        }
        else if (gamehour >= 20 && gamehour < 21)
        {
            RenderSettings.ambientLight = new Color32(100, 100, 100, 0);
        }
        else if (gamehour >= 21 && gamehour < 22)
        {
            RenderSettings.ambientLight = new Color32(60, 60, 60, 0);
        }
        else if (gamehour >= 22 && gamehour < 23)
        {
            RenderSettings.ambientLight = new Color32(45, 45, 45, 0);
        }
        else if (gamehour == 23)
        {
            RenderSettings.ambientLight = new Color32(40, 40, 40, 0);
        }
        else if (gamehour >= 0 && gamehour < 6)
        {
            // Last test, reached by hours 0 to 5. Hour 5 lands here because the dawn band needs an
            // hour greater than 5.
            RenderSettings.ambientLight = new Color32(35, 35, 35, 0);
        }
    }

    /// <summary>
    /// Winter lighting uses the same scene checks as Other, but caves drop to 10 and each hour band
    /// also swaps the tagged sprites' material. For scenes not caught by the scene lists, the tag
    /// searches therefore run every frame in winter. Evenings are darker than in Other: hour 20
    /// gives 60 here against 100 there.
    /// </summary>
    void Winter()
    {
        if (SceneItem.Contains(SceneManager.GetActiveScene().name))
        {
        }
        else if (SceneManager.GetActiveScene().name.Equals("Spaceship_Interior") ||
            SceneManager.GetActiveScene().name.Equals("01SpaceShipFlightdeck") ||
            SceneManager.GetActiveScene().name.Equals("02FarmingArea") ||
            SceneManager.GetActiveScene().name.Equals("ARMOR") ||
            SceneManager.GetActiveScene().name.Equals("BEACH") ||
            SceneManager.GetActiveScene().name.Equals("Cockpit") ||
            SceneManager.GetActiveScene().name.Equals("FARM") ||
            SceneManager.GetActiveScene().name.Equals("GENERAL") ||
            SceneManager.GetActiveScene().name.Equals("GIRLS") ||
            SceneManager.GetActiveScene().name.Equals("GUYS") ||
            SceneManager.GetActiveScene().name.Equals("EarthFarm"))
        {
            RenderSettings.ambientLight = new Color32(110, 110, 110, 0);
        }
        else if (caveSceneName.Contains(SceneManager.GetActiveScene().name))
        {
            RenderSettings.ambientLight = new Color32(10, 10, 10, 0);
        }

        else if (gamehour > 5 && gamehour < 7 )
        {
            RenderSettings.ambientLight = new Color32(80, 80, 80, 0);
            changeMorningMaterial();
        }
        else if (gamehour >= 7 && gamehour < 8)
        {
            RenderSettings.ambientLight = new Color32(110, 110, 110, 0);
            changeMorningMaterial();
        }
        else if (gamehour >= 8 && gamehour < 9)
        {
            RenderSettings.ambientLight = new Color32(130, 130, 130, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 9 && gamehour < 10)
        {
            RenderSettings.ambientLight = new Color32(150, 150, 150, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 10 && gamehour < 11 )
        {
            RenderSettings.ambientLight = new Color32(180, 180, 180, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 11 && gamehour < 16)
        {
            // Only 11 to 15 restores spriteMaterial; hours 16 and 17 keep full light but already
            // use the evening material.
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
            changeDefaultMaterial();
        }
        else if (gamehour >= 16 && gamehour < 18)
        {
            RenderSettings.ambientLight = new Color32(255, 255, 255, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 18 && gamehour < 18)
        {
            RenderSettings.ambientLight = new Color32(160, 160, 160, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 18 && gamehour < 19 )
        {
            RenderSettings.ambientLight = new Color32(130, 130, 130, 0);
            changeEveningMaterial();
        }
        else if (gamehour >= 19 && gamehour < 20)
        {
            RenderSettings.ambientLight = new Color32(100, 100, 100, 0);
            changeMorningMaterial();
        }
        else if (gamehour >= 20 && gamehour < 21 )
        {
            RenderSettings.ambientLight = new Color32(60, 60, 60, 0);
            changeMorningMaterial();
        }
        else
        {
            // Catches every hour not matched above, which for 0 to 23 means 21 to 23 and 0 to 5.
            // The print call logs Night on every frame this branch runs.
            print("Night");
            RenderSettings.ambientLight = new Color32(15, 15, 15, 0);
            changeNightMaterial();
        }
    }

    /// <summary>
    /// Assigns morningMaterial to every active object tagged Glass, GridObjects or Collectable.
    /// Each such object needs a SpriteRenderer, since GetComponent returns null otherwise and the
    /// assignment throws. The four change methods differ only in the material and, for the night
    /// one, the order of the tags.
    /// </summary>
    void changeMorningMaterial()
    {
        GameObject[] glasses = GameObject.FindGameObjectsWithTag("Glass");
        foreach (GameObject _glasses in glasses)
        {
            _glasses.GetComponent<SpriteRenderer>().material = morningMaterial;
        }

        GameObject[] GridObjects = GameObject.FindGameObjectsWithTag("GridObjects");
        foreach (GameObject _GridObjects in GridObjects)
        {
            _GridObjects.GetComponent<SpriteRenderer>().material = morningMaterial;
        }
        GameObject[] Collectable = GameObject.FindGameObjectsWithTag("Collectable");
        foreach (GameObject _Collectable in Collectable)
        {
            _Collectable.GetComponent<SpriteRenderer>().material = morningMaterial;
        }
    }
    void changeEveningMaterial()
    {
        GameObject[] glasses = GameObject.FindGameObjectsWithTag("Glass");
        foreach (GameObject _glasses in glasses)
        {
            _glasses.GetComponent<SpriteRenderer>().material = eveningMaterial;
        }

        GameObject[] GridObjects = GameObject.FindGameObjectsWithTag("GridObjects");
        foreach (GameObject _GridObjects in GridObjects)
        {
            _GridObjects.GetComponent<SpriteRenderer>().material = eveningMaterial;
        }
        GameObject[] Collectable = GameObject.FindGameObjectsWithTag("Collectable");
        foreach (GameObject _Collectable in Collectable)
        {
            _Collectable.GetComponent<SpriteRenderer>().material = eveningMaterial;
        }
    }
    void changeDefaultMaterial()
    {
        GameObject[] glasses = GameObject.FindGameObjectsWithTag("Glass");
        foreach (GameObject _glasses in glasses)
        {
            _glasses.GetComponent<SpriteRenderer>().material = spriteMaterial;
        }

        GameObject[] GridObjects = GameObject.FindGameObjectsWithTag("GridObjects");
        foreach (GameObject _GridObjects in GridObjects)
        {
            _GridObjects.GetComponent<SpriteRenderer>().material = spriteMaterial;
        }
        GameObject[] Collectable = GameObject.FindGameObjectsWithTag("Collectable");
        foreach (GameObject _Collectable in Collectable)
        {
            _Collectable.GetComponent<SpriteRenderer>().material = spriteMaterial;
        }
    }
    void changeNightMaterial()
    {
        GameObject[] GridObjects = GameObject.FindGameObjectsWithTag("GridObjects");
        foreach (GameObject _GridObjects in GridObjects ) 
        {
             _GridObjects.GetComponent<SpriteRenderer>().material = nightMaterial;
        }
        GameObject[] glasses = GameObject.FindGameObjectsWithTag("Glass");
        foreach (GameObject _glasses in glasses)
        {
            _glasses.GetComponent<SpriteRenderer>().material = nightMaterial;
        }

        GameObject[] Collectable = GameObject.FindGameObjectsWithTag("Collectable");
        foreach (GameObject _Collectable in Collectable)
        {
            _Collectable.GetComponent<SpriteRenderer>().material = nightMaterial;
        }
    }
}
