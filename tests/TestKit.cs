using System;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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

    public virtual void Dispose()
    {
        Host.Output = Console.WriteLine;
        Assert.Empty(Errors());
    }

    protected static PlayerController Player => PlayerController.instance;
    protected static GameManager Game => GameManager.instance;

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

    /// <summary>One push of the stick through a menu: down (+1) or up (-1), then the menu's cooldown.</summary>
    protected static void Step(int down)
    {
        Host.SetAxis("Vertical", -down);
        Host.Frames(1);
        Host.SetAxis("Vertical", 0);
        Host.Frames(8);
    }

    protected static button Highlighted() => Host.SceneObjects().Where(g => g.activeInHierarchy)
        .Select(g => g.GetComponent<button>()).FirstOrDefault(b => b && b.GetComponent<Image>().sprite == b.onButton);

    /// <summary>Moves down until the button (by English text or object name) is highlighted, then confirms.</summary>
    protected static void Go(string name)
    {
        for (int i = 0; i < 15 && Highlighted()?.txtIng != name && Highlighted()?.name != name; i++) Step(1);
        Assert.True(Highlighted()?.txtIng == name || Highlighted()?.name == name, name + " not reached");
        Host.Press(KeyCode.Return);
        Host.Frames(1);
    }

    /// <summary>Walks the player with the movement axes until it stands at (x, y).</summary>
    protected static void WalkTo(float x, float y)
    {
        for (int i = 0; i < 600; i++)
        {
            Vector3 d = new Vector3(x, y, 0) - Player.transform.position;
            if (Math.Abs(d.x) < 0.04f && Math.Abs(d.y) < 0.04f) break;
            Host.SetAxis("Horizontal", Math.Abs(d.x) < 0.04f ? 0 : Math.Sign(d.x));
            Host.SetAxis("Vertical", Math.Abs(d.y) < 0.04f ? 0 : Math.Sign(d.y));
            Host.Frames(1);
        }
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        Host.Frames(1);
        Assert.True(Vector2.Distance(Player.transform.position, new Vector2(x, y)) < 0.1f, "player did not reach " + x + ", " + y);
    }
}
