using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sprinkler : BasicObject
{
    public SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // StartCoroutine runs Animation at once up to its first yield, so its first pass reads the
        // position before the half-tile shift below.
        StartCoroutine("Animation");
        // Flooring keeps the tile after this shift: x 3.0 becomes 3.5 and still maps to tile 3,
        // and x -3.0 becomes -2.5 and still maps to tile -3.
        transform.position += new Vector3(0.5f, 0, 0);
        Vector3Int pos = new Vector3Int(Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.y), 0);
        Vector2? pos1 = new Vector2(pos.x, pos.y);
        // pos1 is always assigned, so only FarmingGrid.instance decides whether the tile gets
        // watered.
        if (pos1 != null && FarmingGrid.instance)
        {
            Vector3Int pos2 = new Vector3Int((int)pos1.Value.x, (int)pos1.Value.y,0);
            FarmingGrid.instance.applyWaters(pos2);
            GameManager.mGridInfo.SetPositionProperty(pos2, "isWatered", 1);

            // A zero-angle, zero-distance cast is a plain overlap test: a 0.25 box at the tile
            // centre. For tile (3,4) it spans 3.375–3.625 by 4.375–4.625.
            RaycastHit2D[] hit1 = Physics2D.BoxCastAll(pos1.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit1)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    // Only the first "Object" collider found on the tile is watered, then the scan
                    // stops.
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
                else 
                if (hit.collider.CompareTag("GridObjects"))
                {
                        print("Play water2");
                        // A "GridObjects" collider on the tile sends the sprinkler back to the bag
                        // without a message. It is destroyed only if the bag accepts it. The scan
                        // stops either way.
                        if (HUDBagPack.intance.addItemToHDUSlient(basicType, basicId, 1))
                        {
                            Destroy(gameObject);
                        }
                       
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Waters its own tile, then runs primaryAction("WaterGun") on "Object" colliders on the eight
    /// surrounding tiles. It then starts itself again after six seconds.
    /// </summary>
    IEnumerator Animation()
    {
        Vector3Int pos = new Vector3Int(Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.y), 0);
        Vector2? pos1 = new Vector2(pos.x, pos.y);
        if (pos1 != null && FarmingGrid.instance)
        {
            Vector3Int pos2 = new Vector3Int((int)pos1.Value.x, (int)pos1.Value.y, 0);

            // pos3..pos6 are the edge neighbours and pos7..pos10 the diagonals. For tile (3,4)
            // they are (4,4),(2,4),(3,5),(3,3),(2,5),(4,5),(4,3),(2,3).
            Vector2? pos3 = pos1 + new Vector2(1, 0);
            Vector2? pos4 = pos1 + new Vector2(-1, 0);
            Vector2? pos5 = pos1 + new Vector2(0, 1);
            Vector2? pos6 = pos1 + new Vector2(0, -1);
            Vector2? pos7 = pos1 + new Vector2(-1, +1);
            Vector2? pos8 = pos1 + new Vector2(+1, +1);
            Vector2? pos9 = pos1 + new Vector2(+1, -1);
            Vector2? pos10 = pos1 + new Vector2(-1, -1);

            // Only the sprinkler's own tile gets applyWaters and the isWatered grid property.
            // Neighbours are reached only through their colliders.
            FarmingGrid.instance.applyWaters(pos2);
            GameManager.mGridInfo.SetPositionProperty(pos2, "isWatered", 1);

            RaycastHit2D[] hit1 = Physics2D.BoxCastAll(pos1.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit1)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
                else
                if (hit.collider.CompareTag("GridObjects"))
                {
                    print("Play water2");
                    if (HUDBagPack.intance.addItemToHDUSlient(basicType, basicId, 1))
                    {
                        // Unity destroys the object at the end of the frame, so the neighbour
                        // scans below still run on this pass.
                        Destroy(gameObject);
                    }

                    break;
                }
            }

            RaycastHit2D[] hit2 = Physics2D.BoxCastAll(pos3.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit2)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit3 = Physics2D.BoxCastAll(pos4.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit3)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit4 = Physics2D.BoxCastAll(pos5.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit4)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit5 = Physics2D.BoxCastAll(pos6.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit5)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit6 = Physics2D.BoxCastAll(pos7.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit6)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit7 = Physics2D.BoxCastAll(pos8.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit7)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit8 = Physics2D.BoxCastAll(pos9.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit8)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] hit9 = Physics2D.BoxCastAll(pos10.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in hit9)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }
        }
        yield return new WaitForSeconds(6);
        // Each pass starts a fresh coroutine. The chain ends only when the object is destroyed or
        // disabled.
        StartCoroutine("Animation");
    }

    /// <summary>
    /// "Pickage" returns this sprinkler to the bag. The bag's own call (no detail) places a new one
    /// from the selected bag slot at the player's action position.
    /// </summary>
    public override void primaryAction(string actiondetail = "")
    {
        if (actiondetail.Equals("Pickage"))
        {
            Vector2? pos = Player.intance.getPlayerActionPosition();
            if (pos != null)
            {
                // If the bag refuses the item, a toast is shown and the sprinkler stays where it
                // is.
                if (HUDBagPack.intance.addItemToHDU(basicType, basicId,1))
                {
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                    Destroy(gameObject);
                    // Destroy is deferred, so transform is still readable here.
                    Vector3Int cellPos = new Vector3Int((int)transform.position.x, (int)transform.position.y, 0);
                }
                else
                {
                    // output message "bagpack does not have enough space!"
                    MessageToast.intance.showToast("Your First Bag inventory is Full !!");
                }
            }
        }
        else if (actiondetail.Equals(string.Empty))
        {
            if (FarmingGrid.instance)
            {
                /* check place position*/
                Vector2? pos = Player.intance.getPlayerActionPosition();
                Debug.Log("pos" + pos);
                if (pos != null)
                {
                    Debug.Log(pos != null);
                    // Both values truncate to whole tiles, so (5.7, 2.3) becomes (5,2).
                    Vector2 pos2_realpos = new Vector2((int)pos.Value.x, (int)pos.Value.y);
                    Vector3Int pos1_Gridpos = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
                    // The occupancy test looks under the mouse cursor, not at pos, and only on
                    // placeLayerMask.
                    RaycastHit2D hit = Physics2D.CircleCast(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.1f, Vector2.zero, 0, (int)Player.intance.placeLayerMask);
                    BasicObject obj = null;
                    Debug.Log(hit.collider);
                    if (hit)
                    {
                        obj = hit.collider.gameObject.GetComponent<BasicObject>();
                    }

                    bool is_getObj = obj != null;
                    bool is_bord = false;
                    if (is_getObj)
                    {
                        // A "Pathway" object does not block placement.
                        is_bord = obj != null && (obj.basicType == "Object" && obj.basicId == "Pathway");
                    }


                    //place grid
                    if ((hit.collider == null && !is_getObj) || (is_getObj&&is_bord))
                    {
                        GameObject placeObject = GameManager.createObjectOnTileM(pos2_realpos, basicType, basicId);

                        /* consume item */
                        HUDItem hdu = HUDBagPack.intance.currentSelectedHUDItem;
                        // One item is consumed per placement.
                        hdu.NoOfItem -= 1;
                        /* end consume item */

                        /* play sound*/
                        GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                        /* end play sound*/
                    }
                    /* end check place position*/
                }

            }


        }
    }
}
