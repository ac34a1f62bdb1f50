/*
 * Once the player and its saved data exist, enables or hides each suit button by its matching
 * suitsUnlocked flag. The component is exposed through the static instance field.
 */
using UnityEngine;

public class playerDressController : MonoBehaviour
{
	public GameObject[] suitButtons;
	public static playerDressController instance;
	public bool init;
	void Awake()
	{

	}
	void Start()
	{
		instance = this;
		Debug.Log(instance.gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		if (Player.intance && PlayerDataManager.intance && PlayerDataManager.intance.playerData != null && !init)
		{

			// Setting init makes this run only once, so later unlocks need a direct call to
			// updateDressButtons.
			init = true;
			updateDressButtons();

	
		}
	}

	public void updateDressButtons()
	{
       

        // suitButtons[x] pairs with suitsUnlocked[x]. Each button needs at least four children,
        // because children 2 and 3 are toggled.
        for (int x = 0; x < suitButtons.Length; x++)
        {
			Debug.Log(PlayerDataManager.intance.playerData.suitsUnlocked[x]);
			suitButtons[x].GetComponent<BoxCollider>().enabled = PlayerDataManager.intance.playerData.suitsUnlocked[x];
			suitButtons[x].GetComponent<UISprite>().enabled = PlayerDataManager.intance.playerData.suitsUnlocked[x];
			suitButtons[x].transform.GetChild(2).gameObject.SetActive(PlayerDataManager.intance.playerData.suitsUnlocked[x]);
			suitButtons[x].transform.GetChild(3).gameObject.SetActive(PlayerDataManager.intance.playerData.suitsUnlocked[x]);
		}
	}
}
