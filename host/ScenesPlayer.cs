// The player as its prefab holds it (PlayerPrefab: the player, its children and the screens it holds), and what the
// player's jobs look up in every game scene besides the player itself: the grid the aim reads, the sounds Player
// finds by name, the suit buttons, the debug reward.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>The engine's part for the player prefab, whichever spawns it (a new game session, or the camera on
/// Continue and Resume): as it wakes it goes under GameManager's kept object, so it lives through scene loads and ends
/// with the game session, and its outfit takes the scene's animated parts. Once GameManager has let the session go
/// (on the title menu) it stops, as what hangs under GameManager goes at the frame's end.</summary>
public class KeptWithSession : MonoBehaviour
{
    void Awake()
    {
        transform.SetParent(GameManager.intance.transform, true);
        Scenes.Outfit(GetComponentInChildren<Playerdress>());
    }

    void Update()
    {
        if (GameManager.intance == null) gameObject.SetActive(false);
    }
}

public static partial class Scenes
{
    /// <summary>The player prefab: PlayerRoot, whose sound is the level-up's, with the player (a feet-sized collider
    /// at its position, the Dialogue System's selector of what it stands at), its parts, tools and rod, the day's light
    /// with its spot on the player, the day summary, the health beep's panel and the cave picker whose levels are the
    /// player's cave gates.</summary>
    public static GameObject PlayerPrefab()
    {
        GameObject root = Make("PlayerRoot", typeof(AudioSource), typeof(KeptWithSession));
        GameObject player = Make("Player", root.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(Playerdress), typeof(Player), typeof(PixelCrushers.DialogueSystem.ProximitySelector));
        player.tag = "Player";
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.25f);
        Player p = player.GetComponent<Player>();
        p.placeLayerMask.value = 1;   // the Default layer the placed objects stand on: a cell with one takes no other
        p.summaryDialog = Make("SummaryDialog", root.transform, typeof(Canvas), typeof(Animator), typeof(DaySummaryDialog));
        p.summaryDialog.GetComponent<Canvas>().enabled = false;
        Fill(p.summaryDialog.GetComponent<DaySummaryDialog>());
        Make("CloseButton", p.summaryDialog.transform, typeof(RectTransform), typeof(Button)).GetComponent<Button>().onClick.AddPersistentListener(p.summaryDialog.GetComponent<DaySummaryDialog>(), "close");
        DayNightLight light = Make("DayNightLight", root.transform, typeof(DayNightLight)).GetComponent<DayNightLight>();
        light.playerSpotlight = Make("PlayerSpotlight", player.transform, typeof(Light));
        Fill(light);
        p.lights = light.playerSpotlight.GetComponent<Light>();
        p.Body = Make("Body", player.transform, typeof(SpriteRenderer));
        p.Hair = Make("Hair", player.transform, typeof(SpriteRenderer));
        p.Pant = Make("Pant", player.transform, typeof(SpriteRenderer));
        p.Boot = Make("Boot", player.transform, typeof(SpriteRenderer));
        p.mineralsSprite = new List<UI2DSprite>();
        p.playerAnimation = new SpriteAnim[5];
        for (int i = 0; i < 5; i++)
        {
            p.mineralsSprite.Add(Make("Mineral" + i, player.transform, typeof(UI2DSprite)).GetComponent<UI2DSprite>());
            p.playerAnimation[i] = Make("Animation" + i, player.transform, typeof(SpriteAnim)).GetComponent<SpriteAnim>();
        }
        p.playerAnimation[2].spritesDown = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };   // the shot's frames
        p.fishingTool = Fill(Make("FishingTool", player.transform, typeof(FishingTool)).GetComponent<FishingTool>());
        UnityEngine.Object.DestroyImmediate(p.fishingTool.ActiveBobber);   // the thrown bobber: none until the rod is cast
        for (int i = 0; i < 3; i++) Make("Dot" + i, p.fishingTool.ThrowDotsContainer.transform);
        FishingRod(p.fishingTool);
        Playerdress dress = Fill(player.GetComponent<Playerdress>());
        foreach (FieldInfo f in typeof(Playerdress).GetFields())
            if (f.FieldType == typeof(RuntimeAnimatorController)) f.SetValue(dress, new RuntimeAnimatorController { name = f.Name });
        Fill(p);
        (p._helth, p._energy) = (p.totalPlayerHealth, p.totalPlayerEnergy);   // the prefab's values
        foreach (var pips in new[] { p.CollectSprite, p.FramingSprite, p.FishingSprite })   // a skill's eight level pips
            for (int i = 0; i < 8; i++) pips.Add(Make("Pip" + i, p.transform, typeof(UI2DSprite)).GetComponent<UI2DSprite>());
        foreach (FieldInfo f in typeof(Player).GetFields())   // the cave level gates start shut
            if (f.Name.StartsWith("Level")) ((GameObject)f.GetValue(p)).SetActive(false);
        p.healthBeep = Make("PlayerPanel", root.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        // The outfit: a part button picks the part a suit button then dresses on the animated parts.
        p.Hair_Button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "ChangeHead"));
        p.Body_Button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "ChangeShirt"));
        p.Pant_Button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "ChangePant"));
        p.Boot_Button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "ChangeBoot"));
        CavePicker(p, root.transform);
        return root;
    }

    /// <summary>Called at the end of GameScene.</summary>
    static void PlayerScene()
    {
        GameObject grid = Make("Grid", typeof(Grid), typeof(GridInformation));
        Make("ObjectLayer", grid.transform, typeof(Tilemap), typeof(GridDataManager));
        Make("FaintSound", typeof(AudioSource));
        foreach (string race in new[] { "ZORES", "TRADER", "WEEDLE", "FRISHIES" }) Make("GAIN-" + race, typeof(ParticleSystem));   // a pickup's reputation effect
        Make("Reward_10k", typeof(Reward_10k));

        // The suit buttons dress the scene's animated parts with the player's outfits.
        Playerdress dress = Resources.Load<GameObject>("PlayerPrefab").GetComponentInChildren<Playerdress>();
        Outfit(UnityEngine.Object.FindObjectOfType<Playerdress>());
        FieldInfo[] fields = typeof(Playerdress).GetFields();
        playerDressController suits = Make("DressMenu", typeof(playerDressController)).GetComponent<playerDressController>();
        suits.suitButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            suits.suitButtons[i] = Make("Suit" + i, suits.transform, typeof(BoxCollider), typeof(UISprite), typeof(Playerdress));
            Playerdress suit = suits.suitButtons[i].GetComponent<Playerdress>();
            foreach (FieldInfo f in fields) f.SetValue(suit, f.GetValue(dress));
            suit.value = i;
            Outfit(suit);
            for (int c = 0; c < 4; c++) Make("Part" + c, suit.transform);
        }
    }

    /// <summary>An outfit (the player's, or a suit button's) on the scene's animated parts.</summary>
    public static void Outfit(Playerdress dress)
    {
        if (dress != null && GameObject.Find("head") != null)
            (dress.Hair_controller, dress.Body_controller, dress.Pant_controller, dress.Boot_controller) = (Part("head"), Part("body"), Part("pant"), Part("boot"));
    }

    static Animator Part(string name) => GameObject.Find(name).GetComponent<Animator>();
}
