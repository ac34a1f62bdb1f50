/*
 * Moves an NPC one frame step at a time and freezes it while any listed UI window is open. Update
 * starts walkOnPath whenever isMoving is false. Each run may pause, translates by moveDir and
 * clears isMoving, so the next frame starts another run. Path triggers supply new directions and
 * pauses, and the Animator's x and y floats follow the facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NpcWalk : MonoBehaviour
{
    public GameObject pathParent;
    public List<GameObject> path = new List<GameObject>();
    public Vector3 moveDir;
    public Vector3 startDir;
    public bool isMoving = false;
    public float waitTime;
    public float startWaitTime;
    
    public Animator anim;
    // Start is called before the first frame update
    void Start()
    {

        for (int i = 0; i < pathParent.transform.childCount; i++)
        {
            path.Add(pathParent.transform.GetChild(i).gameObject);
        }
        moveDir = startDir;

        anim.SetFloat("x", moveDir.x);
        anim.SetFloat("y", moveDir.y);
        waitTime = startWaitTime;
    }

    // Update is called once per frame
    void Update()
    {
        // Takes an Animator from this object if none was assigned; until one exists the NPC never
        // starts walking.
        if (!anim && GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }

        if (isMoving == false && anim)
        {
            isMoving = true;
            anim.SetLayerWeight(1, 1);
            StartCoroutine(walkOnPath());
        }
    }

    public IEnumerator walkOnPath()
    {
        // Assigns and tests at once: isMoving becomes true only when no window is open, and
        // staying true during the pause keeps Update from starting a second run.
        if (isMoving = !areWindowsOpen())
        {

            if (waitTime > 0)
            {
                anim.SetLayerWeight(1, 0);
                yield return new WaitForSeconds(waitTime);
            }


            waitTime = 0;

            if (isMoving)
            {
                // Speed is moveDir in units per second, so moveDir (1,0,0) at 60 fps moves about
                // 0.017 units this frame.
                transform.Translate(moveDir.x * Time.deltaTime, moveDir.y * Time.deltaTime, 0);
                anim.SetFloat("x", moveDir.x);
                anim.SetFloat("y", moveDir.y);
            }


            isMoving = false;
        }
        else
        {
            anim.SetFloat("x", 0f);
            anim.SetFloat("y", 0);
            anim.SetLayerWeight(1, 0);
        }
        yield return null;
    }


    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Path")
        {
            PathNode nd = collider.gameObject.GetComponent<PathNode>();

            for (int i = 0; i < nd.dirToCheck.Length; i++)
            {
                // Only an exact match with one of the node's incoming directions triggers a turn,
                // and only the first match is used.
                if (moveDir == nd.dirToCheck[i])
                {
                    moveDir = nd.moveDir[nd.getMoveDirIndex()];
                    waitTime = Random.Range(0, nd.waitTime);


                    int rand = Random.Range(0, 10);

                    // Random.Range(0, 10) yields 0 to 9, so the facing is updated here about half
                    // the time. Otherwise it updates on the next walk step.
                    if (rand < 5)
                    {
                        nd.dirFirst = false;
                    } else
                    {
                        nd.dirFirst = true;
                    }

                    if ( nd.dirFirst )
                    {
                        anim.SetFloat("x", moveDir.x);
                        anim.SetFloat("y", moveDir.y);
                    }

                    break;
                }
            }

        }
    }


    public bool areWindowsOpen()
    {
        return MainMenu.intance.isopen || FrogUI.intance.isopen || WineUI.intance.isopen || CrocodileUI.intance.isopen || MapGPS.intance.isopen || Mapgpsmenu.intance.isopen || ConfirmDialog.intance.isopen || ConfirmDialog.intance.isopen || MessageDialog.intance.isopen || ChestUI.intance.isopen || ChatDialoagUIManager.intance.isopen || HelpScript.intance.isopen || CavemessageDailog.intance.isopen || Cavemessage.intance.isopen || CaveExitDoorMessage.intance.isopen;
    }
}
