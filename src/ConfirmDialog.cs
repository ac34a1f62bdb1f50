/*
 * Shows a yes/no confirmation panel with a message and opens or closes it by toggling a tween;
 * toggles are ignored while the tween plays.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConfirmDialog : MonoBehaviour
{
    /// <summary>
    /// The first instance to run Start is kept; later ones leave it unchanged.
    /// </summary>
    public static ConfirmDialog intance;
    public UIButton yesBtn;
    public UIButton noBtn;
    public UILabel messagelbl;
    public UITweener tweener;

    public bool isPlaying = false; 
    public bool isopen = false; 
    void Start()
    {
        if (intance == null)
        {
            intance = this;
        }
        // Clearing isPlaying when the tween ends lets toggle work again.
        EventDelegate.Add(tweener.onFinished, delegate ()
        {
            isPlaying = false;
        });
    }

    public void toogle() {
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;

        isopen = !isopen;
        GameManager.isMenuOpen = isopen;
        tweener.Toggle();
    }

    public void show(string message,UnityAction onYes)
    {
        // Clearing first keeps callbacks from earlier show calls from also firing.
        yesBtn.onClick.Clear();
        EventDelegate.Add(yesBtn.onClick, delegate ()
        {
            onYes();
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
            toogle();
        });
        noBtn.onClick.Clear();
        EventDelegate.Add(noBtn.onClick, delegate ()
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Close();
            toogle();
        });
        messagelbl.text = message;
        toogle();
    }
}
