/*
 * Control that hides itself in the flight deck and farming area scenes. After a confirm dialog, it
 * moves the calendar forward, refreshes the UI, wakes the player and loads the spaceship scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CropDemo : MonoBehaviour {
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		if(SceneManager.GetActiveScene().name == "01SpaceShipFlightdeck" || SceneManager.GetActiveScene().name == "02FarmingArea")
        {
            this.gameObject.SetActive(false);
        }
	}

	public void ChangeSession(){
		ConfirmDialog.intance.show ("Are you sure to Change Season ?\n\n It affect your Crops and Tree.\n Player will spawn in Spceship.", new UnityEngine.Events.UnityAction(delegate{
			GameManager.currentDoorIndex = 0;
			DayCycle.intance.currentDateTime._date = 0;
			// The date field is zeroed first, then the clock advances by the season's day count
			// less the current Date.
			DayCycle.intance.currentDateTime.addDay (DayCycle.intance.currentDateTime.season.totalDay - DayCycle.intance.currentDateTime.Date);
			DayCycle.intance.UpdateUI ();
			Player.intance.PlayerAwake();
            PixelCrushers.SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");   // was SpaceShip_Interior@Spawn_Morning: no such scene
		}));
	}
}
