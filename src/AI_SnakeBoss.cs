/*
 * Drives one segment of a segmented snake boss. A segment with no jointScript acts as the head: it
 * walks a chain of waypointsController nodes, hands its destiny to the current node, and speeds up
 * while a raycast along its facing hits the player layer or while it chases the player. Every
 * other segment copies waypoint, destiny and speed from the segment it is joined to and slides
 * toward that segment's jointPoint. Each segment adds itself to SnakeBossController's count in
 * Start and removes itself on death, when it drops items and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_SnakeBoss : MonoBehaviour
{

	public float velMov;
	/// <summary>
	/// Both are fixed in Start from the Inspector velMov, and the head switches velMov between
	/// them; a velMov of 3 gives 3 and 6.
	/// </summary>
	float normalMov,maxMov;
	public LayerMask playerLayer;
	public Transform _player;
	public Transform destiny;
	PlayerController playerScript;


	[Space(10)]
	public waypointsController correntWaypoint;
	public Transform[] waypoints;
	public int waypointIndex;


	[Space(10)]
	[Header("Life/Vida")]
	public int life;
	public GameObject deadEffect,txtScore,item_life,item_ammo,item_coin;
	public AudioSource audioHit;
	public int minDropCoins,maxDropCoins;
	/// <summary>
	/// Drawn once in Start with the int overload, which excludes the max, and the coin loops run
	/// from 0 through this count inclusive; min 2 and max 5 give 3 to 5 coins.
	/// </summary>
	int dropCoinsCount;


	[Space(5)]
	[Header("Body/Corpo")]
	public AI_SnakeBoss jointScript;
	public Transform jointPoint;



	Rigidbody2D rb;
	SpriteRenderer _sprite;
	Animator anim;
	/// <summary>
	/// boss is recomputed every physics step, and _getNewTarget keeps at most one getNewTarget
	/// coroutine waiting.
	/// </summary>
	bool boss,_getNewTarget;

	// Start is called before the first frame update
	void Start()
	{
		if (!_player) {
			_player = GameObject.FindWithTag ("Player").transform;
		}
		playerScript = PlayerController.instance;
		rb = GetComponent<Rigidbody2D> ();
		normalMov = velMov;
		maxMov = velMov * 2;
		_sprite = GetComponentInChildren<SpriteRenderer> ();
		anim = GetComponentInChildren<Animator> ();
		// Must be matched by the decrement at death, since the controller opens the portal once
		// the count reaches zero.
		SnakeBossController.instance.qntSnake += 1;
		destiny = waypoints [Random.Range(0,waypoints.Length)].transform;

		dropCoinsCount = Random.Range (minDropCoins, maxDropCoins);
	}


	void FixedUpdate()
	{
		if (!GameManager.instance.paused) {
			// A destroyed joint tests false here, so the segment behind it becomes a head that
			// continues from the waypoint and destiny it last copied.
			if (!jointScript) {
				boss = true;
			} else {
				boss = false;
			}

			anim.SetBool ("boss", boss);
			if (boss) {

				// The node uses this in its own Update to choose nextPoint as the option closest
				// to the destiny.
				correntWaypoint.bossDestiny = destiny;
				_sprite.GetComponent<Renderer> ().sortingOrder = 21;
				Vector3 dir = correntWaypoint.transform.position - transform.position;
				transform.up = dir;

				rb.position = Vector2.MoveTowards (transform.position,correntWaypoint.transform.position, velMov * Time.deltaTime);
				// The speed picked here is used from the next physics step on.
				if ((Physics2D.Raycast (transform.position, transform.up, Mathf.Infinity, playerLayer)) || destiny == _player) {
					velMov = maxMov;
				} else {
					velMov = normalMov;
				}
				float dist;
				dist = Vector2.Distance (correntWaypoint.transform.position, transform.position);
				// MoveTowards never overshoots its target, so the head does land within 0.1 of the
				// node.
				if (dist <= 0.1f) {
					// Relies on the node having already set nextPoint from the destiny handed to
					// it.
					correntWaypoint = correntWaypoint.nextPoint.GetComponent<waypointsController> ();
					if (!_getNewTarget) {
						_getNewTarget = true;
						StartCoroutine (getNewTarget ());
					}
				}

				float distPlayer;
				// Measures distance to destiny, which can be a waypoint or the player.
				distPlayer = Vector2.Distance (destiny.position, transform.position);
				if (distPlayer <= 0.1f) {
					setNewDestiny ();
				}
			} 

			else {
				Vector2 dir = jointPoint.position- transform.position;
				transform.up = dir;
				correntWaypoint = jointScript.correntWaypoint;
				destiny = jointScript.destiny;
				velMov = jointScript.velMov;
				rb.position = Vector2.MoveTowards (transform.position,jointPoint.position, velMov * Time.deltaTime);
			}

			// spawnItem's Destroy takes effect at the end of the frame, and several physics steps
			// can run before it, so the script turns itself off to run the death handling once.
			if (life <= 0) {
				enabled = false;
				spawnItem ();
				SnakeBossController.instance.qntSnake -= 1;
				Instantiate (deadEffect, transform.position, transform.rotation);
				var score = Instantiate (txtScore, transform.position, Quaternion.identity);
				score.GetComponent<textPoint> ().score = 10;
				GameManager.instance.addScore (10);
			}
		}

	}

	IEnumerator onFlash()
	{		
		_sprite.material.SetFloat ("_FlashAmount", 1);
		_sprite.material.SetFloat ("_SelfIllum", 1);
		yield return new WaitForSeconds(0.1f);
		_sprite.material.SetFloat ("_FlashAmount", 0);
		_sprite.material.SetFloat ("_SelfIllum", 0);
	}

	public void setHit(int hitValue)
	{
		life -= hitValue;
		audioHit.Play ();
		StartCoroutine (onFlash());
		// Only the head retargets: about 90% of hits send it after the player, the rest to a
		// random waypoint.
		if (boss && Random.value > 0.1f) {
			destiny = _player;
		} else if(boss){
			destiny = waypoints[Random.Range(0,waypoints.Length)].transform;
		}
	}

	void spawnItem()
	{
		// Ammo takes priority when either weapon is at or below its low-bullet mark, capped at
		// three boxes in the scene.
		if (playerScript.qntMunWeapons [playerScript.idWeapon1] <= playerScript.lowBullets1 || playerScript.qntMunWeapons [playerScript.idWeapon2] <= playerScript.lowBullets2) {
			if (Random.value > 0.25f && GameManager.instance.qntBoxBulletsInScene < 3) {
				Instantiate (item_ammo, transform.position, transform.rotation);
			}
		} else if (playerScript.qntVida <= 3 && GameManager.instance.qntMedKitsInScene < 2) {
			// When health is 3 or less and fewer than two medkits exist, 5% drop a medkit and the
			// rest drop coins.
			if (Random.value < 0.05f) {
				Instantiate (item_life, transform.position, transform.rotation);
			} else {
				for (int i = 0; i <= dropCoinsCount; i++) {
					Instantiate (item_coin, transform.position, transform.rotation);
				}
			}
		} else if(Random.value > 0.3f) {
			for (int i = 0; i <= dropCoinsCount; i++) {
				Instantiate (item_coin, transform.position, transform.rotation);
			}
		}

		Destroy (this.gameObject);
	}

	void setNewDestiny()
	{
		// About 15% of picks choose a random waypoint; the rest chase the player until
		// giveUpAttackPlayer sends it back to a waypoint.
		if (Random.value <= 0.15f) {
			destiny = waypoints [Random.Range (0, waypoints.Length)].transform;
		} else {
			destiny = _player;
			StartCoroutine(giveUpAttackPlayer());
			Debug.Log ("attack player");
		}
	}
	IEnumerator giveUpAttackPlayer()
	{
		// The int overload gives 5 to 14 seconds.
		int seconds = Random.Range (5, 15);
		yield return new WaitForSeconds(seconds);
		destiny = waypoints [Random.Range (0, waypoints.Length)].transform;
	}

	IEnumerator getNewTarget()
	{
		int seconds = Random.Range (5, 15);
		yield return new WaitForSeconds(seconds);
		setNewDestiny ();
		// Cleared only after the new destiny is set, so passing more nodes meanwhile starts no
		// second timer.
		_getNewTarget = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (!GameManager.instance.paused) {
			if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
				playerScript.hit (1, true);
			}
		}
	}
}
