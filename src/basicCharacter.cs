/*
 * Base behaviour that moves the object's sprite or tilemap renderer between the PlayerUpper and
 * PlayerLower sorting layers; subclasses may override both methods.
 */
using UnityEngine;

public class basicCharacter : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    virtual public void setPlayerUpperLayer()
    {
        // Each renderer type is checked separately, so an object with both has both moved, and one
        // with neither is left unchanged.
        if(GetComponent<SpriteRenderer>() !=null)
        GetComponent<SpriteRenderer>().sortingLayerName = "PlayerUpper";

        if (GetComponent<UnityEngine.Tilemaps.TilemapRenderer>() != null)
            GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().sortingLayerName = "PlayerUpper";
    }

    virtual public void setPlayerLowerLayer()
    {
        if (GetComponent<SpriteRenderer>() != null)
            GetComponent<SpriteRenderer>().sortingLayerName = "PlayerLower";

        if (GetComponent<UnityEngine.Tilemaps.TilemapRenderer>() != null)
            GetComponent<UnityEngine.Tilemaps.TilemapRenderer>().sortingLayerName = "PlayerLower";
    }
}
