/*
 * Lets a seed either be picked up from the ground or planted on the tile the player is acting on.
 * primaryAction chooses between two paths by active scene: Framing_Area works on map Tile objects
 * and a fixed set of tile IDs, while other scenes work on grid cells through mGridInfo and
 * FarmingGrid. Both paths refuse crops that are out of season. They then plant either a
 * single-tile plant or, once checkTreeValidation finds a clear 3x3 area, a larger one. A
 * successful plant raises farmingLevel, plays the spread animation, spawns the plant, takes one
 * item from the selected HUD slot and plays a sound. getSaveString and setSavaString round-trip
 * the identifying fields through DataSeed as JSON.
 */
using UnityEngine;
using UnityEngine.UI;
using X_UniTMX;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Item behaviour that becomes a plant; plantType and plantId together locate the plant prefab
/// under Resources as plantType\plantId.
/// </summary>
public class Seed : BasicObject {
    public string plantId;
    public string plantType;
    /// <summary>
    /// Selects the planting rule: 1 plants on a single qualifying tile, 9 plants only when the 3x3
    /// area around the action position is empty, and any other value plants nothing.
    /// </summary>
    public int requireEmptyTile;

    // Use this for initialization
    void Start() {

    }


    public override void primaryAction(string actiondetail = "") {
        // "Pickage" moves whatever object sits on the action tile into the bag instead of
        // planting. It returns in every case, so the planting code below never runs for it.
        if (actiondetail.Equals("Pickage")) {
            Tile t = Player.intance.getPlayerActionTile();
            if (t != null) {
                if (t.hasObject) {
                    // Adds one item of the object's type and id to the bag. The object is
                    // destroyed only when the add succeeds, so with a full bag it stays on the
                    // map.
                    if (HUDBagPack.intance.addItemToHDU(t.basicObject.basicType, t.basicObject.basicId, 1, 0)) {
						Destroy (t.basicObject.gameObject);
                    } else {
					    MessageToast.intance.showToast ("Your First Bag inventory is Full !!", 2.0f, 0.5f, 0.25f);
                    }
                }
            }
            return;
        }


        // Framing_Area addresses the target as a Tile from the tiled map; every other scene
        // addresses it as an integer grid cell.
        if (SceneManager.GetActiveScene().name.Equals("Framing_Area")) {
			
			// Tile IDs that accept planting in this scene; with 188 added below, five IDs qualify.
			List<int> plauguhSet = new List<int>{ 832, 833, 834, 835 };

            Tile t = Player.intance.getPlayerActionTile();
            GameObject cropObj = Resources.Load<GameObject>(plantType + "\\" + plantId);
			// A prefab with a Crop component is refused when the current seasonName is missing
			// from its season list; prefabs without Crop skip this check.
			if (cropObj.GetComponent<Crop> () != null && !cropObj.GetComponent<Crop> ().season.Contains (DayCycle.intance.currentDateTime.seasonName)) {
				MessageToast.intance.showToast (plantId + " Out Of Season", 2.0f, 0.5f, 0.25f);
				return;
			}

			plauguhSet.Add(188);
			// Planting here needs an empty tile whose CurrentID is in the set above.
			if (!t.hasObject && Application.loadedLevelName.Equals("Framing_Area") && plauguhSet.Contains(t.CurrentID)) {
                if (requireEmptyTile == 1) {
                    Player.intance.farmingLevel++;
                    spredSeedAnimation(t);
                    // The plant is created first so that planting() can run on its Plant
                    // component; after that, the selected HUD slot loses one item.
                    GameObject go = GameManager.createObjectOnTile(t, plantType, plantId);
                    go.GetComponent<Plant>().planting();
                    HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                    // The sound comes from a scene object named "Seed Plant", which must exist and
                    // carry an AudioSource.
                    GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();
                } else if (requireEmptyTile == 9) {
                    // Tree-sized plants need checkTreeValidation to report the 3x3 area around the
                    // action position as empty.
                    if (checkTreeValidation()) {
                        Player.intance.farmingLevel++;
                        spredSeedAnimation(t);
                        GameObject go = GameManager.createObjectOnTile(t, plantType, plantId);
                        go.GetComponent<Plant>().planting();
                        HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                        GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();

                    } else {
						MessageToast.intance.showToast ("Tree Require more empty space.", 2.0f, 0.25f, 0.125f);
                    }
                }

            }

        } else {
			
            // Same season gate as the Framing_Area path.
            GameObject cropObj = Resources.Load<GameObject>(plantType + "\\" + plantId);
            if (cropObj.GetComponent<Crop>() != null && !cropObj.GetComponent<Crop>().season.Contains(DayCycle.intance.currentDateTime.seasonName)) {
				print ("not in season.");
				Debug.Log (MessageToast.intance);
				MessageToast.intance.showToast (plantId + " Out Of Season", 2.0f, 0.5f, 0.25f);
                return;
            }

			Vector2? pos = Player.intance.getPlayerActionPosition();
			print ("pos.HasValue " + pos.HasValue + "==#==" + (bool)FarmingGrid.instance);
			// FarmingGrid.instance uses Unity's object-to-bool conversion, so a missing or
			// destroyed grid skips planting entirely.
			if (pos.HasValue && FarmingGrid.instance) { 
				// The (int) casts truncate toward zero, so 3.8 becomes 3 and -2.7 becomes -2.
				Vector3Int mapCell = new Vector3Int ((int)pos.Value.x, (int)pos.Value.y ,0);
				Vector2 mapPosition = new Vector2 ((int)pos.Value.x, (int)pos.Value.y );
                // A cell counts as occupied only when its hasObject property reads 1.
                bool hasObject = GameManager.mGridInfo.GetPositionProperty(mapCell, "hasObject", 0) == 1;
				Debug.Log (hasObject);
				if (!hasObject) {
					Debug.Log ("Has No Object");

					// Single plants need a cell that FarmingGrid reports as ploughed; the tree
					// branch below does not check ploughing.
					if (requireEmptyTile == 1 && FarmingGrid.instance.isPositionPlaugh (mapCell)) {//只有锄过的地，并且農地才算
						Debug.Log ("ploughed");
                        Player.intance.farmingLevel++;

                        spredSeedAnimation(mapPosition);
                        // createObjectOnTileM places by map position rather than by Tile, matching
                        // the Vector2 overload of spredSeedAnimation.
                        GameObject go = GameManager.createObjectOnTileM(mapPosition, plantType, plantId);
                        go.GetComponent<Plant>().planting();
                        HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                        GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();
                    } else if (requireEmptyTile == 9) {
						
                        if (checkTreeValidation()) {
							Debug.Log("position2>>>>>>>>>>" + mapPosition);
                            Player.intance.farmingLevel++;

                            spredSeedAnimation(mapPosition);
                            GameObject go = GameManager.createObjectOnTileM(mapPosition, plantType, plantId);
                            go.GetComponent<Plant>().planting();
                            HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                            GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();

                        } else {
							MessageToast.intance.showToast ("Tree Require more empty space.", 2.0f, 0.25f, 0.125f);
                        }
                    }
                } else {
                    // When the grid marks the cell occupied, a 0.25-wide box at the cell centre
                    // with zero direction finds the colliders overlapping it. If there are any,
                    // only the first one is logged and nothing is planted.
                    RaycastHit2D[] raycastHit2ds = Physics2D.BoxCastAll(pos.Value + new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0.25f), 0, Vector2.zero);
                    if (raycastHit2ds.Length > 0) {
                        foreach (RaycastHit2D hit2D in raycastHit2ds) {
                            print(hit2D.collider.tag + "Name" + hit2D.collider.name);
                            break;
                        }
                    } else {
                        bool hasPlauguh = GameManager.mGridInfo.GetPositionProperty(mapCell, "hasObject", 0) == 1;
                        // With no collider in the way, the same rules as an empty cell apply even
                        // though hasObject read 1.
                        if (requireEmptyTile == 1 && FarmingGrid.instance.isPositionPlaugh(mapCell)) {  //只有锄过的地，并且農地才算
							Debug.Log ("ploughed");
                            Player.intance.farmingLevel++;

                            spredSeedAnimation(mapPosition);
                            GameObject go = GameManager.createObjectOnTileM(mapPosition, plantType, plantId);
                            go.GetComponent<Plant>().planting();
                            HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                            GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();
                        } else if (requireEmptyTile == 9) {
                            if (checkTreeValidation()) {

								Debug.Log("position2>>>>>>>>>>" + mapPosition);
                                Player.intance.farmingLevel++;

                                spredSeedAnimation(mapPosition);
                                GameObject go = GameManager.createObjectOnTileM(mapPosition, plantType, plantId);
                                go.GetComponent<Plant>().planting();
                                HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                                GameObject.Find("Seed Plant").GetComponent<AudioSource>().Play();

                            } else {
								MessageToast.intance.showToast ("Tree Require more empty space.", 2.0f, 0.25f, 0.125f);
                            }
                        }
                    }
                }

            }



		}


    }

    /// <summary>
    /// Shows the effect only when the player is within one cell of the target on both axes. The
    /// effect is parented to the tile and centred at (0.5, 0.5) in the tile's local space.
    /// </summary>
    void spredSeedAnimation(Tile t) {
        if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1) {
            if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1) {
                GameObject go = Instantiate(Resources.Load<GameObject>("Animation\\SpreadSeed"));
                go.transform.parent = t.TileGameObject.transform;
                go.transform.localPosition = new Vector2(0.5f, 0.5f);
                go.transform.localScale = Vector3.one;

                // Turns the effect to point from the player to the tile: offset (0,-1) gives 90
                // degrees, (0,1) or (0,0) gives -90, (-1,y) gives 0 and (1,y) gives 180.
                if (Player.intance.difToPerformTile.x == 0) {
                    go.transform.Rotate(0, 0, Player.intance.difToPerformTile.y == -1 ? 90 : -90);
                } else {
                    go.transform.Rotate(0, 0, Player.intance.difToPerformTile.x == -1 ? 0 : 180);
                }
            }
        }
    }
    /// <summary>
    /// Grid-cell version: it parents the effect to the main tile map and offsets the map position
    /// by half a cell, so cell (4, 2) gets the effect at (4.5, 2.5).
    /// </summary>
    void spredSeedAnimation(Vector2 pos) {
        if (Mathf.Abs(Player.intance.difToPerformTile.x) <= 1) {
            if (Mathf.Abs(Player.intance.difToPerformTile.y) <= 1) {
                GameObject go = Instantiate(Resources.Load<GameObject>("Animation\\SpreadSeed"));
                go.transform.parent = GameManager.mainTileMap.transform;
                go.transform.localPosition = pos + new Vector2(0.5f, 0.5f);


                go.transform.localScale = new Vector2(1.0f, 1.0f);

                if (Player.intance.difToPerformTile.x == 0) {
                    go.transform.Rotate(0, 0, Player.intance.difToPerformTile.y == -1 ? 90 : -90);
                } else {
                    go.transform.Rotate(0, 0, Player.intance.difToPerformTile.x == -1 ? 0 : 180);
                }
            }
        }
    }

    /// <summary>
    /// Returns false as soon as any cell in the 3x3 square centred on the action position holds an
    /// object.
    /// </summary>
    public bool checkTreeValidation() {
        Vector2? pos = Player.intance.getPlayerActionPosition();
        // Assumes the player has an action position; pos.Value throws when it is null.
        Vector2 scanStart = pos.Value;

        if (SceneManager.GetActiveScene().name.Equals("Framing_Area")) {
            // For action position (10, 5), this scans tiles x 9..11 and y 4..6 of mainLayer.
            scanStart.x = scanStart.x - 1;
            scanStart.y = scanStart.y - 1;
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++) {
                    if (GameManager.mainLayer.Tiles[(int)scanStart.x + i, (int)scanStart.y + j].hasObject) {
                        print(((int)scanStart.x + i) + " " + scanStart.y + j + GameManager.mainLayer.Tiles[(int)scanStart.x + i, (int)scanStart.y + j].basicObject.basicId);
                        return false;
                    }
                }
            }
            return true;
        } else {
            scanStart.x = scanStart.x - 1;
            // Here the scan starts at the top-left cell and steps y downward. For (10, 5) it
            // starts at (9, 6) and covers x 9..11 and y 6..4, which is the same square.
            scanStart.y = scanStart.y + 1;
            for (int i = 0; i < 3; i++) {
                for (int j = 0; j < 3; j++) {
                    Vector3Int cell = new Vector3Int((int)scanStart.x + i, (int)scanStart.y - j, 0);
                    bool hasObject = GameManager.mGridInfo.GetPositionProperty(cell, "hasObject", 0) == 1;
                    if (hasObject) {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// 返回需要存储的信息
    /// </summary>
    public override string getSaveString() {
        // Only id, type, plantId and plantType are written; the JSON keys come from DataSeed's
        // field names.
        return JsonUtility.ToJson(new DataSeed {
            id = basicId,
            type = basicType,
            plantId = plantId,
            plantType = plantType
        });
    }

    /// <summary>
    /// 根据存储的信息，设置游戏对象
    /// </summary>
    /// <param name="s"></param>
    public override void setSavaString(string s) {

        // Expects a string produced by getSaveString. Keys missing from the JSON come back null
        // and overwrite the current values.
        DataSeed dataSeed = JsonUtility.FromJson<DataSeed>(s);
        basicId = dataSeed.id;
        basicType = dataSeed.type;
        plantId = dataSeed.plantId;
        plantType = dataSeed.plantType;
    }
}

/// <summary>
/// JsonUtility needs the Serializable attribute and public fields. Renaming a field changes its
/// JSON key, so existing save strings would no longer fill it.
/// </summary>
[System.Serializable]
class DataSeed {
    public string type;
    public string id;
    public string plantType;
    public string plantId;
}
