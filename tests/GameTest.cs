using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine with the example's scenes registered: no objects, prefs,
/// input or timers, HOME in a temp folder, English, no ad or permission setting, the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected static readonly string Home = Directory.CreateTempSubdirectory("game-tests").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        Environment.SetEnvironmentVariable("ADS", null);
        Environment.SetEnvironmentVariable("CAMERA_PERMISSION", null);
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Host.Reset();
        // The pool is static in Fruits and would keep the objects of the test before.
        ((List<GameObject>)typeof(Fruits).GetField("pool", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        Scenes.Register();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    protected string Printed => output.ToString();

    protected static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(0.1f);
    }

    protected static Drink EnterGame(int drink)
    {
        Load("Start");
        Game.itemIndex = drink;
        Load("Game");
        return Object.FindObjectOfType<Drink>();
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Named(string name) =>
        Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

    protected static AudioSource Sound(string clip) => SoundController.Instance.src.GetElementAtName(clip);
}
