using UnityEngine;

/// <summary>
/// Play time of the saved game: counts while not paused and is written by saveTime.
/// </summary>
public class gameTime : MonoBehaviour
{
    public static gameTime instance;

    private double seconds;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        seconds = PlayerPrefs.GetInt("gameTime_hours") * 3600 + PlayerPrefs.GetInt("gameTime_minutes") * 60 + PlayerPrefs.GetInt("gameTime_seconds");
    }

    void Update()
    {
        if (!GameManager.instance.paused)
        {
            seconds += Time.deltaTime;
        }
    }

    public void saveTime()
    {
        int total = (int)seconds;
        PlayerPrefs.SetInt("gameTime_hours", total / 3600);
        PlayerPrefs.SetInt("gameTime_minutes", total / 60 % 60);
        PlayerPrefs.SetInt("gameTime_seconds", total % 60);
    }
}
