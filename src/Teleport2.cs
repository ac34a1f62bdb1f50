/*
 * Animates a teleport pad and opens the map GPS menu for a player who stays on it; entering plays
 * the sprite frames forward at 0.01 seconds each, and a player leaving plays them back in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Teleport2 : Door
{
    public SpriteRenderer _render;
    public Sprite[] sprites;
   
    IEnumerator OnTriggerEnter2D(Collider2D coll)
    {   
        for(int i= 0;i < sprites.Length;++i)
        {
            yield return new WaitForSeconds(0.01f);
            _render.sprite = sprites[i];

        }
        yield return new WaitForSeconds(1.5f);
        Vector2 teleportPos = this.transform.position;
        Vector2 platerPos = Player.intance.transform.position;
        // The player's position is read after the 1.5 second wait, so a player who has walked 0.5
        // units or more away gets no menu.
        if (coll.gameObject != null && coll.gameObject.tag == "Player" && Vector2.Distance(teleportPos, platerPos) < 0.5)
        {
            Mapgpsmenu.intance.toogleMapGPS();
        }
       
    }

    IEnumerator OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag.Equals("Player"))
        {
            for (int i = sprites.Length-1; i >=0 ; --i)
            {
                yield return new WaitForSeconds(0.01f);
                _render.sprite = sprites[i];

            }
        }              
    }
}
