/*
 * Shows one message in a dialog whose OK button closes it, mirroring the open state into
 * GameManager.isMenuOpen. toogle is ignored while the tween runs; Start registers the onFinished
 * handler that clears isPlaying.
 */
using System;
using UnityEngine;

public class MessageDialog : MonoBehaviour {

    public static MessageDialog intance;
    public UIButton okBtn;
    public UILabel messagelbl;
    public UITweener tweener;
    public Boolean isPlaying;
    public Boolean isopen;
	// Use this for initialization
	void Start () {

        if ( intance == null)
        {
            intance = this;
        }

        EventDelegate.Add(tweener.onFinished, delegate () {
            isPlaying = false;
        });
	}


	public void toogle () {
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        isopen = !isopen;
        GameManager.isMenuOpen = isopen;
        tweener.Toggle ();
	}
    public void show(string message)
    {
        // Clearing first keeps a single close handler however often show is called.
        okBtn.onClick.Clear();

        EventDelegate.Add(okBtn.onClick, delegate () {
            toogle();
        });
        this.messagelbl.text = message;

        // An open dialog only takes the new message; toggling would close it.
        if (!isopen)
        {
            toogle();
        }
    }

}
