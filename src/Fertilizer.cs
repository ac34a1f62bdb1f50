/*
 * Applies fertilizer to the farm tile the player acts on, but only if that tile lies within one
 * tile on both axes and the grid accepts it. When the grid call succeeds, one item leaves the
 * selected bag stack and the cell's "isFertilize" property is set to 1 in the shared grid info. A
 * small box cast at the tile then finds the first collider tagged "Object" that has a Crop, and
 * tells that crop it was fertilized.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fertilizer : BasicObject
{
    void Start()
    {
        if(this.GetComponent<CollectableItem>()==null){
        }
    }
    public override void primaryAction(string actiondetail=""){
        Debug.Log("Fertilizer>>>");
        Vector2? pos=Player.intance.getPlayerActionPosition();
        if(pos.HasValue&&FarmingGrid.instance){
                if (Mathf.Abs (Player.intance.difToPerformTile.x) <= 1f) {
                    if (Mathf.Abs (Player.intance.difToPerformTile.y) <= 1f) {
                        // Truncating the action position gives the grid cell, for example (3.0,
                        // 2.0) becomes (3, 2).
                        Vector3Int cropPos =new Vector3Int((int)pos.Value.x,(int)pos.Value.y,0);
                        if(FarmingGrid.instance.applyFetilizer(cropPos))
                        {
                            HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                            GameManager.mGridInfo.SetPositionProperty(cropPos,"isFertilize",1);
                            RaycastHit2D[] hits= Physics2D.BoxCastAll(pos.Value+new Vector2(0.5f,0.5f),new Vector2(0.25f,0.25f),0f, Vector2.zero);
                            foreach(RaycastHit2D h in hits){
                                print(h.collider.tag);

                                if (h.collider.tag.Equals("Object") && h.collider.GetComponent<Crop>() != null)
                                {
                                    h.collider.GetComponent<Crop>().ApplyFertilize();
                                    // The loop stops at the first matching crop, so only one crop
                                    // per use is updated.
                                    break;
                                }
                            }
                        }
                        Debug.Log("HUDBagPack.intance.currentSelectedHUDItem.NoOfItem=="+HUDBagPack.intance.currentSelectedHUDItem.NoOfItem);
                    }
                }
        }
    }
}
