/*
 * Fruit object: the "Pickage" action tweens it one unit up and right over 0.1 seconds, and the
 * secondary action opens the bag's eating dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Fruit :BasicObject
{
    public override void primaryAction(string actiondetail = "")
    {
        if (actiondetail.Equals("Pickage"))
        {
            LeanTween.move(this.gameObject, this.transform.position + new Vector3(1, 1, 0), 0.1f);
        }

    }

    public override void secondryAction(string actiondetail = "")
    {
        HUDBagPack.intance.showEatingDailoag();
    }

}
