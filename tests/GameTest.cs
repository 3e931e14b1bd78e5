using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh from play/'s scenes, with a save folder of its own, and acts as a
/// player through play/'s commands. What the game prints (sounds, ads, links) is in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string saves = Directory.CreateTempSubdirectory("egg-runner-tests").FullName;

    static GameTest() => Scenes.Register();

    protected GameTest()
    {
        // What a previous test kept across loads goes too, so each test launches as a new player.
        Time.timeScale = 1;
        if (AdManager.instance != null) Object.Destroy(AdManager.instance.gameObject);
        if (BackgroundLoop.Instance != null) Object.Destroy(BackgroundLoop.Instance.gameObject);
        Engine.Frame();
        AdManager.instance = null;
        BackgroundLoop.Instance = null;
        BackgroundLoop.gameState = 0;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saves);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Engine.Errors.Clear();
        Console.SetOut(Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(saves, true);
        Assert.Empty(Engine.Errors);
    }

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>Steers along the road with GoLeft and GoRight, toward the nearest road piece ahead.</summary>
    protected static void Drive(float seconds)
    {
        var character = Find<CharacterController>();
        for (int frame = 0; frame < seconds / 0.02f; frame++)
        {
            Vector3 at = character.transform.position;
            Vector3 next = Tagged("Platform").Select(p => p.transform.position).Where(p => p.z > at.z).OrderBy(p => p.z).First();
            if (next.x < at.x) character.GoLeft(); else character.GoRight();
            Engine.Frame();
        }
    }
}
