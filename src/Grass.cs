/*
 * Grass that the player collects with the "Vacuum" or "Pickage" action; a pickup costs one energy,
 * plays a sound and particles, and removes the grass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grass : BasicObject
{
    private void Start()
    {
        this.transform.position = new Vector2(this.transform.position.x + 0.5f,this.transform.position.y+ 0.5f);
    }

    public override void primaryAction(string action)
    {
        if (action.Equals("Vacuum")||action.Equals("Pickage"))
        {
            // Adds one Grass item to the bag. Energy is spent and the grass removed only when the
            // bag accepts the item; otherwise a full-inventory toast is shown and the grass stays
            // in place.
            if (HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1,0))
            {
                Player.intance.DecreseEnergy(1);
                StartCoroutine(collectgrass());
            }
            else
            {
                MessageToast.intance.showToast("Your inventory is Full !!", 2, .5f, .25f);
            }
        }
    }

    IEnumerator collectgrass()
    {
        GameObject.Find("ClickSound").GetComponent<ClickSound>().PickUpItem();
        Vector2? pos = Player.intance.getPlayerActionPosition();
        GameObject.Find("GAIN-TRADER").GetComponent<ParticleSystem>().Play();
        GameObject.Find("GAIN-TRADER").GetComponent<ParticleSystem>().Stop();

        Destroy(gameObject);
        yield return null;
    }
}
