/*
 * Drives one menu button that is navigated with keyboard or joystick. Each frame, the button whose
 * myId equals UIController.atualIdButton handles confirm keys by switching on its type and calling
 * UIController, optionsUIcontroller, joystickSettings, fadeIn or LeaderboardPainel. It also
 * handles full-strength horizontal axis input by starting a coroutine that, after a short wait,
 * steps an options value left or right. Every button also swaps its sprite by selection, picks its
 * label from the stored language code and greys out locked modes, and the button flagged
 * lastButton reports its id to UIController. Key and axis bindings come from PlayerPrefs once, in
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class button : MonoBehaviour {

    public enum buttonType {
        CONTINUE,
        NEW_GAME,
        FREE_MODE,
        SETTINGS,
        EXIT,
        RESOLUTION,
        FULLSCREEN,
        MUSIC,
        SOUNDS,
        LANGUAGE,
        APPLY,
        DEFAULT,
        CANCEL,
        PLAY,
        RESTART,
        MAIN_MENU,
        YES_NEWGAME,
        NO_NEWGAME,
        YES_QUIT_MENU,
        NO_QUIT_MENU,
        BUTTON_PLAYGAME,
        CREDITS,
        STORE,
        OPEN_INPUT_SETTINGS,
        DEFAULT_JOYSETTINGS,
        APPLY_JOYSETTINGS,
        EDIT_KEYS,
        EDIT_AXIS,
        EDIT_KEYS_OR_AXIS,
        RANDOM_MODE,
        INFINITY_MODE,
        BACK,
        INFINITY_MODE_AMBIENT_BUTTON,
        GlobalRank

    }

    public buttonType type;
    /// <summary>
    /// This button's place in the navigation order; it counts as selected only while it equals
    /// UIController.atualIdButton.
    /// </summary>
    public int myId;
    /// <summary>
    /// The button with this set writes its myId to UIController.limitIdButton every frame; if
    /// several set it, whichever updates last in a frame wins.
    /// </summary>
    public bool lastButton;
    [Space(20)]
    public Sprite onButton;
    public Sprite offButton;
    /// <summary>
    /// Shown when linguageCode is 1 or more; txtIng is shown otherwise and is also the value that
    /// the ambient button passes on.
    /// </summary>
    public string txtPt;
    public string txtIng;

    [Space(20)]
    public bool showTuto;
    public RectTransform tutoOptionButton;
    private Text txt;
    private Image image;

    private UIController menu;
    /// <summary>
    /// These latches block a new left or right coroutine until the running one ends its 0.1 s wait,
    /// so a held axis repeats about once every 0.1 s rather than every frame.
    /// </summary>
    private bool leftButton;
    private bool rightButton;
    private int linguageCode;

    /// <summary>
    /// The initial values are replaced in Start by PlayerPrefs entries, which default to
    /// "Horizontal".
    /// </summary>
    private string kb_axisX = "Vertical";
    private string js_LjoyX = "Vertical";

    /// <summary>
    /// Pressing any one of these while the button is selected runs its action.
    /// </summary>
    private KeyCode Kb_space { get; set; }
    private KeyCode Kb_enter { get; set; }
    private KeyCode kb_return { get; set; }
    private KeyCode js_confirm { get; set; }


    private void Start() {
        menu = UIController.instance;
        // Every button sets the selection to 1 in its own Start, so the selection goes back to id
        // 1 whenever a button starts.
        menu.atualIdButton = 1;
        txt = GetComponentInChildren<Text>();
        image = GetComponent<Image>();

        kb_axisX = PlayerPrefs.GetString("kb_axisX", "Horizontal");
        // If a stored string names no KeyCode member, Enum.Parse throws and the rest of Start does
        // not run.
        Kb_space = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Kb_space", "Space"));
        Kb_enter = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Kb_enter", "KeypadEnter"));
        kb_return = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_return", "Return"));
        js_LjoyX = PlayerPrefs.GetString("js_LjoyX", "Horizontal");
        js_confirm = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_confirm", "Joystick1Button0"));
    }

    private void Update() {

        // Confirm handling is skipped while lockMove is set; the axis stepping further down does
        // not check lockMove.
        if (myId == menu.atualIdButton && !menu.lockMove) {
            if (Input.GetKeyDown(Kb_space) || Input.GetKeyDown(Kb_enter) || Input.GetKeyDown(kb_return) || Input.GetKeyDown(js_confirm)) {
                switch (type) {
                    case buttonType.BUTTON_PLAYGAME:
                        menu.playgameButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.CONTINUE:
                        menu.continueButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.NEW_GAME:
                        menu.newgameButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.FREE_MODE:
                        menu.freemodeButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.SETTINGS:
                        optionsUIcontroller.instance._loadValues();
                        menu.settingsButton();
                        // After the panel switch, the selection moves to id 0 so navigation starts
                        // from there.
                        menu.atualIdButton = 0;
                        menu.audioSelect.Play();
                        break;
                    case buttonType.EXIT:
                        Application.Quit();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.APPLY:
                        optionsUIcontroller.instance._saveValues();
                        menu.exitSettingsButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.DEFAULT:
                        optionsUIcontroller.instance._setDefaultValues();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.CANCEL:
                        menu.exitSettingsButton();
                        menu.atualIdButton = 0;
                        menu.audioSelect.Play();
                        break;
                    case buttonType.PLAY:
                        // PLAY resumes the game by clearing GameManager.paused and plays no select
                        // sound.
                        GameManager.instance.paused = false;
                        menu.atualIdButton = 0;
                        break;
                    case buttonType.RESTART:
                        // RESTART and MAIN_MENU only set flags on UIController; nothing else
                        // happens here.
                        menu.restart = true;
                        break;
                    case buttonType.MAIN_MENU:
                        menu.exit = true;
                        break;
                    case buttonType.YES_NEWGAME:
                        menu.yesNewGame();
                        break;
                    case buttonType.NO_NEWGAME:
                        menu.atualIdButton = 0;
                        menu.noNewGame();
                        break;
                    case buttonType.YES_QUIT_MENU:
                        menu.yesQuitMenu();
                        break;
                    case buttonType.NO_QUIT_MENU:
                        // Clears the exit flag that MAIN_MENU set before the quit prompt is
                        // closed.
                        menu.exit = false;
                        menu.noQuitMenu();
                        menu.atualIdButton = 0;
                        break;
                    case buttonType.CREDITS:
                        // CREDITS loads its scene at once, while STORE goes through fadeIn with
                        // the target scene assigned before the fade starts.
                        SceneManager.LoadScene("Creditos");
                        break;
                    case buttonType.STORE:
                        fadeIn.instance.nextScene = "center shop";
                        fadeIn.instance.startTimeFade(true);
                        break;
                    case buttonType.OPEN_INPUT_SETTINGS:
                        menu.openInputSettings();
                        menu.atualIdButton = 0;
                        break;
                    case buttonType.APPLY_JOYSETTINGS:
                        joystickSettings.instance.applySettings();
                        menu.atualIdButton = 0;
                        break;
                    case buttonType.DEFAULT_JOYSETTINGS:
                        joystickSettings.instance.defalaultSettings();
                        break;
                    case buttonType.EDIT_KEYS:
                        // The GameObject's name is the only argument passed, so renaming the
                        // object changes which entry is edited.
                        joystickSettings.instance.editKeys(gameObject.name);
                        break;
                    case buttonType.EDIT_AXIS:
                        joystickSettings.instance.editAxis(gameObject.name);
                        break;
                    case buttonType.EDIT_KEYS_OR_AXIS:
                        // Both editors are called one after the other with the same name.
                        joystickSettings.instance.editKeys(gameObject.name);
                        joystickSettings.instance.editAxis(gameObject.name);
                        break;
                    case buttonType.RANDOM_MODE:
                        menu.randomMode();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.INFINITY_MODE:
                        menu.infinityMode();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.BACK:
                        menu.backButton();
                        menu.audioSelect.Play();
                        break;
                    case buttonType.INFINITY_MODE_AMBIENT_BUTTON:
                        // Passes the English label txtIng as the argument, whatever language is
                        // active.
                        menu.ambientButton(txtIng);
                        menu.audioSelect.Play();
                        break;
                    case buttonType.GlobalRank:
                        // Opens the leaderboard view through UIController, then asks the panel to
                        // initialise.
                        menu.leaderboardButton();
                        LeaderboardPainel.instance.InitLeaderboard();
                        break;
                }
            }
        }


        if (myId == menu.atualIdButton) {
            // && binds tighter than ||, so each side reads "axis at -1 and no left step pending".
            // GetAxis returns values in -1..1, so only full deflection passes, and a smoothed axis
            // must first reach its end.
            if (Input.GetAxis(kb_axisX) <= -1f && !leftButton || Input.GetAxis(js_LjoyX) <= -1f && !leftButton) {
                leftButton = true;
                StartCoroutine(_leftButton());
            }
            if (Input.GetAxis(kb_axisX) >= 1f && !rightButton || Input.GetAxis(js_LjoyX) >= 1f && !rightButton) {
                rightButton = true;
                StartCoroutine(_rightButton());
            }
        }


        // The tutorial hint is shown only while this button is selected; it is not touched when
        // showTuto is off.
        if (showTuto) {
            if (myId == menu.atualIdButton) {
                tutoOptionButton.gameObject.SetActive(true);
            }
            else {
                tutoOptionButton.gameObject.SetActive(false);
            }
        }
        // This colouring is visual only; the confirm handling above does not check these
        // PlayerPrefs values.
        switch (type) {
            case buttonType.CONTINUE:
                // GetInt returns 0 for a missing key, so with no saved game CONTINUE shows red
                // with grey text.
                if (PlayerPrefs.GetInt("savedGame") <= 0) {
                    image.color = Color.red;
                    txt.color = Color.gray;
                }
                else {
                    image.color = Color.white;
                    txt.color = Color.white;
                }
                break;
            case buttonType.RANDOM_MODE:
                if (PlayerPrefs.GetInt("arcadeModeState") <= 0) {
                    image.color = Color.red;
                    txt.color = Color.gray;
                }
                else {
                    image.color = Color.white;
                    txt.color = Color.white;
                    // Runs every frame while arcade mode is unlocked, not just once.
                    Steam_Events.UnlockAchive("arcade_mode_achievement");
                }
                break;
        }

        if (myId == menu.atualIdButton) {
            image.sprite = onButton;
        }
        else {
            image.sprite = offButton;
        }

        // Read every frame, so labels change as soon as the options screen saves a new code.
        linguageCode = PlayerPrefs.GetInt("linguageCode");

        // Edit buttons keep text set elsewhere. Every other button shows txtPt for codes 1 and up
        // and txtIng for 0 or negative codes.
        if (linguageCode >= 1 && type != buttonType.EDIT_KEYS && type != buttonType.EDIT_AXIS && type != buttonType.EDIT_KEYS_OR_AXIS) {
            txt.text = txtPt;
        }
        else if (type != buttonType.EDIT_KEYS && type != buttonType.EDIT_AXIS && type != buttonType.EDIT_KEYS_OR_AXIS)
            txt.text = txtIng;


        if (lastButton) {
            menu.limitIdButton = myId;
        }

    }


    /// <summary>
    /// The button type is checked after the 0.1 s wait. Types other than these five do nothing but
    /// still clear the latch, and FULLSCREEN toggles the same way in both directions.
    /// </summary>
    IEnumerator _leftButton() {
        yield return new WaitForSeconds(0.1f);

        switch (type) {
            case buttonType.RESOLUTION:
                optionsUIcontroller.instance._resolutionButtonLeft();
                menu.audioSelect.Play();
                break;
            case buttonType.FULLSCREEN:
                optionsUIcontroller.instance._fullscreenButton();
                menu.audioSelect.Play();
                break;
            case buttonType.MUSIC:
                optionsUIcontroller.instance._musicVolButtonLeft();
                menu.audioSelect.Play();
                break;
            case buttonType.SOUNDS:
                optionsUIcontroller.instance._soundVolButtonLeft();
                menu.audioSelect.Play();
                break;
            case buttonType.LANGUAGE:
                optionsUIcontroller.instance._linguageButtonLeft();
                menu.audioSelect.Play();
                break;

        }
        // Clearing the latch last lets the next frame with the axis still held start another step.
        leftButton = false;
    }
    IEnumerator _rightButton() {
        yield return new WaitForSeconds(0.1f);

        switch (type) {
            case buttonType.RESOLUTION:
                optionsUIcontroller.instance._resolutionButtonRight();
                menu.audioSelect.Play();
                break;
            case buttonType.FULLSCREEN:
                optionsUIcontroller.instance._fullscreenButton();
                menu.audioSelect.Play();
                break;
            case buttonType.MUSIC:
                optionsUIcontroller.instance._musicVolButtonRight();
                menu.audioSelect.Play();
                break;
            case buttonType.SOUNDS:
                optionsUIcontroller.instance._soundVolButtonRight();
                menu.audioSelect.Play();
                break;
            case buttonType.LANGUAGE:
                optionsUIcontroller.instance._linguageButtonRight();
                menu.audioSelect.Play();
                break;

        }
        rightButton = false;
    }

}
