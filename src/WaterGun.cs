/*
 * Holds a water gun whose water level is clamped and shown on the HUD bar. primaryAction waters
 * the tile or grid cell at the player's action position, spends one unit and passes the watering
 * on to any object there. playWaterSprayAnimation plays the spray effect and refills the gun when
 * a Water collider is found. The Framing_Area scene works with map tiles, while other scenes use
 * the farming grid and its grid properties.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;
using X_UniTMX;
using System.Collections.Generic;

public class WaterGun : BasicObject
{

    public int totalWaterInGun = 15;
    private int _currentWaterInGun;
    public int currentWaterInGun { 
        get{
            return _currentWaterInGun;
        }
        set{
            // Every write clamps to 0..totalWaterInGun and refreshes the bar, so setting 20 with a
            // total of 15 stores 15, and a decrement at 0 stays at 0.
            _currentWaterInGun = Mathf.Clamp(value,0,totalWaterInGun);
            updateWaterBar();
        }
    }
    void Start()
    {
        // The gun starts full, which also draws the bar once.
        fillWaterGun();
    }

    public void playWaterSprayAnimation(){
        print("Water gun toool === action");
        var grassTile = new List<int> ();
		grassTile.Add(832);//brown frame 1
		grassTile.Add(833);//brown frame 2
		grassTile.Add(834);//brown frame 3
		grassTile.Add(835);//brown frame 4
		grassTile.Add(856);//harvestable
        grassTile.Add(1);
		grassTile.Add(3);
        var currentTile = Player.intance.getPlayerActionTile();
        // The spray needs a listed tile, water left in the gun and a target within one tile on
        // both axes.
        if(currentTile != null && grassTile.Contains(currentTile.CurrentID) && currentWaterInGun > 0){
				if(Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){
						
						var sprayEffect = Instantiate(Resources.Load<GameObject>("Animation\\WateringSpray"));
						sprayEffect.transform.parent = currentTile.TileGameObject.transform;
						sprayEffect.transform.localPosition = new Vector2(.5f,.5f);
						sprayEffect.transform.localScale = new Vector2(1,1);
						if(Player.intance.difToPerformTile.x == 0){
							// These angles are the reverse of the suction effect's below, so the
							// two effects point opposite ways.
							sprayEffect.transform.Rotate(0, 0, Player.intance.difToPerformTile.y == -1 ? 90 :-90);
						}else{
							sprayEffect.transform.Rotate(0, 0,Player.intance.difToPerformTile.x == -1 ? 0 :180);

						}
					}
				}
        }

        // Only water within a tile above the gun refills it.
        var pipeHitCollider = Physics2D.BoxCastAll((Vector2) transform.position,Vector2.one,0,Vector2.up,1);
        foreach(var item in pipeHitCollider){
            // Each hit tagged Water refills the gun. The suction effect also needs a current tile
            // within reach, but the refill does not.
            if(item.collider.tag.Equals("Water")){
                    if(currentTile != null && Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){
						
						var waterVacuumEffect = Instantiate(Resources.Load<GameObject>("Animation\\WateringVacuum"));
						waterVacuumEffect.transform.parent = currentTile.TileGameObject.transform;
						waterVacuumEffect.transform.localPosition = new Vector2(.5f,.5f);
						waterVacuumEffect.transform.localScale = new Vector2(1,1);
						if(Player.intance.difToPerformTile.x == 0){
							waterVacuumEffect.transform.Rotate(0, 0, Player.intance.difToPerformTile.y == -1 ? -90 :90);
						}else{
							waterVacuumEffect.transform.Rotate(0, 0,Player.intance.difToPerformTile.x == -1 ? 180 :0);

						}
					}
				}
                fillWaterGun();
            }
            
        }
    }
    

    public override void primaryAction(string action)
    {

        var grassTile = new List<int> ();
		// Unlike the spray list, this one leaves out the harvestable tile 856, so that tile is not
		// watered here.
		grassTile.Add(832);//brown frame 1
		grassTile.Add(833);//brown frame 2
		grassTile.Add(834);//brown frame 3
		grassTile.Add(835);//brown frame 4
        grassTile.Add(1);
		grassTile.Add(3);

        if(SceneManager.GetActiveScene().name.Equals("Framing_Area")){
            var currentTile = Player.intance.getPlayerActionTile();
            if(currentTile != null && grassTile.Contains(currentTile.CurrentID) && currentWaterInGun > 0){
				if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
						var waterVacuumEffect = Instantiate(Resources.Load<GameObject>("Animation\\Watering"));
						waterVacuumEffect.transform.parent = currentTile.TileGameObject.transform;
						waterVacuumEffect.transform.localPosition = new Vector2(.5f,.5f);
						waterVacuumEffect.transform.localScale = new Vector2(1,1);
						// The tile sprite is greyed to 0.65 to show it is watered, and the date is
						// stored on the tile.
						currentTile.TileGameObject.GetComponent<SpriteRenderer>().color = new Color(.65f,.65f,.65f,1f);
						currentTile.lastWaterDate = DayCycle.intance.currentDateTime.Date;
					
						
						if(currentTile != null && currentTile.hasObject){
							
							currentTile.basicObject.primaryAction("WaterGun");
						}
						// The decrement goes through the property, so it clamps at 0 and updates
						// the bar.
						currentWaterInGun--;
					}
				}
            }
        }else{
			
			var position = Player.intance.getPlayerActionPosition();
			// Outside Framing_Area, watering needs the farming grid and water left in the gun.
			if(position != null && FarmingGrid.instance && currentWaterInGun > 0){
				if(Mathf.Abs(Player.intance.difToPerformTile.x) <= 1.0f){
					if(Mathf.Abs(Player.intance.difToPerformTile.y) <= 1.0f){	
						Vector3Int cellPosition = new Vector3Int((int) position.Value.x,(int) position.Value.y, 0);
						FarmingGrid.instance.applyWater(cellPosition);
						var waterVacuumEffect = Instantiate(Resources.Load<GameObject>("Animation\\Watering"));
						waterVacuumEffect.transform.parent = GameManager.mainTileMap.transform;
						// Adding 0.5 on each axis centres the effect in the cell.
						waterVacuumEffect.transform.localPosition = position.Value + new Vector2(.5f,.5f);
						waterVacuumEffect.transform.localScale = new Vector2(1,1);
						GameManager.mGridInfo.SetPositionProperty(cellPosition,"isWatered",1);

						bool hasObject = GameManager.mGridInfo.GetPositionProperty(cellPosition,"hasObject",0) == 1;
							
						// A small box at the cell centre finds overlapping colliders, and the
						// first one tagged Object receives the action.
						var hitCollider = Physics2D.BoxCastAll(position.Value + new Vector2(.5f,.5f),new Vector2(.25f,.25f),0,Vector2.zero);
						foreach(var item in hitCollider){
							print(item.collider.tag);
							if(item.collider.tag.Equals("Object")){
								item.collider.GetComponent<BasicObject>().primaryAction("WaterGun");
								break;
							}
						}
						// One unit is spent per watering, whether or not an object was found.
						currentWaterInGun--;
					}
				}
			}
        }
    }

    public void fillWaterGun(){
        currentWaterInGun = totalWaterInGun;
    }

    public void updateWaterBar(){
        // Casting to float avoids integer division, so 9 of 15 gives a fill of 0.6.
        PlayerInfoUI.intance.waterGunBar.fillAmount = (float)currentWaterInGun/(float)totalWaterInGun;
    }
}
