using UnityEngine;

/// <summary>
/// Floating pickup text that shows whatever string txt holds.
/// </summary>
public class textBasic : MonoBehaviour {

	MeshRenderer mesh;
	TextMesh text;
	public string txt;

	// Use this for initialization
	void Start () {
		mesh = GetComponentInChildren<MeshRenderer> ();
		text = GetComponentInChildren<TextMesh>();
		// Order 99 draws the text above sprites on its sorting layer.
		mesh.sortingOrder = 99;
		transform.rotation = new Quaternion(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
	
		// Set every frame, so a txt value assigned after spawning still shows.
		text.text = txt;

	}

	public void destroyObject(){
		Destroy (this.gameObject);
	}
}
