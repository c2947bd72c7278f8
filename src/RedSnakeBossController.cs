using System.Collections;
using UnityEngine;

/// <summary>
/// The red snake boss's life; snakeBoss_DeadController blows its body up once it reaches zero.
/// Hits come in by trigger, as on the other snake segments.
/// </summary>
public class RedSnakeBossController : MonoBehaviour {

	public float life;
	SpriteRenderer sprite;

	void Start () {
		sprite = GetComponentInChildren<SpriteRenderer> ();
	}

	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.CompareTag ("TiroPlayer")) {
			setHit (1);
		}
		if (collider.CompareTag ("BombPlayer")) {
			setHit (5);
		}
	}

	void setHit (int hitValue) {
		life -= hitValue;
		sprite.material.SetFloat ("_FlashAmount", 1);
		sprite.material.SetFloat ("_SelfIllum", 1);
		StartCoroutine (Flash (0.2f));
	}

	IEnumerator Flash (float delay) {
		yield return new WaitForSeconds (delay);
		sprite.material.SetFloat ("_FlashAmount", 0);
		sprite.material.SetFloat ("_SelfIllum", 0);
	}
}
