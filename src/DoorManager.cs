using UnityEngine;

/// <summary>
/// Places the player at the target of the door chosen by GameManager.currentDoorIndex when the
/// scene starts.
/// </summary>
public class DoorManager : MonoBehaviour {

    public Door[] doors;

	// Use this for initialization
	void Start () 
	{
        // A bad index or missing reference is caught and ignored, leaving the player where it was.
        try
        {
            Player.intance.transform.position = (Vector2)doors[GameManager.currentDoorIndex].target.position;
        }
        catch { }
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
