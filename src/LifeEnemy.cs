using System.Collections;
using UnityEngine;

/// <summary>
/// An enemy's life. Shots, lasers and blasts call setHit; at no life the enemy leaves its effect,
/// score and drop, and is destroyed.
/// </summary>
public class LifeEnemy : MonoBehaviour {

	public int life;
	public int score;
	public GameObject deadEffect,txtScore,item_life,item_ammo,item_coin;
	public AudioSource audioHit;
	public int minDropCoins,maxDropCoins;

	SpriteRenderer _sprite;
	PlayerController playerScript;

	void Start () {
		_sprite = GetComponentInChildren<SpriteRenderer> ();
		playerScript = PlayerController.instance;
	}

	// Checked once per step, so several hits in one frame still kill only once.
	void FixedUpdate () {
		if (life <= 0) {
			spawnItem ();
			Instantiate (deadEffect, transform.position, transform.rotation);
			var _score = Instantiate (txtScore, transform.position, Quaternion.identity);
			_score.GetComponent<textPoint> ().score = score;
			GameManager.instance.addScore (score);
			Destroy (gameObject);
		}
	}

	/// <summary>
	/// hit false ignores the call; hitValue is the damage (1 a bullet, 2 a laser, 10 a blast).
	/// </summary>
	public void setHit (bool hit, int hitValue) {
		if (hit) {
			life -= hitValue;
			audioHit.Play ();
			StartCoroutine (onFlash ());
		}
	}

	IEnumerator onFlash () {
		_sprite.material.SetFloat ("_FlashAmount", 1);
		_sprite.material.SetFloat ("_SelfIllum", 1);
		yield return new WaitForSeconds (0.1f);
		_sprite.material.SetFloat ("_FlashAmount", 0);
		_sprite.material.SetFloat ("_SelfIllum", 0);
	}

	// Ammo when a weapon runs low, a medkit now and then at low life, otherwise coins most times.
	void spawnItem () {
		if (playerScript.qntMunWeapons [playerScript.idWeapon1] <= playerScript.lowBullets1 || playerScript.qntMunWeapons [playerScript.idWeapon2] <= playerScript.lowBullets2) {
			if (Random.value > 0.25f && GameManager.instance.qntBoxBulletsInScene < 3) {
				Instantiate (item_ammo, transform.position, transform.rotation);
			}
		} else if (playerScript.qntVida <= 3 && GameManager.instance.qntMedKitsInScene < 2 && Random.value < 0.05f) {
			Instantiate (item_life, transform.position, transform.rotation);
		} else if (Random.value > 0.3f) {
			int dropCoinsCount = Random.Range (minDropCoins, maxDropCoins);
			for (int i = 0; i <= dropCoinsCount; i++) {
				Instantiate (item_coin, transform.position, transform.rotation);
			}
		}
	}
}
