/*
 * Runs a choppable tree and the root it leaves behind. A tree's age picks a growth stage; the
 * stage picks a sprite from the current season's image list and, for young trees, how many tool
 * hits it takes. Each Saw or Pickage hit costs the player one energy and lowers strogness. The
 * last hit fells the tree and drops wood, and a mature tree also leaves a TreeRoot and a seed. In
 * the "Framing_Area" scene positions are tile coordinates read from the parent's local position;
 * elsewhere they are world positions passed to GameManager.createObjectOnTileM. Both classes save
 * and load through small JsonUtility data classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using X_UniTMX;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;

/// <summary>
/// An age of 30 or more counts as mature. Below that, age divided by a step of 30 over the image
/// count gives the stage used for sprites, hit count and wood drops.
/// </summary>
public class Tree : Plant
{
    public bool isMatuare { get { return Age >= 30; } }

    public GameDateTime lastHarvest; //for save-data

    /// <summary>
    /// giveSeed needs more than 15 between the current time and this value before it rolls another
    /// drop; after a drop it holds a JSON-made copy of the current time.
    /// </summary>
    public GameDateTime lastSeedGiven; //for save-data


    public List<Sprite> treeCutLayer; //(old) now use trunkSeasonSprite


    public List<Sprite> treeCutSkeleton;//(old) now use trunkSeasonSprite


    public string fruiteType;
    public string fruiteId;

    public string seedType;
    public string seedId;

    public string woodType;
    public string woodId;

    public string treeRootType;
    public string treeRootId;


    /// <summary>
    /// updateSprite finds an entry by season name, and its image list replaces progressImage. That
    /// list's count sets the age step per stage.
    /// </summary>
    public List<SeasonSprite> seasonSprite;

    /// <summary>
    /// Indexed by DayCycle's currentSession, so it needs one sprite for every session value that
    /// can occur.
    /// </summary>
    public Sprite[] trunkSeasonSprites; //for task and demo wip 
    /// <summary>
    /// Hits left. While it is above 1, each hit shakes the tree and lowers it by one; a hit at 1 or
    /// below fells the tree.
    /// </summary>
    public int strogness;
    /// <summary>
    /// Set only when the felling branch starts, so later hits during the fall animation do not
    /// start a second felling.
    /// </summary>
    private bool isCut;


    public SpriteRenderer trunkRenderer; //for task and demo wip 

    public GameObject explosion;
    public GameObject explosionLeaf;

    public ParticleSystem woodChopExplosion;

    public bool unlockTest;



    /// <summary>
    /// Fades tree and trunk to 60% opacity when the player enters, but only for trees older than
    /// 18.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player") && Age > 18)
        {
            _spriteRender.color = new Color(1, 1, 1, .6f);
            trunkRenderer.color = new Color(1, 1, 1, .6f); //for task and demo wip 
        }
    }


    private void Start()
    {
        trunkRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>(); //for task and demo wip 
        var stage = 0;
        if (!isMatuare)
        {
            // With five progress images the step is 30/5 = 6, so age 13 gives stage 2 and
            // strogness 4, and age 24 gives stage 4 and strogness 7.
            stage = Mathf.RoundToInt((Age > 30 ? 30 : Age) / Mathf.RoundToInt(30 / progressImage.Count));
            switch (stage)
            {
                case 0:
                    strogness = 1;
                    trunkRenderer.gameObject.SetActive(false);
                    break;
                case 1:
                    strogness = 2;
                    trunkRenderer.gameObject.SetActive(false);
                    break;
                case 2:
                    strogness = 4;
                    trunkRenderer.gameObject.SetActive(false);
                    break;
                // Stage 3 assigns nothing, so strogness keeps its saved or inspector value.
                case 3:
                    trunkRenderer.gameObject.SetActive(false);
                    break;
                case 4:
                    strogness = 7;
                    trunkRenderer.gameObject.SetActive(true);
                    break;
                default:
                    strogness = 1;
                    trunkRenderer.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            // A mature tree always shows its trunk, using the sprite for the current session.
            trunkRenderer.gameObject.SetActive(true);
            trunkRenderer.sprite = trunkSeasonSprites[DayCycle.intance.currentDateTime.currentSession];
        }

        // In the farming scene the tree sits under a tile parent, so its offset is set outright;
        // in other scenes the same offset is added to the placed position.
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            transform.localPosition = new Vector3(0.5f, 0f, 1);
        }
        else
        {
            transform.localPosition += new Vector3(0.5f, 0f, 1);
        }
    }

    private void Update()
    {
        //for task and demo wip 
        if (trunkRenderer && DayCycle.intance)
        {
            // Keeps the trunk drawn one step in front of the tree sprite on the same layer every
            // frame, even after the tree's sorting changes.
            trunkRenderer.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder + 1;
            trunkRenderer.sortingLayerID = GetComponent<SpriteRenderer>().sortingLayerID;
            // Season changes only reach the trunk while more than one hit remains.
            if (strogness > 1)
            {
                trunkRenderer.sprite = trunkSeasonSprites[DayCycle.intance.currentDateTime.currentSession];
            }
        }
    }

    /// <summary>
    /// Restores full opacity for any age, so a tree that faded before passing age 18 still
    /// recovers.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            _spriteRender.color = new Color(1, 1, 1, 1f);
            trunkRenderer.color = new Color(1, 1, 1, 1f); //for task and demo wip 
        }
    }

    public override void primaryAction(string action)
    {
        // Only these two tool actions cut. Every hit before isCut is set starts its own coroutine.
        if (action.Equals("Saw") || action.Equals("Pickage"))
        {
            if (!isCut)
            {
                StartCoroutine(cutTree());
            }
        }
    }

    /// <summary>
    /// Each call plays a sound and particles and costs one energy. It then either shakes the tree
    /// and lowers strogness, or fells it, spawns the drops and destroys the object.
    /// </summary>
    private IEnumerator cutTree()
    {
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Tree();
        if (isMatuare)
        {
            woodChopExplosion.Play();
        }
        else
        {
            GetComponent<ParticleSystem>().Play();
        }
        Player.intance.DecreseEnergy(1);
        print($"Strongness={this.strogness} age={this.Age} ismature ={this.isMatuare}");
        if (this.strogness > 1)
        {
            // The shake goes away from the player: a player on the right plays the Left clip.
            bool isRight = Player.intance.transform.position.x > transform.position.x;
            if (isMatuare)
            {
                if (isRight)
                    GetComponent<Animator>().Play("Tree Shake Left");
                else
                    GetComponent<Animator>().Play("Tree Shake Right");
            }
            else
            {
                if (isRight)
                    GetComponent<Animator>().Play("Tree Shake Left 2");
                else
                    GetComponent<Animator>().Play("Tree Shake Right 2");
            }
            strogness--;

            // The wood particles keep running for one second after the hit before they stop.
            yield return new WaitForSeconds(1);
            woodChopExplosion.Stop();
        }
        else
        {
            isCut = true;
            bool isRight = Player.intance.transform.position.x > transform.position.x;


            List<GameObject> tree_woods = new List<GameObject>();

            if (isMatuare)
            {
                GameObject.Find("ClickSound").GetComponent<ClickSound>().treeFall();
                if (SteamManager.Initialized)
                {
                    // Fills unlockTest with the queried achievement state. If it reports locked,
                    // TREE_DEMO is set and StoreStats commits it.
                    print(SteamUserStats.GetAchievement("1/0", out unlockTest));
                    if (!unlockTest)
                    {
                        SteamUserStats.SetAchievement("TREE_DEMO");
                        SteamUserStats.StoreStats();
                        print(SteamUserStats.SetAchievement("TREE_DEMO"));
                        print("Unlocked Tree Achievement");
                    }
                    else
                    {
                        print("Tree Already Unlocked");
                    }
                }
                if (isRight)
                    GetComponent<Animator>().Play("Tree Fall Over Left");
                else
                    GetComponent<Animator>().Play("Tree Fall Over Right");
                yield return new WaitForSeconds(2);
                placeTreeRoot();
                // Integer Random.Range leaves out its maximum, so a fallen mature tree drops 2 or
                // 3 wood.
                var random = UnityEngine.Random.Range(2, 4);

                print("Number == "+random);
                tree_woods = giveRandomWood(random);


                //disable render 
                trunkRenderer.transform.eulerAngles = Vector3.zero;
                trunkRenderer.sprite = null;


                // Both bursts appear 1.5 units to the side away from the player and 1 unit below
                // the trunk's first child, where the fallen top lands.
                Instantiate(explosion, new Vector3(isRight ? trunkRenderer.transform.GetChild(0).position.x - 1.5f : trunkRenderer.transform.GetChild(0).position.x + 1.5f, trunkRenderer.transform.GetChild(0).position.y - 1f, trunkRenderer.transform.GetChild(0).position.z), explosion.transform.rotation);
                Instantiate(explosionLeaf, new Vector3(isRight ? trunkRenderer.transform.GetChild(0).position.x - 1.5f : trunkRenderer.transform.GetChild(0).position.x + 1.5f, trunkRenderer.transform.GetChild(0).position.y - 1f, trunkRenderer.transform.GetChild(0).position.z), explosion.transform.rotation);
                yield return new WaitForSeconds(2);
                // The seed comes after a second 2-second wait, once the wood throw has played.
                giveSeedOnCut();
            }
            else
            {
                // A young tree uses the same stage formula as Start. A stage of 1 or more rolls
                // 1–9 to decide whether any wood drops.
                var stage = Mathf.RoundToInt((Age > 30 ? 30 : Age) / Mathf.RoundToInt(30 / progressImage.Count));
                if (stage >= 1)
                {
                    var random = UnityEngine.Random.Range(1, 10);
                    print("Probablity== " + random);
                    // Stage 1 drops 1 wood with chance 2/9, stage 2 drops 1 with 5/9, stage 3
                    // drops 2 with 6/9, and stage 4 always drops 3, since each Range(a, a+1)
                    // returns a.
                    if (stage == 1 && random < 3)
                    {
                        tree_woods = giveRandomWood(UnityEngine.Random.Range(1, 1));
                    }
                    else if (stage == 2 && random < 6)
                    {
                        tree_woods = giveRandomWood(UnityEngine.Random.Range(1, 2));
                    }
                    else if (stage == 3 && random < 7)
                    {
                        tree_woods = giveRandomWood(UnityEngine.Random.Range(2, 3));
                    }
                    else if (stage == 4)
                    {
                        tree_woods = giveRandomWood(UnityEngine.Random.Range(3, 4));
                    }
                }
                else
                {
                    // A stage-0 sapling gives back a seed instead of wood.
                    giveSeedOnCut();
                }
            }

            // Sprite and collider go off at once, and the object lives 0.1 s longer so the wood
            // can be finished before Destroy.
            _spriteRender.enabled = false;
            GetComponent<Collider2D>().enabled = false;
            yield return new WaitForSeconds(.1f);
            
            // Wood spawns with its collider off; turning it back on as a trigger here, once the
            // tree's collider is gone, makes it collectable.
            foreach (var x in tree_woods)
            {
                x.GetComponent<CollectableItem>().radius();
                x.GetComponent<Collider2D>().enabled = true;
                x.GetComponent<Collider2D>().isTrigger = true;
            }
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Spawns nofFWood single wood items, each thrown with its collider off, and returns them for
    /// the caller to turn on.
    /// </summary>
    List<GameObject> giveRandomWood(int nofFWood)
    {
        bool isRight = Player.intance.transform.position.x > transform.position.x;
        Vector2 Vec2;
        print("******WOOD " + nofFWood);
        List<GameObject> objList = new List<GameObject>();
        for (int ii = 0; ii < nofFWood; ii++)
        {
            int i = ii + 1;
            // The farming scene works in tile coordinates from the parent's local tile position.
            // Other scenes use world space shifted one unit away from the player.
            Vec2 = (SceneManager.GetActiveScene().name.Equals("Framing_Area") ? transform.parent.localPosition : new Vector3(trunkRenderer.transform.GetChild(0).transform.position.x + (isRight ? -1 : 1), trunkRenderer.transform.GetChild(0).transform.position.y, trunkRenderer.transform.GetChild(0).transform.position.z));
            // The first four items go diagonally up-left, up-right, down-left and down-right of
            // the base; any past the fourth use the base unchanged.
            switch (ii)
            {
                case 0:
                    Vec2 = new Vector2(Vec2.x - 1, Vec2.y + 1);
                    break;
                case 1:
                    Vec2 = new Vector2(Vec2.x + 1, Vec2.y + 1);
                    break;
                case 2:
                    Vec2 = new Vector2(Vec2.x - 1, Vec2.y - 1);
                    break;
                case 3:
                    Vec2 = new Vector2(Vec2.x + 1, Vec2.y - 1);
                    break;
            }

            GameObject wood = null;
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                // Tile rows are the negated local y: a parent at (5,-7) puts the first item at
                // local (4,-6), which is tile (4,6).
                wood = GameManager.createObjectOnTile(new Vector2(Vec2.x, -(int)Vec2.y), woodType, woodId);
            }
            else
            {
                wood = GameManager.createObjectOnTileM(Vec2, woodType, woodId);
            }
            wood.GetComponent<CollectableItem>().playThrowAnim();

            wood.GetComponent<Collider2D>().enabled = false;
            wood.GetComponent<Wood>().Quantity = 1;
            objList.Add(wood);
        }
        return objList;
    }


    /// <summary>
    /// In the farming scene the root goes on the tile one row past the parent's negated y; a parent
    /// at (5,-7) uses Tiles[5,6].
    /// </summary>
    void placeTreeRoot()
    {
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            GameManager.createObjectOnTile(GameManager.mainLayer.Tiles[transform.parent.localPosition.x, -transform.parent.localPosition.y - 1], treeRootType, treeRootId);
        }
        else
        {
            //for debugging
            Debug.Log("Root is placed here");

            // Uses localPosition, which already includes the offset Start added.
            Vector2 Vec2 = transform.localPosition;
            GameManager.createObjectOnTileM(Vec2, treeRootType, treeRootId);
        }
    }

    /// <summary>
    /// Drops one seed near the tree when it falls, or when a stage-0 sapling is cut.
    /// </summary>
    void giveSeedOnCut()
    {
        bool isRight = Player.intance.transform.position.x > transform.position.x;
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            // isRight is passed as leftDir, so when the player stands to the right the first
            // search looks at columns to the left, away from the player.
            var tile = getRandom(1, isRight);
            // A null tile means no free tile was found, and no seed drops.
            if (tile == null) return;
            var seed = GameManager.createObjectOnTile(tile, seedType, seedId);
            // The seed starts at the tree and slides to its local origin over 0.2 s, so it looks
            // thrown from the trunk.
            seed.transform.position = transform.position;
            LeanTween.moveLocal(seed, Vector3.zero, 0.2f);
        }
        else
        {
            // Outside the farm the seed's spot is one unit to the side and one unit below the
            // tree's truncated y.
            var seed = GameManager.createObjectOnTileM(new Vector2(transform.position.x + (isRight ? 1 : -1), (int)transform.position.y - 1), seedType, seedId);
            seed.transform.position = transform.position;
            LeanTween.moveLocal(seed, transform.position, 0.2f);
        }
    }

    /// <summary>
    /// Picks a nearby tile with no object on it, retrying recursively. After 15 tries it widens the
    /// search to about ±4 columns and ±3 rows. Retries always use the non-left direction. The
    /// indices are clamped into the map. After 30 tries, as when every tile around is taken, it
    /// gives up with null and no seed is dropped.
    /// </summary>
    Tile getRandom(int i = 1, bool leftDir=false)
    {
        // Parent (5,-7) gives x 5 and y 6. Early tries pick columns 5–7, or 3–5 when leftDir is
        // set, and rows 4–5.
        var x = (int)transform.parent.localPosition.x;
        var y = (int)-transform.parent.localPosition.y - 1;
        if (i > 15)
        {
            // Integer Range leaves out the maximum, so the wide search covers columns x-4 to x+3
            // and rows y-3 to y+2.
            x = UnityEngine.Random.Range(x - 4, x + 4);
            y = UnityEngine.Random.Range(y - 3, y + 3);
        }
        else
        {
            if (leftDir)
            {
                x = UnityEngine.Random.Range(x, x - 3);
            }
            else
            {
                x = UnityEngine.Random.Range(x, x + 3);
            }
            y = UnityEngine.Random.Range(y - 2, y);
        }

        var tile = GameManager.mainLayer.Tiles[Mathf.Clamp(x, 0, GameManager.mainLayer.Tiles.Width - 1), Mathf.Clamp(y, 0, GameManager.mainLayer.Tiles.Height - 1)];
        return tile != null && tile.basicObject ? (i < 30 ? getRandom(i + 1, false) : null) : tile;
    }

    void giveFruit()
    {
        if (!isMatuare)
        {
            return;
        }
    }

    /// <summary>
    /// Runs on every sprite refresh. A mature tree may drop a seed each time this is called, once
    /// more than 15 has passed since the last drop.
    /// </summary>
    void giveSeed()
    {
        if (!isMatuare)
        {
            return;
        }
        // Range(1,3) returns 1 or 2, so after the wait each call has a one-in-two chance.
        if (DayCycle.intance.currentDateTime - lastSeedGiven > 15 && UnityEngine.Random.Range(1, 3) == 2)
        {
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                var tile = getRandom(1, false);
                if (tile == null) return;
                var seed = GameManager.createObjectOnTile(tile, seedType, seedId);
                seed.transform.position = transform.position;
                LeanTween.moveLocal(seed, Vector3.zero, 0.2f);
                // The JSON round trip stores a separate object, so later changes to
                // currentDateTime leave the recorded time as it is.
                lastSeedGiven = JsonUtility.FromJson<GameDateTime>(JsonUtility.ToJson(DayCycle.intance.currentDateTime));
            }
            else
            {
                // Outside the farm a further 1-in-19 roll applies. The seed appears one unit to
                // the right, is not tweened, and its return value is not used.
                if (UnityEngine.Random.Range(1, 20) == 3)
                {
                    var seed = GameManager.createObjectOnTileM(new Vector2(transform.position.x + 1, (int)transform.position.y), seedType, seedId);
                    lastSeedGiven = JsonUtility.FromJson<GameDateTime>(JsonUtility.ToJson(DayCycle.intance.currentDateTime));
                }
            }
        }
    }

    /// <summary>
    /// All three dates get the same current time, or null when no DayCycle exists. The sprite is
    /// then refreshed, and that refresh can also roll a seed drop.
    /// </summary>
    public override void planting()
    {
        birthDate = DayCycle.intance ? DayCycle.intance.currentDateTime : null;
        lastHarvest = birthDate;
        lastSeedGiven = birthDate;
        updateSprite();
    }

    public override void updateSprite()
    {
        // Without a DayCycle the Spring images are used. If no entry matches, the previous
        // progressImage stays.
        var season = DayCycle.intance
            ? seasonSprite.Find(obj => obj.seasonName == DayCycle.intance.currentDateTime.seasonName)
            : seasonSprite.Find(obj => obj.seasonName == SeasonName.Spring);
        if (season != null)
        {
            progressImage = season.progressImage;
        }


        // The clamp guards the top end: with five images, age 30 gives 30/6 = 5, which is clamped
        // to index 4.
        int imageIndex = Mathf.RoundToInt((Age > 30 ? 30 : Age) / Mathf.RoundToInt(30 / progressImage.Count));
        imageIndex = Mathf.Clamp(imageIndex, 0, progressImage.Count - 1);
        _spriteRender.sprite = progressImage[imageIndex];
        giveFruit();
        giveSeed();

    }

    /// <summary>
    /// Only the fields below are written. Seed, wood and root type/id come from the component's own
    /// fields, not from the save.
    /// </summary>
    public override string getSaveString()
    {
        DataTree data = new DataTree()
        {
            birthDate = this.birthDate,
            fruiteId = this.fruiteId,
            fruiteType = this.fruiteType,
            strogness = this.strogness,
            id = this.basicId,
            type = this.basicType,
            lastHarvest = this.lastHarvest,
            lastSeedGiven = this.lastSeedGiven
        };
        return JsonUtility.ToJson(data);
    }

    /// <summary>
    /// After restoring the fields, updateSprite runs, which can also trigger giveSeed.
    /// </summary>
    public override void setSavaString(string s)
    {
        DataTree data = JsonUtility.FromJson<DataTree>(s);
        this.birthDate = data.birthDate;
        this.fruiteId = data.fruiteId;
        this.fruiteType = data.fruiteType;
        this.strogness = data.strogness;
        this.basicId = data.id;
        this.basicType = data.type;
        this.lastHarvest = data.lastHarvest;
        this.lastSeedGiven = data.lastSeedGiven;
        updateSprite();
    }
}

/// <summary>
/// JsonUtility serialization shape for Tree; it needs public fields and the Serializable attribute.
/// </summary>
[Serializable]
class DataTree
{
    public string type;
    public string id;
    public string fruiteType;
    public string fruiteId;
    public int strogness;
    public GameDateTime birthDate;
    public GameDateTime lastHarvest;
    public GameDateTime lastSeedGiven;
}

/// <summary>
/// One season's growth images. The list's count divides the 30-day growth into stages.
/// </summary>
[Serializable]
public class SeasonSprite
{
    public SeasonName seasonName;
    public List<Sprite> progressImage;
}

/// <summary>
/// The stump that placeTreeRoot spawns after a mature tree falls. Each hit lowers strogness until
/// one at 1 or below removes it and drops wood.
/// </summary>
public class TreeRoot : BasicObject
{
    public string woodType;
    public string woodId;
    public int strogness;
    public Animator anim;
    public AudioSource myAudio;

    public Sprite[] seasonSprites;

    //new add for task fx
    public ParticleSystem woodChunk;
    
    /// <summary>
    /// The Animator and AudioSource are taken from the parent only when it has them; the cut code
    /// checks each one before use.
    /// </summary>
    public void Start()    {
        if (transform.parent.gameObject.GetComponent<Animator>() != null) {
            anim = transform.parent.gameObject.GetComponent<Animator>();
        }
        if (transform.parent.gameObject.GetComponent<AudioSource>()) {
            myAudio = transform.parent.gameObject.GetComponent<AudioSource>();
        }
        
        // The season sprite is indexed by currentSession and only set when sprites are assigned.
        if (seasonSprites.Length > 0) {
            GetComponent<SpriteRenderer>().sprite = seasonSprites[DayCycle.intance.currentDateTime.currentSession];
        }
    }

    /// <summary>
    /// There is no isCut guard here, so each tool hit starts another cutTreeRoot.
    /// </summary>
    public override void primaryAction(string action)
    {
        if (action.Equals("Saw") || action.Equals("Pickage"))
        {
            StartCoroutine(cutTreeRoot());
        }
    }

    IEnumerator cutTreeRoot()
    {
        bool isPlayerRight = Player.intance.transform.position.x > transform.position.x;
        Player.intance.DecreseEnergy(1);
        // A hit at 1 or below removes the root; 0 or a negative saved value also removes it on the
        // first hit.
        if (strogness <= 1)
        {
            GetComponent<SpriteRenderer>().sprite = null;
            // Drops 1 or 2 wood. Unlike Tree, their colliders are turned back on right away,
            // without a delay.
            List<GameObject> wood = giveRandomWood(UnityEngine.Random.Range(1, 3));
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Wood();
            if (woodChunk)
            {
                woodChunk.Play();
            }
            
            GetComponent<BoxCollider2D>().enabled = false;
            foreach (var x in wood)
            {
                x.GetComponent<CollectableItem>().radius();
                x.GetComponent<Collider2D>().enabled = true;
                x.GetComponent<Collider2D>().isTrigger = true;
            }
            // Lower pitch marks the final break; enabling the parent's AudioSource lets it play
            // with that pitch.
            if (myAudio) {
                myAudio.pitch = 0.3f;
                myAudio.enabled = true;
            }
            if (woodChunk)
            {
                woodChunk.Stop();
            }
            
            Destroy(gameObject);
        }
        else
        {
            if (myAudio) {
                myAudio.pitch = 1;
            }
            if (woodChunk)
            {
                woodChunk.Play();
            }
            
            // Otherwise the hit only lowers strogness and plays a shake away from the player.
            strogness--;

            if (anim)
            {
                if (isPlayerRight)
                {
                    anim.Play("root shake left");
                }
                else
                {
                    anim.Play("root shake right");
                }
            }

            if (woodChunk)
            {
                woodChunk.Stop();
            }
        }
        // Every branch has finished by now, so the coroutine ends after one frame.
        yield return null;
    }

    /// <summary>
    /// Works like Tree's version, but outside the farm the base is the root's own world position,
    /// with no offset away from the player.
    /// </summary>
    List<GameObject> giveRandomWood(int nofFWood)
    {
        bool isRight = Player.intance.transform.position.x > transform.position.x;
        Vector2 Vec2;
        print("******WOOD " + nofFWood);
        List<GameObject> objList = new List<GameObject>();
        for (int ii = 0; ii < nofFWood; ii++)
        {
            int i = ii + 1;
            Vec2 = (SceneManager.GetActiveScene().name.Equals("Framing_Area") ? transform.parent.localPosition : transform.position);
            switch (ii)
            {
                case 0:
                    Vec2 = new Vector2(Vec2.x - 1, Vec2.y + 1);
                    break;
                case 1:
                    Vec2 = new Vector2(Vec2.x + 1, Vec2.y + 1);
                    break;
                case 2:
                    Vec2 = new Vector2(Vec2.x - 1, Vec2.y - 1);
                    break;
                case 3:
                    Vec2 = new Vector2(Vec2.x + 1, Vec2.y - 1);
                    break;
            }

            GameObject wood = null;
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                print("******k " + i);
                wood = GameManager.createObjectOnTile(new Vector2(Vec2.x, -(int)Vec2.y), woodType, woodId);
            }
            else
            {
                wood = GameManager.createObjectOnTileM(Vec2, woodType, woodId);
            }
            wood.GetComponent<CollectableItem>().playThrowAnim();
            wood.GetComponent<Collider2D>().enabled = false;
            
            wood.GetComponent<Wood>().Quantity = 1;
            objList.Add(wood);
        }
        return objList;
    }

    /// <summary>
    /// Picks columns x to x+2 and rows y-3 to y-1 around the parent's tile, clamped into the map,
    /// without checking whether the tile is taken.
    /// </summary>
    Tile getRandom()
    {
        var x = (int)transform.parent.localPosition.x;
        x = UnityEngine.Random.Range(x, x + 3);
        var y = (int)-transform.parent.localPosition.y - 1;

        y = UnityEngine.Random.Range(y - 3, y);

        var tile = GameManager.mainLayer.Tiles[Mathf.Clamp(x, 0, GameManager.mainLayer.Tiles.Width - 1), Mathf.Clamp(y, 0, GameManager.mainLayer.Tiles.Height - 1)];
        return tile;
    }

    /// <summary>
    /// Only the remaining hit count is saved for a root.
    /// </summary>
    public override string getSaveString()
    {
        DataTreeRoot data = new DataTreeRoot()
        {
            strogness = this.strogness
        };
        return JsonUtility.ToJson(data);
    }

    public override void setSavaString(string s)
    {
        DataTreeRoot data = JsonUtility.FromJson<DataTreeRoot>(s);
        this.strogness = data.strogness;
    }
}

[Serializable]
class DataTreeRoot
{
    public int strogness;
}

[Serializable]
public class WoodData
{
    public int quantity;
}
