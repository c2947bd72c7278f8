/*
 * Moves a fire projectile along its Start right vector, stopped while paused, and turns it into a
 * fire object after a random time or on contact with the player or any object outside the listed
 * tags.
 */
using UnityEngine;

public class fireShoot : MonoBehaviour
{
	public Rigidbody2D rb;
	public GameObject fire;
	public float vel;
	Vector2 dir;
	float timeDestroy;

	// Start is called before the first frame update
	void Start()
	{
		dir = transform.right;
		// The int overload gives 2 to 7 seconds.
		timeDestroy = Random.Range (2, 8);
	}

	void FixedUpdate()
	{
		if (!GameManager.instance.paused) {
			rb.velocity = dir * vel;
		} else {
			rb.velocity = new Vector2 (0, 0);
		}
		// Queued outside the pause check, so the lifetime keeps counting while the game is paused.
		Invoke ("autoDestroy", timeDestroy);
	}
	void autoDestroy()
	{
		Instantiate (fire, transform.position, transform.rotation);
		Destroy (gameObject);
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag ("Player")) {
			PlayerController.instance.hit (1, true);
			Instantiate (fire, transform.position, transform.rotation);
			Destroy (gameObject);
		}
		else if (collider.tag != "Inimigo" && collider.tag != "Traps" && collider.tag != "Renderer" && collider.tag != "TiroInimigo" && collider.tag != "PowerUp" && collider.tag != "powerBox" && collider.tag != "fire" && collider.tag != "TiroPlayer") {
			Instantiate (fire, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}
}
