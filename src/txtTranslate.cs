/*
 * Sets a Text to its Portuguese string when the stored linguageCode is 1 or more, and to its
 * English string otherwise, checking PlayerPrefs again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class txtTranslate : MonoBehaviour {

    public Text txt;
    public string pt;
    public string ing;

    private int linguageCode;
    
	void Start () {


    }

    void Update() {
        linguageCode = PlayerPrefs.GetInt("linguageCode");

        if (linguageCode >= 1) {
            txt.text = pt;
        }
        else {
            txt.text = ing;
        }
    }

}
