using UnityEngine;

public class portalFinalLevel : MonoBehaviour {

	public string shopLevelName;
	// The arcade shop's exit: it goes to the level the last arcade level picked ("nextLevelName_arcade").
	public bool arcadeNextLevel;

	void OnTriggerEnter2D(Collider2D collider){
		if(collider.CompareTag("Player") || collider.CompareTag("PlayerJump")){
			GameManager.instance.saveDate();
			fadeIn.instance.nextScene = arcadeNextLevel ? PlayerPrefs.GetString("nextLevelName_arcade") : shopLevelName;
			fadeIn.instance.startTimeFade(true);
		}
	}
}
