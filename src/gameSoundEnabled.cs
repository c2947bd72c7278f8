/*
 * One-shot trigger that fires when the player overlaps an area the size of its box collider. It
 * enables one audio source, disables another (each only if assigned), and then destroys itself so
 * the swap happens once.
 */
using UnityEngine;

public class gameSoundEnabled : MonoBehaviour {

	public LayerMask playerLayer;
	public AudioSource audioForPlay;
	public AudioSource audioForStop;
	Vector2 sizeBox;

	// Use this for initialization
	void Start () {
		sizeBox = GetComponent<BoxCollider2D> ().size;
	}
	
	void FixedUpdate () {
	
	if(Physics2D.OverlapBox (transform.position, sizeBox,0, playerLayer))
		{
		
				if(audioForPlay){
				audioForPlay.enabled = true;
				}

				if(audioForStop){
				audioForStop.enabled = false;
				}

				Destroy (this.gameObject);
		}
	}
}
