using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A storage rack that holds one saved weapon per idArsenal, kept in PlayerPrefs under separate
/// keys for normal and arcade mode, and swapped with the player's first weapon on interact.
/// </summary>
public class arsenal : MonoBehaviour {

	KeyCode kb_interact {get;set;}
	KeyCode js_interact {get;set;}

	public enum gameMode{
		NORMAL,
		ARCADE
	}
	public gameMode mode;
	[Space(15)]
	public int idArsenal;

	public int idWeapon;
	public int ammoWeapon;

	public SpriteRenderer _sprite;
	public Sprite[] spriteWeapon;
	
	public bool enabledWeapon;
	
	private bool onItem;
	private bool getWeapon;

	private PlayerController player;
	
	private AudioSource audioCollectWeapon;

	private Renderer render;
	
	public int firstLevelIndex;

	void Awake(){
		// bool.Parse later throws on anything but "true"/"false", so a missing or malformed key is
		// reset to "false" before any load reads it.
		if(PlayerPrefs.GetString("arsenalWeaponEnabled" + idArsenal.ToString()) != "false" && PlayerPrefs.GetString("arsenalWeaponEnabled" + idArsenal.ToString()) != "true"){
			PlayerPrefs.SetString("arsenalWeaponEnabled" + idArsenal.ToString(), "false");
		}
		if(PlayerPrefs.GetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString()) != "false" && PlayerPrefs.GetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString()) != "true"){
			PlayerPrefs.SetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString(), "false");
		}
	}
	
	// Use this for initialization
	void Start () {
		player = PlayerController.instance;
		render = this.GetComponent<Renderer>();
		audioCollectWeapon = this.GetComponentInChildren<AudioSource>();

		switch(mode){
			case gameMode.NORMAL:
				// Values load after a 0.1 s delay, so for the first frames idWeapon and
				// enabledWeapon hold their Inspector values.
				StartCoroutine(loadValues());
			break;
			case gameMode.ARCADE:
				StartCoroutine(loadValues_arcade());
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		kb_interact = player.kb_interact;
		js_interact = player.js_interact;

		if(onItem && !getWeapon){
			//Pegar a arma-------------------------------------------
			switch(mode){
			case gameMode.NORMAL:
				// Re-read every frame while the player stands on the rack, so a weapon stored by
				// addWeapon shows up without leaving the trigger.
				enabledWeapon = bool.Parse(PlayerPrefs.GetString("arsenalWeaponEnabled" + idArsenal.ToString()));
				break;
			case gameMode.ARCADE:
				enabledWeapon = bool.Parse(PlayerPrefs.GetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString()));
				break;
			}

			if(Input.GetKeyDown(kb_interact) || Input.GetKeyDown(js_interact)){//Interagir com a arma
				StartCoroutine(getingWeapon());
			}
		}

		//Fazer com que o Player não possa pegar a arma que este em uso(Evitar arma duplicada)---------------------
		if(player.idWeapon1 == idWeapon || player.idWeapon2 == idWeapon){
			enabledWeapon = false;
		}

		//Setando a sprite da arma e os efeitos(preta: não achada e branca: achada)-----------------------
		if(enabledWeapon){
			_sprite.color = Color.white;
		}else{
			_sprite.color = Color.black;
		}

		// idWeapon indexes spriteWeapon directly, so every stored weapon id must be below
		// spriteWeapon.Length.
		_sprite.sprite = spriteWeapon[idWeapon];

		//Profundidade em relação ao player-------------------------------------------------
		if(player.transform.position.y > transform.position.y){
			if(render.sortingOrder != 20){
				render.sortingOrder = 20;
				_sprite.GetComponent<Renderer>().sortingOrder = 21;
			}
		}else if(render.sortingOrder != 9){
			render.sortingOrder = 9;
			_sprite.GetComponent<Renderer>().sortingOrder = 10;
		}

	}

	IEnumerator loadValues(){//carregar os valores das armas do mapa (NORMAL)
		yield return new WaitForSeconds(.1f);
		enabledWeapon = bool.Parse(PlayerPrefs.GetString("arsenalWeaponEnabled" + idArsenal.ToString()));
		idWeapon = PlayerPrefs.GetInt("arsenalIdWeapon" + idArsenal.ToString());
		ammoWeapon = PlayerPrefs.GetInt("arsenalAmmoWeapon" + idArsenal.ToString());
	}
	IEnumerator loadValues_arcade(){//carregar os valores das armas do mapa (ARCADE)
		yield return new WaitForSeconds(.1f);
		enabledWeapon = bool.Parse(PlayerPrefs.GetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString()));
		idWeapon = PlayerPrefs.GetInt("arsenalIdWeapon_arcade" + idArsenal.ToString());
		ammoWeapon = PlayerPrefs.GetInt("arsenalAmmoWeapon_arcade" + idArsenal.ToString());
	}

	/// <summary>
	/// Swaps the player's first weapon with the stored one. The player's id and ammo are captured
	/// first because the swap overwrites them.
	/// </summary>
	IEnumerator getingWeapon(){//pegar a sua arma(NORMAL)
		getWeapon = true;

		int playerWeaponId = player.idWeapon1;
		int playerWeaponAmmo = player.qntMunWeapons[player.idWeapon1];		
		
		audioCollectWeapon.Play();

		player.idWeapon1 = idWeapon;
		player.qntMunWeapons[idWeapon] = ammoWeapon;

		// getWeapon stays true for this 0.1 s, blocking a second swap from the same key press.
		yield return new WaitForSeconds(.1f);
		
		idWeapon = playerWeaponId;
		ammoWeapon = playerWeaponAmmo;

		getWeapon = false;
			
	}

	/// <summary>
	/// Only id and ammo are written here; the enabled flag is set by addWeapon. Reloading
	/// afterwards keeps the fields in line with what was stored.
	/// </summary>
	public void saveValues(){//Salvar os valores das armas
		PlayerPrefs.SetInt("arsenalIdWeapon" + idArsenal.ToString(), idWeapon);
		PlayerPrefs.SetInt("arsenalAmmoWeapon" + idArsenal.ToString(), ammoWeapon);
		StartCoroutine(loadValues());
	}
	public void saveValues_arcade(){
		PlayerPrefs.SetInt("arsenalIdWeapon_arcade" + idArsenal.ToString(), idWeapon);
		PlayerPrefs.SetInt("arsenalAmmoWeapon_arcade" + idArsenal.ToString(), ammoWeapon);
		StartCoroutine(loadValues_arcade());
	}

	/// <summary>
	/// Marks the rack as holding a weapon and persists it under the current mode's keys. The save
	/// call rewrites the same keys and schedules a reload 0.1 s later.
	/// </summary>
	public void addWeapon(int _idWeapon, int _ammoWeapon){//NPC chama para adicionar a arma do player(adiciona pelo valor do player)
		idWeapon = _idWeapon;
		ammoWeapon = _ammoWeapon;
		
		switch(mode){
		case gameMode.NORMAL:
			PlayerPrefs.SetString("arsenalWeaponEnabled" + idArsenal.ToString(), "true");
			PlayerPrefs.SetInt("arsenalIdWeapon" + idArsenal.ToString(), _idWeapon);
			PlayerPrefs.SetInt("arsenalAmmoWeapon" + idArsenal.ToString(), _ammoWeapon);
			enabledWeapon = true;
			saveValues();
			break;
		case gameMode.ARCADE:
			PlayerPrefs.SetString("arsenalWeaponEnabled_arcade" + idArsenal.ToString(), "true");
			PlayerPrefs.SetInt("arsenalIdWeapon_arcade" + idArsenal.ToString(), _idWeapon);
			PlayerPrefs.SetInt("arsenalAmmoWeapon_arcade" + idArsenal.ToString(), _ammoWeapon);
			enabledWeapon = true;
			saveValues_arcade();
			break;
		}
	}

	void OnTriggerEnter2D(Collider2D collider){//Colisor para interagir
		// && binds tighter than ||, so this reads as (Player && enabled) || (PlayerJump &&
		// enabled); an empty rack never opens the prompt.
		if(collider.CompareTag("Player") && enabledWeapon || collider.CompareTag("PlayerJump") && enabledWeapon){
			onItem = true;
			cheatsController.instance.openCheats(0);
		}
	}

	void OnTriggerExit2D(Collider2D collider){//Colisor para interagir
		// Closes what the entry opened, though the rack may have emptied meanwhile.
		if(collider.CompareTag("Player") && onItem || collider.CompareTag("PlayerJump") && onItem){
			onItem = false;
			cheatsController.instance.closeCheats(0);
		}
	}

	/// <summary>
	/// Update runs only while the rack is on screen, so its swap input and sorting checks stop when
	/// it is off camera.
	/// </summary>
	void OnBecameVisible()
	{
		this.enabled = true;
	}
	void OnBecameInvisible()
	{
		this.enabled = false;
	}

}
