/*
 * Lets a held bar act as fertilizer on the farm grid. The primary action takes the player's target
 * tile, and only if that tile lies within one tile on each axis and FarmingGrid accepts fertilizer
 * there does anything change. Then one unit of the selected HUD stack is spent, the cell is marked
 * isFertilize = 1 in the grid info, and the first Crop found at the tile centre is told to
 * fertilize.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Sliverbar : BasicObject
{


    private void Start()
    {

       
        if (GetComponent<CollectableItem>()==null) {
           
          
        }
    }
    public override void primaryAction(string actiondetail = "")
    {
        Debug.Log("Fertilizer>>>");

        Vector2? tilePos = Player.intance.getPlayerActionPosition();

        if (tilePos != null)
        {
           
            if (!FarmingGrid.instance  ) return;
            // Both offsets must be within -1..1, so a diagonal neighbour such as (1, -1) passes
            // while (2, 0) does nothing.
            if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                {
                    Vector3Int cellPosition = new Vector3Int((int)tilePos.Value.x, (int)tilePos.Value.y, 0);

                    // Only a true result spends an item and marks the cell; on false nothing
                    // changes apart from the log below.
                    if (FarmingGrid.instance.applyFetilizer(cellPosition))
                    {
                        HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                        GameManager.mGridInfo.SetPositionProperty(
                                cellPosition, "isFertilize", 1);


                        // With a zero direction the box does not travel, so the hits are the
                        // colliders overlapping a 0.25 square at the tile's centre, which is
                        // tilePos plus (0.5, 0.5).
                        RaycastHit2D[] hits = Physics2D.BoxCastAll(
                             (Vector2)tilePos + new Vector2(0.5f, 0.5f),
                           new Vector2(0.25f, 0.25f),
                           0,
                           Vector2.zero
                           );

                        foreach (RaycastHit2D hit in hits)
                        {
                            print(hit.collider.tag);
                            if (hit.collider.tag.Equals("Object"))
                            {
                                if (hit.collider.GetComponent<Crop>() != null)
                                {
                                    hit.collider.GetComponent<Crop>().ApplyFertilize();
                                    // Stops at the first Crop, so at most one crop is fertilized
                                    // per use.
                                    break;
                                }


                            }


                        }
                    }
                    // Logs the stack count whether or not fertilizer was applied.
                    Debug.Log("HUDBagPack.intance.currentSelectedHUDItem.NoOfItem==" + HUDBagPack.intance.currentSelectedHUDItem.NoOfItem);
                }
            }
        }
        
    }
}
