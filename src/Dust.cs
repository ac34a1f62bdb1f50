/*
 * Collectible picked up by touching the player. It plays its AudioSource if one exists, then hides
 * itself and disables its collider so it cannot count twice. It adds one to playerDust and
 * destroys itself a second later, leaving time for the sound.
 */
using UnityEngine;
using System;

public class Dust : BasicObject
{

	public int quantity;

	public AudioClip grabSound;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Player"))
        {
            if (GetComponent<AudioSource>())
            {
                GetComponent<AudioSource>().Play();
            }
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<SpriteRenderer>().enabled = false;
            PlayerDataManager.intance.playerData.playerDust++;
            Invoke("removeObject", 1f);
        }
    }

    void removeObject()
    {
        GameObject.Destroy(gameObject);
    }

}

[Serializable]
public class AlienEggData
{

	public int quantity;

}
