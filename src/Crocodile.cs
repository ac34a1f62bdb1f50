/*
 * A placeable crocodile object that blinks at random intervals, shows its state through Animator
 * booleans and runs a timed crafting job against the day cycle. The secondary action opens the
 * crafting UI when idle, warns while busy and hands out the item once the timer has finished.
 * Update compares the current game date, hour, minute and season with the stored target and sets
 * fermentDone, and collectCraftItem clears the job again. The primary action either picks the
 * crocodile up into the bag or places one on a tile, and the job state is saved and restored as
 * JSON.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Crocodile : BasicObject
{
    public string itemString;
    public bool ferment;
    public bool fermentDone;
    public bool fermentSuccess;
    public int fermentDate;
    public int fermentHour;
    public int fermentMinutes;
    public int fermentSeason;
    public int fermentDays;
    public Animator myAnim;
   
    public float minBlinkTime;
    public float maxBlinkTime;
    

    void Start()
    {
        // Start runs once per instance, so this offset of (0.2, 0.7) is applied once, when the
        // object spawns.
        GetComponent<Transform>().position += new Vector3(0.2f,0.7f,0);
        // Without an Animator on this object, myAnim keeps whatever was assigned in the Inspector.
        if (GetComponent<Animator>())
        {
            myAnim = GetComponent<Animator>();
        }       
    }

    void Update()
    {
        // IsInvoking keeps a single pending blink. Once startBlink runs, it is no longer pending,
        // so a new one is scheduled. With min 2 and max 5 the crocodile blinks every 2 to 5
        // seconds, and each blink lasts 0.1 s.
        if (!IsInvoking("startBlink"))
        {
            
            float waitTime = UnityEngine.Random.Range(minBlinkTime, maxBlinkTime);
            Invoke("startBlink", waitTime);
            
        }

        if (ferment)
        {
            myAnim.SetBool("Digesting", true);
        }
        else
        {
            myAnim.SetBool("Digesting", false);
        }
        
        // Date, hour and minute are compared as one time. With a target of day 3 at 10:30, day 4 at
        // 09:45 passes. A season past the target's (neither its season nor the one before) passes
        // too.
        if((DayCycle.intance.currentDateTime.currentSession == fermentSeason && 
            DayCycle.intance.currentDateTime.Date * 1440 + DayCycle.intance.currentDateTime.Hour * 60 + DayCycle.intance.currentDateTime.Minute >= fermentDate * 1440 + fermentHour * 60 + fermentMinutes ||
            DayCycle.intance.currentDateTime.currentSession != fermentSeason && (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != fermentSeason) && 
            fermentDone == false && ferment == true)
        {
            // This is the only place the flag turns true, and only while a job is running;
            // collectCraftItem turns it back off.
            fermentDone = true;
        }

        myAnim.SetBool("Finished", fermentDone);
    }

    private void OnMouseOver()
    {
        myAnim.SetBool("Open", true);
    }

    private void OnMouseExit()
    {
        myAnim.SetBool("Open", false);
    }

    

    public override void primaryAction(string actiondetail = "")
    {
        // "Pickage" picks the crocodile up, and an empty detail places one; any other detail does
        // nothing.
        if (actiondetail.Equals("Pickage"))
        {
            if (Player.intance.getPlayerActionPosition() != null)
            {
                if (ferment == false)
                {
                    // A false result is treated as a full bag, and the crocodile stays in the
                    // world.
                    if (HUDBagPack.intance.addItemToHDU(basicType, basicId, 1))
                    {

                        GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();

                        Destroy(this.gameObject);
                        Vector3Int tilePosition = new Vector3Int((int)transform.position.x, (int)transform.position.y, 0);

                    }
                    else
                       MessageToast.intance.showToast("Your First Bag inventory is Full !!", 2.0f, 0.5f, 0.25f);
                }
                else{
                    MessageToast.intance.showToast("Can't pickup Croc when it's working!", 2.0f, 0.5f, 0.25f);
                }
            }
        }
        else if (actiondetail.Equals(string.Empty))
        {
            // Placement needs a farming grid, so in scenes without one the empty action returns
            // early.
            if (FarmingGrid.instance == null)
            {
                return;
            }

            Vector2? pos = Player.intance.getPlayerActionPosition();
            Debug.Log("pos" + pos);
            if (pos != null)
            {
                Debug.Log((pos != null).ToString());
                Vector2 tileIndex = new Vector2((int)pos.Value.x, (int)pos.Value.y);
                Vector3Int tilePosition = new Vector3Int((int)pos.Value.x, (int)pos.Value.y, 0);
                // A zero direction and zero distance make this cast an overlap test: a 0.1-radius
                // circle at the mouse's world position, limited to placeLayerMask.
                RaycastHit2D hit = Physics2D.CircleCast(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.1f, Vector2.zero, 0, Player.intance.placeLayerMask);

                BasicObject item = null;
                Debug.Log(hit.collider);
                if (hit)
                {
                    item = hit.collider.gameObject.GetComponent<BasicObject>();
                }
                bool hasObject = item != null;
                bool walkable = false;
                if (hasObject)
                {
                    walkable = item != null && item.basicType == "Object" && item.basicId == "Pathway";
                }
                // Placement goes ahead when nothing is under the mouse, or when the object there
                // is a Pathway. Another BasicObject, or a collider without one, blocks it.
                if (hit.collider == null || hasObject && (hit == null || walkable))
                {
                    // The tile index comes from int casts, which truncate toward zero. One item is
                    // then taken from the selected HUD stack.
                    GameObject newItem = GameManager.createObjectOnTileM(tileIndex, basicType, basicId);
                    HUDItem hud = HUDBagPack.intance.currentSelectedHUDItem;
                    hud.NoOfItem = hud.NoOfItem - 1;
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                }
            }
        }
    }
    /// <summary>
    /// There are three states. Idle opens the crafting UI, a running job shows a warning, and a
    /// finished job is collected. fermentDone true with ferment false matches no branch.
    /// </summary>
    public override void secondryAction(string actiondetail = "")
    {
        GameObject CrocUI = GameObject.Find("CrocUINew");
        if (fermentDone == false && ferment == false)
        {
            

            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();

            // CraftingUI is handed this instance before the menu is toggled, so the crafting UI
            // works on the crocodile that was clicked.
            CrocUI.GetComponent<CraftingUI>().crocInstance = this;
            CrocUI.transform.GetChild(0).gameObject.SetActive(true);
            CrocUI.GetComponent<TweenColor>().Toggle();
            CrocUI.GetComponent<CraftingUI>().toogleCraftMenu();
        }
        else if (fermentDone == false && ferment == true)
        {
            MessageToast.intance.showToast("Crocodile is busy working !!", 2.0f, 0.5f, 0.25f);
        }
        else if (fermentDone == true && ferment == true)
        {
            collectCraftItem();
        }  
    }

    public override string getSaveString()
    {
        // The DataFermentTime arguments are positional, so their order must follow its
        // constructor's parameter order.
        DataChest crocData = new DataChest
        {
            myCraftItem = itemString,
            myFermentData = new DataFermentTime(

                ferment,
                fermentDone,
                fermentSuccess,
                fermentDate,
                fermentHour,
                fermentMinutes,
                fermentSeason,
                fermentDays
            )
        };

        return JsonUtility.ToJson(crocData);
    }

    public override void setSavaString(string s)
    {
        // This reverses getSaveString. itemString keeps the crafted item's own JSON, which
        // collectCraftItem parses later.
        DataChest crocData = JsonUtility.FromJson<DataChest>(s);
        itemString = crocData.myCraftItem;
        ferment = crocData.myFermentData.ferment;

        fermentSuccess = crocData.myFermentData.fermentSuccess;
        fermentDone = crocData.myFermentData.fermentDone;

        fermentDate = crocData.myFermentData.fermentDate;
        fermentHour = crocData.myFermentData.fermentHour;
        fermentMinutes = crocData.myFermentData.fermentMinutes;
        fermentSeason = crocData.myFermentData.fermentSeason;
        fermentDays = crocData.myFermentData.fermentDays;
    }

    public void stopBlink()
    {
        myAnim.SetBool("Blink", false);
    }

    public void startBlink()
    {
        myAnim.SetBool("Blink", true);
        Invoke("stopBlink", 0.1f);
    }

    public void collectCraftItem()
    {
        GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
        // itemString holds a serialized CraftItemData whose Type and Id go to the bag.
        CraftItemData cData = JsonUtility.FromJson<CraftItemData>(itemString);
        if (HUDBagPack.intance.addItemToHDU(cData.Type, cData.Id, 1, 100))
        {
            // Clearing all three fields only after a successful add returns the crocodile to idle.
            // If the bag is full, the item is kept for a later try, though the sound has already
            // played.
            itemString = string.Empty;
            fermentDone = false;
            ferment = false;
        }
        else
            MessageToast.intance.showToast("Your Second Bag inventory is Full !!", 2.0f, 0.5f, 0.25f);
    }
} 
