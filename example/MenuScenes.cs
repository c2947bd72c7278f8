/*
 * Builds the menu scenes in code: a splash, the main menu with its play, new game, free mode,
 * options, controller and leaderboard panels, the story intro, the infinity mode ambient choice
 * and the credits. Most of these scenes start with a fadeIn object. Each menu is a set of panels
 * whose buttons are numbered from 1 per panel, with last marking the final one. The scene's
 * UIController is handed the panels it works with. OptionsPanel serves both the main menu and a
 * level's pause menu.
 */
using UnityEngine;
using UnityEngine.UI;
using T = button.buttonType;

/// <summary>The menu scenes: splash, main menu, story intro, infinity mode menu and credits.</summary>
public static partial class Scenes
{
    static void FadeIn()
    {
        // A black fade over the new scene.
        fadeIn f = Add<fadeIn>("fadeIn");
        f.fadeImage = new Texture2D();
        f.fadeColor = Color.black;
    }

    static void BuildSplash()
    {
        FadeIn();
        introMS intro = Add<introMS>("intro");
        intro.duration = 6;
        intro.pressAnyKey = true;
        intro.splashImage = Add<Image>("splash", Obj("Canvas").transform);
        intro.splashImage.sprite = Blank("splash");
    }

    static void BuildMainMenu()
    {
        Add<SteamCloudSave>("SteamCloudSave");
        FadeIn();
        Transform canvas = Obj("Canvas").transform;

        // Only the main panel starts active; the other panels start hidden.
        RectTransform main = Panel("mainMenu", canvas);
        Btn(main, T.BUTTON_PLAYGAME, 1, "PLAY", "JOGAR");
        Btn(main, T.SETTINGS, 2, "OPTIONS", "OPCOES");
        Btn(main, T.CREDITS, 3, "CREDITS", "CREDITOS");
        Btn(main, T.EXIT, 4, "EXIT", "SAIR", true);

        RectTransform play = Panel("playMenu", canvas, false);
        Btn(play, T.CONTINUE, 1, "CONTINUE", "CONTINUAR");
        Btn(play, T.NEW_GAME, 2, "NEW GAME", "NOVO JOGO");
        Btn(play, T.FREE_MODE, 3, "FREE MODE", "MODO LIVRE");
        Btn(play, T.STORE, 4, "STORE", "LOJA");
        Btn(play, T.BACK, 5, "BACK", "VOLTAR", true);

        RectTransform newGame = Panel("newGameMenu", canvas, false);
        Translated("question", newGame, "Start a new game? Your saved progress will be lost.", "Comecar um novo jogo? O progresso salvo sera perdido.");
        Btn(newGame, T.YES_NEWGAME, 1, "YES", "SIM");
        Btn(newGame, T.NO_NEWGAME, 2, "NO", "NAO", true);

        RectTransform freeMode = Panel("freeModeMenu", canvas, false);
        Btn(freeMode, T.RANDOM_MODE, 1, "ARCADE", "ARCADE");
        Btn(freeMode, T.INFINITY_MODE, 2, "INFINITY MODE", "MODO INFINITO");
        Btn(freeMode, T.BACK, 3, "BACK", "VOLTAR", true);

        // Passing true adds the controller button, so this options panel has nine buttons.
        optionsUIcontroller options = OptionsPanel(canvas, true);
        RectTransform joystick = JoystickPanel(canvas);
        RectTransform leaderboard = LeaderboardPanel(canvas);
        AudioConfig();

        // MainMenuManager starts before GameManager: the cloud save is loaded before GameManager's Start saves it.
        MainMenuManager manager = Add<MainMenuManager>("MainMenuManager");
        manager.mainMenuRect = main;
        manager.optionsMenuRect = (RectTransform)options.transform;
        Add<GameManager>("GameManager");

        UIController ui = Add<UIController>("UIController");
        ui.gameObject.AddComponent<AudioSource>();
        ui.type = UIController.menuType.MAIN_MENU;
        ui.mainMenu = main;
        ui.playgameMainMenu = play;
        ui.newgameMainMenu = newGame;
        ui.arcadeModeMenu = freeMode;
        ui.settingMenu = (RectTransform)options.transform;
        ui.joystickSettingMenu = joystick;
        ui.leaderboardMenu = leaderboard;
    }

