using UnityEngine;

/// <summary>
/// Floating text showing the life restored by a medkit.
/// </summary>
public class textMedKitCollect : MonoBehaviour {

	MeshRenderer mesh;
	TextMesh text;
	public int qntLife;

	// Use this for initialization
	void Start () {
		mesh = GetComponentInChildren<MeshRenderer> ();
		text = GetComponentInChildren<TextMesh>();
		mesh.sortingOrder = 99;
		transform.rotation = new Quaternion(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		
		// For example, qntLife 2 shows "+ 2 Life".
		text.text = "+ "+qntLife.ToString()+" Life";
		
	}
	
	public void destroyObject(){
		Destroy (this.gameObject);
	}
}
