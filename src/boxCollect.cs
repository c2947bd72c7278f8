/*
 * Chest the player opens by standing within radius and releasing the interact key; a prompt shows
 * while the player is in range. Opening disables the collider, plays a sound and calls
 * instanceItem. In story mode that spawns Item and applies the effect of its type. In arcade mode
 * it spawns either a diamond or coins, based on a roll made at Start. The script stays off until
 * the chest becomes visible.
 */
using UnityEngine;

public class boxCollect : MonoBehaviour {

	public enum itemType {
		diamond,
		key,
		life,
		achievement,
		extra_life
	};

	public itemType type;

	public LayerMask playerLayer;

	private spriteGlow _spriteGlow;
	[HideInInspector]
	public bool open;
	public GameObject Item;
	public Transform rpwPoint;
	public float radius;

	AudioSource _openAudio;

	[Space(5)]
	[Header("arcadeMode")]
	public bool arcadeMode;
	public GameObject diamond;
	public GameObject coins;
	public float minDropCoins;
	public float maxDropCoins;
	public float dropCoinsCount;
	[Range(0,1)]
	public float diamondChance;
	float chanceItem;

	[Space(10)]
	[Header("achieviments")]
	public string steamAchiveID;

	bool playerDetect;
	PlayerController player;

	KeyCode kb_interact { get; set;}
	KeyCode js_interact { get; set;}

	// Use this for initialization
	void Start () {
		open = false;
		_spriteGlow = GetComponent<spriteGlow> ();
		_openAudio = GetComponent<AudioSource> ();
		// Update runs only while the chest is visible, because OnBecameVisible turns it back on.
		this.enabled = false;

		// This is rolled once, so a chest's arcade drop is fixed before it is opened.
		chanceItem = Random.value;
		dropCoinsCount = Random.Range (minDropCoins, maxDropCoins);
		player = PlayerController.instance;
	}
	
	// Runs every frame, so a key release between physics steps is not missed.
	void Update () {
		// Bindings are copied from the player every frame, so a rebinding takes effect at once.
		kb_interact = player.kb_interact;
		js_interact = player.js_interact;

		if(!open)
		{
			playerDetect = Physics2D.OverlapCircle (transform.position, radius, playerLayer);
			_spriteGlow.enabled = true;

			if (playerDetect)
			{
				cheatsController.instance.openCheats (0);

				// GetKeyUp fires on release, so the chest opens only when the key is let go.
				if(Input.GetKeyUp(kb_interact) || Input.GetKeyUp(js_interact))
				{
					cheatsController.instance.closeCheats(0);

					GetComponent<BoxCollider2D>().enabled = false;
					instanceItem(true);
					open = true;
					_openAudio.Play();
				}
			}

			// When the player is between radius and twice radius, the prompt closes, so it
			// disappears as they walk away.
			if(!playerDetect && (Physics2D.OverlapCircle(transform.position, radius *2, playerLayer)))
			{
				cheatsController.instance.closeCheats(0);
			}

		}else{
			_spriteGlow.disableGlow();

	}
	}

	

	void instanceItem(bool enabled){

		if (enabled) {
			if (!arcadeMode) {
				switch (type) {
				case itemType.diamond:
					
					GameManager.instance.qntDiamond++;
					Instantiate (Item, rpwPoint.position, rpwPoint.rotation);
					enabled = false;
					break;
					
				case itemType.key:
					
					GameManager.instance.qntKey++;
					Instantiate (Item, rpwPoint.position, rpwPoint.rotation);
					enabled = false;
					break;
					
				case itemType.life:
					Instantiate (Item, rpwPoint.position, rpwPoint.rotation);
					enabled = false;
					break;
					
				case itemType.achievement:
					Steam_Events.UnlockAchive (steamAchiveID);
					Instantiate (Item, rpwPoint.position, rpwPoint.rotation);
					enabled = false;
					break;
				
				case itemType.extra_life:
					// Max and current health each rise by 2 only while the max is below 12: 10
					// becomes 12, and after that only Item spawns.
					if(player.limitVida < 12){
						player.limitVida += 2;
						player.qntVida += 2;
				}
					Instantiate (Item, rpwPoint.position, rpwPoint.rotation);
					enabled = false;
					break;
				}	
			} else {
					// Arcade mode ignores type entirely.
					if (chanceItem <= diamondChance) {
							Instantiate (diamond, rpwPoint.position, rpwPoint.rotation); 
							enabled = false;
					} else {
						// i runs from 0 through dropCoinsCount, so 2.3 spawns 3 coins.
						for(int i = 0; i <= dropCoinsCount; i++){
							Instantiate (coins, rpwPoint.position, rpwPoint.rotation);
							enabled = false;
						}
					}
			}

	}

	}
	void OnBecameVisible ()  {
		this.enabled = true;
	}

	void OnBecameInvisible(){
		this.enabled = false;
	}

}
