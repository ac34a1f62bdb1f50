/*
 * Handles a farming tool's main action in two different tile systems, chosen by the active scene's
 * name. In the "Framing_Area" scene it reads the X_UniTMX tile under the player's action point and
 * switches on its tile ID; in other scenes it reads the FarmingGrid Unity tilemap layers at the
 * action cell. primaryAction picks one of three actions (vacuum, plough or water gun) and in the
 * grid branch then calls playWaterSprayAnimation, which refills the gun when a "Water" collider
 * sits on the target cell. All paths share the water count, whose setter clamps it and keeps the
 * HUD water bar in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using X_UniTMX;
using UnityEngine.SceneManagement;

public class FarmingTool: BasicObject
{
    /// <summary>
    /// Set by the first instance whose Start runs; a later instance keeps its own state but does
    /// not replace this reference.
    /// </summary>
    public static FarmingTool instance;
    
    /// <summary>
    /// Backing store for currentWaterInGun; write it through the property so clamping and the HUD
    /// bar update both happen.
    /// </summary>
    int _currentWaterInGun;
    /// <summary>
    /// Capacity of the gun; it is both the clamp ceiling and the divisor of the water bar fill.
    /// </summary>
    public int totalWaterInGun = 15;

    /// <summary>
    /// Tile IDs that count as vacuumable in the "Framing_Area" scene; each list is filled in Start,
    /// so none of them hold anything before it runs.
    /// </summary>
    List<int> framingAllowTiles = new List<int>();
    /// <summary>
    /// Tile IDs that the water gun accepts in the "Framing_Area" scene.
    /// </summary>
    List<int> wateringAllowTiles = new List<int>();
    /// <summary>
    /// Tile IDs that playPloughAction accepts in the "Framing_Area" scene.
    /// </summary>
    List<int> ploughAllowTiles = new List<int>();

    public int currentWaterInGun
    {
        get
        {
            return _currentWaterInGun;
        }
        set
        {
            // Out-of-range values are pinned rather than rejected: with a capacity of 15, setting
            // 20 stores 15 and setting -1 stores 0.
            _currentWaterInGun = Mathf.Clamp(value, 0, totalWaterInGun);
            // Every write refreshes the bar, so PlayerInfoUI.intance must exist before the first
            // assignment.
            updateWaterBar();
        }
    }
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        framingAllowTiles.Add(188);
        framingAllowTiles.Add(856);

        wateringAllowTiles.Add(832);
        wateringAllowTiles.Add(833);
        wateringAllowTiles.Add(834);
        wateringAllowTiles.Add(835);
        wateringAllowTiles.Add(856);

        ploughAllowTiles.Add(1);

        // Saved water from the player data wins; only without that manager do the two named scenes
        // start with a full gun, and any other scene leaves the count at its default of 0.
        if (PlayerDataManager.intance)
        {
            currentWaterInGun = PlayerDataManager.intance.playerData.playerWater;
        }
        else if (SceneManager.GetActiveScene().name == "01SpaceshipFlightdeck" || SceneManager.GetActiveScene().name == "02FarmingArea")
        {
            currentWaterInGun = 15;
        }
        // Called again here so the bar also matches when neither branch above assigned the
        // property.
        updateWaterBar();
    }

    public override void primaryAction(string action)
    {
        //framing area
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            Debug.Log("primary working");
            // A null tile ends the action at once; the actions called below fetch the same tile
            // again and apply their own distance checks.
            X_UniTMX.Tile playerActionTile = Player.intance.getPlayerActionTile();
            if (playerActionTile == null)
            {
                return;
            }
            // Branches are tested in order, so an ID listed for both vacuuming and watering (856)
            // always vacuums.
            if (framingAllowTiles.Contains(playerActionTile.CurrentID))
            {
                playVacumAction();
            }
            else if (playerActionTile.CurrentID == 1)
            {
                playPloughAction();
            }
            else if (wateringAllowTiles.Contains(playerActionTile.CurrentID))
            {
                playWaterGunAction();
            }
        }
        else
        {
            Vector2 mousePosition = GameManager.mainCameraMousePosition;
            Vector2? playerActionTilePosition = Player.intance.getPlayerActionPosition();
            // Both the action position and the FarmingGrid are needed, and this early return is
            // what lets playWaterSprayAnimation below read pos.Value.
            if (!playerActionTilePosition.HasValue || !FarmingGrid.instance)
            {
                return;
            }
            // The float position is cast to int, which truncates toward zero: (3.7, -0.4) becomes
            // cell (3, 0).
            Vector3Int v3 = new Vector3Int((int)playerActionTilePosition.Value.x, (int)playerActionTilePosition.Value.y, 0);

            // A grass tile takes priority over anything on the tilled layer at the same cell.
            if (FarmingGrid.instance.grassLayer.GetTile(v3) != null)
            {
                GameObject _effect = GameObject.Instantiate(Resources.Load<GameObject>("Animation\\Vaccuum Effect"));
                _effect.transform.parent = GameManager.mainTileMap.transform;
                // The effect is placed at the mouse's truncated cell, offset by (0.5, 0.2) inside
                // it, not at the action position.
                _effect.transform.localPosition = new Vector2(((int)mousePosition.x) + 0.5f, ((int)mousePosition.y) + 0.2f);
                _effect.transform.localScale = Vector3.one;
                _effect.GetComponent<SpriteRenderer>().sortingLayerName = "PlayerLower";

                playVacumAction();
            }
            else if (FarmingGrid.instance.tilledLayer.GetTile(v3) == null || FarmingGrid.instance.tilledLayer.GetTile(v3).name.Equals(FarmingGrid.instance.grownCropTile.name))
            {
                bool hasObject = false;
                // With a zero direction the cast only finds colliders overlapping a 0.25 by 0.25
                // box at the cell centre.
                RaycastHit2D[] hitColliders = Physics2D.BoxCastAll(playerActionTilePosition.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0f, Vector2.zero);
                foreach (RaycastHit2D hit in hitColliders)
                {
                    print(hit.collider.tag + " " + hit.collider.gameObject.name);
                    if (hit.collider.tag.Equals("Object"))
                    {
                        hasObject = true;
                        break;
                    }
                }

                // This condition is evaluated for its side effect: with a grown crop tile and no
                // blocking object, the && chain reaches addItemToHDU and the fruit item is added.
                if (FarmingGrid.instance.tilledLayer.GetTile(v3) != null && FarmingGrid.instance.tilledLayer.GetTile(v3).name.Equals(FarmingGrid.instance.grownCropTile.name) && !hasObject && !HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1, 0))
                {
                }
                // Any collider tagged "Object" on the cell blocks ploughing and its effect.
                if (!hasObject)
                {
                    playPloughAction();
                    GameObject _effect = GameObject.Instantiate(Resources.Load<GameObject>("Animation\\Vaccuum Effect"));
                    _effect.transform.parent = GameManager.mainTileMap.transform;
                    _effect.transform.localPosition = new Vector2(((int)mousePosition.x) + 0.5f, ((int)mousePosition.y) + 0.2f);
                    _effect.transform.localScale = Vector3.one;
                    _effect.GetComponent<SpriteRenderer>().sortingLayerName = "PlayerLower";
                }
            }
            else if (FarmingGrid.instance.tilledLayer.GetTile(v3) != null)
            {
                playWaterGunAction();
            }
            // Runs after whichever branch above ran, so any primary action on a cell holding a
            // "Water" collider also refills the gun.
            playWaterSprayAnimation(playerActionTilePosition);
           
            
        }
        
    }

    void playVacumAction()
    {
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            Debug.Log("Framing Working");
            X_UniTMX.Tile playerActionTile = Player.intance.getPlayerActionTile();
            // Vacuuming only happens when the tile has no object, has an allowed ID and lies
            // within one cell of the player on both axes.
            if (!playerActionTile.hasObject && framingAllowTiles.Contains(playerActionTile.CurrentID))
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                    {
                        if (playerActionTile.CurrentID == 856)
                        {
                            // Only ID 856 yields a grass item; either allowed ID is then reset to
                            // tile ID 1.
                            HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1, 0);
                        }
                        GameManager.mainLayer.SetTile(playerActionTile, 1);
                        if (AutoEdgeTileRemove._current != null)
                        {
                            // The edge tiles are refreshed after the tile change, when that
                            // component exists.
                            AutoEdgeTileRemove._current.UpdateMapTile();
                        }
                    }
                }
            }
            // An object on the tile receives the vacuum command whether or not the tile itself was
            // changed above.
            if (playerActionTile != null && playerActionTile.hasObject)
            {
                playerActionTile.basicObject.primaryAction("Vacuum");
            }

        }
        else
        {
            Vector2? playerActionTilePosition = Player.intance.getPlayerActionPosition();
            Debug.Log(playerActionTilePosition.HasValue);
            Debug.Log(Player.intance.difToPerformTile.x);
            Debug.Log(Player.intance.difToPerformTile.y);
            Debug.Log(FarmingGrid.instance);
            Debug.Log(playerActionTilePosition.HasValue && FarmingGrid.instance && Mathf.Abs(Player.intance.difToPerformTile.x) <= 1 && Mathf.Abs(Player.intance.difToPerformTile.y) <= 1);
            if (playerActionTilePosition.HasValue && FarmingGrid.instance)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                    {
                        Vector3Int tilePosition = new Vector3Int((int)playerActionTilePosition.Value.x, (int)playerActionTilePosition.Value.y, 0);
                        // The grid's "hasObject" property, with 0 as its default, decides between
                        // handing the action to an object and vacuuming the ground.
                        bool hasObject = GameManager.mGridInfo.GetPositionProperty(tilePosition, "hasObject", 0) == 1;
                        if (hasObject)
                        {
                            Debug.Log("Applying Vacuum");
                            Debug.Log(GameManager.mGridInfo.GetPositionProperty(tilePosition, "hasObject", 0) == 1);
                            RaycastHit2D[] hitColliders = Physics2D.BoxCastAll(playerActionTilePosition.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0f, Vector2.zero);
                            // When colliders are found, only the first with a BasicObject
                            // component receives "Vacuum"; the ground is left alone in that case.
                            if(hitColliders.Length>0)
                            {
                                foreach (RaycastHit2D hit in hitColliders)
                                {
                                    print(hit.collider.tag + "Name" + hit.collider.name);
                                    BasicObject basicObject = hit.collider.GetComponent<BasicObject>();
                                    if (basicObject)
                                    {
                                        basicObject.primaryAction("Vacuum");
                                        break;
                                    }
                                }
                            }
                            else
                            {

                                GameManager.mGridInfo.GetPositionProperty(tilePosition, "hasObject", 0);

                                // Because of &&, the item is only added when applyVacuum returns
                                // true, and the sound and the 1-point energy cost only apply when
                                // both succeed.
                                if (FarmingGrid.instance.applyVacuum(tilePosition) && HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1, 0))
                                {
                                    StartCoroutine(collectgrass());
                                    Player.intance.DecreseEnergy(1);
                                }
                            }
                        }
                        else
                        {
                            Debug.Log("Applying Vacuum");
                            if (FarmingGrid.instance.applyVacuum(tilePosition) && HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1, 0))
                            {
                                StartCoroutine(collectgrass());
                                Player.intance.DecreseEnergy(1);
                            }
                        }
                        
                    }
                }
            }
        }
    }



    // Vaccume sounds
    IEnumerator collectgrass()
    {
        // The grass check below uses the player's own truncated position, not this action
        // position.
        Vector2? pos = Player.intance.getPlayerActionPosition();

        Vector2? GrassPos2 = Player.intance.transform.position;
        Vector3Int GrassPos3 = new Vector3Int((int)GrassPos2.Value.x, (int)GrassPos2.Value.y, 0);

        var grassTile = GameObject.Find("GrassLayer").GetComponent<UnityEngine.Tilemaps.Tilemap>().GetTile(GrassPos3);

        // The sound only plays when the "GrassLayer" tilemap still has a tile at that position.
        if (grassTile != null)                        
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Grassing();

        // The short wait only ends the coroutine; nothing runs after it.
        yield return new WaitForSeconds(.1f);


    }

    // Water Gun Action
    public void playWaterGunAction()
    {
        print("Play water");
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            X_UniTMX.Tile playerActionTile = Player.intance.getPlayerActionTile();
            // Needs a tile with an allowed ID and at least one unit of water; the range checks
            // follow.
            if (playerActionTile != null && wateringAllowTiles.Contains(playerActionTile.CurrentID) && currentWaterInGun > 0)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                    {

                        GameObject _effect = GameObject.Instantiate(Resources.Load<GameObject>("Animation\\Watering"));
                        _effect.transform.parent = playerActionTile.TileGameObject.transform;
                        _effect.transform.localPosition = new Vector2(0.5f, 0.5f);
                        _effect.transform.localScale = Vector3.one;
                        // The tile sprite is tinted to 65% brightness as a visible watered mark.
                        playerActionTile.TileGameObject.GetComponent<SpriteRenderer>().color = new Color(0.65f, 0.65f, 0.65f, 1);

                        // Only the date part of the current time is stored, so several waterings
                        // on one day record the same value.
                        playerActionTile.lastWaterDate = DayCycle.intance.currentDateTime.Date;

                        if (playerActionTile != null && playerActionTile.hasObject)
                        {
                            playerActionTile.basicObject.primaryAction("WaterGun");
                        }
                        // The water count falls by one per watering, whether or not an object also
                        // received the command.
                        currentWaterInGun--;
                    }
                }
            }
        }
        else
        {
            Vector2? playerActionTilePosition = Player.intance.getPlayerActionPosition();
            if (playerActionTilePosition.HasValue && FarmingGrid.instance && currentWaterInGun > 0)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                    {
                        Vector3Int tilePosition = new Vector3Int((int)playerActionTilePosition.Value.x, (int)playerActionTilePosition.Value.y, 0);
                        // The grid is updated before the effects run, and the cell's "isWatered"
                        // property is also set to 1 further down.
                        FarmingGrid.instance.applyWater(tilePosition);

                        GameObject _effect = GameObject.Instantiate(Resources.Load<GameObject>("Animation\\Watering"));

                        GameObject.Find("GAIN-FRISHIES").GetComponent<ParticleSystem>().Play();

                        // Each watering adds one to entry 1 of the player's reputation array.
                        PlayerDataManager.intance.playerData.PlayerReputationRacee[1]++;

                        GameObject.Find("ClickSound").GetComponent<ClickSound>().Watering();

                        _effect.transform.parent = GameManager.mainTileMap.transform;
                        _effect.transform.localPosition = playerActionTilePosition.Value + new Vector2(0.5f, 0.5f);
                        _effect.transform.localScale = Vector3.one;
                        GameManager.mGridInfo.SetPositionProperty(tilePosition, "isWatered", 1);

                        bool hasObject = GameManager.mGridInfo.GetPositionProperty(tilePosition, "hasObject", 0) == 1;
                        RaycastHit2D[] hitColliders = Physics2D.BoxCastAll(playerActionTilePosition.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0f, Vector2.zero);
                        foreach (RaycastHit2D hit in hitColliders)
                        {
                            print(hit.collider.tag);
                            if (hit.collider.tag.Equals("Object"))
                            {
                                // Only the first collider tagged "Object" receives "WaterGun".
                                hit.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
                                break;
                            }
                        }
                        currentWaterInGun--;
                    }
                }
            }
        }
        // This check runs after both branches, so the message also appears when the gun was
        // already empty or the target was out of range: with 1 unit left a watering drops it to 0
        // and shows the message.
        if (currentWaterInGun == 0)
        {
            MessageDialog.intance.show("\nYour Water Gun is out of water \n Refill it with nearby water source.");
        }
    }

    // Water Gun infos
    public void playWaterSprayAnimation(Vector2? pos)
    {
        // The caller must pass a position with a value; the same centred 0.25 box test finds
        // colliders tagged "Water".
        RaycastHit2D[] hitColliders = Physics2D.BoxCastAll(pos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0f, Vector2.zero);
        foreach (RaycastHit2D hit in hitColliders)
        {      
            if (hit.collider.tag.Equals("Water"))
            {
                Vector2 mp = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 pp = (Vector2)Player.intance.transform.position;

                // The spray effect and refill sound only play when the mouse's world point is less
                // than one unit from the player.
                if (Vector2.Distance(mp, pp) < 1)
                {
                    GameObject _effect = GameObject.Instantiate(Resources.Load<GameObject>("Animation\\WateringVacuum"));
                    GameObject.Find("ClickSound").GetComponent<ClickSound>().WaterFill();
                    _effect.transform.parent = GameManager.mainTileMap.transform;
                    _effect.transform.localPosition = pos.Value + new Vector2(0.5f, 0.5f);
                    _effect.transform.localScale = Vector3.one;
                    Debug.Log("Player.intance.difToPerformTile.x" + Player.intance.difToPerformTile.x + "Player.intance.difToPerformTile.y" + Player.intance.difToPerformTile.y);
                    // The rotation depends on the side of the player the target cell is on: an
                    // offset of (1, 0) turns the effect by 180 degrees, and (-1, 0) by 0.
                    if (Player.intance.difToPerformTile.x == 1 && Player.intance.difToPerformTile.y == 0)
                    {
                        _effect.transform.Rotate(0f, 0f, Player.intance.difToPerformTile.y == -1 ? -90 : 180);
                    }
                    else if (Player.intance.difToPerformTile.x == -1 && Player.intance.difToPerformTile.y == 0)
                    {
                        _effect.transform.Rotate(0f, 0f, Player.intance.difToPerformTile.y == -1 ? -90 : 0);
                    }

                }
                // The refill runs for every "Water" collider found, whatever the mouse distance,
                // so the gun fills even when no effect was shown.
                fillWaterGun();
            }
        }
    }

   

    /// <summary>
    /// Fills the gun to totalWaterInGun through the property, which also refreshes the bar.
    /// </summary>
    public void fillWaterGun()
    {       
        //UI Water gun Bar slider
        currentWaterInGun = totalWaterInGun;
    }

    /// <summary>
    /// Sets an exact amount, still clamped by the setter: 20 with a capacity of 15 stores 15.
    /// </summary>
    public void fillWaterGun2(int waterAmount)
    {
        //UI Water gun Bar slider
        currentWaterInGun = waterAmount;
    }

    public void updateWaterBar()
    {
        // Fill ratio of the bar, e.g. 9 / 15 = 0.6; both operands are cast to float so the
        // division is not integer division, and a capacity of 0 yields NaN instead of throwing.
        PlayerInfoUI.intance.waterGunBar.fillAmount = (float)currentWaterInGun / (float)totalWaterInGun;
    }

    // Plowing Action
    void playPloughAction()
    {
        // Plowing for Framing Dome
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area"))
        {
            X_UniTMX.Tile playerActionTile = Player.intance.getPlayerActionTile();
            // The guard admits only tiles with no object and an ID in ploughAllowTiles.
            if (playerActionTile != null && !playerActionTile.hasObject && ploughAllowTiles.Contains(playerActionTile.CurrentID))
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                    {
                        bool sucess = false;
                        if (playerActionTile.CurrentID == 1 || playerActionTile.CurrentID == 856)
                        {
                            // A straight vertical offset (|y| = 1 and x = 0) picks the first ID of
                            // the pair and any other offset the second: (0, -1) gives 832 while
                            // (1, 1) or (1, 0) gives 833.
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, (Mathf.Abs(Player.intance.difToPerformTile.y) == 1 && Player.intance.difToPerformTile.x == 0) ? 832 : 833);
                        }
                        else if (playerActionTile.CurrentID == 3)
                        {
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, (Mathf.Abs(Player.intance.difToPerformTile.y) == 1 && Player.intance.difToPerformTile.x == 0) ? 834 : 835);
                        }
                        else if (playerActionTile.CurrentID == 832)
                        {
                            // Ploughing an already ploughed tile swaps it with the other ID of its
                            // pair (832 and 833, 834 and 835).
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, 833);
                        }
                        else if (playerActionTile.CurrentID == 833)
                        {
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, 832);
                        }
                        else if (playerActionTile.CurrentID == 834)
                        {
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, 835);
                        }
                        else if (playerActionTile.CurrentID == 835)
                        {
                            sucess = GameManager.mainLayer.SetTile(playerActionTile, 834);
                        }
                    }
                }
            }
        }
        else
        {
            Vector2? playerActionTilePosition = Player.intance.getPlayerActionPosition();
            Debug.Log(playerActionTilePosition.HasValue);
            if (playerActionTilePosition.HasValue && FarmingGrid.instance)
            {
                if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1)
                {
                    if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1)
                    {
                        // Same truncating cell conversion as the other grid branches; the plough
                        // sound plays before the grid is asked to apply the plough.
                        Vector3Int tilePosition = new Vector3Int((int)playerActionTilePosition.Value.x, (int)playerActionTilePosition.Value.y, 0);
                        GameObject.Find("ClickSound").GetComponent<ClickSound>().Plough();
                        FarmingGrid.instance.applyPlough(tilePosition);
                    }
                }
            }
        }
    }

}
