/*
 * Keeps the game clock as a persistent singleton. Once player data exists, it loads the saved
 * date; then a repeating UpdateDate tick advances one minute, swaps the day and night sprites,
 * rolls the weather once per day and forces the next day at 01:00. While the game is paused, a
 * menu is open or one of three named scenes is active, the tick hides the panels and the clock
 * stands still. saveData writes the date under the player's name so that LoadDayCycleData can read
 * it back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;

public class DayCycle : MonoBehaviour {

    public Text Titlesummary;
    public string Titlesummarys;

    public static DayCycle intance;
    public GameDateTime currentDateTime;
    public Gradient nightColor;
    public UILabel dateLabel;
    public UILabel seisonLable;
    public UIPanel myPanel;
    public UISprite seasonPanel;
    public UISprite daySprite;
    public UISprite rainSprite;
    public UISprite windSprite;
    public GameObject nextSeasonObj;
    /// <summary>
    /// Seconds between UpdateDate ticks, read only when the repeat is first set up.
    /// </summary>
    private float timeSpeed = 0.75f;
    public bool startOfGame;
    public bool hasLoaded;

    public bool paused = false;

    public bool rainCheck = false;

    public bool weatherCheck = false;

    /// <summary>
    /// PlayerPrefs key for the last date predicted to rain; unlike the date key, it does not
    /// include the player's name.
    /// </summary>
    public static string STR_LAST_RAIN_DAY = "LastRainDay";

    /// <summary>
    /// Static, so other code can read today's weather; PredictTodayWeather and loadTodayWeather set
    /// these flags.
    /// </summary>
    public static bool RainTime = false;
    public static bool snowTime = false;
    public string[] dayNames;
    public string[] nightNames;
    public string[] seasonNames;

    /// <summary>
    /// Index into dayNames for the current part of the day; it is set only between 06:00 and 20:00.
    /// </summary>
    public int dayIndex = 0;
    public int nightIndex = 0;

    void Awake()
    {

        // First instance becomes the persistent singleton; a later scene's copy goes at once, so
        // one clock runs and shows.
        if (intance == null)
        {
            intance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
            return;
        }

       myPanel = GetComponent<UIPanel>();

    }

	// Use this for initialization
	void Start () {
        
       
    }

    public void Update()
    {
        

        // Loading waits until PlayerDataManager exists and then happens once. The saved rain flag
        // is taken as today's weather.
        if(!hasLoaded)
        {
           if(PlayerDataManager.intance)
            {
                LoadDayCycleData();
                hasLoaded = true;
                weatherCheck = PlayerDataManager.intance.playerData.rainCheck;
            }
        }

        
        // The wind sprite shows only in scene C3.
        if(SceneManager.GetActiveScene().name == "C3")
        {
            windSprite.gameObject.SetActive(true);
        }else
        {
            windSprite.gameObject.SetActive(false);
        }
    }

    public void LoadDayCycleData()
    {
        Debug.Log(PlayerDataManager.intance.playerData.PlayerName + "DayCycleDate");
        Debug.Log(PlayerPrefs.GetString(PlayerDataManager.intance.playerData.PlayerName + "DayCycleDate",JsonUtility.ToJson(default(System.DateTime))));
        //Load game here
        currentDateTime = JsonUtility.FromJson<GameDateTime>(PlayerPrefs.GetString(PlayerDataManager.intance.playerData.PlayerName + "DayCycleDate", JsonUtility.ToJson(default(System.DateTime))));
        // When the hour and the date are both 0, the clock starts at 06:00 instead.
        if (currentDateTime.Hour == 0 && currentDateTime.Date == 0)
        {
            currentDateTime.addHour(6);
        }

        // Each tick of timeSpeed seconds advances one game minute, so a game hour takes 45 real
        // seconds. GameManager and GridDataManager load again; the clock keeps its one tick.
        if (!IsInvoking("UpdateDate"))
            InvokeRepeating("UpdateDate", 0.1f, timeSpeed);
        dateLabel.text = currentDateTime.ToString();

        // seasonNames needs an entry for every currentSession value.
        seisonLable.text = seasonNames[intance.currentDateTime.currentSession];

        Titlesummarys = "DAY " + currentDateTime.Date.ToString() + " OF " + currentDateTime.seasonName.ToString().ToUpper() + " YEAR " + (currentDateTime.Year + 1).ToString();
        Titlesummary.text = Titlesummarys;
        
    }

    public void UpdateUI()
    {
        dateLabel.text = currentDateTime.ToString();
        seisonLable.text = seasonNames[intance.currentDateTime.currentSession];
        Titlesummarys = "DAY " + currentDateTime.Date.ToString() + " OF " + currentDateTime.seasonName.ToString().ToUpper() + " YEAR " + (currentDateTime.Year + 1).ToString();
        Titlesummary.text = Titlesummarys;
    }

    /// <summary>
    /// The tick does nothing until PlayerDataManager exists and the player is loaded, and
    /// Player.intance must be set by then.
    /// </summary>
    void UpdateDate()
    {
        if (PlayerDataManager.intance && Player.intance.playerLoaded)
        {
            if (GameManager.isGamePause == true || GameManager.isMenuOpen == true || SceneManager.GetActiveScene().name.Equals("01SpaceShipFlightdeck")
                || SceneManager.GetActiveScene().name.Equals("02FarmingArea") || SceneManager.GetActiveScene().name.Equals("EarthFarm"))
            {
                myPanel.enabled = false;
                seasonPanel.enabled = false;
            }
            else
            {




                myPanel.enabled = true;
                seasonPanel.enabled = true;

                // A new game advances the clock 18 hours once, on the first tick that gets this
                // far.
                if (startOfGame)
                {
                    intance.currentDateTime.addHour(18);
                    startOfGame = false;
                }
                // Hours 6 to 9 give part 0, 10 to 12 part 1, 13 to 15 part 2 and 16 to 19 part 3.
                // At other hours dayIndex keeps its last value.
                if (currentDateTime.Hour >= 6 && currentDateTime.Hour < 10)
                {
                    dayIndex = 0;
                }
                else if (currentDateTime.Hour >= 10 && currentDateTime.Hour < 13)
                {
                    dayIndex = 1;
                }
                else if (currentDateTime.Hour >= 13 && currentDateTime.Hour < 16)
                {
                    dayIndex = 2;
                }
                else if (currentDateTime.Hour >= 16 && currentDateTime.Hour < 20)
                {
                    dayIndex = 3;
                }

                if (currentDateTime.Hour >= 6 && currentDateTime.Hour < 20)
                {
                    DayStart();
                }
                else if (currentDateTime.Hour >= 20 || currentDateTime.Hour < 6)
                {
                    NightStart();
                }

                // OnApplicationPause sets paused, so no minute passes while the app is in the
                // background.
                if (!paused)
                {
                    currentDateTime.addMinute();
                }

                // Labels refresh only on ticks that land on a whole ten minutes, such as 06:10 or
                // 06:20.
                if (currentDateTime.Minute % 10 == 0)
                {
                    UpdateUI();
                }

                
                // Reaching 01:00 ends the day: the player's die handler runs, then nextDay moves
                // the clock to 05:55.
                if (currentDateTime.Hour == 1)
                {
                    Player.intance.OnPlayerDie();
                    nextDay();
                }
            }
        }
    }

    public void DayStart()
    {

        // The sprite name is assigned only when it differs from the current one.
        if (daySprite.spriteName != dayNames[dayIndex])
        {
            daySprite.spriteName = dayNames[dayIndex];
            print("**==>Day Start");
        }

        // rainCheck is false only until the day's first prediction, so the weather is rolled once.
        // A day predicted to rain then reloads the stored flag each tick, and a dry day does
        // neither.
        if (rainCheck == false && weatherCheck == false)
        {
            PredictTodayWeather();
        }else if(weatherCheck == true)
        {
            loadTodayWeather();
        }

    }

    public void NightStart()
    {
        if (daySprite.spriteName != nightNames[nightIndex])
        {
            daySprite.spriteName = nightNames[nightIndex];
            print("Night Start");
        }

    }


    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            paused = true;

        }
        else
        {
            paused = false;
        }
    }

    /// <summary>
    /// Chances of rain for the daily roll are Spring 15%, Summer 5%, and Fall and Odd 10%. Winter
    /// always snows and never rains, and any other season has neither.
    /// </summary>
    void PredictTodayWeather()
    {
        rainCheck = true;
        RainTime = false;
        snowTime = false;
        if (currentDateTime.seasonName == SeasonName.Spring)
        {
            snowTime = false;
            if (Random.Range(0, 1.0f) <= 0.15f)
            {
                RainTime = true;
            }
            else
            {
                RainTime = false;
            }
        }
        else if (currentDateTime.seasonName == SeasonName.Summer)
        {
            snowTime = false;
            if (Random.Range(0, 1.0f) <= 0.05f)
            {
                RainTime = true;
            }
            else
            {
                RainTime = false;
            }
        }
        else if (currentDateTime.seasonName == SeasonName.Fall)
        {
            snowTime = false;
            if (Random.Range(0, 1.0f) <= 0.10f)
            {
                RainTime = true;
            }
            else
            {
                RainTime = false;
            }
        }
        else if (currentDateTime.seasonName == SeasonName.Winter)
        {
            RainTime = false;
            snowTime = true;
            Debug.Log(RainTime);
        }
        else if (currentDateTime.seasonName == SeasonName.Odd)
        {
            snowTime = false;
            if (Random.Range(0, 1.0f) <= 0.10f)
            {
                RainTime = true;
            }
            else
            {
                RainTime = false;
            }
        }
        else
        {
            snowTime = false;
            RainTime = false;
        }

        if (RainTime)
        {
            // A rainy day stores the current date so that GetLastRainDateTime can return it later.
            PlayerPrefs.SetString(STR_LAST_RAIN_DAY, JsonUtility.ToJson(intance.currentDateTime));
            rainSprite.gameObject.SetActive(true);
        }
        else
        {
            rainSprite.gameObject.SetActive(false);
        }

        // The result goes into player data, so a reload picks up the same weather through
        // loadTodayWeather.
        weatherCheck = RainTime;
        PlayerDataManager.intance.playerData.rainCheck = weatherCheck;
    }

    private void loadTodayWeather()
    {
        weatherCheck = PlayerDataManager.intance.playerData.rainCheck;
        if (weatherCheck == true)
        {
            rainSprite.gameObject.SetActive(true);
            RainTime = true;
        }
        else
        {
            rainSprite.gameObject.SetActive(false);
            RainTime = false;
        }
    }

    /// <summary>
    /// When no rain date has been stored, a fixed default date is parsed instead.
    /// </summary>
    public GameDateTime GetLastRainDateTime()
    {
        string defValue = "{\"_date\":0,\"currentSession\":0,\"_year\":0,\"_dayOfYear\":0}";
        return JsonUtility.FromJson<GameDateTime>(PlayerPrefs.GetString(STR_LAST_RAIN_DAY, defValue));
    }

    public static void saveData()
    {
        // This is the same key LoadDayCycleData reads, so the player name must match on load.
        PlayerPrefs.SetString(PlayerDataManager.intance.playerData.PlayerName + "DayCycleDate", JsonUtility.ToJson(intance.currentDateTime));
    }

    public void nextDay()
    {
        // The pause flag is forced on during the jump and restored to its earlier value
        // afterwards.
        bool ispause = GameManager.isGamePause;
        GameManager.isGamePause = true;

        MusicPlaylist.intance.myAudio.Stop();
        MusicPlaylist.intance.isPlaying = false;

        // Clearing both flags makes the next DayStart roll fresh weather.
        rainCheck = false;
        weatherCheck = rainCheck;

        // Before 02:00 the clock moves to about 05:55 on the same date. Later it rolls to the next
        // full hour and adds the hours left from the hour it started in up to 30, which is 06:00
        // on the next date.
        int hour = currentDateTime.Hour;
        if (currentDateTime.Hour < 2)
        {
            currentDateTime.addMinute(55 - currentDateTime.Minute);
            currentDateTime.addHour(5 - currentDateTime.Hour);
        }
        else
        {
            // Example: from 22:30, adding 30 minutes gives 23:00, and adding 29 - 22 = 7 hours
            // gives 06:00 on the next date.
            currentDateTime.addMinute(60 - currentDateTime.Minute);
            currentDateTime.addHour(29 - hour);
        }

        dateLabel.text = currentDateTime.ToString();
        Titlesummarys = "DAY " + currentDateTime.Date.ToString() + " OF " + currentDateTime.seasonName.ToString().ToUpper() + " YEAR " + (currentDateTime.Year + 1).ToString();
        Titlesummary.text = Titlesummarys;
        seisonLable.text = seasonNames[intance.currentDateTime.currentSession];

        GameManager.isGamePause = ispause;
    }
    

    /// <summary>
    /// PlayerName and the counters are used as given. The Session argument is replaced by the
    /// current title summary, and the active scene name is added to the saved data.
    /// </summary>
    public void SaveFile(string Session, string PlayerName, string Coin, string Frishies, string Smellos, string Trader, string Weedles, string Pirate, string Zores)
    {
        Session = Titlesummarys;
        // The file name comes from the "newgame" PlayerPrefs value, in a User folder under
        // persistent data.
        string filename = Application.persistentDataPath + "//User//" + PlayerPrefs.GetString("newgame");
        if (!Directory.Exists(Application.persistentDataPath + "/User"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/User");
        }

        FileStream File;
        if(System.IO.File.Exists(filename))
        {
            File = System.IO.File.OpenWrite(filename);
        } else
        {
            File = System.IO.File.Create(filename);
        }

        GameData data = new GameData(Session, PlayerName, SceneManager.GetActiveScene().name, Coin, Frishies, Smellos, Trader, Weedles, Pirate, Zores);

        // GameData is written with BinaryFormatter, so it must be a serializable type.
        BinaryFormatter binaryFromatter = new BinaryFormatter();
        binaryFromatter.Serialize(File, data);
        File.Close();
    }
}
