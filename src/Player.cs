/*
 * Drives the single player character each frame. It reads movement and mouse input, moves the
 * Rigidbody2D, switches between SpriteAnim states and the matching layers of the body-part
 * Animators, places the tile highlight, and forwards clicks to the selected HUD item or to objects
 * under the cursor. Health and energy sit behind clamped properties; health reaching zero after
 * load sends the player back to the ship through OnPlayerDie. That path and OnPlayerSleep both end
 * in PlayerAwake, which restores stats fully or by half depending on the hour and scene. Skill
 * levels and amounts are read once from PlayerDataManager and written back every frame, while
 * reputation, cash and teleport unlocks are copied into Dialogue System Lua variables.
 */
using PixelCrushers;
using PixelCrushers.DialogueSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using X_UniTMX;
using Random = UnityEngine.Random;

/// <summary>
/// Reached through Player.intance. Update reads and writes shared singletons such as HUDBagPack,
/// PlayerDataManager, DayCycle, FarmingTool and MessageDialog directly, so those must exist in the
/// scene while the player is loaded and no dialogue is open.
/// </summary>
public class Player : MonoBehaviour {

    /// <summary>
    /// Collecting level, 0 to 8. It raises totalPlayerEnergy by 10 per level (50 + level × 10, so
    /// level 3 gives 80), sets how many CollectSprite icons turn blue, and is copied to and from
    /// playerData.collectLevel in Update.
    /// </summary>
    public int collectMessgae;
    /// <summary>
    /// Farming level, 0 to 8, mirrored to playerData.farmingLevel. Update sets the water gun
    /// capacity from it as 15 + level × 10, so level 2 holds 35 water.
    /// </summary>
    public int FarmMessgae;
    /// <summary>
    /// Fishing level, 0 to 8, mirrored to playerData.fishingLevel and used to fill the
    /// FishingSprite icons. Level 1 comes from owning one bobber; later levels come from the
    /// fishingLevel amount.
    /// </summary>
    public int FishigMessgae;
    public Sprite blackimage, blueimage;
    /// <summary>
    /// Accumulated farming amount, not the level. It is stored as playerData.farmingAmount and
    /// compared with the thresholds in the farm leveling block to raise FarmMessgae.
    /// </summary>
    public int farmingLevel;
    /// <summary>
    /// Accumulated fishing amount, stored as playerData.fishingAmount. The fishing leveling block
    /// compares it with thresholds from 100 up to 250000.
    /// </summary>
    public int fishingLevel;
    public int test;
    /// <summary>
    /// Collecting level icons. Entries 0 up to collectMessgae − 1 get blueimage, so the list needs
    /// eight entries once the level reaches 8. FramingSprite and FishingSprite follow the same rule
    /// for the farming and fishing levels.
    /// </summary>
    public List<UI2DSprite> CollectSprite;
    public List<UI2DSprite> FramingSprite;
    public List<UI2DSprite> FishingSprite;
    /// <summary>
    /// Accumulated collecting amount, stored as playerData.collectAmount. The collecting thresholds
    /// from 1 to 1000000 raise collectMessgae.
    /// </summary>
    public int CollectTreeRock;
    /// <summary>
    /// Reloaded from the PlayerPrefs key minerals every frame, and it selects which mineralsSprite
    /// entry is shown.
    /// </summary>
    public int minerals;
    /// <summary>
    /// Needs five entries. Counts 1 to 4 map to indices 0 to 3, and any count of 5 or more maps to
    /// index 4.
    /// </summary>
    public List<UI2DSprite> mineralsSprite;
    public Animator playeranimator;
    public GameObject summaryDialog;
    /// <summary>
    /// Body-part objects whose SpriteRenderers are tinted red or white together with the root
    /// renderer for the hurt flash. PlayerAwake resets them to white.
    /// </summary>
    public GameObject Hair, Body, Boot, Pant;
    public UIGrid slectedItem;
    /// <summary>
    /// Labels that ChangeHead, ChangeShirt, ChangePant and ChangeBoot grey or whiten to show which
    /// part is picked.
    /// </summary>
    public UILabel Hair_Button, Body_Button, Boot_Button, Pant_Button;
    public float Checked_Value;
    object head;
    /// <summary>
    /// Player Global Instance
    /// </summary>
    public  static Player intance;
    public List<AudioClip> Waterclip;
    /// <summary>
    /// only use to calculate current grid index;
    /// </summary>
    public Vector3 tileFatchingOffset;
    public SpriteRenderer onHeadSprite;
    public string[] spriteSheetNames;
    Vector3Int position;
    /// <summary>
    /// Overwritten in Start with the first Light found on this object or its children.
    /// </summary>
    public Light lights;
    public int value;    
    public int treeChopMod;
    /// <summary>
    /// Facing kept while movement is locked. TooglePlayerMovement(false) sets it to left or right,
    /// and the idle branch of Update applies it instead of facing the cursor.
    /// </summary>
    public Vector2 playerface;    
    /// <summary>
    /// True while movement is locked by TooglePlayerMovement(false). It blocks input reading and
    /// fishing clicks, and it makes the idle branch keep playerface.
    /// </summary>
    public bool playercheck;
    /// <summary>
    /// Action flags that keep one action from starting over another. Each is set when its action
    /// starts and cleared when the matching SpriteAnim reports isEnd; isWalking is also cleared
    /// every frame the walk animation is enabled.
    /// </summary>
    public bool isShooting, isGrabbing, isWalking;
    /// <summary>
    /// Level objects switched on by the level system in Update. The next object becomes active once
    /// the PlayerPrefs key for the previous level, suffixed with the newgame string, holds that
    /// level's name. Nothing in this class switches them off.
    /// </summary>
    public GameObject Level2, Level3, Level4, Level5, Level6,
     Level7, Level8, Level9, Level10;
    /// <summary>
    /// index  0 ->Idel animation
    /// index 1 ->walking animation
    /// index 2,3 Trigger 
    /// </summary>
    public SpriteAnim[] playerAnimation;
    /// <summary>
    /// Index of the SpriteAnim last passed to setCurrentAnimation. The sound block also uses it to
    /// pick the audio clip that belongs to that state.
    /// </summary>
    public int currentAnimState;
    /// <summary>
    /// Tile highlight whose colour doubles as state: alpha 0 means hidden, green means the cursor
    /// cell is a valid target, and red means in reach but not valid. The grab click in Update tests
    /// for green; right clicks and getPlayerActionPosition test for a visible alpha.
    /// </summary>
    public SpriteRenderer selectionImage;
    /// <summary>
    /// Its position plus tileFatchingOffset gives the tile index that UpdateLayer scans around.
    /// </summary>
    public Transform playerEnd;

    /// <summary>
    /// Maximum health. The Player_Health setter clamps to it, and the trigger handlers start the
    /// low-health sound at 3 or less.
    /// </summary>
    public float totalPlayerHealth = 10;
    /// <summary>
    /// Maximum energy. Update and PlayerAwake overwrite it with 50 + collectMessgae × 10, so an
    /// inspector value only holds until the first of those runs.
    /// </summary>
    public float totalPlayerEnergy = 50;
    /// <summary>
    /// Restored to walkSpeed when TooglePlayerMovement(true) unlocks movement.
    /// </summary>
    public float playerDefaultSpeed = 5;
    /// <summary>
    /// Current walking speed, set to 0 while movement is locked. Velocity is movePoint × (walkSpeed
    /// + speedBoost).
    /// </summary>
    public float walkSpeed = 5;

    public SpriteAnim WaterGunTool;
    public SpriteAnim PickageTool;
    public SpriteAnim SawTool;
    public SpriteAnim HoeTool;
    public SpriteAnim PloughTool;
    public SpriteAnim VaccumTool;
    public SpriteAnim FishingTool;

    /// <summary>
    /// Backing fields for the two properties below. Writing them directly skips the clamp, the
    /// faint check and the out-of-energy message.
    /// </summary>
    public float _helth;
    public float _energy;
    /// <summary>
    /// Player current total health
    /// </summary>
    public float Player_Health {
        get { return _helth; }
        // Clamps to 0..totalPlayerHealth before testing, so a hit of 5 on 2 health stores 0.
        // Reaching 0 after the data has loaded plays FaintSound and calls OnPlayerDie. That method
        // calls PlayerAwake, which sets health back above 0 (half or full maximum), so the setter
        // does not fire the faint a second time.
        set { _helth = Mathf.Clamp(value, 0, totalPlayerHealth); if (Player_Health <= 0 && playerLoaded) { GameObject.Find("FaintSound").GetComponent<AudioSource>().Play(); OnPlayerDie(); } }
    }
    public float Player_Energy {
        get { return _energy; }
        // Clamps to 0..totalPlayerEnergy. Every assignment that leaves energy at 0, including a
        // repeated one, opens the out-of-energy message again.
        set { _energy = Mathf.Clamp(value, 0, totalPlayerEnergy); if (Player_Energy == 0) { MessageDialog.intance.show("\nYou are out of Farming Gun energy.\n\n Please rest and your Farming Gun will recharge."); } }
    }
    /// <summary>
    /// Fetched in Start. All movement is done by setting its velocity directly each frame.
    /// </summary>
    public Rigidbody2D rigb;
    private SpriteRenderer sRender;
    private AudioSource aSource;
    /// <summary>
    /// Tiles under the player and under the cursor. They are looked up each frame only in the
    /// Framing_Area scene and set to null elsewhere, which switches difToPerformTile to its
    /// world-position fallback.
    /// </summary>
    private X_UniTMX.Tile playerTile;
    private X_UniTMX.Tile mouseTile;
    /// <summary>
    /// Reused buffer for OverlapCircleNonAlloc in UpdateLayerGrid, so at most ten colliders around
    /// the player are sorted per frame.
    /// </summary>
    private Collider2D[] hitColliders = new Collider2D[10];

    public GameObject[] spriteMasks;

    /// <summary>
    /// Stopped in Start along with the other five faction particle systems. Nothing in this class
    /// starts them again.
    /// </summary>
    public ParticleSystem trader;
    public ParticleSystem smellos;
    public ParticleSystem pirate;
    public ParticleSystem frishies;
    public ParticleSystem weedle;
    public ParticleSystem zores;

