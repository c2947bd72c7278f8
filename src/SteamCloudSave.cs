/*
 * Copies game progress between PlayerPrefs and a JSON file named playerInfo.dat in
 * Application.persistentDataPath. save reads a fixed set of single-player and arcade keys into a
 * serializable playerData object and writes it with JsonUtility; load parses that file and writes
 * each field back into the same keys. The key names in both methods must match one another, since
 * they are the only link between the file and the PlayerPrefs the game reads. One instance
 * survives scene loads through the check in Awake.
 */
using UnityEngine;
using System;
using System.IO;

public class SteamCloudSave : MonoBehaviour {

    public static SteamCloudSave instance;

    /// <summary>
    /// JsonUtility serializes only public fields of a [Serializable] class, so every field here is
    /// public; renaming a field changes its JSON key, and files written under the old name would
    /// leave it at its default on load.
    /// </summary>
    [Serializable]
    class playerData
    {
        public int savedGame;
        public int sceneSaved;
        public int qntDiamond;
        public int scoreSinglePlayer;
        public int qntCoins;
        public int limitLife;
        public int qntLife;
        public int idWeapon1;
        public int idWeapon2;
        /// <summary>
        /// Eleven ammo slots against ten shop and arsenal slots; the loops in save and load run to
        /// 11 and 10 to match these sizes.
        /// </summary>
        public int[] qntMunWeapons = new int[11];
        public string[] shopWeaponState = new string[10];
        public int[] arsenalIdWeapon = new int[10];
        public int[] arsenalAmmoWeapon = new int[10];
        public string useTwoWeapons;
        public int savedGameArcade;
        public int qntDiamondArcade;
        public int scoreArcade;
        public int qntCoinsArcade;
        public int limitLifeArcade;
        public int qntLifeArcade;
        public int idWeaponArcade1;
        public int idWeaponArcade2;
        public int[] qntMunWeaponArcade = new int[11];
        public string[] shopWeaponStateArcade = new string[10];
        public int[] arsenalIdWeaponArcade = new int[10];
        public int[] arsenalAmmoWeaponArcade = new int[10];
        public string useTwoWeaponsArcade;
    }

    void Awake ()
    {
        if(instance == null)
        {
            // The first instance is kept across scene changes; any later copy, such as one created
            // when a scene is reloaded, destroys itself so only one object handles saving.
            DontDestroyOnLoad (gameObject);
            instance = this;
        }else if(instance != this)
        {
            Destroy (gameObject);
        }
    }
    
    public void save ()
    {
        playerData data = new playerData ();
        // PlayerPrefs.GetInt returns 0 and GetString returns an empty string for a missing key, so
        // unset progress is saved as zeros and empty strings instead of failing.
        data.savedGame = PlayerPrefs.GetInt ("savedGame");
        data.sceneSaved = PlayerPrefs.GetInt ("sceneSaved");
        data.qntDiamond = PlayerPrefs.GetInt ("qntDiamond");
        data.scoreSinglePlayer = PlayerPrefs.GetInt ("scoreSinglePlayer");
        data.qntCoins = PlayerPrefs.GetInt ("qntCoins");
        data.limitLife = PlayerPrefs.GetInt ("limitLife");
        data.qntLife = PlayerPrefs.GetInt ("qntLife");
        data.idWeapon1 = PlayerPrefs.GetInt ("idWeapon1");
        data.idWeapon2 = PlayerPrefs.GetInt ("idWeapon2");
        for(int i = 0; i < 11; i++)
        {
            // Keys are built by appending the index, so slot 3 reads "qntMunWeapon3" and
            // "qntMunWeapon_arcade3".
            data.qntMunWeapons[i] = PlayerPrefs.GetInt ("qntMunWeapon"+i);
            data.qntMunWeaponArcade[i] = PlayerPrefs.GetInt ("qntMunWeapon_arcade" + i);
        }
        for (int i = 0; i < 10; i++)
        {
            data.shopWeaponState[i] = PlayerPrefs.GetString ("weaponState" + i);
            data.arsenalIdWeapon[i] = PlayerPrefs.GetInt ("arsenalIdWeapon" + i);
            data.arsenalAmmoWeapon[i] = PlayerPrefs.GetInt ("arsenalAmmoWeapon" + i);
            data.shopWeaponStateArcade[i] = PlayerPrefs.GetString ("weaponState_arcade" + i);
            data.arsenalIdWeaponArcade[i] = PlayerPrefs.GetInt ("arsenalIdWeapon_arcade" + i);
            data.arsenalAmmoWeaponArcade[i] = PlayerPrefs.GetInt ("arsenalAmmoWeapon_arcade" + i);
        }
        data.useTwoWeapons = PlayerPrefs.GetString ("useTwoWeapon");

        data.savedGameArcade = PlayerPrefs.GetInt ("savedGame_arcade");
        data.qntDiamondArcade = PlayerPrefs.GetInt ("qntDiamond_arcade");
        // The arcade score key is "scorePlayer_arcade"; load writes to this same key, so the two
        // must change together.
        data.scoreArcade = PlayerPrefs.GetInt ("scorePlayer_arcade");
        data.qntCoinsArcade = PlayerPrefs.GetInt ("qntCoins_arcade");
        data.limitLifeArcade = PlayerPrefs.GetInt ("limitLife_arcade");
        data.qntLifeArcade = PlayerPrefs.GetInt ("qntLife_arcade");
        data.idWeaponArcade1 = PlayerPrefs.GetInt ("idWeapon1_arcade");
        data.idWeaponArcade2 = PlayerPrefs.GetInt ("idWeapon2_arcade");
        data.useTwoWeaponsArcade = PlayerPrefs.GetString ("useTwoWeapon_arcade");

        // WriteAllText replaces any existing file, so each save overwrites the whole previous
        // state rather than merging with it.
        File.WriteAllText (Application.persistentDataPath + "/playerInfo.dat", JsonUtility.ToJson (data));

        Debug.Log ("steam cloud saved");
    }

