using UnityEngine;
using System;

/// <summary>
/// Loads a scene at a named spawn object without checking the schedule or playing a sound.
/// </summary>
public class Door2 : MonoBehaviour
{

	public Transform target;

	public string outsideSceneName;

    public int outsideDoorIndex;

	public string spawnObject;

    // Use this for initialization
    void Start()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {

        if (coll.gameObject.tag == "Player" && !(outsideSceneName.Equals(string.Empty)))
        {
            GameManager.intance.saveData();   // the next scene loads the player's data from the save
            PixelCrushers.SaveSystem.LoadScene(outsideSceneName+"@"+spawnObject);
            // Logs the shared door index, which this class does not set.
            Debug.Log("Index" + GameManager.currentDoorIndex);
        }
    }
}