    /// <summary>
    /// Checked once in Awake, so a controller connected later is not detected. Both input branches
    /// in Update read the same Horizontal and Vertical axes.
    /// </summary>
    bool ControllerPluggedIn;
    /// <summary>
    /// Its ActiveBobber flag blocks movement input and the tool click sound while a line is out.
    /// </summary>
    public FishingTool fishingTool;
    /// <summary>
    /// isHurt gives one second of immunity after an enemy hit. hurtFlash alternates each frame
    /// while isHurt holds, flickering the sprites red and white.
    /// </summary>
    public bool isHurt, hurtFlash;


    /// <summary>
    /// Cell offset between player and cursor, compared with reach limits by the click and highlight
    /// logic. With both tiles known it is cursor tile minus player tile. Otherwise it is player
    /// cell minus cursor cell from GameManager.getTileIndexM, so outside Framing_Area a positive y
    /// means the cursor cell has a lower y index than the player's.
    /// </summary>
    public Vector2 difToPerformTile {
        get {
            if (mouseTile == null || playerTile == null) {
                Vector2 noramlizedPlayerPos = GameManager.getTileIndexM(transform.position);
                Vector2 normalizedClickPos = GameManager.getTileIndexM(GameManager.mainCameraMousePosition);

                return noramlizedPlayerPos - normalizedClickPos;
            } else {
                return mouseTile.tileLocalPosition - playerTile.tileLocalPosition;
            }
        }
    }

    /// <summary>
    /// Registers the first Player as intance and keeps it if another Player wakes later. It then
    /// lets every child SpriteAnim prepare its sprites before any Update runs.
    /// </summary>
    private void Awake() {
        if (intance == null) {
            intance = this;
        }
        Debug.Log(intance);
        SpriteAnim[] childAnims = GetComponentsInChildren<SpriteAnim>();

        foreach (SpriteAnim anim in childAnims) {
            anim.setupMainSprites();
        }

        // Any entry in the joystick name list counts as a connected controller, whatever its name.
        if (Input.GetJoystickNames().Length > 0) { ControllerPluggedIn = true; }
    }

    public bool craftFree;
    public bool playerLoaded;
    public AudioSource healthBeep;
    /// <summary>
    /// Runs after every Awake, so intance is already set. It silences the six faction particle
    /// systems, caches components, and then runs PlayerAwake for the first daily reset.
    /// </summary>
    private void Start() {
        trader.Stop();
        smellos.Stop();
        pirate.Stop();
        frishies.Stop();
        weedle.Stop();
        zores.Stop();

        playeranimator = GetComponent<Animator>();
        GetComponent<Animator>();

        Checked_Value = Player_Energy;
        currentAnimState = 0;
        rigb = GetComponent<Rigidbody2D>();
        sRender = GetComponentInChildren<SpriteRenderer>();
        // Replaces any inspector value of lights with the first Light found on this object or its
        // children.
        lights = this.GetComponentInChildren<Light>();
        aSource = GetComponentInChildren<AudioSource>();
        PlayerAwake();
    }

