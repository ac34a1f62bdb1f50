using System;
using UnityEngine;

/// <summary>
/// Help message dialog with a title, opened from a vendor chat; the OK button closes it.
/// </summary>
public class HelpScript : MonoBehaviour
{
    public static HelpScript intance;
    public UIButton okBtn;
    public UILabel titlelbl;
    public UILabel messagelbl;
    public UITweener tweener;
    public Boolean isPlaying;
    public Boolean isopen;

    void Start()
    {
        if (intance == null)
        {
            intance = this;
        }

        EventDelegate.Add(tweener.onFinished, delegate ()
        {
            isPlaying = false;
        });
    }

    /// <summary>
    /// Calls made during a tween are dropped, so the menu flag stays in step with what is shown.
    /// </summary>
    public void toogle()
    {
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        isopen = !isopen;
        GameManager.isMenuOpen = isopen;
        tweener.Toggle();
    }

    public void show(string message, string title)
    {
        // Cleared first so OK closes the dialog once and does not stack toggles from earlier
        // messages.
        okBtn.onClick.Clear();
        EventDelegate.Add(okBtn.onClick, delegate ()
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
            toogle();
        });
        titlelbl.text = title;
        messagelbl.text = message;

        toogle();
    }
}
