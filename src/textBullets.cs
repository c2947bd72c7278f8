using UnityEngine;

/// <summary>
/// Floating text showing how many bullets were picked up.
/// </summary>
public class textBullets: MonoBehaviour {

	MeshRenderer mesh;
	TextMesh text;
	public int qntBullets;

	// Use this for initialization
	void Start () {
		mesh = GetComponentInChildren<MeshRenderer> ();
		text = GetComponentInChildren<TextMesh>();
		mesh.sortingOrder = 99;
		transform.rotation = new Quaternion(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
	
		// For example, qntBullets 5 shows "+ 5 Bullets".
		text.text = "+ "+qntBullets.ToString()+" Bullets";

	}

	public void destroyObject(){
		Destroy (this.gameObject);
	}
}
