using UnityEngine;

/// <summary>
/// On-screen prompts: 0 the interact prompt, 1 the door needs a key.
/// </summary>
public class cheatsController : MonoBehaviour {

	public static cheatsController instance;

	public GameObject[] cheats;

	void Awake () {
		instance = this;
	}

	public void openCheats (int id) {
		cheats [id].SetActive (true);
	}

	public void closeCheats (int id) {
		cheats [id].SetActive (false);
	}
}
