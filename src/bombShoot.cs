/*
 * Moves a bomb along the right vector it had at Start, stopping it while the game is paused. After
 * a random lifetime, on touching the player, or on touching anything outside the listed tags, it
 * spawns one explosion at itself and a fire at each shooter point, then destroys itself.
 */
using UnityEngine;

public class bombShoot : MonoBehaviour
{
	public Rigidbody2D rb;
	public GameObject fire, explosion;
	public Transform[] shooter;
	public float velMov, timeDestroy;
	Vector2 dir;

	// Start is called before the first frame update
	void Start()
	{
		dir = transform.right;
		// The float overload gives any time from 2 to 8 seconds.
		timeDestroy = Random.Range (2f,8f);
	}

	void Update()
	{
		if (!GameManager.instance.paused) {
			rb.velocity = dir * velMov;
			// A new call is queued every unpaused frame; the first fires timeDestroy seconds after
			// the first unpaused frame, and the rest end with the destroyed object.
			Invoke ("autoDestroy", timeDestroy);
		} else {
			rb.velocity = new Vector2 (0, 0);
		}
	}
	void autoDestroy()
	{
		// One blast at the bomb, and fire at each shooter point.
		Instantiate (explosion, transform.position, transform.rotation);
		for (int i = 0; i < shooter.Length; i++) {
			Instantiate (fire, shooter[i].position, shooter[i].rotation);	
		}
		Destroy (gameObject);
	}
	void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.CompareTag ("Player")) {
			PlayerController.instance.hit (1, true);
			autoDestroy ();
		}
		else if (collider.tag != "Inimigo" && collider.tag != "Traps" && collider.tag != "Renderer" && collider.tag != "PowerUp" && collider.tag != "powerBox" && collider.tag != "fire" && collider.tag != "TiroInimigo") {
			autoDestroy ();
		}
	}
}
