/*
 * Holds a placed chest's slot contents and handles three interactions: picking the chest back into
 * the bag when it is empty, placing a new chest from the selected stack, and opening it. Opening
 * plays the sprite frames forward and hands the items to the shared chest UI. The UI's callback
 * writes the edited array back and plays the frames in reverse. Saving and loading go through
 * DataChest as JSON, and only the items array is written or read.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;



/// <summary>
/// Serializable save shape; the chest fills only items, so the craft item and ferment data keep
/// their defaults.
/// </summary>
[System.Serializable]
public class DataChest{
		public string[] items;
		public string myCraftItem;
		public DataFermentTime myFermentData;
		public DataChest(){
			

		}


}
/// <summary>
/// Serializable ferment record: flags for started, finished and succeeded, a time given as date,
/// hour, minutes and season, and a day count.
/// </summary>
[System.Serializable]
public class DataFermentTime{
		public bool ferment;
		public bool fermentDone;

	    public bool fermentSuccess;

		public int fermentDate;
		public int fermentHour;
		public int fermentMinutes;
		public int fermentSeason;
		public int fermentDays;


		public DataFermentTime(bool  feremntSet,bool fermentDoneSet,bool fermentSuccessSet,int fermentDateSet,int fermentHourSet,int fermentMinutesSet,int fermentSeasonSet,int fermentDaysSet){
			ferment = feremntSet;
			fermentDone=fermentDoneSet;
			fermentSuccess= fermentSuccessSet;
			fermentDate=fermentDateSet;
			fermentHour=fermentHourSet;
			fermentMinutes=fermentMinutesSet;
			fermentSeason=fermentSeasonSet;
			fermentDays=fermentDaysSet;

		}

}




public class Chest : BasicObject {
    public string[] items;
	public Sprite[] animationSprite;

	public void OnMouseDown(){
	}
	void Start () {
        // In "Framing_Area" the world position moves half a tile right and one up; elsewhere the
        // local position moves half a tile right only.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Framing_Area")) {
			this.GetComponent<Transform>().position += new Vector3 (0.5f,1,0);
		} else {
			this.transform.localPosition += new Vector3 (0.5f,0,0);
		}
    }
    public override string getSaveString()
    {

        // A missing or empty list is replaced with 21 slots, so a new chest is saved with 21
        // slots.
        if (items == null || items.Length <= 0) {
            items = new string[21];
        }
        return JsonUtility.ToJson(new DataChest
        {
            items = items
        }
    );
    }

    /// <summary>
    /// sets the save string.
    /// </summary>
    /// <param name="s">S.</param>
    public override void setSavaString(string s)
    {
        DataChest savedata = JsonUtility.FromJson<DataChest>(s);
        items = savedata.items;
    }

    public override void primaryAction(string actiondetail=""){
        if (actiondetail.Equals("Pickage")) {
            Vector2? pos=Player.intance.getPlayerActionPosition();
            if(pos.HasValue)
            {
                // HasItems returns true when some slot holds an item, so this toast appears
                // while the chest has contents, and pickup happens only when every slot is empty.
                if(HasItems())
                {
                    MessageToast.intance.showToast("Sorry this chest needs to be empty to add to inventory",2f,0.5f,0.25f);
                } 
                else{
                      // The chest goes into the bag as one item of its own type and id. The scene
                      // object is destroyed only when the bag accepts it, so a full bag leaves it
                      // in place.
                      if(HUDBagPack.intance.addItemToHDU(basicType,basicId,1,0)){
                            GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                            Destroy(this.gameObject);
                        }else{
                            MessageToast.intance.showToast("Your First Bag inventory is Full !!",2f,0.5f,0.25f);
                    }
                }
            }
        } else if (actiondetail.Equals(string.Empty)) {
            Vector2? pos=Player.intance.getPlayerActionPosition();
            Debug.Log("pos"+pos);
            if(pos!=null)
            {
                Debug.Log(pos.HasValue);
                Vector2 poss=new Vector2((int)pos.Value.x,(int)pos.Value.y);
                Vector3Int posVec3=new Vector3Int((int)pos.Value.x,(int)pos.Value.y,0);
                // The cast uses the cursor's world point, not the action position, with radius 0.1
                // and zero distance, so it finds what lies under the mouse on the placement
                // layers.
                RaycastHit2D rayH=Physics2D.CircleCast (Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.1f, Vector2.zero, 0f,Player.intance.placeLayerMask);
                BasicObject objHit=null;
                Debug.Log(rayH.collider);
                if(rayH)
                {                        
                      objHit=  rayH.collider.gameObject.GetComponent<BasicObject>();

                }
                bool colliderAvalible=objHit!=null;
                bool tileHit=false;
                if(colliderAvalible)
                {
                    tileHit=objHit!=null&&(objHit.basicType=="Object"&&objHit.basicId=="Pathway");

                }
                // A new chest is placed when nothing is hit, or when the hit carries a BasicObject
                // of type "Object" and id "Pathway". A hit collider with no BasicObject blocks
                // placement.
                if(rayH.collider==null&& !colliderAvalible || (rayH&&colliderAvalible&&tileHit))
                {
                    GameObject newlyPlaced =    GameManager.createObjectOnTileM( poss,basicType,basicId);
                    if(basicType=="Object"&&basicId=="Chest")
                    {
                        newlyPlaced.transform.position=new Vector2 (newlyPlaced.transform.position.x,newlyPlaced.transform.position.y+1f);
                    }
                    // One item from the selected stack is spent per placement.
                    HUDBagPack.intance.currentSelectedHUDItem.NoOfItem--;
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();

                }
            }
    
    
        }
    }
    public override void secondryAction(string actiondetail=""){
        GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
        StartCoroutine(openChest());
    }

    /// <summary>
    /// Implement the openChest animation
    /// </summary>
    /// <returns>The chest.</returns>
    IEnumerator openChest() {

        // Each frame shows for 0.15 seconds, so four frames take 0.6 seconds before the UI opens.
        for(int i=0;i<animationSprite.Length;i++)
        {
            GetComponent<SpriteRenderer>().sprite=animationSprite[i];
            yield return new WaitForSeconds(0.15f);
        }
        // When the UI closes it passes back the array to keep, and closeChest stores it before the
        // closing animation.
        ChestUI.intance.openChest(items,(string[] obj)=>{
                StartCoroutine(closeChest(obj));
            }
        );
    }
    /// <summary>
    /// Implement the closeChest.
    /// </summary>
    /// <returns>The chest.</returns>
    IEnumerator closeChest(string[] obj) {
        items=obj;
        yield return new WaitForSeconds(0.1f);
        // Plays the frames in reverse, ending on the first sprite.
        for(int i=animationSprite.Length-1;i>=0;i--)
        {
            GetComponent<SpriteRenderer>().sprite=animationSprite[i];
            yield return new WaitForSeconds(0.15f);
        }
    }

    public bool HasItems() {
        // True when any slot is not an empty string; a missing list or a null slot holds nothing.
        return items != null && !((Array.Find(items, (string s) => {
            return !string.IsNullOrEmpty(s);
        })==null));
    }

}
