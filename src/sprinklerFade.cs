/*
 * Makes the parent's sprite 60 percent opaque while a Player-tagged collider is inside this
 * trigger, and fully opaque again when it leaves.
 */
using UnityEngine;

public class sprinklerFade : MonoBehaviour
{
    public SpriteRenderer sprite;
    void Start()
    {
        // The parent must have a SpriteRenderer, as both trigger handlers write its colour.
        sprite = transform.parent.GetComponent<SpriteRenderer>();
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            sprite.color = new Color(1, 1, 1,0.6f);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            sprite.color = new Color(1, 1, 1, 1f);
        }
    }
}
