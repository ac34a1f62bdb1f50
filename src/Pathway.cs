/*
 * Places or picks up a path tile at a tile position. On Start the object clears its own sprite and
 * marks its truncated cell in FarmingGrid's path layer. primaryAction with "Pickage" returns the
 * item to the first bag, destroys the object and clears the path tile. With no detail it creates a
 * new object at the player's action cell if that cell has no hasObject flag.
 */
using UnityEngine;

public class Pathway : BasicObject
{

    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = null;

        // Casting to int truncates toward zero, so x = -2.7 becomes cell -2, not -3.
        var hasObjectPos = new Vector3Int((int)transform.position.x, (int)transform.position.y, 0);
        FarmingGrid.instance.addRemovePathTile(hasObjectPos);
    }

    public override void primaryAction(string actiondetail = "")
    {
        // "Pickage" picks the tile back up; the bag's own call (no detail) places a new one.
        if (actiondetail.Equals("Pickage"))
        {
            if (Player.intance.getPlayerActionPosition() != null)
            {
                if (HUDBagPack.intance.addItemToHDU(basicType, basicId, 1, 0))
                {
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                    // Unity destroys objects at the end of the frame, so the transform is still
                    // readable on the next line.
                    Destroy(gameObject);

                    var hasObjectPos = new Vector3Int((int)transform.position.x, (int)transform.position.y, 0);
                    FarmingGrid.instance.addRemovePathTile(hasObjectPos, true);
                }
                else
                {
                    // addItemToHDU returning false leaves the path in place and only shows this
                    // toast.
                    MessageToast.intance.showToast("Your First Bag inventory is Full !!", 2, 0.5f, 0.25f);
                }
            }
        }
        else if (actiondetail.Equals(string.Empty))
        {
            if (!FarmingGrid.instance)
            {
                return;
            }

            Vector2? pos = Player.intance.getPlayerActionPosition();
            Debug.Log("pos" + pos);
            if (pos != null)
            {
                string hasObjectKey = "hasObject";

                Vector2 currentPosition = new Vector2((int)pos.Value.x, (int)pos.Value.y);
                var hasObjectPos = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);

                // A cell counts as occupied when its hasObject property is 1. A missing value
                // defaults to 0, which means free.
                bool hasObject = GameManager.mGridInfo.GetPositionProperty(hasObjectPos, hasObjectKey, 0) == 1;

                if (!hasObject)
                {
                    GameObject pathway = GameManager.createObjectOnTileM(currentPosition, basicType, basicId);

                    // One item is taken from the selected HUD stack only after the object has been
                    // created.
                    HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;

                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                }
            }

        }

    }
}
