/*
 * Sets and stores a Steam achievement, only once Steam has initialized.
 */
using Steamworks;

public static class Steam_Events {

	public static void UnlockAchive(string id){
		if(SteamManager.Initialized){
			SteamUserStats.SetAchievement(id);
			SteamUserStats.StoreStats();
		}
	}
}
