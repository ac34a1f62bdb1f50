/*
 * A save-file button defaults its scene to "Spaceship_Interior" and deletes its file through a
 * hold-to-fill gauge. While deleteFillStart's flag is set, the fill grows; once full, the file at
 * fileIndex is deleted and the continue scene reloads.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyButton : MonoBehaviour {

	public Text playername;
	public Text Session;
	public Text Coin;
	public Text Frishies;
	public Text Smellos;
	public Text Trader;
	public Text Weedles;
	public Text Pirate;
	public Text Zores;
	public string playerScene;
	public int fileIndex;
	public bool startDeleteFill = false;
	public Image fillImage;

	void Start () {

		if (string.IsNullOrEmpty (playerScene)) {
			playerScene = "Spaceship_Interior";
			this.transform.parent.GetComponent<continuebutton> ().myPlayerScene = playerScene;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (startDeleteFill) {
			// At 0.05 per frame an empty fill reaches 1 after 20 frames; Image clamps fillAmount
			// to 0..1, so shrinking stops at empty.
			fillImage.fillAmount += 0.05f;
			if (fillImage.fillAmount >= 1) {
				startFileDelete ();
			}
		} else {
			fillImage.fillAmount -= 0.05f;
		}
	}

	public void startFileDelete(){
		FindObjectOfType<PopulatePlayerList> ().DeleteFile (fileIndex);
		FindObjectOfType<ContinueGame> ().StartCoroutine (FindObjectOfType<ContinueGame> ().ReloadContinueScene ());
	}

	public void deleteFillStart(){
		startDeleteFill = true;
	}

	public void deleteFillStop(){
		startDeleteFill = false;
	}
}
