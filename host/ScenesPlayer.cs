// What the player's jobs look up in every game scene besides the player itself: the grid the aim reads, the
// sounds Player finds by name, the outfit and suit buttons, the debug reward.
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class Scenes
{
    /// <summary>Called at the end of GameScene with its player.</summary>
    static void PlayerScene(Player p)
    {
        GameObject grid = Make("Grid", typeof(Grid), typeof(GridInformation));
        Make("ObjectLayer", grid.transform, typeof(Tilemap), typeof(GridDataManager));
        p.transform.SetParent(Make("PlayerRoot", typeof(AudioSource)).transform, false);   // the level-up sound
        p.gameObject.AddComponent<AudioSource>();   // the hurt sound
        (p._helth, p._energy) = (p.totalPlayerHealth, p.totalPlayerEnergy);   // the prefab's values
        foreach (var pips in new[] { p.CollectSprite, p.FramingSprite, p.FishingSprite })   // a skill's eight level pips
            for (int i = 0; i < 8; i++) pips.Add(Make("Pip" + i, p.transform, typeof(UI2DSprite)).GetComponent<UI2DSprite>());
        foreach (FieldInfo f in typeof(Player).GetFields())   // the cave level gates start shut
            if (f.Name.StartsWith("Level")) ((GameObject)f.GetValue(p)).SetActive(false);
        p.healthBeep = Make("PlayerPanel", typeof(AudioSource)).GetComponent<AudioSource>();
        Make("FaintSound", typeof(AudioSource));
        foreach (string race in new[] { "ZORES", "TRADER", "WEEDLE", "FRISHIES" }) Make("GAIN-" + race, typeof(ParticleSystem));   // a pickup's reputation effect
        Make("Reward_10k", typeof(Reward_10k));

        // The outfit: a part button picks the part a suit button then dresses on the animated parts.
        EventDelegate.Add(p.Hair_Button.gameObject.AddComponent<UIButton>().onClick, p.ChangeHead);
        EventDelegate.Add(p.Body_Button.gameObject.AddComponent<UIButton>().onClick, p.ChangeShirt);
        EventDelegate.Add(p.Pant_Button.gameObject.AddComponent<UIButton>().onClick, p.ChangePant);
        EventDelegate.Add(p.Boot_Button.gameObject.AddComponent<UIButton>().onClick, p.ChangeBoot);
        Playerdress dress = p.GetComponent<Playerdress>();
        (dress.Hair_controller, dress.Body_controller, dress.Pant_controller, dress.Boot_controller) = (Part("head"), Part("body"), Part("pant"), Part("boot"));
        FieldInfo[] fields = typeof(Playerdress).GetFields();
        foreach (FieldInfo f in fields)
            if (f.FieldType == typeof(RuntimeAnimatorController)) f.SetValue(dress, new RuntimeAnimatorController { name = f.Name });
        playerDressController suits = Make("DressMenu", typeof(playerDressController)).GetComponent<playerDressController>();
        suits.suitButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            suits.suitButtons[i] = Make("Suit" + i, suits.transform, typeof(BoxCollider), typeof(UISprite), typeof(Playerdress));
            Playerdress suit = suits.suitButtons[i].GetComponent<Playerdress>();
            foreach (FieldInfo f in fields) f.SetValue(suit, f.GetValue(dress));
            suit.value = i;
            for (int c = 0; c < 4; c++) Make("Part" + c, suit.transform);
        }
    }

    static Animator Part(string name) => GameObject.Find(name).GetComponent<Animator>();
}
