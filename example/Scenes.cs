using System;
using UnityEngine;

/// <summary>
/// The build list and its scenes, built from code as their scene files would be: only the objects,
/// prefabs and fields that their scripts read. Art is blank, audio is empty.
/// </summary>
public static partial class Scenes
{
    public static readonly string[] BuildList = {
        "splash", "MainMenu", "introHistory", "1", "2", "center shop", "arcade_shop",
        "arcade_level_1", "arcade_level_2", "arcade_level_3", "INFINITY_MODE_MENU", "Creditos"
    };

    public static void Install()
    {
        Host.SetBuildList(BuildList, Build);
    }

    static void Build(string name)
    {
        switch (name)
        {
            // each scene builder is added here by the file that holds it
            case "splash": BuildSplash(); break;
            case "MainMenu": BuildMainMenu(); break;
            case "introHistory": BuildIntroHistory(); break;
            case "INFINITY_MODE_MENU": BuildInfinityMenu(); break;
            case "Creditos": BuildCredits(); break;
            case "1": Level(GameManager.gameMode.NORMAL, 0); break;
            case "arcade_level_1": Level(GameManager.gameMode.ARCADE, 1); break;
            case "arcade_level_2": Level(GameManager.gameMode.ARCADE, 2); break;
            case "arcade_level_3": Level(GameManager.gameMode.ARCADE, 3); break;
            case "2": BossArena(); break;
            case "center shop": Shop(GameManager.gameMode.NORMAL); break;
            case "arcade_shop": Shop(GameManager.gameMode.ARCADE); break;
            default: throw new ArgumentException("no builder for scene " + name);
        }
    }
}
