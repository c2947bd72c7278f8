/*
 * Keeps an AudioSource volume in step with "soundVol". It is read from PlayerPrefs at start and
 * updated only while the game is paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class soundConfig : MonoBehaviour
{
    public bool realTime; //Listen the value in real time while setting UI is opened?

    public AudioSource _audio;

    void Start()
    {
        _audio.volume = PlayerPrefs.GetFloat("soundVol");
    }
    void Update()
    {
        if (GameManager.instance.paused)
        {
            if (realTime)
            {
                // Dividing by 100 maps the options value onto the 0–1 AudioSource range, e.g. 75
                // gives 0.75.
                _audio.volume = (optionsUIcontroller.instance.soundVol / 100);
            }
            else
            {
                if (PlayerPrefs.GetFloat("soundVol") != _audio.volume)
                {
                    _audio.volume = PlayerPrefs.GetFloat("soundVol");
                }
            }
        }
    }
}
