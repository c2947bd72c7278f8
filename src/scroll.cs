/*
 * Moves the attached Scrollbar up with W or Up and down with S or Down, at velScroll per second
 * scaled by frame time. The Scrollbar keeps its value within 0–1.
 */
using UnityEngine;
using UnityEngine.UI;

public class scroll : MonoBehaviour {
    private Scrollbar _scroll;
    public float velScroll;

    void Start() {
        _scroll = GetComponent<Scrollbar>();
    }

    void Update() {
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
            _scroll.value += velScroll * Time.deltaTime;
        }
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
            _scroll.value -= velScroll * Time.deltaTime;
        }
    }


}
