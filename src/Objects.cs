/*
 * Breakable object that, when touched by a player shot, fire, bomb, the player or an enemy, may
 * drop a pickup and is then replaced by its debris. destroyItem picks at most one kind of drop:
 * ammo if either weapon is low, otherwise the special item, otherwise a med kit if health is low,
 * otherwise coins.
 */
using UnityEngine;

public class Objects : MonoBehaviour {

	PlayerController _player;
	SpriteRenderer sprite;

	public GameObject destroyedObject;
	public GameObject specialItem;
	public GameObject medKit;
	public GameObject bullets;
	public GameObject coin;

	public int minDropCoins;
	public int maxDropCoins;

	int dropCoinsCount;

	[Space(10)]
	[Header("item raro?")]
	public bool _specialItem;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer> ();
		_player = PlayerController.instance;
		// Integer Random.Range excludes the maximum, so 2 and 5 give 2, 3 or 4.
		dropCoinsCount = Random.Range (minDropCoins, maxDropCoins);
		
	}

	void OnTriggerEnter2D(Collider2D collider){

		if(collider.CompareTag("TiroPlayer"))
		{
			destroyItem();
		}

		if(collider.CompareTag("FireShootPlayer"))
		{
			destroyItem();
		}

		if(collider.CompareTag("BombPlayer"))
		{
			destroyItem();
		}

		if(collider.CompareTag("Player") || collider.CompareTag("Inimigo"))
		{
			destroyItem();

		}
	}

	public void destroyItem(){



		//Rand ITEM ESPECIAL
		if (_player.qntMunWeapons[_player.idWeapon1] <= _player.lowBullets1 || _player.qntMunWeapons[_player.idWeapon2] <=_player.lowBullets2) {


			// While ammo is low, no other drop is considered, and this 30% roll applies only while
			// fewer than two ammo boxes exist.
			if(Random.value < 0.3f && GameManager.instance.qntBoxBulletsInScene < 2)
			{
				Instantiate (bullets, transform.position, transform.rotation);
			}
			
		}else{

			//bonus da caixa
			if(_specialItem)
			{
				Instantiate (specialItem, transform.position, transform.rotation);

			}else{
				
				//Rand MED KIT
				if(_player.qntVida <= 2 && GameManager.instance.qntMedKitsInScene < 1)
				{
					// With low health and no med kit in the scene, coins are skipped even when
					// this 5% roll fails.
					if(Random.value < 0.05f)
					{
						Instantiate(medKit, transform.position, transform.rotation);
					}
				}
				else{
					
					
					//Rand COIN
					if(Random.value > 0.6f)
				{
					// The loop runs dropCoinsCount + 1 times, so a count of 3 spawns 4 coins.
					for(int i = 0; i <= dropCoinsCount; i++){
					Instantiate (coin, transform.position, transform.rotation);
			}
				}
					
			}
				
			}
			
		}
		
		
		
		//destroi o objeto
		GameObject instacia = Instantiate (destroyedObject, transform.position, transform.rotation);		
		// The debris copies the flip and scale so it lines up with the object it replaces.
		instacia.GetComponent<SpriteRenderer> ().flipX = sprite.flipX;
		instacia.transform.localScale = transform.localScale;
		Destroy (gameObject);

	}

	void OnBecameVisible ()  {
		this.enabled = true;
	}
	
	void OnBecameInvisible(){
		this.enabled = false;
	}
}
