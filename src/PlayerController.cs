/*
 * Runs the player: loads life, weapons and ammo from PlayerPrefs under a separate key set per
 * mode, reads rebindable keyboard and joystick controls, moves the body, aims, animates, swaps
 * weapons, and handles damage, death, jumping and the minimap. The per-frame methods rely on the
 * components and bindings that Start caches. FixedUpdate turns input into velocity. Update picks
 * the active device, computes the aim point, and reads that velocity for animation before clearing
 * it. Other objects change player state through the public methods, which are gated by
 * GameManager's pause, lock and game-over flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    public enum gameMode { NORMAL, ARCADE };

    /// <summary>
    /// Set in Awake, so other scripts can reach the player from their Start onward; the last player
    /// to wake holds it.
    /// </summary>
    public static PlayerController instance;

    /// <summary>
    /// When true, hit ignores all damage.
    /// </summary>
    public bool notDead;
    public gameMode mode;
    public SpriteRenderer sprite;

    [HideInInspector]
    public bool disabled = true;

    [Header ("Vida")]
    public int qntVida;
    public int limitVida;
    public GameObject GetLifeEffect;
    /// <summary>
    /// Invulnerability flag: a landed hit sets it and notHitSetFalse clears it one second later, so
    /// hits inside that window are ignored.
    /// </summary>
    bool notHit;

    [Header("Movimento")]
    public float velMov;
    /// <summary>
    /// Set in Start: fastVel is velMov plus 0.1 (e.g. 1.5 → 1.6) and is used when walking toward
    /// the aim point; normalVel is used when walking away.
    /// </summary>
    float normalVel, fastVel;
    /// <summary>
    /// True for 0.8 seconds after a jump starts; it blocks another jump and drives the Pulando
    /// animation.
    /// </summary>
    bool jump;
    Rigidbody2D rb;
    Animator anim;

    [Header("Apontando Arma")]
    public Transform weapons;
    /// <summary>
    /// World-space aim point from the mouse or a stick; it decides the sprite's facing, the walk
    /// animation and speed, and the direction of forceShoot.
    /// </summary>
    public Vector2 mousePosition;
    public Camera mainCamera;

    [Header("Controle das Armas")]
    public int idWeapon1;
    public int idWeapon2;
    /// <summary>
    /// Weapon id currently in hand; with two weapons it follows idWeapon1 on every frame without a
    /// swap press.
    /// </summary>
    int equipedWeapon;

    [HideInInspector]
    public int lowBullets1, maxBullets1, lowBullets2, maxBullets2;

    [HideInInspector]
    public bool twoWeapons;

    /// <summary>
    /// Ammo counts indexed by weapon id, so the array's length must exceed every id passed to
    /// weaponCollect.
    /// </summary>
    public int[] qntMunWeapons;

    [Header("Audio")]
    public AudioSource audioWeaponCollect;
    public AudioSource audioChangeWeapon;
    public AudioSource audioHitVoice_01;
    public AudioSource audioHitVoice_02;
    public AudioSource audioJump;

    [Header("Teia")]
    [Space(5)]
    public SpriteRenderer teia;
    public GameObject effectTeia;

    AudioSource hitTeia;

    /// <summary>
    /// Input axis names, read from PlayerPrefs in Start, with Horizontal and Vertical as fallbacks.
    /// </summary>
    string kb_axisX;
    string kb_axisY;

    public KeyCode kb_jump { get; set; }
    public KeyCode kb_interact { get; set; }
    public KeyCode kb_shoot { get; set; }
    public KeyCode kb_weapon { get; set; }
    public KeyCode kb_pause { get; set; }
    public KeyCode kb_openMap { get; set; }

    string js_LjoyX, js_LjoyY;
    string js_RjoyX, js_RjoyY;

    [HideInInspector]
    public string js_axisShoot;

    public KeyCode js_jump { get; set; }
    public KeyCode js_interact { get; set; }
    public KeyCode js_shoot { get; set; }
    public KeyCode js_weapon { get; set; }
    public KeyCode js_pause { get; set; }
    public KeyCode js_openMap { get; set; }

    Vector2 startPos;
    BoxCollider2D hitbox;

    public bool usingJoystick;

    private void Awake()
    {
        instance = this;

        disabled = true;

    }

    // Use this for initialization
    void Start()
    {

        hitbox = GetComponentInChildren<BoxCollider2D>();

        anim = sprite.GetComponent<Animator>();

        rb = GetComponent<Rigidbody2D>();

        gameObject.layer = LayerMask.NameToLayer("PlayerLayer");

        // Normal and arcade modes keep separate saves, since the arcade keys carry an _arcade
        // suffix. GetInt yields 0 for a missing key, and bool.Parse throws unless the stored text
        // is True or False.
        switch (mode)
        {
            case gameMode.NORMAL:
                limitVida = PlayerPrefs.GetInt("limitLife");
                qntVida = PlayerPrefs.GetInt("qntLife");

                idWeapon1 = PlayerPrefs.GetInt("idWeapon1");
                idWeapon2 = PlayerPrefs.GetInt("idWeapon2");
                equipedWeapon = idWeapon1;

                twoWeapons = bool.Parse(PlayerPrefs.GetString("useTwoWeapon"));

                // Ammo keys are the prefix plus the index, e.g. qntMunWeapon0, qntMunWeapon1.
                for (int i = 0; i < qntMunWeapons.Length; i++)
                {
                    qntMunWeapons[i] = PlayerPrefs.GetInt("qntMunWeapon" + i);
                }

                break;

            case gameMode.ARCADE:
                limitVida = PlayerPrefs.GetInt("limitLife_arcade");
                qntVida = PlayerPrefs.GetInt("qntLife_arcade");

                idWeapon1 = PlayerPrefs.GetInt("idWeapon1_arcade");
                idWeapon2 = PlayerPrefs.GetInt("idWeapon2_arcade");
                equipedWeapon = idWeapon1;

                twoWeapons = bool.Parse(PlayerPrefs.GetString("useTwoWeapon_arcade"));

                for (int i = 0; i < qntMunWeapons.Length; i++)
                {
                    qntMunWeapons[i] = PlayerPrefs.GetInt("qntMunWeapon_arcade" + i);
                }

                break;
        }

        normalVel = velMov;
        fastVel = velMov + 0.1f;

        // Respawn point until checkPoint replaces it.
        startPos = transform.position;

        cheatsController.instance.closeCheats(0);
        cheatsController.instance.closeCheats(1);

        hitTeia = teia.GetComponent<AudioSource>();

        kb_axisX = PlayerPrefs.GetString("kb_axisX", "Horizontal");
        kb_axisY = PlayerPrefs.GetString("kb_axisY", "Vertical");

        // Each stored binding must be an exact KeyCode name, or Enum.Parse throws; a missing key
        // falls back to the default given.
        kb_jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_jump", "Space"));
        kb_interact = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_interact", "E"));
        kb_shoot = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_shoot", "Mouse0"));
        kb_weapon = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_weapon", "Mouse1"));
        kb_pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_pause", "Escape"));
        kb_openMap = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("kb_openMap", "Tab"));

        js_LjoyX = PlayerPrefs.GetString("js_LjoyX", "Horizontal");
        js_LjoyY = PlayerPrefs.GetString("js_LjoyY", "Vertical");

        js_RjoyX = PlayerPrefs.GetString("js_RjoyX", "4js axis");
        js_RjoyY = PlayerPrefs.GetString("js_RjoyY", "5js axis");

        js_axisShoot = PlayerPrefs.GetString("js_shootAxis", "3js axis");

        js_jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_jump", "Joystick1Button0"));
        js_interact = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_interact", "Joystick1Button2"));
        js_shoot = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_shoot", "Joystick1Button5"));
        // The stored key for this binding is js_Cweapon, not js_weapon.
        js_weapon = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_Cweapon", "Joystick1Button3"));
        js_pause = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_pause", "Joystick1Button7"));
        js_openMap = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("js_openMap", "Joystick1Button4"));

    }

    private void FixedUpdate()
    {
        // Movement follows input only while no game-over, pause, lock or disabled flag holds. Raw
        // axes are -1, 0 or 1 and are not normalized, so with velMov 2 a diagonal gives (2, -2), a
        // speed of about 2.83.
        if (!GameManager.instance.isGameOver && !GameManager.instance.paused && !GameManager.instance.lockAll && !disabled)
        {
            if (!usingJoystick)
            {
                Vector2 axis = new Vector2(Input.GetAxisRaw(kb_axisX), Input.GetAxisRaw(kb_axisY));
                Vector2 speedVector = new Vector2(axis.x * velMov, axis.y * velMov);

                rb.velocity = speedVector;
            }
            else
            {
                Vector2 axisJoystick = new Vector2(Input.GetAxisRaw(js_LjoyX), Input.GetAxisRaw(js_LjoyY));
                Vector2 speedVecJoystick = new Vector2(axisJoystick.x * velMov, axisJoystick.y * velMov);

                rb.velocity = speedVecJoystick;
            }
        }

        // A pause stops the body regardless of the flags above.
        if (GameManager.instance.paused)
        {
            rb.velocity = new Vector2(0, 0);
        }
    }

    void Update()
    {
        Vector2 axis = new Vector2(Input.GetAxisRaw(kb_axisX), Input.GetAxisRaw(kb_axisY));

        Vector2 axisJoystick_L = new Vector2(Input.GetAxis(js_LjoyX), Input.GetAxis(js_LjoyY));
        Vector2 axisJoystick_R = new Vector2(Input.GetAxis(js_RjoyX), Input.GetAxis(js_RjoyY));

        // Pushing the right stick fully left or right switches to joystick. Keyboard movement with
        // the left stick idle, or a shoot key press, switches back. Otherwise the previous device
        // stays active.
        if (axisJoystick_R.x <= -1 || axisJoystick_R.x >= 1)
        {
            usingJoystick = true;
        }
        else if ((axis != Vector2.zero && axisJoystick_L == Vector2.zero) || Input.GetKeyDown(kb_shoot))
        {
            usingJoystick = false;
        }

        if (!usingJoystick)
        {
            // ScreenToWorldPoint converts the pointer position to world space through mainCamera.
            mousePosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        }
        else if (axisJoystick_R != Vector2.zero)
        {
            // The aim is the player's position plus the right-stick vector, raised by 0.095 with y
            // inverted: at (3, 1) with stick (1, 0.5) it is (4, 0.595).
            float x = this.transform.position.x + axisJoystick_R.x;
            float y = this.transform.position.y + 0.095f + (axisJoystick_R.y * -1);

            mousePosition = new Vector2(x, y);
        }
        else if (axisJoystick_L != Vector2.zero)
        {
            // Without right-stick input the left stick aims, and its y is not inverted.
            float x = this.transform.position.x + axisJoystick_L.x;
            float y = this.transform.position.y + 0.095f + (axisJoystick_L.y);

            mousePosition = new Vector2(x, y);
        }

        //Animação
        if(rb.velocity.x < 0)
        {

            // Walking toward the aim point plays Andando at fastVel; walking away plays
            // AndandoTras at normalVel. For example, moving left with the aim left of the player
            // plays Andando.
            if (mousePosition.x <= this.transform.position.x)
            {
                anim.SetBool("Andando", true);
                anim.SetBool("AndandoTras", false);

                velMov = fastVel;

            }
            else
            {
                anim.SetBool("Andando", false);
                anim.SetBool("AndandoTras", true);

                velMov = normalVel;

            }
        }

        else if (rb.velocity.x > 0)
        {

            if (mousePosition.x >= this.transform.position.x)
            {
                anim.SetBool("Andando", true);
                anim.SetBool("AndandoTras", false);

                velMov = fastVel;

            }
            else
            {
                anim.SetBool("Andando", false);
                anim.SetBool("AndandoTras", true);

                velMov = normalVel;

            }
        }

        // Vertical-only movement still counts as walking forward.
        if(rb.velocity.y != 0)
        {
            if(rb.velocity.x == 0)
            {
                anim.SetBool("Andando", true);
            }
        }

        // Standing still clears both walk animations.
        if(rb.velocity.x == 0)
        {
            if(rb.velocity.y == 0)
            {
                anim.SetBool("Andando", false);
                anim.SetBool("AndandoTras", false);
            }
        }

        if(twoWeapons && !GameManager.instance.lockAll)
        {
            // A swap press while the hand isn't holding idWeapon2 swaps the two ids, and
            // equipedWeapon catches up on a later frame through the else branch. For example, with
            // ids 1 and 2 and weapon 1 in hand, a press makes idWeapon1 2 and idWeapon2 1, and the
            // next frame equips 2. Within the swap frame equipedWeapon equals idWeapon2, which
            // blocks a second swap.
            if ((Input.GetKeyDown(kb_weapon) && equipedWeapon != idWeapon2) || (Input.GetKeyDown(js_weapon) && equipedWeapon != idWeapon2))
            {
                idWeapon1 = idWeapon2;
                idWeapon2 = equipedWeapon;

                audioChangeWeapon.Play();
            }
            else
            {
                equipedWeapon = idWeapon1;
            }
        }

        // Aiming at or left of the player leaves the sprite unflipped; flipping stops changing
        // once the game is over.
        if (mousePosition.x <= transform.position.x && !GameManager.instance.isGameOver)
        {
            sprite.flipX = false;
        }
        else if (!GameManager.instance.isGameOver)
        {
            sprite.flipX = true;
        }

        //Contagem da vida
        if (qntVida <= 0)
        {
            // The isGameOver guard makes the death steps run once: the weapons are hidden, the
            // hitbox is turned off, the death animation starts, and the current mode's leaderboard
            // downloads scores.
            if (!GameManager.instance.isGameOver)
            {
                GameManager.instance.isGameOver = true;
                weapons.gameObject.SetActive(false);
                anim.SetBool("Morto", true);
                hitbox.enabled = false;

                switch (mode)
                {
                    case gameMode.NORMAL:

                        singlePlayer_LeaderboardController.instance.DownloadScore();

                        break;

                    case gameMode.ARCADE:

                        arcade_LeaderboardController.instance.DownloadScore();

                        break;
                }

            }
        }
        else
        {
            // The weapons are shown again on every frame while life remains, e.g. after
            // RespawnPlayer restores it.
            weapons.gameObject.SetActive(true);
        }

        // Life is capped each frame, e.g. 7 with a limit of 5 becomes 5.
        if (qntVida > limitVida)
        {
            qntVida = limitVida;
        }

        // Velocity is cleared on each unpaused frame, after the animation checks above have read
        // it, so motion lasts only until FixedUpdate sets it again.
        if (!GameManager.instance.paused)
        {
            rb.velocity = new Vector2(0, 0);
        }

        #region - SHADER -

        // Outside the invulnerability window, the hit flash is forced off.
        if (notHit == false)
        {
            sprite.material.SetFloat("_FlashAmount", 0);
        }
        #endregion

        #region - OPERAÇÃO DE PULO -

        if (Input.GetKeyDown(kb_jump) || Input.GetKeyDown(js_jump))
        {
            // During a jump, both the hitbox and this object are tagged PlayerJump for 0.8
            // seconds; Missile and shoot ignore that tag just as they ignore Player.
            if (jump == false && !GameManager.instance.lockAll)
            {
                jump = true;

                audioJump.Play();

                hitbox.tag = "PlayerJump";
                this.gameObject.tag = "PlayerJump";

                StartCoroutine(endJump());
            }
        }

        #endregion

        #region - OPERAÇÃO DESBRAVAR MAPA -

        if (!GameManager.instance.lockAll)
        {
            // The minimap stays open while the key is held and closes on release.
            if (Input.GetKey(kb_openMap) || Input.GetKey(js_openMap))
            {
                CameraController.instance.openMiniMap();
            }
            else if (Input.GetKeyUp(kb_openMap) || Input.GetKeyUp(js_openMap))
            {
                CameraController.instance.closeMiniMap();
            }
        }

        #endregion


        anim.SetBool("Pulando", jump);
    }

    #region - CORROTINAS -
    // ----------------------------------------------------------------------- //

    IEnumerator endJump()
    {
        // Ends the jump and restores the Player tag on both objects.
        yield return new WaitForSeconds(0.8f);
        jump = false;
        hitbox.tag = "Player";
        this.gameObject.tag = "Player";
    }

    IEnumerator OnFlash(float time, float intervalTime)
    {
        float elapsedTime = 0f;
        int index = 0;

        while (elapsedTime < time)
        {
            // index % 2 toggles the flash on and off; the wait starts at intervalTime and shrinks
            // by 0.05 per step.
            sprite.material.SetFloat("_FlashAmount", index % 2);

            elapsedTime += Time.deltaTime;
            index++;

            yield return new WaitForSeconds(intervalTime);
            intervalTime -= 0.05f;
        }
    }

    IEnumerator notHitSetFalse(float delay)
    {
        yield return new WaitForSeconds(delay);
        notHit = false;
    }

    // ----------------------------------------------------------------------- //
    #endregion

    #region - FUNCTIONS -
    // ----------------------------------------------------------------------- //

    public void hit(int qntHit, bool _enabled)
    {
        // Damage lands only if this component is enabled, notDead is false, and no lock,
        // game-over, invulnerability or disabled flag holds. A landed hit shakes the camera,
        // subtracts qntHit, plays one of two voices at random, and starts a one-second flash
        // alongside one second of invulnerability.
        if (enabled && !notDead)
        {
            if (!GameManager.instance.lockAll && !GameManager.instance.isGameOver && !notHit && !disabled)
            {
                CameraController.instance.shakeHit(Random.Range(.1f, .5f), 0.5f);

                qntVida -= qntHit;
                notHit = true;

                _enabled = false;

                if (Random.value > .5f)
                {
                    audioHitVoice_01.Play();
                }
                else
                {
                    audioHitVoice_02.Play();
                }

                StartCoroutine(OnFlash(1f, 0.05f));
                StartCoroutine(notHitSetFalse(1f));
            }
        }
    }

    public void forceShoot(float force)
    {
        // The push runs from the aim point toward the player and is not normalized, so an aim
        // point 3 units away pushes three times as hard as one 1 unit away.
        Vector2 posPlayer = new Vector2(this.transform.position.x, this.transform.position.y);

        Vector2 dir = posPlayer - mousePosition;

        rb.AddForce(dir * force);
    }
    
    /// <summary>
    /// With one weapon, a new id becomes primary, the old id moves to second, the new weapon's ammo
    /// is set to qntMun, and two-weapon use turns on 0.1 seconds later; picking up the same id only
    /// adds ammo. With two weapons, a new id replaces idWeapon1 and idWeapon2 stays, e.g. holding 1
    /// and 2 and picking up 3 leaves 3 and 2; picking up a held id adds ammo.
    /// </summary>
    public void weaponCollect (int IdWeapon, int qntMun)
    {
        if(twoWeapons == false)
        {
            if (IdWeapon != idWeapon1)
            {
                qntMunWeapons[IdWeapon] = qntMun;
                idWeapon2 = idWeapon1;
                idWeapon1 = IdWeapon;
                equipedWeapon = IdWeapon;

                StartCoroutine(useTwoWeapon());
            }
            else
            {
                qntMunWeapons[IdWeapon] += qntMun;
            }
        }
        else
        {
            if(IdWeapon != idWeapon1 && IdWeapon != idWeapon2)
            {
                qntMunWeapons[IdWeapon] = qntMun;
                idWeapon1 = IdWeapon;
                equipedWeapon = IdWeapon;

            }
            else
            {
                qntMunWeapons[IdWeapon] += qntMun;
                CancelInvoke("CancelInvoke");
            }
        }

        CancelInvoke("CancelInvoke");

        audioWeaponCollect.Play();
    }

    IEnumerator useTwoWeapon ()
    {
        yield return new WaitForSeconds(0.1f);
        twoWeapons = true;
    }

    public void diamondCollect()
    {
        GameManager.instance.qntDiamond += 1;
    }

    public void keyCollect()
    {
        GameManager.instance.qntKey += 1;
    }

    /// <summary>
    /// Moves the respawn point that RespawnPlayer uses.
    /// </summary>
    public void checkPoint(Vector2 posCheckpoint)
    {
        startPos = posCheckpoint;
    }

    public void RespawnPlayer(bool spawn)
    {
        // Returns the player to startPos with the hitbox back on, the death animation cleared and
        // life refilled to limitVida.
        if (spawn)
        {
            cheatsController.instance.closeCheats(0);
            cheatsController.instance.closeCheats(1);

            transform.position = startPos;
            hitbox.enabled = true;
            anim.SetBool("Morto", false);
            qntVida = limitVida;
            spawn = false;

        }
    }
    // ----------------------------------------------------------------------- //
    #endregion

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Touching a powerBox removes it and plays the collect sound.
        if(collider.tag == "powerBox")
        {
            Destroy(collider.gameObject);
            audioWeaponCollect.Play();
        }
    }
}
