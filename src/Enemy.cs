/*
 * Runs a clickable enemy with a small health pool. Each click within four tiles takes one point,
 * flashes the sprite, plays the player's attack animation and blocks further hits for half a
 * second. When the delayed stopHurt finds health at zero, it drops three pieces of wood and sets
 * killed. Start and Update then deactivate the object, and the save string carries only that flag.
 * Every frame it also picks a sprite layer against nearby colliders.
 */
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem.Wrappers;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Enemy : MonoBehaviour
{

    public bool randomizeHealth;

    public bool isHurt;
    public bool colorFlash;
    public bool startHurtFlash;
    public SpriteRenderer mySprite;
    public Usable myUse;
    public StandardUISelectorElements mySelect;
    public AudioSource hurtSound;
    public AudioSource dieSound;


    public List<CollectableItem> myDNA;
    public string[] woodType;
    public string[] woodId;
    public int randomIDIndex;



    public int healthDecrese = 1;
    public int health = 1;
    public int maxHealth = 3;
    public bool killed;
    public Collider2D[] hitColliders;

    void Start()
    {
        this.gameObject.tag = "Enemy";
        if (randomizeHealth)
        {
            // Integer Random.Range excludes the top value, so with health 1 and maxHealth 3 the
            // start value is 1 or 2, never 3.
            health = Random.Range(health, maxHealth);
        }
        else
        {
            health = maxHealth;
        }
        if (GetComponent<Usable>())
        {
            myUse = GetComponent<Usable>();

        }
        if (killed)
        {
            this.gameObject.SetActive(false);
        }
        mySprite = GetComponent<SpriteRenderer>();
        // The dialogue selector singleton supplies the hover text field that OnMouseOver writes.
        mySelect = (StandardUISelectorElements)PixelCrushers.DialogueSystem.StandardUISelectorElements.instance;

    }

    // Update is called once per frame
    void Update()
    {
        if (startHurtFlash)
        {
            // While the flash is on, the first frame shows white and every later frame shows red.
            // This lasts until stopHurt clears the flag and the sprite returns to white.
            if (!colorFlash)
            {
                mySprite.color = Color.white;
                colorFlash = true;
            }
            else
            {
                mySprite.color = Color.red;
            }
        }
        else
        {
            mySprite.color = Color.white;
            colorFlash = false;
        }
        if (killed)
        {
            this.gameObject.SetActive(false);
        }

        UpdateLayer();

    }
    void OnMouseDown()
    {
        if (this.enabled)
        {
            // While isHurt is set, a click only changes the use message, so damage is limited to
            // one point per half second.
            if (!isHurt)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 4f)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 4f)
                    {
                        health--;
                        isHurt = true;
                        startHurtFlash = true;
                        Invoke("stopHurt", 0.5f);
                        // The sound is chosen from the health left after this hit: 1 or more plays
                        // the hurt sound, and below 1 plays the death sound.
                        if (health >= 1)
                            hurtSound.Play();
                        else if (health < 1)
                            dieSound.Play();
                        myUse.overrideUseMessage = "Click To Attack";
                        Player.intance.setCurrentAnimation(2);
                        Player.intance.playerAnimation[2].dir = GameManager.mainCameraMousePosition - Player.intance.transform.position;
                        Player.intance.AnimationValue(Player.intance.playerAnimation[0].dir.x, Player.intance.playerAnimation[0].dir.y, 3);
                        Player.intance.rigb.velocity = Vector2.zero;
                        Player.intance.isShooting = true;


                    }
                    else
                    {
                        myUse.overrideUseMessage = "Out Of Range";
                    }
                }
                else
                {
                    myUse.overrideUseMessage = "Out Of Range";
                }
            }
            else {
                myUse.overrideUseMessage = "Out Of Range";
            }
        }
    }

    List<GameObject> giveRandomWood(int nofFWood)
    {
        bool isPlayerOnRightSide = Player.intance.transform.position.x > this.transform.position.x;
        print("******WOOD " + nofFWood);
        List<GameObject> createdObjects = new List<GameObject>();
        for (int i = 0; i < nofFWood; i++)
        {
            int no = i + 1;
            // In "Framing_Area" the drop point is the parent's local position; elsewhere it is
            // this object's world position.
            Vector2 toWherePutObjectPos = SceneManager.GetActiveScene().name.Equals("Framing_Area") ? (Vector2)this.transform.parent.localPosition : (Vector2)this.transform.position;
            // Drops go to the diagonal neighbours in the order upper-left, upper-right,
            // lower-left, lower-right. A fifth or later drop gets no offset. With three drops the
            // lower-right corner stays empty.
            switch (i)
            {
                case 0: toWherePutObjectPos = new Vector2(toWherePutObjectPos.x - 1, toWherePutObjectPos.y + 1); break;
                case 1: toWherePutObjectPos = new Vector2(toWherePutObjectPos.x + 1, toWherePutObjectPos.y + 1); break;
                case 2: toWherePutObjectPos = new Vector2(toWherePutObjectPos.x - 1, toWherePutObjectPos.y - 1); break;
                case 3: toWherePutObjectPos = new Vector2(toWherePutObjectPos.x + 1, toWherePutObjectPos.y - 1); break;
            }
            GameObject CreatedObject = null;

            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                print("******k " + no);
                // This path negates the y and truncates it to an int before creating the object.
                CreatedObject = GameManager.createObjectOnTile(new Vector2(toWherePutObjectPos.x, -(int)toWherePutObjectPos.y), woodType[randomIDIndex], woodId[randomIDIndex]);
            }
            else
            {
                CreatedObject = GameManager.createObjectOnTileM(toWherePutObjectPos, woodType[randomIDIndex], woodId[randomIDIndex]);
            }

            CreatedObject.GetComponent<CollectableItem>().playThrowAnim();
            CreatedObject.GetComponent<CollectableItem>().quantity = 1;
            CreatedObject.GetComponent<Transform>().localScale /= 1.5f;
            createdObjects.Add(CreatedObject);
            // The first drop uses whatever randomIDIndex already holds. Each later drop uses a
            // fresh index from 0 to woodId.Length minus 1.
            randomIDIndex = UnityEngine.Random.RandomRange(0, woodId.Length);
        }
        return createdObjects;
    }


    void OnMouseOver()
    {
        if (this.enabled)
        {
            if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 4f)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 4f)
                {
                    mySelect.useMessageText.text = "Click To Attack";
                }
                else if (Mathf.Abs(Player.intance.difToPerformTile.x) > 4f || Mathf.Abs(Player.intance.difToPerformTile.y) > 4f)
                {
                    mySelect.useMessageText.text = "Out of Range";
                }
            }
            else if (Mathf.Abs(Player.intance.difToPerformTile.x) > 4f || Mathf.Abs(Player.intance.difToPerformTile.y) > 4f)
            {
                mySelect.useMessageText.text = "Out of Range";
            }
        }
    }


    public void stopHurt()
    {
        isHurt = false;
        startHurtFlash = false;
        // Runs half a second after the click. At zero or less health it drops the wood and sets
        // killed, and the next Update deactivates the object.
        if (health <= 0)
        {
            giveRandomWood(3);
            killed = true;

        }
    }






    /// <summary>
    /// sets the save string.
    /// </summary>
    /// <param name="s">S.</param>
    public void setSavaString(string s)
    {
        // Read into plain data: JsonUtility makes no new MonoBehaviour.
        DataEnemy savedata = JsonUtility.FromJson<DataEnemy>(s);
        this.killed = savedata.killed;
    }

    /// <summary>
    /// gets the save string.
    /// </summary>
    /// <returns>The save string.</returns>
    public string getSaveString()
    {
        return JsonUtility.ToJson(new Enemy
        {
            killed = killed
        });
    }


    void UpdateLayer()
    {
        // Fills the preassigned array with colliders within 2 units, so the array's size caps how
        // many are seen.
        Physics2D.OverlapCircleNonAlloc(transform.position, 2, hitColliders);

        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i] != null)
            {
                if (!hitColliders[i].CompareTag("Player"))
                {
                    basicCharacter _myself = this.GetComponent<basicCharacter>();
                    if (hitColliders[i].GetComponent<SpriteRenderer>())
                    {
                        // Each non-player collider with a sprite sets the layer again, so the last
                        // one in the array decides. The enemy goes to the lower layer when it
                        // stands above a point one unit below that object, and to the upper layer
                        // otherwise.
                        if (this.transform.position.y > hitColliders[i].transform.position.y - 1)
                        {
                            _myself.setPlayerLowerLayer();

                        }
                        else
                        {
                            _myself.setPlayerUpperLayer();
                        }
                    }
                }
            }
        }
    }



}

[System.Serializable]
public class DataEnemy
{
    public bool killed;
}
