// The start: plays the engine's part for the scenes it passes through (title menu, name entry, the first game
// scene), steps the frame loop and gives the input its command line asks for: a stretch of play, or the lines of
// an input file (InputFile).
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
        if (mode == "new" || mode == "story")
        {
            string name = args.Length > 1 ? args[1] : "";
            if (!Scenes.NewGame(name, mode == "story")) return 1;
            if (args.Length > 2)
            {
                if (!InputFile.Run(args[2])) return 1;
            }
            else EngineLoop.Run(Scenes.PlayFrames);
            Application.Quit();
        }
        else
        {
            MainLoad menu = UnityEngine.Object.FindObjectOfType<MainLoad>();
            Console.WriteLine("Continue: " + (menu.continues.GetComponent<UnityEngine.UI.Button>().enabled ? "enabled" : "disabled")
                + ", Resume: " + (menu.resume.GetComponent<UnityEngine.UI.Button>().enabled ? "enabled" : "disabled"));
        }
        Scenes.Report();
        return EngineLoop.errors.Count == 0 ? 0 : 2;
    }
}
