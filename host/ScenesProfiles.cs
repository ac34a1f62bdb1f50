// The profiles' scenes and steps: the Continue screen (one entry a saved profile), the title menu's Continue and
// Resume as the player clicks them, and the game scene's pieces that New Game from inside the game resets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Title menu, Continue, then the entry that shows name; false when the screen has none.</summary>
    public static bool Continue(string name)
    {
        Click("Continue");
        RunUntil(() => UnityEngine.Object.FindObjectOfType<PopulatePlayerList>() != null);
        EngineLoop.Run(2);
        Text entry = Showing(name);
        if (entry == null)
        {
            Console.WriteLine("No profile " + name + " on the Continue screen");
            return false;
        }
        entry.GetComponentInParent<Button>().onClick.Invoke();
        RunUntil(() => SceneManager.GetActiveScene().name != "ContinueGame");
        EngineLoop.Run(2);
        return true;
    }

    /// <summary>Title menu, Resume: the saved scene when the saved location names one.</summary>
    public static void Resume()
    {
        Click("Resume");
        RunUntil(() => SceneManager.GetActiveScene().name != "MenuScreen");
        EngineLoop.Run(2);
    }

    /// <summary>The uGUI text on screen that reads text.</summary>
    public static Text Showing(string text) => UnityEngine.Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.text == text);

    static void ContinueScreen()
    {
        Make("menuclick", typeof(AudioSource), typeof(menuclick));
        Fill(Make("PlayerDataManager", typeof(PlayerDataManager)).GetComponent<PlayerDataManager>());
        ContinueGame screen = Make("ContinueGame", typeof(ContinueGame)).GetComponent<ContinueGame>();
        screen.m_blackScreenCover = Make("BlackScene", typeof(RectTransform), typeof(Image), typeof(Fadeimagesprite)).GetComponent<Fadeimagesprite>();
        screen.m_blackScreenCover.GetComponent<Image>().color = Color.clear;
        Fill(screen);
        PopulatePlayerList list = Make("Content", Make("Scroll View", typeof(RectTransform)).transform, typeof(RectTransform), typeof(PopulatePlayerList)).GetComponent<PopulatePlayerList>();
        list.prefab = Resources.Load<GameObject>("UI\\PlayerEntry");
        Fill(list);
        Button("Back", screen.backBtn);
    }

    /// <summary>The game scene's pieces the profiles' jobs reach: the player prefab the camera spawns on a continued
    /// game, the map the player looks up while a scene change pauses the game, the New Game button
    /// (NewGame.StartNewGame), the 3D printer's screen and the random items (five of the collectables in five of the
    /// rooms).</summary>
    static void GameSceneProfiles(CameraController camera)
    {
        camera.PlayerPrefab = Resources.Load<GameObject>("PlayerPrefab");
        Fill(Make("MapGPS", typeof(UIPanel), typeof(TweenAlpha), typeof(MapGPS)).GetComponent<MapGPS>()).GetComponent<TweenAlpha>().enabled = false;
        Button("NewGameButton", Fill(Make("NewGame", typeof(NewGame)).GetComponent<NewGame>()).StartNewGame);
        Printer3DUI printer = Make("Printer3DUI", typeof(UIPanel), typeof(TweenAlpha), typeof(Printer3DUI)).GetComponent<Printer3DUI>();
        printer.popUpTween = printer.GetComponent<TweenAlpha>();
        printer.popUpTween.enabled = false;
        PrinterScreen(printer);
        Fill(printer);
        RandomItem random = Make("RandomItem", typeof(RandomItem)).GetComponent<RandomItem>();
        random.GameObjectList = new[] { "RedShroom", "BlueShroom", "OrangeShroom", "SpaceBattery", "StarCore", "MoonCrystal" }
            .Select(id => Resources.Load<GameObject>("Plant\\Collectable\\" + id)).ToList();
        random.Scenelist = new[] { "ARMOR", "BEACH", "FARM", "GENERAL", "GIRLS", "GUYS", "SEEDS" }.ToList();
        Fill(random);
    }
}
