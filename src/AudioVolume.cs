using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Copies the slider value to the AudioSource volume every frame. The slider range is used as is,
/// and AudioSource clamps volume to 0..1.
/// </summary>
public class AudioVolume : MonoBehaviour {

    AudioSource backgrounmusic;
   public Slider mainSlider;


    // Use this for initialization
    void Start () {

        backgrounmusic = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {

        // Throws every frame if the GameObject has no AudioSource or no slider is assigned.
        backgrounmusic.volume = mainSlider.value;
	}
}