    /// <summary>
    /// Daily reset shared by Start, OnPlayerDie and OnPlayerSleep. It clears the midnight flag and
    /// any speed boost and recomputes maximum energy. It then moves the player to an active
    /// SpawnMorning object if one exists and restores health and energy fully or by half.
    /// </summary>
    public void PlayerAwake() {
        midnightMsg = false;

        boostTimeSet = false;
        boostTime = 0;
        speedBoost = 0;
        // For example, collecting level 2 gives 50 + 20 = 70 maximum energy.
        totalPlayerEnergy = 50 + (collectMessgae * 10);
        // GameObject.Find only sees active objects, so the move happens only in scenes with an
        // active SpawnMorning.
        if (GameObject.Find("SpawnMorning")) {
            transform.position = GameObject.Find("SpawnMorning").transform.position;
            transform.position = GameObject.Find("SpawnMorning").transform.position;
        }


        // Gives a full restore when the player is alive and the hour is not 1. Energy set through
        // its property is not below 0, so that test passes. As a result, the half-restore branch
        // below is reached only when health is 0 or the hour is 1.
        if (Player_Health > 0 && Player_Energy >= 0 && DayCycle.intance.currentDateTime.Hour != 1) {
            Debug.Log(DayCycle.intance.currentDateTime.Hour);
            Debug.Log(Player_Health);
            Debug.Log(Player_Energy);
            Player_Health = totalPlayerHealth;
            Player_Energy = totalPlayerEnergy;
            isHurt = false;
            hurtFlash = false;
            // Clears any red hurt tint left on the root and the four body parts.
            GetComponent<SpriteRenderer>().color = Color.white;
            Body.GetComponent<SpriteRenderer>().color = Color.white;
            Hair.GetComponent<SpriteRenderer>().color = Color.white;
            Pant.GetComponent<SpriteRenderer>().color = Color.white;
            Boot.GetComponent<SpriteRenderer>().color = Color.white;
        }
        else if (Player_Health == 0 || Player_Energy == 0 || DayCycle.intance.currentDateTime.Hour == 1) {
            // The flight deck scene gets a full restore even after a knockout or a late night.
            // Every other scene halves the maxima and takes the DNA.
            if (SceneManager.GetActiveScene().name != "01SpaceShipFlightdeck") {
          
            // Only a knockout after the data has loaded queues the knockout message, which Update
            // shows once the ship interior is ready.
            if (Player_Health < 1 && playerLoaded && !dieMsg) {
                
                    dieMsg = true;
                }

                // For example, maximum health 10 and collecting level 1 give 5 health and 30
                // energy. Health stays above 0 here, so the setter's faint check does not fire
                // again.
                Player_Health = totalPlayerHealth/2;
                Player_Energy = totalPlayerEnergy/2;
                isHurt = false;
                hurtFlash = false;
                // Reaching 1AM queues the late-night message that Update shows in
                // Spaceship_Interior.
                if (playerLoaded && DayCycle.intance.currentDateTime.Hour == 1) {
                    lateMsg = true;
                }

                GetComponent<SpriteRenderer>().color = Color.white;
                Body.GetComponent<SpriteRenderer>().color = Color.white;
                Hair.GetComponent<SpriteRenderer>().color = Color.white;
                Pant.GetComponent<SpriteRenderer>().color = Color.white;
                Boot.GetComponent<SpriteRenderer>().color = Color.white;
                // Removes collected DNA on every half restore, whether it comes from a knockout or
                // from staying up to 1AM.
                HUDBagPack.intance.RemoveDNA();
            }
            else {
                Player_Health = totalPlayerHealth;
                Player_Energy = totalPlayerEnergy;
                isHurt = false;
                hurtFlash = false;
                GetComponent<SpriteRenderer>().color = Color.white;
                Body.GetComponent<SpriteRenderer>().color = Color.white;
                Hair.GetComponent<SpriteRenderer>().color = Color.white;
                Pant.GetComponent<SpriteRenderer>().color = Color.white;
                Boot.GetComponent<SpriteRenderer>().color = Color.white;
            }
        }

        // While a teleport is pending, the player is parked far off-screen. Update or
        // teleportInEffect moves it to the spawn point once the arrival is handled.
        if (teleporting) {
            transform.position = new Vector3(-10000, -10000);
        }
    }
    public bool midnightMsg;
    public bool lateMsg;
    public bool dieMsg;
    public float boostTime;
    public bool boostTimeSet;
    public float speedBoost;
    /// <summary>
    /// Runs the frame in stages. First it syncs skill data with PlayerDataManager and shows queued
    /// rest and knockout messages. Then, with no dialogue open and data loaded, it handles boosts,
    /// Lua variables, debug keys, spawn placement, levels, movement, actions, sound, the highlight
    /// and the hurt flash. With a dialogue open the player is frozen instead.
    /// </summary>
    private void Update() {

        // Recomputed every frame so a new collecting level raises the energy cap at once. Current
        // energy is not raised along with it.
        totalPlayerEnergy = 50 + (collectMessgae * 10);
        // After loading, the live fields are the source of truth and are pushed into playerData
        // each frame. Before loading, the first frame that finds playerData pulls them in and sets
        // playerLoaded, so the pull happens once per Player.
        if (playerLoaded && PlayerDataManager.intance != null && PlayerDataManager.intance.playerData != null) {
            // Level fields map to the Level entries and amount fields to the Amount entries, so
            // farmingLevel here lands in farmingAmount.
            PlayerDataManager.intance.playerData.farmingLevel = FarmMessgae;
            PlayerDataManager.intance.playerData.farmingAmount = farmingLevel;
            PlayerDataManager.intance.playerData.fishingAmount = fishingLevel;
            PlayerDataManager.intance.playerData.fishingLevel = FishigMessgae;
            PlayerDataManager.intance.playerData.collectAmount = CollectTreeRock;
            PlayerDataManager.intance.playerData.collectLevel = collectMessgae;
            PlayerDataManager.intance.playerData.treeChopMod = treeChopMod;
        }
        else if(!playerLoaded && PlayerDataManager.intance != null && PlayerDataManager.intance.playerData != null){
            FarmMessgae = PlayerDataManager.intance.playerData.farmingLevel;
            farmingLevel = PlayerDataManager.intance.playerData.farmingAmount;
            fishingLevel = PlayerDataManager.intance.playerData.fishingAmount;
            FishigMessgae = PlayerDataManager.intance.playerData.fishingLevel;
            Debug.Log(PlayerDataManager.intance.playerData.fishingLevel);
            CollectTreeRock = PlayerDataManager.intance.playerData.collectAmount;
            collectMessgae = PlayerDataManager.intance.playerData.collectLevel;
            treeChopMod = PlayerDataManager.intance.playerData.treeChopMod;
            // From here on, health reaching 0 triggers a faint, and the main Update block below
            // starts running.
            playerLoaded = true;	
        }

        // The late-night message waits for the reloaded ship interior (its spawn point set) and a
        // live MessageDialog. The flag stays set until it can be shown.
        if(SceneManager.GetActiveScene().name == "Spaceship_Interior" && lateMsg && SaveSystem.m_playerSpawnpoint){
          if(MessageDialog.intance){
            MessageDialog.intance.show("You didn't get enough rest!\n\nYou were only able to Restore 1/2 Health and Energy.");
            lateMsg = false;
          }
        }
        
        // The knockout message waits for the ship interior, with the camera holding its player
        // object. It then advances the day and clears the flag in the same step, so the day
        // changes and the message shows only once.
        if (dieMsg) {
          if(SceneManager.GetActiveScene().name == "Spaceship_Interior" && FindObjectOfType<CameraController>().playerGO){
            if(MessageDialog.intance){
              DayCycle.intance.nextDay();
              MessageDialog.intance.show("You were knocked out!\n\nThose aliens stole all of the DNA you collected too!");
                dieMsg = false;
			    }
          }
        }

        // Everything below needs the loaded data and no open dialogue. checkForDiagloue is
        // evaluated again in several places further down.
        if (!checkForDiagloue() && playerLoaded)  {


            // Counts a speed boost down in frame time. For example, boostTime 2 at 60 frames per
            // second ends after about 120 frames, when speedBoost drops back to 0 and walking
            // returns to walkSpeed.
            if (boostTimeSet && boostTimeSet) {
                boostTime -= Time.deltaTime;
                if(boostTime < 0) {
                    boostTime = 0;
                    boostTimeSet = false;
                    speedBoost = 0f;
                }
            }
            #region Clearing Selection image
            // With neither a bag item nor a round-panel item selected, the highlight is hidden and
            // the head sprite cleared.
            if (HUDBagPack.intance.currentSelectedHUDItem == null && HUDBagPack.intance.currentRoundPenelItemSelected == null) {
                selectionImage.color = new Color(0, 0, 0, 0f);
                HUDBagPack.intance.setOnHeadSprite(null);
            }
            #endregion
           
              
                       
            // Each of the six reputation levels is raised to the value PlayerReputationRaceLevel
            // gives for that index when it is lower, so reputation here only climbs. For example,
            // stored 2 with race level 3 becomes 3, while stored 4 with race level 3 stays 4.
            if (PlayerDataManager.intance != null) {
                PlayerDataManager.intance.playerData.PlayerReputationLevel[0] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[0] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(0) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(0) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[0];
                PlayerDataManager.intance.playerData.PlayerReputationLevel[1] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[1] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(1) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(1) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[1];
                PlayerDataManager.intance.playerData.PlayerReputationLevel[2] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[2] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(2) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(2) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[2];
                PlayerDataManager.intance.playerData.PlayerReputationLevel[3] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[3] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(3) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(3) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[3];
                PlayerDataManager.intance.playerData.PlayerReputationLevel[4] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[4] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(4) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(4) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[4];
                PlayerDataManager.intance.playerData.PlayerReputationLevel[5] =
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[5] < PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(5) ?
                    PlayerDataManager.intance.playerData.PlayerReputationRaceLevel(5) :
                    PlayerDataManager.intance.playerData.PlayerReputationLevel[5];



                // Pushes cash and the six reputation levels into Lua every frame so dialogue
                // conditions see current values. Index 0 feeds WeedlesRep, 1 FrishiesRep, 2
                // ZoresRep, 3 SmellosRep, 4 TraderRep and 5 PirateRep.
                DialogueLua.SetVariable("Cash", PlayerDataManager.intance.playerData.PlayerGold);
                DialogueLua.SetVariable("WeedlesRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[0]);
                DialogueLua.SetVariable("FrishiesRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[1]);
                DialogueLua.SetVariable("ZoresRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[2]);
                DialogueLua.SetVariable("SmellosRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[3]);
                DialogueLua.SetVariable("TraderRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[4]);
                DialogueLua.SetVariable("PirateRep", PlayerDataManager.intance.playerData.PlayerReputationLevel[5]);
                // teleportsUnlocked needs twelve entries. Indices 0–3 feed TELEPORT_A0 to A3, 4–7
                // feed B0 to B3, and 8–11 feed C0 to C3.
                DialogueLua.SetVariable("TELEPORT_A0", PlayerDataManager.intance.playerData.teleportsUnlocked[0]);
                DialogueLua.SetVariable("TELEPORT_A1", PlayerDataManager.intance.playerData.teleportsUnlocked[1]);
                DialogueLua.SetVariable("TELEPORT_A2", PlayerDataManager.intance.playerData.teleportsUnlocked[2]);
                DialogueLua.SetVariable("TELEPORT_A3", PlayerDataManager.intance.playerData.teleportsUnlocked[3]);
                DialogueLua.SetVariable("TELEPORT_B0", PlayerDataManager.intance.playerData.teleportsUnlocked[4]);
                DialogueLua.SetVariable("TELEPORT_B1", PlayerDataManager.intance.playerData.teleportsUnlocked[5]);
                DialogueLua.SetVariable("TELEPORT_B2", PlayerDataManager.intance.playerData.teleportsUnlocked[6]);
                DialogueLua.SetVariable("TELEPORT_B3", PlayerDataManager.intance.playerData.teleportsUnlocked[7]);
                DialogueLua.SetVariable("TELEPORT_C0", PlayerDataManager.intance.playerData.teleportsUnlocked[8]);
                DialogueLua.SetVariable("TELEPORT_C1", PlayerDataManager.intance.playerData.teleportsUnlocked[9]);
                DialogueLua.SetVariable("TELEPORT_C2", PlayerDataManager.intance.playerData.teleportsUnlocked[10]);
                DialogueLua.SetVariable("TELEPORT_C3", PlayerDataManager.intance.playerData.teleportsUnlocked[11]);

            }

          


                // Water capacity follows the farming level every frame (for example, level 4 gives
                // 15 + 40 = 55), and the bar is redrawn to match.
                FarmingTool.instance.totalWaterInGun = 15 + (FarmMessgae * 10);
            FarmingTool.instance.updateWaterBar();

            //Message for Midnight
            if (DayCycle.intance.currentDateTime.Hour == 0 && !midnightMsg) {
                // Shown once during hour 0. midnightMsg stays set until PlayerAwake clears it on
                // the next reset.
                MessageDialog.intance.show("\nIt's Getting Late!\n\n You should sleep before 1AM or\n you'll miss getting a full night's rest.");
                midnightMsg = true;
            }

            // Holding Right Ctrl and releasing F1 refills health, energy and the water gun.
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyUp(KeyCode.F1)) {
                Player_Health = totalPlayerHealth;
                Player_Energy = totalPlayerEnergy;
                FarmingTool.instance.fillWaterGun();
            }

            // Right Ctrl with F5 sets gold to 100000 and dust to 100. Right Ctrl with F9 below
            // turns on craftFree, which this class does not turn off.
            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyUp(KeyCode.F5)) {
                PlayerDataManager.intance.playerData.PlayerGold = 100000;
                PlayerDataManager.intance.playerData.playerDust = 100;
            }


            if (Input.GetKey(KeyCode.RightControl) && Input.GetKeyUp(KeyCode.F9)) {
                craftFree = true;
            }

            // Places the player when SaveSystem has a pending spawn point. Without a teleport, it
            // moves there at once. With a teleport outside the scenes listed by
            // checkTeleportScene, the camera jumps to the spawn point, the player hides
            // off-screen, and teleportInEffect finishes the arrival. Setting isFollowing to false
            // keeps this branch from starting a second coroutine on later frames.
            if (SaveSystem.m_playerSpawnpoint != null && CameraController.intance.isFollowing && teleporting || SaveSystem.m_playerSpawnpoint != null && !teleporting) {
                if (teleporting && !checkTeleportScene()) {
                    CameraController.intance.isFollowing = false;
                    CameraController.intance.transform.position = new Vector3(SaveSystem.m_playerSpawnpoint.transform.position.x, SaveSystem.m_playerSpawnpoint.transform.position.y, -10);
                    transform.position = new Vector3(-10000, -10000);
                    StartCoroutine(teleportInEffect());

                }
                else {
                    // Direct placement: the spawn point is consumed and the teleport flag cleared
                    // in the same frame.
                    transform.position = SaveSystem.m_playerSpawnpoint.transform.position;
                    SaveSystem.m_playerSpawnpoint = null;
                    teleporting = false;
                }
            }

            #region Level System
            // Level keys carry the newgame string as a suffix, so each save keeps its own unlocks.
            minerals = PlayerPrefs.GetInt("minerals");
            if (PlayerPrefs.GetString("Level1" + PlayerPrefs.GetString("newgame")) == "Level1") {

                Level2.SetActive(true);
            }

            if (PlayerPrefs.GetString("Level2" + PlayerPrefs.GetString("newgame")) == "Level2") {

                Level3.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level3" + PlayerPrefs.GetString("newgame")) == "Level3") {

                Level4.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level4" + PlayerPrefs.GetString("newgame")) == "Level4") {

                Level5.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level5" + PlayerPrefs.GetString("newgame")) == "Level5") {

                Level6.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level6" + PlayerPrefs.GetString("newgame")) == "Level6") {

                Level7.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level7" + PlayerPrefs.GetString("newgame")) == "Level7") {

                Level8.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level8" + PlayerPrefs.GetString("newgame")) == "Level8") {

                Level9.SetActive(true);
            }
            if (PlayerPrefs.GetString("Level9" + PlayerPrefs.GetString("newgame")) == "Level9") {

                Level10.SetActive(true);
            }

            // Shows mineral icons by count: 1 lights index 0, 2 lights index 1, and so on, up to 5
            // or more lighting index 4. Icons lit earlier keep alpha 1 as the count grows; all
            // five are hidden only when the count is below 1.
            if (minerals >= 1 && minerals < 2) {
                mineralsSprite[0].alpha = 1;

            }
            else if (minerals >= 2 && minerals < 3) {
                mineralsSprite[1].alpha = 1;

            }
            else if (minerals >= 3 && minerals < 4) {
                mineralsSprite[2].alpha = 1;

            }
            else if (minerals >= 4 && minerals < 5) {
                mineralsSprite[3].alpha = 1;

            }
            else if (minerals >= 5) {
                mineralsSprite[4].alpha = 1;

            }
            else {
                mineralsSprite[0].alpha = 0;
                mineralsSprite[1].alpha = 0;
                mineralsSprite[2].alpha = 0;
                mineralsSprite[3].alpha = 0;
                mineralsSprite[4].alpha = 0;
            }


//FISHING LEVELING
            if (PlayerDataManager.intance && PlayerDataManager.intance.playerData.playerBobbers == 1 && FishigMessgae == 0)
            {
                    // Fishing level 1 comes from owning exactly one bobber, not from the fishing
                    // amount. Each later branch also requires the level just below it and then
                    // raises FishigMessgae, so a branch's message plays once. The level is stored
                    // per save under FishingPlayerLevel plus the newgame suffix.
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),1);
                    if (FishigMessgae == 0)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 1 with Fishing!");
                        FishigMessgae = 1;
                         // The level-up sound comes from an AudioSource on the parent object when
                         // one exists; the parent itself must exist.
                         if(transform.parent.GetComponent<AudioSource>()) {
						            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
            else if (PlayerDataManager.intance && fishingLevel >= 100 && fishingLevel < 500 && FishigMessgae == 1)
            {
                    Debug.Log("Fishing Level Up");
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),2);
                    if (FishigMessgae == 1)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 2 with Fishing!");
                        
                       FishigMessgae = 2;
                         if(transform.parent.GetComponent<AudioSource>()) {
						           transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
            else if (fishingLevel >= 500 && fishingLevel < 1000 && FishigMessgae == 2)
            {
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),3);
                    if (FishigMessgae == 2)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 3 with Fishing!");
                        FishigMessgae = 3;
                         if(transform.parent.GetComponent<AudioSource>()) {
						            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
            else if (fishingLevel >= 1000 && fishingLevel < 5000 && FishigMessgae == 3)
            {
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),4);
                    if (FishigMessgae == 3)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 4 with Fishing!");
                        FishigMessgae = 4;
                         if(transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
             else if (fishingLevel >= 5000 && fishingLevel < 10000 && FishigMessgae == 4)
            {
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),5);
                    if (FishigMessgae == 4)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 5 with Fishing!");
                        FishigMessgae = 5;
                         if(transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
             else if (fishingLevel >= 10000 && fishingLevel < 50000 && FishigMessgae == 5)
            {
                   PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),6);
                    if (FishigMessgae == 5)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 6 with Fishing!");
                        FishigMessgae = 6;
                         if(transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
              else if (fishingLevel >= 50000 && fishingLevel < 250000 && FishigMessgae == 6)
            {
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),7);
                    if (FishigMessgae == 6)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 7 with Fishing!");
                        FishigMessgae = 7;
                         if(transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
              else if (fishingLevel >=  250000 && FishigMessgae == 7)
            {
                    PlayerPrefs.SetInt("FishingPlayerLevel" + PlayerPrefs.GetString("newgame"),8);
                    if (FishigMessgae == 7)
                    {
                        MessageDialog.intance.show("\nCongratulations, you are now level 8 with Fishing!");
                        FishigMessgae = 8;
                          if(transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                            }
                    }

            }
         
	      	
//FARM Leveling
            if (farmingLevel >= 1 && farmingLevel < 100) {
                // Each farming range rewrites Framingplayerlevel plus the newgame suffix every
                // frame while the amount sits in it. The message and sound play only when
                // FarmMessgae equals the level below, which the branch then raises. Ranges start
                // at 1, 100, 1000, 10000, 50000, 100000, 500000 and 1000000 for levels 1 to 8.
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 1);
                if (FarmMessgae == 0) {
                    // The extra water this message announces comes from the capacity formula
                    // earlier in Update, which reads FarmMessgae.
                    MessageDialog.intance.show("\nCongratulations, you are now level 1 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 1;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }

            else if (farmingLevel >= 100 && farmingLevel < 999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 2);
                if (FarmMessgae == 1) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 2 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 2;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }
            else if (farmingLevel >= 1000 && farmingLevel < 9999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 3);
                if (FarmMessgae == 2) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 3 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 3;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }
            else if (farmingLevel >= 10000 && farmingLevel < 49999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 4);
                if (FarmMessgae == 3) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 4 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 4;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }
            else if (farmingLevel >= 50000 && farmingLevel < 99999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 5);
                if (FarmMessgae == 4) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 5 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 5;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }
            else if (farmingLevel >= 100000 && farmingLevel < 499999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 6);
                if (FarmMessgae == 5) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 6 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 6;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }
            else if (farmingLevel >= 500000 && farmingLevel < 999999) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 7);
                if (FarmMessgae == 6) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 7 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 7;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }
            }
            else if (farmingLevel >= 1000000) {
                PlayerPrefs.SetInt("Framingplayerlevel" + PlayerPrefs.GetString("newgame"), 8);
                if (FarmMessgae == 7) {
                    MessageDialog.intance.show("\nCongratulations, you are now level 8 with Farming!\n\nYou have gained 10 more max Water Storage!");
                    FarmMessgae = 8;
                              if (transform.parent.GetComponent<AudioSource>()) {
                        transform.parent.GetComponent<AudioSource>().Play();

                    }
                }

            }


                // Collecting uses the same range starts as farming and stores its level under
                // Collectplayerlevel. Each new collectMessgae adds 10 to the energy cap through
                // the formula at the top of Update; for example, reaching level 3 gives 80.
                if (CollectTreeRock >= 1 && CollectTreeRock < 100) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 1);
                    if (collectMessgae == 0) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 1 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 1;
                      
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }

                    }

                }
                else if (CollectTreeRock >= 100 && CollectTreeRock < 999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 2);
                    if (collectMessgae == 1) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 2 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 2;
                        
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }

                }
                else if (CollectTreeRock >= 1000 && CollectTreeRock < 9999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 3);
                    if (collectMessgae == 2) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 3 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 3;
                        
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }

                }
                else if (CollectTreeRock >= 10000 && CollectTreeRock < 49999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 4);
                    if (collectMessgae == 3) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 4 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 4;
                       
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }

                }
                else if (CollectTreeRock >= 50000 && CollectTreeRock < 99999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 5);
                    if (collectMessgae == 4) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 5 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 5;
                        
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }

                }
                else if (CollectTreeRock >= 100000 && CollectTreeRock < 499999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 6);
                    if (collectMessgae == 5) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 6 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 6;

                    }
                }
                else if (CollectTreeRock >= 500000 && CollectTreeRock < 999999) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 7);
                    if (collectMessgae == 6) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 7 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 7;
                        
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }
                }
                else if (CollectTreeRock >= 1000000) {
                    PlayerPrefs.SetInt("Collectplayerlevel" + PlayerPrefs.GetString("newgame"), 8);
                    if (collectMessgae == 7) {
                        MessageDialog.intance.show("\nCongratulations, you are now level 8 with Collecting!\n\nYou have gained 10 more max Energy!");
                        collectMessgae = 8;
                        
                        if (transform.parent.GetComponent<AudioSource>()) {
                            transform.parent.GetComponent<AudioSource>().Play();

                        }
                    }

                }

            

            #endregion
            // While the game is paused or a menu is open, the player stops and the rest of Update
            // is skipped. The exception is when the GPS map is the open screen, in which case the
            // frame continues.
            if (GameManager.isGamePause || GameManager.isMenuOpen) {
                if (!MapGPS.intance.isopen) {
                    rigb.velocity = Vector2.zero;
                    return;
                }
            }
            #region Collect and Farming and fishing
            // Turns the first N level icons blue for each skill. This block only ever sets
            // blueimage and does not set icons back.
            if (collectMessgae > 0 && playerLoaded) {
                for (int i = 0; i < collectMessgae; i++) {
                    CollectSprite[i].sprite2D = blueimage;
                }

            }

            if (FarmMessgae > 0 && playerLoaded) {
                for (int i = 0; i < FarmMessgae; i++) {
                    FramingSprite[i].sprite2D = blueimage;

                }
            }

            if (FishigMessgae > 0 && playerLoaded)
            {
                for (int i = 0; i < FishigMessgae; i++)
                {
                    FishingSprite[i].sprite2D = blueimage;
                }

            }


            #endregion

            // Input is read only when movement is not locked, no bobber is out, no dialogue or
            // teleport is active, and no screen is showing. Otherwise movePoint stays zero.
            Vector2 movePoint = Vector2.zero;
            
            if (!ControllerPluggedIn && !playercheck && !fishingTool.ActiveBobber && !checkForDiagloue() && !teleporting && !(GameManager.intance.showingScreen))
            {
                movePoint.x = Input.GetAxisRaw("Horizontal");
                movePoint.y = Input.GetAxisRaw("Vertical");                
            }
            else if (ControllerPluggedIn && !playercheck && !fishingTool.ActiveBobber && !checkForDiagloue() && !teleporting && !GameManager.intance.showingScreen)
            {
                movePoint.x = Input.GetAxisRaw("Horizontal");
                movePoint.y = Input.GetAxisRaw("Vertical");
                
            }
            else if (checkForDiagloue() || teleporting) {
                // During dialogue or a teleport, the player is forced into the idle animation with
                // a neutral direction.
                movePoint.x = 0;
                movePoint.y = 0;
                setCurrentAnimation(0);
                AnimationValue(0, 0, 0);
            }


            // Normalizing keeps diagonal speed equal to straight speed: input (1, 1) becomes about
            // (0.707, 0.707).
            movePoint.Normalize();

            #region Tiles Calculations
            // Tile objects exist only in the Framing_Area scene. Clearing them elsewhere makes
            // difToPerformTile use world positions.
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area")) {
                playerTile = GameManager.getTile(this.transform.position);
                mouseTile = GameManager.getTile(GameManager.mainCameraMousePosition);
            }
            else {
                playerTile = null;
                mouseTile = null;
            }
            #endregion
            #region Player Walking Script
            // While the walk animation is active, velocity is set here only if the walk direction
            // still equals the input. A changed direction leaves isWalking false, so the walk
            // branch further down re-aims the animation toward the new input in the same frame.
            if (playerAnimation[1].enabled) {
                Vector3Int position = new Vector3Int((int)transform.position.x, (int)transform.position.y, 0);
                // Footsteps play only while the walk animation is the active state.
                FootStepmusic.intance.audio.enabled = true;
                if (playerAnimation[1].dir.x == movePoint.x && playerAnimation[1].dir.y == movePoint.y) {
                    isWalking = true;
                    rigb.velocity = (movePoint) * (walkSpeed + speedBoost);
                }
                else {
                    isWalking = false;
                }
            }
            else {
                if (FootStepmusic.intance) { FootStepmusic.intance.audio.enabled = false; }
                isWalking = false;
            }
            #endregion

            #region Clicking Script
            // A left-click release with a non-fishing tool fires the tool when the cursor is
            // within 2 cells on both axes, no action or walk is running, and energy remains. The
            // click sound is skipped while a dialogue, lock, bobber or fish info canvas is up, but
            // the shoot animation still starts.
            if (Input.GetMouseButtonUp(0) && HUDBagPack.intance.currentSelectedHUDItem != null && HUDBagPack.intance.currentSelectedHUDItem.isTool && !HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing") && Mathf.Abs(difToPerformTile.x) <= 2 && Mathf.Abs(difToPerformTile.y) <= 2 && !isShooting && !isGrabbing && !isWalking && Player_Energy > 0) {
                if (!checkForDiagloue() && !playercheck && !fishingTool.ActiveBobber && !GameObject.Find("CanvasFishInfo")) {

                    GameObject.Find("ClickSound").GetComponent<ClickSound>().farmGunSound();
                }
                setCurrentAnimation(2);
               
                // The shoot animation aims at the cursor, while the body-part animators take the
                // idle animation's last direction in mode 3.
                playerAnimation[2].dir = GameManager.mainCameraMousePosition - transform.position;

                AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 3);
                rigb.velocity = Vector2.zero;
                isShooting = true;
            }
            else if ( Input.GetMouseButtonUp(0) && HUDBagPack.intance.currentSelectedHUDItem != null && HUDBagPack.intance.currentSelectedHUDItem.isTool && HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing") && Mathf.Abs(difToPerformTile.x) <= PlayerDataManager.intance.playerData.playerBobbers + 2 && Mathf.Abs(difToPerformTile.y) <= PlayerDataManager.intance.playerData.playerBobbers + 1 && !isShooting && !isGrabbing && !isWalking && Player_Energy > 0 && !playercheck)
            {
                // The fishing rod has a longer reach that grows with bobbers: x up to bobbers + 2
                // and y up to bobbers + 1. With 2 bobbers, the cursor may be 4 cells across and 3
                // cells up or down. A valid cast then plays the same shoot animation.
                if (!checkForDiagloue() && !playercheck && !fishingTool.ActiveBobber && !GameObject.Find("CanvasFishInfo")) {

                    GameObject.Find("ClickSound").GetComponent<ClickSound>().farmGunSound();
                }
                setCurrentAnimation(2);

                playerAnimation[2].dir = GameManager.mainCameraMousePosition - transform.position;

                AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 3);
                rigb.velocity = Vector2.zero;
                isShooting = true;
            }
            else if (Input.GetMouseButtonUp(0) && selectionImage.color.Equals(Color.green) && !isShooting && Player_Energy > 0 || (playerAnimation[3].enabled && !playerAnimation[3].isEnd()) && !isShooting && !isGrabbing && !isWalking && Player_Energy > 0) {
                setCurrentAnimation(3);
                playerAnimation[3].dir = GameManager.mainCameraMousePosition - transform.position;

                AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 3);
                rigb.velocity = Vector2.zero;
                isGrabbing = true;
            }
            else if ((playerAnimation[4].enabled && !playerAnimation[4].isEnd()) && !isShooting && !isGrabbing && !isWalking) {
                setCurrentAnimation(4);
                playerAnimation[4].dir = GameManager.mainCameraMousePosition - transform.position;

                AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 4);
                rigb.velocity = Vector2.zero;
            }
            else if (movePoint.magnitude <= 0.01f && !isShooting) {
                if (playercheck) {
                    setCurrentAnimation(0);
                    AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 0);
                    playerAnimation[0].dir = playerface;
                    rigb.velocity = Vector2.zero;
                }
                else {
                    setCurrentAnimation(0);
                    playerAnimation[0].dir = GameManager.mainCameraMousePosition - transform.position;

                    AnimationValue(playerAnimation[0].dir.x, playerAnimation[0].dir.y, 0);
                    rigb.velocity = Vector2.zero;
                }
            }
            else if (!isShooting && !isWalking && !isGrabbing) {
                setCurrentAnimation(1);
                playerAnimation[1].dir = movePoint;
                AnimationValue(movePoint.x, movePoint.y, 1);
                rigb.velocity = (movePoint) * (walkSpeed + speedBoost);
                isWalking = true;
            }


            // Animation ends release the action flags: reaching the end of idle clears all three,
            // and the shoot and grab animations clear their own flags.
            if (playerAnimation[0].enabled && playerAnimation[0].isEnd()) {
                isWalking = false;
                isShooting = false;
                isGrabbing = false;
            }
            // isWalking is cleared every frame the walk animation is on, so it only records that
            // the direction stayed the same within the current frame.
            if (playerAnimation[1].enabled) {
                isWalking = false;
            }
            if (playerAnimation[2].enabled && playerAnimation[2].isEnd()) {
                isShooting = false;
            }
            if (playerAnimation[3].enabled && playerAnimation[3].isEnd()) {
                isGrabbing = false;
            }

            #endregion

            #region Sound Of Player
            // With sound on, the audio source takes the clip of the current animation state and is
            // enabled, or it is disabled for states without a clip. With sound off, it is left
            // untouched.
            if (PlayerPrefs.GetInt("IsSoundOn") == 1) {
                if (playerAnimation[currentAnimState].audioClip != null) {
                    aSource.clip = playerAnimation[currentAnimState].audioClip;
                    aSource.enabled = true;
                }
                else {
                    aSource.enabled = false;
                }
            }

            #endregion
            // In the farming area the highlight snaps to tile objects; other scenes work in cell
            // coordinates from the camera.
            if (SceneManager.GetActiveScene().name.Equals("Framing_Area")) {
                updateForFarmingArea();
            }
            else {
                updateForOther();
            }



            #region Player Hurting
            // While hurt, the root and all four parts alternate between red and white on each
            // frame. Once stopHurting clears isHurt, a body still tinted red is reset to white
            // along with the rest.
            if (isHurt) {
                

                if (!hurtFlash) {
                    GetComponent<SpriteRenderer>().color = Color.red;
                    Body.GetComponent<SpriteRenderer>().color = Color.red;
                    Hair.GetComponent<SpriteRenderer>().color = Color.red;
                    Pant.GetComponent<SpriteRenderer>().color = Color.red;
                    Boot.GetComponent<SpriteRenderer>().color = Color.red;
                    hurtFlash = true;
                }
                else {
                    GetComponent<SpriteRenderer>().color = Color.white;
                    Body.GetComponent<SpriteRenderer>().color = Color.white;
                    Hair.GetComponent<SpriteRenderer>().color = Color.white;
                    Pant.GetComponent<SpriteRenderer>().color = Color.white;
                    Boot.GetComponent<SpriteRenderer>().color = Color.white;
                    hurtFlash = false;
                }
            }
            else if (!isHurt && Body.GetComponent<SpriteRenderer>().color == Color.red) {
                GetComponent<SpriteRenderer>().color = Color.white;
                Body.GetComponent<SpriteRenderer>().color = Color.white;
                Hair.GetComponent<SpriteRenderer>().color = Color.white;
                Pant.GetComponent<SpriteRenderer>().color = Color.white;
                Boot.GetComponent<SpriteRenderer>().color = Color.white;
                hurtFlash = false;
            }


            
            // The low-health beep stops once health climbs above 3.
            if (Player_Health > 3 && healthBeep.isPlaying)
            {
                healthBeep.Stop();
            }
            #endregion
        }
        else if (checkForDiagloue()) {
            // With a dialogue open, the player stands still facing neutral and footsteps stop.
            rigb.velocity = new Vector2(0, 0);
            setCurrentAnimation(0);
            AnimationValue(0, 0, 0);
            if (FootStepmusic.intance) { FootStepmusic.intance.audio.enabled = false; }
        }

    }

    /// <summary>
    /// Handles the highlight and clicks outside Framing_Area, working from difToPerformTile in cell
    /// units and from physics hits under the cursor. The whole block sits in a try. Any exception,
    /// such as touching currentSelectedHUDItem while none is selected, ends the selection work for
    /// the frame, and the layer updates after it still run.
    /// </summary>
    void updateForOther() {

        try {
            // Matches adjacent cells: the offsets (±1, ±1), (±1, 0) and (0, ±1) are the eight
            // neighbours. The player's own cell (0, 0) does not match.
            if (Mathf.Abs(difToPerformTile.x) == 1 && Mathf.Abs(difToPerformTile.y) == 1 || Mathf.Abs(difToPerformTile.x) == 1 && (Mathf.Abs(difToPerformTile.y) == 0) || Mathf.Abs(difToPerformTile.x) == 0 && Mathf.Abs(difToPerformTile.y) == 1) {
                if (HUDBagPack.intance.currentSelectedHUDItem) {
                    selectionImage.color = Color.green;
                }
            

                // The fishing rod shows red on a neighbouring cell and turns green only when a
                // Water collider lies within 0.25 units of the cursor.
                if(HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
                {
                    selectionImage.color = Color.red; 
                }
                // With a zero direction, the cast only finds colliders overlapping the 0.25-radius
                // circle at the cursor.
                RaycastHit2D[] hitsOut = Physics2D.CircleCastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.25f, Vector2.zero);
                if (hitsOut.Length > 0)
                {
                    for (int i = 0; i < hitsOut.Length; i++)
                    {
          
                        if (hitsOut[i].collider.CompareTag("Water") && HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
                        {
                        selectionImage.color = Color.green;
                        break;
                        }
                        // Water under the cursor turns the highlight red for items that are not
                        // tools, which blocks their primary action below.
                        if (hitsOut[i].collider.CompareTag("Water") && !HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing") && !HUDBagPack.intance.currentSelectedHUDItem.isTool) {

                        selectionImage.color = Color.red;
                            break;
                        }
                    }
                }

                // A left-click release on a non-tool item runs its primary action unless the
                // highlight is red.
                if (Input.GetMouseButtonUp(0) && !HUDBagPack.intance.currentSelectedHUDItem.isTool && selectionImage.color != Color.red) {
                    HUDBagPack.intance.currentSelectedHUDItem.primaryAction(string.Empty);
                }

                Vector2 mousePosition = GameManager.mainCameraMousePosition;
                if (!isShooting && !isGrabbing) {

                    // The highlight moves only while no shoot or grab is running, so it stays on
                    // the target during an action.
                    selectionImage.transform.position = GameManager.getTileIndexM(mousePosition);
                }
            }
            else if (Mathf.Abs(difToPerformTile.x) > 1 + PlayerDataManager.intance.playerData.playerBobbers || difToPerformTile.y > 1 + PlayerDataManager.intance.playerData.playerBobbers || difToPerformTile.y < 0 - PlayerDataManager.intance.playerData.playerBobbers)
            {
                // Past the reach of 1 + bobbers, the highlight hides. With one bobber that means
                // |x| > 2, y > 2 or y < −1, so the y limits differ by sign.
                if(HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
                {
                }
                if (!isShooting && !isGrabbing)
                {

                    selectionImage.color = new Color(0, 0, 0, 0f);
                }
            }
            else if (Mathf.Abs(difToPerformTile.x) <= 1 + PlayerDataManager.intance.playerData.playerBobbers || difToPerformTile.y <= 1 + PlayerDataManager.intance.playerData.playerBobbers || difToPerformTile.y <= 1 + PlayerDataManager.intance.playerData.playerBobbers) {
                // Any other cell within reach shows a red highlight at the cursor. A fishing rod
                // over Water turns it green so a cast can start.
                if(HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
                {
                }
                selectionImage.color = Color.red;
                Vector2 mousePosition = GameManager.mainCameraMousePosition;
                if (!isShooting && !isGrabbing) {
                    selectionImage.transform.position = GameManager.getTileIndexM(mousePosition);
                }

                RaycastHit2D[] hitss = Physics2D.CircleCastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.25f, Vector2.zero);
                if (hitss.Length > 0)
                {
                    for (int i = 0; i < hitss.Length; i++)
                    {
                        if (hitss[i].collider.CompareTag("Water") && HUDBagPack.intance.currentSelectedHUDItem.name.Equals("Fishing"))
                        {
                            selectionImage.color = Color.green;
                            break;
                        }
                    }
                }
              

            }
           
            // A right-click release while the highlight is visible runs the secondary action of
            // the first object tagged Object under the cursor. It passes the selected item's id,
            // or an empty string when nothing is selected. The loop stops at that first Object
            // even if it has no BasicObject.
            if (selectionImage.color.a != 0) {
                if (Input.GetMouseButtonUp(1)) {
                    
                                   RaycastHit2D[] hits = Physics2D.CircleCastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.25f, Vector2.zero);
               
                if(hits.Length > 0)
                {
                    for (int i = 0; i < hits.Length; i++)
                    {

                        if (hits[i].collider.CompareTag("Object"))
                        {
                            BasicObject obj = hits[i].collider.GetComponent<BasicObject>();
                            if (obj != null)
                                obj.secondryAction(HUDBagPack.intance.currentSelectedHUDItem == null ? string.Empty : HUDBagPack.intance.currentSelectedHUDItem.itemId);
                            break;
                        }
                    }
                }
                }
            }
            else if (Input.GetMouseButtonUp(1) && !HUDBagPack.intance.currentSelectedHUDItem.isTool) {
                HUDBagPack.intance.currentSelectedHUDItem.secondryAction(string.Empty);
            }
        }
        catch (System.Exception) {
        }
        // Sorting runs every frame after the selection work, whether or not an exception was
        // caught.
        UpdateLayerGrid();
        UpdateLayerTilemap();
    }

    /// <summary>
    /// Handles the highlight and clicks inside Framing_Area using real tiles. The highlight snaps
    /// to the cursor tile's game object, and the red reach is 2 cells. It has no Water or fishing
    /// checks and sorts objects by tile through UpdateLayer instead of physics.
    /// </summary>
    void updateForFarmingArea() {
        try {
        if (Mathf.Abs(difToPerformTile.x) == 1 && Mathf.Abs(difToPerformTile.y) == 1 || Mathf.Abs(difToPerformTile.x) == 1 && (Mathf.Abs(difToPerformTile.y) == 0) || Mathf.Abs(difToPerformTile.x) == 0 && Mathf.Abs(difToPerformTile.y) == 1) {
            if (HUDBagPack.intance.currentSelectedHUDItem) {
                selectionImage.color = Color.green;
            }

                // Non-tool items act on a left-click release only on an adjacent tile, where the
                // highlight has just been set green.
                if (Input.GetMouseButtonUp(0) && !HUDBagPack.intance.currentSelectedHUDItem.isTool) {
                  print("++++Primary Action+++");
                    HUDBagPack.intance.currentSelectedHUDItem.primaryAction(string.Empty);
                }

            if (!isShooting && !isGrabbing) {
                // If mouseTile is null, this access throws and the catch below ends this frame's
                // selection work.
                selectionImage.transform.position = mouseTile.TileGameObject.transform.position;
                }
        }
            else if (Mathf.Abs(difToPerformTile.x) > 2 && !isShooting && !isGrabbing || Mathf.Abs(difToPerformTile.y) > 2 && !isShooting && !isGrabbing) {

                    // Beyond 2 cells on either axis the highlight hides, but only while no shoot
                    // or grab runs; during an action it keeps its colour.
                    selectionImage.color = new Color(0, 0, 0, 0f);
        }
            else if (Mathf.Abs(difToPerformTile.x) <= 2 && !isShooting && !isGrabbing || Mathf.Abs(difToPerformTile.y) <= 2 && !isShooting && !isGrabbing) {
             // Within 2 cells but not adjacent, including the player's own tile, the highlight
             // shows red.
             selectionImage.color = Color.red;

             if (!isShooting && !isGrabbing) {
             selectionImage.transform.position = mouseTile.TileGameObject.transform.position;
             }
        }



        // Right-click handling matches updateForOther: the first Object under the cursor receives
        // the selected item's id.
        if (selectionImage.color.a != 0) {
            if (Input.GetMouseButtonUp(1)) {

                    RaycastHit2D[] hits = Physics2D.CircleCastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0.25f, Vector2.zero);
                    print(hits.Length);
                    if(hits.Length > 0)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {

                            if (hits[i].collider.CompareTag("Object"))
                            {
                                BasicObject obj = hits[i].collider.GetComponent<BasicObject>();
                               if(obj != null)
                                    obj.secondryAction(HUDBagPack.intance.currentSelectedHUDItem == null? string.Empty : HUDBagPack.intance.currentSelectedHUDItem.itemId);
                            break;
                            }
                        }
                    }
                }
        }
        else if (Input.GetMouseButtonUp(1) && !HUDBagPack.intance.currentSelectedHUDItem.isTool) {
                HUDBagPack.intance.currentSelectedHUDItem.secondryAction(string.Empty);
        }
        }
        catch (System.Exception) {
        }
        // Sorting by tile grid replaces the physics-based sorting used in other scenes.
        UpdateLayer();
    }


    public LayerMask tilemapLayerMask;
    public LayerMask placeLayerMask;
    /// <summary>
    /// Sorts up to ten colliders within 2 units of the player. Each BasicObject or basicCharacter
    /// gets setPlayerUpperLayer when the player stands more than 0.75 units above it, and
    /// setPlayerLowerLayer otherwise. For example, a player at y 5 and an object at y 4 give 5 &gt;
    /// 4.75, so the upper layer is used.
    /// </summary>
    private void UpdateLayerGrid() {

        Physics2D.OverlapCircleNonAlloc(transform.position, 2, hitColliders);
        for (int i = 0; i < hitColliders.Length; i++) {
            
            if (hitColliders[i] != null && !(hitColliders[i].CompareTag("Player"))) {
                BasicObject obj = hitColliders[i].GetComponent<BasicObject>();
                basicCharacter charObj = hitColliders[i].GetComponent<basicCharacter>();
                if (obj != null) {
                    // A crop born on the current date and session gets the lower layer regardless
                    // of height. Every other object, and any object when DayCycle is missing, uses
                    // the height rule.
                    if (!DayCycle.intance || obj.basicType != "Plant\\Crop" || !obj.GetComponent<Crop>() || obj.GetComponent<Crop>().birthDate.Date != DayCycle.intance.currentDateTime.Date || obj.GetComponent<Crop>().birthDate.currentSession != DayCycle.intance.currentDateTime.currentSession) {
                        if (transform.position.y > hitColliders[i].transform.position.y + .75f) {
                            obj.setPlayerUpperLayer();
                        }
                        else {

                            obj.setPlayerLowerLayer();
                        }
                    }
                    else {

                        obj.setPlayerLowerLayer();
                    }


                }
                else if (charObj != null && !hitColliders[i].GetComponent<TilemapRenderer>()) {

                    // Characters are sorted by the same 0.75 rule, but not when the collider
                    // belongs to a tilemap.
                    if (transform.position.y > hitColliders[i].transform.position.y + .75f) {
                        charObj.setPlayerUpperLayer();
                    }
                    else {

                        charObj.setPlayerLowerLayer();
                    }
                }
            }


        }
    }

    /// <summary>
    /// Casts four circles of radius 1 toward the player from one unit above, below, right and left,
    /// each over a distance of 1 on tilemapLayerMask. Any basicCharacter hit gets the upper layer
    /// when the player is at or above the hit point, and the lower layer otherwise.
    /// </summary>
    private void UpdateLayerTilemap() {
        RaycastHit2D[] hits = new RaycastHit2D[4];
        hits[0] = Physics2D.CircleCast(new Vector2(transform.position.x, transform.position.y + 1), 1f, Vector2.down, 1, tilemapLayerMask);
        hits[1] = Physics2D.CircleCast(new Vector2(transform.position.x, transform.position.y - 1), 1f, Vector2.up, 1, tilemapLayerMask);
        hits[2] = Physics2D.CircleCast(new Vector2(transform.position.x + 1, transform.position.y), 1f, new Vector2(-1, 0), 1, tilemapLayerMask);
        hits[3] = Physics2D.CircleCast(new Vector2(transform.position.x - 1, transform.position.y), 1f, new Vector2(1, 0), 1, tilemapLayerMask);
        // Draws the current input direction in the Scene view only; it has no effect on the game.
        Debug.DrawRay(new Vector2(transform.position.x, transform.position.y), new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")), Color.red);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit != null && hit.collider != null && !hit.collider.gameObject.CompareTag("Player")) {
                basicCharacter character = hit.collider.gameObject.GetComponent<basicCharacter>();
                if (character != null) {
                    Debug.Log(transform.position.y - hit.point.y);
                    if (transform.position.y - hit.point.y >= 0) {
                        character.setPlayerUpperLayer();
                    }
                    else {
                        character.setPlayerLowerLayer();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the animators to the idle layer with a zero direction without changing the SpriteAnim
    /// state.
    /// </summary>
    public void stand() {
        AnimationValue(0, 0, 0);
    }
    /// <summary>
    /// Grid-based sorting for Framing_Area. It scans a window of 40 × 20 tiles around the tile
    /// under playerEnd + tileFatchingOffset. Tile objects at a row offset of 0 or below get the
    /// lower layer, and those above get the upper layer.
    /// </summary>
    private void UpdateLayer() {
        Vector2 indexPosition = GameManager.getTileIndex(playerEnd.position + tileFatchingOffset);
        for (int x = -20; x < 20; x++) {
            for (int y = -10; y < 10; y++) {
                // Indices past the map's width or height are skipped. Negative ones are clamped to
                // 0, so near index 0 the first column or row is visited several times.
                if (indexPosition.x + x < GameManager.mainLayer.Tiles.Width && indexPosition.y + y < GameManager.mainLayer.Tiles.Height)
                {
                    X_UniTMX.Tile t = GameManager.mainLayer.Tiles[Mathf.Clamp( indexPosition.x + x,0, GameManager.mainLayer.Tiles.Width), Mathf.Clamp(indexPosition.y + y, 0 , GameManager.mainLayer.Tiles.Height)];
                    if (t != null && t.hasObject) {
                        if (y <= 0) {
                            t.basicObject.setPlayerLowerLayer();
                        }
                        else {
                            t.basicObject.setPlayerUpperLayer();
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Enables only the SpriteAnim at state and disables the rest; one that is already enabled is
    /// left alone rather than enabled again. A state outside the array disables them all while
    /// still recording the value in currentAnimState.
    /// </summary>
    public void setCurrentAnimation(int state) {
        currentAnimState = state;
        for (int i = 0; i < playerAnimation.Length; i++) {
            if (i == state) {
                if (!playerAnimation[i].enabled) {
                    playerAnimation[i].enabled = true;

                }
            }
            else {
                playerAnimation[i].enabled = false;
            }
        }
    }
    /// <summary>
    /// Drives the Animator on this object and the ones on the objects named boot, body, pant and
    /// head, found by name on every call. Mode 1 (walk) weights layer 1, mode 3 (shoot and grab)
    /// layer 2, mode 4 (pick-up) layer 3, and any other value (idle) layer 0. Body-part animators
    /// are touched only when initialized with a controller.
    /// </summary>
    public void AnimationValue(float x, float y, int animationname) {
        Animator boot = GameObject.Find("boot").GetComponent<Animator>();
        Animator body = GameObject.Find("body").GetComponent<Animator>();
        Animator pant = GameObject.Find("pant").GetComponent<Animator>();
        Animator head = GameObject.Find("head").GetComponent<Animator>();

        // Walk: the chosen layer gets weight 1 and the other three get 0 on every animator, and
        // each receives the direction as x and y.
        if (animationname == 1) {
            playeranimator.SetLayerWeight(1, 1);
            playeranimator.SetLayerWeight(0, 0);
            playeranimator.SetLayerWeight(3, 0);
            playeranimator.SetLayerWeight(2, 0);
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(1, 1);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(1, 1);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(1, 1);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(1, 1);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(0, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(0, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(0, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(0, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(2, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(2, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(2, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(2, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(3, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(3, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(3, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(3, 0);
            }



            playeranimator.SetFloat("x", x);
            playeranimator.SetFloat("y", y);
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("x", x);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("y", y);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetFloat("x", x);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {

                boot.SetFloat("y", y);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("x", x);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("y", y);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("x", x);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("y", y);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                // Each animator restarts its current layer-1 state from time 0 so all parts step
                // in sync. Mode 1 is passed only from the walk branch of Update, which runs when
                // walking starts or turns.
                boot.Play(boot.GetCurrentAnimatorStateInfo(1).fullPathHash, 1, 0f);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.Play(body.GetCurrentAnimatorStateInfo(1).fullPathHash, 1, 0f);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.Play(pant.GetCurrentAnimatorStateInfo(1).fullPathHash, 1, 0f);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.Play(head.GetCurrentAnimatorStateInfo(1).fullPathHash, 1, 0f);
            }
            if (playeranimator.isInitialized && playeranimator.runtimeAnimatorController != null) {
                playeranimator.Play(playeranimator.GetCurrentAnimatorStateInfo(1).fullPathHash, 1, 0f);
            }
        }

        else if (animationname == 3) {
            // The root animator switches to its action layer only when the body wears the empty
            // controller from Playerdress; otherwise the body-part animators carry the action
            // alone.
            if (body.runtimeAnimatorController == GetComponent<Playerdress>().empty) {
                playeranimator.SetLayerWeight(2, 1);
                playeranimator.SetLayerWeight(0, 0);
                playeranimator.SetLayerWeight(1, 0);
                playeranimator.SetLayerWeight(3, 0);
            }
            playeranimator.SetFloat("x", x);
            playeranimator.SetFloat("y", y);
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(2, 1);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(2, 1);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(2, 1);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(2, 1);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(0, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(0, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(0, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(0, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(1, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(1, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(1, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(1, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(3, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(3, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(3, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(3, 0);
            }



            playeranimator.SetFloat("x", x);
            playeranimator.SetFloat("y", y);
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("x", x);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("y", y);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetFloat("x", x);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {

                boot.SetFloat("y", y);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("x", x);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("y", y);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("x", x);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("y", y);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                // Each part restarts its current layer-2 state from the beginning; the root
                // animator is not restarted in this mode.
                boot.Play(boot.GetCurrentAnimatorStateInfo(2).fullPathHash, 2, 0f);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.Play(body.GetCurrentAnimatorStateInfo(2).fullPathHash, 2, 0f);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.Play(pant.GetCurrentAnimatorStateInfo(2).fullPathHash, 2, 0f);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.Play(head.GetCurrentAnimatorStateInfo(2).fullPathHash, 2, 0f);
            }
        }
        else if (animationname == 4) {
            // Pick-up: the root animator and the boot, body and head animators move to layer 3.
            // Direction floats go to the root, body and head only, and the pant animator is left
            // as it was.
            playeranimator.SetLayerWeight(3, 1);
            playeranimator.SetLayerWeight(0, 0);
            playeranimator.SetLayerWeight(1, 0);
            playeranimator.SetLayerWeight(2, 0);
            playeranimator.SetFloat("x", x);
            playeranimator.SetFloat("y", y);

            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(3, 1);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("x", x);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("y", y);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(3, 1);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(3, 1);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("x", x);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("y", y);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(3, 1);
            }
        }
        else {
            // Idle and any unlisted mode: layer 0 gets weight 1 on every animator, layers 1–3 get
            // 0, and all receive the direction.
            playeranimator.SetLayerWeight(0, 1);
            playeranimator.SetLayerWeight(1, 0);
            playeranimator.SetLayerWeight(2, 0);
            playeranimator.SetLayerWeight(3, 0);
            playeranimator.SetFloat("x", x);
            playeranimator.SetFloat("y", y);
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("x", x);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("y", y);
            }

            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(0, 1);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetFloat("x", x);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetFloat("y", y);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(0, 1);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("x", x);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetFloat("y", y);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(0, 1);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("x", x);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetFloat("y", y);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(0, 1);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("x", x);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetFloat("y", y);
            }

            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(1, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(1, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(1, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(1, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(2, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(2, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(2, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(2, 0);
            }
            if (boot.isInitialized && boot.runtimeAnimatorController != null) {
                boot.SetLayerWeight(3, 0);
            }
            if (body.isInitialized && body.runtimeAnimatorController != null) {
                body.SetLayerWeight(3, 0);
            }
            if (pant.isInitialized && pant.runtimeAnimatorController != null) {
                pant.SetLayerWeight(3, 0);
            }
            if (head.isInitialized && head.runtimeAnimatorController != null) {
                head.SetLayerWeight(3, 0);
            }
        }
    }
    /// <summary>
    /// Switches to SpriteAnim 4 aimed at the cursor and stops the player. Update's pick-up branch
    /// then keeps it running and feeds the animators mode 4 until it ends.
    /// </summary>
    public void playPickUPAnimation() {
        setCurrentAnimation(4);
        playerAnimation[4].dir = GameManager.mainCameraMousePosition - transform.position;
        rigb.velocity = Vector2.zero;



    }
    /// <summary>
    /// Returns the tile under the cursor, or null outside Framing_Area, where it is not looked up.
    /// </summary>
    public X_UniTMX.Tile getPlayerActionTile() {
        return mouseTile;
    }

   /// <summary>
   /// Returns the cursor's cell from GameManager.getTileIndexM while the highlight is visible, or
   /// null when it is hidden, so callers act only on a shown target.
   /// </summary>
   public Vector2? getPlayerActionPosition()
    {
        if (selectionImage.color.a != 0)
        {
            Vector2 mousePosition = GameManager.mainCameraMousePosition;
            return GameManager.getTileIndexM(mousePosition);
        }
        return null;
    }

    /// <summary>
    /// Enemy contact costs health once, then the player is immune until stopHurting runs a second
    /// later. Damage is ignored while a spawn point is pending or the knocked-out player waits for
    /// the ship.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        // A hit while a spawn point is pending or a knockout message waits is ignored. Lowering
        // health through the property can fire the faint path right here, before the rest of this
        // method runs.
        if (other.tag.Equals("Enemy") && isHurt == false && !SaveSystem.m_playerSpawnpoint && !dieMsg) {
            Player_Health -= other.GetComponent<Enemy>().healthDecrese;
            isHurt = true;
            GetComponent<AudioSource>().Play();
            // stopHurting is scheduled only while health remains. A knocked-out player therefore
            // keeps isHurt until PlayerAwake clears it and takes no further hits meanwhile.
            if (Player_Health > 0) {
                Invoke("stopHurting", 1f);
            }
            // At 3 or less the PlayerPanel sound starts; at 0 it stops.
            if (Player_Health <= 3 && Player_Health > 0) {
                GameObject.Find("PlayerPanel").GetComponent<AudioSource>().Play();
            }
            else if (Player_Health == 0) {
                GameObject.Find("PlayerPanel").GetComponent<AudioSource>().Stop();
            }
        }

    }

    /// <summary>
    /// Keeps hurting while the enemy stays in contact, once per second as isHurt clears, until the
    /// player is knocked out.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other) {
        // Applies the same damage steps as the enter handler while contact lasts. isHurt and the
        // one-second stopHurting delay turn continuous contact into one hit per second.
        if (other.tag.Equals("Enemy") && isHurt == false && !dieMsg) {
            Player_Health -= other.GetComponent<Enemy>().healthDecrese;
            isHurt = true;
            GetComponent<AudioSource>().Play();
            if (Player_Health > 0) {
                Invoke("stopHurting", 1f);
            }
            if (Player_Health <= 3 && Player_Health > 0) {
                GameObject.Find("PlayerPanel").GetComponent<AudioSource>().Play();
            }
            else if (Player_Health == 0) {
                GameObject.Find("PlayerPanel").GetComponent<AudioSource>().Stop();
            }
        }
    }

    /// <summary>
    /// Runs from the health setter when health hits 0. It clears the daily quest flag, asks
    /// SaveSystem to load Spaceship_Interior at the SpawnMorning spawn point, and then runs
    /// PlayerAwake straight away. Because health is already 0, outside the flight deck the
    /// half-restore branch runs and the knockout message is queued.
    /// </summary>
    public void OnPlayerDie() {
        DialogueLua.SetVariable("HasDailyQuest" ,false);

        SaveSystem.LoadScene("Spaceship_Interior@SpawnMorning");
        PlayerAwake();
    }
    /// <summary>
    /// Spends energy only while a tool is selected and no menu is open. The print first reads the
    /// selected item, so an item must be selected when this is called. Energy is clamped at 0, and
    /// reaching 0 shows the out-of-energy message.
    /// </summary>
    public void DecreseEnergy(int amount) {
        print("Current hud item ==>" + HUDBagPack.intance.currentSelectedHUDItem.getSaveString());
        if (HUDBagPack.intance.currentSelectedHUDItem.isTool && !GameManager.isMenuOpen) {
            Player_Energy -= amount;
        }
    }
    /// <summary>
    /// Ends the day from a bed. It clears the daily quest, plays the summary dialog, hides the
    /// confirm dialog, counts items, and advances the day. It then loads the black scene with a
    /// callback that sets Time.timeScale to 0, resets stats in PlayerAwake, and saves last, so the
    /// save runs after the restore.
    /// </summary>
    public void OnPlayerSleep() {
        DialogueLua.SetVariable("HasDailyQuest", false);
        summaryDialog.GetComponent<Canvas>().enabled = true;
        summaryDialog.GetComponent<Animator>().enabled = true;
        summaryDialog.GetComponent<Animator>().Play(0);
        GameObject.Find("ConfiremDialog").GetComponent<UIWidget>().alpha = 0;

        GameObject.Find("PlayerItems").GetComponent<Playeritem>().ItemCount();
        DayCycle.intance.nextDay();
        GameManager.intance.loadBlackScene(() => { Time.timeScale = 0; });
        PlayerAwake();
        GameManager.intance.saveData();
    }

 
    /// <summary>
    /// Toggles the PlayerPrefs key head between head and remove. Picking it greys its label and
    /// whitens the other three labels, but the other parts' keys do not change. The three methods
    /// below follow the same pattern for Shirt, Pant and Boot.
    /// </summary>
    public void ChangeHead() {
        if (PlayerPrefs.GetString("head").Equals("head")) {
            Hair_Button.GetComponent<UILabel>().color = Color.white;
            PlayerPrefs.SetString("head","remove");
        } else {
            Hair_Button.GetComponent<UILabel>().color = Color.gray;
            PlayerPrefs.SetString("head","head");
            Body_Button.GetComponent<UILabel>().color = Color.white;
            Pant_Button.GetComponent<UILabel>().color = Color.white;
            Boot_Button.GetComponent<UILabel>().color = Color.white;
        }
    }

    public void ChangeShirt() {

        if (PlayerPrefs.GetString("Shirt").Equals("Shirt")) {
            PlayerPrefs.SetString("Shirt", "remove");
            Body_Button.GetComponent<UILabel>().color = Color.white;

        } else {
            Body_Button.GetComponent<UILabel>().color = Color.gray;
            PlayerPrefs.SetString("Shirt", "Shirt");
            
            Hair_Button.GetComponent<UILabel>().color = Color.white;

            Pant_Button.GetComponent<UILabel>().color = Color.white;
            Boot_Button.GetComponent<UILabel>().color = Color.white;
        }
    }

    public void ChangePant() {
        if (PlayerPrefs.GetString("Pant").Equals("Pant")) {
            Pant_Button.GetComponent<UILabel>().color = Color.white;
            PlayerPrefs.SetString("Pant", "remove");
        } else {
            Body_Button.GetComponent<UILabel>().color = Color.white;
            Hair_Button.GetComponent<UILabel>().color = Color.white;
            Pant_Button.GetComponent<UILabel>().color = Color.gray;
            PlayerPrefs.SetString("Pant", "Pant");
            Boot_Button.GetComponent<UILabel>().color = Color.white;
        }
    }

    public void ChangeBoot() {
        if (PlayerPrefs.GetString("Boot").Equals("Boot")) {
            Boot_Button.GetComponent<UILabel>().color = Color.white;
            PlayerPrefs.SetString("Boot", "remove");
        } else {
            Body_Button.GetComponent<UILabel>().color = Color.white;
            Hair_Button.GetComponent<UILabel>().color = Color.white;

            Pant_Button.GetComponent<UILabel>().color = Color.white;
            Boot_Button.GetComponent<UILabel>().color = Color.gray;
            PlayerPrefs.SetString("Boot", "Boot");
        }
    }

    /// <summary>
    /// true unlocks movement at playerDefaultSpeed. false freezes walking and records a left or
    /// right facing from SpriteAnim.intance.faceDir; any other facing keeps the previous
    /// playerface.
    /// </summary>
    public void TooglePlayerMovement(bool move) {
        if (move) {
            playercheck = false;
            walkSpeed = playerDefaultSpeed;
        }
        else {
            if (SpriteAnim.intance.faceDir == Vector2.left) {
                playerface = Vector2.left;
            }
            else if (SpriteAnim.intance.faceDir == Vector2.right) {
                playerface = Vector2.right; ;
            }
            playercheck = true;       
            walkSpeed = 0;
        }
    }

    /// <summary>
    /// Called by name through Invoke one second after a hit. It clears immunity and the root tint,
    /// and the Update hurt block whitens any body part still red on the next frame.
    /// </summary>
    public void stopHurting() {
        isHurt = false;
        GetComponent<SpriteRenderer>().color = Color.white;
        hurtFlash = false;
    }

    /// <summary>
    /// Reports a blocking UI in any of three cases. The Alert Panel or Dialogue Panel object is
    /// active (GameObject.Find sees only active objects), one of the listed dialogs is open or
    /// playing, or a GameManager screen is showing. Update calls it several times a frame,
    /// repeating the Find searches each time.
    /// </summary>
    public bool checkForDiagloue() {
        if (GameObject.Find("Alert Panel") || GameObject.Find("Dialogue Panel") || ConfirmDialog.intance && ConfirmDialog.intance.isopen || MessageDialog.intance && MessageDialog.intance.isopen ||Cavemessage.intance && Cavemessage.intance.isopen || CavemessageDailog.intance && (CavemessageDailog.intance.isopen || CavemessageDailog.intance.isPlaying) || Cavemessage.intance && (Cavemessage.intance.isopen || Cavemessage.intance.isPlaying) || CaveExitDoorMessage.intance && (CaveExitDoorMessage.intance.isopen || CaveExitDoorMessage.intance.isPlaying)) {
            return true;
        }
        else if(GameManager.intance.showingScreen){
            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Marks a pending teleport arrival. PlayerAwake and Update read it, and Update and
    /// teleportInEffect clear it once the player is placed.
    /// </summary>
    public bool teleporting;
    public GameObject teleportEffectPrefab;
    public GameObject teleportEffectObject;

    /// <summary>
    /// Moves the player to (xPos, yPos, 0) and spawns the effect. With setting false, the effect
    /// appears at the old position before the move; with setting true, at the new position after
    /// it. The camera follows only when setting is true.
    /// </summary>
    public void startTeleportEffect(bool setting,float xPos, float yPos) {
        if (!setting) {
            teleportEffectObject = Instantiate(teleportEffectPrefab, transform.position, transform.rotation);     
        }
        CameraController.intance.isFollowing = setting;
        transform.position = new Vector3(xPos, yPos, 0);
        if (setting) {

            teleportEffectObject = Instantiate(teleportEffectPrefab, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Finishes a teleport arrival started by Update. It waits for any GameManager screen to close,
    /// plays TeleportAudio, and waits one second. It then moves the player onto the spawn point
    /// with the effect, restores camera following, and clears the spawn point and teleporting. The
    /// spawn point is read after both waits, so it must still be set then.
    /// </summary>
    public IEnumerator teleportInEffect() {
        yield return new WaitUntil(() => GameManager.intance.showingScreen == false);
        GameObject.Find("TeleportAudio").GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(1f);
        intance.startTeleportEffect(true, SaveSystem.m_playerSpawnpoint.transform.position.x, SaveSystem.m_playerSpawnpoint.transform.position.y);
        CameraController.intance.isFollowing = true;
        SaveSystem.m_playerSpawnpoint = null;
        teleporting = false;
    }

    /// <summary>
    /// Lists the scenes where a pending teleport skips the arrival effect and Update places the
    /// player at the spawn point directly.
    /// </summary>
    public bool checkTeleportScene() {
        return SceneManager.GetActiveScene().name == "01SpaceShipFlightdeck" || SceneManager.GetActiveScene().name == "02FarmingArea" || SceneManager.GetActiveScene().name == "EarthFarm";
    }
}
