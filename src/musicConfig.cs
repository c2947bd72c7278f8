/*
 * Keeps an AudioSource volume in step with the music setting. It starts from PlayerPrefs
 * "musicVol" and updates only while the game is paused or the MainMenu scene is open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class musicConfig : MonoBehaviour
{
    public bool realTime; //Listen the value in real time while setting UI is opened?

    public AudioSource _audio;

    string sceneName;

    void Start()
    {
        _audio.volume = PlayerPrefs.GetFloat("musicVol");
        sceneName = SceneManager.GetActiveScene().name;
    }
    void Update()
    {
        if((GameManager.instance.paused) || (sceneName == "MainMenu"))
        {
            if (realTime)
            {
                // Dividing by 100 maps the options value onto the 0–1 AudioSource volume, e.g. 75
                // gives 0.75.
                _audio.volume = (optionsUIcontroller.instance.musicVol / 100);
            }
            else
            {
                if (PlayerPrefs.GetFloat("musicVol") != _audio.volume)
                {
                    _audio.volume = PlayerPrefs.GetFloat("musicVol");
                }
            }
        }
    }
}
