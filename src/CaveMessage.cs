/*
 * Level picker panel opened from the cave entrance dialog. show rebinds each of ten buttons. The
 * button for the scene that is already active just closes the panel. Any other button saves game
 * data, loads LevelN at its CaveEntrance spawnpoint through the Pixel Crushers save system, plays
 * the close sound and closes the panel. Exitbtn does the same for the cave exit in A1. The panel
 * opens and closes by toggling one tween, and its open state flips only when that tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cavemessage : MonoBehaviour {
    /// <summary>
    /// Set by the first instance whose Start runs; later instances leave it unchanged, and it is
    /// null until then.
    /// </summary>
    public static Cavemessage intance;
    /// <summary>
    /// Level1 through Level10 map to scenes Level1 through Level10 through the names written out in
    /// show.
    /// </summary>
    public UIButton Level1;
    public UIButton Level2;
    public UIButton Level3;
    public UIButton Level4;
    public UIButton Level5;
    public UIButton Level6;
    public UIButton Level7;
    public UIButton Level8;
    public UIButton Level9;
    public UIButton Level10;
    public UILabel messagelbl;
    public UILabel FromBtnLabel;
    public UILabel ToBtnLabel;
    public UITweener tweener;
    public bool isPlaying = false;
    /// <summary>
    /// Starts false and is flipped by every finished tween, so it matches the panel only if the
    /// panel starts closed.
    /// </summary>
    public bool isopen = false;
    // Use this for initialization
    void Start() {
        if (intance == null)
        {
            intance = this;
        }
        // This callback is the only place isPlaying is cleared, so if the tween never finishes,
        // toogle stays blocked.
        EventDelegate.Add(tweener.onFinished, () => {
            isPlaying = false;
            isopen = !isopen;
            GameManager.isMenuOpen = isopen;
        });
        
        
    }

    public void toogle()
    {
        // Dropping calls while animating keeps rapid clicks from reversing the tween halfway.
        if (isPlaying)
            return;

        isPlaying = true;
        tweener.Toggle();

    }

    public void show()
    {
        // Clearing first keeps repeated show calls from stacking handlers, which would otherwise
        // load a scene several times per click.
        Level1.onClick.Clear();
        EventDelegate.Add(Level1.onClick, () => {
            // Compares by scene name, so a click on the player's current level only closes the
            // panel, with no save and no load.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level1")
            {
                toogle();
            }
            else
            {
                // Every level button resets the door index to 0, unlike the exit dialog, which
                // passes its own door's index.
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();   // the next scene loads the player's data from the save
                // The string has the form scene@spawnpoint: scene Level1, spawnpoint CaveEntrance.
                PixelCrushers.SaveSystem.LoadScene("Level1@CaveEntrance");
                // GameObject.Find runs on each click and returns null if no active object is named
                // ClickSound, which makes the next line throw.
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                // noWakeUp is set on the GameManager instance, whereas currentDoorIndex is static.
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });

        Level2.onClick.Clear();
        EventDelegate.Add(Level2.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level2")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level2@CaveEntrance");
                GameManager.intance.noWakeUp = true;

                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                toogle();
            }

        });
        Level3.onClick.Clear();
        EventDelegate.Add(Level3.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level3")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level3@CaveEntrance");
                GameManager.intance.noWakeUp = true;
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                toogle();
            }

        });
        Level4.onClick.Clear();
        EventDelegate.Add(Level4.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level4")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level4@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        Level5.onClick.Clear();
        EventDelegate.Add(Level5.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level5")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level5@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        Level6.onClick.Clear();
        EventDelegate.Add(Level6.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level6")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level6@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        Level7.onClick.Clear();
        EventDelegate.Add(Level7.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level7")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level7@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        Level8.onClick.Clear();
        EventDelegate.Add(Level8.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level8")
            {
                toogle();
            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level8@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        Level9.onClick.Clear();
        EventDelegate.Add(Level9.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level9")
            {
                toogle();

            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level9@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });
        // The last button differs from the others only by scene name; adding an eleventh level
        // means a new field and another block like this one.
        Level10.onClick.Clear();
        EventDelegate.Add(Level10.onClick, () => {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level10")
            {
                toogle();

            }
            else
            {
                GameManager.currentDoorIndex = 0;
                GameManager.intance.saveData();
                PixelCrushers.SaveSystem.LoadScene("Level10@CaveEntrance");
                GameObject ClickSound = GameObject.Find("ClickSound");
                ClickSound.GetComponent<ClickSound>().Close();
                GameManager.intance.noWakeUp = true;
                toogle();
            }

        });

        // The label is cleared rather than filled, because the buttons carry the choices.
        messagelbl.text = string.Empty;
        // Opens the panel only if no tween is running; if one is, the new handlers are still bound
        // but the panel state does not change.
        toogle();
    }
    /// <summary>
    /// Unlike the level buttons, it has no current-scene check, so it always saves and loads A1 at
    /// the CAVES-EXIT spawnpoint.
    /// </summary>
    public void Exitbtn()

    {
        GameManager.currentDoorIndex = 0;
        GameManager.intance.saveData();
        PixelCrushers.SaveSystem.LoadScene("A1@CAVES-EXIT");
        GameObject ClickSound = GameObject.Find("ClickSound");
        ClickSound.GetComponent<ClickSound>().Close();
        GameManager.intance.noWakeUp = true;
        // Closes the panel after the load has started; if a tween is still running, this call is
        // ignored.
        toogle();
    }
}
