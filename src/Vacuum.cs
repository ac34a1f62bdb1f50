/*
 * Clears grass with the vacuum tool within reach of the player. In the Framing_Area scene it works
 * on the map tile at the player's action tile, and in other scenes on a grid cell. When an object
 * occupies the spot, the action is handed to that object instead.
 */
using UnityEngine;
using X_UniTMX;
using UnityEngine.Tilemaps;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Vacuum : BasicObject
{

    public TileBase dirtTile;

	public override void primaryAction(string action){
		var grassTile = new List<int> ();
		// Only these two grass IDs are cleared, and 856 also yields one Grass item.
		grassTile.Add(188);//normal
		grassTile.Add(856);//harvestable


		if(SceneManager.GetActiveScene().name.Equals("Framing_Area")){
			var currentTile = Player.intance.getPlayerActionTile();

			if(currentTile != null && !currentTile.hasObject && grassTile.Contains(currentTile.CurrentID)){
				// Both offsets must be within one tile, so diagonal neighbours count as in reach.
				if(Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){
						
						if(currentTile.CurrentID == 856)
						{
							HUDBagPack.intance.addItemToHDU("Plant\\Fruit", "Grass", 1);
						}
						// The grass tile is replaced with tile 1 on the main layer.
						GameManager.mainLayer.SetTile(currentTile, 1);

						var vacuumEffect = Instantiate(Resources.Load<GameObject>("Animation\\GrassVacuum"));
						vacuumEffect.transform.parent = currentTile.TileGameObject.transform;
						vacuumEffect.transform.localPosition = new Vector2(.5f,.5f);
						vacuumEffect.transform.localScale = new Vector2(1,1);
						// The effect turns to face the player's offset: vertical offsets rotate it
						// by -90 or 90 degrees, horizontal ones by 180 or 0.
						if(Player.intance.difToPerformTile.x == 0){
							vacuumEffect.transform.Rotate(0, 0, Player.intance.difToPerformTile.y == -1 ? -90 :90);
						}else{
							vacuumEffect.transform.Rotate(0, 0,Player.intance.difToPerformTile.x == -1 ? 180 :0);

						}

                        //autotile function
                        if(AutoEdgeTileRemove._current != null){
                            AutoEdgeTileRemove._current.UpdateMapTile();
                        }
					}
				}
			}
			// This runs separately from the clearing above, which needs the tile to have no
			// object.
			if(currentTile != null && currentTile.hasObject){
				currentTile.basicObject.primaryAction("Vacuum");
			}

		}else{
			
			var position = Player.intance.getPlayerActionPosition();
			if(position != null && FarmingGrid.instance){
				if(Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){
						// Casting to int truncates the action position to its cell.
						Vector3Int cellPosition = new Vector3Int((int) position.Value.x,(int) position.Value.y, 0);
						bool hasObject = GameManager.mGridInfo.GetPositionProperty(cellPosition,"hasObject",0) == 1;
						print("hasObject  =="+hasObject);
						if(hasObject){
							// A circle cast with zero direction and radius 0.25 returns the
							// colliders overlapping the point, and only the first one with a
							// BasicObject gets the action.
							var hitCollider = Physics2D.CircleCastAll(position.Value,.25f,Vector2.zero);
							foreach(var item in hitCollider){
								 print(item.collider.tag +"Name"+ item.collider.name);
								 var basicObject  = item.collider.GetComponent<BasicObject>();
								 if(basicObject){	
									 basicObject.primaryAction("Vacuum");
									 break;
								 }
							}
						}else{
							// Empty cells go to the farming grid's own vacuum handling.
							FarmingGrid.instance.applyVacuum(cellPosition);
						}
					}
				}
			}
		}
    }
}
