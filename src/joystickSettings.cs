/*
 * Lets a settings screen rebind joystick buttons and axes, storing each binding in PlayerPrefs
 * under a "js_" key and showing it on the label children of uiInputButtons. editKeys or editAxis
 * records which button was clicked and, after 0.1 s, raises a capture flag. Update then shows
 * "Press a key" on that button and writes the first key press or full axis deflection it sees.
 * Each write starts loadValues, which rereads every binding with its default, unlocks UIController
 * movement, waits 0.15 s, clears both flags and refreshes every label. The shoot action can hold a
 * button or an axis, and "None" in js_shoot means the axis is used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class joystickSettings : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance so other scripts can reach it.
    /// </summary>
    public static joystickSettings instance;

    public Transform uiInputButtons;

    /// <summary>
    /// Axis names as stored in PlayerPrefs; js_axisShoot is the shoot axis, shown only when
    /// js_shoot is KeyCode.None.
    /// </summary>
    string js_LjoyX, js_LjoyY, js_RjoyX, js_RjoyY, js_axisShoot;

    /// <summary>
    /// Parsed KeyCode bindings, each refilled from PlayerPrefs by loadValues.
    /// </summary>
    KeyCode js_jump { get; set; }
    KeyCode js_interact { get; set; }
    KeyCode js_shoot { get; set; }
    KeyCode js_weapon { get; set; }
    KeyCode js_pause { get; set; }
    KeyCode js_confirm { get; set; }
    KeyCode js_openMap { get; set; }

    /// <summary>
    /// Capture modes raised by waitEditKeys and waitEditAxis and lowered by loadValues; while
    /// either is raised, Update polls input every frame.
    /// </summary>
    bool waitForKey;
    bool waitForAxis;

    /// <summary>
    /// Slots 3 to 28 hold "3js axis" to "28js axis", and slots 0 to 2 stay null. The axis scan in
    /// Update builds the same names from its index and takes only this array's Length as its bound.
    /// </summary>
    string[] joystickAxisName = new string[29]; //3 --> 28

    /// <summary>
    /// Name of the UI child being rebound. It is both the label match in Update and the suffix of
    /// the PlayerPrefs key, e.g. "jump" writes "js_jump".
    /// </summary>
    string pressed_UIbuttonName;
    /// <summary>
    /// Name of the key or axis captured last.
    /// </summary>
    string lastSetKey;

    private void Awake()
    {
        instance = this; //Stablish this instance as a Singleton.
    }
    void Start()
    {
        for (int i = 3; i < joystickAxisName.Length; i++)
        {
            joystickAxisName[i] = i + "js axis";
        }
        // Fills the labels with the stored or default bindings when the screen starts.
        StartCoroutine(loadValues());
    }
    void Update()
    {
        if (waitForKey)
        {
            //Change the textButton when the user needs to press a key
            for (int i = 0; i < uiInputButtons.childCount; i++)
            {
                // Only the child whose name equals the button being rebound gets the prompt, and
                // it is rewritten on every frame while waiting.
                if (uiInputButtons.GetChild(i).name == pressed_UIbuttonName)
                {
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = "Press a key";
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.cyan;
                }
            }

            //Verify if any key is pressed.
            foreach (KeyCode code in System.Enum.GetValues(typeof(KeyCode)))
            {
                // Every KeyCode value is checked, keyboard and mouse included, so any key can
                // become a binding. Several keys down in one frame each write, and the last one in
                // enum order is kept. The flags stay raised for 0.15 s inside loadValues, so a key
                // pressed in that window also writes and starts another load.
                if (Input.GetKeyDown(code))
                {
                    // Stored as the enum name, e.g. KeyCode.Joystick1Button3 becomes
                    // "Joystick1Button3", which loadValues turns back with Enum.Parse.
                    PlayerPrefs.SetString("js_" + pressed_UIbuttonName, code.ToString());
                    lastSetKey = code.ToString();
                    StartCoroutine(loadValues());
                }
            }
        }

        if (waitForAxis)
        {
            //Change the textButton when the user needs to press a key
            for (int i = 0; i < uiInputButtons.childCount; i++)
            {
                if (uiInputButtons.GetChild(i).name == pressed_UIbuttonName)
                {
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = "Press a key";
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.cyan;
                }
            }

            //Verify if any axis is pushed.
            for (int i = 3; i < joystickAxisName.Length; i++)
            {
                // The name is rebuilt from the index, e.g. i = 4 gives "4js axis", the default
                // right-stick X.
                string axis = i.ToString() + "js axis";
                // Only a full deflection counts: GetAxis must reach -1 or 1, so a stick pushed to
                // 0.6 is ignored.
                if (Input.GetAxis(axis) <= -1 || Input.GetAxis(axis) >= 1) //Is pressed in +1 or -1?
                {
                    //Which is the sender Axix buttom?
                    if (pressed_UIbuttonName == "shoot") //For shoot button:
                    {
                        // For shoot, the axis goes under "js_shootAxis" and js_shoot becomes
                        // "None". KeyCode.None is 0, so the label later shows the axis instead of
                        // a button.
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName + "Axis", axis);
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, "None");
                        js_shoot = 0;
                        StartCoroutine(loadValues());
                        lastSetKey = axis;
                    }
                    else //For the rest of Axis:
                    {
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, axis);
                        StartCoroutine(loadValues());
                        lastSetKey = axis;
                    }
                }
                else if (Input.GetAxis("Horizontal") <= -1 || Input.GetAxis("Horizontal") >= 1) //Is pressed in +1 or -1?
                {
                    //Which is the sender Axix buttom?
                    if (pressed_UIbuttonName == "shoot") //For shoot button:
                    {
                        // The Horizontal and Vertical checks sit inside the numbered-axis loop.
                        // They are retested on each of the 26 passes whose numbered axis is not
                        // fully deflected, and each pass that finds them writes again.
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName + "Axis", "Horizontal");
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, "None");
                        js_shoot = 0;
                        StartCoroutine(loadValues());
                        lastSetKey = "Horizontal";
                    }
                    else //For the rest of Axis:
                    {
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, "Horizontal");
                        StartCoroutine(loadValues());
                        lastSetKey = "Horizontal";
                    }
                }
                else if (Input.GetAxis("Vertical") <= -1 || Input.GetAxis("Vertical") >= 1) //Is pressed in +1 or -1?
                {
                    //Which is the sender Axix buttom?
                    if (pressed_UIbuttonName == "shoot") //For shoot button:
                    {
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName + "Axis", "Vertical");
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, "None");
                        js_shoot = 0;
                        StartCoroutine(loadValues());
                        lastSetKey = "Vertical";
                    }
                    else //For the rest of Axis:
                    {
                        PlayerPrefs.SetString("js_" + pressed_UIbuttonName, "Vertical");
                        StartCoroutine(loadValues());
                        lastSetKey = "Vertical";
                    }
                }
            }
        }
    }

    //Apply the seted settings:
    public void applySettings()
    {
        // Reloads the active scene by name; the bindings are already in PlayerPrefs by now, so
        // nothing is written here.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void defalaultSettings()
    {
        // Writes the same values that loadValues falls back to. js_shootAxis is left as it is, so
        // a shoot axis chosen earlier stays stored but is not shown once js_shoot is a button
        // again.
        PlayerPrefs.SetString("js_LjoyX", "Horizontal");
        PlayerPrefs.SetString("js_LjoyY", "Vertical");
        PlayerPrefs.SetString("js_RjoyX", "4js axis");
        PlayerPrefs.SetString("js_RjoyY", "5js axis");
        PlayerPrefs.SetString("js_jump", "Joystick1Button0");
        PlayerPrefs.SetString("js_interact", "Joystick1Button2");
        PlayerPrefs.SetString("js_shoot", "Joystick1Button5");
        PlayerPrefs.SetString("js_Cweapon", "Joystick1Button3");
        PlayerPrefs.SetString("js_pause", "Joystick1Button7");
        PlayerPrefs.SetString("js_confirm", "Joystick1Button0");
        PlayerPrefs.SetString("js_openMap", "Joystick1Button4");
        StartCoroutine(loadValues());
    }

    //Allows to change the input button.
    public void editKeys(string keyname)
    {
        // New requests are ignored while a capture is running. The flag rises only after the 0.1 s
        // delay, so two calls within that time both start a coroutine and the later name wins.
        if (!waitForKey)
        {
            StartCoroutine(waitEditKeys(keyname));
        }
    }
    IEnumerator waitEditKeys(string keyname)
    {
        // A button pressed in the same frame as the click is no longer a GetKeyDown when the flag
        // rises, so it is not captured.
        yield return new WaitForSeconds(0.1f);
        waitForKey = true;
        pressed_UIbuttonName = keyname;
        // Stays true until loadValues clears it after a binding is written.
        UIController.instance.lockMove = true;
    }

    //Allows to change the input axis.
    public void editAxis(string axisname)
    {
        if (!waitForAxis)
        {
            // Same guard and delay as editKeys, but the axis capture is raised instead.
            StartCoroutine(waitEditAxis(axisname));
        }
    }
    IEnumerator waitEditAxis(string axisname)
    {
        yield return new WaitForSeconds(0.1f);
        waitForAxis = true;
        pressed_UIbuttonName = axisname;
        UIController.instance.lockMove = true;
    }

    IEnumerator loadValues()
    {
        //KEY LOAD:
        js_LjoyX = PlayerPrefs.GetString("js_LjoyX", "Horizontal");
        // Each fallback here matches defalaultSettings, so a missing key reads as the default
        // binding.
        js_LjoyY = PlayerPrefs.GetString("js_LjoyY", "Vertical");
        js_RjoyX = PlayerPrefs.GetString("js_RjoyX", "4js axis");
        js_RjoyY = PlayerPrefs.GetString("js_RjoyY", "5js axis");
        js_axisShoot = PlayerPrefs.GetString("js_shootAxis", "3js axis");
        // Enum.Parse throws on a stored string that is not a KeyCode name. The coroutine then ends
        // here, before lockMove is cleared and before the flags are lowered.
        js_jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_jump", "Joystick1Button0"));
        js_interact = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_interact", "Joystick1Button2"));
        js_shoot = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_shoot", "Joystick1Button5"));
        js_weapon = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_Cweapon", "Joystick1Button3"));
        js_pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_pause", "Joystick1Button7"));
        js_confirm = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_confirm", "Joystick1Button0"));
        js_openMap = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_openMap", "Joystick1Button4"));

        // Cleared before the wait, so movement unlocks at once while capture stays open for 0.15 s
        // more.
        UIController.instance.lockMove = false;

        yield return new WaitForSeconds(0.15f);
        // The capture flags are lowered only after this pause.
        waitForKey = false;
        waitForAxis = false;

        //Feedback:
        for (int i = 0; i < uiInputButtons.childCount; i++)
        {
            // Children are matched by exact name, and a child with any other name keeps its text
            // and colour.
            if (uiInputButtons.GetChild(i).name == "LjoyX")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_LjoyX;
            }
            else if (uiInputButtons.GetChild(i).name == "LjoyY")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_LjoyY;
            }
            else if (uiInputButtons.GetChild(i).name == "RjoyX")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_RjoyX;
            }
            else if (uiInputButtons.GetChild(i).name == "RjoyY")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_RjoyY;
            }
            else if (uiInputButtons.GetChild(i).name == "jump")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_jump.ToString();
            }
            else if (uiInputButtons.GetChild(i).name == "interact")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_interact.ToString();
            }
            else if (uiInputButtons.GetChild(i).name == "Cweapon")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_weapon.ToString();
            }
            else if (uiInputButtons.GetChild(i).name == "shoot")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                // "None" in js_shoot parses to KeyCode.None, which is 0, so the else branch shows
                // js_axisShoot, "3js axis" by default.
                if (js_shoot != 0)
                {
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_shoot.ToString();
                }
                else
                {
                    uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_axisShoot;
                }
            }
            else if (uiInputButtons.GetChild(i).name == "pause")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_pause.ToString();
            }
            else if (uiInputButtons.GetChild(i).name == "confirm")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_confirm.ToString();
            }
            else if (uiInputButtons.GetChild(i).name == "openMap")
            {
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
                uiInputButtons.GetChild(i).GetComponentInChildren<Text>().text = js_openMap.ToString();
            }
        }
    }
}
