/*
 * Waters the sprinkler's own tile and tags objects on nearby tiles. On Start it shifts the object
 * half a unit right and waters the tile it floors to through FarmingGrid. It also flags that cell
 * isWatered in GameManager.mGridInfo and acts on a tagged collider on the tile. The Animation
 * coroutine repeats this every six seconds and also sends "WaterGun" to "Object"-tagged colliders
 * on the eight surrounding tiles. primaryAction handles picking the sprinkler back into the bag
 * and placing a new one from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sprinkler : BasicObject
{
    /// <summary>
    /// Start assigns this from the object's own SpriteRenderer, replacing any Inspector value.
    /// </summary>
    public SpriteRenderer sprite;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // StartCoroutine runs Animation up to its first yield at once, so the first watering pass
        // floors the position before the half-unit shift below; later passes, six seconds apart,
        // use the shifted position.
        StartCoroutine("Animation");
        // Flooring keeps the tile after this shift: x 3.0 becomes 3.5 and still maps to tile 3,
        // and x -3.0 becomes -2.5 and still maps to tile -3.
        transform.position += new Vector3(0.5f, 0, 0);
        // Flooring rather than casting matters for negative coordinates: y -0.5 floors to tile -1,
        // where an int cast would give 0.
        Vector3Int pos = new Vector3Int(Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.y), 0);
        Vector2? tilePos = new Vector2(pos.x, pos.y);
        // tilePos is always assigned, so only FarmingGrid.instance decides whether the tile gets
        // watered.
        if (tilePos != null && FarmingGrid.instance)
        {
            Vector3Int cell = new Vector3Int((int)tilePos.Value.x, (int)tilePos.Value.y,0);
            FarmingGrid.instance.applyWaters(cell);
            GameManager.mGridInfo.SetPositionProperty(cell, "isWatered", 1);

            // The box is 0.25 units square at the tile's centre, so tile (3,4) is tested at
            // (3.5,4.5); with a zero direction it only reports colliders overlapping that box.
            RaycastHit2D[] ownHits = Physics2D.BoxCastAll(tilePos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            // Only the first hit tagged "Object" or "GridObjects" is acted on, in array order;
            // hits with any other tag are just logged and skipped.
            foreach (RaycastHit2D hit in ownHits)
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
                        // A "GridObjects" collider on the tile makes the sprinkler try to add one
                        // of its own type and id to the bag without feedback; it is destroyed only
                        // if that add succeeds, otherwise it stays and the loop still ends.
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
    /// Runs one watering pass and then schedules the next. The position is floored again on every
    /// pass, so the pass follows the object if it moves. Without FarmingGrid.instance the pass does
    /// nothing, but the six-second cycle still continues.
    /// </summary>
    IEnumerator Animation()
    {
        Vector3Int pos = new Vector3Int(Mathf.FloorToInt(transform.position.x), Mathf.FloorToInt(transform.position.y), 0);
        Vector2? tilePos = new Vector2(pos.x, pos.y);
        if (tilePos != null && FarmingGrid.instance)
        {
            Vector3Int cell = new Vector3Int((int)tilePos.Value.x, (int)tilePos.Value.y, 0);

            // right, left, top and bottom are the edge neighbours, the other four the diagonals. For
            // tile (3,4) they are (4,4),(2,4),(3,5),(3,3),(2,5),(4,5),(4,3),(2,3).
            Vector2? right = tilePos + new Vector2(1, 0);
            Vector2? left = tilePos + new Vector2(-1, 0);
            Vector2? top = tilePos + new Vector2(0, 1);
            Vector2? bottom = tilePos + new Vector2(0, -1);
            Vector2? topLeft = tilePos + new Vector2(-1, +1);
            Vector2? topRight = tilePos + new Vector2(+1, +1);
            Vector2? bottomRight = tilePos + new Vector2(+1, -1);
            Vector2? bottomLeft = tilePos + new Vector2(-1, -1);

            FarmingGrid.instance.applyWaters(cell);
            GameManager.mGridInfo.SetPositionProperty(cell, "isWatered", 1);

            // This repeats the own-tile check from Start; on the first frame both run, the one
            // here on the unshifted position.
            RaycastHit2D[] ownHits = Physics2D.BoxCastAll(tilePos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in ownHits)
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
                        // Destroy takes effect at the end of the frame, so this pass still checks
                        // the neighbours below; the object is gone before the six-second wait
                        // ends, which stops the coroutine.
                        Destroy(gameObject);
                    }

                    break;
                }
            }

            // Only the sprinkler's own cell goes through applyWaters and isWatered; neighbour
            // tiles use the same centred box but only react to "Object" tags, so a "GridObjects"
            // collider next to the sprinkler is ignored. Each neighbour gets at most one WaterGun
            // call per pass.
            RaycastHit2D[] rightHits = Physics2D.BoxCastAll(right.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in rightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] leftHits = Physics2D.BoxCastAll(left.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in leftHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] topHits = Physics2D.BoxCastAll(top.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in topHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] bottomHits = Physics2D.BoxCastAll(bottom.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in bottomHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] topLeftHits = Physics2D.BoxCastAll(topLeft.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in topLeftHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] topRightHits = Physics2D.BoxCastAll(topRight.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in topRightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] bottomRightHits = Physics2D.BoxCastAll(bottomRight.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in bottomRightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.CompareTag("Object"))
                {
                    print("Play water1");
                    hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                    break;
                }
            }

            RaycastHit2D[] bottomLeftHits = Physics2D.BoxCastAll(bottomLeft.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (RaycastHit2D hit in bottomLeftHits)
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
        // This coroutine finishes right after starting a fresh Animation, so passes follow each
        // other six seconds apart for as long as the object lives.
        yield return new WaitForSeconds(6);
        StartCoroutine("Animation");
    }

    /// <summary>
    /// "Pickage" returns this sprinkler to the bag. The bag's own call (no detail) places a new one
    /// from the selected bag slot at the player's action position.
    /// </summary>
    public override void primaryAction(string actiondetail = "")
    {
        // actiondetail must not be null, because Equals is called on it; any other string, such as
        // "WaterGun", falls through both branches and does nothing.
        if (actiondetail.Equals("Pickage"))
        {
            Vector2? pos = Player.intance.getPlayerActionPosition();
            if (pos != null)
            {
                // On success the pickup sound plays from the scene object named "PlacementAudio"
                // and this sprinkler is destroyed; on failure it stays and a toast says the bag is
                // full.
                if (HUDBagPack.intance.addItemToHDU(basicType, basicId,1))
                {
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                    Destroy(gameObject);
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
                    // Casting truncates toward zero, unlike the flooring in Start: an action
                    // position of (-2.7, 3.6) gives tile (-2, 3), while flooring would give (-3,
                    // 3).
                    Vector2 pos2_realpos = new Vector2((int)pos.Value.x, (int)pos.Value.y);
                    Vector3Int pos1_Gridpos = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
                    // Occupancy is tested with a 0.1-radius circle at the mouse cursor on the
                    // player's place layer mask, not at the action position the new object is
                    // placed on.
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
                        is_bord = obj != null && (obj.basicType == "Object" && obj.basicId == "Pathway");
                    }


                    //place grid
                    if ((hit.collider == null && !is_getObj) || (is_getObj&&is_bord))
                    {
                        GameObject placeObject = GameManager.createObjectOnTileM(pos2_realpos, basicType, basicId);

                        /* consume item */
                        HUDItem hdu = HUDBagPack.intance.currentSelectedHUDItem;
                        // The cost is taken from whichever HUD item is currently selected, one per
                        // placement, and only after createObjectOnTileM has run.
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
