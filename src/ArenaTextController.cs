/*
 * Copies txtUI into the child Text every frame, and enebledUI pulses the Animator's "enabled" bool
 * for 0.1 s through a coroutine. Awake sets the static instance that other code uses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ArenaTextController : MonoBehaviour
{
    public static ArenaTextController instance;
    public string txtUI;
    Animator anim;
    Text txt;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        txt = GetComponentInChildren<Text>();
    }

    void Update()
    {
        txt.text = txtUI;
    }

    public void enebledUI()
    {
        StartCoroutine(animUI());
    }

    IEnumerator animUI()
    {
        anim.SetBool("enabled", true);
        yield return new WaitForSeconds(.1f);
        anim.SetBool("enabled", false);
    }
}
