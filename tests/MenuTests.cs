using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The splash and the menus (options, bindings, cloud save, arcade and infinity mode), driven as a player
/// would from the example's scenes.</summary>
public class MenuTests : TestKit
{
    readonly string dir = Directory.CreateTempSubdirectory("menutests").FullName;

    public MenuTests() => Host.PersistentDataPath = dir;

    public override void Dispose()
    {
        Directory.Delete(dir, true);
        base.Dispose();
    }

    static void Menu()
    {
        Host.LoadScene("MainMenu");
        Host.Frames(1);
    }

    /// <summary>One push left (-1) or right (+1) on the highlighted option.</summary>
    static void Side(int right)
    {
        Host.SetAxis("Horizontal", right);
        Host.Frames(1);
        Host.SetAxis("Horizontal", 0);
        Host.Frames(8);
    }

    static void Confirm()
    {
        Host.Press(KeyCode.Return);
        Host.Frames(1);
    }

    static Text Label(button b) => b.GetComponentInChildren<Text>();

    static Text ValueOf(string option) => Host.SceneObjects().Select(g => g.GetComponent<button>())
        .First(b => b && b.txtIng == option).gameObject.GetComponentsInChildren<Text>().First(t => t.name == "value");

    static Text Row(string name) => Named(name).GetComponentInChildren<Text>();

    static void OpenController()
    {
        Menu();
        Go("OPTIONS");
        Go("CONTROLLER");
        Host.Frames(12);
    }

    static void Click(float x, float y)
    {
        Host.SetMouse(new Vector3(x, y, 0));
        Host.Press(KeyCode.Mouse0);
        Host.Frames(6);
    }

    // First run writes the defaults; any key fades to the next scene in the build list.
    [Fact]
    public void Splash_FirstRunDefaults_AnyKeyToMainMenu()
    {
        Host.LoadScene("splash");
        Host.Frames(2);
        Assert.Equal((1, 0, 1f, .75f, 1), (PlayerPrefs.GetInt("fullscreen"), PlayerPrefs.GetInt("linguageCode"),
            PlayerPrefs.GetFloat("musicVol"), PlayerPrefs.GetFloat("soundVol"), PlayerPrefs.GetInt("firstPlay")));
        Host.SetKey(KeyCode.Space, true);
        Until(() => SceneName == "MainMenu", 80, "the main menu");
    }

    // Without a key the timers fade on their own, and later runs keep the saved settings.
    [Fact]
    public void Splash_TimersFade_SavedSettingsKept()
    {
        PlayerPrefs.SetInt("firstPlay", 1);
        PlayerPrefs.SetFloat("musicVol", .3f);
        Host.LoadScene("splash");
        Host.Frames(250);
        Assert.Equal("splash", SceneName);
        Until(() => SceneName == "MainMenu", 150, "the main menu");
        Assert.Equal(.3f, PlayerPrefs.GetFloat("musicVol"));
    }

    // The selection moves down and confirm runs CREDITS.
    [Fact]
    public void MainMenu_Credits()
    {
        Menu();
        Go("CREDITS");
        Until(() => SceneName == "Creditos", 5, "the credits");
    }

    // The selection wraps both ways; EXIT quits.
    [Fact]
    public void MainMenu_SelectionWraps()
    {
        Menu();
        Step(-1);
        Assert.Equal("EXIT", Highlighted().txtIng);
        Step(1);
        Assert.Equal("PLAY", Highlighted().txtIng);
        Step(-1);
        Confirm();
        Assert.True(Host.QuitRequested);
    }

