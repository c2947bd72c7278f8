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
    const string Hint = "commands: press KEY | hold KEY | release KEY | axis NAME VALUE | mouse X Y | wait N | show | prefs";

    static void Main(string[] args)
    {
        Scenes.Install();
        SteamHost.SetUser(76561198000000001UL, "Player");
        Host.LoadScene(args.Length > 0 ? args[0] : "splash");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    static void Run(string[] w)
    {
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "press" when w.Length == 2 && Key(w[1], out KeyCode k): Host.Press(k); break;
            case "hold" when w.Length == 2 && Key(w[1], out KeyCode k): Host.SetKey(k, true); break;
            case "release" when w.Length == 2 && Key(w[1], out KeyCode k): Host.SetKey(k, false); break;
            case "axis" when w.Length >= 3 && Num(w[^1], out float v): Host.SetAxis(string.Join(" ", w[1..^1]), v); break;
            case "mouse" when w.Length == 3 && Num(w[1], out float x) && Num(w[2], out float y): Host.SetMouse(new Vector3(x, y, 0)); break;
            case "wait" when w.Length == 2 && int.TryParse(w[1], out int n): Host.Frames(n); break;
            case "show" when w.Length == 1: Show(); break;
            case "prefs" when w.Length == 1: foreach (string p in PlayerPrefs.List()) Host.Print(p); break;
            default: Host.Print(Hint); break;
        }
    }

    static bool Key(string s, out KeyCode k) => Enum.TryParse(s, true, out k) && Enum.IsDefined(k);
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
        Host.Print("objects: " + string.Join(", ", active.GroupBy(g => g.name).Select(n => n.Count() > 1 ? n.Key + " x" + n.Count() : n.Key)));
    }

    static string ColorName(Color c)
    {
        foreach (var (name, named) in new[] { ("red", Color.red), ("yellow", Color.yellow), ("gray", Color.gray), ("cyan", Color.cyan), ("blue", Color.blue), ("black", Color.black), ("green", Color.green) })
            if (c == named) return name;
        return c.ToString();
    }
}
