/*
 * Runs a multi-barrel weapon each frame while the game is neither paused nor locked, in one of two
 * fire modes chosen by type. Each shot spawns a projectile and a muzzle effect at every shooter
 * transform, shakes the camera, pushes the player and spends one round of qntMunWeapons[myId].
 * AUTO unloads on the shot and refires while the input is held. SEMIAUTO sets shooting on the shot
 * and only unloads when the input is released. Either way, after frequenceShoot seconds unloaded
 * it drops a fragment, plays the reload sound and is loaded again. The empty click, ammo clamp,
 * threshold hand-off, slot hiding and mouse aiming follow the shared pattern.
 */
using UnityEngine;



public class Shotgun : MonoBehaviour {

    /// <summary>
    /// AUTO fires while the input is held, one shot per reload; SEMIAUTO fires once per press and
    /// starts reloading only on release.
    /// </summary>
    public enum typeGun {
        AUTO,
        SEMIAUTO
    }
    public typeGun type;

    public int myId;
    [Header("Arma")]
    public Transform[] shooter;
    public SpriteRenderer weaponSprite;
    public SpriteRenderer outlineRenderer;

    [Space(5)]
    public GameObject shoot;
    public GameObject shootEffect;
    public GameObject fragment;
    public GameObject txtEmpty;

    [Space(5)]
    public AudioSource audioShoot;
    public AudioSource audioReload;
    public AudioSource audioEmptyToShoot;

    [HideInInspector]
    public int qntShoot;

    public int maxBullets;
    public int lowBullets;


    /// <summary>
    /// Reload length in seconds after loaded turns false: counted from the shot for AUTO, from the
    /// release for SEMIAUTO.
    /// </summary>
    public float frequenceShoot;
    private float timeReload;
    /// <summary>
    /// True from a semi-auto shot until the input is released, and blocks further shots meanwhile.
    /// </summary>
    private bool shooting;

    //bloqueando arma
    [Header("bloqueando arma")]
    public Transform weapon;

    private PlayerController _player;
    private GameManager _game;
    private bool loaded = true;
    // The trigger axis as it stood last frame: a held trigger clicks "empty" once, and a
    // semi-auto shot ends when it drops.
    private bool triggerHeld;

    void Start() {
        loaded = true;
        _player = PlayerController.instance;
        _game = GameManager.instance;
    }

    void Update() {

        if (!_game.paused && !_game.lockAll) {
            // Cached before any shot, so the empty check below sees the count from before this
            // frame's shot.
            qntShoot = _player.qntMunWeapons[myId];

            switch (type) {
                case typeGun.SEMIAUTO:
                    //disparo
                    if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || Input.GetAxis(_player.js_axisShoot) >= 1) {
                        // Gated by shooting as well as loaded, so holding the trigger axis at 1
                        // fires once; the next shot needs a release and a finished reload.
                        if (qntShoot > 0 && myId == _player.idWeapon1 && loaded && !shooting) {
                            for (int i = 0; i < shooter.Length; i++) {
                                Instantiate(shoot, shooter[i].position, shooter[i].rotation);
                                GameObject shootInst = Instantiate(shootEffect, shooter[i].position, shooter[i].rotation);
                                shootInst.transform.parent = shooter[i];

                            }
                            CameraController.instance.shake(0.1f, 0.3f);
                            _player.forceShoot(200);
                            audioShoot.Play();
                            shooting = true;
                            _player.qntMunWeapons[myId] = _player.qntMunWeapons[myId] - 1;
                        }
                    }


                    // Releasing the input ends the shot and starts the reload wait; for the trigger
                    // axis that is the frame it drops from 1.
                    if ((Input.GetKeyUp(_player.kb_shoot) && shooting) || (Input.GetKeyUp(_player.js_shoot) && shooting) || (triggerHeld && Input.GetAxis(_player.js_axisShoot) < 1 && shooting)) {
                        loaded = false;
                        shooting = false;
                    }
                    break;

                case typeGun.AUTO:
                    //disparo
                    if (Input.GetKey(_player.kb_shoot) || Input.GetKey(_player.js_shoot) || Input.GetAxis(_player.js_axisShoot) >= 1) {
                        // Held input fires again as soon as loaded returns, e.g. frequenceShoot
                        // 0.2 gives about five shots a second while held.
                        if (qntShoot > 0 && myId == _player.idWeapon1 && loaded) {
                            for (int i = 0; i < shooter.Length; i++) {
                                Instantiate(shoot, shooter[i].position, shooter[i].rotation);
                                GameObject shootInst = Instantiate(shootEffect, shooter[i].position, shooter[i].rotation);
                                shootInst.transform.parent = shooter[i];
                            }
                            CameraController.instance.shake(0.08f, 0.2f);
                            _player.forceShoot(200);
                            audioShoot.Play();
                            loaded = false;
                            _player.qntMunWeapons[myId] = _player.qntMunWeapons[myId] - 1;
                        }
                    }
                    break;
            }




            //acabou munição
            if (Input.GetKeyDown(_player.kb_shoot) || Input.GetKeyDown(_player.js_shoot) || (Input.GetAxis(_player.js_axisShoot) >= 1 && !triggerHeld)) {
                if (qntShoot <= 0 && myId == _player.idWeapon1) {
                    audioEmptyToShoot.Play();
                    GameObject txt = Instantiate(txtEmpty, transform.position, Quaternion.identity);
                    txt.GetComponent<textBasic>().txt = "empty";
                }
            }
            // Must stay after the switch and the empty check, which read last frame's value to
            // find the axis's press and release frames; updating it earlier would hide those
            // edges.
            triggerHeld = Input.GetAxis(_player.js_axisShoot) >= 1;




            // Pulls the stored count back to maxBullets; qntShoot keeps the old value until the
            // next frame.
            if (qntShoot > maxBullets) {
                _player.qntMunWeapons[myId] = maxBullets;
            }

            // If both slot ids equal myId, both threshold pairs are set.
            if (myId == _player.idWeapon1) {
                _player.lowBullets1 = lowBullets;
                _player.maxBullets1 = maxBullets;
            }

            if (myId == _player.idWeapon2) {
                _player.lowBullets2 = lowBullets;
                _player.maxBullets2 = maxBullets;
            }

            // On completion the fragment and the reload sound come together, so for SEMIAUTO they
            // arrive frequenceShoot seconds after release.
            if (!loaded) {
                timeReload += Time.deltaTime;
                if (timeReload >= frequenceShoot) {
                    loaded = true;
                    Instantiate(fragment, transform.position, transform.rotation);
                    audioReload.Play();
                    timeReload = 0f;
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
            if (_player.mousePosition.x > transform.position.x) {
                weaponSprite.flipY = true;
                outlineRenderer.flipY = true;
            } else {
                weaponSprite.flipY = false;
                outlineRenderer.flipY = false;
            }

        }
    }
}
