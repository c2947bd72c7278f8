/*
 * A shop item that sells a weapon once. Start reads the weapon's unlock state for the current mode
 * from PlayerPrefs, defaulting to "locked". Every frame the stock drops to zero once the weapon is
 * unlocked, held in either player slot or stored in any linked arsenal rack. A purchase moves the
 * player's first weapon into an empty rack when the player already has two, puts the new weapon in
 * slot one, saves the unlock for the mode, charges both currencies and saves the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class weapon_item_controller : MonoBehaviour {

	KeyCode kb_interact {get;set;}
	KeyCode js_interact {get;set;}

	public enum gameMode{
		NORMAL,
		ARCADE
	}
	public gameMode mode;

	private PlayerController player;

	[Space(15)]
	public RectTransform canvas;
	public int id;
	
	/// <summary>
	/// Stock starts at 1 on each load and is only ever lowered, never restored.
	/// </summary>
	private int qntItem = 1;

	public int ammo;
	public int lowBullet;

	public AudioSource audioWeapon;

	private SpriteRenderer sprite;
	private shop_controller shop;
	private GameManager gameManager;
	public arsenal[] _arsenal;
	
	[Space(5)]
	public int coinsPrice;
	public int cristalPrice;

	public Text txtCoins;
	public Text txtCristals;

	private int languageCode;

	[Space(10)]
	public TextAsset txt_item_pt;
	public TextAsset txt_item_in;
	
	[Space(10)]
	public TextAsset txt_notHaveCash_pt;
	public TextAsset txt_notHaveCash_in;

	[Space(10)]
	public TextAsset txt_iNotHaveThisItem_pt;
	public TextAsset txt_iNotHaveThisItem_in;
	
	private bool onItem;

	[Space(15)]
	[Header("Achievement")]
	public bool achievement;
	
	public string steamAchiveID;

	public string state;

	void Start(){
		shop = this.GetComponentInParent<shop_controller>();
		sprite = this.GetComponent<SpriteRenderer>();
		gameManager = GameManager.instance;
		player = PlayerController.instance;

		switch(mode){
		case gameMode.NORMAL:
			state = PlayerPrefs.GetString("weaponState" + id.ToString(), "locked");
			break;
		case gameMode.ARCADE:
			state = PlayerPrefs.GetString("weaponState_arcade" + id.ToString(), "locked");
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		kb_interact = player.kb_interact;
		js_interact = player.js_interact;

		if(onItem){
			// Presses with no stock do nothing, not even a message.
			if(Input.GetKeyDown(kb_interact) && qntItem > 0 || Input.GetKeyDown(js_interact) && qntItem > 0){
				StartCoroutine(buyItem());
			}
		}

		//cor caso não tenha mais itens----------------------
		if(qntItem <= 0)
		{
			sprite.color = Color.black;
		}else{
			sprite.color = Color.white;
		}

		//cor do preço -------------------------------
		//Moeda------
		if(gameManager.qntCoins < coinsPrice){
			txtCoins.color = Color.red;
		}else{
			txtCoins.color = Color.yellow;
		}
			
		//cristal--------
		if(gameManager.qntDiamond < cristalPrice){
			txtCristals.color = Color.red;
		}else{
			txtCristals.color = Color.cyan;
		}

		//mostrar preço---------------------------------------
		txtCoins.text = coinsPrice.ToString();
		txtCristals.text = cristalPrice.ToString();

		//mostrar canvas-------------------------------
		canvas.gameObject.SetActive(onItem);

		// These checks run after the colour was set, so an owned weapon's sprite turns black one
		// frame later.
		if(state == "unlocked" || player.idWeapon1 == id || player.idWeapon2 == id){
			qntItem = 0;
		}

		foreach(arsenal _a in _arsenal){
			if(_a.idWeapon == id){
				qntItem = 0;
			}
		}

	}

	IEnumerator buyItem(){
		if(gameManager.qntCoins >= coinsPrice && gameManager.qntDiamond >= cristalPrice){
			// Taken from the stock before the wait below, so a second press meanwhile finds none.
			qntItem--;

			for(int i = 0; i < _arsenal.Length; i++){
				// A rack takes the old weapon only when the player already has two weapons and the
				// rack is empty; with a single weapon, slot one is simply replaced below.
				if(!_arsenal[i].enabledWeapon && player.twoWeapons){
					_arsenal[i].addWeapon(player.idWeapon1, player.qntMunWeapons[player.idWeapon1]);
					// Jumping i to the last index ends the loop after this pass, so at most one
					// rack is filled.
					i = _arsenal.Length - 1;
				}
				
				// The wait happens once per purchase, on the last pass or right after a rack was
				// filled.
				if(i >= _arsenal.Length - 1){
					yield return new WaitForSeconds(.1f);
				}
			}
			
			// The first purchase sets twoWeapons, so later purchases go through the rack branch.
			if(!player.twoWeapons){
				player.twoWeapons = true;
			}
			
			state = "unlocked";
			switch(mode){
			case gameMode.NORMAL:
				PlayerPrefs.SetString("weaponState" + id.ToString(), "unlocked");
				if(!gameManager.noSteam){
					AchievementsController.instance.addUnlockedWeapons(id, "weaponState");
				}
				break;
			case gameMode.ARCADE:
				// Each mode writes its own unlock key here, with Steam on or off.
				PlayerPrefs.SetString("weaponState_arcade" + id.ToString(), "unlocked");
				if(!gameManager.noSteam){
					AchievementsController.instance.addUnlockedWeapons(id, "weaponState_arcade");
				}
				break;
			}
			
			if(achievement && !gameManager.noSteam){
				Steam_Events.UnlockAchive(steamAchiveID);
			}

			// lowBullet goes to lowBullets1, which the ammo shop item uses for its refill size and
			// price.
			player.idWeapon1 = id;
			player.qntMunWeapons[id] = ammo;
			player.lowBullets1 = lowBullet;

			gameManager.qntCoins -= coinsPrice;
			gameManager.qntDiamond -= cristalPrice;

			audioWeapon.Play();

			gameManager.saveDate();
		}else{
			// Reaching the else already means one currency is short, so this check always holds.
			if(gameManager.qntCoins < coinsPrice || gameManager.qntDiamond < cristalPrice){
				languageCode = PlayerPrefs.GetInt("linguageCode");
					
				if(languageCode >= 1){
					shop.openItemDescription(txt_notHaveCash_pt);
				}else{
					shop.openItemDescription(txt_notHaveCash_in);
				}
			}
		}	
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			languageCode = PlayerPrefs.GetInt("linguageCode");
			onItem = true;
			
			if(qntItem > 0){
				if(languageCode >= 1){
					shop.openItemDescription(txt_item_pt);
				}else{
					shop.openItemDescription(txt_item_in);
				}
			}else{
				if(languageCode >= 1){
					shop.openItemDescription(txt_iNotHaveThisItem_pt);
				}else{
					shop.openItemDescription(txt_iNotHaveThisItem_in);
				}
			}
		}
	}
	void OnTriggerExit2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			shop.closeItemDescription();
			onItem = false;
		}
	}

}
