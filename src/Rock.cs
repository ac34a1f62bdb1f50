/*
 * Breakable rock: each "Pickage" hit costs one energy and lowers strogness until the rock breaks.
 * On breaking it hides its sprite, disables its collider, spawns a drop that depends on the scene,
 * and destroys itself one frame later. Framing_Area always yields stone on the player's action
 * tile. Level1 through Level10 roll a weighted choice among six materials. Any other scene gives
 * brass one time in ten and stone otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using X_UniTMX;

public class Rock : BasicObject
{

    public string rockType;
    public string rockId;

    public string stoneType;
    public string stoneId;
    public string brassType;
    public string brassId;

    public string silverType;
    public string silverId;

    public string goldType;
    public string goldId;

    public string magnesiumType;
    public string magnesiumId;

    public string zincType;
    public string zincId;

    /// <summary>
    /// Hits left before breaking: a rock at 3 survives two hits (3 to 2, then 2 to 1) and breaks on
    /// the third; 1 or less breaks on the first hit.
    /// </summary>
    public int strogness;
    public List<Sprite> rockCutSkeleton;
    public List<Sprite> rockCutSmoke;
    /// <summary>
    /// Start picks one of these at random, so the array must not be empty or the index is out of
    /// range.
    /// </summary>
    public Sprite[] rockImages;

    private void Start()
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
        // chosen.
        GetComponent<SpriteRenderer>().sprite = rockImages[Random.Range(0, rockImages.Length)];
        transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Any action string other than "Pickage" is ignored.
    /// </summary>
    public override void primaryAction(string action)
    {
        if (action.Equals("Pickage"))
        {
            StartCoroutine(cutRock());
        }

    }

    IEnumerator cutRock()
    {
        // Energy is spent on every hit, including hits that only lower strogness.
        Player.intance.DecreseEnergy(1);
        if (strogness <= 1)
        {
            // Clearing the sprite hides the rock at once, while the object stays alive until the
            // end of this coroutine.
            gameObject.GetComponent<SpriteRenderer>().sprite = null;

            GameObject stone = null;
            GameObject brass = null;
            GameObject silver = null;
            GameObject gold = null;
            GameObject magnesium = null;
            GameObject zinc = null;
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Rock();

            // With its collider off, the rock no longer takes part in collisions or physics
            // queries while it waits to be destroyed.
            GetComponent<Collider2D>().enabled = false;
            // Framing_Area gets no break effects, and its stone is created on the player's action
            // tile rather than at the rock.
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                Tile tile = Player.intance.getPlayerActionTile();
                stone = GameManager.createObjectOnTile(tile, stoneType, stoneId);
            }
            else if (SceneManager.GetActiveScene().name.Equals("Level1")|| SceneManager.GetActiveScene().name.Equals("Level2")|| SceneManager.GetActiveScene().name.Equals("Level3") || SceneManager.GetActiveScene().name.Equals("Level4") || SceneManager.GetActiveScene().name.Equals("Level5") || SceneManager.GetActiveScene().name.Equals("Level6") || SceneManager.GetActiveScene().name.Equals("Level7") || SceneManager.GetActiveScene().name.Equals("Level8") || SceneManager.GetActiveScene().name.Equals("Level9")|| SceneManager.GetActiveScene().name.Equals("Level10"))
            {
                // Level1 through Level10 share this branch: break and smoke effects, then one
                // weighted drop.
                Debug.Log("Rocks from level1");
                // Each effect is loaded from Resources, parented to the main tile map and placed
                // half a unit right and up from the rock, at unit scale.
                GameObject instantiateRockBreak = Instantiate(Resources.Load<GameObject>("Animation\\RockBreak"));
                instantiateRockBreak.transform.parent = GameManager.mainTileMap.transform;
                instantiateRockBreak.transform.localPosition = transform.position+ new Vector3(0.5f,0.5f);
                instantiateRockBreak.transform.localScale = Vector3.one;

                GameObject instantiateRockSmoke = Instantiate(Resources.Load<GameObject>("Animation\\RockSmokeTest"));
                instantiateRockSmoke.transform.parent = GameManager.mainTileMap.transform;
                instantiateRockSmoke.transform.localPosition = transform.position + new Vector3(0.5f, 0.5f);
                instantiateRockSmoke.transform.localScale = Vector3.one;

                // Float Random.Range includes both ends, so x lies between 1 and 100. The bands
                // are: stone up to 75, brass above 75 to 82, silver to 88, gold to 93, magnesium
                // to 97 and zinc to 100. For example, x = 90.4 gives gold.
                float x = Random.Range(1f, 100f);

                if (x <= 75)
                {
                    Debug.Log("Stone called");
                    stone = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), stoneType, stoneId);
                    // The drop's collider stays off while the throw animation and radius are set
                    // up and is switched back on afterwards; every other drop follows the same
                    // sequence.
                    stone.GetComponent<Collider2D>().enabled = false;
                    stone.GetComponent<CollectableItem>().playThrowAnim();
                    stone.GetComponent<CollectableItem>().radius();
                    stone.GetComponent<Collider2D>().enabled = true;
                }
                else
                {
                    Debug.Log("below 75");

                    // The x > 75 test is already implied by the outer else.
                    if (x > 75 && x <= 82)
                    {
                        Debug.Log("Brass called");
                        brass = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), brassType, brassId);
                        brass.GetComponent<Collider2D>().enabled = false;
                        brass.GetComponent<CollectableItem>().playThrowAnim();
                        brass.GetComponent<CollectableItem>().radius();
                        brass.GetComponent<Collider2D>().enabled = true;
                    }
                    else if (x > 82&& x <= 88)
                    {
                        Debug.Log("Silver called");
                        silver = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), silverType, silverId);
                        silver.GetComponent<Collider2D>().enabled = false;
                        silver.GetComponent<CollectableItem>().playThrowAnim();
                        silver.GetComponent<CollectableItem>().radius();
                        silver.GetComponent<Collider2D>().enabled = true;
                    }
                    else if (x > 88 && x <= 93)
                    {
                        Debug.Log("Gold called");
                        gold = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), goldType, goldId);
                        gold.GetComponent<Collider2D>().enabled = false;
                        gold.GetComponent<CollectableItem>().playThrowAnim();
                        gold.GetComponent<CollectableItem>().radius();
                        gold.GetComponent<Collider2D>().enabled = true;
                    }
                    else if (x > 93 && x <= 97)
                    {
                        Debug.Log("Magnesium called");
                        magnesium = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), magnesiumType, magnesiumId);
                        magnesium.GetComponent<Collider2D>().enabled = false;
                        magnesium.GetComponent<CollectableItem>().playThrowAnim();
                        magnesium.GetComponent<CollectableItem>().radius();
                        magnesium.GetComponent<Collider2D>().enabled = true;
                    }
                    else if (x > 97 && x <= 100)
                    {
                        // x never exceeds 100, so this last band takes every remaining roll and
                        // exactly one material is spawned.
                        Debug.Log("Zinc called");
                        zinc = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), zincType, zincId);
                        zinc.GetComponent<Collider2D>().enabled = false;
                        zinc.GetComponent<CollectableItem>().playThrowAnim();
                        zinc.GetComponent<CollectableItem>().radius();
                        zinc.GetComponent<Collider2D>().enabled = true;
                    }
                }
                Debug.Log("UnityEngine.Random.Range(0f, 10f)==1>>>" + UnityEngine.Random.Range(0f, 10f));
            }
            else
            {
                // Scenes other than Framing_Area and Level1 to Level10 get the same break and
                // smoke effects.
                GameObject instantiateRockBreak = Instantiate(Resources.Load<GameObject>("Animation\\RockBreak"));
                instantiateRockBreak.transform.parent = GameManager.mainTileMap.transform;
                instantiateRockBreak.transform.localPosition = transform.position + new Vector3(0.5f, 0.5f);
                instantiateRockBreak.transform.localScale = Vector3.one;

                GameObject instantiateRockSmoke = Instantiate(Resources.Load<GameObject>("Animation\\RockSmokeTest"));
                instantiateRockSmoke.transform.parent = GameManager.mainTileMap.transform;
                instantiateRockSmoke.transform.localPosition = transform.position + new Vector3(0.5f, 0.5f);
                instantiateRockSmoke.transform.localScale = Vector3.one;

                // Integer Random.Range(0, 10) returns 0 to 9, so brass drops on one roll in ten
                // and stone on the other nine.
                if (Random.Range(0, 10) == 1)
                {
                    brass = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), brassType, brassId);
                    brass.GetComponent<Collider2D>().enabled = false;
                    brass.GetComponent<CollectableItem>().playThrowAnim();
                    brass.GetComponent<CollectableItem>().radius();
                    brass.GetComponent<Collider2D>().enabled = true;
                }
                else
                {
                    stone = GameManager.createObjectOnTileM(this.transform.position + new Vector3(0.5f, 0.5f), stoneType, stoneId);
                    stone.GetComponent<Collider2D>().enabled = false;
                    stone.GetComponent<CollectableItem>().playThrowAnim();
                    stone.GetComponent<CollectableItem>().radius();
                    stone.GetComponent<Collider2D>().enabled = true;
                }
                Debug.Log("UnityEngine.Random.Range(0f, 10f)==1>>>" + UnityEngine.Random.Range(0f, 10f));
            }


            // The rock is destroyed once the coroutine resumes on the next frame.
            yield return null;
            Destroy(gameObject);
        }
        else
        {
            // The rock is not yet broken: only the hit count drops, and the sprite, collider and
            // drops are left unchanged.
            strogness--;
        }
    }

}
