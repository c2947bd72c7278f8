/*
 * Runs a single-barrel weapon each frame while the game is neither paused nor locked, taking ammo
 * from the player's qntMunWeapons[myId]. In the player's first slot and loaded, a shot spawns a
 * projectile and an effect parented to the shooter, shakes the camera, spends a round and unloads
 * it. After frequenceShoot seconds it drops a fragment and is loaded again. It then clicks empty
 * when out of ammo, clamps ammo, hands its thresholds to the player, hides outside the first slot
 * and turns with the mouse.
 */
using UnityEngine;



public class bombGun : MonoBehaviour {


    public int myId;
    [Header("Arma")]
    public Transform shooter;
    public SpriteRenderer weaponSprite;
    public SpriteRenderer outlineRenderer;

    [Space(5)]
    public GameObject shoot;
    public GameObject shootEffect;
    public GameObject fragment;
    public GameObject txtEmpty;

    [Space(5)]
    public AudioSource audioShoot;
    public AudioSource audioEmptyToShoot;

    [HideInInspector]
    public int qntShoot;

    public int maxBullets;
    public int lowBullets;

    public float frequenceShoot;
    private float timeShoot;

    /// <summary>
    /// False from a shot until frequenceShoot seconds have passed; blocks the next shot meanwhile.
    /// </summary>
    private bool loaded;
    // The trigger axis as it stood last frame, so a held trigger clicks "empty" once.
    private bool triggerHeld;

    //bloqueando arma
    [Header("bloqueando arma")]
    public Transform weapon;

    private PlayerController _player;
    private GameManager _game;

    void Start() {
        loaded = true;
        _player = PlayerController.instance;
        _game = GameManager.instance;
    }

    void Update() {

        if (!_game.paused && !_game.lockAll) {

            // Cached before the shot, so firing the last round (1 to 0) gives no empty click in
            // the same frame.
            qntShoot = _player.qntMunWeapons[myId];

            //disparo
            if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || Input.GetAxis(_player.js_axisShoot) >= 1) {
                if (qntShoot > 0 && loaded && myId == _player.idWeapon1) {
                    Instantiate(shoot, shooter.position, shooter.rotation);
                    GameObject shootInst = Instantiate(shootEffect, shooter.position, shooter.rotation);
                    shootInst.transform.parent = shooter;
                    audioShoot.Play();
                    loaded = false;
                    CameraController.instance.shake(0.05f, 0.2f);
                    _player.qntMunWeapons[myId]--;
                    _player.forceShoot(10);
                }
            }

            //criar fragmento
            if (!loaded) {
                timeShoot += Time.deltaTime;
                if (timeShoot >= frequenceShoot) {
                    Instantiate(fragment, transform.position, transform.rotation);
                    timeShoot = 0f;
                    loaded = true;
                }
            }

            //acabou munição
            if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || (Input.GetAxis(_player.js_axisShoot) >= 1 && !triggerHeld)) {
                if (qntShoot <= 0 && myId == _player.idWeapon1) {
                    audioEmptyToShoot.Play();
                    GameObject txt = Instantiate(txtEmpty, transform.position, Quaternion.identity);
                    txt.GetComponent<textBasic>().txt = "empty";
                }
            }
            triggerHeld = Input.GetAxis(_player.js_axisShoot) >= 1;

            // Pulls the stored count back to maxBullets, e.g. 15 with a cap of 10 becomes 10.
            if (qntShoot > maxBullets) {
                _player.qntMunWeapons[myId] = maxBullets;
            }

            // With both slot ids equal to myId, both threshold pairs are set.
            if (myId == _player.idWeapon1) {
                _player.lowBullets1 = lowBullets;
                _player.maxBullets1 = maxBullets;
            }

            if (myId == _player.idWeapon2) {
                _player.lowBullets2 = lowBullets;
                _player.maxBullets2 = maxBullets;
            }

            //bloqueando arma
            if (myId != _player.idWeapon1) {
                weapon.gameObject.SetActive(false);
            } else {
                weapon.gameObject.SetActive(true);
            }

            //apontar 
            transform.right = new Vector2(transform.position.x, transform.position.y) - _player.mousePosition;

            //virar para o mouse
            if (_player.mousePosition.x >= transform.position.x) {
                weaponSprite.flipY = true;
                outlineRenderer.flipY = true;
            } else {
                weaponSprite.flipY = false;
                outlineRenderer.flipY = false;
            }


        }
    }


}
