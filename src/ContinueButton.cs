/*
 * Save-slot continue button: stores the button's text and the slot's player scene in PlayerPrefs,
 * then starts loading through the ContinueGame object.
 */
using UnityEngine;
using UnityEngine.UI;

public class continuebutton : MonoBehaviour {

    public Text buttonpress;
	public MyButton MyButton;
	public string myPlayerScene;
	public int fileIndex;


	public Fadeimagesprite m_blackScreenCover;
    // Use this for initialization
    void Start () {
	}

    // Update is called once per frame
    void Update() {
      
		// Keeps copying each frame while myPlayerScene is empty, so it fills in once MyButton's
		// playerScene has a value.
		if (myPlayerScene.Equals(string.Empty) && this.MyButton != null) {
			myPlayerScene = this.MyButton.playerScene;
		}
	}
			
 

	public void buttonclick()
	{
		PlayerPrefs.SetString("newgame", this.buttonpress.text);
		PlayerPrefs.SetString("playerLocation", this.myPlayerScene);

		GameObject.Find ("ContinueGame").GetComponent<ContinueGame> ().loading ();

        Debug.Log("button>>>>>>>>" + PlayerPrefs.GetString("newgame"));
        Debug.Log("button>>>>>>>>" + PlayerPrefs.GetString("newgame"));
    }

}
