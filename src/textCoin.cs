using UnityEngine;

/// <summary>
/// Floating text showing the coins gained.
/// </summary>
public class textCoin : MonoBehaviour {

	MeshRenderer mesh;
	TextMesh text;
	public int coin;

	// Use this for initialization
	void Start () {
		mesh = GetComponentInChildren<MeshRenderer> ();
		text = GetComponentInChildren<TextMesh>();
		mesh.sortingOrder = 99;
		transform.rotation = new Quaternion(0,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		// For example, coin 10 shows "10+"; it is refreshed every frame.
		text.text = coin.ToString() + "+";
	}

	public void destroyObject(){
		Destroy (this.gameObject);
	}
}
