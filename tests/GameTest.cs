using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

// The engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, on fresh saved progress in a temp folder, with
// the same random draws, and with what the stand-ins log kept in `log`.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    static GameTest() => Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "platformer-tests"));

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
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
    protected static PlayerController Player => PlayerController.instance;
    protected static Vector3 At(string name) => Find(name).transform.position;
    protected static void Put(float x, float y = 0.5f) => Player.transform.position = new Vector3(x, y);
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static int Clones(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name + "(Clone)");
    protected int Lines(string start) => log.ToString().Split('\n').Count(l => l.StartsWith(start));
}
