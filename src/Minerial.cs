/*
 * A breakable rock picks a random sprite on start and only responds to the "Pickage" action. That
 * action checks the player's saved collection level against the rock's lock id before starting the
 * cutRock coroutine. Each accepted hit raises and saves the player's mineral count and spends one
 * energy, but the rock only breaks once strogness is down to 1. When it breaks outside
 * Framing_Area, it spawns break and smoke effects and rolls one float to choose a single
 * collectable from either the Emerald table or the metal table. It then throws that item out and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Minerial : BasicObject {

	/// <summary>
	/// Compared against "MIN0" to "MIN9" in primaryAction; an id outside the set unlocked for the
	/// player's level only shows the too-low message.
	/// </summary>
	public string minerialLockId;
	public string rockType;
	public string rockId;
	public string stoneType;
	public string stoneId;
	/// <summary>
	/// Each Type/Id pair is passed as is to GameManager.createObjectOnTileM when the roll lands in
	/// that item's band; brass, silver, gold, magnesium and zinc share the rolls above 85.
	/// </summary>
	public string brassType;
	public string brassId;
	public string silverType;
	public string silverId;
	public string goldType;
	public string goldId;
	public string magnesiumType;
	public string magnesiumId;
	public string zincType;
	public string zincId;

	/// <summary>
	/// The fifteen Emerald pairs share the rolls up to 85, one band each, from Emeraldzero (above 1
	/// to 5) through Emeraldfourteen (above 81 to 85).
	/// </summary>
	public string EmeraldzeroType;
	public string EmeraldzeroId;
	public string EmeraldoneType;
	public string EmeraldoneId;
	public string EmeraldtwoType;
	public string EmeraldtwoId;
	public string EmeraldthreeType;
	public string EmeraldthreeId;
	public string EmeraldfourType;
	public string EmeraldfourId;
	public string EmeraldfiveType;
	public string EmeraldfiveId;
	public string EmeraldsixType;
	public string EmeraldsixId;
	public string EmeraldsevenType;
	public string EmeraldsevenId;
	public string EmeraldeightType;
	public string EmeraldeightId;
	public string EmeraldnineType;
	public string EmeraldnineId;
	public string EmeraldtenType;
	public string EmeraldtenId;
	public string EmeraldelevenType;
	public string EmeraldelevenId;
	public string EmeraldtwelveType;
	public string EmeraldtwelveId;
	public string EmeraldthirteenType;
	public string EmeraldthirteenId;
	public string EmeraldfourteenType;
	public string EmeraldfourteenId;




	/// <summary>
	/// Number of hits the rock takes: each hit while it is above 1 only decrements it, so a value
	/// of 3 breaks on the third hit, and 0 or 1 breaks on the first.
	/// </summary>
	public int strogness;

	public List<Sprite> rockCutSkeleton;
	public List<Sprite> rockCutSmoke;
	/// <summary>
	/// Start draws from this array, so it needs at least one sprite.
	/// </summary>
	public Sprite[] rockImages;


	void Start () {

		// Random.Range with int bounds excludes the upper bound, so every index from 0 to Length -
		// 1 can be picked.
		this.GetComponent<SpriteRenderer> ().sprite = rockImages [Random.Range (0, rockImages.Length)];

		// Sets the local position from the world position plus (0.5, -0.5), a half-unit shift
		// right and down expressed in the parent's space.
		this.transform.localPosition = this.transform.position + new Vector3 (0.5f, -0.5f);
		this.transform.localScale = new Vector3 (1, 1, 1);
	}

	/// <summary>
	/// Any action string other than "Pickage" does nothing. The level is read from PlayerPrefs
	/// under "Collectplayerlevel" followed by the stored "newgame" string, so each newgame value
	/// keeps its own level, and a missing key reads as 0.
	/// </summary>
	public override void primaryAction(string action) {
		if (action.Equals ("Pickage")) {
			Debug.Log(PlayerPrefs.GetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame")));
			// Each level unlocks a superset of the one below: 1 allows MIN0, MIN6 and MIN9; 2 adds
			// MIN5, MIN7 and MIN8; 3 adds MIN1 and MIN4; 4 adds MIN2 and MIN3. For example, at
			// level 2 a rock locked as MIN4 only shows the message.
			switch (PlayerPrefs.GetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"))) {
			case 0: 
				MessageDialog.intance.show("\nYou collection level is too low for this mineral.");
				break;
			case 1:
				if (minerialLockId.Equals("MIN0") ||  minerialLockId.Equals("MIN9") ||  minerialLockId.Equals("MIN6")) {
					Debug.Log("cutting mineral");
					StartCoroutine (cutRock ());
				}
				else {
					MessageDialog.intance.show ("\nYou collection level is too low for this mineral.");
				}
				break;
			case 2:
				if(minerialLockId.Equals("MIN5") || minerialLockId.Equals("MIN7") || minerialLockId.Equals("MIN8") || 	minerialLockId.Equals("MIN0") ||  minerialLockId.Equals("MIN9") ||  minerialLockId.Equals("MIN6")) {
					StartCoroutine (cutRock ());
				}
				else {
					MessageDialog.intance.show ("\nYou collection level is too low for this mineral.");
				}
				break;
			case 3:
				if(minerialLockId.Equals("MIN1") || minerialLockId.Equals("MIN4")|| minerialLockId.Equals("MIN5") || minerialLockId.Equals("MIN7") || minerialLockId.Equals("MIN8") || 	minerialLockId.Equals("MIN0") ||  minerialLockId.Equals("MIN9") ||  minerialLockId.Equals("MIN6")) {
					StartCoroutine (cutRock ());
				}
				else {
					MessageDialog.intance.show ("\nYou collection level is too low for this mineral.");
				}
				break;
			case 4:
				if(minerialLockId.Equals("MIN2") || minerialLockId.Equals("MIN3") || minerialLockId.Equals("MIN1") || minerialLockId.Equals("MIN4")|| minerialLockId.Equals("MIN5") || minerialLockId.Equals("MIN7") || minerialLockId.Equals("MIN8") || 	minerialLockId.Equals("MIN0") ||  minerialLockId.Equals("MIN9") ||  minerialLockId.Equals("MIN6")) {
					StartCoroutine (cutRock ());
				}
				else {
					MessageDialog.intance.show ("\nYou collection level is too low for this mineral.");
				}
				break;
			// Any level not listed, such as 5 or a negative value, cuts the rock without checking
			// its lock id.
			default:
				StartCoroutine (cutRock ());
				break;
			}

		}
	}

	/// <summary>
	/// Runs once per accepted hit. A hit that leaves the rock standing finishes without yielding;
	/// the breaking hit yields 0.1 seconds while the dropped item is thrown, so Destroy runs only
	/// after that wait.
	/// </summary>
	IEnumerator cutRock () {
		// The count rises and is saved under "minerals" on every hit, not just the breaking one,
		// so a rock with strogness 3 adds 3 in total.
		Player.intance.minerals++;

		PlayerPrefs.SetInt("minerals",Player.intance.minerals);


		// Energy is spent before the strength check, so hits that don't break the rock cost energy
		// too.
		Player.intance.DecreseEnergy (1);
		if (strogness <= 1) {
			
			// Clearing the sprite hides the rock at once, while the GameObject lives on until the
			// coroutine reaches Destroy.
			this.gameObject.GetComponent<SpriteRenderer> ().sprite = null;
			// At most one of these locals is assigned per break: the one whose band the roll falls
			// in.
			GameObject brass = null;
			GameObject silver = null;
			GameObject gold = null;
			GameObject magnesium = null;
			GameObject zinc = null;



			GameObject Emeraldzero = null;
			GameObject Emeraldone = null;
			GameObject Emeraldtwo = null;
			GameObject Emeraldthree = null;
			GameObject Emeraldfour = null;
			GameObject Emeraldfive = null;
			GameObject Emeraldsix = null;
			GameObject Emeraldseven = null;
			GameObject Emeraldeight = null;
			GameObject Emeraldnine = null;
			GameObject Emeraldten = null;
			GameObject Emeraldeleven = null;
			GameObject Emeraldtwelve = null;
			GameObject Emeraldthirteen = null;
			GameObject Emeraldfourteen = null;



			GameObject.Find ("ClickSound").GetComponent<ClickSound> ().Rock ();
			// The collider is turned off before any wait, so for the rest of the coroutine this
			// rock is out of 2D physics queries.
			this.GetComponent<Collider2D> ().enabled = false;
			// In Framing_Area no effects or drops are spawned; the player's action tile is fetched
			// and the rock is then destroyed in the same frame.
			if (SceneManager.GetActiveScene ().name.Equals ("Framing_Area")) {

				X_UniTMX.Tile tile = Player.intance.getPlayerActionTile ();
			} else {
				Debug.Log ("Rocks from level1");
				// The break and smoke prefabs are loaded from Resources by path on each break,
				// parented to the main tile map and placed half a unit up and right of the rock's
				// position.
				GameObject rockBreak = (GameObject)Instantiate (Resources.Load ("Animation\\RockBreak"));
				rockBreak.transform.parent = GameManager.mainTileMap.transform;
				rockBreak.transform.localPosition = this.transform.position + new Vector3 (0.5f, 0.5f);
				rockBreak.transform.localScale = new Vector2 (1, 1);


				GameObject rockSmoke = (GameObject)Instantiate (Resources.Load ("Animation\\RockSmokeTest"));
				rockSmoke.transform.parent = GameManager.mainTileMap.transform;
				rockSmoke.transform.localPosition = this.transform.position + new Vector3 (0.5f, 0.5f);
				rockSmoke.transform.localScale = new Vector2 (1, 1);
				// A float Random.Range includes both ends, so the roll lies from 1 to 100. Rolls
				// up to 85 go to the Emerald table and the rest to the metal table; the band
				// widths add up to 84 points for Emeralds and 15 for metals.
				float random = Random.Range (1f, 100f);

				if (random <= 85) {		
					// Worked example: a roll of 33.7 is at most 85, misses the bands up to 30 and
					// falls in the band above 30 to 35, so Emeraldfive is spawned.
					if (random > 1 && random <= 5) {
						Debug.Log ("Brass called");

						// Each drop runs the same sequence: spawn half a unit up and right of the
						// rock, disable its collider, start the throw animation, wait 0.1 seconds,
						// call radius, then re-enable the collider.
						Emeraldzero = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldzeroType,EmeraldzeroId);
						Emeraldzero.GetComponent<Collider2D>().enabled = false;
						Emeraldzero.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldzero.GetComponent<CollectableItem> ().radius ();
						Emeraldzero.GetComponent<Collider2D>().enabled = true;

					} else if (random > 5 && random <= 10) {
					
						Debug.Log ("Silver called");
						Emeraldone = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldoneType,EmeraldoneId);
						Emeraldone.GetComponent<Collider2D>().enabled = false;
						Emeraldone.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldone.GetComponent<CollectableItem> ().radius ();
						Emeraldone.GetComponent<Collider2D>().enabled = true;
					} else if (random > 10 && random <= 16) {

						Debug.Log ("Gold called");
						Emeraldtwo = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldtwoType,EmeraldtwoId);
						Emeraldtwo.GetComponent<Collider2D>().enabled = false;
						Emeraldtwo.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldtwo.GetComponent<CollectableItem> ().radius ();
						Emeraldtwo.GetComponent<Collider2D>().enabled = true;

					} else if (random > 16 && random <= 22) {

						Debug.Log ("Magnesium called");
						Emeraldthree = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldthreeType,EmeraldthreeId);
						Emeraldthree.GetComponent<Collider2D>().enabled = false;
						Emeraldthree.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldthree.GetComponent<CollectableItem> ().radius ();
						Emeraldthree.GetComponent<Collider2D>().enabled = true;
					} else if (random > 22 && random <= 30) {
						Debug.Log ("Zinc called");
						Emeraldfour = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldfourType,EmeraldfourId);
						Emeraldfour.GetComponent<Collider2D>().enabled = false;
						Emeraldfour.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldfour.GetComponent<CollectableItem> ().radius ();
						Emeraldfour.GetComponent<Collider2D>().enabled = true;
					}

					else if (random > 30 && random <= 35) {
						Debug.Log ("Zinc called");
						Emeraldfive = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldfiveType,EmeraldfiveId);
						Emeraldfive.GetComponent<Collider2D>().enabled = false;
						Emeraldfive.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldfive.GetComponent<CollectableItem> ().radius ();
						Emeraldfive.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 35 && random <= 40) {
						Debug.Log ("Zinc called");
						Emeraldsix = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldsixType,EmeraldsixId);
						Emeraldsix.GetComponent<Collider2D>().enabled = false;
						Emeraldsix.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldsix.GetComponent<CollectableItem> ().radius ();
						Emeraldsix.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 40 && random <= 45) {
						Debug.Log ("Zinc called");
						Emeraldseven = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldsevenType,EmeraldsevenId);
						Emeraldseven.GetComponent<Collider2D>().enabled = false;
						Emeraldseven.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldseven.GetComponent<CollectableItem> ().radius ();
						Emeraldseven.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 45 && random <= 50) {
						Debug.Log ("Zinc called");
						Emeraldeight = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldeightType,EmeraldeightId);
						Emeraldeight.GetComponent<Collider2D>().enabled = false;
						Emeraldeight.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldeight.GetComponent<CollectableItem> ().radius ();
						Emeraldeight.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 50 && random <= 55) {
						Debug.Log ("Zinc called");
						Emeraldnine = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldnineType,EmeraldnineId);
						Emeraldnine.GetComponent<Collider2D>().enabled = false;
						Emeraldnine.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldnine.GetComponent<CollectableItem> ().radius ();
						Emeraldnine.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 55 && random <= 62) {
						Debug.Log ("Zinc called");
						Emeraldten = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldtenType,EmeraldtenId);
						Emeraldten.GetComponent<Collider2D>().enabled = false;
						Emeraldten.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldten.GetComponent<CollectableItem> ().radius ();
						Emeraldten.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 62 && random <= 69) {
						Debug.Log ("Zinc called");
						Emeraldeleven = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldelevenType,EmeraldelevenId);
						Emeraldeleven.GetComponent<Collider2D>().enabled = false;
						Emeraldeleven.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldeleven.GetComponent<CollectableItem> ().radius ();
						Emeraldeleven.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 69 && random <= 75) {
						Debug.Log ("Zinc called");
						Emeraldtwelve = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldtwelveType,EmeraldtwelveId);
						Emeraldtwelve.GetComponent<Collider2D>().enabled = false;
						Emeraldtwelve.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldtwelve.GetComponent<CollectableItem> ().radius ();
						Emeraldtwelve.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 75 && random <= 81) {
						Debug.Log ("Zinc called");
						Emeraldthirteen = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldthirteenType,EmeraldthirteenId);
						Emeraldthirteen.GetComponent<Collider2D>().enabled = false;
						Emeraldthirteen.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldthirteen.GetComponent<CollectableItem> ().radius ();
						Emeraldthirteen.GetComponent<Collider2D>().enabled = true;
					}
					else if (random > 81 && random <= 85) {
						Debug.Log ("Zinc called");
						Emeraldfourteen = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), EmeraldfourteenType,EmeraldfourteenId);
						Emeraldfourteen.GetComponent<Collider2D>().enabled = false;
						Emeraldfourteen.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						Emeraldfourteen.GetComponent<CollectableItem> ().radius ();
						Emeraldfourteen.GetComponent<Collider2D>().enabled = true;
					}
				} else {
					Debug.Log("below 75");
					// Worked example: a roll of 90.2 is above 85, skips the brass band (above 85
					// to 87) and lands in the band above 87 to 92, so silver is spawned. The metal
					// band widths are brass 2, silver 5, gold 3, magnesium 2 and zinc 3.
					if (random > 85 && random <= 87) {
						Debug.Log ("Brass called");
						
						brass = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), brassType,brassId);
						brass.GetComponent<Collider2D>().enabled = false;
						brass.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						brass.GetComponent<CollectableItem> ().radius ();
						brass.GetComponent<Collider2D>().enabled = true;

					} else if (random > 87 && random <= 92) {
						
						Debug.Log ("Silver called");
						silver = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), silverType,silverId);
						silver.GetComponent<Collider2D>().enabled = false;
						silver.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						silver.GetComponent<CollectableItem> ().radius ();
						silver.GetComponent<Collider2D>().enabled = true;
					} else if (random > 92 && random <= 95) {

						Debug.Log ("Gold called");
						gold = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), goldType,goldId);
						gold.GetComponent<Collider2D>().enabled = false;
						gold.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						gold.GetComponent<CollectableItem> ().radius ();
						gold.GetComponent<Collider2D>().enabled = true;

					} else if (random > 95 && random <= 97) {

						Debug.Log ("Magnesium called");
						magnesium = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), magnesiumType,magnesiumId);
						magnesium.GetComponent<Collider2D>().enabled = false;
						magnesium.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						magnesium.GetComponent<CollectableItem> ().radius ();
						magnesium.GetComponent<Collider2D>().enabled = true;
					} else if (random > 97 && random <= 100) {
						Debug.Log ("Zinc called");
						zinc = GameManager.createObjectOnTileM(this.transform.position + new Vector3 (0.5f, 0.5f), zincType,zincId);
						zinc.GetComponent<Collider2D>().enabled = false;
						zinc.GetComponent<CollectableItem> ().playThrowAnim ();
						yield return new WaitForSeconds (0.1f);
						zinc.GetComponent<CollectableItem> ().radius ();
						zinc.GetComponent<Collider2D>().enabled = true;
					}

				}

				// Draws a separate random number only for the log; it plays no part in the drop
				// chosen above.
				Debug.Log ("UnityEngine.Random.Range(0f, 10f)==1>>>"+UnityEngine.Random.Range(0f, 10f));
			}
			// The last step of the breaking hit, reached after the drop's 0.1 second wait when a
			// drop was spawned.
			Destroy (this.gameObject);
		} else {
			// A non-breaking hit only lowers strogness; the sprite, collider and position stay as
			// they are.
			strogness--;
		}
	}
}
