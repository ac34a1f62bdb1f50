/*
 * Moves a 2D creature that wanders, chases the player and flees when its Enemy is hurt. Update
 * freezes the Rigidbody2D and walking animation while the game is paused or areWindowsOpen reports
 * a window, and otherwise starts walkOnPath whenever isMoving is false; that coroutine takes one
 * movement step and clears isMoving, so a fresh step runs about once per frame. moveDir is set
 * from two sides: updateRandomMovement, re-armed by Invoke, picks a random direction from four
 * raycasts, while updateMovement reverses it when a solid collider lies ahead. UpdateLayerGrid and
 * UpdateLayerTilemap then ask nearby objects to switch layers by comparing heights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class enemyWalk : MonoBehaviour
{
    public GameObject pathParent;
    public List<GameObject> path;
    /// <summary>
    /// Axis-aligned unit vector or zero; walkOnPath translates by it per second, so wandering speed
    /// is one unit per second.
    /// </summary>
    public Vector3 moveDir;
    public Vector3 startDir;
    /// <summary>
    /// True while a walkOnPath run is in progress, including its opening wait; Update starts a new
    /// run only when it is false.
    /// </summary>
    public bool isMoving;
    public bool isTurning;
    public bool playerFound;
    /// <summary>
    /// Delay before the first step; set from startWaitTime in Start and zeroed by walkOnPath after
    /// the first run, so later runs do not wait.
    /// </summary>
    public float waitTime;
    public float startWaitTime;
    /// <summary>
    /// Found and lose distances form a band: the player is found when both rounded axis offsets are
    /// below playerFoundDistance and lost when either exceeds playerLoseDistance; in between
    /// playerFound keeps its value. Example with 3 and 6: offset (4, 1) neither finds nor loses.
    /// </summary>
    public float playerFoundDistance;
    public float playerLoseDistance;
    public float playerFoundMoveSpeed;
    /// <summary>
    /// Speed of the flight away from the player while the Enemy is hurt.
    /// </summary>
    public float playerHurtMoveSpeed;
    public Animator anim;
    public LayerMask dirMask;
    public LayerMask tilemapMask;
    /// <summary>
    /// Upper bound in seconds for the random delay between updateRandomMovement calls.
    /// </summary>
    public float maxTurnTime;
    public float turnTime;
    public static bool canMove = false;
    public Enemy myEnemy;

    public Rigidbody2D rigb;
    // Start is called before the first frame update
    void Start()
    {
        // The Enemy component is optional; without it the creature never chases or flees and the
        // hurt checks are skipped.
        if (GetComponent<Enemy>())
        {
            myEnemy = GetComponent<Enemy>();
        }
        if (!anim && GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
        if (!rigb && GetComponent<Rigidbody2D>()) {
            rigb = GetComponent<Rigidbody2D>();
        }
        // Reseeds Unity's shared random generator from the clock ticks, truncated to int; this
        // affects every later Random call in the game.
        Random.seed = (int)System.DateTime.Now.Ticks;
        // The first delay is 1 plus a value in 1..maxTurnTime, so between 2 and maxTurnTime + 1
        // seconds; later delays set in Update drop the extra second.
        turnTime = Random.Range(1f, maxTurnTime)+1;
        Invoke("updateRandomMovement", turnTime);
        moveDir = startDir;
        // anim is used here without a check, so the object needs an Animator assigned or attached.
        anim.SetFloat("x", moveDir.x);
        anim.SetFloat("y", moveDir.y);
        waitTime = startWaitTime;
    }

    // Update is called once per frame
    void Update()
    {
        // A Static body is not moved by physics, so paused or covered creatures stay in place.
        if (GameManager.isGamePause || areWindowsOpen())
        {
            rigb.bodyType = RigidbodyType2D.Static;
        }
        else
        {
            rigb.bodyType = RigidbodyType2D.Dynamic;
        }
        if (!anim && GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
        // StartCoroutine runs walkOnPath at once up to its first yield, so a step with no wait
        // finishes in this frame and clears isMoving for the next.
        if (!isMoving && anim && !areWindowsOpen() && !GameManager.isGamePause)
        {
            isMoving = true;
            anim.SetLayerWeight(1, 1);

            StartCoroutine(walkOnPath());
        }
        else if (isMoving && anim && areWindowsOpen())
        {
            anim.SetLayerWeight(1, 0);
            isMoving = false;
        }
        // Re-arms the direction timer after each updateRandomMovement call, but not while paused
        // or a window is open.
        if (!IsInvoking("updateRandomMovement") && !areWindowsOpen() && !GameManager.isGamePause)
        {
            turnTime = Random.Range(1f, maxTurnTime);
            Invoke("updateRandomMovement", turnTime);
        }

        Debug.DrawRay(new Vector3(transform.position.x, transform.position.y, 0f), new Vector3(0f, 1f, 0f), Color.white);

        // Creatures with an Enemy skip the bounce check while chasing; creatures without one run
        // it whenever the game is not paused.
        if ((myEnemy && !playerFound && !GameManager.isGamePause) || (!myEnemy && !GameManager.isGamePause))
        {
            updateMovement();
        }
        UpdateLayerGrid();
        UpdateLayerTilemap();
        // Repeats the freeze at the end of the frame so that velocity and walking animation are
        // zero while paused or a window is open.
        if (GameManager.isGamePause || areWindowsOpen())
        {
            rigb.velocity = new Vector2(0, 0);
            anim.SetLayerWeight(1, 0);
            anim.SetFloat("x", 0);
            anim.SetFloat("y", 0);
        }
    }
    public IEnumerator walkOnPath()
    {


        if (isMoving && !areWindowsOpen() && !GameManager.isGamePause)
        {
            rigb.bodyType = RigidbodyType2D.Dynamic;
            // Only the first run has a nonzero waitTime; the walking layer is off during it, and
            // isMoving stays true so Update starts no second run.
            if (waitTime > 0)
            {
                anim.SetLayerWeight(1, 0);
                yield return new WaitForSeconds(waitTime);
            }
            waitTime = 0f;


            // Points from the player to this creature; its absolute components feed the found and
            // lose tests below.
            Vector2 playerDist = new Vector2(this.transform.position.x - Player.intance.gameObject.transform.position.x, this.transform.position.y - Player.intance.gameObject.transform.position.y);
            Vector2 playerDir = playerDist.normalized;
            if (Mathf.Round(Mathf.Abs((playerDist.x))) < playerFoundDistance && Mathf.Round(Mathf.Abs((playerDist.y))) < playerFoundDistance)
            {
                playerFound = true;
            }
            else if (Mathf.Round(Mathf.Abs((playerDist.x))) > playerLoseDistance || Mathf.Round(Mathf.Abs((playerDist.y))) > playerLoseDistance)
            {
                // Clearing velocity ends a chase, since chasing moves the body by velocity rather
                // than by Translate.
                playerFound = false;
                rigb.velocity = new Vector2(0, 0);
            }
            // Wandering: used when not chasing and the Enemy is not hurt, or always when there is
            // no Enemy. Translate moves in local space by moveDir times deltaTime.
            if ((isMoving && myEnemy && !myEnemy.isHurt && !playerFound)|| (isMoving && !myEnemy))
            {
                this.transform.Translate((moveDir.x) * Time.deltaTime, (moveDir.y) * Time.deltaTime, 0);
                if (moveDir == Vector3.zero)
                {
                    anim.SetLayerWeight(1, 0);
                }
                else
                {
                    anim.SetLayerWeight(1, 1);
                    anim.SetFloat("x", moveDir.x);
                    anim.SetFloat("y", moveDir.y);
                }
            }
            else if (isMoving && myEnemy && myEnemy.isHurt)
            {

                // Each offset component is multiplied by its own absolute value before
                // normalizing, which keeps the sign and favors the larger axis. Example: offset
                // (2, 1) becomes (4, 1), about (0.97, 0.24), where a plain normalize gives about
                // (0.89, 0.45).
                Vector3 dirAway = Vector3.Normalize(new Vector3(Mathf.Abs(transform.position.x - Player.intance.transform.position.x) * (transform.position.x - Player.intance.transform.position.x), Mathf.Abs(transform.position.y - Player.intance.transform.position.y) * (transform.position.y - Player.intance.transform.position.y), 0));
                // Velocity is cleared so the flight comes only from Translate at
                // playerHurtMoveSpeed.
                rigb.velocity = new Vector2(0, 0);
                this.transform.Translate((dirAway.x) * playerHurtMoveSpeed * Time.deltaTime, (dirAway.y) * playerHurtMoveSpeed * Time.deltaTime, 0);

            }
            else if (isMoving && myEnemy && !myEnemy.isHurt && playerFound && !areWindowsOpen())
            {
                // The sign is flipped because playerDist points from the player to this creature,
                // so the creature heads toward the player. Velocity is per second: no deltaTime (it crawled).
                rigb.velocity = new Vector2(-playerDir.x * playerFoundMoveSpeed, -playerDir.y * playerFoundMoveSpeed);
                // Feeds the chase velocity to the animator so the creature faces the way it moves.
                anim.SetFloat("x", rigb.velocity.x);
                anim.SetFloat("y", rigb.velocity.y);
            }

            // Checked again because the wait above may span a pause or a window opening.
            if (GameManager.isGamePause || areWindowsOpen())
            {
                rigb.velocity = new Vector2(0, 0);
                anim.SetLayerWeight(1, 0);
                anim.SetFloat("x", 0);
                anim.SetFloat("y", 0);
            }
            // Lets Update start the next step.
            isMoving = false;

        }
        else
        {

            anim.SetFloat("x", 0);
            anim.SetFloat("y", 0);
            anim.SetLayerWeight(1, 0);
            rigb.velocity = new Vector2(0, 0);
        }
        yield return null;

    }

    private void OnCollisionEnter2D(Collision2D collider)
    {

    }
    public void updateMovement()
    {
        // Circle casts of radius 0.1 in four directions; up and down follow the object's rotation
        // while left and right are world axes. All reach 1.5 units while the Enemy is hurt,
        // otherwise up and down reach 1 and the sides 0.75.
        RaycastHit2D up = Physics2D.CircleCast(new Vector3(transform.position.x, transform.position.y, 0.0f), 0.1f, transform.up, (myEnemy && myEnemy.isHurt) ? 1.5f : 1f, dirMask);
        RaycastHit2D down = Physics2D.CircleCast(new Vector3(transform.position.x, transform.position.y, 0.0f), 0.1f, -transform.up, (myEnemy && myEnemy.isHurt) ? 1.5f : 1f, dirMask);
        RaycastHit2D left = Physics2D.CircleCast(new Vector3(transform.position.x, transform.position.y, 0.0f), 0.1f, new Vector3(-1.0f, 0.0f, 0.0f), (myEnemy && myEnemy.isHurt) ? 1.5f : 0.75f, dirMask);
        RaycastHit2D right = Physics2D.CircleCast(new Vector3(transform.position.x, transform.position.y, 0.0f), 0.1f, new Vector3(1.0f, 0.0f, 0.0f), (myEnemy && myEnemy.isHurt) ? 1.5f : 0.75f, dirMask);
        bool foundDirection = false;
        Random.seed = (int)System.DateTime.Now.Ticks;
        int dir = Random.Range(0, 4);
        // A cast only reverses moveDir when it hits a non-trigger collider on the side the
        // creature is heading toward; the checks go up, right, down, left and the first match
        // wins. Example: moveDir (1, 0) with a wall on the right becomes (-1, 0).
        if (up.collider || down.collider || left.collider || right.collider)
        {
            if (up.collider && !up.collider.isTrigger && moveDir.y >0)
            {
                Debug.Log(up.collider.gameObject);
                moveDir = new Vector3(0f, -1.0f, 0.0f);
                if (myEnemy)
                {
                    // A bounce also ends the hurt state, so fleeing stops at the first wall.
                    myEnemy.isHurt = false;
                }
                foundDirection = true;
            }
            else if (right.collider && !right.collider.isTrigger && moveDir.x >0)
            {
                moveDir = new Vector3(-1.0f, 0.0f, 0.0f);
                foundDirection = true;
                if (myEnemy)
                {
                    myEnemy.isHurt = false;
                }
            }
            else if (down.collider && !down.collider.isTrigger && moveDir.y < 0)
            {

                Debug.Log(down.collider.gameObject);
                moveDir = new Vector3(0f, 1.0f, 0.0f);
                foundDirection = true;
                if (myEnemy)
                {
                    myEnemy.isHurt = false;
                }
            }
            else if (left.collider && !left.collider.isTrigger && moveDir.x < 0)
            {
                moveDir = new Vector3(1.0f, 0.0f, 0.0f);
                foundDirection = true;
                if (myEnemy)
                {
                    myEnemy.isHurt = false;
                }
            }
            else
            {

                // No bounce matched: a hurt Enemy with any cast hit, trigger or not, leaves the
                // hurt state; otherwise nothing changes.
                if (myEnemy && !myEnemy.isHurt)
                {
                }
                else if ((myEnemy && myEnemy.isHurt && up.collider )|| (myEnemy && myEnemy.isHurt && down.collider )|| (myEnemy && myEnemy.isHurt && left.collider)|| (myEnemy && myEnemy.isHurt && right.collider)){
                    myEnemy.isHurt = false;
                }

            }
        }
    }
    private void UpdateLayerGrid()
    {
        // Only the first four overlaps within 2 units are looked at; OverlapCircleNonAlloc fills
        // no more than the array holds and leaves unused slots null.
        Collider2D[] hitColliders = new Collider2D[4];
        Physics2D.OverlapCircleNonAlloc(transform.position, 2f, hitColliders);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i] != null)
            {
                if (!hitColliders[i].CompareTag("NPC"))
                {
                    BasicObject obj = hitColliders[i].GetComponent<BasicObject>();
                    basicCharacter charObj = hitColliders[i].GetComponent<basicCharacter>();
                    if (obj != null)
                    {

                        // A crop whose birthDate matches today's date and session is always sent
                        // to the lower layer, whatever the heights.
                        if (DayCycle.intance && obj.basicType == "Plant\\Crop" && hitColliders[i].GetComponent<Crop>() && hitColliders[i].GetComponent<Crop>().birthDate.Date == DayCycle.intance.currentDateTime.Date && hitColliders[i].GetComponent<Crop>().birthDate.currentSession == DayCycle.intance.currentDateTime.currentSession)
                        {
                            obj.setPlayerLowerLayer();


                        }
                        else
                        {

                            // Upper when this creature is more than 0.75 units above the object's
                            // pivot, lower otherwise. Example: object at y 2, creature at y 3
                            // gives 3 > 2.75, so upper.
                            if (this.transform.position.y > hitColliders[i].transform.position.y + .75)
                            {
                                obj.setPlayerUpperLayer();
                            }
                            else
                            {
                                obj.setPlayerLowerLayer();
                            }
                        }

                    }
                    else if (charObj != null && !hitColliders[i].GetComponent<TilemapRenderer>())
                    {
                        if (this.transform.position.y > hitColliders[i].transform.position.y + .75)
                        {
                            charObj.setPlayerUpperLayer();
                        }
                        else
                        {

                            charObj.setPlayerLowerLayer();
                        }

                    }
                }
            }
        }
    }
    private void UpdateLayerTilemap()
    {


        RaycastHit2D[] hits = new RaycastHit2D[4];
        // Each circle of radius 0.6 starts one unit to one side and sweeps one unit back toward
        // the creature's position.
        hits[0] = Physics2D.CircleCast(new Vector2(this.transform.position.x, this.transform.position.y + 1), .6f, Vector2.down, 1f, tilemapMask);
        hits[1] = Physics2D.CircleCast(new Vector2(this.transform.position.x, this.transform.position.y - 1), .6f, Vector2.up, 1f, tilemapMask);
        hits[2] = Physics2D.CircleCast(new Vector2(this.transform.position.x + 1, this.transform.position.y), .6f, new Vector2(-1, 0), 1f, tilemapMask);
        hits[3] = Physics2D.CircleCast(new Vector2(this.transform.position.x - 1, this.transform.position.y), .6f, new Vector2(1, 0), 1f, tilemapMask);
        Debug.DrawRay(new Vector2(this.transform.position.x, this.transform.position.y), new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")), Color.red);
        foreach (var hit in hits)
        {
            if (hit != false && hit.collider != null && !hit.collider.gameObject.CompareTag("NPC"))
            {
                basicCharacter hitGO = hit.collider.gameObject.GetComponent<basicCharacter>();
                if (hitGO != null)
                {
                    // Upper when the hit point is level with or below the creature's y, lower when
                    // it is above.
                    if (this.transform.position.y - hit.point.y >= 0)
                    {
                        hitGO.setPlayerUpperLayer();

                    }
                    else
                    {
                        hitGO.setPlayerLowerLayer();


                    }
                }
            }
        }

    }
    public void updateRandomMovement()
    {
        // The casts take directions (they were given world positions, so each looked toward the world's origin side).
        RaycastHit2D up = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y, 0.0f), transform.up, (myEnemy && myEnemy.isHurt) || !myEnemy ? 1.5f : 1f, dirMask);
        
        RaycastHit2D down = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y, 0.0f), -transform.up, (myEnemy && myEnemy.isHurt) || !myEnemy ? 1.5f : 1f, dirMask);
        RaycastHit2D left = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y, 0.0f), new Vector3(-1.0f, 0.0f, 0.0f), (myEnemy && myEnemy.isHurt) || !myEnemy ? 1.5f : 1f, dirMask);
        RaycastHit2D right = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y, 0.0f), new Vector3(1.0f, 0.0f, 0.0f), (myEnemy && myEnemy.isHurt) || !myEnemy ? 1.5f : 1f, dirMask);
        bool foundDirection = false;
        Random.seed = (int)System.DateTime.Now.Ticks;
        // Range with ints excludes 5, so dir is 0 to 4; value 4 means standing still and needs no
        // free cast.
        int dir = Random.Range(0, 5);
        // Tries at most three directions. When the cast for dir is blocked by a solid collider,
        // dir steps to the next value, wrapping from 3 to 0, so 4 is only ever drawn, never
        // stepped to. Example: dir 1 blocked, dir 2 free: moveDir becomes (0, 1). If all three
        // tries are blocked, moveDir keeps its old value.
        for (int i = 0; i < 3 && !foundDirection; i++)
        {
            if (dir == 0)
            {
                if (!up.collider || (up.collider && up.collider.isTrigger))
                {
                    if ((myEnemy && !myEnemy.isHurt)|| !myEnemy )
                    { 
                    moveDir = new Vector3(0f, -1.0f, 0.0f);
                    foundDirection = true;
                    continue;
                    }

                }
            }
            if (dir == 1)
            {
                if (!right.collider || (right.collider && right.collider.isTrigger))
                {
                    if ((myEnemy && !myEnemy.isHurt) || !myEnemy)
                    {
                        moveDir = new Vector3(-1.0f, 0.0f, 0.0f);
                    foundDirection = true;
                    continue;
                    }
                }
            }
            if (dir == 2)
            {
                if (!down.collider || (down.collider && down.collider.isTrigger))
                {
                    if ((myEnemy && !myEnemy.isHurt) || !myEnemy)
                    {
                        moveDir = new Vector3(0f, 1.0f, 0.0f);
                    foundDirection = true;
                    continue;
                       
                    }
                }
            }
            if (dir == 3)
            {
                if (!left.collider || (left.collider && left.collider.isTrigger))
                {
                    if ((myEnemy && !myEnemy.isHurt) || !myEnemy)
                    {
                        moveDir = new Vector3(1.0f, 0.0f, 0.0f);
                    foundDirection = true;
                    continue;
                   
                    }
                }
            }
            if (dir == 4)
            {
                if ((myEnemy && !myEnemy.isHurt) || !myEnemy)
                {
                    moveDir = new Vector3(0.0f, 0.0f, 0.0f);
                    foundDirection = true;
                    continue;
                }
            }
            // A hurt Enemy never takes a new random direction; it stops only when one of the four
            // rays hits something.
            if ((myEnemy && !myEnemy.isHurt) || !myEnemy)
            {

            
            if (dir < 3)
            {
                dir++;
            }
            else
            {
                dir = 0;
            }
            }
            else if ((myEnemy && myEnemy.isHurt && up.collider) || (myEnemy.isHurt && down.collider) || (myEnemy.isHurt && left.collider) || (myEnemy.isHurt && right.collider))
            {
                moveDir = new Vector3(0,0, 0.0f);
            }
        }
    }
    public bool areWindowsOpen()
    {
        // True when any listed UI reports isopen, a menu is open, or GameObject.Find locates an
        // active object with one of the four names; Find searches the scene by name, and this
        // method runs several times per frame.
        return (MainMenu.intance && MainMenu.intance.isopen ||
         FrogUI.intance && FrogUI.intance.isopen ||
          WineUI.intance && WineUI.intance.isopen ||
           CrocodileUI.intance && CrocodileUI.intance.isopen ||
            MapGPS.intance && MapGPS.intance.isopen ||
             Mapgpsmenu.intance && Mapgpsmenu.intance.isopen ||
              ConfirmDialog.intance && ConfirmDialog.intance.isopen ||
               ConfirmDialog.intance && ConfirmDialog.intance.isopen ||
                MessageDialog.intance && MessageDialog.intance.isopen ||
                 ChestUI.intance && ChestUI.intance.isopen ||
                  ChatDialoagUIManager.intance && ChatDialoagUIManager.intance.isopen ||
                   HelpScript.intance && HelpScript.intance.isopen ||
                    CavemessageDailog.intance && CavemessageDailog.intance.isopen ||
                     Cavemessage.intance && Cavemessage.intance.isopen ||
                      CaveExitDoorMessage.intance && CaveExitDoorMessage.intance.isopen ||
                       GameManager.isMenuOpen ||
                        GameObject.Find("Dialogue Panel")||
                         GameObject.Find("Alert Panel")||
                          GameObject.Find("FishingBgImge")|| 
                            GameObject.Find("CanvasFishBar")
                           
                           );
    }
}
