/*
 * Base component for placed game objects. Subclasses override the two action hooks and the
 * save-string pair, and any subclass can move its sprite between the PlayerUpper and PlayerLower
 * sorting layers. When the object is destroyed, it marks its grid cell as empty again.
 */
using UnityEngine;

public class BasicObject : MonoBehaviour {

    public HUDBasicInformation hudInformation;
    public string basicId;
    public string basicType;

    public Sprite iconSprite;
    /// <summary>
    /// The default actions only log the object's name with the action taken.
    /// </summary>
    public virtual void primaryAction(string actiondetail = "")
    {
        print(gameObject.name + " Primary Action ");
    }

    public virtual void secondryAction(string actiondetail = "")
    {
        print(gameObject.name + " Secondry Action ");
    }

    public virtual string getSaveString()
    {
        return null;
    }

    public virtual void setSavaString(string s)
    {
        //fill your object's details here
    }

    public virtual void setPlayerUpperLayer()
    {

        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "PlayerUpper";
        }
    }

    public virtual void setPlayerLowerLayer()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "PlayerLower";
        }
    }

    /// <summary>
    /// This runs only while a grid info object exists. The position is floored to a whole cell, so
    /// an object at (3.7, -0.2) clears cell (3, -1).
    /// </summary>
    void OnDestroy()
    {
        if(GameManager.mGridInfo)
        {
            int posX = (int)System.Math.Floor(transform.position.x);
            int posY = (int)System.Math.Floor(transform.position.y);
            Vector3Int currentPos = new Vector3Int(posX, posY, 0);
            GameManager.mGridInfo.SetPositionProperty(currentPos, "hasObject", 0);
            
        }
    }
}
