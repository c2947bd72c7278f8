using UnityEngine;

/// <summary>
/// Arrows around the player: green points at the portal or a door opened by a green button, red at
/// a door opened by a red button. Each stays hidden until it gets a destiny.
/// </summary>
public class arrows : MonoBehaviour {

	public static arrows instance;

	public Transform greenArrow;
	public Transform redArrow;
	Vector2 greenDestiny, redDestiny;

	void Awake () {
		instance = this;
		greenArrow.gameObject.SetActive (false);
		redArrow.gameObject.SetActive (false);
	}

	void Update () {
		greenArrow.right = greenDestiny - (Vector2)greenArrow.position;
		redArrow.right = redDestiny - (Vector2)redArrow.position;
	}

	public void setGreenDestiny (Vector2 destiny) {
		greenDestiny = destiny;
		greenArrow.gameObject.SetActive (true);
	}

	public void setRedDestiny (Vector2 destiny) {
		redDestiny = destiny;
		redArrow.gameObject.SetActive (true);
	}
}
