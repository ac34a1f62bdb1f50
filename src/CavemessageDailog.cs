/*
 * Single-button message shown when the player touches a cave door; its ok button opens the level
 * picker and closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CavemessageDailog : MonoBehaviour {
    public static CavemessageDailog intance;
    public UIButton okBtn;
    public UILabel messagelbl;
    public UITweener tweener;
    public bool isPlaying = false;
    public bool isopen = false;

    // Use this for initialization
    void Start () {
        if (intance == null)
        {
            intance = this;
        }
        EventDelegate.Add(tweener.onFinished, () => {
            isPlaying = false;
        });
    }

    public void toogle()
    {
        if (isPlaying)
            return;

        isPlaying = true;
        // Unlike the other two panels, isopen and GameManager.isMenuOpen flip when the tween
        // starts, not when it ends.
        isopen = !isopen;
        GameManager.isMenuOpen = isopen;
        tweener.Toggle();

    }

    public void show(string message)
    {
        okBtn.onClick.Clear();
        EventDelegate.Add(okBtn.onClick, () => {
            // The picker's show runs first, and this panel closes after it.
            Cavemessage.intance.show();
            
            toogle();

        });

        messagelbl.text = message;
        toogle();
    }

}