    // BACK and the cancel key close the innermost panel: back to the main panel, from the controller panel to the options.
    [Fact]
    public void MainMenu_BackAndCancel()
    {
        Menu();
        Go("PLAY");
        Go("FREE MODE");
        Go("BACK");
        Assert.True(Named("mainMenu").activeSelf && !Named("freeModeMenu").activeSelf);
        Go("PLAY");
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Named("mainMenu").activeSelf && !Named("playMenu").activeSelf);
        Go("OPTIONS");
        Go("CONTROLLER");
        Go("BACK");
        Assert.True(Named("options").activeSelf && !Named("joystickSettings").activeSelf && !Named("mainMenu").activeSelf);
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Named("mainMenu").activeSelf && !Named("options").activeSelf);
    }

    // A new game without a save starts at once: the intro, then story level "1" on a key.
    [Fact]
    public void NewGame_NoSave_IntroThenLevel()
    {
        Menu();
        Go("PLAY");
        Go("NEW GAME");
        Until(() => SceneName == "introHistory", 60, "the intro");
        Assert.Equal((1, 6), (PlayerPrefs.GetInt("sceneSaved"), PlayerPrefs.GetInt("qntLife")));
        Host.SetKey(KeyCode.Space, true);
        Until(() => SceneName == "1", 60, "level 1");
    }

    // With a save, NEW GAME asks first; NO keeps the save, YES starts over.
    [Fact]
    public void NewGame_WithSave_AsksFirst()
    {
        PlayerPrefs.SetInt("savedGame", 1);
        Menu();
        Go("PLAY");
        Go("NEW GAME");
        Assert.True(Named("newGameMenu").activeSelf);
        Go("NO");
        Assert.True(Named("playMenu").activeSelf);
        Go("NEW GAME");
        Go("YES");
        Until(() => SceneName == "introHistory", 60, "the intro");
        Assert.Equal(0, PlayerPrefs.GetInt("savedGame"));
    }

    // CONTINUE is red/gray and does nothing without a save; with one it goes to the shop.
    [Fact]
    public void Continue_OnlyWithSave()
    {
        Menu();
        Go("PLAY");
        Go("CONTINUE");
        Host.Frames(60);
        Assert.Equal(("MainMenu", Color.gray), (SceneName, Label(Highlighted()).color));
        PlayerPrefs.SetInt("savedGame", 1);
        Confirm();
        Assert.Equal(Color.white, Label(Highlighted()).color);
        Until(() => SceneName == "center shop", 60, "the shop");
    }

    // ARCADE is gray and idle without arcadeModeState; with it a new run goes to arcade_shop.
    [Fact]
    public void Arcade_OnlyWithArcadeState()
    {
        Menu();
        Go("PLAY");
        Go("FREE MODE");
        Go("ARCADE");
        Host.Frames(60);
        Assert.Equal(("MainMenu", Color.gray), (SceneName, Label(Highlighted()).color));
        PlayerPrefs.SetInt("arcadeModeState", 1);
        Confirm();
        Until(() => SceneName == "arcade_shop", 60, "the arcade shop");
        Assert.Equal((1500, "arcade_level_1"), (PlayerPrefs.GetInt("qntCoins_arcade"), PlayerPrefs.GetString("nextLevelName_arcade")));
    }

    // INFINITY MODE writes the run; the portal follows the selection; an ambient asks for "INFINITY_" + name.
    [Fact]
    public void InfinityMode_AmbientChoice()
    {
        Menu();
        Go("PLAY");
        Go("FREE MODE");
        Go("INFINITY MODE");
        Until(() => SceneName == "INFINITY_MODE_MENU", 60, "the infinity menu");
        Assert.Equal(6, PlayerPrefs.GetInt("qntLife_infinityMode"));
        Go("DESERT");
        Assert.Equal("portal_DESERT", Named("portal").GetComponent<Image>().sprite.name);
        Until(() => printed.Any(l => l.Contains("'INFINITY_DESERT'")), 60, "INFINITY_DESERT asked");
    }

    // APPLY stores the options and sets the resolution.
    [Fact]
    public void Options_ApplyStores()
    {
        Menu();
        Go("OPTIONS");
        Go("RESOLUTION");
        Side(1);
        Go("APPLY");
        Assert.Equal((1, 1280), (PlayerPrefs.GetInt("resolution"), Screen.width));
        Assert.True(Named("mainMenu").activeSelf);
    }

    // Resolution, language and the volumes wrap both ways.
    [Fact]
    public void Options_WrapAround()
    {
        Menu();
        Go("OPTIONS");
        Go("RESOLUTION");
        Side(-1);
        Assert.Equal("1920x1080", ValueOf("RESOLUTION").text);
        Side(1);
        Assert.Equal("800x600", ValueOf("RESOLUTION").text);
        Go("LANGUAGE");
        Side(-1);
        Assert.Equal("Portugues", ValueOf("LANGUAGE").text);
        Side(1);
        Assert.Equal("English", ValueOf("LANGUAGE").text);
        Go("SOUNDS");
        while (ValueOf("SOUNDS").text != "0%") Side(-1);
        Side(-1);
        Assert.Equal("100%", ValueOf("SOUNDS").text);
    }

    // The music follows the edit at once, CANCEL stores nothing, DEFAULT then APPLY stores the defaults.
    [Fact]
    public void Options_CancelAndDefault()
    {
        PlayerPrefs.SetFloat("musicVol", .5f);
        PlayerPrefs.SetInt("resolution", 9); // saved on a larger screen
        Menu();
        Go("OPTIONS");
        Assert.Equal("1920x1080", ValueOf("RESOLUTION").text);
        Go("MUSIC");
        Side(-1);
        Assert.Equal(.49f, Named("music").GetComponent<AudioSource>().volume, 3);
        Go("CANCEL");
        Assert.Equal(.5f, PlayerPrefs.GetFloat("musicVol"));
        Go("OPTIONS");
        Go("DEFAULT");
        Go("APPLY");
        Assert.Equal((1f, .75f, 3), (PlayerPrefs.GetFloat("musicVol"), PlayerPrefs.GetFloat("soundVol"), PlayerPrefs.GetInt("resolution")));
    }

    // A language switch changes the buttons' and translated texts.
    [Fact]
    public void Options_LanguageSwitch()
    {
        Menu();
        Go("OPTIONS");
        Go("LANGUAGE");
        Side(1);
        Go("APPLY");
        Assert.Equal("JOGAR", Label(Named("BUTTON_PLAYGAME_1").GetComponent<button>()).text);
        Host.LoadScene("Creditos");
        Host.Frames(1);
        Assert.Equal("CREDITOS", Named("title").GetComponent<Text>().text);
    }

    // The next key is stored as "js_" + the button's name and shown on it; shoot takes a pushed stick as its axis.
    [Fact]
    public void Controller_BindKey()
    {
        OpenController();
        Go("jump");
        Host.Frames(6);
        Host.Press(KeyCode.Joystick1Button1);
        Host.Frames(10);
        Assert.Equal("Joystick1Button1", PlayerPrefs.GetString("js_jump"));
        Assert.Equal("Joystick1Button1", Label(Named("jump").GetComponent<button>()).text);

        Go("shoot");
        Host.Frames(6);
        Host.SetAxis("Horizontal", 1);
        Host.Frames(2);
        Host.SetAxis("Horizontal", 0);
        Host.Frames(10);
        Assert.Equal(("Horizontal", "None"), (PlayerPrefs.GetString("js_shootAxis"), PlayerPrefs.GetString("js_shoot")));
    }

    // After APPLY the menu reads a new axis binding; DEFAULT restores it.
    [Fact]
    public void Controller_ApplyAndDefault()
    {
        OpenController();
        Go("LjoyY");
        Host.Frames(6);
        Host.SetAxis("7js axis", 1);
        Host.Frames(10);
        Host.SetAxis("7js axis", 0);
        Go("APPLY");
        Until(() => Highlighted() != null, 5, "the menu reloaded");
        Host.SetAxis("7js axis", -1);
        Host.Frames(2);
        Assert.Equal("OPTIONS", Highlighted().txtIng);
        Host.SetAxis("7js axis", 0);
        Go("OPTIONS");
        Go("CONTROLLER");
        Go("DEFAULT");
        Assert.Equal("Vertical", PlayerPrefs.GetString("js_LjoyY"));
    }

    // A clicked key-detect row stores and shows the next key.
    [Fact]
    public void KeyDetect_StoresKey()
    {
        OpenController();
        Click(1500, 900);
        Host.Press(KeyCode.Q);
        Host.Frames(6);
        Assert.Equal(("Q", "Q"), (PlayerPrefs.GetString("Jump Key"), Row("Jump Key").text));
    }

    // A binding equal to another row's marks that row red.
    [Fact]
    public void KeyDetect_DuplicateRed()
    {
        OpenController();
        Click(1500, 900);
        Host.Press(KeyCode.E);
        Host.Frames(6);
        Assert.Equal((Color.black, Color.red), (Row("Jump Key").color, Row("Interact Key").color));
    }

    // A level start writes playerInfo.dat (JSON) under persistentDataPath.
    [Fact]
    public void CloudSave_LevelStartWrites()
    {
        PlayerPrefs.SetString("useTwoWeapon", "false");
        PlayerPrefs.SetInt("qntCoins", 42);
        Host.LoadScene("1");
        Host.Frames(1);
        using JsonDocument json = JsonDocument.Parse(File.ReadAllText(Path.Combine(dir, "playerInfo.dat")));
        Assert.Equal(42, json.RootElement.GetProperty("qntCoins").GetInt32());
    }

    // The cloud save round trip: what a level saved, the menu's start loads back on a clean machine.
    [Fact]
    public void CloudSave_RoundTrip()
    {
        PlayerPrefs.SetString("useTwoWeapon", "true");
        PlayerPrefs.SetInt("savedGame", 1);
        PlayerPrefs.SetInt("qntMunWeapon3", 9);
        PlayerPrefs.SetString("weaponState_arcade2", "bought");
        PlayerPrefs.SetInt("arsenalAmmoWeapon_arcade9", 7);
        Host.LoadScene("1");
        Host.Frames(1);
        Host.Reset();
        Scenes.Install();
        Menu();
        Assert.Equal((1, 9, "bought", 7, "true"), (PlayerPrefs.GetInt("savedGame"), PlayerPrefs.GetInt("qntMunWeapon3"),
            PlayerPrefs.GetString("weaponState_arcade2"), PlayerPrefs.GetInt("arsenalAmmoWeapon_arcade9"), PlayerPrefs.GetString("useTwoWeapon")));
    }
}
