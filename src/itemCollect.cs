using UnityEngine;

/// <summary>
/// A pickup the player walks onto: a weapon box, coins, ammo, a medkit or a diamond. It gives qnt
/// (rounds, coins or life), shows its pop-up and goes. Ammo and medkits count themselves in
/// GameManager while they lie in the scene, which caps new drops.
/// </summary>
public class itemCollect : MonoBehaviour {

	public enum itemType {
		weapon,
		coin,
		ammo,
		medKit,
		diamond
	};

	public itemType type;
	public int qnt;
	// The gun a weapon box gives.
	public int idWeapon;
	public GameObject txtEffect;

	void Start () {
		if (type == itemType.ammo) {
			GameManager.instance.qntBoxBulletsInScene++;
		}
		if (type == itemType.medKit) {
			GameManager.instance.qntMedKitsInScene++;
		}
	}

	void OnTriggerEnter2D (Collider2D collider) {
		if (!collider.CompareTag ("Player") && !collider.CompareTag ("PlayerJump")) {
			return;
		}

		PlayerController player = PlayerController.instance;
		GameObject txt = Instantiate (txtEffect, transform.position, Quaternion.identity);

		switch (type) {
		case itemType.weapon:
			// A held gun gets the rounds; a new one takes slot 1.
			player.weaponCollect (idWeapon, qnt);
			txt.GetComponent<textBullets> ().qntBullets = qnt;
			break;

		case itemType.coin:
			GameManager.instance.qntCoins += qnt;
			txt.GetComponent<textCoin> ().coin = qnt;
			break;

		case itemType.ammo:
			// The gun in slot 1 cuts the count back to its maximum itself.
			player.weaponCollect (player.idWeapon1, qnt);
			txt.GetComponent<textBullets> ().qntBullets = qnt;
			GameManager.instance.qntBoxBulletsInScene--;
			break;

		case itemType.medKit:
			// The player trims life over its limit on its next frame.
			player.qntVida += qnt;
			txt.GetComponent<textMedKitCollect> ().qntLife = qnt;
			GameManager.instance.qntMedKitsInScene--;
			break;

		case itemType.diamond:
			player.diamondCollect ();
			break;
		}

		Destroy (gameObject);
	}
}
