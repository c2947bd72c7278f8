using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine and Steam stand-ins are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and Steam, with the example's build list installed and the
/// random numbers seeded, and keeps what the game printed.
/// </summary>
public abstract class TestKit : IDisposable
{
    protected readonly List<string> printed = new List<string>();

    protected TestKit()
    {
        Host.Reset();
        SteamHost.Reset();
        Scenes.Install();
        UnityEngine.Random.InitState(1);
        Host.Output = line => { lock (printed) printed.Add(line); };
    }

    public void Dispose()
    {
        Host.Output = Console.WriteLine;
    }

    protected static string SceneName => SceneManager.GetActiveScene().name;

    /// <summary>The first live component of type T in the scene (inactive objects too).</summary>
    protected static T Find<T>() where T : Component =>
        Host.SceneObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    protected static GameObject Named(string name) =>
        Host.SceneObjects().FirstOrDefault(g => g.name == name);

    /// <summary>Runs frames until the condition holds; fails after maxFrames.</summary>
    protected static void Until(Func<bool> condition, int maxFrames, string what)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return;
            Host.Frames(1);
        }
        Assert.True(condition(), what + " did not happen within " + maxFrames + " frames");
    }

    /// <summary>The lines the scripts printed as errors (exceptions caught by the engine).</summary>
    protected string[] Errors()
    {
        lock (printed) return printed.Where(l => l.StartsWith("[error]")).ToArray();
    }
}
