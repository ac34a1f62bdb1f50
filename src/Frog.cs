using UnityEngine;

/// <summary>
/// Placeable smelter that turns mineral ore into bars. ferment is true while it works and
/// fermentDone once the bars are ready; its state is saved as JSON like the other devices.
/// </summary>
public class Frog : BasicObject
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
    public Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
        // Applied once on spawn and not saved, so a reloaded frog is shifted again from its tile.
        transform.position += new Vector3(0.5f, 0.7f, 0f);
    }

    void Update()
    {
        if (anim)
        {
            anim.SetBool("Digesting", ferment);
        }

        // Date, hour and minute are compared as one time, as for the croc and the wine device; a
        // season past the target's (neither its season nor the one before) passes too.
        if (DayCycle.intance
            && (DayCycle.intance.currentDateTime.currentSession == fermentSeason
            && DayCycle.intance.currentDateTime.Date * 1440 + DayCycle.intance.currentDateTime.Hour * 60 + DayCycle.intance.currentDateTime.Minute >= fermentDate * 1440 + fermentHour * 60 + fermentMinutes
            || DayCycle.intance.currentDateTime.currentSession != fermentSeason && (DayCycle.intance.currentDateTime.currentSession + 1) % Season.seasons.Length != fermentSeason)
            && !fermentDone
            && ferment)
        {
            // Stays set until the bars are collected.
            fermentDone = true;
        }

        if (anim)
        {
            anim.SetBool("Finished", fermentDone);
        }
    }

    public override void primaryAction(string actiondetail = "")
    {
        // "Pickage" picks the frog up into the bag; the bag's own call (no detail) places a copy
        // from the selected HUD item.
        if (actiondetail.Equals("Pickage"))
        {
            Vector2? frogpos = Player.intance.getPlayerActionPosition();
            if (frogpos != null)
            {
                // A working frog cannot be picked up, so the ore inside is never lost.
                if (!ferment)
                {
                    if (HUDBagPack.intance.addItemToHDU(basicType, basicId, 1, 0))
                    {
                        GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        MessageToast.intance.showToast("Your First Bag inventory is Full !!", 2f, 0.5f, 0.25f);
                    }
                }
                else
                {
                    MessageToast.intance.showToast("Can't pickup Frog when it's working!", 2f, 0.5f, 0.25f);
                }
            }
        }
        else if (actiondetail.Equals(string.Empty))
        {
            if (FarmingGrid.instance == null)
            {
                return;
            }
            Vector2? frogpos = Player.intance.getPlayerActionPosition();
            if (frogpos != null)
            {
                Vector2 frogposwithoffset = new Vector2((int)frogpos.Value.x, (int)frogpos.Value.y);

                // Checks what already sits under the mouse on the placement layer.
                RaycastHit2D hit = Physics2D.CircleCast(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.1f, Vector2.zero,
                        0, Player.intance.placeLayerMask);
                BasicObject go = null;
                if (hit)
                {
                    go = hit.collider.gameObject.GetComponent<BasicObject>();
                }
                bool isObjectExist = go != null;
                bool isPathway = isObjectExist && go.basicType == "Object" && go.basicId == "Pathway";

                // Placement is allowed only on an empty spot or on top of a Pathway object.
                if ((hit.collider == null && !isObjectExist) || (isObjectExist && isPathway))
                {
                    GameManager.createObjectOnTileM(frogposwithoffset, basicType, basicId);
                    HUDItem ho = HUDBagPack.intance.currentSelectedHUDItem;
                    ho.NoOfItem--;
                    GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Idle opens the craft menu for this frog, working shows a toast, and finished hands out the
    /// bars.
    /// </summary>
    public override void secondryAction(string actiondetail = "")
    {
        GameObject frogUI = GameObject.Find("FrogUINew");
        if (!fermentDone && !ferment)
        {
            GameObject.Find("ClickSound").GetComponent<ClickSound>().Open();
            if (FrogUI.intance)
            {
                FrogUI.intance.frogInstance = this;
            }
            // "FrogUINew" must be active in the scene, or Find returns null and this throws.
            frogUI.GetComponent<CraftingUI>().frogInstance = this;
            frogUI.transform.GetChild(0).gameObject.SetActive(true);
            frogUI.GetComponent<TweenColor>().Toggle();
            frogUI.GetComponent<CraftingUI>().toogleCraftMenu();
        }
        else if (!fermentDone && ferment)
        {
            MessageToast.intance.showToast("Frog is busy smelting !!", 2f, 0.5f, 0.25f);
        }
        else if (fermentDone && ferment)
        {
            collectCraftItem();
        }
    }

    public override string getSaveString()
    {
        // DataChest is the save container, with the craft item kept as its own JSON string.
        DataChest frogData = new DataChest()
        {
            myCraftItem = itemString,
            myFermentData = new DataFermentTime(ferment, fermentDone, fermentSuccess, fermentDate, fermentHour, fermentMinutes, fermentSeason, fermentDays),
        };
        return JsonUtility.ToJson(frogData);
    }

    /// <summary>
    /// Reverse of getSaveString, so a frog saved mid-work resumes its countdown.
    /// </summary>
    public override void setSavaString(string s)
    {
        DataChest frogData = JsonUtility.FromJson<DataChest>(s);
        itemString = frogData.myCraftItem;
        ferment = frogData.myFermentData.ferment;
        fermentDone = frogData.myFermentData.fermentDone;
        fermentSuccess = frogData.myFermentData.fermentSuccess;
        fermentDate = frogData.myFermentData.fermentDate;
        fermentHour = frogData.myFermentData.fermentHour;
        fermentMinutes = frogData.myFermentData.fermentMinutes;
        fermentSeason = frogData.myFermentData.fermentSeason;
        fermentDays = frogData.myFermentData.fermentDays;
    }

    public void collectCraftItem()
    {
        GameObject.Find("PlacementAudio").GetComponent<AudioSource>().Play();
        // The frog is reset only when the bag took the bars; a full bag keeps them for another try.
        CraftItemData frogCraftItemData = JsonUtility.FromJson<CraftItemData>(itemString);
        if (HUDBagPack.intance.addItemToHDU(frogCraftItemData.Type, frogCraftItemData.Id, 1, 100))
        {
            itemString = string.Empty;
            fermentDone = false;
            ferment = false;
        }
        else
        {
            MessageToast.intance.showToast("Your Second Bag inventory is Full !!", 2f, 0.5f, 0.25f);
        }
    }
}
