/*
 * Loops background music with a coroutine that picks a random clip, waits 3 seconds and plays it.
 * Once the AudioSource stops, the coroutine restarts itself with a new pick. Update starts the
 * loop when nothing else is playing and sets the mute state by scene name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class MusicPlaylist : MonoBehaviour {

	public static MusicPlaylist intance;
	public List<AudioClip> audiomusic;
	public List<AudioClip> morningmusic;
	public AudioSource myAudio;
	public AudioSource wakeUpAudio;
	public int value;
	public IEnumerator sound;
	public bool isPlaying = false;



	// Use this for initialization
	void Start ()
	{
		if (intance == null) {
			intance = this;
		}
		myAudio = this.GetComponent<AudioSource> ();
		sound = Sounds (true);

	}

	public void Musics ()
	{
		StartCoroutine(Sounds(true));
	}

	public IEnumerator Sounds (bool newTrack)
	{
		Debug.Log ("UnityEngine.Random.Range(0, 5) " + UnityEngine.Random.Range (0, audiomusic.Count));
		isPlaying = true;

		if (newTrack) {
			value = UnityEngine.Random.Range (0, audiomusic.Count);
			myAudio.clip = audiomusic [value];
		}
		yield return new WaitForSeconds(3);
		myAudio.Play ();

		yield return new WaitUntil (() => myAudio.isPlaying == false);

		isPlaying = false;

		if (!isPlaying) {
			StartCoroutine (Sounds (true));
		}
	}

	void Update ()
	{
		// Music starts only when there is no mainMenuAudio instance, no track is running, the
		// wake-up audio is silent, and the scene is neither 01SpaceShipFlightdeck nor
		// 02FarmingArea.
		if ((bool)(mainMenuAudio.instance) == false && isPlaying == false) {
			if (SceneManager.GetActiveScene ().name.Equals ("01SpaceShipFlightdeck") == false || wakeUpAudio.isPlaying) {
				if (SceneManager.GetActiveScene ().name.Equals ("02FarmingArea") == false && !wakeUpAudio.isPlaying ) {
					StartCoroutine ("Musics");
				}
			}
		} 
		if (SceneManager.GetActiveScene ().name.Equals ("01SpaceShipFlightdeck") || SceneManager.GetActiveScene ().name.Equals ("02FarmingArea")) {
			myAudio.mute = true;
		} else if (SceneManager.GetActiveScene ().name.Equals ("LoadingScreen") == false) {
			myAudio.mute = false;
		}
	}


}
