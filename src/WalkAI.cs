/*
 * Moves a sprite-animated character along one axis at a time and turns it clockwise when something
 * blocks the path ahead or a timer runs out. Each Update scales the unit walk direction by speed,
 * moves, normalises the direction back and passes it to the dir property. That setter picks the
 * facing and the sprite set that getSprite cycles at fps frames per second.
 */
using UnityEngine;

public class WalkAI : MonoBehaviour
{

    public float speed;
    /// <summary>
    /// The speed set in the inspector, given back when a collision ends.
    /// </summary>
    private float walkSpeed;

    public float range = 5;

    private Vector2 _dir;

    public Vector2 dir
    {
        get
        {
            return _dir;

        }
        set
        {
            setDir(value);

        }
    }

    public Sprite[] spritesUp;
    public Sprite[] spritesLeft;
    public Sprite[] spritesDown;
    public Sprite[] spritesRight;



    private SpriteRenderer render;

    private Sprite[] sprites;


    public float fps = 12;
    private float tStart, tPause;
    public bool ignorePlayer;
    void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        walkSpeed = speed;
        sprites = spritesDown;
        play();
        walkDirection = Vector2.up;
        lastTurnTime = Time.time;
    }
    public void play()
    {
        tStart = Time.time;
        tPause = 0;
    }
    void Update()
    {
        // Pausing, an open menu or contact with the player stops both movement and animation.
        if (GameManager.isGamePause || GameManager.isMenuOpen||isColideWithPlayer)return;
        if (tStart == 0)
        {
            tStart = Time.time;
        }
        if (tStart != -2)
        {
            render.sprite = getSprite();
        }


        Debug.DrawLine(transform.position,(Vector2)transform.position+  (faceDir*1.5f));
        // Looks 1.5 units ahead along the facing. A hit turns the character only if at least two
        // seconds have passed since the last turn, and without ignorePlayer a player in the way
        // does not turn it.
        hit=Physics2D.Linecast(transform.position,(Vector2)transform.position+  (faceDir*1.5f));
        if (hit)
        {
            if ((Time.time - lastTurnTime >= 2))
            {
                if (ignorePlayer)
                {
                    changeWalkDirection();
          
                }
                else
                {
                    if (!hit.collider.tag.Equals("Player"))
                    {
                        changeWalkDirection();
                     
                    }
                }
            }
        }
        // Always turns after range seconds. After half of that, each frame has a one-in-100
        // chance, since the int range 0 to 99 matches 20 once. With range 5, that chance runs from
        // 2.5 to 5 seconds.
        if (Time.time - lastTurnTime >= range||(Time.time - lastTurnTime > range / 2 && Random.Range(0, 100) == 20))
        {
            changeWalkDirection();
        }


        walkDirection.x *= speed * Time.deltaTime;
        walkDirection.y *= speed * Time.deltaTime;
        transform.Translate(walkDirection);
        // Normalising restores unit length so the next frame's scaling does not compound.
        walkDirection.Normalize();
        this.dir = walkDirection;
    }


    public bool isColideWithPlayer;
    public Vector2 faceDir;
    private Vector2 walkDirection;
    private void changeWalkDirection()
    {

        lastTurnTime = Time.time;
        // Rotates clockwise from the current facing: up to right, right to down, down to left, and
        // anything else to up.
        if (faceDir == Vector2.up)
        {
                walkDirection = Vector2.right;
        }else if (faceDir == Vector2.right)
        {
            walkDirection = Vector2.down ;
        }else if (faceDir == Vector2.down)
        {
            walkDirection = Vector2.left;
        }else
        {
            walkDirection = Vector2.up;
        }
    }
    void setDir(Vector2 dir)
    {
        if (dir.magnitude <= 0.01f)
        {
            return;
        }
        _dir = dir;
        // Left or right is chosen only when x is beyond 0.7 either way. Otherwise the sign of y
        // picks up or down, with a y of exactly 0 counted as down. For example, (0.6, 0.8) faces
        // up and (0.8, -0.6) faces right.
        if (dir.y > 0)
        {
            //is up down
            if (dir.x > 0.7f)
            { // right
                faceDir = Vector2.right;
                sprites = spritesRight;
            }
            else if (dir.x < -0.7f)
            { // left;
                faceDir = Vector2.left;
                sprites = spritesLeft;
            }
            else
            {
                faceDir = Vector2.up;
                sprites = spritesUp;
            }
        }
        else
        { // we travel down
            if (dir.x > 0.7f)
            { // right
                faceDir = Vector2.right;
                sprites = spritesRight;
            }
            else if (dir.x < -0.7f)
            { // left;
                faceDir = Vector2.left;
                sprites = spritesLeft;
            }
            else
            {
                faceDir = Vector2.down;
                sprites = spritesDown;
            }
        }
    }



    private int currentIndex;
    private int currentToolIndex;
    public Sprite getSprite()
    {
        currentIndex = calcPos();
        return sprites[currentIndex];
    }

    /// <summary>
    /// Calculates the pos.
    /// </summary>
    /// <returns>The pos.</returns>
    public int calcPos()
    {
        // With fps 12 and 0.5 seconds since play, calcPos2 gives 6, which is index 2 with four
        // sprites.
        return calcPos2() % sprites.Length;
    }


    int calcPos2()
    {
        float now = Time.time - tStart;
        if (tPause > 0)
        {
            now = tPause - tStart;
        }
        return (int)(now * fps);
    }
    private float lastTurnTime;
    private bool isEndCall;


    public float calcLoops()
    {
        // Integer division counts whole loops, so frame 9 with four sprites gives 2.
        return calcPos2() / (sprites.Length);

    }
    RaycastHit2D hit;
    void OnCollisionStay2D(Collision2D coll)
    {

        if (coll.collider.GetComponent<Tree>() != null)
        {
            // Collision is switched off for this pair of colliders, so trees stop blocking it.
            Physics2D.IgnoreCollision(coll.collider, GetComponent<Collider2D>());
        }
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (ignorePlayer)
        {
            if ((coll.collider.CompareTag("Player")))
            {
                // Set in the ignorePlayer case only; OnCollisionExit2D clears the flag and gives
                // back the inspector's speed for every collision.
                speed = 0;
                isColideWithPlayer = true;
            }
            else
            {
                changeWalkDirection();
            }
        }
        else
        {
            changeWalkDirection();
        }
    }
    void OnCollisionExit2D(Collision2D coll)
    {

        isColideWithPlayer = false;
        speed = walkSpeed;
    }
}
