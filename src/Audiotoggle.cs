/*
 * Ties a volume slider to the Toggle on the same object: Start loads the saved music, sound or
 * ambiance volume into the slider, and Update holds the slider at zero while the toggle is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audiotoggle : MonoBehaviour
{
	public Slider mainSlider;

	private Toggle sound;

	public bool turnedOff;

	public bool isMusic;

	public bool isSound;

	public bool isAmbiance;
		
	// Use this for initialization
	void Start ()
	{
		sound = GetComponent<Toggle>();

		if (isMusic)
		{
			mainSlider.value = PlayerDataManager.intance.playerData.musicVolume;
		}

		if (isSound)
		{
			mainSlider.value = PlayerDataManager.intance.playerData.soundVolume;
		}

		if (isAmbiance)
		{
			mainSlider.value = PlayerDataManager.intance.playerData.ambienctVolume;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (sound.isOn == true)
		{
			// Runs once per off-to-on change and restores the saved volume, not the slider's value
			// from before muting; clearing turnedOff lets later slider moves stick instead of
			// being overwritten each frame.
			if (turnedOff == true)
			{
				if (isMusic)
				{
					mainSlider.value = PlayerDataManager.intance.playerData.musicVolume;
				}

				if (isSound)
				{
					mainSlider.value = PlayerDataManager.intance.playerData.soundVolume;
				}

				if (isAmbiance)
				{
					mainSlider.value = PlayerDataManager.intance.playerData.ambienctVolume;
				}

				turnedOff = false;
			}


		}
		else
	    {
			turnedOff =true;
		    mainSlider.value = 0f;
		}
	}
}
