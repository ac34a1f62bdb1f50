// The rod's water and canvases: the farm's pond (a "Water" collider on the Water layer, right of the plot) and the
// player's FishingTool wired as its prefab holds it: the bite bar, the timing mini-game, the fish info popup, and the
// scene's fish, treasure and other-item lists.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Unity's built-in Water layer: the rod's raycast mask.</summary>
    const int WaterLayer = 4;

    /// <summary>The scene's catches: the treasure and the other items the rod pulls up (Resources paths).</summary>
    public static readonly string[] FishingTreasure = { "Rock\\Goldbar", "Rock\\Sliverbar", "Plant\\Collectable\\MoonCrystal" };
    public static readonly string[] FishingOther = { "Rock\\Wood", "Rock\\Stone", "Plant\\Collectable\\BlueShroom" };

    /// <summary>The pond: cells 11..16 × -8..-1, right of the farm plot.</summary>
    static void Pond()
    {
        GameObject pond = Make("Pond", typeof(BoxCollider2D));
        (pond.tag, pond.layer) = ("Water", WaterLayer);
        pond.GetComponent<BoxCollider2D>().isTrigger = true;
        (pond.GetComponent<BoxCollider2D>().offset, pond.GetComponent<BoxCollider2D>().size) = (new Vector2(14, -4), new Vector2(6, 8));
    }

    /// <summary>Called from GameScene with the player's rod.</summary>
    static void FishingRod(FishingTool rod)
    {
        rod.gameObject.AddComponent<AudioSource>();
        rod.FishingControlCanvas.gameObject.AddComponent<AudioSource>();
        rod.myMask.value = 1 << WaterLayer;
        rod.PredictionBarFill.transform.SetParent(rod.PredictBar.transform, false);   // the bite bar fills inside PredictBar
        GameObject control = rod.fishingControl;
        control.AddComponent<AudioSource>();   // the miss sound, on HitRegion's parent
        foreach (Component part in new Component[] { rod.slidingDot.transform, rod.HitArea.transform, rod.HitRegion.transform, rod.HitIndicator.transform, rod.HitCountText })
            part.transform.SetParent(control.transform, false);
        rod.HitRegion.AddComponent<AudioSource>();
        Make("Left", rod.HitRegion.transform).transform.localPosition = new Vector3(-1, 0, 0);
        Make("Right", rod.HitRegion.transform).transform.localPosition = new Vector3(1, 0, 0);
        rod.HitIndicator.AddComponent<Image>();
        for (int i = 0; i < 5; i++) Make("Hit" + i, rod.HitArea.transform, typeof(Image));
        rod.FishInfoCanvas.name = "CanvasFishInfo";
        foreach (Component part in new Component[] { rod.FishImg, rod.FishLengthText, rod.FishNameText })
            part.transform.SetParent(rod.FishInfoCanvas.transform, false);
        foreach (GameObject hidden in new[] { control, rod.PredictBar, rod.PredictBarBg, rod.PredictionIconBG, rod.FishInfoCanvas }) hidden.SetActive(false);
        List<GameObject> Load(IEnumerable<string> paths) => paths.Select(p => Resources.Load<GameObject>(p)).ToList();
        List<GameObject> Fish(int kind) => Load(Catalogue.Fish[kind].fish.Select(f => "Fishing\\Fish\\" + Catalogue.Fish[kind].kind + "\\" + f.id));
        (rod.BaitFishes, rod.AngleFishes, rod.PresatoryFishes) = (Fish(0), Fish(1), Fish(2));
        (rod.Treasure, rod.OtherItems) = (Load(FishingTreasure), Load(FishingOther));
    }
}
