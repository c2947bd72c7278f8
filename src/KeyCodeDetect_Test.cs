/*
 * Lets the player rebind keys and joystick axes from a panel of UI buttons and stores each choice
 * in PlayerPrefs. A button calls editKeys or editAxis with its own name. After a short delay,
 * Update starts listening and relabels that button "Press a key". The first key press or fully
 * deflected axis is saved under that name. loadNewKeysAndAxis then reloads every binding with its
 * default, clears both listening flags, and rewrites the labels of the children whose names match
 * the stored keys. It then turns red any other button showing the same binding.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class KeyCodeDetect_Test : MonoBehaviour {

	public Transform uiInputButtons;
	/// <summary>
	/// Start fills indices 3 to 28 with "3js axis" to "28js axis"; entries 0 to 2 stay null.
	/// </summary>
	string[] joystickAxisName = new string[29];
	string RjoyX, RjoyY, LjoyX, LjoyY;
	bool waitForKey, waitForAxis;
	string pressed_UIbuttonName;
	string lastSetKey;

	KeyCode jumpKey { get; set; }
	KeyCode interactKey { get; set; }
	KeyCode shootKey { get; set; }


	void Awake () {
		joystickAxisName = new string[29];
	}
	
	void Start () {
		for (int i = 3; i < joystickAxisName.Length; i++) {
			joystickAxisName[i] = i.ToString()+"js axis";
		}

		StartCoroutine(loadNewKeysAndAxis());
	}
	
	void Update () {
		if (waitForKey)
			{
				// While listening, the label is rewritten every frame, and the button is found by
				// its GameObject name.
				for (int j = 0; j < uiInputButtons.childCount; j++) {
					if (uiInputButtons.GetChild(j).name == pressed_UIbuttonName) {
						uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = "Press a key";
						uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.blue;
					}
				}

				// Every KeyCode is tested each frame. If several go down in the same frame, each
				// is saved in turn so the last one wins, and each one starts a reload.
				foreach(KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
				{
					if(Input.GetKeyDown(key))
					{
						PlayerPrefs.SetString (pressed_UIbuttonName, key.ToString());
						lastSetKey = key.ToString();

						StartCoroutine(loadNewKeysAndAxis());
					}
				}
			}

		if (waitForAxis)
			{
			for (int j = 0; j < uiInputButtons.childCount; j++) {
				if (uiInputButtons.GetChild(j).name == pressed_UIbuttonName) {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = "Press a key";
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.blue;
				}
			}

				for (int i = 3; i < joystickAxisName.Length; i++) {
					// Each name must exist as an axis in the project's input settings, because
					// Input.GetAxis throws on an unknown name.
					string axis = i.ToString()+"js axis";
					// Only full deflection, -1 or 1, counts, so a resting or half-pushed stick is
					// ignored. The Horizontal and Vertical branches run only in iterations where
					// the numbered axis is not fully deflected.
					if(Input.GetAxis (axis) <= -1f || Input.GetAxis (axis) >= 1f)
					{
						PlayerPrefs.SetString (pressed_UIbuttonName, axis);
						StartCoroutine(loadNewKeysAndAxis());
						lastSetKey = axis;
					}
					else if(Input.GetAxis ("Horizontal") <= -1f || Input.GetAxis ("Horizontal") >= 1f)
					{
						PlayerPrefs.SetString (pressed_UIbuttonName, "Horizontal");
						StartCoroutine(loadNewKeysAndAxis());
						lastSetKey = "Horizontal";
					}
					else if(Input.GetAxis ("Vertical") <= -1f || Input.GetAxis ("Vertical") >= 1f)
					{
						PlayerPrefs.SetString (pressed_UIbuttonName, "Vertical");
						StartCoroutine(loadNewKeysAndAxis());
						lastSetKey = "Vertical";
					}
				}
			}
	}
	
	/// <summary>
	/// Ignored while a capture is already running. The name serves both as the PlayerPrefs key and
	/// as the child button to relabel.
	/// </summary>
	public void editKeys(string keyname){
		if (!waitForKey && !waitForAxis) {
			StartCoroutine (waitEditKeys (keyname));
		}
	}

	IEnumerator waitEditKeys(string keyname){
		// The delay keeps the click that pressed the UI button, itself the KeyCode Mouse0, from
		// being taken as the new binding.
		yield return new WaitForSeconds (0.1f);
		waitForKey = true;
		pressed_UIbuttonName = keyname;
	}

	public void editAxis(string buttonName){
		if (!waitForKey && !waitForAxis) {
			StartCoroutine (waitEditAxis (buttonName));
		}
	}

	IEnumerator waitEditAxis(string buttonName){
		yield return new WaitForSeconds (0.1f);
		waitForAxis = true;
		pressed_UIbuttonName = buttonName;
	}

	IEnumerator loadNewKeysAndAxis(){
		RjoyX = PlayerPrefs.GetString ("RJoy X", "Horizontal");
		RjoyY = PlayerPrefs.GetString ("RJoy Y", "Vertical");
		LjoyX = PlayerPrefs.GetString ("LJoy X", "4js axis");
		LjoyY = PlayerPrefs.GetString ("LJoy Y", "5js axis");
		// Values saved by Update come from KeyCode.ToString, so Enum.Parse turns them back into
		// the same KeyCode.
		jumpKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString ("Jump Key", "Space"));
		interactKey = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString ("Interact Key", "E"));
		shootKey = (KeyCode)System.Enum.Parse (typeof(KeyCode), PlayerPrefs.GetString ("Shoot Key", "Mouse0"));

		// Clearing the flags before the wait stops Update from saving more input into the same
		// button.
		waitForKey = false;
		waitForAxis = false;

		yield return new WaitForSeconds (0.1f);
		for (int j = 0; j < uiInputButtons.childCount; j++) {
				if (uiInputButtons.GetChild(j).name == "RJoy X") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = RjoyX;
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "RJoy Y") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = RjoyY;
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "LJoy X") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = LjoyX;
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "LJoy Y") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = LjoyY;
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "Jump Key") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = jumpKey.ToString();
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "Interact Key") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = interactKey.ToString();
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
				else if (uiInputButtons.GetChild(j).name == "Shoot Key") {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text = shootKey.ToString();
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.black;
				}
			}

		// This step is skipped if a new capture began during the wait.
		if(!waitForKey && !waitForAxis){
			for (int j = 0; j < uiInputButtons.childCount; j++) {
				// Example: after Jump Key is bound to E while Interact Key shows E, the Interact
				// label turns red to mark the clash.
				if (uiInputButtons.GetChild(j).name != pressed_UIbuttonName && uiInputButtons.GetChild(j).GetComponentInChildren<Text>().text == lastSetKey) {
					uiInputButtons.GetChild(j).GetComponentInChildren<Text>().color = Color.red;
					
				}
			}
		}
	}
}
