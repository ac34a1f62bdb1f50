/*
 * Runs the main menu. Awake records persistentDataPath in a static field. Start enables Continue
 * and Resume only if the "User" folder holds at least one file. LoadContinue turns the saved
 * "playerLocation" PlayerPrefs value into a scene-and-spawn-point request to the Dialogue System's
 * SaveSystem. The other handlers play the menu click, then quit, go to the continue screen or
 * restart into a named scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using PixelCrushers;
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MainLoad : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read the save root without a reference to this menu object.
    /// </summary>
    public static string savePath;

    public Text continuestext;
    public Text resumetext;
    public GameObject continues;
    public GameObject resume;

    void Start()
    {
        // The "User" folder holds one empty file per created player (NewGame writes them); only
        // its file count is used here.
        string path = Application.persistentDataPath + "//User";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }


        string[] files = Directory.GetFiles(path);
        Debug.Log(">>>>>>>>>>" + files.Length);
        // No files means no player exists. Both Button components are disabled so clicks do
        // nothing, and their labels turn grey; otherwise the buttons are enabled and the labels
        // painted white. Only the Button component is toggled, so the objects stay visible.
        if (files.Length == 0)
        {
            continues.GetComponent<Button>().enabled = false;
            resume.GetComponent<Button>().enabled = false;
            continuestext.color = new Color(0.50980395f, 0.50980395f, 0.50980395f,1);
            resumetext.color = new Color(0.50980395f, 0.50980395f, 0.50980395f,1);
        }
        else 
        {
            continues.GetComponent<Button>().enabled = true;
            resume.GetComponent<Button>().enabled = true;
            continuestext.color = new Color(1, 1, 1, 1);
            resumetext.color = new Color(1, 1, 1, 1);
        }
    }

    [SerializeField] private Slider sliderBar;

    /// <summary>
    /// Awake runs before any Start, so savePath is filled before other scripts' Start methods can
    /// read it.
    /// </summary>
    private void Awake()
    {
        savePath = Application.persistentDataPath;

       

    }

    /// <summary>
    /// The scene must contain an object named "menuclick" with a menuclick component; if Find
    /// returns null, the call throws before the scene change.
    /// </summary>
    public void ContinueGame()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        SceneTransitioner.LoadScene("ContinueGame");
    }

    /// <summary>
    /// The location string becomes a "scene@spawnpoint" argument, which SaveSystem.LoadScene uses
    /// to load the scene and place the player at that spawn point. For example, "B2" loads scene B2
    /// at TeleportTarget. A missing key reads as the empty string, as does any value not listed
    /// here. Neither matches a branch, so only the click sound plays and the menu stays.
    /// </summary>
    public void LoadContinue()
    {
        Debug.Log(PlayerPrefs.GetString("playerLocation"));
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        // Equals compares case-sensitively, so "a0" would not match "A0".
        if (PlayerPrefs.GetString("playerLocation").Equals("Spaceship_Interior"))
        {
            // Every branch except 01SpaceShipFlightdeck also raises GameManager.willSpawn after
            // requesting the load.
            SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("02FarmingArea"))
        {
            SaveSystem.LoadScene("02FarmingArea@FarmingArea2");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Framing_Area2"))
        {
            SaveSystem.LoadScene("Framing_Area2@FarmingArea");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A0"))
        {
            // Grid areas A0 through C3 all spawn at TeleportTarget.
            SaveSystem.LoadScene("A0@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A1"))
        {
            SaveSystem.LoadScene("A1@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A2"))
        {
            SaveSystem.LoadScene("A2@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A3"))
        {
            SaveSystem.LoadScene("A3@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B0"))
        {
            SaveSystem.LoadScene("B0@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B1"))
        {
            SaveSystem.LoadScene("B1@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B2"))
        {
            SaveSystem.LoadScene("B2@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B3"))
        {
            SaveSystem.LoadScene("B3@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C0"))
        {
            SaveSystem.LoadScene("C0@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C1"))
        {
            SaveSystem.LoadScene("C1@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C2"))
        {
            SaveSystem.LoadScene("C2@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C3"))
        {
            SaveSystem.LoadScene("C3@TeleportTarget");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("ARMOR"))
        {
            // Building interiors spawn at Inside, except GENERAL, which uses Target.
            SaveSystem.LoadScene("ARMOR@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("BEACH"))
        {
            SaveSystem.LoadScene("BEACH@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("FARM"))
        {
            SaveSystem.LoadScene("FARM@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GENERAL"))
        {
            SaveSystem.LoadScene("GENERAL@Target");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GIRLS"))
        {
            SaveSystem.LoadScene("GIRLS@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GUYS"))
        {
            SaveSystem.LoadScene("GUYS@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("SEEDS"))
        {
            SaveSystem.LoadScene("SEEDS@Inside");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level1"))
        {
            // Cave levels 1 through 10 all spawn at CaveEntrance.
            SaveSystem.LoadScene("Level1@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level2"))
        {
            SaveSystem.LoadScene("Level2@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level3"))
        {
            SaveSystem.LoadScene("Level3@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level4"))
        {
            SaveSystem.LoadScene("Level4@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level5"))
        {
            SaveSystem.LoadScene("Level5@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level6"))
        {
            SaveSystem.LoadScene("Level6@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level7"))
        {
            SaveSystem.LoadScene("Level7@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level8"))
        {
            SaveSystem.LoadScene("Level8@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level9"))
        {
            SaveSystem.LoadScene("Level9@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level10"))
        {
            SaveSystem.LoadScene("Level10@CaveEntrance");
            GameManager.willSpawn = true;

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("01SpaceShipFlightdeck"))
        {
            // The only branch that leaves GameManager.willSpawn untouched.
            SaveSystem.LoadScene("01SpaceShipFlightdeck@FlightDeck");

        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("EarthFarm"))
        {
            SaveSystem.LoadScene("EarthFarm@Teleport");
            GameManager.willSpawn = true;

        }
    }

    public void OnExit()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        // Application.Quit does nothing when running inside the Unity editor.
        Application.Quit();

    }

    /// <summary>
    /// Plays the click, then passes "Username" to SaveSystem.RestartGame, which clears the save
    /// system's cached data and loads that scene.
    /// </summary>
    public void StartNewGame()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();

        SaveSystem.RestartGame("Username");
    }

    /// <summary>
    /// Same as StartNewGame but restarts into the "UsernameStory" scene.
    /// </summary>
    public void StartNewStoryGame()
    {

        GameObject.Find("menuclick").GetComponent<menuclick>().Click();

        SaveSystem.RestartGame("UsernameStory");
    }
}
