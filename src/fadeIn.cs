using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Full-screen fade to fadeColor over timeFade seconds, then loads nextScene, or nextSceneIndex
/// when useSceneIndex is set.
/// </summary>
public class fadeIn : MonoBehaviour
{
    public static fadeIn instance;

    public Texture2D fadeImage;
    public Color fadeColor;
    public float timeFade = 1f;

    public string nextScene;
    public bool useSceneIndex;
    public int nextSceneIndex;

    private float time;
    private bool fading;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (fading && time < timeFade)
        {
            time += Time.deltaTime;
            if (time >= timeFade)
            {
                if (useSceneIndex)
                {
                    SceneManager.LoadScene(nextSceneIndex);
                }
                else
                {
                    SceneManager.LoadScene(nextScene);
                }
            }
        }
    }

    /// <summary>
    /// A call while the fade runs changes nothing; the scene to load is read when the fade ends.
    /// </summary>
    public void startTimeFade(bool fade)
    {
        if (fade)
        {
            fading = true;
        }
    }

    void OnGUI()
    {
        fadeColor.a = time / timeFade;
        GUI.color = fadeColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeImage);
    }
}
