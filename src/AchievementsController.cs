using UnityEngine;

public class AchievementsController : MonoBehaviour {

	public static AchievementsController instance;

	void Awake(){
		instance = this;
	}

	// Read back by weapon_item_controller.Start, so a bought weapon stays unlocked.
	public void addUnlockedWeapons(int id, string key){
		PlayerPrefs.SetString(key + id.ToString(), "unlocked");
	}
}
