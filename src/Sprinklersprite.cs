/*
 * Flips through the sprite frames every 0.03 seconds whenever any collider enters the trigger,
 * playing the scene's SprinklerSound only for the Player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sprinklersprite : MonoBehaviour
{
    public SpriteRenderer _render;
    public Sprite[] sprites;
    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            GameObject.Find("SprinklerSound").GetComponent<AudioSource>().Play();
        }
        
        // Ten frames take about 0.3 seconds, and the last frame stays shown.
        for (int i = 0; i < sprites.Length; i++)
        {
            yield return new WaitForSeconds(.03f);
            _render.sprite = sprites[i];
        }
    }
}
