/*
 * Makes a scene object something the player can pick up. When a collider tagged Player enters its
 * trigger, a coroutine asks the HUD bag to take the item's type, id, quantity and quality. If the
 * bag accepts, the item's id picks the side effects: a gain particle, a reputation point, a
 * per-level rock counter saved to PlayerPrefs, the tree/rock tally, dust, and removal from the
 * room's random item list. The object then flies to the player, shrinks and is destroyed. If the
 * bag refuses, a full-inventory toast shows and the object stays where it is. playThrowAnim and
 * radius give a dropped item a short hop and, for one second, a small pickup reach.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CollectableItem : MonoBehaviour
{

    /// <summary>
    /// Passed to the bag as the item's id and compared below by exact, case-sensitive Equals to
    /// choose the side effects, so a null id throws at the first comparison once the bag has
    /// accepted the item.
    /// </summary>
    public string ItemId;
    public string ItemType;

    /// <summary>
    /// How many units the bag is asked to add; reputation, dust and the rock counters below still
    /// rise by exactly one per pickup whatever this value is.
    /// </summary>
    public int quantity = 1;
    public int quality;

    public int thrownDate = -1;
    // Set once the bag took the item, so a second touch before it is destroyed takes nothing.
    bool collected;



    void Awake()
    {
    }

    void Start()
    {
        // Overrides whatever tag the prefab had, so every started collectable ends up tagged
        // Collectable.
        tag = "Collectable";
    }
   
    private void OnTriggerEnter2D(Collider2D other)
    {


        // Only Player-tagged colliders start a pickup, and only while the item is not yet taken; a
        // refused pickup leaves collected false, so walking out and back in tries again.
        if (other.tag.Equals("Player") && !collected)
        
            StartCoroutine(collectItem());

        
    }

    IEnumerator collectItem()
    {
        bool hasCollectableTag = gameObject.tag.Equals("Collectable");

        // Every side effect below depends on this single result; nothing is counted or removed
        // unless the bag actually stored the item.
        if (HUDBagPack.intance.addItemToHDU(ItemType, ItemId, quantity,quality))
        {
            collected = true;
            if (hasCollectableTag)
            {
            }


        // Rock, the five ores and the fifteen numbered emeralds each play the GAIN-ZORES particle
        // and add one to reputation slot 2; GameObject.Find needs an active object with exactly
        // that name, otherwise GetComponent is called on null and throws.
        if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") ||
            ItemId.Equals("Emeraldzero") ||
            ItemId.Equals("Emeraldone") ||
            ItemId.Equals("Emeraldtwo") ||
            ItemId.Equals("Emeraldthree") ||
            ItemId.Equals("Emeraldfour") ||
            ItemId.Equals("Emeraldfive") ||
            ItemId.Equals("Emeraldsix") ||
            ItemId.Equals("Emeraldseven") ||
            ItemId.Equals("Emeraldeight") ||
            ItemId.Equals("Emeraldnine") ||
            ItemId.Equals("Emeraldten") ||
            ItemId.Equals("Emeraldeleven") ||
            ItemId.Equals("Emeraldtwelve") ||
            ItemId.Equals("Emeraldthirteen") ||
            ItemId.Equals("Emeraldfourteen")
            )
            {
                GameObject.Find("GAIN-ZORES").GetComponent<ParticleSystem>().Play();
                PlayerDataManager.intance.playerData.PlayerReputationRacee[2] +=1; //zores
        }


        // Wood plays the trader gain and adds one to reputation slot 4; it is also counted in
        // CollectTreeRock further down.
        if (ItemId.Equals("Wood"))
        {
                GameObject.Find("GAIN-TRADER").GetComponent<ParticleSystem>().Play();
                PlayerDataManager.intance.playerData.PlayerReputationRacee[4] += 1; //trader
        }


            //plants
            if (ItemId.Equals("AlienEgg") ||
            ItemId.Equals("Asteroid") ||
            ItemId.Equals("BlueShroom") ||
            ItemId.Equals("MoonCrystal") ||
            ItemId.Equals("OrangeShroom") ||
            ItemId.Equals("RedShroom") ||
            ItemId.Equals("SpaceBattery") ||
            ItemId.Equals("StarCore")
            )
            {
                // These eight ids play GAIN-WEEDLE and raise reputation slot 0 by one.
                GameObject.Find("GAIN-WEEDLE").GetComponent<ParticleSystem>().Play();
                PlayerDataManager.intance.playerData.PlayerReputationRacee[0] += 1;

        }

            //fish
            if (
            ItemId.Equals("Bluefin") ||
            ItemId.Equals("DragonTail") ||
            ItemId.Equals("FirePoker") ||
            ItemId.Equals("SalamanderFish") ||
            ItemId.Equals("SunfireFish") ||
            ItemId.Equals("TurtleFish") ||

            ItemId.Equals("Fluke") ||
            ItemId.Equals("MarioFish") ||
            ItemId.Equals("MiniSword") ||
            ItemId.Equals("PennyFish") ||
            ItemId.Equals("SpaceCrab") ||
            ItemId.Equals("TailFish") ||
            ItemId.Equals("TubFish") ||

            ItemId.Equals("BlueFoot") ||
            ItemId.Equals("CoilMonster") ||
            ItemId.Equals("KirbyFish") ||
            ItemId.Equals("SnakeWorm") ||
            ItemId.Equals("SpottedGhostFish")

            )
            {
                // The eighteen fish ids only play the GAIN-FRISHIES particle; unlike the other
                // groups they change no reputation.
                GameObject.Find("GAIN-FRISHIES").GetComponent<ParticleSystem>().Play();

        }



            Debug.Log(string.Empty + ItemId);
            // In scenes Level1 to Level10, Rock or one of the five ores (emeralds are not
            // included) adds one to that level's counter on RandomRockPlanting and writes it to
            // PlayerPrefs under the counter's name followed by the stored newgame string. For
            // example, a Goldore taken in Level3 while newgame holds "A" saves the new
            // rockGetCountLevel3 under "rockGetCountLevel3A". Any other scene name falls to
            // default and counts nothing.
            switch (SceneManager.GetActiveScene().name)
            {
                case "Level1":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        // Needs RandomRockPlanting.instance in the scene; the saved value is the
                        // incremented field itself, so memory and PlayerPrefs hold the same count.
                        RandomRockPlanting.instance.rockGetCountLevel1+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel1" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel1);
                    }
                    break;
                case "Level2":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel2+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel2" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel2);
                    }
                    break;
                case "Level3":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel3+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel3" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel3);
                    }
                    break;
                case "Level4":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel4+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel4" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel4);
                    }
                    break;
                case "Level5":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel5+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel5" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel5);
                    }
                    break;
                case "Level6":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel6+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel6" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel6);
                    }
                    break;
                case "Level7":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel7+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel7" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel7);
                    }
                    break;
                case "Level8":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel8+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel8" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel8);
                    }
                    break;
                case "Level9":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel9+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel9" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel9);
                    }
                    break;
                case "Level10":
                    if (ItemId.Equals("Rock")||
            ItemId.Equals("Brassore") ||
            ItemId.Equals("Sliverore")||
            ItemId.Equals("Goldore")||
            ItemId.Equals("Magnesiumore")||
            ItemId.Equals("Zincore") )
                    {
                        RandomRockPlanting.instance.rockGetCountLevel10+=1;
                        PlayerPrefs.SetInt("rockGetCountLevel10" + PlayerPrefs.GetString("newgame"), RandomRockPlanting.instance.rockGetCountLevel10);
                    }
                    break;
                default:
                    break;
            }

            // Wood and Rock both add one to CollectTreeRock, so a Rock pickup has by now also
            // raised reputation slot 2 and, in a Level scene, that level's rock counter.
            if (ItemId.Equals("Wood") || ItemId.Equals("Rock"))
            {
                Player.intance.CollectTreeRock += 1;
            }
            // A room's random item, once taken, leaves the room items' list.
            if (RandomItem.Instance)
            {
                RandomItem.Instance.RemoveItem(ItemType, ItemId);
            }
            if (ItemId.Equals("Dust"))
            {
                // Dust adds exactly one to playerDust per pickup.
                PlayerDataManager.intance.playerData.playerDust += 1;
            }

            // Needs a scene object named ClickSound that carries a ClickSound component.
            GameObject.Find("ClickSound").GetComponent<ClickSound>().PickUpItem();
            // Both tweens last 0.1 s, one moving toward where the player stands at this moment and
            // one shrinking to zero scale; the 0.3 s wait lets them finish before Destroy removes
            // the object.
            LeanTween.move(gameObject, Player.intance.transform.position, 0.1f);
            LeanTween.scale(gameObject, Vector2.zero, 0.1f);
            yield return new WaitForSeconds(.3f);

            Destroy(gameObject);
            yield return new WaitForSeconds(.31f);
        }
        else
        {
            // The object keeps its collider and stays pickable, so this toast shows again on each
            // new entry while the bag is full.
            MessageToast.intance.showToast("Your inventory is Full !!");
        }

    }
    /// <summary>
    /// Hop played on a dropped item: in Framing_Area the local y is driven to 1 (both Range bounds
    /// are 1), and elsewhere to the current world y plus a random lift. The duration is random
    /// between 0.3 and 1 s, and the single ping-pong loop brings the item back down.
    /// </summary>
    public void playThrowAnim()
    {
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            float moveHeigth = Random.Range(1f,1f);
            LeanTween.moveLocalY(gameObject, moveHeigth, Random.Range(0.3f, 1f)).setEase(LeanTweenType.easeInBounce).setLoopPingPong(1).setUseEstimatedTime(true);
        }
        else
        {
            float moveHeigth = gameObject.transform.position.y + Random.Range(1.5f, 1f);
            LeanTween.moveLocalY(gameObject, moveHeigth, Random.Range(0.3f, 1f)).setEase(LeanTweenType.easeInBounce).setLoopPingPong(1).setUseEstimatedTime(true);
        }
    }
    /// <summary>
    /// Sets the radius of the CircleCollider2D found on this object or a parent to 0.5, and
    /// Radiuspart sets it back to 3 after one second, so during that second only a player within
    /// radius 0.5 of its centre sets off a pickup.
    /// </summary>
    public void radius() {
        GetComponentInParent<CircleCollider2D>().radius = 0.5f;
        StartCoroutine(Radiuspart());
    }
    IEnumerator Radiuspart()
    {

        // WaitForSeconds runs on scaled time, so while the time scale is zero the small radius is
        // kept.
        yield return new WaitForSeconds(1f);

        GetComponentInParent<CircleCollider2D>().radius = 3f;
    }
}
