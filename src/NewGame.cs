/*
 * Runs the new-game name entry screen. okBtn and okBtnStory reject an empty name, or a name whose
 * folder already exists under persistentDataPath. Otherwise they create that folder and an empty
 * file with the player's name in the "User" folder, which MainLoad counts to enable Continue. They
 * then wipe PlayerPrefs, write the new-game keys and load the opening scene: the spaceship
 * interior spawn for okBtn, the flight deck for okBtnStory.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using UnityEngine.Playables;

public class NewGame : MonoBehaviour
{
    public Text nameText;
    public Text validatioText;

    [SerializeField] private TextMeshProUGUI loadingText;
    public static string savePath;
    [SerializeField] private Slider sliderBar;

    void Start()
    {
        validatioText.text = string.Empty;

    }
    /// <summary>
    /// Awake runs before any Start, so the loading text is hidden and savePath is set before the
    /// screen is used.
    /// </summary>
    void Awake()
    {
        loadingText.enabled = false;
        savePath = Application.persistentDataPath;

    }
    void Update()
    {

    }
    public void backBtn()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();

        SaveSystem.LoadScene("MenuScreen");
    }

    public void okBtn()
    {
        // The typed name becomes a directory name. An existing folder, not the User marker file,
        // is what counts as "already exists".
        var playerDataFilePath = Application.persistentDataPath + "//" + nameText.text;

        if (nameText.text == string.Empty)
        {
            GameObject.Find("menuclick").GetComponent<menuclick>().Click();

            validatioText.text = "Please Enter Player Name";

        }
        else if (!Directory.Exists(playerDataFilePath))
        {
            Directory.CreateDirectory(playerDataFilePath);

            string path = Application.persistentDataPath + "//User";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string userFile = Application.persistentDataPath + "//User//" + nameText.text;

            // This in-memory name is unaffected by PlayerPrefs.DeleteAll below, so it survives the
            // wipe.
            PlayerDataManager.intance.playerData.PlayerName = nameText.text;
            if (!File.Exists(userFile))
            {
                File.Create(userFile).Close();
            }



            GameObject.Find("menuclick").GetComponent<menuclick>().Click();
            // DeleteAll must come before the SetInt/SetString calls below, or it would erase the
            // new-game keys. It also clears keys read elsewhere, such as "playerLocation" and
            // "Today_Chat_index".
            PlayerPrefs.DeleteAll();

            string[] filePaths = Directory.GetFiles(playerDataFilePath);
            foreach (string filePath in filePaths)
            {
                // A file that fails to delete is logged and skipped, so the new game still starts.
                try
                {
                    File.Delete(filePath);
                }
                catch (System.Exception e)
                {
                    Debug.Log("Error from new Screen Ok Button Press >> " + e);
                }
                print("file path :=> " + filePath);
            }
            Debug.Log("Loading>>>>>>>>>>>>" + PlayerPrefs.GetString("head"));

            // Written after the wipe, so these three keys are set fresh when the opening scene
            // loads.
            PlayerPrefs.SetInt("Clickvalue", 5);
            PlayerPrefs.SetString("newgame", nameText.text);
            PlayerPrefs.SetInt("reset",0);
            SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");

        }
        else
        {
            validatioText.text = "Player name already exists";
        }
    }

    /// <summary>
    /// Copies the typed name into the player data and the "newgame" key without creating any folder
    /// or file.
    /// </summary>
    public void updatePlayerName()
    {
        PlayerDataManager.intance.playerData.PlayerName = nameText.text;
        PlayerPrefs.SetString("newgame", nameText.text);
    }

    /// <summary>
    /// Same flow as okBtn, except it never writes "Clickvalue", sets the player name after the
    /// wipe, and starts at the flight deck spawn point.
    /// </summary>
    public void okBtnStory()
    {
        var playerDataFilePath = Application.persistentDataPath + "//" + nameText.text;
        Debug.Log("Loading>>>>>>>>>>>>" + Application.persistentDataPath);
        if (nameText.text == string.Empty)
        {
            GameObject.Find("menuclick").GetComponent<menuclick>().Click();

            validatioText.text = "Please Enter Player Name";

        }
        else if (!Directory.Exists(playerDataFilePath))
        {
            Directory.CreateDirectory(playerDataFilePath);

            string path = Application.persistentDataPath + "//User";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string userFile = Application.persistentDataPath + "//User//" + nameText.text;
            if (!File.Exists(userFile))
            {
                File.Create(userFile).Close();
            }

            GameObject.Find("menuclick").GetComponent<menuclick>().Click();
            PlayerPrefs.DeleteAll();

            string[] filePaths = Directory.GetFiles(playerDataFilePath);
            foreach (string filePath in filePaths)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (System.Exception e)
                {
                    Debug.Log("Error from new Screen Ok Button Press >> " + e);
                }
                print("file path :=> " + filePath);
            }
            PlayerPrefs.SetString("newgame", nameText.text);

            PlayerDataManager.intance.playerData.PlayerName = nameText.text;
            PlayerPrefs.SetInt("reset",0);
            SaveSystem.LoadScene("01SpaceShipFlightdeck@FlightDeck");

        }

        else
        {
            validatioText.text = "Player name already exists";
        }
    }

    public void StartNewGame()
    {
        GameManager.intance.StartNewGame();
    }

    public void loadSceneByName(string name, UnityEngine.Events.UnityAction runAfterFadeIN)
    {
        SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");
    }

    public void setPlayerName()
    {
    }
}
