/*
 * Runs one weapon each frame while the game is neither paused nor locked, sharing ammo with the
 * player through qntMunWeapons[myId]. When this weapon is in the player's first slot and loaded, a
 * shot spawns a projectile and a muzzle effect parented to the shooter, spends one round and
 * unloads the gun. After frequenceShoot seconds it drops a fragment and is loaded again. It also
 * clicks "empty" when out of ammo, clamps ammo to maxBullets, copies its bullet thresholds into
 * the player, hides its visual outside the first slot, turns with the mouse and draws a raycast
 * laser sight.
 */
using UnityEngine;



public class Rifle : MonoBehaviour {

    /// <summary>
    /// Index into the player's qntMunWeapons, and the value compared with idWeapon1 and idWeapon2;
    /// only a match with idWeapon1 lets this weapon fire, click empty or show.
    /// </summary>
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

    /// <summary>
    /// Seconds from a shot until the gun is loaded again; with the trigger axis held at 1, a value
    /// of 0.5 gives about two shots a second.
    /// </summary>
    public float frequenceShoot;
    private float timeShoot;

    private bool loaded;
    // The trigger axis as it stood last frame, so a held trigger clicks "empty" once.
    private bool triggerHeld;
    [HideInInspector]
    public int qntShoot;

    public int maxBullets;
    public int lowBullets;

    [Header("laser")]
    public Transform laserPoint;
    public Transform hitLaserLight;
    public LineRenderer laser;
    public LayerMask colliderLayer;

    //bloqueando arma
    [Header("bloqueando arma")]
    public Transform weapon;

    private PlayerController _player;
    private GameManager _game;

    void Start() {
        loaded = true;
        // Draws the laser line at sorting order 13 within its sorting layer.
        laser.GetComponent<Renderer>().sortingOrder = 13;
        _player = PlayerController.instance;
        _game = GameManager.instance;
    }

    void Update() {

        if (!_game.paused && !_game.lockAll) {

            // Cached before the shot, which decrements the player's array rather than this copy.
            // Firing the last round (1 to 0) therefore gives no empty click in the same frame.
            qntShoot = _player.qntMunWeapons[myId];

            //disparo
            if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || Input.GetAxis(_player.js_axisShoot) >= 1) {
                if (qntShoot > 0 && loaded && myId == _player.idWeapon1) {
                    Instantiate(shoot, shooter.position, shooter.rotation);
                    GameObject shootInst = Instantiate(shootEffect, shooter.position, shooter.rotation);
                    shootInst.transform.parent = shooter;
                    audioShoot.Play();
                    loaded = false;
                    CameraController.instance.shake(0.1f, 0.2f);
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
            triggerHeld = Input.GetAxis(_player.js_axisShoot) >= 1;

            // Pulls the stored count back to the cap, e.g. 12 with maxBullets 10 becomes 10;
            // qntShoot keeps 12 until next frame's read.
            if (qntShoot > maxBullets) {
                _player.qntMunWeapons[myId] = maxBullets;
            }

            // Hands this weapon's thresholds to the player for the slot it occupies; if both slot
            // ids match, both pairs are set.
            if (myId == _player.idWeapon1) {
                _player.lowBullets1 = lowBullets;
                _player.maxBullets1 = maxBullets;
            }

            if (myId == _player.idWeapon2) {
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


            //laser
            RaycastHit2D hit = Physics2D.Raycast(laserPoint.position, laserPoint.right, Mathf.Infinity, colliderLayer);

            laser.SetPosition(0, laserPoint.position);
            // With nothing hit, the line runs on along the aim into open space.
            laser.SetPosition(1, hit ? hit.point : (Vector2)(laserPoint.position + laserPoint.right * 100));

            // The hit light sits on the hit point at z -0.05 and is hidden when nothing is hit.
            if (hit.collider != null) {
                hitLaserLight.gameObject.SetActive(true);
                hitLaserLight.transform.position = new Vector3(hit.point.x, hit.point.y, -0.05f);
            } else {
                hitLaserLight.gameObject.SetActive(false);
            }




        }

    }


}
