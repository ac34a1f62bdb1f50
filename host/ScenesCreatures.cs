// Walking NPCs and creatures: in SEEDS a walker on its path nodes (NpcWalk, PathNode) and a rover on its waypoints
// (AutoWalk, splineMove); the woods (Forest, spawn point Entrance) with an enemy spawner and its two enemies, a
// wandering critter (WalkAI) inside a fence, a ship crossing the sky, CropDemo's change-season button, the Steam
// name (steamControl) and the player prefab's controller.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The windows NpcWalk asks whether they are open, besides the game scene's dialogs.</summary>
    static void Windows()
    {
        foreach (Type window in new[] { typeof(FrogUI), typeof(WineUI), typeof(CrocodileUI), typeof(Cavemessage) })
        {
            GameObject panel = Make(window.Name, typeof(UIPanel), typeof(TweenAlpha), window);
            panel.GetComponent<TweenAlpha>().enabled = false;
            (window.GetField("popUpTween") ?? window.GetField("tweener"))?.SetValue(panel.GetComponent(window), panel.GetComponent<TweenAlpha>());
            Fill((MonoBehaviour)panel.GetComponent(window));
        }
    }

    static GameObject Node(string name, Transform parent, float x, float y, params Type[] components)
    {
        GameObject node = Make(name, parent, components);
        node.transform.position = new Vector3(x, y, 0);
        return node;
    }

    /// <summary>Called from Seeds: the walker goes right from (0, -7); the node at (3, -7) sends it on or back at
    /// random, the ends (0, -7) and (5, -7) back, each after a random wait. The rover loops over three waypoints.</summary>
    static void SeedsWalkers()
    {
        Windows();
        GameObject path = Make("WalkerPath");
        Vector3 left = -Vector3.right;
        foreach (var (name, x, from, to) in new[] { ("West", 0f, left, new[] { Vector3.right }), ("Middle", 3f, Vector3.right, new[] { Vector3.right, left }), ("East", 5f, Vector3.right, new[] { left }) })
        {
            GameObject node = Node(name, path.transform, x, -7, typeof(BoxCollider2D), typeof(PathNode));
            (node.tag, node.GetComponent<BoxCollider2D>().isTrigger, node.GetComponent<BoxCollider2D>().size) = ("Path", true, new Vector2(0.2f, 0.2f));
            (node.GetComponent<PathNode>().dirToCheck, node.GetComponent<PathNode>().moveDir, node.GetComponent<PathNode>().waitTime) = (new[] { from }, to, 1);
        }
        GameObject walker = Node("Walker", null, 0.5f, -7, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator), typeof(NpcWalk));
        walker.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        NpcWalk walk = walker.GetComponent<NpcWalk>();
        (walk.pathParent, walk.startDir, walk.anim) = (path, Vector3.right, walker.GetComponent<Animator>());

        GameObject waypoints = Make("RoverPath");
        foreach (var (x, y) in new[] { (1f, -9f), (5f, -9f), (5f, -10f) }) Node("Waypoint", waypoints.transform, x, y);
        GameObject rover = Make("Rover", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SWS.splineMove), typeof(AutoWalk));
        (rover.GetComponent<SWS.splineMove>().pathContainer, rover.GetComponent<SWS.splineMove>().speed) = (waypoints.transform, 1);
        AutoWalk auto = rover.GetComponent<AutoWalk>();
        (auto.spritesUp, auto.spritesLeft, auto.spritesDown, auto.spritesRight) = (Catalogue.Frames(4), Catalogue.Frames(4), Catalogue.Frames(4), Catalogue.Frames(4));
    }

    static void Forest()
    {
        GameScene("Entrance");
        Fill(Make("Selector", typeof(PixelCrushers.DialogueSystem.Wrappers.StandardUISelectorElements)).GetComponent<PixelCrushers.DialogueSystem.StandardUISelectorElements>())
            .useMessageText.uiText = Make("UseMessage", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        GameObject spawner = Make("EnemySpawner", typeof(enemySpawner));
        Fill(spawner.GetComponent<enemySpawner>());
        foreach (var (x, y) in new[] { (8f, -3f), (12f, -7f) })
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Creature\\Enemy"), spawner.transform).transform.position = new Vector3(x, y, 0);

        // The critter's pen, its fence on the Default layer the casts see.
        foreach (var (x, y, w, h) in new[] { (-4f, -9f, 6f, 0.2f), (-4f, -13f, 6f, 0.2f), (-7f, -11f, 0.2f, 4f), (-1f, -11f, 0.2f, 4f) })
            Node("Fence", null, x, y, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(w, h);
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Creature\\Critter")).transform.position = new Vector3(-4, -11, 0);

        shipMove ship = Make("Ship", typeof(Animator), typeof(shipMove)).GetComponent<shipMove>();
        Make("Body", Make("Hull", ship.transform, typeof(SpriteRenderer)).transform, typeof(SpriteRenderer));
        (ship.minMoveTime, ship.maxMoveTime, ship.shipSprites) = (2, 4, Catalogue.Frames(2));
        Button("ChangeSeason", Make("CropDemo", typeof(CropDemo)).GetComponent<CropDemo>().ChangeSession);
        Make("SteamControl", typeof(steamControl));
        Make("PlayerPrefabController", typeof(PlayerPrefabController));
    }
}
