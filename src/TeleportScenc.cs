/*
 * Shows a map teleport button only once its slot is unlocked, and on use asks for confirmation
 * before spending one dust and loading the destination scene. Update re-checks the unlock flag
 * every frame to switch the sprite and collider on or off, Teleport closes the map menu holding
 * the button and opens the dialog, and teleportOutEffect runs the two-second effect, saves and
 * loads the scene.
 */
using PixelCrushers.DialogueSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TeleportScenc : MonoBehaviour
{
    public string outsideSceneName;
    public string spawnObject;
    public string locationName;
    public int unlockIndex;

    public bool bypassLock;
    public UI2DSprite mySprite;
    public BoxCollider myCollider;

    private void Start()
    {
        myCollider = GetComponent<BoxCollider>();
        mySprite = GetComponent<UI2DSprite>();
    }

    public void Teleport()
    {
        // bypassLock skips both checks; otherwise the slot must be unlocked and at least one dust
        // held.
        if( (PlayerDataManager.intance.playerData.teleportsUnlocked[unlockIndex] && PlayerDataManager.intance.playerData.playerDust > 0) || bypassLock )
        {
            // The third ancestor tells which of the two map menus this button sits in, so that
            // menu is the one toggled.
            if (transform.parent.parent.parent.GetComponent<MapGPS>())
            {
                MapGPS.intance.toogleMapGPS();
            }
            else
            {
                Mapgpsmenu.intance.toogleMapGPS();
            }
            ConfirmDialog.intance.show("Use 1 Teleport Dust to Teleport to " + locationName + "?",
                delegate 
                {
                    StartCoroutine("teleportOutEffect");
                } );
        }
        else if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().Play();
        }
    }
    private void Update() 
    {
        if( ( PlayerDataManager.intance && PlayerDataManager.intance.playerData.teleportsUnlocked[unlockIndex] ) || bypassLock )
        {
            mySprite.enabled = true;
            myCollider.enabled = true;
        }
        else
        {
            mySprite.enabled = false;
            myCollider.enabled = false;
        }
    }

    public IEnumerator teleportOutEffect()
    {
        Player.intance.teleporting = true;
        GameObject.Find("TeleportAudio").GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1f);
        Player.intance.startTeleportEffect(false, -10000, -10000);
        yield return new WaitForSeconds(1f);
        if (!bypassLock)
        {
            PlayerDataManager.intance.playerData.playerDust--;
        }
        GameManager.intance.noWakeUp = true;
        GameManager.intance.saveData();   // the spent dust goes into the save the next scene loads
        // The scene name and spawn object are joined with @ to pick where the player appears.
        PixelCrushers.SaveSystem.LoadScene(outsideSceneName + "@" + spawnObject);
    }
}
