/*
 * Runs a single-barrel shotgun each frame while the game is neither paused nor locked, with ammo
 * in the player's qntMunWeapons[myId]. When loaded and in the player's first slot, a shot spawns a
 * projectile and an effect parented to the shooter, shakes the camera, spends a round and unloads
 * the gun. After frequenceShoot seconds it drops a fragment and is loaded again. It also clicks
 * empty when out of ammo, clamps ammo to maxBullets, hands its thresholds to the player, hides
 * outside the first slot and turns with the mouse.
 */
using UnityEngine;

public class simpleShotgun : MonoBehaviour {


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
    /// False from a shot until frequenceShoot seconds pass, blocking the next shot.
    /// </summary>
    private bool loaded;
    // The trigger axis as it stood last frame, so a held trigger clicks "empty" once.
    private bool triggerHeld;

    //bloqueando arma
    [Header("bloqueando arma")]
    public Transform weapon;

    private PlayerController _player;
    private GameManager _game;

    // Use this for initialization
    void Start() {
        loaded = true;
        _player = PlayerController.instance;
        _game = GameManager.instance;
    }

    // Update is called once per frame
    void Update() {


        if (!_game.paused && !_game.lockAll) {

            // Cached before the shot, so a frame that fires the last round does not also click
            // empty.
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

            //acabou munição
            if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || (Input.GetAxis(_player.js_axisShoot) >= 1 && !triggerHeld)) {
                if (qntShoot <= 0 && myId == _player.idWeapon1) {
                    audioEmptyToShoot.Play();
                    GameObject txt = Instantiate(txtEmpty, transform.position, Quaternion.identity);
                    txt.GetComponent<textBasic>().txt = "empty";
                }
            }
            // Must stay after the empty check so that check sees last frame's axis state.
            triggerHeld = Input.GetAxis(_player.js_axisShoot) >= 1;

            // Pulls the stored count back to maxBullets; qntShoot keeps the old value until next
            // frame.
            if (qntShoot > maxBullets) {
                _player.qntMunWeapons[myId] = maxBullets;
            }

            // If both slot ids equal myId, both threshold pairs are set.
            if (myId == PlayerController.instance.idWeapon1) {
                PlayerController.instance.lowBullets1 = lowBullets;
                PlayerController.instance.maxBullets1 = maxBullets;
            }

            if (myId == PlayerController.instance.idWeapon2) {
                _player.lowBullets2 = lowBullets;
                _player.maxBullets2 = maxBullets;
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
