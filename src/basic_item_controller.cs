/*
 * A shop item that sells an extra heart, a heal or ammo for coins and crystals while the player
 * stands in its trigger. Entering the trigger sets onItem and asks the parent shop_controller to
 * show a description, and leaving closes it. Each frame while onItem, an interact press with stock
 * left checks both prices and the item's own condition, then applies the effect, charges both
 * currencies and spawns a floating text. Price labels are refreshed every frame, and the price
 * canvas is shown only while onItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class basic_item_controller : MonoBehaviour {

	KeyCode kb_interact {get;set;}
	KeyCode js_interact {get;set;}

	private PlayerController player;
	private shop_controller shop;
	private GameManager gameManager;
	
	public RectTransform canvas;
	public enum itemType{
		EXTRA_LIFE,
		LIFE,
		MUNICAO
	}
	public itemType type;
	public GameObject itemTextEffect;

	public AudioSource soundEffect;
	
	private SpriteRenderer sprite;
	
	[Space(5)]
	public int qntItem;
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

	void Start(){
		shop = this.GetComponentInParent<shop_controller>();
		sprite = this.GetComponent<SpriteRenderer>();
		gameManager = GameManager.instance;
		player = PlayerController.instance;

		// Only the extra-life item rescales its price, and only once, two seconds after start.
		if(type == itemType.EXTRA_LIFE){
			StartCoroutine(extraLifeCalculator());
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		kb_interact = player.kb_interact;
		js_interact = player.js_interact;

		if(onItem){
			// Both presses need stock, so with qntItem at 0 a press does nothing, not even the
			// no-cash message.
			if(Input.GetKeyDown(kb_interact) && qntItem > 0 || Input.GetKeyDown(js_interact) && qntItem > 0){
				switch(type){
				case itemType.EXTRA_LIFE:
					if(gameManager.qntCoins >= coinsPrice && gameManager.qntDiamond >= cristalPrice){
						soundEffect.Play();
						// Cap and current life both grow by 2, so the new room starts filled.
						player.limitVida += 2;
						player.qntVida += 2;
				
						gameManager.qntCoins -= coinsPrice;
						gameManager.qntDiamond -= cristalPrice;
						qntItem--;

						GameObject extraLifeEffect = Instantiate(itemTextEffect, player.transform.position, Quaternion.identity);
						extraLifeEffect.GetComponent<textBasic>().txt = "+1 MAX LIFE";
					}
				break;
				case itemType.LIFE:
					// The heal is refused when life is already at limitVida, even with enough
					// cash.
					if(gameManager.qntCoins >= coinsPrice && gameManager.qntDiamond >= cristalPrice && player.qntVida < player.limitVida){
						soundEffect.Play();
						player.qntVida += 2;
				
						gameManager.qntCoins -= coinsPrice;
						gameManager.qntDiamond -= cristalPrice;
						qntItem--;

						GameObject lifeEffect = Instantiate(itemTextEffect, player.transform.position, Quaternion.identity);
						lifeEffect.GetComponent<textBasic>().txt = "+2 LIFE";
					}
				break;
				case itemType.MUNICAO:
					// Ammo is sold only while the first weapon's count is below maxBullets1, and
					// each purchase adds lowBullets1 to it.
					if(gameManager.qntCoins >= coinsPrice && gameManager.qntDiamond >= cristalPrice && player.qntMunWeapons[player.idWeapon1] < player.maxBullets1){
						soundEffect.Play();
						player.qntMunWeapons[player.idWeapon1] += player.lowBullets1;
				
						gameManager.qntCoins -= coinsPrice;
						gameManager.qntDiamond -= cristalPrice;
						qntItem--;

						GameObject ammoEffect = Instantiate(itemTextEffect, player.transform.position, Quaternion.identity);
						ammoEffect.GetComponent<textBasic>().txt = "+" + player.lowBullets1 + " bullets";
					}
				break;
				}

				// This runs on the balance after any purchase, so with 10 coins and a price of 6
				// the buy succeeds, leaves 4 and still shows the no-cash text.
				if(gameManager.qntCoins < coinsPrice || gameManager.qntDiamond < cristalPrice){
					languageCode = PlayerPrefs.GetInt("linguageCode");
					
					// A language code of 1 or more picks the _pt texts, anything else the _in
					// ones.
					if(languageCode >= 1){
						shop.openItemDescription(txt_notHaveCash_pt);
					}else{
						shop.openItemDescription(txt_notHaveCash_in);
					}
				}
			}
		
			//munição especifica-------------------------------------------
			switch(type)
			{
			case itemType.MUNICAO:
				// The ammo price follows the weapon in slot one at 4 coins per refill bullet, so a
				// lowBullets1 of 15 costs 60 coins; it is only recomputed while the player is in
				// the trigger.
				if(coinsPrice != player.lowBullets1 * 4){
					coinsPrice = player.lowBullets1 * 4;
				}
				break;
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
		}

		//mostrar preço---------------------------------------
		txtCoins.text = coinsPrice.ToString();
		txtCristals.text = cristalPrice.ToString();

		//mostrar canvas-------------------------------
		canvas.gameObject.SetActive(onItem);
		
	}

	/// <summary>
	/// The ranges do not overlap, so at most one multiplier applies to the inspector prices: max
	/// life 8–9 gives coins x3 and crystals x2, 10–11 gives x5 and x4, and 12 or more gives x6
	/// each, so 10 coins become 50 at limitVida 10; below 8 the prices stay.
	/// </summary>
	IEnumerator extraLifeCalculator(){
		yield return new WaitForSeconds(2);
		
		if(player.limitVida >= 8 && player.limitVida < 10){
			coinsPrice = coinsPrice * 3;
			cristalPrice = cristalPrice * 2;
		}

		if(player.limitVida >= 10 && player.limitVida < 12){
			coinsPrice = coinsPrice * 5;
			cristalPrice = cristalPrice * 4;
		}

		if(player.limitVida >= 12){
			coinsPrice = coinsPrice * 6;
			cristalPrice = cristalPrice * 6;
		}
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			languageCode = PlayerPrefs.GetInt("linguageCode");
			onItem = true;
			
			// The stock at entry decides whether the description or the out-of-stock text is
			// shown.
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
	/// <summary>
	/// Closing clears the shared dialogue whatever it shows, including the shop's welcome.
	/// </summary>
	void OnTriggerExit2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			shop.closeItemDescription();
			onItem = false;
		}
	}

}
