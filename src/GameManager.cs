/*
 * Keeps the scene's score, coins, diamonds and pause flags, and moves them to and from
 * PlayerPrefs: unsuffixed keys for NORMAL and "_arcade" keys for ARCADE. Start loads the mode's
 * totals and the pause bindings. Update turns the pause key into paused/Options changes that
 * UIController reads each frame, and saveDate writes progress back, including the player's weapons
 * and each arsenal entry. Game over is a fade: UIController calls fadeGameOver every frame while
 * restart is set, OnGUI draws alpha from the shared time, and full opacity reloads the scene or
 * opens the arcade shop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public enum gameMode { NORMAL, ARCADE };
    public gameMode mode;

    [HideInInspector]
    public bool arcadeMode;
    [HideInInspector]
    public bool lockAll;
    [HideInInspector]
    public bool isGameOver;

    [HideInInspector]
    public int qntDiamond, qntCoins, qntKey, score;

    [HideInInspector]
    public bool paused, Options;

    /// <summary>
    /// When set, saveDate leaves sceneSaved alone. Otherwise the active scene name must parse as an
    /// integer, since int.Parse throws on any other name.
    /// </summary>
    public bool notSaveThisSceneName;

    [HideInInspector]
    public int qntBoxBulletsInScene, qntMedKitsInScene;

    /* GameOver */

    [Header("GameOver")]
    public bool bossLevel;
    /// <summary>
    /// Accumulated time needed for a fully opaque fade. Alpha is time / timeFade, so 2 means two
    /// seconds' worth of fadeGameOver calls.
    /// </summary>
    private float timeFade = 2f;
    public Texture2D fadeImage;
    public Color fadeColor;
    private float time;
    private bool _fadeOut;

    /* ARSENAL */

    [Space(20)]
    [Header("arsenal")]
    public arsenal[] _arsenal;

    [HideInInspector]
    public bool checkPoint;
    int bestSinglePlayerScore = 10;
    

    public bool noSteam;

    [HideInInspector]
    public bool useJoystick;

    KeyCode kb_pause, js_pause;

    void Awake()
    {
        noSteam = false;
        instance = this;
        qntBoxBulletsInScene = 0;
        qntMedKitsInScene = 0;
    }

    void Start()
    {
        paused = false;
        isGameOver = false;
        checkPoint = false;
        qntKey = 0;

        switch (mode)
        {
            case gameMode.NORMAL:
                score = PlayerPrefs.GetInt("scoreSinglePlayer");
                bestSinglePlayerScore = PlayerPrefs.GetInt("bestSinglePlayerScore");
                qntDiamond = PlayerPrefs.GetInt("qntDiamond");
                qntCoins = PlayerPrefs.GetInt("qntCoins");

                LeaderboardPainel.instance.historyMode = true;
                LeaderboardPainel.instance.randomMode = false;
                break;
            case gameMode.ARCADE:
                score = PlayerPrefs.GetInt("scorePlayer_arcade");
                qntDiamond = PlayerPrefs.GetInt("qntDiamond_arcade");
                qntCoins = PlayerPrefs.GetInt("qntCoins_arcade");
                arcadeMode = true;

                LeaderboardPainel.instance.historyMode = false;
                LeaderboardPainel.instance.randomMode = true;
                break;
        }

        Application.targetFrameRate = 300;
        SteamCloudSave.instance.save();

        // Bindings are stored as KeyCode names. Enum.Parse throws if a stored string is not a
        // KeyCode name, and the defaults apply only when the key is absent.
        kb_pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_pause", "Escape"));
        js_pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_pause", "Joystick1Button7"));
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            // && binds tighter than ||, so either the keyboard or the joystick pause key counts,
            // each only while the exit prompt is closed.
            if (Input.GetKeyDown(kb_pause) && !UIController.instance.exit || Input.GetKeyDown(js_pause) && !UIController.instance.exit)
            {
                // Three-way toggle: paused without options resumes, open options close back to the
                // pause menu, and anything else pauses. From the options it therefore takes two
                // presses to resume.
                if (paused && !Options)
                {
                    paused = false;
                }
                else if (Options)
                {
                    Options = false;
                }
                else
                {
                    paused = true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIController.instance.exit = false;
                UIController.instance.noQuitMenu();
            }
        }

        if (_fadeOut)
        {
            time -= Time.deltaTime;
            if (fadeColor.a <= 0)
            {
                _fadeOut = false;
            }
        }
    }

    public void fadeGameOver(bool fade)
    {
        // Called once per frame by UIController while restart is set. Each call adds that frame's
        // time, and OnGUI turns time into alpha.
        if (fade && !_fadeOut)
        {
            time += Time.deltaTime;

            // fadeColor.a is written by OnGUI, so the scene change fires on the first call after
            // the drawn fade reaches full opacity.
            if (fadeColor.a >= 1)
            {
                switch (mode)
                {
                    case gameMode.NORMAL:
                        // LoadScene takes effect after this frame, so the life write and flag
                        // reset below still run. NORMAL restarts the same scene with qntLife
                        // refilled to limitVida.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                        PlayerPrefs.SetInt("qntLife", PlayerController.instance.limitVida);
                        isGameOver = false;
                        break;
                    case gameMode.ARCADE:
                        SceneManager.LoadScene("arcade_shop");

                        // Arcade game over wipes the run back to a new arcade run's stock.
                        newArcadeMode();
                        break;

                }
            }
        }
    }

    public void saveDate()
    {
        switch (mode)
        {
            case gameMode.NORMAL:
                PlayerPrefs.SetInt("savedGame", 1);

                if (!notSaveThisSceneName)
                {
                    PlayerPrefs.SetInt("sceneSaved", int.Parse(SceneManager.GetActiveScene().name));
                }

                PlayerPrefs.SetInt("qntDiamond", qntDiamond);
                PlayerPrefs.SetInt("qntCoins", qntCoins);
                PlayerPrefs.SetInt("scoreSinglePlayer", score);

                // The best score only rises. With a stored best of 500, saving 450 changes
                // nothing, while saving 600 updates the stored best and the single-player
                // leaderboard.
                if (score > bestSinglePlayerScore)
                {
                    bestSinglePlayerScore = score;
                    PlayerPrefs.SetInt("bestSinglePlayerScore", score);
                    singlePlayer_LeaderboardController.UpdateScore(score);
                }

                PlayerPrefs.SetInt("limitLife", PlayerController.instance.limitVida);
                PlayerPrefs.SetInt("qntLife", PlayerController.instance.qntVida);
                PlayerPrefs.SetInt("idWeapon1", PlayerController.instance.idWeapon1);
                PlayerPrefs.SetInt("idWeapon2", PlayerController.instance.idWeapon2);
                // Ammo is saved only for the two equipped weapon ids, under keys built by
                // appending the id: idWeapon1 = 3 writes "qntMunWeapon3". When both ids match, the
                // same key is written twice.
                PlayerPrefs.SetInt("qntMunWeapon" + PlayerController.instance.idWeapon1, PlayerController.instance.qntMunWeapons[PlayerController.instance.idWeapon1]);
                PlayerPrefs.SetInt("qntMunWeapon" + PlayerController.instance.idWeapon2, PlayerController.instance.qntMunWeapons[PlayerController.instance.idWeapon2]);
                PlayerPrefs.SetString("useTwoWeapon", PlayerController.instance.twoWeapons.ToString());

                foreach (arsenal a in _arsenal)
                {
                    a.saveValues();
                }


                break;
            case gameMode.ARCADE:
                PlayerPrefs.SetInt("savedGame_arcade", 1);
                PlayerPrefs.SetInt("qntDiamond_arcade", qntDiamond);
                PlayerPrefs.SetInt("scorePlayer_arcade", score);
                PlayerPrefs.SetInt("qntCoins_arcade", qntCoins);
                PlayerPrefs.SetInt("limitLife_arcade", PlayerController.instance.limitVida);
                PlayerPrefs.SetInt("qntLife_arcade", PlayerController.instance.qntVida);
                PlayerPrefs.SetInt("idWeapon1_arcade", PlayerController.instance.idWeapon1);
                PlayerPrefs.SetInt("idWeapon2_arcade", PlayerController.instance.idWeapon2);
                PlayerPrefs.SetInt("qntMunWeapon_arcade" + PlayerController.instance.idWeapon1, PlayerController.instance.qntMunWeapons[PlayerController.instance.idWeapon1]);
                PlayerPrefs.SetInt("qntMunWeapon_arcade" + PlayerController.instance.idWeapon2, PlayerController.instance.qntMunWeapons[PlayerController.instance.idWeapon2]);
                PlayerPrefs.SetString("useTwoWeapon_arcade", PlayerController.instance.twoWeapons.ToString());
                // Arcade sends every saved score to its leaderboard, without the best-score check
                // that NORMAL uses.
                arcade_LeaderboardController.UpdateScore(score);

                foreach (arsenal a in _arsenal)
                {
                    a.saveValues_arcade();
                }
                
                break;
        }

        gameTime.instance.saveTime();
    }

    public void newgame()
    {
        PlayerPrefs.SetInt("savedGame", 0);
        PlayerPrefs.SetInt("sceneSaved", 1);
        PlayerPrefs.SetInt("qntLife", 6);
        PlayerPrefs.SetInt("limitLife", 6);
        PlayerPrefs.SetInt("qntKey", 0);
        PlayerPrefs.SetInt("qntDiamond", 0);
        PlayerPrefs.SetInt("scoreSinglePlayer", 0);
        PlayerPrefs.SetInt("qntCoins", 0);
        PlayerPrefs.SetInt("idWeapon1", 0);
        PlayerPrefs.SetInt("idWeapon2", 0);
        PlayerPrefs.SetString("useTwoWeapon", "false");

        PlayerPrefs.SetInt("gameTime_hours", 0);
        PlayerPrefs.SetInt("gameTime_minutes", 0);
        PlayerPrefs.SetInt("gameTime_seconds", 0);

        // Arsenal keys are deleted for slots 0 to 11, so they read as absent rather than as saved
        // zeros.
        for (int i = 0; i < 12; i++)
        {
            PlayerPrefs.DeleteKey("arsenalWeaponEnabled" + i);
            PlayerPrefs.DeleteKey("arsenalIdWeapon" + i);
            PlayerPrefs.DeleteKey("weaponState" + i);
        }
    }

    /// <summary>
    /// Resets the arcade key set to a new run's stock: six lives, three diamonds, 1500 coins, 75
    /// ammo for weapon 0, and arcade_level_1 as the next level. UIController.randomMode writes the
    /// same values.
    /// </summary>
    public void newArcadeMode()
    {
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
        
        for (int i = 0; i < 12; i++)
        {
            PlayerPrefs.DeleteKey("arsenalWeaponEnabled_arcade" + i);
            PlayerPrefs.DeleteKey("arsenalIdWeapon_arcade" + i);
            PlayerPrefs.DeleteKey("weaponState_arcade" + i);
        }
    }

    /// <summary>
    /// These button handlers only set flags; Update and UIController turn them into panel changes
    /// on the next frame.
    /// </summary>
    public void pauseGame_Play()
    {
        paused = false;
    }

    public void pauseGame_Options()
    {
        Options = true;
    }

    public void pauseGameOptions_ok()
    {
        Options = false;
    }

    public void addScore(int qntScoreAdd)
    {
        score += qntScoreAdd;
    }

    /// <summary>
    /// Runs for every GUI event and draws the fade over the whole screen. Alpha follows time: time
    /// 1 with timeFade 2 gives 0.5, and time 0 leaves the texture invisible.
    /// </summary>
    void OnGUI()
    {
        fadeColor.a = time / timeFade;
        GUI.color = fadeColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeImage);
    }
}
