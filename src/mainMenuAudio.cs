using UnityEngine;

/// <summary>
/// Main menu music. While an instance lives, MusicPlaylist does not start its own tracks.
/// </summary>
public class mainMenuAudio : MonoBehaviour
{
    public static mainMenuAudio instance;

    void Awake()
    {
        instance = this;
        GetComponent<AudioSource>().loop = true;
    }

    void OnDestroy()
    {
        // Leaving the menu scene destroys this object and lets the game music play.
        if (instance == this)
        {
            instance = null;
        }
    }
}
