/*
 * Refreshes the in-game HUD every frame from GameManager (score, coins, diamonds, keys) and
 * PlayerController (weapons, ammo, health). Nothing is cached between frames: the current weapon
 * ids index both the sprite list and the ammo array, health is drawn as six hearts in half-heart
 * steps, and the player's health limit decides how many hearts are visible. Start only fetches
 * GameManager and greys the second weapon slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class gameUIController : MonoBehaviour {

    private GameManager gameManager;

    public Text txtDiamond;
    public Text txtKey;
    public Text txtScore;
    public Text txtCoins;

    [Space(10)]
    [Header("Life")]
    public Sprite lifeComp;
    public Sprite lifeMed;
    public Sprite lifeOff;
    public Image[] lifeImage;

    /// <summary>
    /// Health in half-heart units, where 12 means all six hearts are full.
    /// </summary>
    private int qntLife;

    [Header("Weapon")]
    public Sprite[] gunImage;

    public Transform weapon2;
    public Image gunIcon1;
    public Image gunIcon2;

    public Text txtMunGun1;
    public Text txtMunGun2;

    private int idWeapon1;
    private int idWeapon2;

    [Space(30)]
    public bool notShowScore;

    void Start() {

        gameManager = GameManager.instance;
        // The second slot stays grey because Update only recolours the first ammo text.
        gunIcon2.color = Color.gray;
        txtMunGun2.color = Color.gray;

    }


    void Update() {
        if (!notShowScore) {
            // "D5" pads to at least five digits: 42 becomes "00042", and longer values print in
            // full.
            txtScore.text = "" + gameManager.score.ToString("D5");
        }

        txtCoins.text = "" + gameManager.qntCoins.ToString("D");

        idWeapon1 = PlayerController.instance.idWeapon1;
        idWeapon2 = PlayerController.instance.idWeapon2;

        // Weapon ids index gunImage and qntMunWeapons directly, so both need an entry for every
        // id, or an IndexOutOfRangeException is thrown.
        gunIcon1.sprite = gunImage[idWeapon1];
        gunIcon2.sprite = gunImage[idWeapon2];

        txtMunGun1.text = "" + PlayerController.instance.qntMunWeapons[idWeapon1];
        txtMunGun2.text = "" + PlayerController.instance.qntMunWeapons[idWeapon2];
        // Turns red at or below the threshold; with lowBullets1 = 5, ammo of 5 is red and 6 is
        // white.
        if (PlayerController.instance.qntMunWeapons[idWeapon1] <= PlayerController.instance.lowBullets1) {
            txtMunGun1.color = Color.red;
        }
        else {
            txtMunGun1.color = Color.white;
        }

        // The second weapon slot is shown only while the player carries two weapons.
        weapon2.gameObject.SetActive(PlayerController.instance.twoWeapons);

        txtDiamond.text = "" + gameManager.qntDiamond.ToString();
        txtKey.text = "" + gameManager.qntKey.ToString();

        qntLife = PlayerController.instance.qntVida;

        // Heart k (0-based) is full when health ≥ 2k+2, half when health = 2k+1, and empty
        // otherwise. For example, 7 gives hearts 0–2 full, heart 3 half and hearts 4–5 empty. A
        // value outside 0–12 matches no branch, and the sprites keep their previous look.
        if (qntLife == 12) {
            lifeImage[5].sprite = lifeComp;
            lifeImage[4].sprite = lifeComp;
            lifeImage[3].sprite = lifeComp;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 11) {
            lifeImage[5].sprite = lifeMed;
            lifeImage[4].sprite = lifeComp;
            lifeImage[3].sprite = lifeComp;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 10) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeComp;
            lifeImage[3].sprite = lifeComp;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 9) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeMed;
            lifeImage[3].sprite = lifeComp;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 8) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeComp;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 7) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeMed;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 6) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeComp;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 5) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeMed;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 4) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeOff;
            lifeImage[1].sprite = lifeComp;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 3) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeOff;
            lifeImage[1].sprite = lifeMed;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 2) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeOff;
            lifeImage[1].sprite = lifeOff;
            lifeImage[0].sprite = lifeComp;
        }
        else if (qntLife == 1) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeOff;
            lifeImage[1].sprite = lifeOff;
            lifeImage[0].sprite = lifeMed;
        }
        else if (qntLife == 0) {
            lifeImage[5].sprite = lifeOff;
            lifeImage[4].sprite = lifeOff;
            lifeImage[3].sprite = lifeOff;
            lifeImage[2].sprite = lifeOff;
            lifeImage[1].sprite = lifeOff;
            lifeImage[0].sprite = lifeOff;
        }

        // The health limit decides which of hearts 3–5 are visible; hearts 0–2 are never changed
        // here. For example, limitVida 9 takes the ≤10 branch and shows hearts 0–4. Above 12 no
        // branch runs, so the visibility stays as it was.
        if (PlayerController.instance.limitVida <= 6) {

            lifeImage[3].enabled = false;
            lifeImage[4].enabled = false;
            lifeImage[5].enabled = false;

        }
        else if (PlayerController.instance.limitVida <= 8) {
            lifeImage[3].enabled = true;
            lifeImage[4].enabled = false;
            lifeImage[5].enabled = false;

        }
        else if (PlayerController.instance.limitVida <= 10) {
            lifeImage[3].enabled = true;
            lifeImage[4].enabled = true;
            lifeImage[5].enabled = false;

        }
        else if (PlayerController.instance.limitVida <= 12) {
            lifeImage[3].enabled = true;
            lifeImage[4].enabled = true;
            lifeImage[5].enabled = true;

        }



    }

}
