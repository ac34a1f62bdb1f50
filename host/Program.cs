// The start: plays the engine's part for the scenes it passes through (title menu, name entry, the Continue screen,
// the game scenes), steps the frame loop and gives the input its command line asks for: a stretch of play, or the
// lines of an input file (InputFile).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
        string seed = Environment.GetEnvironmentVariable("GAME_SEED");
        if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
        Scenes.Register();
        SceneManager.LoadScene("MenuScreen");
        EngineLoop.Run(2);
        string mode = args.Length > 0 ? args[0] : "";
        if (mode == "new" || mode == "story" || mode == "continue" || mode == "resume")
        {
            string name = args.Length > 1 ? args[1] : "";
            if (mode == "resume") Scenes.Resume();
            else if (!(mode == "continue" ? Scenes.Continue(name) : Scenes.NewGame(name, mode == "story"))) return 1;
            string file = mode == "resume" ? (args.Length > 1 ? args[1] : null) : (args.Length > 2 ? args[2] : null);
            if (file != null)
            {
                if (!InputFile.Run(file)) return 1;
            }
            else EngineLoop.Run(Scenes.PlayFrames);
            Scenes.Report();   // before the quit destroys the scene and what it kept
            Application.Quit();
        }
        else
        {
            MainLoad menu = UnityEngine.Object.FindObjectOfType<MainLoad>();
            Console.WriteLine("Continue: " + (menu.continues.GetComponent<UnityEngine.UI.Button>().enabled ? "enabled" : "disabled")
                + ", Resume: " + (menu.resume.GetComponent<UnityEngine.UI.Button>().enabled ? "enabled" : "disabled"));
            Scenes.Report();
        }
        return EngineLoop.errors.Count == 0 ? 0 : 2;
    }
}
