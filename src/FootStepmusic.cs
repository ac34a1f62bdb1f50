using UnityEngine;

/// <summary>
/// Footstep loop. The player enables the AudioSource while walking and disables it on stopping,
/// so the loop plays only while enabled.
/// </summary>
public class FootStepmusic : MonoBehaviour
{
    public static FootStepmusic intance;
    public AudioSource audio;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
        audio = GetComponent<AudioSource>();
        // Enabling a source with playOnAwake starts it, so each walk restarts the loop.
        audio.loop = true;
        audio.playOnAwake = true;
    }
}
