/*
 * Drives the menus of three screen types chosen by type: the main menu, the in-game
 * pause/game-over menu and the infinity mode menu. Update steps atualIdButton with the vertical
 * axes, wrapping within 1..limitIdButton and throttled by two coroutines. In game, it rebuilds
 * panel visibility every frame from GameManager's paused, Options and isGameOver flags plus its
 * own leaderboardOpen and exit. Main-menu panels change only through the button handlers, with
 * backButton unwinding them through newGameActive, achievements, joySettings and settingsActive.
 * Most scene changes go through fadeIn, and mode starts write their starting values to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    public static UIController instance;

    /// <summary>
    /// Selected button index, kept in 1..limitIdButton by Update's wrap. Up lowers it and down
    /// raises it.
    /// </summary>
    public int atualIdButton;
    public int limitIdButton;

    public enum menuType { MAIN_MENU, IN_GAME_MENU, INFINITY_MODE };
    public menuType type;

    public AudioSource audioSelect;

    [Header("UIs main-menu")]
    public RectTransform mainMenu;
    public RectTransform newgameMainMenu;
    public RectTransform playgameMainMenu;
    public RectTransform joystickSettingMenu;

    [Header("Infinity Mode")]
    public RectTransform ambientMenu;
    public RectTransform characterMenu;
    public Image itemImage;
    public Sprite[] portalsSprite;
    bool characterActive;

    [Header("UIs in game menu")]
    public RectTransform pausedMenu;
    public RectTransform gameOverMenu;
    public RectTransform leaderboardMenu;

    /// <summary>
    /// Toggled by leaderboardButton. While set, Update shows the leaderboard panel and keeps the
    /// game-over panel hidden.
    /// </summary>
    bool leaderboardOpen;

    [Header("all")]
    public RectTransform exitMenu;
    public RectTransform settingMenu;

    [HideInInspector]
    public bool exit;
    [HideInInspector]
    public bool restart;
    [HideInInspector]
    public bool achievements;
    [HideInInspector]
    public bool joySettings;

    bool newGameActive;
    bool settingsActive;
    bool ambientActive = true;
    /// <summary>
    /// Axis name for the configured stick, loaded in Awake and read alongside the fixed Vertical
    /// axis.
    /// </summary>
    string js_LjoyY = "Vertical";
    /// <summary>
    /// Per-direction throttles: each is cleared when a step is taken and set again by waitMoveUp or
    /// waitMoveDown 0.15 s later.
    /// </summary>
    bool moveUp = true;
    bool moveDown = true;

    [HideInInspector]
    public bool lockMove;

    KeyCode kb_cancel { get; set; }

    KeyCode js_cancel { get; set; }

    void Awake()
    {
        instance = this;
        // Bindings are parsed from stored KeyCode names in Awake, so they are ready before any
        // Update.
        kb_cancel = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_cancel", "Escape"));

        js_LjoyY = PlayerPrefs.GetString("js_LjoyY", "Vertical");
        js_cancel = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_cancel", "Joystick1Button6"));
    }

    void Start()
    {
        atualIdButton = 1;

        audioSelect = GetComponent<AudioSource>();

        settingsActive = false;
        settingMenu.gameObject.SetActive(false);
        // These two panels are null-checked because a scene may leave them unassigned. The
        // settings and leaderboard panels are used without a check and must be set.
        if (joystickSettingMenu)
        {
            joystickSettingMenu.gameObject.SetActive(false);
        }
        if(arcadeModeMenu)
        {
            arcadeModeMenu.gameObject.SetActive(false);
        }
        leaderboardMenu.gameObject.SetActive(false);

    }

    void Update()
    {
        // A step needs full deflection (±1) on the Vertical axis or the configured axis, a cleared
        // throttle, and lockMove off.
        if (Input.GetAxis("Vertical") >= 1 && moveUp && !lockMove || Input.GetAxis(js_LjoyY) >= 1 && moveUp && !lockMove)
        {
            switch (type)
            {
                case menuType.IN_GAME_MENU:
                    // In game, the selection moves only on the pause or game-over screen, though
                    // the throttle below still starts.
                    if (GameManager.instance.paused || GameManager.instance.isGameOver)
                    {
                        atualIdButton--;

                        audioSelect.Play();
                    }
                    break;
                case menuType.MAIN_MENU:
                    atualIdButton--;

                    audioSelect.Play();
                    break;
                case menuType.INFINITY_MODE:
                    atualIdButton--;

                    audioSelect.Play();
                    break;
            }
            moveUp = false;
            StartCoroutine(waitMoveUp(0.15f));
        }

        if (Input.GetAxis("Vertical") <= -1 && moveDown && !lockMove || Input.GetAxis(js_LjoyY) <= -1 && moveDown && !lockMove)
        {
            switch (type)
            {
                case menuType.IN_GAME_MENU:
                    if (GameManager.instance.paused || GameManager.instance.isGameOver)
                    {
                        atualIdButton++;

                        audioSelect.Play();
                    }
                    break;
                case menuType.MAIN_MENU:
                    atualIdButton++;

                    audioSelect.Play();
                    break;
                case menuType.INFINITY_MODE:
                    atualIdButton++;

                    audioSelect.Play();
                    break;
            }
            moveDown = false;
            StartCoroutine(waitMoveDown(0.15f));
        }

        // The wrap runs after both steps: with limitIdButton 4, moving up from 1 gives 0 and wraps
        // to 4, and moving down from 4 gives 5 and wraps to 1.
        if (atualIdButton < 1)
        {
            atualIdButton = limitIdButton;
        }
        else if (atualIdButton > limitIdButton)
        {
            atualIdButton = 1;
        }

        switch (type)
        {
            case menuType.INFINITY_MODE:
                if (atualIdButton < portalsSprite.Length)
                {
                    itemImage.sprite = portalsSprite[atualIdButton];
                }
                break;
        }

        // In game, panel visibility is rebuilt each frame from GameManager's flags. Later checks
        // override earlier ones, so their order sets priority.
        switch (type)
        {
            case menuType.IN_GAME_MENU:
                if (GameManager.instance.paused && !GameManager.instance.Options)
                {
                    pausedMenu.gameObject.SetActive(true);
                    settingMenu.gameObject.SetActive(false);
                }
                else if (GameManager.instance.Options)
                {
                    pausedMenu.gameObject.SetActive(false);
                    settingMenu.gameObject.SetActive(true);
                }
                // When not paused, both panels are hidden, even if Options is still set.
                if (!GameManager.instance.paused)
                {
                    pausedMenu.gameObject.SetActive(false);
                    settingMenu.gameObject.SetActive(false);
                }

                // Game over replaces pause and settings with the game-over panel unless the
                // leaderboard is open, which hides it instead.
                if (GameManager.instance.isGameOver && !leaderboardOpen)
                {
                    pausedMenu.gameObject.SetActive(false);
                    settingMenu.gameObject.SetActive(false);
                    gameOverMenu.gameObject.SetActive(true);
                }
                else
                {
                    gameOverMenu.gameObject.SetActive(false);
                }


                leaderboardMenu.gameObject.SetActive(leaderboardOpen);

                // The exit prompt wins over pause and settings. Update never hides it; noQuitMenu
                // does.
                if (exit)
                {
                    pausedMenu.gameObject.SetActive(false);
                    settingMenu.gameObject.SetActive(false);
                    exitMenu.gameObject.SetActive(true);
                }
                break;
        }

        // Cancel only acts in the scene named MainMenu, whatever type is set, and runs the same
        // path as the back button.
        if (Input.GetKeyDown(kb_cancel) && SceneManager.GetActiveScene().name == "MainMenu" && !lockMove ||
            Input.GetKeyDown(js_cancel) && SceneManager.GetActiveScene().name == "MainMenu" && !lockMove)
        {
            backButton();
        }

        if (restart)
        {
            GameManager.instance.fadeGameOver(true);
        }
    }

    public void leaderboardButton()
    {
        if (leaderboardOpen)
        {
            leaderboardOpen = false;
        }
        else
        {
            leaderboardOpen = true;
        }
    }

    /// <summary>
    /// Continues only when a NORMAL save exists (savedGame 1 or more), fading to the shop scene.
    /// Without a save, the button does nothing.
    /// </summary>
    public void continueButton()
    {
        if (PlayerPrefs.GetInt("savedGame") >= 1)
        {
            fadeIn.instance.nextScene = "center shop";
            fadeIn.instance.startTimeFade(true);
        }
    }

    /// <summary>
    /// With no save, the new game starts at once; with one, a confirmation panel opens and
    /// yesNewGame or noNewGame decides. newGameActive is set either way, so back closes that panel
    /// first.
    /// </summary>
    public void newgameButton()
    {
        if (PlayerPrefs.GetInt("savedGame") <= 0)
        {
            fadeIn.instance.nextScene = "introHistory";
            fadeIn.instance.startTimeFade(true);
            GameManager.instance.newgame();
        }
        else
        {
            mainMenu.gameObject.SetActive(false);
            playgameMainMenu.gameObject.SetActive(false);
            newgameMainMenu.gameObject.SetActive(true);
        }

        newGameActive = true;
    }

    public void yesNewGame()
    {
        fadeIn.instance.nextScene = "introHistory";
        fadeIn.instance.startTimeFade(true);
        GameManager.instance.newgame();

    }

    public void noNewGame()
    {
        mainMenu.gameObject.SetActive(false);
        playgameMainMenu.gameObject.SetActive(true);
        newgameMainMenu.gameObject.SetActive(false);

        newGameActive = false;
    }

    public RectTransform arcadeModeMenu;

    public void freemodeButton()
    {
        playgameMainMenu.gameObject.SetActive(false);
        mainMenu.gameObject.SetActive(false);
        arcadeModeMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Starts an arcade run only when arcadeModeState is 1 or more. It deletes arsenal slots 0 to
    /// 11 and writes the same starting stock as GameManager.newArcadeMode: 6 lives, 3 diamonds,
    /// 1500 coins and 75 ammo for weapon 0.
    /// </summary>
    public void randomMode()
    {
        if (PlayerPrefs.GetInt("arcadeModeState") >= 1)
        {
            for (int i = 0; i < 12; i++)
            {
                PlayerPrefs.DeleteKey("arsenalWeaponEnabled_arcade" + i);
                PlayerPrefs.DeleteKey("arsenalIdWeapon_arcade" + i);
                PlayerPrefs.DeleteKey("weaponState_arcade" + i);
            }

            fadeIn.instance.nextScene = "arcade_shop";
            fadeIn.instance.startTimeFade(true);
            PlayerPrefs.SetInt("savedGame_arcade", 0);

            PlayerPrefs.SetInt("qntLife_arcade", 6);
            PlayerPrefs.SetInt("limitLife_arcade", 6);
            PlayerPrefs.SetInt("qntKey_arcade", 0);
            PlayerPrefs.SetInt("qntDiamond_arcade", 3);
            PlayerPrefs.SetInt("scorePlayer_arcade", 0);
            PlayerPrefs.SetInt("qntCoins_arcade", 1500);
            PlayerPrefs.SetInt("qntMunWeapon_arcade0", 75);
            PlayerPrefs.SetInt("idWeapon1_arcade", 0);
            PlayerPrefs.SetInt("idWeapon2_arcade", 0);
            PlayerPrefs.SetString("useTwoWeapon_arcade", "false");
            PlayerPrefs.SetString("nextLevelName_arcade", "arcade_level_1");
        }
    }

    /// <summary>
    /// Resets the separate _infinityMode key set to six lives of six, no coins or diamonds and 75
    /// ammo for weapon 0, then fades to the infinity menu scene.
    /// </summary>
    public void infinityMode()
    {
        fadeIn.instance.nextScene = "INFINITY_MODE_MENU";
        fadeIn.instance.startTimeFade(true);

        PlayerPrefs.SetInt("savedGame_infinityMode", 0);

        PlayerPrefs.SetInt("qntLife_infinityMode", 6);
        PlayerPrefs.SetInt("limitLife_infinityMode", 6);
        PlayerPrefs.SetInt("qntKey_infinityMode", 0);
        PlayerPrefs.SetInt("qntDiamond_infinityMode", 0);
        PlayerPrefs.SetInt("scorePlayer_infinityMode", 0);
        PlayerPrefs.SetInt("qntCoins_infinityMode", 0);
        PlayerPrefs.SetInt("qntMunWeapon_infinityMode0", 75);
        PlayerPrefs.SetInt("idWeapon1_infinityMode", 0);
        PlayerPrefs.SetInt("idWeapon2_infinityMode", 0);
        PlayerPrefs.SetString("useTwoWeapon_infinityMode", "false");
    }

    /// <summary>
    /// The scene name is the prefix plus the button's argument, so "Forest" loads
    /// "INFINITY_Forest".
    /// </summary>
    public void ambientButton(string name)
    {
        fadeIn.instance.nextScene = "INFINITY_" + name;
        fadeIn.instance.startTimeFade(true);
    }

    /// <summary>
    /// Back closes the innermost open panel in the order new game, achievements, input settings
    /// (back to the options), root; the options close with the root, back to the main menu.
    /// </summary>
    public void backButton()
    {
        if (type != menuType.INFINITY_MODE)
        {
            // newGameActive is checked first, so a confirmation panel closes back to the play menu
            // before any other panel is considered.
            if (newGameActive)
            {
                newgameMainMenu.gameObject.SetActive(false);
                playgameMainMenu.gameObject.SetActive(true);
                joystickSettingMenu.gameObject.SetActive(false);
                arcadeModeMenu.gameObject.SetActive(false);

                newGameActive = false;
            }
            else if (achievements)
            {
                mainMenu.gameObject.SetActive(false);
                playgameMainMenu.gameObject.SetActive(true);
                joystickSettingMenu.gameObject.SetActive(false);
                arcadeModeMenu.gameObject.SetActive(false);
                achievements = false;
            }
            else if (joySettings)
            {
                mainMenu.gameObject.SetActive(false);
                playgameMainMenu.gameObject.SetActive(false);
                settingMenu.gameObject.SetActive(true);
                joystickSettingMenu.gameObject.SetActive(false);
                arcadeModeMenu.gameObject.SetActive(false);
                joySettings = false;
                // Returning here keeps settingsActive set, so the options stay open and the next
                // back closes them through the block below.
                return;
            }
            else
            {
                // In the root case, the main menu is shown and the play, input and arcade panels
                // are hidden; the settingsActive block then hides the options too.
                mainMenu.gameObject.SetActive(true);
                playgameMainMenu.gameObject.SetActive(false);
                joystickSettingMenu.gameObject.SetActive(false);
                arcadeModeMenu.gameObject.SetActive(false);
            }

            if (settingsActive)
            {
                mainMenu.gameObject.SetActive(true);
                settingMenu.gameObject.SetActive(false);
                joystickSettingMenu.gameObject.SetActive(false);
                arcadeModeMenu.gameObject.SetActive(false);
                settingsActive = false;
            }
        }
        else
        {
            switch (type)
            {
                // In the infinity menu, back always returns from the character panel to the
                // ambient panel.
                case menuType.INFINITY_MODE:
                    {
                        ambientMenu.gameObject.SetActive(true);
                        characterMenu.gameObject.SetActive(false);
                    }
                    break;
            }
        }

    }

    /// <summary>
    /// Opening the play menu clears achievements, so back does not route through that branch.
    /// </summary>
    public void playgameButton()
    {
        playgameMainMenu.gameObject.SetActive(true);
        mainMenu.gameObject.SetActive(false);
        achievements = false;
    }

    /// <summary>
    /// joySettings lets backButton return from the input panel to the options.
    /// </summary>
    public void openInputSettings()
    {
        settingMenu.gameObject.SetActive(false);
        joystickSettingMenu.gameObject.SetActive(true);
        joySettings = true;
    }

    public void closeInputSetting()
    {
        settingMenu.gameObject.SetActive(true);
        joystickSettingMenu.gameObject.SetActive(false);
    }

    public void yesQuitMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// During game over only the prompt closes, because Update keeps showing the game-over panel;
    /// otherwise the pause panel comes back.
    /// </summary>
    public void noQuitMenu()
    {
        if (!GameManager.instance.isGameOver)
        {
            pausedMenu.gameObject.SetActive(true);
            exitMenu.gameObject.SetActive(false);
        }
        else
        {
            exitMenu.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// In game, this sets Options and paused so Update shows the settings panel; in the main menu,
    /// it swaps panels directly. settingsActive lets backButton close the options.
    /// </summary>
    public void settingsButton()
    {
        switch (type)
        {
            case menuType.IN_GAME_MENU:
                GameManager.instance.Options = true;
                GameManager.instance.paused = true;
                break;
            case menuType.MAIN_MENU:
                mainMenu.gameObject.SetActive(false);
                settingMenu.gameObject.SetActive(true);
                break;
        }
        settingsActive = true;
    }

    /// <summary>
    /// In game, Options is cleared but paused is kept, so Update returns to the pause panel rather
    /// than resuming.
    /// </summary>
    public void exitSettingsButton()
    {
        switch (type)
        {
            case menuType.IN_GAME_MENU:
                GameManager.instance.Options = false;
                GameManager.instance.paused = true;
                break;
            case menuType.MAIN_MENU:
                mainMenu.gameObject.SetActive(true);
                settingMenu.gameObject.SetActive(false);
                break;
        }
        settingsActive = false;
    }

    public void loadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// With the 0.15 s delay that Update passes, holding the stick steps about seven times per
    /// second.
    /// </summary>
    IEnumerator waitMoveUp(float time)
    {
        yield return new WaitForSeconds(time);
        moveUp = true;
    }

    IEnumerator waitMoveDown(float time)
    {
        yield return new WaitForSeconds(time);
        moveDown = true;
    }
}
