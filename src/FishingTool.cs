/*
 * Runs fishing for the selected fishing item. It previews the cast range, places a bobber on a
 * water tile and runs a timed bite bar. It then rolls what was hooked and runs a timing game with
 * a sliding dot before the catch goes to the bag or the ground. Update drives the flow each frame,
 * branching on whether a bobber exists and which panel is active. BobberDistance, set by the throw
 * preview, picks the loot odds, the fish table and the energy cost; PredictedFish and
 * RequiredCatchHit, set during the roll, are read by the timing game, CatchFish and
 * EnabledFishInfo. PullOutBobber is the shared exit, and it starts a one-second cooldown that
 * AddBobberToWater checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using TMPro;
/// <summary>
/// A scene singleton that GameManager reaches through its fishingTool field; the primaryAction
/// override starts a cast, and the remaining steps run from Update and coroutines started here.
/// </summary>
public class FishingTool : BasicObject
{
    public GameObject ActiveBobber;
    public GameObject fishingControl;
    public GameObject slidingDot;
    public float SlideDotDefaultSpeed = 1f;
    /// <summary>
    /// Attempts left in the timing game; each click or Space press spends one, hit or miss.
    /// EnablePredictionControl sets it per cast and HitCountText shows it.
    /// </summary>
    int ClickCatchAllowed = 4;
    /// <summary>
    /// Successful hits in the current timing game; the catch happens when it equals
    /// RequiredCatchHit.
    /// </summary>
    int ClickCatchCount;
    int DefaultCatchAllowed = 4;
    /// <summary>
    /// Hits needed for the current catch, overwritten at each roll: taken from the fish prefab, or
    /// 2 for other items and treasure. A NOTHING roll leaves the previous value in place.
    /// </summary>
    int RequiredCatchHit = 3;
    /// <summary>
    /// Multiplied with SlideDotDefaultSpeed to give the sliding dot's LeanTween duration, so a
    /// smaller value makes a faster sweep; only PredictFish changes it.
    /// </summary>
    float DotSpeedMultiple = 1f;
    /// <summary>
    /// X scale of the hit region; only PredictFish changes it, so a treasure roll keeps the value
    /// left by the last fish.
    /// </summary>
    float HitReginSize = 1f;
    /// <summary>
    /// Cast range chosen by the throw preview: 0 (no valid cast), 2, 4 or 6. It sets the energy
    /// cost and the odds used by PredictFishType and PredictFish.
    /// </summary>
    public static int BobberDistance;
    float elapsedTime;

    [Header("Fishing Control Canvas")]
    public Canvas FishingControlCanvas;
    public Image PredictionBarFill;
    public GameObject PredictBar;
    public GameObject PredictBarBg;
    public GameObject PredictionIconBG;
    public SpriteRenderer PredictionIcon;
    public GameObject HitArea;
    public GameObject HitRegion;
    public GameObject HitIndicator;
    public TMP_Text HitCountText;

    [Header("Fishing Bobber throw control")]
    public GameObject ThrowDotsContainer;

    [Header("Fish Info Canvas")]
    public GameObject FishInfoCanvas;
    public Image FishImg;
    public TextMeshProUGUI FishLengthText;
    public TextMeshProUGUI FishNameText;

    [Header("Icons")]
    public Sprite FishIcon;
    public Sprite TreasureIcon;
    public Sprite OtherIcon;
    public Sprite NothingIcon;

    [Header("Fish Prefebs")]
    public List<GameObject> Fishes;

    [Header("Fishes")]
    public List<GameObject> AngleFishes;
    public List<GameObject> BaitFishes; 
    public List<GameObject> PresatoryFishes;

    [Header("Other Items Prefebs")]
    public List<GameObject> OtherItems;

    [Header("Treasure Prefebs")]
    public List<GameObject> Treasure;

    /// <summary>
    /// The hooked object, instantiated when the bite is rolled and destroyed by the next roll or by
    /// DisableFishInfo; fish, other items and treasure all go through this one field.
    /// </summary>
    BasicObject PredictedFish;
    /// <summary>
    /// One of OTHER, TREASURE, FISH or NOTHING; Update reads it when the player strikes.
    /// </summary>
    string PredictedItemType = string.Empty;
    /// <summary>
    /// Makes PredictFishType run once per cast even though Update reaches that call every frame
    /// after the bite; PullOutBobber clears it.
    /// </summary>
    bool FishPredictionDone;
    public static FishingTool instance;
    public static FishingTool intance = null;

    /// <summary>
    /// Keeps the first instance and destroys the GameObject of any later copy; either way
    /// GameManager is pointed at the surviving instance.
    /// </summary>
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        GameManager.intance.fishingTool = instance;
    }
    void Update()
    {
        // Range in tiles from the raycast hit to the selected tile, recomputed every frame and
        // printed when the player strikes.
        int bobberDistanceTry = 0;
        bobberDistanceTry = fishingRaycast();
     
        #region Bobber Throw control
        // Throw preview, run only while no bobber is out and the selected HUD item is named
        // Fishing. A range of 1, 2 or 3 lights that many dots and sets BobberDistance to twice the
        // range, provided the selection marker is not red and the player owns at least that many
        // bobbers (exactly 3 for the longest cast).
        if (ActiveBobber == null && HUDBagPack.intance && HUDBagPack.intance.currentSelectedHUDItem && HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
        {
            bobberDistanceTry = fishingRaycast();
            ThrowDotsContainer.SetActive(true);

            if (bobberDistanceTry == 1 && Player.intance.selectionImage.color != Color.red && PlayerDataManager.intance.playerData.playerBobbers >= 1)
            {
                ThrowDotsContainer.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                ThrowDotsContainer.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                ThrowDotsContainer.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                BobberDistance = 2;
            }
            else if (bobberDistanceTry == 2 && Player.intance.selectionImage.color != Color.red && PlayerDataManager.intance.playerData.playerBobbers >= 2)
            {
                ThrowDotsContainer.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                ThrowDotsContainer.gameObject.transform.GetChild(1).gameObject.SetActive(true);
                ThrowDotsContainer.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                BobberDistance = 4;
            }
            else if (bobberDistanceTry == 3 && Player.intance.selectionImage.color != Color.red && PlayerDataManager.intance.playerData.playerBobbers == 3)
            {
                ThrowDotsContainer.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                ThrowDotsContainer.gameObject.transform.GetChild(1).gameObject.SetActive(true);
                ThrowDotsContainer.gameObject.transform.GetChild(2).gameObject.SetActive(true);
                BobberDistance = 6;
            }
            else if (PlayerDataManager.intance.playerData.playerBobbers == 0 || bobberDistanceTry < 1 || Player.intance.selectionImage.color == Color.red)
            {
                BobberDistance = 0;
                ThrowDotsContainer.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                ThrowDotsContainer.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                ThrowDotsContainer.gameObject.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        #endregion
        else
        {
            // Reached here only when fishing is not selected. Each frame it resets the preview and
            // both panels; DisableFishingControl also calls EnabledFishInfo, which shows nothing
            // unless a catch has just been completed.
            if (ActiveBobber == null)
            {
                ThrowDotsContainer.SetActive(false);
                elapsedTime = 0;
                ThrowDotsContainer.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                ThrowDotsContainer.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                ThrowDotsContainer.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                DisablePredictionControl(true);
                DisableFishingControl();
            } 
            // Timing game: the win check runs before the loss check. With RequiredCatchHit 3 and 4
            // attempts, one miss leaves 3 attempts for 3 hits and play goes on; a second miss
            // leaves 2 < 3, so the bobber is pulled.
            if (fishingControl.activeSelf)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
                {
                    ClickCatchAllowed -= 1;
                    CheckProperHit();
                }
                if (ClickCatchCount == RequiredCatchHit)
                {
                    print("Catch fish" + ClickCatchCount);
                    CatchFish();
                }
                if (ClickCatchAllowed < RequiredCatchHit - ClickCatchCount)
                {
                    print("ClickCatchCount Pull =>" + ClickCatchCount);
                    PullOutBobber();
                }
            }
            #region Wiggle and predict fish
            // Bite bar: the fill rises by 1 per second and Image.fillAmount is clamped at 1, so
            // the bar lasts about a second. Before the fill passes wiggelTime (0.1 to 0.5) a press
            // is too early and reels in empty; after it, the roll happens once and a press
            // strikes.
            if (PredictionBarFill.isActiveAndEnabled)
            {
                PredictionBarFill.fillAmount += 1.0f * Time.deltaTime;
                if (PredictionBarFill.fillAmount > wiggelTime)
                {
                    // Called every frame once the fill is past wiggelTime, so the shake tweens
                    // keep stacking until PullOutBobber cancels all tweens.
                    ToogleShakePredictionBar();
                    if (!FishPredictionDone)
                        PredictFishType();

                    #region Click control of BAR while in Bar
                    // A strike needs at least one bobber owned. NOTHING reels in and frees the
                    // player; OTHER is caught at once with no timing game; FISH and TREASURE open
                    // the timing game and keep the player locked.
                    if ((Input.GetMouseButtonDown(0) && PlayerDataManager.intance.playerData.playerBobbers > 0) || (Input.GetKeyUp(KeyCode.Space) && PlayerDataManager.intance.playerData.playerBobbers > 0))
                    {
                        print(bobberDistanceTry);
                        print("PredictedItemType" + PredictedItemType);
                        if (PredictedItemType.Equals("NOTHING"))
                        {
                            PullOutBobber();
                            DisablePredictionControl(true);
                            MessageToast.intance.showToast("It's useless garbage, no need to take that!",2f,0.5f,0.25f);
                        }
                        else if (PredictedItemType.Equals("OTHER"))
                        {
                            CatchFish();
                            DisablePredictionControl(true);
                            // CatchFish has just reset ClickCatchCount to 0 through PullOutBobber.
                            // Setting it to 2 here matches the RequiredCatchHit of 2 set for other
                            // items, so EnabledFishInfo shows the item; the next cast starts at 0.
                            ClickCatchCount = 2;
                            EnabledFishInfo();
                            ClickCatchCount = 0;
                        }
                        else
                        {
                            EnableFishingControl();
                            DisablePredictionControl(false);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region Click control of BAR while outside of Bar
                    // A press before the bite loses the cast.
                    if (Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space))
                    {
                        DisablePredictionControl(false);
                        print("============>BEFORE WIGGLE");
                        PullOutBobber();
                    }
                    #endregion
                }
                // Because fillAmount is clamped, this equality is reached when the bar has run for
                // about a second; letting it fill without a strike loses the bite.
                if (PredictionBarFill.fillAmount == 1)
                {
                    DisablePredictionControl(false);
                    PullOutBobber();
                }
            }
            #endregion

            // Shows attempts remaining, not hits made.
            HitCountText.text = string.Empty + ClickCatchAllowed;


            // A right-button release reels in during the bite phase but has no effect while the
            // timing game is running.
            if (Input.GetMouseButtonUp(1) && !fishingControl.activeSelf)
            {
                PullOutBobber();
            }
        }
    }
    #region HIT CHECK
    /// <summary>
    /// Compares the sliding dot's world x with the x of HitRegion's first two children, which mark
    /// its left and right edges; both edges count as hits. A hit adds to ClickCatchCount, moves the
    /// region and flashes green; a miss only flashes red. The first ClickCatchCount dots under
    /// HitArea are then hidden, so the visible dots are the hits still needed.
    /// </summary>
    public void CheckProperHit()
    {
        Vector2 ballPos = slidingDot.transform.position;
        // GetComponentInChildren<Transform> returns the child's own Transform, because Unity
        // checks the object itself before its children.
        Vector2 leftRegionPos = HitRegion.transform.GetChild(0).GetComponentInChildren<Transform>().position;
        Vector2 rightRegionPos = HitRegion.transform.GetChild(1).GetComponentInChildren<Transform>().position;

        print("HIT ==>  " +
            HitRegion.transform.GetChild(0).name + " ==> "
            + HitRegion.transform.GetChild(1));
        print("ballPos ==> " + ballPos.x);
        print("leftRegionPos ==> " + leftRegionPos.x);
        print("rightRegionPos ==> " + rightRegionPos.x);

        if (ballPos.x >= leftRegionPos.x && ballPos.x <= rightRegionPos.x)
        {
            ClickCatchCount++;
            ShuffleHitRegionPosition();
            StartCoroutine(ChangeColorOnHit(true));
        }
        else
        {
            StartCoroutine(ChangeColorOnHit(false));
        }

        Transform[] hitAreaTransform = HitArea.gameObject.GetComponentsInChildren<Transform>();
        int i = 0;
        foreach (Transform child in HitArea.transform)
        {
            if (i < ClickCatchCount)
                child.gameObject.SetActive(false);
            i++;
        }
    }
    /// <summary>
    /// Colours the indicator for one second, playing the hit sound from HitRegion or the miss sound
    /// from HitRegion's parent, then clears the colour.
    /// </summary>
    public IEnumerator ChangeColorOnHit(bool hit)
    {
        if (hit)
        {
            HitIndicator.GetComponent<Image>().color = Color.green;
            HitRegion.GetComponent<AudioSource>().Play();
        }
        else
        {
            HitIndicator.GetComponent<Image>().color = Color.red;
            HitRegion.transform.parent.GetComponent<AudioSource>().Play();
        }
        yield return new WaitForSeconds(1);
        HitIndicator.GetComponent<Image>().color = Color.clear;
    }
    /// <summary>
    /// Shows the first RequiredCatchHit children of HitArea in white and hides the rest.
    /// PredictFishType calls it after RequiredCatchHit is set, so the dot count matches the new
    /// catch; PullOutBobber calls it to restore dots hidden by hits.
    /// </summary>
    public void ResetHitDots()
    {
        Transform[] hitAreaTransform = HitArea.gameObject.GetComponentsInChildren<Transform>();
        int i = 0;
        foreach (Transform child in HitArea.transform)
        {
            if (i < RequiredCatchHit)
            {
                child.gameObject.SetActive(true);
                child.GetComponent<Image>().color = Color.white;
            }
            else
                child.gameObject.SetActive(false);
            i++;
        }
    }
    #endregion

    /// <summary>
    /// Starts a cast only when the action tile holds water, no dialogue is open, no bobber is out
    /// and no active object named CanvasFishInfo exists (GameObject.Find skips inactive objects).
    /// The raycast result here is only logged; the cast range comes from BobberDistance, which
    /// Update sets.
    /// </summary>
    public override void primaryAction(string action)
    {

        Vector2? playerActionPos = Player.intance.getPlayerActionPosition();
        Debug.Log(playerActionPos != null && CheckWaterArea(playerActionPos.Value));
        int bobberDistance = fishingRaycast();

        Debug.Log(bobberDistance);


        if (playerActionPos != null && CheckWaterArea(playerActionPos.Value) && !Player.intance.checkForDiagloue() && !ActiveBobber && !GameObject.Find("CanvasFishInfo"))
        {
            if (ActiveBobber == null)
            {
                StartCoroutine(AddBobberToWater(playerActionPos.Value));
            }
            else if (CheckWaterArea(playerActionPos.Value) == false)
            {
                MessageToast.intance.showToast("Must be near water to fish", 2f, 0.5f, 0.25f);
            }
        }

    }

    #region raycast for multibobber
    public LayerMask myMask;
    /// <summary>
    /// Measures in whole tiles how far the selected tile lies past the first myMask collider on the
    /// line from the player to it, and returns the larger of the x and y gaps. If the hit is left
    /// of or level with the target in x, or below it in y, 1 is first added to that target
    /// coordinate. Example: target (5, 3), hit (3, 3.2): x gap |3 − 6| = 3, y gap 0.2 rounds to 0,
    /// so the result is 3.
    /// </summary>
    public int fishingRaycast()
    {

        Vector2 targetSelectionPosition = (Player.intance) ? Player.intance.selectionImage.transform.position : Vector3.zero;
        Vector2 playerPos = (Player.intance) ? Player.intance.transform.position : Vector3.zero;

        RaycastHit2D hit = Physics2D.Linecast(playerPos, new Vector2(targetSelectionPosition.x, targetSelectionPosition.y), myMask);
        Debug.DrawLine(hit.point, new Vector2(targetSelectionPosition.x, targetSelectionPosition.y), Color.red);

        float x = (hit.point.x - targetSelectionPosition.x <= 0) ? Mathf.Round(Mathf.Abs(hit.point.x - (targetSelectionPosition.x + 1))) : Mathf.Round(Mathf.Abs(hit.point.x - (targetSelectionPosition.x)));
        float y = (hit.point.y - targetSelectionPosition.y < 0) ? Mathf.Round(Mathf.Abs(hit.point.y - (targetSelectionPosition.y + 1))) : Mathf.Round(Mathf.Abs(hit.point.y - (targetSelectionPosition.y)));

        return (int)((x > y) ? x : y);
    }
    #endregion

    #region FISH PREDICTION
    /// <summary>
    /// Rolls 1 to 100 once per cast to choose the kind of catch, then sets the matching icon, sound
    /// and PredictedItemType. The chosen Predict method instantiates the object and sets
    /// RequiredCatchHit before ResetHitDots redraws the dots.
    /// </summary>
    void PredictFishType()
    {
        float randomTest = UnityEngine.Random.Range(1f, 100f);
        print("Fish Predction ==>" + randomTest);
        // The last cast's catch, if it was let go and not shown, is destroyed before a new roll.
        if (PredictedFish != null) Destroy(PredictedFish.gameObject);
        PredictionIconBG.SetActive(true);

        Debug.Log(BobberDistance);
        // This condition equals BobberDistance < 6. A roll of 10 or less gives OTHER (about 9%),
        // up to 20 TREASURE (10%), up to 75 FISH (about 56%) and the rest NOTHING (about 25%). At
        // range 6 and above the fish window ends at 70, so NOTHING rises to about 30% and plays no
        // sound.
        if (BobberDistance <= 1 || (BobberDistance > 1 && BobberDistance < 6))
        {
            if (randomTest <= 10)
            {
                PredictionIcon.sprite = OtherIcon;
                PredictOtherItems();
                PredictedItemType = "OTHER";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else if (randomTest > 10 && randomTest <= 20)
            {
                PredictionIcon.sprite = TreasureIcon;
                PredictTreasure();
                PredictedItemType = "TREASURE";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else if (randomTest > 20 && randomTest <= 75)
            {
                PredictionIcon.sprite = FishIcon;
                PredictFish();
                PredictedItemType = "FISH";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else
            {
                PredictionIcon.sprite = NothingIcon;
                PredictedItemType = "NOTHING";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            ResetHitDots();
            FishPredictionDone = true;
        }
        else if (BobberDistance >= 6)
        {
            Debug.Log(HUDBagPack.intance.currentHUDItemBagSelected.GetType().Name);

            if (randomTest <= 10)
            {
                PredictionIcon.sprite = OtherIcon;
                PredictOtherItems();
                PredictedItemType = "OTHER";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else if (randomTest > 10 && randomTest <= 20)
            {
                PredictionIcon.sprite = TreasureIcon;
                PredictTreasure();
                PredictedItemType = "TREASURE";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else if (randomTest > 20 && randomTest <= 70)
            {
                PredictionIcon.sprite = FishIcon;
                PredictFish();
                PredictedItemType = "FISH";
                FishingControlCanvas.GetComponent<AudioSource>().Play();
            }
            else
            {
                PredictionIcon.sprite = NothingIcon;
                PredictedItemType = "NOTHING";
            }
            ResetHitDots();
            FishPredictionDone = true;
        }
    }
    #endregion

    #region Bobber and Wiggle
    float wiggelTime;
    /// <summary>
    /// Casts a bobber, but does nothing while a bobber is out, while gameOver is false or when the
    /// player owns no bobbers. Otherwise it snaps the bobber to the tile centre and charges
    /// BobberDistance / 2 energy with integer division (2, 4, 6 cost 1, 2, 3). One second later it
    /// either destroys the bobber when it is off water or starts the bite bar and the wiggle.
    /// </summary>
    public IEnumerator AddBobberToWater(Vector2 pos)
    {
        print("Bobber ADD ==========>" + gameOver);
        // Random bite delay, compared in Update against the bite bar's fill, which rises by 1 per
        // second.
        wiggelTime = UnityEngine.Random.Range(0.1f, 0.5f);

        bool water = CheckWaterArea(pos);


        if (PlayerDataManager.intance.playerData.playerBobbers > 0)
        {

            if (ActiveBobber != null || gameOver == false)
                yield return null;
            else
            {
                // Cleared here and set again by GameOver one second after PullOutBobber, which
                // blocks a recast in between.
                gameOver = false;
                Vector2 PlayerPos = Player.intance.transform.position;
                bool isLeft = PlayerPos.x < pos.x;
                float x = pos.x;
                // The int cast truncates toward zero, so x 3.7 becomes 3.5 and x −2.3 becomes
                // −1.5.
                Vector2 positon = new Vector2(((int)x) + .5f, ((int)pos.y) + .5f);

                Debug.Log(BobberDistance);
                Player.intance.DecreseEnergy(BobberDistance / 2);

                GameObject bobber = Instantiate(Resources.Load<GameObject>("Fishing/Bobber"), positon, Quaternion.identity);
                bobber.transform.localScale = new Vector2(1, 1);
                ActiveBobber = bobber;

                yield return new WaitForSeconds(1);

                if (!water)
                {
                    Destroy(bobber);
                }
                else
                {
                    EnablePredictionControl();
                    WiggleBobber();
                }
            }
        }
    }
    #endregion
    #region CheckWaterArea
    /// <summary>
    /// Tests a 0.25-unit box centred at pos + (0.5, 0.5); with a zero direction, BoxCastAll acts as
    /// an overlap test. Returns true if any collider there is tagged Water.
    /// </summary>
    public bool CheckWaterArea(Vector2 pos)
    {
        RaycastHit2D[] hits = Physics2D.BoxCastAll(pos + new Vector2(.5f, .5f), new Vector2(.25f, .25f), 0f, Vector2.zero);
        bool water = false;

        Debug.Log(hits.Length);
        foreach (RaycastHit2D hit in hits)
        {
            print("Water TAG ==> " + hit.collider.tag);

            if (hit.collider.tag.Equals("Water"))
            {
                water = true;
            }
        }

        return water;
    }
    #endregion

    #region Prediction Bar
    /// <summary>
    /// Opens the bite bar: grants one extra attempt while DayCycle.RainTime is true, resets the
    /// bar's scale left by earlier shake tweens, locks player movement and empties the fill.
    /// </summary>
    public void EnablePredictionControl()
    {
        ClickCatchAllowed = DayCycle.RainTime ? DefaultCatchAllowed + 1 : DefaultCatchAllowed;
        PredictBar.transform.localScale = Vector3.one;
        PredictBar.SetActive(true);

        PredictBarBg.SetActive(true);

        Player.intance.TooglePlayerMovement(false);
        PredictionBarFill.fillAmount = 0;
    }
    /// <summary>
    /// Hides the bite bar; setting goes straight to the player's movement toggle, so passing false
    /// keeps the player locked for the timing game.
    /// </summary>
    public void DisablePredictionControl(bool setting)
    {
        PredictBar.SetActive(false);
        PredictBarBg.SetActive(false);

        if (Player.intance)
        {
            Player.intance.TooglePlayerMovement(setting);
        }
    }
    #endregion

    #region Clear Bobber Interface
    /// <summary>
    /// Shared exit for catches, losses and early or late strikes. DisableFishingControl must run
    /// before ClickCatchCount is zeroed, so that its EnabledFishInfo call still sees a finished
    /// catch and shows the panel. LeanTween.cancelAll stops the dot sweep, the bobber wiggle and
    /// the bar shakes, along with every other LeanTween tween in the scene.
    /// </summary>
    public void PullOutBobber()
    {
        if (ActiveBobber != null)
        {
            Destroy(ActiveBobber);
            DisableFishingControl();
            PredictionIconBG.SetActive(false);
        }
        // This resets the attempts to DefaultCatchAllowed, not the rain-adjusted value.
        // EnablePredictionControl sets it again on the next cast.
        ClickCatchAllowed = DefaultCatchAllowed;
        ClickCatchCount = 0;
        FishPredictionDone = false;
        ResetHitDots();
        Player.intance.TooglePlayerMovement(true);
        LeanTween.cancelAll();
        StartCoroutine("GameOver");
    }
    /// <summary>
    /// True when a new bobber may be cast. It starts true, AddBobberToWater clears it, and GameOver
    /// sets it again one second after a pull-out.
    /// </summary>
    bool gameOver = true;
    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1);
        print("====>GAME OVER DONE");
        gameOver = true;
    }
    #endregion

    #region Fiahing Control
    /// <summary>
    /// Starts the timing game: the dot ping-pongs between local x −8 and 8, each leg taking
    /// DotSpeedMultiple × SlideDotDefaultSpeed seconds, so a multiplier of 0.5 with the default
    /// speed of 1 gives a half-second leg. HitReginSize sets the hit region's width.
    /// </summary>
    public void EnableFishingControl()
    {
        fishingControl.SetActive(true);

        float finalSpeed = DotSpeedMultiple * SlideDotDefaultSpeed;
        LeanTween.moveLocalX(slidingDot, 8, finalSpeed).setFrom(-8).setLoopPingPong();

        HitRegion.transform.localScale = new Vector2(HitReginSize, 1);


        Player.intance.TooglePlayerMovement(false);
    }
    /// <summary>
    /// Plays the loss sound only when the timing game is visible, a roll has been made and too few
    /// attempts remain, which is Update's loss condition. On a win the attempts left always cover
    /// the zero hits still needed, so a win stays silent.
    /// </summary>
    public void DisableFishingControl()
    {
        if (fishingControl.activeInHierarchy && FishPredictionDone && ClickCatchAllowed < RequiredCatchHit - ClickCatchCount)
            GetComponent<AudioSource>().Play();
        fishingControl.SetActive(false);
        EnabledFishInfo();
    }
    #endregion

    #region Fish Info
    /// <summary>
    /// Shows the catch panel only when PredictedFish exists and ClickCatchCount equals
    /// RequiredCatchHit; each showing adds one fishing level. A Fish shows its name and length, and
    /// any other BasicObject shows its name only. Substring drops the last 7 characters, the
    /// (Clone) suffix that Unity adds to instantiated names. DisableFishInfo is scheduled for 3
    /// seconds later unless it is already pending.
    /// </summary>
    public void EnabledFishInfo()
    {
        if (PredictedFish != null && PredictedFish.GetComponent<Fish>() != null && ClickCatchCount == RequiredCatchHit)
        {
            Player.intance.fishingLevel += 1;
            FishInfoCanvas.SetActive(true);

            FishNameText.text = PredictedFish.GetComponent<Fish>().name.Substring(0, PredictedFish.GetComponent<Fish>().name.Length - 7);
            FishLengthText.text = PredictedFish.GetComponent<Fish>().FishLength + "cm";
            FishImg.sprite = PredictedFish.GetComponent<Fish>().iconSprite;
        
            if (!IsInvoking("DisableFishInfo"))
                Invoke("DisableFishInfo", 3);
        }
        else if (PredictedFish != null && PredictedFish.GetComponent<BasicObject>() != null && ClickCatchCount == RequiredCatchHit)
        {
            Player.intance.fishingLevel += 1;
            FishInfoCanvas.SetActive(true);

            FishNameText.text = PredictedFish.GetComponent<BasicObject>().name.Substring(0, PredictedFish.GetComponent<BasicObject>().name.Length - 7);
            FishLengthText.text = string.Empty;
            FishImg.sprite = PredictedFish.GetComponent<BasicObject>().iconSprite;

            if (!IsInvoking("DisableFishInfo"))
                Invoke("DisableFishInfo", 3);
        }
    }
    /// <summary>
    /// Destroys the shown catch, clears PredictedFish, hides the panel and lets the player move
    /// again.
    /// </summary>
    public void DisableFishInfo()
    {
        if (PredictedFish != null) Destroy(PredictedFish.gameObject);
        PredictedFish = null;
        FishInfoCanvas.SetActive(false);
        Player.intance.TooglePlayerMovement(true);
    }
    #endregion

    #region Wiggle bobber
    /// <summary>
    /// Rocks the bobber to 2 degrees on z and back in 0.1-second steps after a half-second delay,
    /// until PullOutBobber cancels all tweens.
    /// </summary>
    public void WiggleBobber()
    {
        if (ActiveBobber != null)
        {
            LeanTween.rotateZ(ActiveBobber, 2, 0.1f).setLoopPingPong().setDelay(0.5f);
        }
    }
    #endregion

    #region CatchFish
    /// <summary>
    /// Credits the catch. A fish is recorded in the collection under basicType\basicId and counted.
    /// Quality is the Fish's quality when basicType starts with Fishing, otherwise 0. The item goes
    /// into the bag, or onto the ground when addItemToHDU returns false. ThrowFishOnGround reads
    /// ActiveBobber's position, so it must run before PullOutBobber destroys the bobber.
    /// </summary>
    public void CatchFish()
    {
        if (PredictedFish.GetComponent<Fish>())
        {
            Debug.Log(PredictedFish.GetComponent<Fish>().basicType + "\\" + PredictedFish.GetComponent<Fish>().basicId);
            PlayerDataManager.intance.checkFishCollected(PredictedFish.GetComponent<Fish>().basicType + "\\" + PredictedFish.GetComponent<Fish>().basicId);
            PlayerDataManager.intance.playerData.fishCaught += 1;
        }

        int quality = (PredictedFish.basicType.StartsWith("Fishing")) ? PredictedFish.GetComponent<Fish>().quality : 0;
        var itemAddedToInv = HUDBagPack.intance.addItemToHDU(PredictedFish.basicType, PredictedFish.basicId,1,quality);
        if (!itemAddedToInv)
        {
            ThrowFishOnGround(PredictedFish.basicType, PredictedFish.basicId,1,quality);
        }
        // Index 1 of the reputation array rises by one for each catch of any kind.
        PlayerDataManager.intance.playerData.PlayerReputationRacee[1]++;
        PullOutBobber();
    }

    /// <summary>
    /// Drops the item two units from the player toward the bobber's side and one row below the
    /// truncated player y, then animates it out from the player. Example: player (10, 4.6) with the
    /// bobber at x 7 gives (8, 3) before GameManager.getTileIndexM. The item gets a CollectableItem
    /// and a disabled CircleCollider2D that AllowThrownItemAsCollactable turns on later.
    /// </summary>
    public void ThrowFishOnGround(string type,string id, int noOfItem, int quality)
    {
        GameObject ItemPrefeb;
        Vector2 bobberPos = ActiveBobber.transform.position;
        Vector2 playerPos = Player.intance.transform.position;
        bool isLeft = playerPos.x > bobberPos.x;
        Vector2 target = GameManager.getTileIndexM(new Vector2(playerPos.x + (isLeft? -2 : 2), ((int)playerPos.y  - 1)));
        ItemPrefeb = GameManager.createObjectOnTileM(target, type, id);
        Vector2 finalTargetPos = ItemPrefeb.transform.position;
        ItemPrefeb.transform.position = Player.intance.transform.position;
        ItemPrefeb.transform.localScale = Vector2.zero;
        LeanTween.scale(ItemPrefeb, new Vector3(0.65f, 0.65f, 0.65f), 0.1f);
        LeanTween.move(ItemPrefeb, finalTargetPos, 0.1f);

        #region Make Item Picable
        if (ItemPrefeb.GetComponent<CollectableItem>() == null)
        {
            ItemPrefeb.AddComponent<CollectableItem>();
            ItemPrefeb.GetComponent<CollectableItem>().ItemId = id;
            ItemPrefeb.GetComponent<CollectableItem>().ItemType = type;
            ItemPrefeb.AddComponent<CircleCollider2D>();
        }
        ItemPrefeb.GetComponent<CircleCollider2D>().enabled = false;
        ItemPrefeb.GetComponent<CircleCollider2D>().isTrigger = false;
        ItemPrefeb.GetComponent<CollectableItem>().quantity = noOfItem;
        ItemPrefeb.GetComponent<CollectableItem>().quality = quality;
        ItemPrefeb.GetComponent<CollectableItem>().thrownDate = DayCycle.intance.currentDateTime.Date;

        ItemPrefeb.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        ItemPrefeb.GetComponent<CollectableItem>().playThrowAnim();


        StartCoroutine(AllowThrownItemAsCollactable(ItemPrefeb));

        #endregion
    }
    /// <summary>
    /// Keeps the collider off for 5 seconds, then makes it a radius-2 trigger if the item still
    /// exists.
    /// </summary>
    IEnumerator AllowThrownItemAsCollactable(GameObject g)
    {
        yield return new WaitForSeconds(5);
        if (g)
        {
            g.GetComponent<CircleCollider2D>().enabled = true;
            g.GetComponent<CircleCollider2D>().radius = 2;
            g.GetComponent<CircleCollider2D>().isTrigger = true;
        }
    }
    #endregion

    #region Predict Fish according to probablitiy
    /// <summary>
    /// Chooses a table by BobberDistance: up to 2 is Bait, 3 to 5 is Angle, 6 and above is
    /// Prediatory. Each table sets the dot multiplier and the hit region width, then rolls 1 to 100
    /// for an index and an integer length whose upper bound is exclusive. The length is also copied
    /// into quality, and RequiredCatchHit comes from the fish prefab.
    /// </summary>
    public void PredictFish()
    {
        string rodApplied = string.Empty;
        Debug.Log(BobberDistance);
        if (BobberDistance <= 2)
        {
            rodApplied = "Bait";
        }
        else if (BobberDistance > 2 && BobberDistance < 6)
        {
            rodApplied = "Angle";
        }
        else if (BobberDistance >= 6)
        {
            rodApplied = "Prediatory";
        }
        Debug.Log(rodApplied);

        int fishIndex = 0;
        GameObject tempFish = null;
        int tempFishLength = 0;
        #region Apply fish on rod type
        // Angle odds: index 0 about 24%, indices 1 and 4 about 5% each, indices 2 and 3 about 25%
        // each, index 5 about 15%; AngleFishes needs at least six entries.
        if (rodApplied.Equals("Angle"))
        {
            DotSpeedMultiple = .75f;
            HitReginSize = .45f;
            float test = UnityEngine.Random.Range(1f, 100f);
            if (test < 25f) { fishIndex = 0; tempFishLength = UnityEngine.Random.Range(20, 70); }
            else if (test >= 25f && test < 30f) { fishIndex = 1; tempFishLength = UnityEngine.Random.Range(15, 65); }
            else if (test >= 30f && test < 55f) { fishIndex = 2; tempFishLength = UnityEngine.Random.Range(25, 85); }
            else if (test >= 55f && test < 80f) { fishIndex = 3; tempFishLength = UnityEngine.Random.Range(15, 70); }
            else if (test >= 80f && test < 85f) { fishIndex = 4; tempFishLength = UnityEngine.Random.Range(25, 80); }
            else { fishIndex = 5; tempFishLength = UnityEngine.Random.Range(20, 55); }
            tempFish = Instantiate(AngleFishes[fishIndex]);
        }
        else if (rodApplied.Equals("Bait"))
        {
            DotSpeedMultiple = 1f;
            HitReginSize = .7f;
            float test = UnityEngine.Random.Range(1f, 100f);
            if (test < 5f) { fishIndex = 0; tempFishLength = UnityEngine.Random.Range(5, 30); }
            else if (test >= 5f && test < 45f) { fishIndex = 1; tempFishLength = UnityEngine.Random.Range(5, 25); }
            else if (test >= 45f && test < 50f) { fishIndex = 2; tempFishLength = UnityEngine.Random.Range(15, 50); }
            else if (test >= 50f && test < 60f) { fishIndex = 3; tempFishLength = UnityEngine.Random.Range(5, 25); }
            else if (test >= 60 && test < 75) { fishIndex = 4; tempFishLength = UnityEngine.Random.Range(5, 20); }
            else if (test >= 75 && test < 90) { fishIndex = 5; tempFishLength = UnityEngine.Random.Range(10, 40); }
            else { fishIndex = 6; tempFishLength = UnityEngine.Random.Range(12, 35); }
            tempFish = Instantiate(BaitFishes[fishIndex]);
        }
        else if (rodApplied.Equals("Prediatory"))
        {
            float test = UnityEngine.Random.Range(1f, 100f);
            DotSpeedMultiple = 0.5f;
            HitReginSize = .45f;
            if (test < 25f) { fishIndex = 0; tempFishLength = UnityEngine.Random.Range(35, 160); }
            else if (test >= 25f && test < 55f) { fishIndex = 1; tempFishLength = UnityEngine.Random.Range(25, 105); }
            else if (test >= 55f && test < 85f) { fishIndex = 2; tempFishLength = UnityEngine.Random.Range(20, 120); }
            else if (test >= 85f && test < 95f) { fishIndex = 3; tempFishLength = UnityEngine.Random.Range(45, 185); }
            else { fishIndex = 4; tempFishLength = UnityEngine.Random.Range(35, 145); }
            tempFish = Instantiate(PresatoryFishes[fishIndex]);
        }

        #endregion
        Fish selectedFish = tempFish.GetComponent<Fish>();
        selectedFish.FishLength = tempFishLength;
        // Quality takes the same number as the length, so a 120 cm fish has quality 120.
        selectedFish.quality = tempFishLength;
        PredictedFish = selectedFish;
        Debug.Log(PredictedFish.name);
        print("Fish ====>" + JsonUtility.ToJson(PredictedFish));
        RequiredCatchHit = selectedFish.RequiredCatchHit;
    }
    #endregion
    /// <summary>
    /// Random.Range with ints excludes Count, so any entry of OtherItems can be chosen. The list
    /// must not be empty: Range(0, 0) returns 0 and the index then fails.
    /// </summary>
    public void PredictOtherItems()
    {
        int otherItemIndex = UnityEngine.Random.Range(0, OtherItems.Count);
        GameObject tempOther = Instantiate(OtherItems[otherItemIndex]);
        PredictedFish = tempOther.GetComponent<BasicObject>();
        print("Fish ====>" + JsonUtility.ToJson(PredictedFish));
        RequiredCatchHit = 2;
    }
    /// <summary>
    /// Same selection as PredictOtherItems but from Treasure; two hits are needed and the list must
    /// not be empty.
    /// </summary>
    public void PredictTreasure()
    {
        int treasureIndex = UnityEngine.Random.Range(0, Treasure.Count);
        GameObject tempTreasure = Instantiate(Treasure[treasureIndex]);
        PredictedFish = tempTreasure.GetComponent<BasicObject>();
        print("Fish ====>" + JsonUtility.ToJson(PredictedFish));
        RequiredCatchHit = 2;
    }
    #region RAndomly shuffle target area
    /// <summary>
    /// After each hit, moves the hit region to a random local x between −0.4 and 0.4, keeping its
    /// y.
    /// </summary>
    public void ShuffleHitRegionPosition()
    {
        float x = UnityEngine.Random.Range(-0.4f, 0.4f);
        HitRegion.transform.localPosition = new Vector2(x, HitRegion.transform.localPosition.y);
    }
    #endregion
    #region Shake Wiggle bar while selecting
    /// <summary>
    /// Pops the bar to 1.1 scale and back in 0.1-second steps; EnablePredictionControl resets the
    /// scale for the next cast.
    /// </summary>
    public void ToogleShakePredictionBar()
    {
        LeanTween.scale(PredictBar, new Vector3(1.1f, 1.1f, 1.1f), 0.1f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.scale(PredictBar, new Vector3(1f, 1f, 1f), 0.1f).setDelay(.1f).setEase(LeanTweenType.easeOutBounce).setLoopPingPong(2);
    }
    #endregion
}
