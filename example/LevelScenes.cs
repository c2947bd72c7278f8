/*
 * Builds a generated level. It adds the shared basics first, then a LevelGenerator filled with
 * tile, wall, box, decoration, enemy, trap and portal prefabs. Next come hand-placed doors on a
 * strip of floor laid before generation, and an ambient sound area. The story level passes
 * arcadeLevel 0, and arcade levels raise tileAmount and maxEnemiesInScene with their number. Box,
 * Enemy, Tnt and the other helpers read earlier prefabs from LevelPrefabs, so Shots, EnemyShots
 * and the Says pop-ups must come before them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Story level "1" and "arcade_level_1".."3": the basics, the level generator with its prefabs,
/// a key door, a closing door and a button door.
/// </summary>
public static partial class Scenes
{
    /// <summary>arcadeLevel 0 is the story level.</summary>
    static void Level(GameManager.gameMode mode, int arcadeLevel)
    {
        // Arcade mode sets each box's arcadeMode and turns on randomLevel.
        bool arcade = mode == GameManager.gameMode.ARCADE;
        // LevelBasics clears and refills LevelPrefabs and sets levelCanvas; every step below reads
        // both.
        GameObject player = LevelBasics(mode, false);

        Transform music = Obj("music").transform;
        LevelGenerator gen = Add<LevelGenerator>("LevelGenerator");
        gen.normalMusic = Add<AudioSource>("normalMusic", music);
        gen.actionMusic = Add<AudioSource>("actionMusic", music);
        gen.finishAudio = Add<AudioSource>("finishAudio", music);
        gen.loadUI = Panel("loadUI", levelCanvas);
        gen.txtLoad = UiText("txtLoad", gen.loadUI);
        gen.mainCamera = player.GetComponent<PlayerController>().mainCamera;
        // Four floor prefabs, floor0 to floor3, each holding a single sprite.
        gen.tiles = new GameObject[4];
        for (int i = 0; i < 4; i++) Spr("sprite", (gen.tiles[i] = Pf("floor" + i)).transform);
        // The chances pair with tiles by index, so floor0 has chance 1 and floor3 has 0.1.
        gen.tileChance = new[] { 1, 0.3f, 0.2f, 0.1f };
        // The story level gets 150 tiles; arcade levels 1, 2 and 3 get 200, 250 and 300.
        gen.tileAmount = 150 + 50 * arcadeLevel;
        gen.tileSize = 0.5f;
        // Brush sizes 0, 1 and 2 pair by index with chances 1, 0.3 and 0.1.
        gen.brushSizes = new[] { 0, 1, 2 };
        gen.brushChances = new[] { 1, 0.3f, 0.1f };
        gen.chanceUp = 0.25f;
        gen.chanceRight = 0.5f;
        gen.chanceDown = 0.75f;
        gen.waitTime = 0.02f;
        // The spawner prefab is read back from LevelPrefabs right after Pf registers it.
        Pf("newGenerator").AddComponent<newFloorGenerator>();
        gen.newGenerator = LevelPrefabs["newGenerator"];
        gen.maxGeneratorPerScene = 2;
        gen.newGeneratorChance = 0.03f;

        // Walls are solid boxes of size 0.5, matching tileSize, on the Obstacle layer. The border
        // prefab has only a sprite.
        gen.wall = Pf("wall", null, "Obstacle");
        Coll<BoxCollider2D>(gen.wall, false, 0.5f);
        gen.wall.AddComponent<SpriteRenderer>();
        gen.wallBordes = Pf("wallBorder");
        gen.wallBordes.AddComponent<SpriteRenderer>();

        // Box finds these two pop-ups for key and extra_life boxes, so they must exist before any
        // Box call, including Doors' key box.
        Says("keyItem", "+1 KEY");
        Says("extra_lifeItem", "+2 MAX LIFE");
        gen.weaponBox = LevelPrefabs["weaponBox"];
        // Yellow boxes give a diamond, with at most 3 in the scene.
        gen.yellowBox = Box(Pf("yellowBox"), TypeBoxController.colorBox.YELLOW, boxCollect.itemType.diamond, arcade);
        gen.maxYellowBoxInScene = 3;
        gen.chaceYellowBox = 0.05f;
        gen.extra_life_box = Box(Pf("extraLifeBox"), TypeBoxController.colorBox.DARK, boxCollect.itemType.extra_life, arcade);
        gen.extraLifeChance = 0.01f;

        gen.decoration = new[] { Crate(), Torch(), Lamp() };
        gen.decorationChances = new[] { 1, 0.3f, 0.1f };
        gen.createDecorationChance = 0.2f;

        EnemyShots();
        // The enemy has 3 life, gives 10 points and fires fireShoot every 2 s. The bigEnemy has 6
        // life, gives 25 points and fires bombShoot every 3 s. Both read prefabs from EnemyShots,
        // which is why that call comes just above.
        gen.enemies = new[] { Enemy("enemy", 3, 10, "fireShoot", 2), Enemy("bigEnemy", 6, 25, "bombShoot", 3) };
        gen.enemiesChance = new[] { 1, 0.3f };
        gen.spawnEnemiesChance = 0.2f;
        // Allows 5 enemies at once on the story level and up to 8 on arcade level 3.
        gen.maxEnemiesInScene = 5 + arcadeLevel;
        gen.minDistanceToSpawn = 1.5f;

        // Knife traps come with chance 0.05 and TNT with 0.1, with at most 4 traps in the scene.
        gen.traps = new[] { Knife(), Tnt() };
        gen.trapsChance = new[] { 0.05f, 0.1f };
        gen.maxTrapsInScene = 4;

        gen.portal = Pf("portal");
        // The level-ending trigger is a circle of radius 0.3 on a child of the portal prefab.
        GameObject gate = Obj("portalFinalLevel", gen.portal.transform);
        gate.AddComponent<portalFinalLevel>();
        Coll<CircleCollider2D>(gate, true, 0.3f);
        gate.AddComponent<SpriteRenderer>();
        // randomLevel is on only in arcade, which is where the minLevel and maxLevel bounds of 1
        // and 4 apply.
        gen.nextLevelName = "2";
        gen.shopLevelName = "center shop";
        gen.randomLevel = arcade;
        gen.minLevel = 1;
        gen.maxLevel = 4;

        // Doors lays floor through gen.tiles[0], so the tiles must already be set.
        Doors(gen, arcade);

        // On the cell above the start: the generator's first step always goes up and floors it.
        gameSoundEnabled area = Add<gameSoundEnabled>("soundArea", null, "Renderer");
        area.transform.position = new Vector3(0, 0.5f, 0);
        Coll<BoxCollider2D>(area.gameObject, true, 0.5f);
        area.playerLayer = Mask("PlayerLayer");
        area.audioForPlay = Add<AudioSource>("ambience", music);
        area.audioForPlay.enabled = false;
    }

    /// <summary>
    /// Builds a box around go. What it gives comes from its item type, it drops 2 to 5 coins with a
    /// 0.25 diamond chance, and TypeBoxController holds three closed and open sprite pairs to pick
    /// from by color.
    /// </summary>
    static GameObject Box(GameObject go, TypeBoxController.colorBox color, boxCollect.itemType type, bool arcade)
    {
        boxCollect box = go.AddComponent<boxCollect>();
        box.type = type;
        box.playerLayer = Mask("PlayerLayer");
        // The pop-up is found by the enum name plus Item: key gives keyItem and extra_life gives
        // extra_lifeItem. The lookup throws if that pop-up was not built earlier.
        box.Item = LevelPrefabs[type + "Item"];
        box.rpwPoint = Obj("rpwPoint", go.transform).transform;
        // rpwPoint sits 0.2 above the box's centre.
        box.rpwPoint.localPosition = new Vector3(0, 0.2f, 0);
        box.radius = 0.3f;
        box.arcadeMode = arcade;
        box.diamond = LevelPrefabs["diamond"];
        box.coins = LevelPrefabs["coin"];
        box.minDropCoins = 2;
        box.maxDropCoins = 5;
        box.diamondChance = 0.25f;
        go.AddComponent<AudioSource>();
        Coll<BoxCollider2D>(go, false, 0.4f);
        TypeBoxController look = go.AddComponent<TypeBoxController>();
        look.boxColor = color;
        look.sprite = go.AddComponent<SpriteRenderer>();
        look.box = box;
        look.yellow = new yellowBox { closedBox = Blank("yellowClosed"), OpenBox = Blank("yellowOpen") };
        look.blue = new BlueBox { closedBox = Blank("blueClosed"), OpenBox = Blank("blueOpen") };
        look.dark = new DarkBox { closedBox = Blank("darkClosed"), OpenBox = Blank("darkOpen") };
        spriteGlow glow = go.AddComponent<spriteGlow>();
        glow.glow = Spr("glow", go.transform);
        glow.pulseSpeed = 1;
        return go;
    }

    /// <summary>The pop-up of an item that a box gives itself.</summary>
    static void Says(string name, string txt) => PopUp<textBasic>(name).txt = txt;

    static GameObject Crate()
    {
        // Crates sit on the Object layer, which blasts and beams mask for. They are trigger boxes,
        // so nothing is physically stopped by them.
        GameObject go = Pf("crate", null, "Object");
        Objects crate = go.AddComponent<Objects>();
        // The broken-crate prefab is made and registered here, with a sprite.
        crate.destroyedObject = Pf("crateBroken");
        crate.destroyedObject.AddComponent<SpriteRenderer>();
        crate.specialItem = LevelPrefabs["diamond"];
        crate.medKit = LevelPrefabs["medKit"];
        crate.bullets = LevelPrefabs["ammo"];
        crate.coin = LevelPrefabs["coin"];
        crate.minDropCoins = 1;
        crate.maxDropCoins = 4;
        go.AddComponent<SpriteRenderer>();
        Coll<BoxCollider2D>(go, true, 0.4f);
        return go;
    }

    static GameObject Torch()
    {
        GameObject go = Pf("torch");
        torch t = go.AddComponent<torch>();
        t._light = Add<Light>("light", go.transform);
        t._light.range = 2;
        t.pulseSpeed = 2;
        go.AddComponent<Animator>();
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Lamp()
    {
        GameObject go = Pf("lamp");
        go.AddComponent<Light>().range = 2;
        // A light of range 2 that pulses at speed 1 with pulseMin set to 1.5.
        lightPulse pulse = go.AddComponent<lightPulse>();
        pulse.pulseSpeed = 1;
        pulse.pulseMin = 1.5f;
        return go;
    }

    /// <summary>An enemy that fires the shot at a player within 2.5 units, one every frequence seconds.</summary>
    static GameObject Enemy(string name, int life, int score, string shot, float frequence)
    {
        // Enemies are tagged Inimigo and placed on the Enemy layer, which every blast, beam and
        // grenade mask includes.
        GameObject go = Pf(name, "Inimigo", "Enemy");
        LifeEnemy e = go.AddComponent<LifeEnemy>();
        e.life = life;
        e.score = score;
        e.deadEffect = LevelPrefabs["smokeParticle"];
        e.txtScore = LevelPrefabs["textPoint"];
        e.item_life = LevelPrefabs["medKit"];
        e.item_ammo = LevelPrefabs["ammo"];
        e.item_coin = LevelPrefabs["coin"];
        e.minDropCoins = 1;
        e.maxDropCoins = 3;
        e.audioHit = go.AddComponent<AudioSource>();
        Coll<BoxCollider2D>(go, false, 0.3f);
        Spr("sprite", go.transform);
        enemyWeapon gun = go.AddComponent<enemyWeapon>();
        gun.shooter = Obj("shooter", go.transform).transform;
        // The shot prefab is read by name, so EnemyShots must already have run.
        gun.shoot = LevelPrefabs[shot];
        gun.range = 2.5f;
        gun.frequenceShoot = frequence;
        return go;
    }

    /// <summary>The enemies' shots, fired by their enemyWeapon.</summary>
    static void EnemyShots()
    {
        // Enemy shots are tagged TiroInimigo and are trigger circles of radius 0.05 on a body.
        GameObject fire = Pf("fireShoot", "TiroInimigo");
        fireShoot f = fire.AddComponent<fireShoot>();
        Body<CircleCollider2D>(fire, true, 0.05f);
        f.rb = fire.GetComponent<Rigidbody2D>();
        f.fire = LevelPrefabs["fire"];
        f.vel = 1.5f;
        fire.AddComponent<SpriteRenderer>();

        GameObject bomb = Pf("bombShoot", "TiroInimigo");
        bombShoot b = bomb.AddComponent<bombShoot>();
        Body<CircleCollider2D>(bomb, true, 0.05f);
        b.rb = bomb.GetComponent<Rigidbody2D>();
        b.fire = LevelPrefabs["fire"];
        b.explosion = Blast("bombExplosion", 0.5f); // its own: bombShoot sets no radius on its blast
        b.shooter = new Transform[4];
        // Four shooters are turned 0, 90, 180 and 270 degrees, one facing each side.
        for (int i = 0; i < 4; i++) (b.shooter[i] = Obj("shooter" + i, bomb.transform).transform).localRotation = Quaternion.Euler(0, 0, 90 * i);
        b.velMov = 1;
        bomb.AddComponent<SpriteRenderer>();
    }

    static GameObject Knife()
    {
        GameObject go = Pf("knifeTrap");
        knifeRotateController knife = Add<knifeRotateController>("knife", go.transform, "Traps");
        // The knife's two points sit 0.5 left and 0.5 right of the trap's centre.
        knife.point = new[] { Obj("point0", go.transform).transform, Obj("point1", go.transform).transform };
        knife.point[0].localPosition = new Vector3(-0.5f, 0, 0);
        knife.point[1].localPosition = new Vector3(0.5f, 0, 0);
        knife.velRot = 360;
        knife.maxDistance = 1;
        knife.hitDamage = 4;
        knife.moving = true;
        // The body and trigger go on the knife child, not on the trap root.
        Body<CircleCollider2D>(knife.gameObject, true, 0.15f);
        knife.gameObject.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Tnt()
    {
        GameObject go = Pf("TNT", null, "TNT");
        TNT tnt = go.AddComponent<TNT>();
        // Uses the player's explosion prefab from Shots, which has radius 0.
        tnt._explosion = LevelPrefabs["explosion"];
        tnt.audioHit = go.AddComponent<AudioSource>();
        go.AddComponent<SpriteRenderer>();
        Coll<BoxCollider2D>(go, true, 0.3f);
        return go;
    }

    /// <summary>Beside the start, on floor laid before generation as the generator lays its tiles: a key box and
    /// its key door 2 units on, a closing door, a button and its door.</summary>
    static void Doors(LevelGenerator gen, bool arcade)
    {
        // Lays 12 tiles along y 0.5 from x -2.5 to 3, and 3 more at x 0 from y 1 to 2. So
        // everything placed below stands on floor: the key box at 0.5, key door at 2.5, button at
        // -1 and button door at -2 on that row, and the closing door at y 1.5.
        for (int i = -5; i <= 6; i++) Floor(gen, i * 0.5f, 0.5f);
        for (int i = 2; i <= 4; i++) Floor(gen, 0, i * 0.5f);
        GameObject keyBox = Box(Obj("keyBox"), TypeBoxController.colorBox.BLUE, boxCollect.itemType.key, arcade);
        keyBox.transform.position = new Vector3(0.5f, 0.5f, 0);

        doorController key = Door<doorController>("keyDoor", 2.5f, 0.5f);
        key.anim = key.gameObject.AddComponent<Animator>();
        key.playerLayer = Mask("PlayerLayer");
        key.radius = 0.4f;
        // The closing door differs from the key door only by having closeThisDoor set.
        doorController closing = Door<doorController>("closingDoor", 0, 1.5f);
        closing.anim = closing.gameObject.AddComponent<Animator>();
        closing.playerLayer = Mask("PlayerLayer");
        closing.radius = 0.4f;
        closing.closeThisDoor = true;

        doorButton door = Door<doorButton>("buttonDoor", -2, 0.5f);
        door.thisIs = doorButton.type.DOOR;
        door._door = new door { myAnim = door.gameObject.AddComponent<Animator>(), myAudio = door.gameObject.AddComponent<AudioSource>() };
        doorButton press = Door<doorButton>("doorButton", -1, 0.5f);
        press.thisIs = doorButton.type.BUTTON;
        // The button's myDoor is the door made above, reacting to PlayerLayer within a 0.3 by 0.3
        // box, with oneClickToOpen set.
        press._button = new buttonDoor
        {
            myDoor = door, oneClickToOpen = true, green = true, activeLayer = Mask("PlayerLayer"), sizeBoxCollider = new Vector2(0.3f, 0.3f),
            myAnim = press.gameObject.AddComponent<Animator>(), myAudio = press.gameObject.AddComponent<AudioSource>()
        };
        door._button = new buttonDoor();
    }

    /// <summary>A floor tile as the generator lays one: the tile, and its cell in createdTiles.</summary>
    static void Floor(LevelGenerator gen, float x, float y)
    {
        // Instantiates the first floor prefab, so gen.tiles[0] must already be set.
        gen.createdTiles.Add(Object.Instantiate(gen.tiles[0], new Vector3(x, y, 0), Quaternion.identity).transform.position);
    }

    static T Door<T>(string name, float x, float y) where T : MonoBehaviour
    {
        // Each door is a root scene object, not a prefab, with a plain SpriteRenderer.
        T door = Add<T>(name);
        door.transform.position = new Vector3(x, y, 0);
        door.gameObject.AddComponent<SpriteRenderer>();
        return door;
    }
}
