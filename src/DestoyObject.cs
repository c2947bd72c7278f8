using UnityEngine;

public class DestoyObject : MonoBehaviour {

    public float timeDestroy;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Destroy is scheduled on every frame. The object goes about timeDestroy seconds after its
        // first Update.
        Destroy(this.gameObject, timeDestroy);
	}
}
