/*
 * Runs one planted crop on a farm tile, comparing its birth date, last watering and last harvest
 * with the current game date to pick its growth frame and decide whether it is ripe or dead.
 * Player input arrives through primaryAction ("WaterGun", "Pickage") and secondryAction. These go
 * through canHarvest and Harvest, which put fruit or dead fruit into the bag and then either
 * remove the crop through a coroutine or, for renewable crops, reset lastHarvest so it grows
 * again. updateSprite is the shared refresh step: it waters from a sprinkler on the same tile,
 * picks the frame, and adds or removes the dry indicator and the ripe marker. planting and
 * setSavaString both end by calling it. Sprinklers are found with Physics2D box casts for
 * colliders tagged "sprinkler", tile art changes only when FarmingGrid.instance exists, and
 * DataCrop carries the saved state through JsonUtility.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Age, birthDate, season, progressImage, _spriteRender, basicId and basicType are used here
/// without being declared, so they come from the inherited Plant side.
/// </summary>
public class Crop : Plant
{
    /// <summary>
    /// Filled in Start from the PlayerPrefs string stored under "Sprinkler".
    /// </summary>
    public string isSprinkler;

    /// <summary>
    /// A renewable crop stays on its tile after a successful harvest and becomes harvestable again
    /// once renewableDay has passed since lastHarvest.
    /// </summary>
    public bool isRenewable;
    public int renewableDay;

    public bool isFertilize;
    /// <summary>
    /// Set to 55–75 by planting, raised by fertilizer to at most 80, and lowered by 10 (never below
    /// 30) when watering clears the dry indicator. Dead fruit is given at half this value.
    /// </summary>
    public int quality;

    public Sprite deathImage;

    /// <summary>
    /// Item type and id put into the bag when a living crop is harvested; the dead pair below is
    /// used for a dead crop.
    /// </summary>
    public string fruiteType;
    public string fruiteId;

    public string deadFruiteType;
    public string deadFruiteId;

    /// <summary>
    /// May be null; isDeath replaces a null with birthDate before using it.
    /// </summary>
    public GameDateTime lastWatering;
    /// <summary>
    /// Equal to birthDate until the first renewable harvest. The renewable checks treat a zero
    /// difference from birthDate as "never harvested".
    /// </summary>
    public GameDateTime lastHarvest;
    /// <summary>
    /// Set when the crop is watered at Age 0. Start sends a crop of Age 1 without this flag to
    /// Dying.
    /// </summary>
    public bool isWateredOnBithDay;
    public bool value;
    /// <summary>
    /// Set on hover so the cursor is chosen once per hover, and cleared by OnMouseExit.
    /// </summary>
    public bool mouseOver;
    /// <summary>
    /// Child object shown as the dry indicator. It is created in updateSprite and removed by
    /// watering, by updateSprite, or by Dyings when a sprinkler is nearby.
    /// </summary>
    public GameObject airidAnimationObject;
    /// <summary>
    /// Child ripe marker created by updateSprite when canHarvest is true, and destroyed after a
    /// renewable harvest.
    /// </summary>
    public GameObject complateFruitObject;
    /// <summary>
    /// The progress frame index chosen by the last updateSprite. Harvest reads it on a dead crop to
    /// decide whether dead fruit is given.
    /// </summary>
    public int deathIndex;

    public bool isDeath
    {
        get
        {
            // Rule 1: a crop whose season list does not include the current season is dead,
            // whatever its watering.
            if (!season.Contains(DayCycle.intance.currentDateTime.seasonName))
                return true;

            // The getter writes the fallback back into the field, so reading isDeath fills in a
            // missing lastWatering.
            lastWatering = lastWatering == null ? birthDate : lastWatering;
            int daysSinceWatering = DayCycle.intance.currentDateTime - lastWatering;


            // Rule 2: with HarvestDay 4, a non-renewable crop is dead once the difference from
            // birthDate reaches 6, even if watered that day.
            if (!isRenewable && (DayCycle.intance.currentDateTime - birthDate) >= HarvestDay + 2)
                return true;
            // A renewable crop dies only from going more than 2 without water. Past this check the
            // early return below always answers for it.
            if (isRenewable && daysSinceWatering > 2)
                return true;

            // From here on only non-renewable crops left dry for more than 2 remain.
            if (daysSinceWatering <= 2)
                return false;

            // A dry crop that has not passed its harvest day dies.
            if (Age <= HarvestDay)
                return true;

            // Rule 3. If harvest day is wasted
            if (!isRenewable && Age > HarvestDay + 1)
                return true;

            // Only Age == HarvestDay + 1 reaches here. With HarvestDay 4, last watered at age 2
            // gives 3 < 4 (dead), while last watered at age 3 gives 4 (alive).
            int ageAtLastWatering = lastWatering - birthDate;
            return (ageAtLastWatering + 1) < HarvestDay;
        }
    }


    void Start()
    {
		isSprinkler = PlayerPrefs.GetString("Sprinkler");
        // Started by name, this runs up to its zero-second wait now and does its sprinkler probes
        // on a later frame, after the watering and fertilizing below.
        StartCoroutine("Dyings");
        // Rain waters crops of any age. A water tile under the crop counts only on its first day
        // (Age below 1).
        if (DayCycle.RainTime || (Age < 1 && FarmingGrid.instance && FarmingGrid.instance.waterLayer.HasTile(GetPosition())))
        {
            primaryAction("WaterGun");
        }

        if (Age < 1 && FarmingGrid.instance && FarmingGrid.instance.fertilizeLayer.HasTile(GetPosition()))
        {
            ApplyFertilize();
        }

        // A crop on its second day that was never watered on its first goes through Dying, which
        // removes it unless a sprinkler is on its tile.
        if(Age == 1 && !isWateredOnBithDay)
        {
            StartCoroutine("Dying");
        }

        print("==AGE==" + Age+ " lastWatering ==" + lastWatering.ToString()+ " birthDate ==" + birthDate.ToString());
    }

    /// <summary>
    /// The number of growth frames sets the ripening time. Frames are indexed 0 to HarvestDay - 1,
    /// so progressImage must not be empty.
    /// </summary>
    public int HarvestDay { get { return progressImage.Count; } }




    private Vector3Int GetPosition()
    {
        // Math.Floor maps a world position to its grid cell correctly for negative coordinates
        // too: x = -0.5 gives cell -1, whereas a plain int cast would give 0.
        int tileX = (int)Math.Floor(transform.position.x);
        int tileY = (int)Math.Floor(transform.position.y);
        Vector3Int tilePosition = new Vector3Int(tileX, tileY, 0);
        return tilePosition;
    }

    public override void primaryAction(string action)
    {
        

        // Perform the action based on item being used
        if (!isDeath && action.Equals("WaterGun"))
        {
            // isDeath is checked before lastWatering is updated, so watering through this path
            // never affects a crop that is already dead.
            if (Age == 0)
            {
                isWateredOnBithDay = true;
            }
            lastWatering = DayCycle.intance.currentDateTime;
            // Watering clears the dry indicator and costs 10 quality only before HarvestDay + 1.
            // The over-ripe indicator that updateSprite adds from that point on stays. Example:
            // quality 55 becomes 45, and 35 becomes 30.
            if ((DayCycle.intance.currentDateTime - birthDate) < (HarvestDay + 1) && airidAnimationObject != null)
            {
                Destroy(airidAnimationObject);
                quality = Mathf.Clamp(quality - 10, 30, 100);
            }
            print("Watering Crop :)..." + fruiteId + lastWatering);
        }
        // A dead crop always counts as harvestable, so this branch runs only for a living crop
        // that is not ripe. Harvest then removes it with no fruit. A ripe living crop is left
        // alone by "Pickage".
        if (!canHarvest() && action.Equals("Pickage"))
        {
            Harvest();
        }

        // A dead crop hit with Pickage puts its dead fruit, at half quality but never below 30, into
        // the bag. If the bag refuses it, the dead fruit is thrown onto the ground instead.
        if (isDeath && action.Equals("Pickage"))
        {
            if (!HUDBagPack.intance.addItemToHDU(deadFruiteType, deadFruiteId, 1, Mathf.Clamp(quality / 2, 30, 100)))
            {
                // ThrowBackPacks drops the dead fruit near the player and destroys the crop
                // itself.
                StartCoroutine("ThrowBackPacks");
            }
            else
            {
                // Dying removes the crop only when no sprinkler is among the colliders on its
                // tile.
                StartCoroutine("Dying");
                Player.intance.playPickUPAnimation();
                OnMouseExit();
            }
        }

    }

    IEnumerator ThrowBackPacks()
    {
        Vector2 cursorPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 playerPosition = Player.intance.transform.position;
        // True when the cursor is left of the player, so the drop tile is placed 2 units toward
        // the cursor's side and one row below the player.
        bool isPlayerRightSide = playerPosition.x > cursorPosition.x;

        // spawn type out of player
        Vector2 position = GameManager.getTileIndexM(new Vector2(playerPosition.x + (isPlayerRightSide ? -2 : 2), (int)playerPosition.y - 1));
        GameObject deadFruit = GameManager.createObjectOnTileM(position, deadFruiteType, deadFruiteId);
        Vector2 positions = deadFruit.transform.position;
        // The spawned fruit starts at the player with zero scale, then tweens over 0.1 s to 0.65
        // scale and to a point offset (1, 2) from the crop.
        deadFruit.transform.position = Player.intance.transform.position;
        deadFruit.transform.localScale = Vector2.zero;
        LeanTween.scale(deadFruit, new Vector3(0.65f, 0.65f, 0.65f), .1f);
        LeanTween.move(deadFruit, this.transform.position + new Vector3(1, 2, 0), 0.1f);

        // Items that lack CollectableItem receive it along with a CircleCollider2D, so the
        // settings below have both components to work on.
        if (deadFruit.GetComponent<CollectableItem>() == null)
        {
            deadFruit.AddComponent<CollectableItem>();
            deadFruit.GetComponent<CollectableItem>().ItemId = deadFruiteId;
            deadFruit.GetComponent<CollectableItem>().ItemType = deadFruiteType;
            deadFruit.AddComponent<CircleCollider2D>();
        }
        deadFruit.GetComponent<CircleCollider2D>().enabled = true;
        deadFruit.GetComponent<CircleCollider2D>().isTrigger = true;
        deadFruit.GetComponent<CircleCollider2D>().radius = 3;
        deadFruit.GetComponent<CollectableItem>().quantity = 1;
        // thrownDate records the game date on which the fruit was dropped.
        deadFruit.GetComponent<CollectableItem>().thrownDate = DayCycle.intance.currentDateTime.Date;
        deadFruit.transform.localScale = new Vector3(.65f, .65f, .65f);
        deadFruit.GetComponent<CollectableItem>().playThrowAnim();
        StartCoroutine(AllowThrownItemAsCollactable(deadFruit));
        // The crop is destroyed only after the 0.1 s tweens have had time to run.
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
        Player.intance.playPickUPAnimation();
        OnMouseExit();
    }

    IEnumerator AllowThrownItemAsCollactable(GameObject g)
    {
        // After 5 seconds, the dropped item's trigger collider is set up again if the item still
        // exists. Unity's overloaded bool reports a destroyed object as false.
        yield return new WaitForSeconds(5f);
        if (g)
        {
            g.GetComponent<CircleCollider2D>().enabled = true;
            g.GetComponent<CircleCollider2D>().radius = 3;
            g.GetComponent<CircleCollider2D>().isTrigger = true;
        }
    }

    void OnMouseEnter()
    {

        // The harvest cursor appears only when the selection image is visible, the crop is
        // harvestable and the player is neither shooting nor grabbing. A hidden selection image
        // restores the default cursor, and any other case leaves the cursor as it is.
        if (!mouseOver)
        {
            if (Player.intance.selectionImage.color.a != 0 && canHarvest() &&
               !Player.intance.isShooting && !Player.intance.isGrabbing)
            {
                Cursor.SetCursor(GameManager.intance.mousePointerTexture[0], Vector2.zero, CursorMode.ForceSoftware);
            }
            else if (Player.intance.selectionImage.color.a == 0)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            mouseOver = true;
        }
    }

    void OnMouseOver()
    {
        // Same check as OnMouseEnter. Since this runs every frame while hovered, it restores the
        // cursor after code calls OnMouseExit while the pointer is still over the crop.
        if (!mouseOver)
        {
            if (Player.intance.selectionImage.color.a != 0 && canHarvest() &&
                !Player.intance.isShooting && !Player.intance.isGrabbing)
            {
                Cursor.SetCursor(GameManager.intance.mousePointerTexture[0], Vector2.zero, CursorMode.ForceSoftware);
            }
            else if (Player.intance.selectionImage.color.a == 0)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }

            mouseOver = true;
        }
    }

    void OnMouseExit()
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // When the right button was released this same frame, mouseOver stays true, so OnMouseOver
        // will not set the harvest cursor again during that hover.
        if (!Input.GetMouseButtonUp(1))
        {
            mouseOver = false;
        }
    }


    public override void secondryAction(string actiondetail = "")
    {
        // Dead crops also pass canHarvest, so the secondary action on a dead crop goes to the dead
        // branch of Harvest.
        if (canHarvest())
        {
            Harvest();
            OnMouseExit();
        }
    }



    void OnTriggerEnter2D(Collider2D other)
    {
        // Only crops of Age 1 or more sway when the player walks into them.
        if (other.CompareTag("Player") && Age >= 1)
            StartCoroutine("SwingCrop");
    }

    public IEnumerator SwingCrop()
    {
        if (Age > 0)
        {
            // Timeline: tween to 7° over 0.05 s, at 0.05 s start a 0.1 s tween to -7°, and at 0.1
            // s start a 0.05 s tween back to 0°.
            LeanTween.rotateZ(gameObject, 7f, 0.05f);
            yield return new WaitForSeconds(0.05f);
            LeanTween.rotateZ(gameObject, -7f, 0.1f);
            yield return new WaitForSeconds(0.05f);
            LeanTween.rotateZ(gameObject, 0f, 0.05f);
        }
    }

    public void ApplyFertilize()
    {
        // Fertilizer applies at most once per crop.
        if (isFertilize)
            return;

        // Ages 0 and 1 are accepted; anything older shows the toast and keeps its quality.
        if (Age > 1)
        {
            MessageToast.intance.showToast("Fertilizer must be added with seeds", 2f, 0.5f, 1f / 4);
            return;
        }

        // The integer Random.Range excludes its maximum, so the gain is 10–19, and the result is
        // clamped to 30–80. Example: 70 + 15 = 85 becomes 80.
        quality = Mathf.Clamp(quality + UnityEngine.Random.Range(10, 20), 30, 80);
        isFertilize = true;
    }

    void Harvest()
    {
        if (!isDeath)
        {
            if (!isRenewable)
            {
                // A non-renewable crop is ripe when the difference from birthDate reaches
                // HarvestDay.
                if (DayCycle.intance.currentDateTime - birthDate >= HarvestDay)
                {
                    // If the bag refuses the fruit, the crop stays and only the toast is shown.
                    if (HUDBagPack.intance.addItemToHDU(fruiteType, fruiteId, 1, quality))
                    {
                        GameObject.Find("ClickSound").GetComponent<ClickSound>().cropPickupSound();
                        Player.intance.farmingLevel++;
                        StartCoroutine("HarvestDying");
                        Debug.Log("dead1");
                        Player.intance.playPickUPAnimation();
                        OnMouseExit();
                    }
                    else
                    {
                        MessageToast.intance.showToast("Your First Bag inventory is Full !!",
                            2f,
                            0.5f, 1f / 4);
                    }

                }
                else
                {
                    // An unripe crop is removed with no fruit. It still goes through HarvestDying,
                    // which raises reputation.
                    StartCoroutine("HarvestDying");
                    Debug.Log("dead2");
                    OnMouseExit();
                }
            }
            else
            {
                int gap = DayCycle.intance.currentDateTime - birthDate;
                int lastGap = DayCycle.intance.currentDateTime - lastHarvest;

                // The first harvest needs a difference from birthDate strictly above HarvestDay,
                // one later than for non-renewable crops. Later harvests need renewableDay since
                // lastHarvest. Example: HarvestDay 4 and renewableDay 3 give the first harvest at
                // 5 and the next at 8.
                if ((gap > HarvestDay && lastHarvest - birthDate == 0) || (lastGap >= renewableDay && lastHarvest - birthDate != 0))
                {
                    if (!HUDBagPack.intance.addItemToHDU(fruiteType, fruiteId, 1, quality))
                    {
                        MessageToast.intance.showToast("Your First Bag inventory is Full !!",
                            2f,
                            0.5f, 1f / 4);
                    }
                    else
                    {
                        Debug.Log(complateFruitObject);
                        GameObject.Find("ClickSound").GetComponent<ClickSound>().cropPickupSound();
                        Player.intance.farmingLevel++;
                        // The harvest's particles and reputation; a ripe renewable crop keeps its
                        // tile.
                        ChangeGrownCropTile();
                        // lastHarvest must be reset before updateSprite, so that the refresh
                        // chooses the regrowing frame HarvestDay - 2 and canHarvest is false,
                        // which means no new ripe marker is spawned.
                        lastHarvest = DayCycle.intance.currentDateTime;
                        Player.intance.playPickUPAnimation();
                        // Outside the "Framing_Area" scene, updateSprite adds 0.25 for any frame
                        // other than 0, so this drop keeps the height from growing. Inside that
                        // scene, the height is set absolutely.
                        transform.localPosition += new Vector3(0, -0.25f, 0);
                        updateSprite();
                        if (complateFruitObject != null)
                        {
                            Debug.Log("Renewable");
                            Destroy(complateFruitObject);
                        }
                    }
                }
                else
                {
                    StartCoroutine("HarvestDying");
                    Debug.Log("dead3");
                    OnMouseExit();
                }
                
            }
        }
        else
        {
            Debug.Log(Age);
            Debug.Log(deathIndex);
            // With HarvestDay 4, a dead crop last shown at frame 3 gives dead fruit, while one
            // shown at frame 2 or below is removed with nothing.
            if (deathIndex >= (HarvestDay - 1))
            {
                if (HUDBagPack.intance.addItemToHDU(deadFruiteType, deadFruiteId, 1, Mathf.Clamp(quality / 2, 30, 100)))
                {
                    GameObject.Find("ClickSound").GetComponent<ClickSound>().cropPickupSound();
                    StartCoroutine("Dying");
                    Debug.Log("dead4");
                    Player.intance.playPickUPAnimation();
                    OnMouseExit();
                }
                else
                {
                    MessageToast.intance.showToast("Your First Bag inventory is Full !!",
                        2f,
                        0.5f, 1f / 4);
                }
            }
            else
            {
                StartCoroutine("Dying");
                Debug.Log("dead5");
                Player.intance.playPickUPAnimation();
                OnMouseExit();
            }
        }
        // This runs on every path, including bag-full cases where the crop stays.
        OnMouseExit();
    }

    IEnumerator HarvestDying()
    {
        // ChangeGrownCropTile here uses its default, so each removal through this path raises
        // reputation entry 3.
        yield return new WaitForSeconds(0f);
        ChangeGrownCropTile();
        Destroy(gameObject);
    }

    /// <summary>
    /// Keeps the crop only if a sprinkler is on its own tile, whatever other colliders are hit
    /// before it.
    /// </summary>
    IEnumerator Dying()
    {
        // Nothing happens if FarmingGrid.instance is missing or if the box cast hits nothing, and
        // the crop stays.
        yield return new WaitForSeconds(.0f);
        gameObject.GetComponent<Transform>().transform.position += new Vector3(0, 0 , 0);

        // Handle agriculture tile change
        Vector3Int position3Int = GetPosition();
        Vector2? pos = new Vector2(position3Int.x, position3Int.y);
        Debug.Log(pos.HasValue && FarmingGrid.instance);
        if (pos.HasValue && FarmingGrid.instance)
        {
            Vector3Int mapPosition = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
            bool hasObject = GameManager.mGridInfo.GetPositionProperty(mapPosition,"hasObject",0) == 1;
            // A 0.25-wide box probes the centre of the crop's own cell, which is the cell position
            // plus 0.5 on each axis.
            RaycastHit2D[] hits = Physics2D.BoxCastAll(pos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0,Vector2.zero);
            Debug.Log(hits.Length);
            foreach(var hit in hits)
            {
                print("tag1>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    // Farming Grid
                    print("Play water1");
                    // primaryAction skips watering a dead crop, but the lines after it set
                    // lastWatering directly. A crop that died only from lack of water can
                    // therefore pass isDeath again here.
                    primaryAction("WaterGun");
                    if (Age == 0)
                    {
                        isWateredOnBithDay = true;
                    }
                    lastWatering = DayCycle.intance.currentDateTime;
                    updateSprite();
                    // Past HarvestDay + 1 the dry indicator is kept, matching primaryAction.
                    if ((DayCycle.intance.currentDateTime - birthDate) >= (HarvestDay + 1))
                    {
                        break;
                    }
                    if (airidAnimationObject != null)
                    {
                        Destroy(airidAnimationObject);
                        quality = Mathf.Clamp(quality - 10, 30, 100);
                    }
                    break;
                }
                else if (!Array.Exists(hits, other => other.collider.tag.Equals("sprinkler")))
                {
                    // Farming Grid
                    Debug.Log("Destroying Crop");
                    Debug.Log(deathIndex);
                    // With no sprinkler among the hits, the crop is destroyed once and the loop
                    // ends.
                    ChangeGrownCropTile();
                    Destroy(gameObject);
                    break;
                }
            }
        }

        
    }
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        print("Collisding with" + hit.collider.gameObject.name);
    }

    /// <summary>
    /// Runs from Start. When any collider tagged "sprinkler" sits on the crop's cell or one of its
    /// 8 neighbours, the dry indicator is removed. It does not water the crop or lower quality.
    /// </summary>
    IEnumerator Dyings()
    {
        yield return new WaitForSeconds(.0f);
        gameObject.GetComponent<Transform>().transform.position += new Vector3(0, 0, 0);

        // Handle agriculture tile change
        Vector3Int position3Int = GetPosition();
        Vector2? pos = new Vector2(position3Int.x, position3Int.y);


        // Each neighbour is a one-cell offset from the crop's own cell, covering a 3×3 block. Each
        // block below probes one cell, and its break ends only that cell's loop.
        Vector2? right = new Vector2(pos.Value.x + 1, pos.Value.y);
        Vector2? left = new Vector2(pos.Value.x - 1, pos.Value.y);
        Vector2? top = new Vector2(pos.Value.x, pos.Value.y + 1);
        Vector2? bottom = new Vector2(pos.Value.x, pos.Value.y - 1);
        Vector2? topLeft = new Vector2(pos.Value.x - 1, pos.Value.y + 1);
        Vector2? topRight = new Vector2(pos.Value.x + 1, pos.Value.y + 1);
        Vector2? bottomRight = new Vector2(pos.Value.x + 1, pos.Value.y - 1);
        Vector2? bottomLeft = new Vector2(pos.Value.x - 1, pos.Value.y - 1);

        if (pos.HasValue && FarmingGrid.instance)
        {
            Vector3Int mapPosition = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
            bool hasObject = GameManager.mGridInfo.GetPositionProperty(mapPosition, "hasObject", 0) == 1;
            RaycastHit2D[] hits = Physics2D.BoxCastAll(pos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in hits)
            {
                print("tag1>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    // Farming Grid
                    print("Play water1");
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    // Destroy is called even when no indicator exists; the print only reports one
                    // that does.
                    Destroy(airidAnimationObject);
                    break;
                }
            }

            RaycastHit2D[] rightHits = Physics2D.BoxCastAll(right.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in rightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] leftHits = Physics2D.BoxCastAll(left.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in leftHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] topHits = Physics2D.BoxCastAll(top.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in topHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] bottomHits = Physics2D.BoxCastAll(bottom.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in bottomHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] topLeftHits = Physics2D.BoxCastAll(topLeft.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in topLeftHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] topRightHits = Physics2D.BoxCastAll(topRight.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in topRightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] bottomRightHits = Physics2D.BoxCastAll(bottomRight.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in bottomRightHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }
            RaycastHit2D[] bottomLeftHits = Physics2D.BoxCastAll(bottomLeft.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
            foreach (var hit in bottomLeftHits)
            {
                print("tag>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    if (airidAnimationObject != null)
                    {
                        print("airidAnimationObject is off");
                    }
                    Destroy(airidAnimationObject);
                    break;
                }
            }

        }


    }

    /// <summary>
    /// Replaces the tile: in season it becomes the grown-crop tile, out of season it becomes grass.
    /// Either way it plays the particles, and it raises reputation entry 3 unless called for a
    /// sprite refresh (gained false).
    /// </summary>
    void ChangeGrownCropTile(bool gained = true)
    {
        // Handle agriculture tile change
        if (FarmingGrid.instance)
        {
            // The same floor-based cell as GetPosition.
            int tileX = (int)Math.Floor(transform.position.x);
            int tileY = (int)Math.Floor(transform.position.y);
            Vector3Int tilePosition = new Vector3Int(tileX, tileY, 0);
            Debug.Log("working");
            // In season, the grown-crop tile is placed for non-renewable crops, for renewable ones
            // not ready to harvest, and for renewable ones that are ready but dead. A living,
            // ready, in-season renewable crop keeps whatever tile it has.
            if((!isRenewable && season.Contains(DayCycle.intance.currentDateTime.seasonName)) ||
                (isRenewable && !canHarvest() && season.Contains(DayCycle.intance.currentDateTime.seasonName)) ||
                (isRenewable && canHarvest() && isDeath && season.Contains(DayCycle.intance.currentDateTime.seasonName)))
            {
                FarmingGrid.instance.addGrownCropTile(tilePosition);
            }
            else if(!season.Contains(DayCycle.intance.currentDateTime.seasonName))
            {
                // The grass tile is chosen using the current session from the game calendar.
                FarmingGrid.instance.addGrassTile(tilePosition,DayCycle.intance.currentDateTime.currentSession);
            }
            // Looked up by name on every call; the particle effect plays even when no tile
            // changes.
            GameObject.Find("GAIN-SMELLOS").GetComponent<ParticleSystem>().Play();

            //Player reputation Plant
            if (gained)
                PlayerDataManager.intance.playerData.PlayerReputationRacee[3]++;
        }
    }

    /// <summary>
    /// Answers whether a harvest action should be offered. It uses the same timing rules as
    /// Harvest, so the two must be kept in step.
    /// </summary>
    bool canHarvest()
    {
        if (!isDeath)
        {
            if (!isRenewable)
            {
                return (DayCycle.intance.currentDateTime - birthDate >= HarvestDay);
            }else
            {
                int gap = DayCycle.intance.currentDateTime - birthDate;
                int lastGap = DayCycle.intance.currentDateTime - lastHarvest;
                return (gap > HarvestDay && lastHarvest - birthDate == 0) || (lastGap >= renewableDay && lastHarvest - birthDate != 0);
            }
        }
        else
        {
            // isDeath is already true in this branch, so the expression yields true and every dead
            // crop counts as harvestable.
            return Age > HarvestDay && (!isRenewable) || isDeath;
        }
    }


    public override void planting()
    {
        birthDate = DayCycle.intance.currentDateTime;
        lastWatering = DayCycle.intance.currentDateTime;
        // Setting lastHarvest equal to birthDate is the "never harvested" mark that the renewable
        // checks rely on.
        lastHarvest = birthDate;
        deathIndex = 1;
        isFertilize = false;
        // The integer Random.Range excludes its maximum, so starting quality is 55–75.
        quality = UnityEngine.Random.Range(55, 76);
        updateSprite();
    }

    [ContextMenu("RefreshSprite")]
    public override void updateSprite()
    {
        Vector3Int position3Int = GetPosition();
        Vector2? pos = new Vector2(position3Int.x, position3Int.y);

        Debug.Log(pos.HasValue && FarmingGrid.instance);
        if (pos.HasValue && FarmingGrid.instance)
        {
            Vector3Int mapPosition = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
            bool hasObject = GameManager.mGridInfo.GetPositionProperty(mapPosition, "hasObject", 0) == 1;
            RaycastHit2D[] hits = Physics2D.BoxCastAll(pos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0,Vector2.zero);
            Debug.Log(hits.Length);
            foreach(var hit in hits)
            {
                print("tag1>>>" + hit.collider.tag);
                if (hit.collider.tag.Equals("sprinkler"))
                {
                    // Farming Grid
                    print("Play water1");
                    // primaryAction does not call updateSprite, so watering from here does not
                    // recurse.
                    primaryAction("WaterGun");
                    if (Age == 0)
                    {
                        isWateredOnBithDay = true;
                    }
                    lastWatering = DayCycle.intance.currentDateTime;
                    if ((DayCycle.intance.currentDateTime - birthDate) >= (HarvestDay + 1))
                    {
                        break;
                    }
                    if (airidAnimationObject != null)
                    {
                        Destroy(airidAnimationObject);
                        quality = Mathf.Clamp(quality - 10, 30, 100);
                    }
                    break;
                }
            }
        }

        int index = 0;
        // A renewable crop harvested at least once shows its last frame when regrown and the one
        // before it while regrowing. Any other crop shows Age clamped to the frame range: with
        // HarvestDay 4, Age 6 shows frame 3.
        if (isRenewable && birthDate.getDayFromStart() != lastHarvest.getDayFromStart())
        {
            if (DayCycle.intance.currentDateTime - lastHarvest >= renewableDay)
            {
                index = HarvestDay - 1;
            }else
            {
                index = HarvestDay - 2;
            }
        }
        else
        {
            index = Mathf.Clamp(Age, 0, HarvestDay - 1);
        }

        deathIndex = index;

        if (isDeath)
        {
            // Dead crops show deathImage plus a FlyingBug child from Resources, drawn one sorting
            // order above the crop. No bug is added if the prefab fails to load.
            _spriteRender.sprite = deathImage;
            GameObject flyingBugPrefab = Resources.Load<GameObject>("Animation\\FlyingBug");
            if(flyingBugPrefab != null)
            {
                GameObject flyingBug = Instantiate(flyingBugPrefab);
                flyingBug.transform.parent = transform;
                flyingBug.transform.localScale = Vector2.one;
                flyingBug.transform.localPosition = Vector2.zero;
                flyingBug.GetComponent<SpriteRenderer>().sortingOrder = _spriteRender.sortingOrder + 1;
            }
        }
        else
        {
            _spriteRender.sprite = progressImage[index];

            // In the "Framing_Area" scene, height is set to 0 or 0.25. In other scenes, 0.25 is
            // added on each call that shows a frame other than 0.
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
            {
                transform.localPosition = new Vector2(0, index == 0 ? 0 : 0.25f);
            }
            else
            {
                transform.localPosition += new Vector3(0, (index == 0 ? 0 : 0.25f), 0);
            }
            print((DayCycle.intance.currentDateTime - lastWatering) + "DayCycle.intance.currentDateTime - lastWatering");


            // The dry indicator appears for a non-renewable crop past HarvestDay + 1, or for any
            // crop last watered exactly 2 ago within the listed age limits. One more day dry makes
            // isDeath true under its over-2 rule.
            if ((DayCycle.intance.currentDateTime - birthDate) >= (HarvestDay + 1) && (!isRenewable))
            {
                print("airidAnimationObject is On1");
                GameObject airidPrefab = Resources.Load<GameObject>("Animation\\Airid");
                airidAnimationObject = Instantiate(airidPrefab);
                airidAnimationObject.transform.parent = transform;
                airidAnimationObject.transform.localScale = Vector2.one;
                airidAnimationObject.transform.localPosition = Vector2.zero;
                airidAnimationObject.GetComponent<SpriteRenderer>().sortingOrder = _spriteRender.sortingOrder + 1;
            }
            else if (((DayCycle.intance.currentDateTime - lastWatering == 2) && (Age <= HarvestDay) && (!isRenewable)) ||
                ((DayCycle.intance.currentDateTime - lastWatering == 2) && ((lastHarvest.Date < Age)) && isRenewable))
            {
               print("airidAnimationObject is On2");
                GameObject airidPrefab = Resources.Load<GameObject>("Animation\\Airid");
                airidAnimationObject = Instantiate(airidPrefab);
                airidAnimationObject.transform.parent = transform;
                airidAnimationObject.transform.localScale = Vector2.one;
                airidAnimationObject.transform.localPosition = Vector2.zero;
                airidAnimationObject.GetComponent<SpriteRenderer>().sortingOrder = _spriteRender.sortingOrder + 1;
            }
            else
            {
                // In every other case, an existing indicator is removed without the quality
                // penalty that watering applies.
                if (airidAnimationObject != null)
                {
                    print("airidAnimationObject is off");
                }
                Destroy(airidAnimationObject);
            }

            // A harvestable crop marks its tile and shows the ripe indicator. Reputation comes from
            // the harvest, not from each refresh.
            if (canHarvest())
            {
                // false refreshes the tile and plays particles without adding reputation, so
                // repeated refreshes do not count as harvests.
                ChangeGrownCropTile(false);
                GameObject ripeMarkerPrefab = Resources.Load<GameObject>("Quest Item Prefabs\\Quest Item Trickle");
                if(ripeMarkerPrefab != null)
                {
                    complateFruitObject = Instantiate(ripeMarkerPrefab);
                    complateFruitObject.transform.parent = transform;
                    complateFruitObject.transform.localScale = Vector3.one;
                    complateFruitObject.transform.localPosition = new Vector2(.5f, .5f);
                }
            }
        }
    }

    /// <summary>
    /// Moves the dry indicator's sprite into the "PlayerLower" sorting layer before the base class
    /// handles the crop.
    /// </summary>
    public override void setPlayerLowerLayer()
    {
        if (airidAnimationObject != null)
        {
            airidAnimationObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "PlayerLower";

        }
        base.setPlayerLowerLayer();
    }

    public override void setPlayerUpperLayer()
    {
        if (airidAnimationObject != null)
        {
            airidAnimationObject.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "PlayerUpper";

        }
        base.setPlayerUpperLayer();
    }


    #region load save
    /// <summary>
    /// Holds the state that is saved. The live fields not listed here, such as the indicator
    /// objects and mouseOver, are rebuilt or reset after loading. Any new field that must persist
    /// has to be added here and in both methods below.
    /// </summary>
    [Serializable] public class DataCrop
    {
        public GameDateTime birthDate;
		public int deathIndex;
        public string fruiteId;
        public string fruiteType;
		public string id;
		public string type;

		public bool isRenewable;
		public int renewableDay;

		public GameDateTime lastHarvest;
		public GameDateTime lastWatering;

		public bool isFertilize;
		public int quality;
		public bool isWateredOnBithDay;
	}

    public override string getSaveString()
    {
        // Copies the live fields into a DataCrop, with basicId and basicType stored as id and
        // type, and returns it as JSON.
        DataCrop ourCrop = new DataCrop();
        ourCrop.birthDate = birthDate;
        ourCrop.deathIndex = deathIndex;
        ourCrop.fruiteId = fruiteId;
        ourCrop.fruiteType = fruiteType;
        ourCrop.id = basicId;
        ourCrop.type = basicType;

        ourCrop.isRenewable = isRenewable;
        ourCrop.renewableDay = renewableDay;

        ourCrop.lastHarvest = lastHarvest;
        ourCrop.lastWatering = lastWatering;

        ourCrop.isFertilize = isFertilize;
        ourCrop.quality = quality;
        ourCrop.isWateredOnBithDay = isWateredOnBithDay;
        return JsonUtility.ToJson(ourCrop);
    }

    public override void setSavaString(string s)
    {
        // Every field is restored before updateSprite runs, because the refresh reads birthDate,
        // lastHarvest and lastWatering to choose the frame, the indicators and deathIndex.
        DataCrop ourCrop = JsonUtility.FromJson<DataCrop>(s);
        birthDate = ourCrop.birthDate;
        deathIndex = ourCrop.deathIndex;
        fruiteId = ourCrop.fruiteId;
        fruiteType = ourCrop.fruiteType;
        basicId = ourCrop.id;
        basicType = ourCrop.type;

        isRenewable = ourCrop.isRenewable;
        renewableDay = ourCrop.renewableDay;

        lastHarvest = ourCrop.lastHarvest;
        lastWatering = ourCrop.lastWatering;

        isFertilize = ourCrop.isFertilize;
        quality = ourCrop.quality;
        isWateredOnBithDay = ourCrop.isWateredOnBithDay;
        // Loading can therefore water the crop from a sprinkler on its tile and spawn the
        // indicator or ripe marker, as a fresh refresh would.
        updateSprite();
    }
    #endregion
}
