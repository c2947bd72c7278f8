using UnityEngine;

/// <summary>
/// An enemy's gun: while the player is within range and the game is neither paused nor locked, it
/// turns its fire point toward the player and fires its shot (fireShoot or bombShoot) there, one
/// every frequenceShoot seconds.
/// </summary>
public class enemyWeapon : MonoBehaviour {

	public Transform shooter;
	public GameObject shoot;
	public float range;
	public float frequenceShoot;
	float timeShoot;

	Transform _player;

	void Start () {
		_player = PlayerController.instance.transform;
	}

	void Update () {
		if (!GameManager.instance.paused && !GameManager.instance.lockAll) {
			timeShoot += Time.deltaTime;

			if (timeShoot >= frequenceShoot && Vector2.Distance (transform.position, _player.position) <= range) {
				shooter.right = _player.position - shooter.position;
				Instantiate (shoot, shooter.position, shooter.rotation);
				timeShoot = 0;
			}
		}
	}
}
