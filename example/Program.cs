/*
 * Sets up the build list, a Steam user and six other players on both leaderboards, loads the
 * starting scene, then turns each line of standard input into words and runs it as one command.
 * Commands either drive input through Host (keys, axes, mouse), advance frames through Frames, or
 * print what the active scene holds. The aimed field is shared by the mouse, aim and Frames paths:
 * once aim sets it, Aim re-projects that world point to the screen before every frame so camera
 * movement does not drift the cursor, and mouse clears it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// `dotnet run --project example [-- SCENE]`: starts at the splash (or SCENE), then reads commands from
/// standard input, one a line, until EOF or Application.Quit.
/// </summary>
static class Program
{
    const string Hint = "commands: press KEY | hold KEY | release KEY | axis NAME VALUE | mouse X Y | aim X Y | wait N | show | where NAME | prefs";

    /// <summary>The world point that `aim` keeps the mouse on, frame by frame, until the next `mouse`.</summary>
    static Vector2? aimed;

    static void Main(string[] args)
    {
        Scenes.Install();
        SteamHost.SetUser(76561198000000001UL, "Player");
        // Other players' scores, as their uploads would leave them on both boards.
        string[] others = { "Ana", "Bruno", "Carla", "Davi", "Elisa", "Fabio" };
        for (int i = 0; i < others.Length; i++)
        {
            // Each player gets the same id on both boards; the scores double per player, so the
            // single-player board holds 15, 30, 60, 120, 240 and 480 and the arcade board 30 up to
            // 960.
            SteamHost.AddEntry("_singlePlayerLeaderboard", 76561198000000100UL + (ulong)i, others[i], 15 << i);
            SteamHost.AddEntry("_arcadeLeaderboard", 76561198000000100UL + (ulong)i, others[i], 30 << i);
        }
        Host.LoadScene(args.Length > 0 ? args[0] : "splash");
        string line;
        // QuitRequested is checked before each read, so input after Application.Quit is left
        // unread.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    static void Run(string[] w)
    {
        // A blank line splits into no words and is ignored without printing the hint.
        if (w.Length == 0) return;
        switch (w[0])
        {
            // The key is down for exactly one frame, run with callbacks and aim, then up again;
            // hold and release instead leave it set across later waits.
            case "press" when w.Length == 2 && Key(w[1], out KeyCode k): Host.SetKey(k, true); Frames(1); Host.SetKey(k, false); break;
            case "hold" when w.Length == 2 && Key(w[1], out KeyCode k): Host.SetKey(k, true); break;
            case "release" when w.Length == 2 && Key(w[1], out KeyCode k): Host.SetKey(k, false); break;
            // Every word between the command and the last one forms the axis name, so "axis Mouse
            // ScrollWheel 0.5" sets "Mouse ScrollWheel" to 0.5.
            case "axis" when w.Length >= 3 && Num(w[^1], out float v): Host.SetAxis(string.Join(" ", w[1..^1]), v); break;
            // Clearing aimed stops Frames from moving the mouse back to the old aim point.
            case "mouse" when w.Length == 3 && Num(w[1], out float x) && Num(w[2], out float y): aimed = null; Host.SetMouse(new Vector3(x, y, 0)); break;
            case "aim" when w.Length == 3 && Num(w[1], out float x) && Num(w[2], out float y): aimed = new Vector2(x, y); Aim(); break;
            // Zero or a negative count runs no frames.
            case "wait" when w.Length == 2 && int.TryParse(w[1], out int n): Frames(n); break;
            case "show" when w.Length == 1: Show(); break;
            case "where" when w.Length >= 2: Where(string.Join(" ", w[1..])); break;
            case "prefs" when w.Length == 1: foreach (string p in PlayerPrefs.List()) Host.Print(p); break;
            // A known command with the wrong word count or an unparsable number fails its when
            // guard and also lands here.
            default: Host.Print(Hint); break;
        }
    }

    /// <summary>Runs frames as the engine would, with SteamManager's RunCallbacks after each, the mouse kept on
    /// the aimed point.</summary>
    static void Frames(int n)
    {
        // The loop stops early if a frame requests quit, so "wait 1000" can end after fewer
        // frames.
        for (int i = 0; i < n && !Host.QuitRequested; i++)
        {
            // Re-aiming before each frame follows where the camera moved during the previous one.
            Aim();
            Host.Frames(1);
            SteamAPI.RunCallbacks();
        }
    }

    /// <summary>Puts the mouse over the aimed world point through the main camera as it stands now.</summary>
    static void Aim()
    {
        GameObject cam = GameObject.FindWithTag("MainCamera");
        // With nothing aimed, or no live main camera, the mouse is left where it is.
        if (aimed == null || !cam) return;
        // World units per pixel, since the orthographic size is half the view height: size 5 on a
        // 600-pixel screen gives 10 / 600, about 0.0167.
        float k = 2 * cam.GetComponent<Camera>().orthographicSize / Screen.height;
        // Offset from the camera centre in pixels; aiming at (3, 1) with the camera at (1, 1)
        // gives (120, 0), which on an 800 by 600 screen puts the mouse at (520, 300).
        Vector2 d = (aimed.Value - (Vector2)cam.transform.position) / k;
        Host.SetMouse(new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, 0));
    }

    /// <summary>
    /// Enum.TryParse ignores case and accepts numeric strings, and IsDefined rejects numbers that
    /// name no KeyCode.
    /// </summary>
    static bool Key(string s, out KeyCode k) => Enum.TryParse(s, true, out k) && Enum.IsDefined(k);
    /// <summary>
    /// The invariant culture makes "0.5" parse the same in any locale.
    /// </summary>
    static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

    /// <summary>The scene, its visible texts ('>' on the selected button, colour when not white), the sprites
    /// of its images, and its active objects counted by name.</summary>
    static void Show()
    {
        List<GameObject> active = Host.SceneObjects().Where(g => g.activeInHierarchy).ToList();
        var texts = new List<string>();
        var images = new List<string>();
        foreach (GameObject g in active)
        {
            foreach (Text t in g.GetComponents<Text>())
            {
                if (!t.enabled || string.IsNullOrEmpty(t.text)) continue;
                button b = g.transform.parent ? g.transform.parent.GetComponent<button>() : null;
                // A text is marked selected only when it is the first Text under a button whose
                // image shows that button's onButton sprite.
                bool selected = b && b.GetComponentInChildren<Text>() == t && b.GetComponent<Image>().sprite == b.onButton;
                texts.Add((selected ? ">" : "") + t.text + (t.color == Color.white ? "" : " (" + ColorName(t.color) + ")"));
            }
            foreach (TextMesh m in g.GetComponents<TextMesh>())
                if (!string.IsNullOrEmpty(m.text)) texts.Add(m.text);
            foreach (Image i in g.GetComponents<Image>())
                if (i.enabled && i.sprite && !g.GetComponent<button>()) images.Add(g.name + "=" + i.sprite.name);
        }
        Host.Print("scene " + SceneManager.GetActiveScene().name);
        Host.Print("texts: " + string.Join(" | ", texts));
        if (images.Count > 0) Host.Print("images: " + string.Join(", ", images));
        // Objects sharing a name are counted together, so three active "coin" objects print as
        // "coin x3".
        Host.Print("objects: " + string.Join(", ", active.GroupBy(g => g.name).Select(n => n.Count() > 1 ? n.Key + " x" + n.Count() : n.Key)));

        // What only a screen or a speaker would show.
        PlayerController player = PlayerController.instance;
        if (player) Host.Print("player " + At(player.gameObject) + ", tag " + player.tag);
        CameraController rig = CameraController.instance;
        // The hit overlay is reported only while the colour effect's alpha is above zero.
        if (rig) Host.Print("camera " + At(rig._camera.gameObject) + (rig.isShake ? ", shaking" : "") + (rig.colorEffect.a > 0 ? ", hit overlay " + rig.colorEffect.a : "")
            + (active.Any(g => g.name == "miniMap" && g.GetComponent<Camera>().enabled) ? ", minimap on" : ""));
        var audio = active.SelectMany(g => g.GetComponents<musicConfig>()).Select(m => "music " + m._audio.volume)
            .Concat(active.SelectMany(g => g.GetComponents<soundConfig>()).Select(s => "sounds " + s._audio.volume)).ToList();
        if (audio.Count > 0) Host.Print("audio: " + string.Join(", ", audio));
        foreach (GameObject g in active.Where(g => g.GetComponent<Scrollbar>())) Host.Print("scrollbar " + g.GetComponent<Scrollbar>().value.ToString("0.00", CultureInfo.InvariantCulture));
        if (SteamHost.Achievements.Count > 0) Host.Print("achievements: " + string.Join(", ", SteamHost.Achievements));
    }

    /// <summary>Each active object of that name: position, sprite, light range and the Animator bools that are set.</summary>
    static void Where(string name)
    {
        // Each active object with that exact name gets its own line.
        foreach (GameObject g in Host.SceneObjects().Where(g => g.name == name && g.activeInHierarchy))
        {
            SpriteRenderer sprite = g.GetComponentInChildren<SpriteRenderer>();
            Light light = g.GetComponentInChildren<Light>();
            Animator anim = g.GetComponentInChildren<Animator>();
            Host.Print(name + " " + At(g) + (sprite && sprite.sprite ? ", sprite " + sprite.sprite.name : "") + (light ? ", light " + light.range.ToString("0.00", CultureInfo.InvariantCulture) : "")
                + (anim && Host.BoolsSet(anim).Any() ? ", " + string.Join(" ", Host.BoolsSet(anim)) : ""));
        }
    }

    static string At(GameObject g) => string.Format(CultureInfo.InvariantCulture, "at {0:0.00}, {1:0.00}", g.transform.position.x, g.transform.position.y);

    static string ColorName(Color c)
    {
        // Matching is by exact equality with Unity's named colours; any other colour prints its
        // raw components.
        foreach (var (name, named) in new[] { ("red", Color.red), ("yellow", Color.yellow), ("gray", Color.gray), ("cyan", Color.cyan), ("blue", Color.blue), ("black", Color.black), ("green", Color.green) })
            if (c == named) return name;
        return c.ToString();
    }
}
