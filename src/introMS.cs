using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Show a splash image, then fade to the next scene.
/// </summary>
public class introMS : MonoBehaviour {
	
	/// <summary>
	/// How long to wait before fading to the next scene.
	/// </summary>
	public float duration;
	
	/// <summary>
	/// The next scene index to load.
	/// </summary>
	[Space(10f)]
	int NextSceneIndex;
	
	/// <summary>
	/// Can any key skip to the next scene?
	/// </summary>
	public bool pressAnyKey;
	
	/// <summary>
	/// Image to display when splash screen begins.
	/// </summary>
	public Image splashImage;

    private void Start()
    {
        // This resets the time scale in case the previous scene left the game paused, because the
        // WaitForSeconds timers below would never finish at a scale of 0.
        Time.timeScale = 1;
        StartCoroutine(WaitToFade());
        // The next scene is always the one after this scene in the build order. It is read before
        // any coroutine resumes, so the fade never sees the default 0.
        NextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
        // When a splash image is set, two timers race: WaitToFade after duration, and the splash
        // after 6 seconds. The one that finishes first starts the fade.
        if (splashImage)
        {
            StartCoroutine(StartSplashImage());
        }
    }
    private void Update()
    {
        // A missing firstPlay key reads as 0, so the defaults are written only once per install
        // and never overwrite saved settings afterwards.
        if (PlayerPrefs.GetInt("firstPlay") <= 0)
        {
            PlayerPrefs.SetInt("fullscreen", 1);
            PlayerPrefs.SetInt("linguageCode", 0);

            PlayerPrefs.SetFloat("musicVol", 1);
            PlayerPrefs.SetFloat("soundVol", .75f);

            PlayerPrefs.SetInt("firstPlay", 1);
        }
        if (pressAnyKey)
        {
            if (Input.anyKey)
            {
                anyKeyPress(true);
            }
        }
    }

    IEnumerator WaitToFade()
    {
        yield return new WaitForSeconds(duration);
        fadeIn.instance.useSceneIndex = true;
        fadeIn.instance.nextSceneIndex = NextSceneIndex;
        fadeIn.instance.startTimeFade(true);
    }

    /// <summary>
    /// Fades to the next scene when a key is pressed.
    /// </summary>
    private void anyKeyPress(bool press)
    {
        if (press)
        {
            fadeIn.instance.useSceneIndex = true;
            fadeIn.instance.nextSceneIndex = NextSceneIndex;
            fadeIn.instance.startTimeFade(true);
        }
    }
    /// <summary>
    /// The image starts fully transparent, fades in over 2 seconds and holds until 3 seconds have
    /// passed. It then fades out over 2.5 seconds, and the fade starts at 6 seconds.
    /// </summary>
    IEnumerator StartSplashImage()
    {
        splashImage.canvasRenderer.SetAlpha(0);
        FadeInImage();
        yield return new WaitForSeconds(3);
        FadeOutImage();
        yield return new WaitForSeconds(3);
        fadeIn.instance.useSceneIndex = true;
        fadeIn.instance.nextSceneIndex = NextSceneIndex;
        fadeIn.instance.startTimeFade(true);
    }
    void FadeInImage()
    {
        splashImage.CrossFadeAlpha(1, 2f, false);
    }
    void FadeOutImage()
    {
        splashImage.CrossFadeAlpha(0, 2.5f, false);
    }
}
