using UnityEngine;

public class portalFinalLevel : MonoBehaviour {

	public string shopLevelName;

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			GameManager.instance.saveDate();
			fadeIn.instance.nextScene = shopLevelName;
			fadeIn.instance.startTimeFade(true);
		}
	}
}
