/*
 * Each frame, keeps the AudioSource playing while DayCycle reports rain in scenes whose name lacks
 * "Level", and stops it otherwise. Start must cache the source first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RainAudio : MonoBehaviour {

	// Use this for initialization
	AudioSource RainsAudio;
	void Start () {
	
		RainsAudio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (DayCycle.RainTime)
		{
			if (!SceneManager.GetActiveScene().name.Contains("Level"))
			{
				if (!RainsAudio.isPlaying)
				{
			
					RainsAudio.Play();	
				}

			}
			
		}

		if (SceneManager.GetActiveScene().name.Contains("Level") || !DayCycle.RainTime)
		{
			RainsAudio.Stop();
		}
		
	}
}