    /// <summary>The options panel of the main menu and of a level's pause menu; in the menu it also opens the
    /// controller settings.</summary>
    static optionsUIcontroller OptionsPanel(Transform parent, bool inputSettings = false)
    {
        RectTransform panel = Panel("options", parent);
        optionsUIcontroller o = panel.gameObject.AddComponent<optionsUIcontroller>();
        // Defaults are fullscreen id 1, music 100 and sound 75.
        o.defaultConfig = new defaultValues { fullscreenId = 1, musicVol = 100, soundVol = 75 };
        // Each value text is a child of its button; for example, the resolution value sits under
        // RESOLUTION_1.
        o.resolutionTxt = UiText("value", Btn(panel, T.RESOLUTION, 1, "RESOLUTION", "RESOLUCAO").transform);
        o.fullscreenTxt = UiText("value", Btn(panel, T.FULLSCREEN, 2, "FULLSCREEN", "TELA CHEIA").transform);
        o.musicTxt = UiText("value", Btn(panel, T.MUSIC, 3, "MUSIC", "MUSICA").transform);
        o.soundTxt = UiText("value", Btn(panel, T.SOUNDS, 4, "SOUNDS", "SONS").transform);
        o.txtLanguage = UiText("value", Btn(panel, T.LANGUAGE, 5, "LANGUAGE", "IDIOMA").transform);
        Btn(panel, T.APPLY, 6, "APPLY", "APLICAR");
        Btn(panel, T.DEFAULT, 7, "DEFAULT", "PADRAO");
        // CANCEL is last only without input settings. With them, the CONTROLLER button, id 9, ends
        // the panel instead.
        Btn(panel, T.CANCEL, 8, "CANCEL", "CANCELAR", !inputSettings);
        if (inputSettings) Btn(panel, T.OPEN_INPUT_SETTINGS, 9, "CONTROLLER", "CONTROLE", true);
        return o;
    }

    /// <summary>Controller bindings (joystickSettings: each edit button is named after its binding) and the
    /// key-detect rows (KeyCodeDetect_Test), clicked with the mouse at x 1500, y 900, 860, ... 660.
    /// Inactive until opened, so both scripts start (and show the bindings) when it first shows.</summary>
    static RectTransform JoystickPanel(Transform parent)
    {
        RectTransform panel = Panel("joystickSettings", parent, false);
        joystickSettings js = panel.gameObject.AddComponent<joystickSettings>();
        js.uiInputButtons = Obj("inputButtons", panel).transform;
        // names, ing and pt are parallel arrays: index i is one binding with its English and
        // Portuguese labels, and its button gets id i + 1.
        string[] names = { "LjoyX", "LjoyY", "RjoyX", "RjoyY", "shoot", "jump", "interact", "Cweapon", "pause", "confirm", "openMap" };
        string[] ing = { "MOVE X", "MOVE Y", "AIM X", "AIM Y", "SHOOT", "JUMP", "INTERACT", "CHANGE WEAPON", "PAUSE", "CONFIRM", "MAP" };
        string[] pt = { "MOVER X", "MOVER Y", "MIRAR X", "MIRAR Y", "ATIRAR", "PULAR", "INTERAGIR", "TROCAR ARMA", "PAUSA", "CONFIRMAR", "MAPA" };
        for (int i = 0; i < names.Length; i++)
        {
            Translated("label", js.uiInputButtons, ing[i], pt[i]);
            // The first four bindings are axes, shoot takes keys or an axis, and the other six
            // take keys. Each button is renamed to its binding; for example, jump replaces the
            // EDIT_KEYS_6 name Btn gave it.
            Btn(js.uiInputButtons, i < 4 ? T.EDIT_AXIS : i == 4 ? T.EDIT_KEYS_OR_AXIS : T.EDIT_KEYS, i + 1, "", "").name = names[i];
        }
        // Ids continue from 12 after the eleven binding buttons.
        Btn(panel, T.DEFAULT_JOYSETTINGS, 12, "DEFAULT", "PADRAO");
        Btn(panel, T.APPLY_JOYSETTINGS, 13, "APPLY", "APLICAR");
        Btn(panel, T.BACK, 14, "BACK", "VOLTAR", true);

        KeyCodeDetect_Test keys = Add<KeyCodeDetect_Test>("keyDetect", panel);
        keys.uiInputButtons = Obj("keys", keys.transform).transform;
        string[] rows = { "Jump Key", "Interact Key", "Shoot Key", "RJoy X", "RJoy Y", "LJoy X", "LJoy Y" };
        for (int i = 0; i < rows.Length; i++)
        {
            // row is copied on each pass because the lambda below captures it. Capturing i instead
            // would see its final value, 7, by the time of any click.
            string row = rows[i];
            UiText("label", keys.uiInputButtons, row + ":");
            GameObject go = Obj(row, keys.uiInputButtons);
            UiText("Text", go.transform);
            // Rows sit 40 apart from y 900, so the seventh row, LJoy Y, is at 660. The three rows
            // ending in Key call editKeys; the four axis rows call editAxis.
            Clickable(go, 1500, 900 - 40 * i, () => { if (row.EndsWith("Key")) keys.editKeys(row); else keys.editAxis(row); });
        }
        return panel;
    }

