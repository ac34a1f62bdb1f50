using UnityEngine;


public class AutoWalk : MonoBehaviour {

    public static AutoWalk intance;
    public Sprite[] spritesUp;
    public Sprite[] spritesLeft;
    public Sprite[] spritesDown;
    public Sprite[] spritesRight;
    private Sprite[] sprites;
    private SpriteRenderer render;

    public float fps = 12.0f;
    public bool temp;

    private int currentIndex = 0;
    private float tStart = 0;
    private float tPause = 0;
    void Start () {
        render = GetComponent<SpriteRenderer>();
        sprites = spritesDown;
    }

    /// <summary>
    /// Stops the frame animation while touching the player; on leaving any collision the rate is
    /// set to 6 rather than the initial 12.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.collider.CompareTag("Player"))
        {
            fps = 0;
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        fps = 6;
    }

    // Update is called once per frame
    void Update () {

        // Pauses the spline move a moment at a time while a menu is open and holds the frame, so both go
        // on once it closes (a 10000 s pause and fps 0 kept the NPC frozen after the menu).
        if(GameManager.isMenuOpen)
        {
            gameObject.GetComponent<SWS.splineMove>().Pause(0.1f);
            return;
        }
        
        render.sprite = getSprite();
	}

    public void Right()
    {
        sprites = spritesRight;
    }

    public void Left()
    {
        sprites = spritesLeft;
    }

    public void Up()
    {
        sprites = spritesUp;
    }

    public void Down()
    {
        sprites = spritesDown;
    }

    public Sprite getSprite()
    {
        currentIndex = calcPos();
        return sprites[currentIndex];
    }

    public int calcPos()
    {
        return calcPos2() % sprites.Length;
    }

    /// <summary>
    /// Frame number is elapsed seconds times fps. At 12 fps, 0.5 s gives frame 6, and calcPos wraps
    /// it by the length of the array. A positive tPause freezes the time used.
    /// </summary>
    private int calcPos2()
    {
        float myPos = Time.time - tStart;
        if (tPause > 0)
        {
            myPos = tPause - tStart;
        }
        return (int)(myPos * fps);
    }
}
