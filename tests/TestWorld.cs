using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with the host's scenes and prefab catalogue, and an empty data folder, for each test: the
/// engine is one static world.</summary>
public abstract class TestWorld : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected TestWorld()
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Application.quitRequested = false;
        GameManager.isMenuOpen = GameManager.isGamePause = false;   // as the game starts
        DayCycle.RainTime = false;   // a static a rainy day of an earlier test leaves set
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
