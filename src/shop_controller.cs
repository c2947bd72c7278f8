/*
 * Runs a shop's shared dialogue box. A disabled BoxCollider2D only lends its size to an overlap
 * test that greets the player once per entry, and items call openItemDescription and
 * closeItemDescription to show their own text. Update mirrors enabledDialogue onto the dialogue
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class shop_controller : MonoBehaviour {
	
	public LayerMask playerLayer;

	[Space(5)]
	public Transform dialogue;
	
	[Space(10)]
	public TextAsset txt_welcome_pt;
	public TextAsset txt_welcome_in;

	private int languageCode;

	private bool playerInShop;
	private bool enabledDialogue;

	private BoxCollider2D box;
	private Text txt;

	// Use this for initialization
	void Start () {
		box = GetComponent<BoxCollider2D>();
		box.enabled = false;

		txt = GetComponentInChildren<Text>();
		
		dialogue.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// The box is centred on the transform and ignores the collider's offset; playerInShop
		// resets as soon as no player overlaps, so leaving and coming back greets again.
		if((Physics2D.OverlapBox(transform.position, box.size, 0, playerLayer))){
			if(!playerInShop){
				playerInShop = true;

				welcome();
			}
		}else{
			playerInShop = false;
		}
	}
	
	void Update(){
		dialogue.gameObject.SetActive(enabledDialogue);
	}

	public void openItemDescription(TextAsset textToDisplay){
		txt.text = textToDisplay.text;

		if(!enabledDialogue){
			enabledDialogue = true;
		}
	}

	public void closeItemDescription(){
		enabledDialogue = false;
	}

	void welcome(){
		enabledDialogue = true;

		languageCode = PlayerPrefs.GetInt("linguageCode");
		
		if(languageCode >= 1){
			txt.text = txt_welcome_pt.text;
		}else{
			txt.text = txt_welcome_in.text;
		}
		
		// Each greeting starts its own 5 s timer, which hides the dialogue even if an item has
		// since opened its description.
		StartCoroutine(closeDialogue());
	}

	IEnumerator closeDialogue(){
		yield return new WaitForSeconds(5);
		enabledDialogue = false;
	}
}
