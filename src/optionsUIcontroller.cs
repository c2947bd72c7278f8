/*
 * Holds the options screen's working values: resolution index, fullscreen, music and sound volume
 * on a 0–100 scale, and language code. It loads them from PlayerPrefs, lets button.cs step them
 * with wrap-around, and in _saveValues writes them back and applies the resolution. Volumes are
 * stored as 0–1 and multiplied by 100 in memory. Labels are redrawn only while the game is paused
 * or the MainMenu scene is active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class defaultValues {
    public int resolutionId;
    public int fullscreenId;
    public float musicVol;
    public float soundVol;
}

public class optionsUIcontroller : MonoBehaviour {

    public static optionsUIcontroller instance;

    public int resolutionId;
    public Text resolutionTxt;
    /// <summary>
    /// Width and height for each entry of Screen.resolutions; the array is sized in Awake and
    /// filled in Start.
    /// </summary>
    private Vector2[] resolutionAspect;

    private int fullscreenId;
    public bool fullscreen;
    public Text fullscreenTxt;

    public float musicVol;
    public Text musicTxt;

    public float soundVol;
    public Text soundTxt;

    public Text txtLanguage;
    private int linguageCode;

    public defaultValues defaultConfig;

    private string sceneName;

    void Awake() {
        instance = this;

        resolutionAspect = new Vector2[Screen.resolutions.Length];
    }


    void Start() {

        // A missing key reads as 0, which selects the first resolution in the list.
        resolutionId = PlayerPrefs.GetInt("resolution");
        // A saved id past this screen's list falls back to its last entry, the default.
        if (resolutionId >= Screen.resolutions.Length) {
            resolutionId = Screen.resolutions.Length - 1;
        }
        fullscreenId = PlayerPrefs.GetInt("fullscreen");
        // A stored 0.5 becomes 50 for display and stepping.
        musicVol = PlayerPrefs.GetFloat("musicVol") * 100;
        soundVol = PlayerPrefs.GetFloat("soundVol") * 100;
        linguageCode = PlayerPrefs.GetInt("linguageCode");
        sceneName = SceneManager.GetActiveScene().name;


        for (int i = 0; i < Screen.resolutions.Length; i++) {
            resolutionAspect[i].x = Screen.resolutions[i].width;
            resolutionAspect[i].y = Screen.resolutions[i].height;
        }

    }

    void Update() {
        if (GameManager.instance.paused || sceneName == "MainMenu") {
            resolutionTxt.text = string.Empty + resolutionAspect[resolutionId].x + "x" + resolutionAspect[resolutionId].y;

            if (fullscreenId == 1) {
                fullscreenTxt.text = "On";
                fullscreen = true;
            }
            else {
                fullscreenTxt.text = "Off";
                fullscreen = false;
            }

            musicTxt.text = string.Empty + (musicVol) + "%";
            soundTxt.text = string.Empty + (soundVol) + "%";

            // The label is chosen before the wrap below. For example, code 1 stepped right becomes
            // 2, shows "Portugues" this frame, wraps to 0 and shows "English" on the next frame.
            if (linguageCode >= 1) {
                txtLanguage.text = "Portugues";
            }
            else {
                txtLanguage.text = "English";
            }
            // Wrapping keeps the code within 0–1 after a single step in either direction.
            if (linguageCode > 1) {
                linguageCode = 0;
            }
            else if (linguageCode < 0) {
                linguageCode = 1;
            }


        }


    }



    /// <summary>
    /// Stepping left from the first entry wraps to the last one, and stepping right from the last
    /// wraps back to 0.
    /// </summary>
    public void _resolutionButtonLeft() {
        resolutionId--;
        if (resolutionId < 0) {
            resolutionId = Screen.resolutions.Length - 1;
        }

    }
    public void _resolutionButtonRight() {
        resolutionId++;
        if (resolutionId >= Screen.resolutions.Length) {
            resolutionId = 0;
        }

    }
    /// <summary>
    /// Toggles between 1 and 0; any stored value other than 1 becomes 1.
    /// </summary>
    public void _fullscreenButton() {
        if (fullscreenId != 1) {
            fullscreenId = 1;
        }
        else {
            fullscreenId = 0;
        }
    }
    /// <summary>
    /// Volumes step by 1 and wrap: left from 0 gives 100, and right from 100 gives 0.
    /// </summary>
    public void _musicVolButtonLeft() {
        musicVol--;
        if (musicVol < 0) {
            musicVol = 100;
        }
    }
    public void _musicVolButtonRight() {
        musicVol++;
        if (musicVol > 100) {
            musicVol = 0;
        }
    }
    public void _soundVolButtonLeft() {
        soundVol--;
        if (soundVol < 0) {
            soundVol = 100;
        }
    }
    public void _soundVolButtonRight() {
        soundVol++;
        if (soundVol > 100) {
            soundVol = 0;
        }
    }
    public void _linguageButtonRight() {
        linguageCode = linguageCode + 1;
    }
    public void _linguageButtonLeft() {
        linguageCode = linguageCode - 1;
    }

    public void _setDefaultValues() {
        linguageCode = 0;
        // The default resolution is the last entry in the screen's list, not a value from
        // defaultConfig.
        resolutionId = Screen.resolutions.Length - 1;
        fullscreenId = defaultConfig.fullscreenId;
        musicVol = defaultConfig.musicVol;
        soundVol = defaultConfig.soundVol;

    }
    public void _loadValues() {
        resolutionId = PlayerPrefs.GetInt("resolution");
        // A saved id past this screen's list falls back to its last entry, the default.
        if (resolutionId >= Screen.resolutions.Length) {
            resolutionId = Screen.resolutions.Length - 1;
        }
        fullscreenId = PlayerPrefs.GetInt("fullscreen");
        musicVol = PlayerPrefs.GetFloat("musicVol") * 100;
        soundVol = PlayerPrefs.GetFloat("soundVol") * 100;
        linguageCode = PlayerPrefs.GetInt("linguageCode");

    }
    public void _saveValues() {
        // Passes the fullscreen flag that Update derives from fullscreenId, not fullscreenId
        // itself.
        Screen.SetResolution(Screen.resolutions[resolutionId].width, Screen.resolutions[resolutionId].height, fullscreen, Screen.resolutions[resolutionId].refreshRate);
        PlayerPrefs.SetInt("resolution", resolutionId);
        PlayerPrefs.SetInt("fullscreen", fullscreenId);
        // Scales back to 0–1 for storage, so 50 is saved as 0.5.
        PlayerPrefs.SetFloat("musicVol", musicVol / 100);
        PlayerPrefs.SetFloat("soundVol", soundVol / 100);
        PlayerPrefs.SetInt("linguageCode", linguageCode);

    }



}
