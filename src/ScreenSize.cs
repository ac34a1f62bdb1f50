/*
 * Shows one of two scene buttons, found by name, so that only the control for the other display
 * mode is visible. Full and Small switch the resolution and swap the buttons, and Update swaps
 * them again whenever Screen.fullScreen changes from the value it last saw.
 */
using UnityEngine;

public class ScreenSize : MonoBehaviour {
    public GameObject full;
    public GameObject small;
    /// <summary>
    /// The last fullscreen state seen; Update compares against it so the swap happens only on a
    /// change.
    /// </summary>
    public bool  isFullScreen;


    // Use this for initialization
    void Start () {
     
        full = GameObject.Find("fullsize");
        small = GameObject.Find("smallsize");
        if (!Screen.fullScreen)
        {
            // Find returns null when no object has that name, so each button is checked before
            // use.
            if (small)
            {
                small.SetActive(false);
            }
                
            if (full)
            {
                full.SetActive(true);
            }
        }
        else
        {
            if (full)
            {
                full.SetActive(false);
            }
                
            if (small)
            {
                small.SetActive(true);
            }
        }
        isFullScreen = Screen.fullScreen;
    }

    public void Full()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
       // Unlike Start and Update, these handlers use both buttons without null checks.
       full.SetActive(false);
        // Fullscreen at 1366x768; Small goes back to a 1280x768 window.
        Screen.SetResolution(1366, 768, true);
        small.SetActive(true);
    }

    public void Small()
    {
        GameObject.Find("menuclick").GetComponent<menuclick>().Click();
        print("Screen" + Screen.currentResolution);
        
        small.SetActive(false);
        Screen.SetResolution(1280, 768, false);
        full.SetActive(true);
    }
    // Update is called once per frame
    void Update () {
        if (isFullScreen != Screen.fullScreen)
        {
            if (!Screen.fullScreen)
            {
                if (small)
                    small.SetActive(false);
                if (full)
                    full.SetActive(true);
            }
            else
            {
                if (full)
                    full.SetActive(false);
                if (small)
                    small.SetActive(true);
            }
            isFullScreen = Screen.fullScreen;
        }
    }
}
