/*
 * Explosive crate that takes one to three hits from player or enemy shots, flashing and playing a
 * hit sound on each one. After that it spawns an explosion with a random radius and removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class TNT : MonoBehaviour {

	int life;
	public GameObject _explosion;
	SpriteRenderer _sprite;
	public AudioSource audioHit;

	// Use this for initialization
	void Start () {
		// Integer Random.Range(1, 4) gives 1, 2 or 3.
		life = Random.Range (1, 4);
		_sprite = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Health is checked here rather than in the trigger, so the explosion comes on the next
		// frame.
		if(life <= 0)
		{
			explode();
		}
	
	}
	
	void OnTriggerEnter2D(Collider2D collider){
		if(collider.CompareTag("TiroPlayer") || collider.CompareTag("TiroInimigo")){
			life--;
			StartCoroutine(OnFlash());
			
		}
		
	}

	IEnumerator OnFlash(){
		_sprite.material.SetFloat ("_FlashAmount", 1);
		_sprite.material.SetFloat ("_SelfIllum", 1);
		audioHit.Play ();
		yield return new WaitForSeconds (.1f);
		_sprite.material.SetFloat ("_FlashAmount",0);
		_sprite.material.SetFloat ("_SelfIllum", 0);
	}

	public void explode(){
		GameObject instacia = Instantiate(_explosion, transform.position, transform.rotation);
		instacia.GetComponent<explosion>().radius = Random.Range(0.6f, 0.75f);
		Destroy(gameObject);
	}

}
