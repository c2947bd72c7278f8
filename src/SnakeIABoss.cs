/*
 * Drives one segment of a snake boss that moves by translating along its own up axis at the speed
 * shared in SnakeBossController. A segment with no joint is the head: it faces the current
 * waypoint node, hands it its destiny, and on reaching the node or the destiny advances or picks a
 * new target. Other segments face jointScript.referencePos and copy the head's node and destiny.
 * Hits lower life, and at zero the segment spawns effects and score, lowers the shared count,
 * speeds up the remaining segments and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnakeIABoss : MonoBehaviour
{
    [Header("IA")]
    public LayerMask playerLayer;
    public Transform _player;
    public Transform destiny;
    public waypointsController NextWaypoint;
    public Transform[] waypoints;
    public int corrent;
    public float velMov;
    Animator anim;

    [Header("Vidas")]
    public float life;
    public GameObject deadEffect, coins, textScore;
    SpriteRenderer sprite;

    [Header("Juntas")]
    public Transform joint;
    public Rigidbody2D rb;

    public SnakeIABoss jointScript;
    public Transform referencePos;

    public bool boss;

	// Start is called before the first frame update
	void Start()
	{
		if (!_player) {
			_player = GameObject.FindWithTag ("Player").transform;
		}
		anim = GetComponentInChildren<Animator> ();
		sprite = GetComponentInChildren<SpriteRenderer> ();
		SnakeBossController.instance.qntSnake += 1;
		destiny = waypoints [Random.Range(0,waypoints.Length)].transform;
	}

	void FixedUpdate()
	{
		// Head status comes from joint, while following uses jointScript, so both must be set on a
		// follower.
		if (joint) {
			boss = false;
		} else {
			boss = true;
		}

		if (boss && _player && !GameManager.instance.paused) {
			NextWaypoint.bossDestiny = destiny;
			Vector2 dir = transform.position - NextWaypoint.transform.position;
			// Negating the vector from node to segment points the segment's up at the node.
			transform.up = dir*-1;
			rb.transform.Translate (0, SnakeBossController.instance.velMov * Time.deltaTime, 0);
			// While the player is straight ahead, half the steps add a burst; with velMov 4 and a
			// step of 0.02 that is 0.08 plus 0.18.
			if ((Physics2D.Raycast (transform.position, transform.up, Mathf.Infinity, playerLayer)) && (Random.value > 0.5f)) {
				rb.transform.Translate (0, (SnakeBossController.instance.velMov+5) * Time.deltaTime, 0);
			}

			float dist;
			dist = Vector2.Distance (transform.position, NextWaypoint.transform.position);
			// The reach is the burst's step, so a step that passes the waypoint, or the destiny below,
			// still reaches it.
			float reach = (SnakeBossController.instance.velMov+5) * Time.deltaTime;
			if (dist <= reach) {
				NextWaypoint = NextWaypoint.nextPoint.GetComponent<waypointsController> ();
			}

			float distPlayer;
			distPlayer = Vector2.Distance (transform.position, destiny.position);
			if (distPlayer <= reach) {
				// About 30% of arrivals pick a random waypoint, the rest chase the player.
				if (Random.value < 0.3f) {
					// Indexes 0 to 23, so waypoints needs at least 24 entries.
					destiny = waypoints[Random.Range(0,24)].transform;
				} else {
					destiny = _player;
				}
			}
		} else if(_player && !GameManager.instance.paused) {
			Vector2 dir = transform.position - jointScript.referencePos.position;
			transform.up = dir*-1;
			NextWaypoint = jointScript.NextWaypoint;
			destiny = jointScript.destiny;
			float distJoint = Vector2.Distance (transform.position, jointScript.referencePos.position);
			// Closer than one unit the follower moves at normal speed, otherwise at the burst
			// speed to catch up.
			if (distJoint < 1) {
				rb.transform.Translate (0, SnakeBossController.instance.velMov * Time.deltaTime, 0);
			} else {
				rb.transform.Translate (0, (SnakeBossController.instance.velMov+5) * Time.deltaTime, 0);
			}
		}

		// Destroy takes effect at the end of the frame, after any further physics steps, so the
		// script turns itself off to run the death branch once.
		if (life <= 0) {
			enabled = false;
			Instantiate (deadEffect, transform.position, transform.rotation);
			var score = Instantiate (textScore, transform.position, transform.rotation);
			score.GetComponent<textPoint> ().score = 10;
			CameraController.instance.shake (Random.Range (0.5f, 0.75f), 0.5f);
			SnakeBossController.instance.qntSnake -= 1;
			// Every kill speeds up all remaining segments; 3 becomes 3.25.
			SnakeBossController.instance.velMov += 0.25f;
			GameManager.instance.score += 10;
			// About 75% of deaths drop coins.
			if (Random.value >= 0.25f) {
				Instantiate (coins, transform.position, transform.rotation);
			}

			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Only resets the flash; the hit handler sets the values to 1 right after starting it.
	/// </summary>
	IEnumerator Flash(float delay)
	{
		yield return new WaitForSeconds (delay);
		sprite.material.SetFloat ("_FlashAmount", 0);
		sprite.material.SetFloat ("_SelfIllum", 0);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag ("TiroPlayer")) {
			life -= 1;
			StartCoroutine (Flash (0.2f));
			sprite.material.SetFloat ("_FlashAmount", 1);
			sprite.material.SetFloat ("_SelfIllum", 1);
			// Only the head retargets on a shot, half the time toward the player.
			if (boss && Random.value < 0.5f) {
				destiny = _player;
			} else if(boss){
				destiny = waypoints[Random.Range(0,24)].transform;
			}
		}
		if (collider.CompareTag ("BombPlayer")) {
			// A bomb takes 5 life and does not retarget.
			life -= 5;
			StartCoroutine (Flash (0.2f));
			sprite.material.SetFloat ("_FlashAmount", 1);
			sprite.material.SetFloat ("_SelfIllum", 1);
		}
		if (collider.CompareTag ("Player")) {
			// On a follower this is overwritten by the copy from jointScript on the next step.
			destiny = waypoints[Random.Range(0,24)].transform;
			PlayerController.instance.hit (1, true);
		}
	}
}
