using UnityEngine;

/// <summary>
/// Floating text showing the points scored.
/// </summary>
public class textPoint : MonoBehaviour {

	MeshRenderer mesh;
	TextMesh text;
	public int score;

	// Use this for initialization
	void Start () {
		mesh = GetComponentInChildren<MeshRenderer> ();
		text = GetComponentInChildren<TextMesh>();
		mesh.sortingOrder = 99;
		transform.rotation = new Quaternion(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		// For example, score 50 shows "50+"; it is refreshed every frame.
		text.text = score.ToString() + "+";
	}

	public void destroyObject(){
		Destroy (this.gameObject);
	}
}
