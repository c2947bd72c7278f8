/*
 * Plays an intro movie with its audio, then gives the fade singleton the next scene name once 35
 * seconds pass or any key is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class introHistoryScene : MonoBehaviour
{
    public MovieTexture movie;

    public AudioSource _audio;

    public string sceneName;

    void Start()
    {
        movie.Play();
        _audio.Play();
        StartCoroutine(WaitToLoadScene());
    }
    void Update()
    {
        if(Input.anyKey)
        {
            // This runs on every frame while any key is held, not just once.
            fadeIn.instance.nextScene = sceneName;
            fadeIn.instance.startTimeFade(true);
        }
    }
    IEnumerator WaitToLoadScene()
    {
        yield return new WaitForSeconds(35);
        fadeIn.instance.nextScene = sceneName;
        fadeIn.instance.startTimeFade(true);
    }
}
