/*
 * Moves from the continue-game menu into a scene, fading a black cover around each load. Each
 * public button handler starts a coroutine with the same pattern: show the panel, run the cover's
 * FadeIn, ask the Pixel Crushers save system to load a scene, run FadeIn again, then hide the
 * panel and reset the Loader slider. Continuing a game first loads player data, then picks the
 * target scene and spawnpoint from the location saved in PlayerPrefs. Other handlers go to the
 * menu, a new game, or reload this scene. Awake hides the loading text and stores the persistent
 * data path in a static field other classes can read.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;
using PixelCrushers;

public class ContinueGame : MonoBehaviour
{
    public Slider Loader;
    public Canvas panel;
    /// <summary>
    /// Set in Awake from Application.persistentDataPath, so it stays null until an instance of this
    /// component has woken up.
    /// </summary>
    public static string savePath;
    private GameObject blackscene;

    /// <summary>
    /// Every transition yields on this cover's FadeIn coroutine twice, before and after the scene
    /// load request, so each step waits for the fade to finish.
    /// </summary>
    [SerializeField]
    public Fadeimagesprite m_blackScreenCover = null;
    [SerializeField] TextMeshProUGUI loadingText = null;
    [SerializeField] private Slider sliderBar = null;

    // Start is called before the first frame update
    private void Start()
    {
    }
    /// <summary>
    /// Button entry point for continuing; the work runs as a coroutine because each fade has to be
    /// awaited with yield.
    /// </summary>
    public void loading(){
        StartCoroutine(Loadinggame());
    }
    System.Collections.IEnumerator Loadinggame()
    {
        // GameObject.Find only returns active objects, so this relies on the scroll view still
        // being active when the button is pressed.
        GameObject.Find("Scroll View").SetActive(false);
        panel.enabled = true;
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        // Player data is loaded before the scene is requested, while the location checked below is
        // read from PlayerPrefs, not from that data.
        PlayerDataManager.intance.LoadPlayerData();
        // Each branch compares the saved location with an exact, case-sensitive name and loads
        // "scene@spawnpoint", where the part after @ names the spawnpoint the save system places
        // the player at. For example "A2" loads scene A2 at TeleportTarget. If the key was never
        // saved, GetString returns an empty string, no branch matches, no scene is loaded and
        // willSpawn is left unchanged, but the fades still run and the panel is still hidden.
        if (PlayerPrefs.GetString("playerLocation").Equals("Spaceship_Interior"))
        {
            PixelCrushers.SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");
            // Every matching branch sets this flag, so it is true whenever this coroutine
            // requested a scene load.
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("02FarmingArea"))
        {
            PixelCrushers.SaveSystem.LoadScene("02FarmingArea@FarmingArea");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Framing_Area2"))
        {
            PixelCrushers.SaveSystem.LoadScene("Framing_Area2@FarmingArea");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A0"))
        {
            PixelCrushers.SaveSystem.LoadScene("A0@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A1"))
        {
            PixelCrushers.SaveSystem.LoadScene("A1@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A2"))
        {
            PixelCrushers.SaveSystem.LoadScene("A2@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("A3"))
        {
            PixelCrushers.SaveSystem.LoadScene("A3@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B0"))
        {
            PixelCrushers.SaveSystem.LoadScene("B0@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B1"))
        {
            PixelCrushers.SaveSystem.LoadScene("B1@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B2"))
        {
            PixelCrushers.SaveSystem.LoadScene("B2@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("B3"))
        {
            PixelCrushers.SaveSystem.LoadScene("B3@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C0"))
        {
            PixelCrushers.SaveSystem.LoadScene("C0@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C1"))
        {
            PixelCrushers.SaveSystem.LoadScene("C1@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C2"))
        {
            PixelCrushers.SaveSystem.LoadScene("C2@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("C3"))
        {
            PixelCrushers.SaveSystem.LoadScene("C3@TeleportTarget");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("ARMOR"))
        {
            PixelCrushers.SaveSystem.LoadScene("ARMOR@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("BEACH"))
        {
            PixelCrushers.SaveSystem.LoadScene("BEACH@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("FARM"))
        {
            PixelCrushers.SaveSystem.LoadScene("FARM@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GENERAL"))
        {
            PixelCrushers.SaveSystem.LoadScene("GENERAL@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GIRLS"))
        {
            PixelCrushers.SaveSystem.LoadScene("GIRLS@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("GUYS"))
        {
            PixelCrushers.SaveSystem.LoadScene("GUYS@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("SEEDS"))
        {
            PixelCrushers.SaveSystem.LoadScene("SEEDS@Inside");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level1"))
        {
            // Level locations all enter at CaveEntrance, just as the building names above all
            // enter at Inside.
            PixelCrushers.SaveSystem.LoadScene("Level1@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level2"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level2@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level3"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level3@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level4"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level4@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level5"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level5@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level6"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level6@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level7"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level7@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level8"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level8@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level9"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level9@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("Level10"))
        {
            PixelCrushers.SaveSystem.LoadScene("Level10@CaveEntrance");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("01SpaceShipFlightdeck"))
        {
            PixelCrushers.SaveSystem.LoadScene("01SpaceShipFlightdeck@FlightDeck");
            GameManager.willSpawn = true;
        }
        else if (PlayerPrefs.GetString("playerLocation").Equals("EarthFarm"))
        {
            PixelCrushers.SaveSystem.LoadScene("EarthFarm@Teleport");
            GameManager.willSpawn = true;
        }
        // Reached whether or not a branch matched; the panel is hidden and the slider zeroed so
        // the next transition starts from an empty bar.
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        panel.enabled = false;
        Loader.value = 0f;
    }
    /// <summary>
    /// Awake runs before any button can trigger a load, so savePath is set and the loading text is
    /// hidden by the time one of the coroutines starts.
    /// </summary>
    private void Awake()
    {
        loadingText.enabled = false;
        savePath = Application.persistentDataPath;
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Plays the menu click through the menuclick component and then returns to MenuScreen with the
    /// same fade pattern as the other transitions.
    /// </summary>
    public void backBtn(){
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        StartCoroutine(LoadMenuScreen());
    }
    IEnumerator LoadMenuScreen()
    {
        GameObject.Find("Scroll View").SetActive(false);
        panel.enabled = true;
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        PixelCrushers.SaveSystem.LoadScene("MenuScreen");
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        panel.enabled = false;
        Loader.value = 0f;
    }
    /// <summary>
    /// New-game entry point: the Image under BlackScene is enabled before the fade starts, and the
    /// NewGame scene is loaded by LoadNewScene.
    /// </summary>
    public void PlayerSelected()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        GameObject.Find("BlackScene").GetComponentInChildren<Image>().enabled = true;
        Debug.Log("Click");
        StartCoroutine(LoadNewScene());

    }
    IEnumerator LoadNewScene()
    {
        panel.enabled = true;
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        PixelCrushers.SaveSystem.LoadScene("NewGame");
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        panel.enabled = false;
        Loader.value = 0f;
    }
    /// <summary>
    /// Public and returning IEnumerator, so a caller has to pass it to StartCoroutine on an active
    /// MonoBehaviour; calling it directly runs none of its body.
    /// </summary>
    public IEnumerator ReloadContinueScene()
    {
        panel.enabled = true;
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        PixelCrushers.SaveSystem.LoadScene("ContinueGame");
        yield return StartCoroutine(m_blackScreenCover.FadeIn());
        panel.enabled = false;
        Loader.value = 0f;
    }
}
