/*
 * Yes/no confirmation panel for leaving through a cave exit: show rebinds both buttons, sets the
 * text and opens the panel by playing its tween, and yes records the door index and loads the
 * named scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaveExitDoorMessage : MonoBehaviour {
    public static CaveExitDoorMessage intance;
    public UIButton yesBtn;
    public UIButton noBtn;
    public UILabel messagelbl;
    public UITweener tweener;
    public bool isPlaying = false;
    public bool isopen = false;
    // Use this for initialization
    void Start() {
        if (intance == null)
        {
            intance = this;
        }
        EventDelegate.Add(tweener.onFinished, () => {
            isPlaying = false;
            // isopen and GameManager.isMenuOpen change only when the tween ends, so they keep
            // their old values while it plays.
            isopen = !isopen;
            GameManager.isMenuOpen = isopen;
        });
    }

    public void toogle()
    {
        // Calls made while the tween is running are dropped, so a second click cannot reverse it
        // midway.
        if (isPlaying)
            return;

        isPlaying = true;
        tweener.Toggle();

    }

    public void show(string message,int index,string scence)
    {
        yesBtn.onClick.Clear();
        EventDelegate.Add(yesBtn.onClick, () => {
            GameManager.currentDoorIndex = index;
            GameManager.intance.loadSceneByName(scence);
            toogle();
         
            
        });

        noBtn.onClick.Clear();
        EventDelegate.Add(noBtn.onClick, () => {
            toogle();
        });


        messagelbl.text = message;
        toogle();
    }
}
