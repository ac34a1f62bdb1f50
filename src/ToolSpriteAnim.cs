/*
 * Loops the tool's sprites on the attached SpriteRenderer at a rate derived in Awake from the
 * parent SpriteAnim, and play restarts the clock.
 */
using UnityEngine;
[RequireComponent(typeof(SpriteRenderer))]
public class ToolSpriteAnim : MonoBehaviour {
    SpriteRenderer render;
    public Sprite[] sprites;
    float fps = 12f;
    float tStart;
    float tPause;
    private int currentToolIndex;

    void Awake() {
        render = GetComponent<SpriteRenderer>();
        // With a parent fps of 12, 4 up sprites and 8 tool sprites, the rate is 12 * 4 / 8 = 6
        // frames per second.
        fps = GetComponentInParent<SpriteAnim>().fps * GetComponentInParent<SpriteAnim>().spritesUp.Length / sprites.Length;
        play();
    }

    public void play() {
        tStart = Time.time;
        tPause = 0;
    }

    void Update() {
        // A start time of 0 restarts the clock on this frame, and -2 stops sprite updates.
        if (tStart == 0) {
            tStart = Time.time;
        }

        if (tStart != -2) {
            render.sprite = getToolSprite();
        }
    }

    public Sprite getToolSprite() {
        float t = Time.time - tStart;
        if (tPause > 0) {
            t = tPause - tStart;
        }
        // At t = 0.5 s and 6 fps the index is 3, which is then wrapped by the sprite count.
        int sIndex = (int)(t * fps);
        currentToolIndex = sIndex % sprites.Length;
        return sprites[currentToolIndex];
    }
}