    static void BuildIntroHistory()
    {
        FadeIn();
        introHistoryScene intro = Add<introHistoryScene>("introHistory");
        intro.movie = new MovieTexture();
        intro._audio = intro.gameObject.AddComponent<AudioSource>();
        // The intro leads to scene 1, the story level.
        intro.sceneName = "1";
    }

    /// <summary>The ambient choice of infinity mode; "MAIN MENU" is clicked with the mouse at (960, 100).</summary>
    static void BuildInfinityMenu()
    {
        FadeIn();
        Transform canvas = Obj("Canvas").transform;
        RectTransform ambient = Panel("ambientMenu", canvas);
        string[] ing = { "FOREST", "DESERT", "ICE" }, pt = { "FLORESTA", "DESERTO", "GELO" };
        // portals[0] is the plain portal, and portals[i + 1] goes with the ambient button of id i
        // + 1. For example, id 2, DESERT, pairs with portal_DESERT.
        Sprite[] portals = new Sprite[ing.Length + 1];
        portals[0] = Blank("portal");
        for (int i = 0; i < ing.Length; i++)
        {
            Btn(ambient, T.INFINITY_MODE_AMBIENT_BUTTON, i + 1, ing[i], pt[i]);
            portals[i + 1] = Blank("portal_" + ing[i]);
        }
        // BACK takes id 4, after the three ambient buttons.
        Btn(ambient, T.BACK, ing.Length + 1, "BACK", "VOLTAR", true);

        UIController ui = Add<UIController>("UIController");
        ui.gameObject.AddComponent<AudioSource>();
        ui.type = UIController.menuType.INFINITY_MODE;
        ui.ambientMenu = ambient;
        ui.characterMenu = Panel("characterMenu", canvas, false);
        ui.itemImage = Add<Image>("portal", canvas);
        ui.portalsSprite = portals;
        ui.settingMenu = Panel("settings", canvas);
        ui.leaderboardMenu = Panel("leaderboard", canvas);
        Clickable(Translated("mainMenu", canvas, "MAIN MENU", "MENU PRINCIPAL").gameObject, 960, 100, () => ui.loadScene("MainMenu"));
    }

    static void BuildCredits()
    {
        // Unlike the other scenes here, the credits get no fadeIn.
        Transform canvas = Obj("Canvas").transform;
        Translated("title", canvas, "CREDITS", "CREDITOS");
        Translated("thanks", canvas, "Thanks for playing!", "Obrigado por jogar!");
        scroll s = Add<scroll>("scrollbar", canvas);
        s.gameObject.AddComponent<Scrollbar>().value = 1;
        s.velScroll = 0.2f;
    }
}
