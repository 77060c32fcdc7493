// Test helpers: every test plays the example's scene through the example's host, one at a time,
// with PlayerPrefs in a folder of their own.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    [ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>A new host on a fresh scene 0, after its first frame.</summary>
    public static Host Start(int seed = 1)
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        UnityEngine.Random.InitState(seed);
        var host = new Host();
        host.Start();
        return host;
    }

    /// <summary>A round on seed 3's tower (its first floor solid right of x -0.64), no obstacles near.</summary>
    public static Host Round()
    {
        var host = Start(3);
        host.Do("key Return");
        Place(-0.4f, 0.3f);
        foreach (var box in UnityEngine.Object.FindObjectsOfType<Box>()) UnityEngine.Object.DestroyImmediate(box.gameObject);
        foreach (var crystal in UnityEngine.Object.FindObjectsOfType<Crystal>()) UnityEngine.Object.DestroyImmediate(crystal.gameObject);
        host.Frames(10);
        return host;
    }

    /// <summary>Puts the runner there, at rest.</summary>
    public static void Place(float x, float y)
    {
        Scene.Agent.transform.position = new Vector3(x, y);
        Scene.Agent.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    public static int Count(string sound) => System.Linq.Enumerable.Count(AudioSource.Played, s => s == sound);

    /// <summary>Runs frames until the condition holds, failing after the given number.</summary>
    public static void Until(Host host, Func<bool> condition, int frames = 1000)
    {
        for (int i = 0; i < frames && !condition(); i++) host.Frames(1);
        Assert.True(condition(), "condition not reached in " + frames + " frames");
    }

    /// <summary>What the code writes to standard output while it runs.</summary>
    public static string Output(Action action)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
