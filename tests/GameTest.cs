using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, on fresh saved progress in a temp folder, with
// what the stand-ins log kept in `log`.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    static GameTest() => Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "platformer-tests"));

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.isSupported = true;
        Advertisement.isInitialized = false;
        Console.SetOut(log);
    }

    public void Dispose() => Console.SetOut(console);

    protected static void Start(string scene = null)
    {
        Scenes.Start();
        Engine.Frame();
        if (scene == null) return;
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static void Click(string name) => Program.Click(name);
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Scene => SceneManager.GetActiveScene().name;
}