    public void load ()
    {
        if (File.Exists (Application.persistentDataPath + "/playerInfo.dat"))
        {
            // Parsing finishes before any PlayerPrefs key is written, so a file that fails to
            // parse leaves the current keys unchanged.
            playerData data = JsonUtility.FromJson<playerData> (File.ReadAllText (Application.persistentDataPath + "/playerInfo.dat"));

            PlayerPrefs.SetInt ("savedGame", data.savedGame);
            PlayerPrefs.SetInt ("sceneSaved", data.sceneSaved);
            PlayerPrefs.SetInt ("qntDiamond", data.qntDiamond);
            PlayerPrefs.SetInt ("scoreSinglePlayer", data.scoreSinglePlayer);
            PlayerPrefs.SetInt ("qntCoins", data.qntCoins);
            PlayerPrefs.SetInt ("limitLife", data.limitLife);
            PlayerPrefs.SetInt ("qntLife", data.qntLife);
            PlayerPrefs.SetInt ("idWeapon1", data.idWeapon1);
            PlayerPrefs.SetInt ("idWeapon2", data.idWeapon2);
            for (int i = 0; i < 11; i++)
            {
                PlayerPrefs.SetInt ("qntMunWeapon" + i.ToString (), data.qntMunWeapons[i]);
                PlayerPrefs.SetInt ("qntMunWeapon_arcade" + i.ToString (), data.qntMunWeaponArcade[i]);
            }
            // Keys are restored in a different order than save reads them; order doesn't matter
            // because each key is set independently.
            PlayerPrefs.SetString ("useTwoWeapon", data.useTwoWeapons);

            PlayerPrefs.SetInt ("savedGame_arcade", data.savedGameArcade);
            PlayerPrefs.SetInt ("qntDiamond_arcade", data.qntDiamondArcade);
            PlayerPrefs.SetInt ("scorePlayer_arcade", data.scoreArcade);
            PlayerPrefs.SetInt ("qntCoins_arcade", data.qntCoinsArcade);
            PlayerPrefs.SetInt ("limitLife_arcade", data.limitLifeArcade);
            PlayerPrefs.SetInt ("qntLife_arcade", data.qntLifeArcade);
            PlayerPrefs.SetInt ("idWeapon1_arcade", data.idWeaponArcade1);
            PlayerPrefs.SetInt ("idWeapon2_arcade", data.idWeaponArcade2);

            // Ten shop and arsenal slots per mode, matching the array sizes declared in
            // playerData.
            for (int i = 0; i < 10; i++)
            {
                PlayerPrefs.SetString ("weaponState" + i, data.shopWeaponState[i]);
                PlayerPrefs.SetInt ("arsenalIdWeapon" + i, data.arsenalIdWeapon[i]);
                PlayerPrefs.SetInt ("arsenalAmmoWeapon" + i, data.arsenalAmmoWeapon[i]);
                PlayerPrefs.SetString ("weaponState_arcade" + i, data.shopWeaponStateArcade[i]);
                PlayerPrefs.SetInt ("arsenalIdWeapon_arcade" + i, data.arsenalIdWeaponArcade[i]);
                PlayerPrefs.SetInt ("arsenalAmmoWeapon_arcade" + i, data.arsenalAmmoWeaponArcade[i]);
            }

            Debug.Log ("steam cloud loaded");
        }else
        {
            // Reached only when the file doesn't exist; all PlayerPrefs keys are left as they
            // were.
            Debug.Log ("steam cloud load failed!");
        }
    }

}
