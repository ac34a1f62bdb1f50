/*
 * Shows or hides a blocking tilemap gate every frame, based on the player's reputation level for
 * one race.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class BlockingGate : MonoBehaviour
{
	public List<string> LevelNuber;
	public int RaceNo;
	public GameObject Message;
	public int RaceLevel;
	public int CheckRaceLevel;
	public TilemapRenderer tilemap;
	public TilemapCollider2D tilemapCollider;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		 CheckRaceLevel = PlayerDataManager.intance.playerData.PlayerReputationRaceLevel (RaceNo);
		// A level above RaceLevel - 1 means at least RaceLevel: with RaceLevel 3, level 3 hides
		// the message and turns off the tiles and collider, while level 2 keeps them on.
		if (PlayerDataManager.intance.playerData.PlayerReputationRaceLevel (RaceNo) > RaceLevel - 1) {
			Message.SetActive (false);
			tilemap.enabled = false;
			tilemapCollider.enabled = false;
		} else {
			Message.SetActive (true);
			tilemap.enabled = true;
			tilemapCollider.enabled = true;
		}
	}
}
