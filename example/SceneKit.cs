using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the scene builders share.</summary>
public static partial class Scenes
{
    /// <summary>A new scene object, under parent when given.</summary>
    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>A new object holding one component of type T.</summary>
    static T Add<T>(string name, Transform parent = null, string tag = null) where T : Component
    {
        return Obj(name, parent, tag).AddComponent<T>();
    }

    /// <summary>A UI text with its content.</summary>
    static Text UiText(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>A blank sprite (art is not shipped).</summary>
    static Sprite Blank(string name = "blank")
    {
        return new Sprite { name = name };
    }

    /// <summary>A text that txtTranslate switches between English and Portuguese.</summary>
    static Text Translated(string name, Transform parent, string ing, string pt)
    {
        Text t = UiText(name, parent);
        txtTranslate tr = t.gameObject.AddComponent<txtTranslate>();
        tr.txt = t;
        tr.ing = ing;
        tr.pt = pt;
        return t;
    }

    /// <summary>The in-game/menu leaderboard: LeaderboardPainel on the panel, a title and ten rows of
    /// rank, name, score and avatar.</summary>
    static RectTransform LeaderboardPanel(Transform parent)
    {
        RectTransform panel = Panel("leaderboard", parent);
        LeaderboardPainel lp = panel.gameObject.AddComponent<LeaderboardPainel>();
        lp.LeaderboardTitle = UiText("title", panel);
        for (int i = 0; i < 10; i++)
        {
            Transform row = Obj("row" + i, panel).transform;
            lp.txt_rank[i] = UiText("rank", row);
            lp.txt_name[i] = UiText("name", row);
            lp.txt_score[i] = UiText("score", row);
            lp.img_avatar[i] = Add<Image>("avatar", row);
        }
        return panel;
    }

    /// <summary>The music and the sounds, their volumes kept by musicConfig and soundConfig (in real time
    /// while the options are open).</summary>
    static void AudioConfig()
    {
        musicConfig music = Add<musicConfig>("music");
        music._audio = music.gameObject.AddComponent<AudioSource>();
        music._audio.loop = true;
        music.realTime = true;
        soundConfig sound = Add<soundConfig>("sounds");
        sound._audio = sound.gameObject.AddComponent<AudioSource>();
        sound.realTime = true;
    }

    /// <summary>Stands in for a UI Button wired in the scene file: a mouse click (Mouse0) within 100 x 15
    /// pixels of its screen position calls onClick.</summary>
    class Click : MonoBehaviour
    {
        public Action onClick;

        void Update()
        {
            Vector3 d = Input.mousePosition - transform.position;
            if (Input.GetKeyDown(KeyCode.Mouse0) && Math.Abs(d.x) <= 100 && Math.Abs(d.y) <= 15) onClick();
        }
    }

    /// <summary>Makes a UI element at screen position (x, y) clickable.</summary>
    static void Clickable(GameObject go, float x, float y, Action onClick)
    {
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<Click>().onClick = onClick;
    }
}
