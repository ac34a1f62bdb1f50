using UnityEngine;

/// <summary>
/// Frame-by-frame sprite animation of the player and its tools. Each facing has its own sprite
/// set; dir chooses the set and faceDir keeps the last clear facing. Frames run at fps from the
/// moment the component is enabled, so Player.setCurrentAnimation starts an animation by enabling
/// it, and isEnd() reports that one full pass has played.
/// </summary>
public class SpriteAnim : MonoBehaviour
{
    /// <summary>
    /// The player animation playing now: the last one of them that was enabled.
    /// </summary>
    public static SpriteAnim intance;

    public float fps = 12f;
    public Sprite[] spritesUp = new Sprite[0];
    public Sprite[] spritesDown = new Sprite[0];
    public Sprite[] spritesLeft = new Sprite[0];
    public Sprite[] spritesRight = new Sprite[0];
    /// <summary>
    /// Sound the player's AudioSource takes while this animation is the current one.
    /// </summary>
    public AudioClip audioClip;
    /// <summary>
    /// Direction the animation is played toward, e.g. the walk input or cursor minus player.
    /// </summary>
    public Vector2 dir = Vector2.down;
    /// <summary>
    /// dir reduced to one of up, down, left or right. A zero dir keeps the last facing.
    /// </summary>
    public Vector2 faceDir = Vector2.down;

    SpriteRenderer render;
    float tStart;
    bool endReached;

    void Awake()
    {
        if (intance == null)
        {
            intance = this;
        }
        setupMainSprites();
    }

    void OnEnable()
    {
        if (isPlayerAnimation())
        {
            intance = this;
        }
        // Enabling restarts the pass; Player avoids re-enabling one that is already playing.
        tStart = Time.time;
        endReached = false;
        updateFaceDir();
        showFrame();
    }

    /// <summary>
    /// Finds the renderer the frames go to (on this object, else the nearest parent's) and gives
    /// a facing without sprites the frames of its opposite side, so every facing can play.
    /// </summary>
    public void setupMainSprites()
    {
        findRenderer();
        if (isEmpty(spritesLeft)) spritesLeft = spritesRight;
        if (isEmpty(spritesRight)) spritesRight = spritesLeft;
        if (isEmpty(spritesUp)) spritesUp = spritesDown;
        if (isEmpty(spritesDown)) spritesDown = spritesUp;
        // A sheet with only side frames or only up/down frames uses them for every facing.
        Sprite[] any = !isEmpty(spritesDown) ? spritesDown : spritesRight;
        if (isEmpty(spritesUp)) spritesUp = any;
        if (isEmpty(spritesDown)) spritesDown = any;
        if (isEmpty(spritesLeft)) spritesLeft = any;
        if (isEmpty(spritesRight)) spritesRight = any;
    }

    void Update()
    {
        // Keeps intance on a playing animation when the one it named was switched off.
        if ((intance == null || !intance.isActiveAndEnabled) && isPlayerAnimation())
        {
            intance = this;
        }
        if (render == null)
        {
            findRenderer();
        }
        updateFaceDir();
        showFrame();

        if (!endReached && isEnd())
        {
            endReached = true;
            onAnimationEnd();
        }
    }

    /// <summary>
    /// True once a whole pass of the current facing's frames has played since enabling.
    /// </summary>
    public bool isEnd()
    {
        Sprite[] sprites = currentSprites();
        if (isEmpty(sprites) || fps <= 0)
        {
            return true;
        }
        return (int)((Time.time - tStart) * fps) >= sprites.Length;
    }

    void findRenderer()
    {
        render = GetComponent<SpriteRenderer>();
        if (render == null)
        {
            render = GetComponentInParent<SpriteRenderer>();
        }
    }

    void showFrame()
    {
        Sprite[] sprites = currentSprites();
        if (render == null || isEmpty(sprites))
        {
            return;
        }
        int index = (int)((Time.time - tStart) * fps);
        // After the pass ends the frames loop, like the idle and walk cycles.
        render.sprite = sprites[Mathf.Max(0, index) % sprites.Length];
    }

    void updateFaceDir()
    {
        if (dir.x == 0 && dir.y == 0)
        {
            return;
        }
        // Diagonals face sideways.
        if (Mathf.Abs(dir.x) >= Mathf.Abs(dir.y))
        {
            faceDir = dir.x < 0 ? Vector2.left : Vector2.right;
        }
        else
        {
            faceDir = dir.y < 0 ? Vector2.down : Vector2.up;
        }
    }

    Sprite[] currentSprites()
    {
        if (faceDir == Vector2.up) return spritesUp;
        if (faceDir == Vector2.left) return spritesLeft;
        if (faceDir == Vector2.right) return spritesRight;
        return spritesDown;
    }

    /// <summary>
    /// Player.playerAnimation[2] is the shoot animation a tool click starts (Player.Update); the
    /// held tool does its work when that shot has played through.
    /// </summary>
    void onAnimationEnd()
    {
        if (Player.intance == null || Player.intance.playerAnimation == null || Player.intance.playerAnimation.Length < 3)
        {
            return;
        }
        if (Player.intance.playerAnimation[2] == this && HUDBagPack.intance != null)
        {
            HUDBagPack.intance.performToolAction();
        }
    }

    bool isPlayerAnimation()
    {
        if (Player.intance == null || Player.intance.playerAnimation == null)
        {
            return true;
        }
        return System.Array.IndexOf(Player.intance.playerAnimation, this) >= 0;
    }

    static bool isEmpty(Sprite[] sprites)
    {
        return sprites == null || sprites.Length == 0;
    }
}
