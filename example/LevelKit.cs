/*
 * Builds the shared part of every level scene in code. LevelBasics adds the GameManager and the
 * camera rig, then clears LevelPrefabs and refills it with the shot, blast, pop-up and pickup
 * prefabs. It builds the player next, whose guns look those prefabs up by name. The HUD and the
 * menus go last, under the canvas that levelCanvas holds. Small helpers make each piece: Pf
 * registers a prefab, Body and Coll add physics, and Spr, Panel and Btn add visuals and buttons. A
 * LevelPrefabs lookup needs its prefab built earlier in the same call, so the order of steps
 * matters throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every level, shop and the boss arena hold: GameManager, the player with the guns, camera,
/// HUD, menus and prompts, and the prefabs these use.
/// </summary>
public static partial class Scenes
{
    /// <summary>The GameManager that LevelBasics built last (a shop sets its arsenal racks).</summary>
    public static GameManager LevelGame;
    /// <summary>The level prefabs by name, as the scene built last made them.</summary>
    public static readonly Dictionary<string, GameObject> LevelPrefabs = new Dictionary<string, GameObject>();
    /// <summary>Weapon ids are indexes here (qntMunWeapons, gunImage, weapon items).</summary>
    public static readonly string[] GunNames = { "rifle", "shotgun", "flamethrower", "laser", "bazuca", "bombGun" };

    /// <summary>
    /// The canvas that LevelBasics makes for the scene it builds. Hud, Menus and Level's load panel
    /// all parent their UI to it, so it must be set before any of them runs.
    /// </summary>
    static Transform levelCanvas;

    static int LayerOf(string layer) => LayerMask.NameToLayer(layer);
    /// <summary>
    /// Builds one bitmask covering every named layer. For example, Mask("Obstacle", "Enemy")
    /// matches objects on either layer.
    /// </summary>
    static LayerMask Mask(params string[] layers) => LayerMask.GetMask(layers);

    /// <summary>A prefab, kept by name in LevelPrefabs.</summary>
    static GameObject Pf(string name, string tag = null, string layer = null)
    {
        GameObject go = Host.Prefab(name);
        if (tag != null) go.tag = tag;
        if (layer != null) go.layer = LayerOf(layer);
        // Registering by name lets later steps find this prefab through LevelPrefabs[name]. A
        // second prefab with the same name replaces the first entry.
        LevelPrefabs[name] = go;
        return go;
    }

    /// <summary>
    /// Adds a child named name under parent, with a SpriteRenderer using the Blank sprite of that
    /// same name. Sprites are therefore told apart only by the name passed here.
    /// </summary>
    static SpriteRenderer Spr(string name, Transform parent)
    {
        SpriteRenderer s = Add<SpriteRenderer>(name, parent);
        s.sprite = Blank(name);
        return s;
    }

    static T Body<T>(GameObject go, bool trigger, float size) where T : Collider2D
    {
        // The Rigidbody2D goes on before the collider. Coll alone gives a collider with no body,
        // which is what pickups, walls and boxes use.
        go.AddComponent<Rigidbody2D>();
        return Coll<T>(go, trigger, size);
    }

    static T Coll<T>(GameObject go, bool trigger, float size) where T : Collider2D
    {
        T c = go.AddComponent<T>();
        c.isTrigger = trigger;
        // The size argument means different things per shape. A box gets it as both width and
        // height; a circle gets it as radius, so a size of 0.1 spans 0.2 across. Any other
        // collider type keeps its defaults.
        if (c is BoxCollider2D box) box.size = new Vector2(size, size);
        if (c is CircleCollider2D circle) circle.radius = size;
        return c;
    }

    /// <summary>Animation clips are not shipped; objects that a clip removes go after a while.</summary>
    static void Expire(GameObject go, float seconds) => go.AddComponent<DestoyObject>().timeDestroy = seconds;

    static RectTransform Panel(string name, Transform parent, bool active = true)
    {
        // A panel made inactive keeps its scripts from starting until something activates it.
        RectTransform r = Obj(name, parent).AddComponent<RectTransform>();
        r.gameObject.SetActive(active);
        return r;
    }

    static button Btn(Transform panel, button.buttonType type, int id, string ing, string pt, bool last = false)
    {
        // The button object is named after its type and id, for example PLAY_1. Its text child
        // shows the English label, and both label texts are stored on the button. Ids run 1, 2, 3
        // on each panel, and only the final button passes last as true.
        button b = Obj(type + "_" + id, panel).AddComponent<button>();
        b.gameObject.AddComponent<Image>();
        UiText("text", b.transform, ing);
        b.type = type;
        b.myId = id;
        b.lastButton = last;
        b.onButton = Blank("onButton");
        b.offButton = Blank("offButton");
        b.txtIng = ing;
        b.txtPt = pt;
        return b;
    }

    /// <summary>
    /// Returns the player so the scene builder can read from it, as Level does to get the player's
    /// camera.
    /// </summary>
    public static GameObject LevelBasics(GameManager.gameMode mode, bool bossLevel)
    {
        Add<SteamCloudSave>("SteamCloudSave");
        Add<gameTime>("gameTime");
        GameManager game = LevelGame = Add<GameManager>("GameManager");
        game.mode = mode;
        game.bossLevel = bossLevel;
        game.fadeImage = new Texture2D();
        game.fadeColor = Color.black;
        // Started here with no run saved (as from the editor): the run a new game writes.
        if (PlayerPrefs.GetString(mode == GameManager.gameMode.ARCADE ? "useTwoWeapon_arcade" : "useTwoWeapon") == "")
        {
            if (mode == GameManager.gameMode.ARCADE) game.newArcadeMode();
            else game.newgame();
        }
        FadeIn();
        // Arcade runs get the arcade leaderboard controller; every other mode gets the
        // single-player one.
        if (mode == GameManager.gameMode.ARCADE) Add<arcade_LeaderboardController>("arcade_LeaderboardController");
        else Add<singlePlayer_LeaderboardController>("singlePlayer_LeaderboardController");

        // The rig sits at z -10 so the 2D scene at z 0 lies in front of its camera. An
        // orthographic size of 2.5 shows 5 units of height.
        CameraController rig = Add<CameraController>("CameraRig");
        rig.transform.position = new Vector3(0, 0, -10);
        Camera cam = Add<Camera>("Main Camera", rig.transform, "MainCamera");
        cam.orthographicSize = 2.5f;
        rig._camera = cam.transform;
        rig.delayMov = 0.15f;
        rig.imageEffect = new Texture2D();
        rig.colorEffect = new Color(1, 0, 0, 0);

        // LevelPrefabs is emptied before Shots runs, so no entry from the previously built scene
        // can answer a lookup here. Every prefab read below must be built again in this call.
        LevelPrefabs.Clear();
        Shots();
        // Player must come after Shots, because Guns reads these entries: shoot, shootEffect,
        // bulletFragment, textBasic, Missile, Grenade, LaserShoot and fireShootPlayer.
        GameObject player = Player(mode, cam);
        // Hud and Menus parent their objects to levelCanvas, so it is set just before them.
        levelCanvas = Panel("Canvas", null);
        Hud();
        Menus();
        return player;
    }

    /// <summary>Projectiles, blasts, pop-up texts and the pickups.</summary>
    static void Shots()
    {
        // Pop-ups are built first because each Pickup reads its pop-up from LevelPrefabs. Asking
        // the dictionary indexer for an absent name throws KeyNotFoundException.
        PopUp<textBasic>();
        PopUp<textPoint>();
        PopUp<textCoin>();
        PopUp<textBullets>();
        PopUp<textMedKitCollect>();
        Says("diamondItem", "+1 DIAMOND");
        Pickup("coin", itemCollect.itemType.coin, 10, "textCoin");
        Pickup("ammo", itemCollect.itemType.ammo, 10, "textBullets");
        Pickup("medKit", itemCollect.itemType.medKit, 2, "textMedKitCollect");
        Pickup("diamond", itemCollect.itemType.diamond, 1, "diamondItem");
        Pickup("weaponBox", itemCollect.itemType.weapon, 75, "textBullets", "powerBox"); // the rifle (id 0)

        // The fire and smokeParticle prefabs must exist before Blast runs, since Blast reads both
        // by name.
        GameObject fire = Pf("fire", "fire");
        Spr("sprite", fire.transform);
        Expire(fire, 1);

        GameObject smoke = Pf("smokeParticle");
        smokeParticle sp = smoke.AddComponent<smokeParticle>();
        sp.obstacleLayer = Mask("Obstacle");
        sp.randomAngle = true;
        Body<CircleCollider2D>(smoke, false, 0.05f);
        smoke.AddComponent<SpriteRenderer>();
        Expire(smoke, 1.5f);

        GameObject blast = Blast("explosion", 0); // the player's blasts set their radius

        GameObject hit = Pf("shootHit");
        hit.AddComponent<SpriteRenderer>();
        Expire(hit, 0.2f);
        GameObject flash = Pf("shootEffect");
        flash.AddComponent<SpriteRenderer>();
        Expire(flash, 0.05f);

        GameObject casing = Pf("bulletFragment");
        bulletFragment bf = casing.AddComponent<bulletFragment>();
        bf.fragmentBullet = Spr("sprite", casing.transform).transform;
        bf.obstacleLayer = Mask("Obstacle");
        Body<BoxCollider2D>(casing, false, 0.03f);

        // The player bullet is a trigger circle of radius 0.03 on a body, with shootHit as its
        // explo prefab.
        GameObject bullet = Pf("shoot", "TiroPlayer");
        shoot s = bullet.AddComponent<shoot>();
        s.velMov = 6;
        s.explo = hit;
        Body<CircleCollider2D>(bullet, true, 0.03f);
        // This is read after Body, since the Rigidbody2D only exists once Body has added it.
        s.rb = bullet.GetComponent<Rigidbody2D>();
        bullet.AddComponent<SpriteRenderer>();

        // Missiles and grenades share the single explosion prefab made above. The missile also
        // carries its own radiusExplosion of 0.6.
        GameObject missile = Pf("Missile", "BombPlayer");
        Missile m = missile.AddComponent<Missile>();
        m.velMov = 4;
        m.radiusExplosion = 0.6f;
        m.explosion = blast;
        Body<CircleCollider2D>(missile, true, 0.05f);
        missile.AddComponent<SpriteRenderer>();

        // The grenade is also put on the Grenade layer, which every blast's grenadeLayer mask
        // covers.
        GameObject grenade = Pf("Grenade", "BombPlayer", "Grenade");
        Grenade g = grenade.AddComponent<Grenade>();
        g.obstacleLayer = Mask("Obstacle");
        g.enemyLayer = Mask("Enemy");
        g.explosion = blast;
        g.velMov = 3;
        g.timeExplosion = 1;
        Body<CircleCollider2D>(grenade, true, 0.05f);
        Spr("sprite", grenade.transform);

        GameObject laser = Pf("LaserShoot");
        LaserShoot ls = laser.AddComponent<LaserShoot>();
        ls.laser = Add<LineRenderer>("laser", laser.transform);
        ls.laserLight = Add<LineRenderer>("laserLight", laser.transform);
        ls.hitLaserLight = Add<Light>("hitLight", laser.transform);
        ls.startLight = Add<Light>("startLight", laser.transform);
        ls.hitLaserLight.range = ls.startLight.range = 1;
        // The beam's collision mask spans the same four layers that the rifle's laser sight uses.
        ls.colliderLayer = Mask("Obstacle", "Enemy", "Object", "TNT");
        ls.enemyLayer = Mask("Enemy");

        // The flamethrower's shot carries the fire prefab and lasts with a timeDestroy of 0.6.
        GameObject flame = Pf("fireShootPlayer", "FireShootPlayer");
        fireShootPlayer fs = flame.AddComponent<fireShootPlayer>();
        fs.velMov = 2;
        fs.timeDestroy = 0.6f;
        fs.fire = fire;
        Body<CircleCollider2D>(flame, true, 0.05f);
        flame.AddComponent<SpriteRenderer>();
    }

    /// <summary>An explosion prefab of that radius.</summary>
    static GameObject Blast(string name, float radius)
    {
        // Every blast gets the same six layer masks and prefabs; only the radius differs. For
        // example, the player's explosion has radius 0 and the enemy bombExplosion has 0.5.
        GameObject blast = Pf(name);
        explosion ex = blast.AddComponent<explosion>();
        ex.radius = radius;
        ex.playerLayer = Mask("PlayerLayer");
        ex.enemyLayer = Mask("Enemy");
        ex.grenadeLayer = Mask("Grenade");
        ex.objectLayer = Mask("Object");
        ex.SnakeBossLayer = Mask("SnakeBoss");
        ex.tntLayer = Mask("TNT");
        // Blast is only called after Shots has built fire and smokeParticle, since it needs both
        // in LevelPrefabs.
        ex.fireExplosion = LevelPrefabs["fire"];
        ex.explosionEffect = LevelPrefabs["smokeParticle"];
        ex.endExplosion = Blank("endExplosion");
        Spr("sprite", blast.transform);
        return blast;
    }

    static T PopUp<T>(string name = null) where T : MonoBehaviour
    {
        // The prefab is named after T unless a name is given. So PopUp<textCoin>() registers
        // textCoin, while Says can register several textBasic pop-ups under other names. The text
        // mesh sits on a child, and the whole pop-up expires after 1 second.
        GameObject t = Pf(name ?? typeof(T).Name);
        GameObject mesh = Obj("text", t.transform);
        mesh.AddComponent<MeshRenderer>();
        mesh.AddComponent<TextMesh>();
        Expire(t, 1);
        return t.AddComponent<T>();
    }

    /// <summary>A pickup of qnt (itemCollect) that shows the pop-up prefab when taken.</summary>
    static itemCollect Pickup(string name, itemCollect.itemType type, int qnt, string popUp, string tag = "PowerUp")
    {
        // Pickups are trigger circles of radius 0.1 with no Rigidbody2D. The pop-up is looked up
        // by name, so it must already be built.
        GameObject go = Pf(name, tag);
        itemCollect item = go.AddComponent<itemCollect>();
        item.type = type;
        item.qnt = qnt;
        item.txtEffect = LevelPrefabs[popUp];
        Coll<CircleCollider2D>(go, true, 0.1f);
        Spr("sprite", go.transform);
        return item;
    }

    /// <summary>
    /// The parts that Gun builds for each weapon. They are handed back so the caller can wire them
    /// into the fields of its own script type.
    /// </summary>
    class GunParts { public Transform shooter, weapon; public SpriteRenderer sprite, outline; public AudioSource shot, empty; }

    /// <summary>A gun under weapons: the script's object aims (its right points away from the aim),
    /// its visual is hidden out of slot 1, the muzzle is turned back toward the aim.</summary>
    static T Gun<T>(Transform weapons, string name, out GunParts parts) where T : MonoBehaviour
    {
        T gun = Add<T>(name, weapons);
        parts = new GunParts();
        parts.weapon = Obj("weapon", gun.transform).transform;
        parts.sprite = Spr("sprite", parts.weapon);
        parts.outline = Spr("outline", parts.weapon);
        // The default muzzle has no spread.
        parts.shooter = Muzzle("shooter", gun.transform, 0);
        // Two AudioSources go on the gun object: shot for firing, and empty for the out-of-ammo
        // sound.
        parts.shot = gun.gameObject.AddComponent<AudioSource>();
        parts.empty = gun.gameObject.AddComponent<AudioSource>();
        return gun;
    }

    /// <summary>
    /// Places the muzzle 0.2 behind the gun's origin on local x and turns it 180 degrees plus
    /// spread. A spread of 15 gives 195 and -15 gives 165, fanning the shotgun's extra muzzles to
    /// either side of the main one.
    /// </summary>
    static Transform Muzzle(string name, Transform gun, float spread)
    {
        Transform t = Obj(name, gun).transform;
        t.localPosition = new Vector3(-0.2f, 0, 0);
        t.localRotation = Quaternion.Euler(0, 0, 180 + spread);
        return t;
    }

    static GameObject Player(GameManager.gameMode mode, Camera cam)
    {
        // The root is tagged Player. Its hitbox child is a solid 0.2 box on PlayerLayer, the layer
        // that blasts, boxes, doors and the sound area all mask for.
        GameObject go = Obj("Player", null, "Player");
        go.AddComponent<Rigidbody2D>();
        PlayerController p = go.AddComponent<PlayerController>();
        go.AddComponent<PlayerSpawnClip>();
        BoxCollider2D hitbox = Coll<BoxCollider2D>(Obj("hitbox", go.transform, "Player"), false, 0.2f);
        hitbox.gameObject.layer = LayerOf("PlayerLayer");
        // The GameManager mode is cast by value to PlayerController's own enum, so both enums must
        // list their modes in the same order.
        p.mode = (PlayerController.gameMode)mode;
        p.sprite = Spr("sprite", go.transform);
        p.sprite.gameObject.AddComponent<Animator>();
        p.velMov = 1.5f;
        p.mainCamera = cam;
        // One ammo count per GunNames entry, indexed by weapon id and all starting at zero.
        p.qntMunWeapons = new int[GunNames.Length];
        p.audioWeaponCollect = go.AddComponent<AudioSource>();
        p.audioChangeWeapon = go.AddComponent<AudioSource>();
        p.audioHitVoice_01 = go.AddComponent<AudioSource>();
        p.audioHitVoice_02 = go.AddComponent<AudioSource>();
        p.audioJump = go.AddComponent<AudioSource>();
        p.teia = Spr("teia", go.transform);
        p.teia.enabled = false;
        p.teia.gameObject.AddComponent<AudioSource>();
        Spr("minimapIcon", go.transform).gameObject.layer = LayerOf("minimapLayer");

        arrows arrow = Add<arrows>("arrows", go.transform);
        arrow.greenArrow = Spr("greenArrow", arrow.transform).transform;
        arrow.redArrow = Spr("redArrow", arrow.transform).transform;

        weaponInInventory_player back = Add<weaponInInventory_player>("weaponInInventory", go.transform);
        back.weaponSpriteLeft = Spr("left", back.transform);
        back.weaponOutlineLeft = Spr("leftOutline", back.transform);
        back.weaponSpriteRight = Spr("right", back.transform);
        back.weaponOutlineRight = Spr("rightOutline", back.transform);
        // Both packs are built from GunNames, so index n holds the sprite for weapon id n. For
        // example, index 3 holds laser and laser_outline.
        back.weaponsPack = GunSprites("");
        back.outlinesPack = GunSprites("_outline");

        // The weapons object is stored on the player and also passed to Guns, which hangs every
        // gun under it.
        Guns(p.weapons = Obj("weapons", go.transform).transform);
        return go;
    }

    /// <summary>
    /// Maps each gun name to a Blank sprite with the suffix added, keeping GunNames order. For
    /// example, "_icon" gives rifle_icon at 0 through bombGun_icon at 5.
    /// </summary>
    static Sprite[] GunSprites(string suffix) => System.Array.ConvertAll(GunNames, n => Blank(n + suffix));

    static void Guns(Transform weapons)
    {
        // All guns draw on these four prefabs, read once here. textBasic serves as the empty-gun
        // pop-up.
        GameObject bullet = LevelPrefabs["shoot"], flash = LevelPrefabs["shootEffect"], casing = LevelPrefabs["bulletFragment"], empty = LevelPrefabs["textBasic"];

        Rifle rifle = Gun<Rifle>(weapons, "Rifle", out GunParts r);
        // Each myId equals the gun's index in GunNames, and so also its ammo slot in
        // qntMunWeapons.
        rifle.myId = 0;
        rifle.shooter = r.shooter; rifle.weaponSprite = r.sprite; rifle.outlineRenderer = r.outline; rifle.weapon = r.weapon;
        rifle.shoot = bullet; rifle.shootEffect = flash; rifle.fragment = casing; rifle.txtEmpty = empty;
        rifle.audioShoot = r.shot; rifle.audioEmptyToShoot = r.empty;
        rifle.frequenceShoot = 0.25f; rifle.maxBullets = 150; rifle.lowBullets = 20;
        // The rifle's laser sight has its own muzzle and a beam mask covering obstacles, enemies,
        // objects and TNT.
        rifle.laserPoint = Muzzle("laserPoint", rifle.transform, 0);
        rifle.laser = Add<LineRenderer>("laser", r.weapon);
        rifle.hitLaserLight = Add<Light>("hitLaserLight", r.weapon).transform;
        rifle.colliderLayer = Mask("Obstacle", "Enemy", "Object", "TNT");

        // Ids 1 and 2 both use the Shotgun script. Id 1 is the shotgun: semi-auto, three muzzles,
        // firing bullets every 0.6 s from 40 rounds. Id 2 is the flamethrower: automatic, one
        // muzzle, firing fireShootPlayer every 0.05 s from 300.
        for (int id = 1; id <= 2; id++)
        {
            Shotgun gun = Gun<Shotgun>(weapons, GunNames[id], out GunParts s);
            gun.myId = id;
            gun.type = id == 1 ? Shotgun.typeGun.SEMIAUTO : Shotgun.typeGun.AUTO;
            gun.shooter = id == 1 ? new[] { s.shooter, Muzzle("shooterUp", gun.transform, 15), Muzzle("shooterDown", gun.transform, -15) } : new[] { s.shooter };
            gun.weaponSprite = s.sprite; gun.outlineRenderer = s.outline; gun.weapon = s.weapon;
            gun.shoot = id == 1 ? bullet : LevelPrefabs["fireShootPlayer"];
            gun.shootEffect = flash; gun.fragment = casing; gun.txtEmpty = empty;
            gun.audioShoot = s.shot; gun.audioEmptyToShoot = s.empty; gun.audioReload = gun.gameObject.AddComponent<AudioSource>();
            gun.frequenceShoot = id == 1 ? 0.6f : 0.05f;
            gun.maxBullets = id == 1 ? 40 : 300;
            gun.lowBullets = id == 1 ? 8 : 50;
        }

        // The laser uses the simpleShotgun script, firing the LaserShoot prefab.
        simpleShotgun laser = Gun<simpleShotgun>(weapons, "laser", out GunParts l);
        laser.myId = 3;
        laser.shooter = l.shooter; laser.weaponSprite = l.sprite; laser.outlineRenderer = l.outline; laser.weapon = l.weapon;
        laser.shoot = LevelPrefabs["LaserShoot"]; laser.shootEffect = flash; laser.fragment = casing; laser.txtEmpty = empty;
        laser.audioShoot = l.shot; laser.audioEmptyToShoot = l.empty;
        laser.frequenceShoot = 0.5f; laser.maxBullets = 40; laser.lowBullets = 8;

        // The bazuca is given no fragment, making it the only gun here without a casing prefab.
        bazuca baz = Gun<bazuca>(weapons, "bazuca", out GunParts b);
        baz.myId = 4;
        baz.shooter = b.shooter; baz.weaponSprite = b.sprite; baz.outlineRenderer = b.outline; baz.weapon = b.weapon;
        baz.shoot = LevelPrefabs["Missile"]; baz.shootEffect = flash; baz.txtEmpty = empty;
        baz.audioShoot = b.shot; baz.audioEmptyToShoot = b.empty;
        baz.frequenceShoot = 1; baz.maxBullets = 10; baz.lowBullets = 3;

        // The bomb gun fires the Grenade prefab, 15 rounds at most.
        bombGun bomb = Gun<bombGun>(weapons, "bombGun", out GunParts g);
        bomb.myId = 5;
        bomb.shooter = g.shooter; bomb.weaponSprite = g.sprite; bomb.outlineRenderer = g.outline; bomb.weapon = g.weapon;
        bomb.shoot = LevelPrefabs["Grenade"]; bomb.shootEffect = flash; bomb.fragment = casing; bomb.txtEmpty = empty;
        bomb.audioShoot = g.shot; bomb.audioEmptyToShoot = g.empty;
        bomb.frequenceShoot = 0.8f; bomb.maxBullets = 15; bomb.lowBullets = 4;
    }

    static void Hud()
    {
        gameUIController ui = Add<gameUIController>("HUD", levelCanvas);
        Transform hud = ui.transform;
        ui.txtScore = UiText("txtScore", hud);
        ui.txtCoins = UiText("txtCoins", hud);
        ui.txtDiamond = UiText("txtDiamond", hud);
        ui.txtKey = UiText("txtKey", hud);
        ui.lifeComp = Blank("lifeComp");
        ui.lifeMed = Blank("lifeMed");
        ui.lifeOff = Blank("lifeOff");
        // Six life slots, named life0 to life5.
        ui.lifeImage = new Image[6];
        for (int i = 0; i < 6; i++) ui.lifeImage[i] = Add<Image>("life" + i, hud);
        // One icon per GunNames entry, so gunImage[id] is that weapon's icon.
        ui.gunImage = GunSprites("_icon");
        ui.gunIcon1 = Add<Image>("gunIcon1", hud);
        ui.txtMunGun1 = UiText("txtMunGun1", hud);
        // The second gun's icon and ammo text both sit under weapon2.
        ui.weapon2 = Obj("weapon2", hud).transform;
        ui.gunIcon2 = Add<Image>("gunIcon2", ui.weapon2);
        ui.txtMunGun2 = UiText("txtMunGun2", ui.weapon2);

        cheatsController prompts = Add<cheatsController>("prompts", levelCanvas);
        // The cheats array holds two prompts, in this order: the interact hint, then the
        // need-a-key hint.
        prompts.cheats = new[] { UiText("interact", prompts.transform, "Press E").gameObject, UiText("needKey", prompts.transform, "You need a key").gameObject };
    }

    /// <summary>Pause, options, game over with the leaderboard, and the quit prompt.</summary>
    static void Menus()
    {
        // The options panel first, as in the main menu: it reads the stored volumes before UIController hides it.
        RectTransform options = (RectTransform)OptionsPanel(levelCanvas).transform;
        UIController menu = Add<UIController>("UIController", levelCanvas);
        menu.gameObject.AddComponent<AudioSource>();
        menu.type = UIController.menuType.IN_GAME_MENU;
        // This matches the three buttons, ids 1 to 3, on both the pause and game over panels.
        menu.limitIdButton = 3;

        menu.pausedMenu = Panel("pausedMenu", levelCanvas, false);
        UiText("title", menu.pausedMenu, "PAUSED");
        // Only the final button of each panel passes last as true.
        Btn(menu.pausedMenu, button.buttonType.PLAY, 1, "RESUME", "CONTINUAR");
        Btn(menu.pausedMenu, button.buttonType.SETTINGS, 2, "OPTIONS", "OPCOES");
        Btn(menu.pausedMenu, button.buttonType.MAIN_MENU, 3, "MAIN MENU", "MENU PRINCIPAL", true);

        menu.settingMenu = options;
        AudioConfig();

        menu.gameOverMenu = Panel("gameOverMenu", levelCanvas, false);
        UiText("title", menu.gameOverMenu, "GAME OVER");
        Btn(menu.gameOverMenu, button.buttonType.RESTART, 1, "RESTART", "REINICIAR");
        Btn(menu.gameOverMenu, button.buttonType.GlobalRank, 2, "GLOBAL RANK", "RANK GLOBAL");
        Btn(menu.gameOverMenu, button.buttonType.MAIN_MENU, 3, "MAIN MENU", "MENU PRINCIPAL", true);

        // The leaderboard panel's only button is a GlobalRank button labelled BACK, with id 1 and
        // last set.
        menu.leaderboardMenu = LeaderboardPanel(levelCanvas);
        Btn(menu.leaderboardMenu, button.buttonType.GlobalRank, 1, "BACK", "VOLTAR", true);

        menu.exitMenu = Panel("exitMenu", levelCanvas, false);
        UiText("title", menu.exitMenu, "QUIT TO THE MAIN MENU?");
        Btn(menu.exitMenu, button.buttonType.YES_QUIT_MENU, 1, "YES", "SIM");
        Btn(menu.exitMenu, button.buttonType.NO_QUIT_MENU, 2, "NO", "NAO", true);
    }
}

/// <summary>
/// Stands in for the player's spawn clip (animation clips are not shipped): PlayerController wakes
/// disabled and the clip lets it move once it has played.
/// </summary>
class PlayerSpawnClip : MonoBehaviour
{
    /// <summary>
    /// Invoke finds Spawned by its name string, so renaming that method breaks this call.
    /// </summary>
    void Start() => Invoke("Spawned", 0.5f);
    /// <summary>
    /// PlayerController is read from this same object, where Player adds it beside this script.
    /// </summary>
    void Spawned() => GetComponent<PlayerController>().disabled = false;
}
