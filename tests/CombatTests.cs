using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The player, the guns, shots and blasts, enemies, boxes and doors,
/// played in story level "1" from the example, beside the generated floor.</summary>
public class CombatTests : TestKit
{
    /// <summary>An empty spot far from the generated floor, where the player is put once the level is ready.</summary>
    static readonly Vector3 Arena = new Vector3(40, 40, 0);

    /// <summary>Story level "1" with the run a previous level leaves (guns, ammo for every gun, life),
    /// generated and the player spawned, then the player put at Arena.</summary>
    static void Play(int gun1 = 0, int gun2 = 1, int ammo = 20, int life = 6, int limit = 6, bool twoGuns = true)
    {
        PlayerPrefs.SetInt("limitLife", limit);
        PlayerPrefs.SetInt("qntLife", life);
        PlayerPrefs.SetInt("idWeapon1", gun1);
        PlayerPrefs.SetInt("idWeapon2", gun2);
        PlayerPrefs.SetString("useTwoWeapon", twoGuns.ToString());
        for (int i = 0; i < Scenes.GunNames.Length; i++) PlayerPrefs.SetInt("qntMunWeapon" + i, ammo);
        Host.LoadScene("1");
        Until(() => !Game.lockAll && !Player.disabled, 400, "level ready");
        Player.transform.position = Arena;
        Host.SetMouse(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        Host.Frames(30);
    }

    /// <summary>A level prefab placed at Arena + (dx, dy), turned by angle, as the script that makes it would.</summary>
    static GameObject Put(string prefab, float dx, float dy, float angle = 0) =>
        Object.Instantiate(Scenes.LevelPrefabs[prefab], Arena + new Vector3(dx, dy, 0), Quaternion.Euler(0, 0, angle));

    /// <summary>Copies of the prefab near Arena.</summary>
    static int Count(string prefab) => Host.SceneObjects().Count(g => g.name == prefab + "(Clone)" && Vector2.Distance(g.transform.position, Arena) < 10);

    /// <summary>Puts the mouse over the world point Arena + (dx, dy) for the camera as it stands now.</summary>
    static void Mouse(float dx, float dy)
    {
        Camera cam = Player.mainCamera;
        float k = 2 * cam.orthographicSize / Screen.height;
        Vector3 c = cam.transform.position;
        Host.SetMouse(new Vector3((Arena.x + dx - c.x) / k + Screen.width / 2f, (Arena.y + dy - c.y) / k + Screen.height / 2f, 0));
    }

    /// <summary>Puts the player at Arena + (dx, dy) for two frames.</summary>
    static void MoveTo(float dx, float dy)
    {
        Player.transform.position = Arena + new Vector3(dx, dy, 0);
        Host.Frames(2);
    }

    static bool Shown(string prompt) => Named(prompt).activeSelf;

    /// <summary>A weapon box for the gun with its rounds at Arena + (dx, 0), taken by putting the player on it.</summary>
    static void TakeWeaponBox(int idWeapon, int qnt, float dx)
    {
        itemCollect box = Put("weaponBox", dx, 0).GetComponent<itemCollect>();
        box.idWeapon = idWeapon;
        box.qnt = qnt;
        MoveTo(dx, 0);
    }

    // Walk with the keyboard axis, face the mouse, jump (PlayerJump for 0.8 s), swap guns, hold the minimap open, walk onto the pickups.
    [Fact]
    public void PlayerWalksAimsJumpsSwapsAndOpensTheMap()
    {
        Play();
        Host.SetAxis("Horizontal", 1);
        Host.Frames(10);
        Host.SetAxis("Horizontal", 0);
        Assert.True(Player.transform.position.x > Arena.x + 0.25f, "walked " + Player.transform.position);
        Mouse(-2, 0);
        Host.Frames(1);
        Assert.False(Player.sprite.flipX);
        Mouse(3, 0);
        Host.Frames(1);
        Assert.True(Player.sprite.flipX);

        Host.Press(KeyCode.Space);
        Assert.Equal("PlayerJump", Player.tag);
        Assert.Equal("PlayerJump", Named("hitbox").tag);
        Host.Frames(37);
        Assert.Equal("PlayerJump", Player.tag);
        Host.Frames(3);
        Assert.Equal("Player", Player.tag);

        Host.Press(KeyCode.Mouse1);
        Host.Frames(1);
        Assert.Equal((1, 0), (Player.idWeapon1, Player.idWeapon2));
        Assert.True(Named("shotgun").GetComponent<Shotgun>().weapon.gameObject.activeSelf);
        Assert.False(Named("Rifle").GetComponent<Rifle>().weapon.gameObject.activeSelf);
        Assert.Equal("rifle", Named("right").GetComponent<SpriteRenderer>().sprite.name);

        Host.SetKey(KeyCode.Tab, true);
        Host.Frames(1);
        Assert.True(Named("miniMap").GetComponent<Camera>().enabled);
        Host.SetKey(KeyCode.Tab, false);
        Host.Frames(1);
        Assert.False(Named("miniMap").GetComponent<Camera>().enabled);

        // The rifle's box (75 rounds to the rifle in slot 2), a coin, an ammo box (10 to slot 1) and a medkit; ammo and medkits count while they lie.
        Player.qntVida = 3;
        Put("weaponBox", 0.8f, 0);
        Put("coin", 1.2f, 0);
        Put("ammo", 1.6f, 0);
        Put("medKit", 2, 0);
        Host.Frames(1);
        Assert.Equal((1, 1), (Game.qntBoxBulletsInScene, Game.qntMedKitsInScene));
        WalkTo(Arena.x + 2.2f, Arena.y);
        Assert.Equal((95, 30, 10, 5), (Player.qntMunWeapons[0], Player.qntMunWeapons[1], Game.qntCoins, Player.qntVida));
        Assert.Equal((0, 0), (Game.qntBoxBulletsInScene, Game.qntMedKitsInScene));
        Assert.Equal(0, Count("weaponBox") + Count("coin") + Count("ammo") + Count("medKit"));
        Assert.Equal("+ 2 Life", Host.SceneObjects().Single(g => g.name == "textMedKitCollect(Clone)").GetComponentInChildren<TextMesh>().text);
    }

    // The right stick fully tilted hands the aim to the gamepad (both sticks aim), the mouse's fire key takes it back.
    [Fact]
    public void StickAimsUntilTheMouseFires()
    {
        Play();
        Host.SetAxis("4js axis", -1);
        Host.SetAxis("5js axis", 0.5f);
        Host.Frames(1);
        Assert.True(Player.usingJoystick);
        Vector2 at = Player.transform.position;
        Assert.Equal(new Vector2(at.x - 1, at.y + 0.095f - 0.5f), Player.mousePosition);
        Assert.False(Player.sprite.flipX);
        Host.SetAxis("4js axis", 0);
        Host.SetAxis("5js axis", 0);
        Host.SetAxis("Horizontal", 1);
        Host.Frames(5);
        Assert.True(Player.usingJoystick);
        Assert.True(Player.transform.position.x > at.x + 0.1f);
        at = Player.transform.position;
        Assert.Equal(new Vector2(at.x + 1, at.y + 0.095f), Player.mousePosition);
        Assert.True(Player.sprite.flipX);
        Host.SetAxis("Horizontal", 0);
        Mouse(-3, 0);
        Host.Press(KeyCode.Mouse0);
        Assert.False(Player.usingJoystick);
        Assert.False(Player.sprite.flipX);
    }

    // A hit guards the player for 1 s; with no life left the game is over: guns down, hitbox off, game over menu.
    [Fact]
    public void HitGuardsForOneSecondAndNoLifeEndsTheGame()
    {
        Play(life: 5);
        Put("fireShoot", -1, 0);
        Put("fireShoot", -1.2f, 0);
        Until(() => Count("fireShoot") == 0, 60, "enemy shots hit");
        Assert.Equal(4, Player.qntVida);
        Host.Frames(50);
        Put("knifeTrap", 0, 0);
        Host.Frames(2);
        Assert.Equal(0, Player.qntVida);
        Assert.True(Game.isGameOver);
        Assert.False(Player.weapons.gameObject.activeSelf);
        Assert.False(Named("hitbox").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Named("gameOverMenu").activeSelf);
    }

    // With one gun a new gun's box moves the old one to slot 2, swappable after 0.1 s; a held gun's box adds ammo; respawn is at the checkpoint with full life.
    [Fact]
    public void PickupsFillTheSecondSlotAndRespawnIsAtTheCheckpoint()
    {
        Play(twoGuns: false);
        TakeWeaponBox(4, 5, 1);
        Host.Press(KeyCode.Mouse1);
        Assert.Equal((4, 0, 5), (Player.idWeapon1, Player.idWeapon2, Player.qntMunWeapons[4]));
        Host.Frames(5);
        Host.Press(KeyCode.Mouse1);
        Assert.Equal((0, 4), (Player.idWeapon1, Player.idWeapon2));
        TakeWeaponBox(4, 3, -1);
        Assert.Equal((0, 8), (Player.idWeapon1, Player.qntMunWeapons[4]));

        Player.checkPoint(Arena + new Vector3(2, 1, 0));
        Put("fireShoot", -1, 0);
        Until(() => Player.qntVida < 6, 60, "enemy shot hit");
        MoveTo(-3, 0);
        Player.RespawnPlayer(true);
        Assert.Equal(Arena + new Vector3(2, 1, 0), Player.transform.position);
        Assert.Equal(6, Player.qntVida);
    }

    // Each gun in slot 1 fires its own shot from each muzzle toward the aim for one round, then reloads; the other gun rides on the back.
    [Fact]
    public void EachGunFiresItsShotForOneRound()
    {
        Play(ammo: 5);
        string[] shots = { "shoot", "shoot", "fireShootPlayer", "LaserShoot", "Missile", "Grenade" };
        int[] muzzles = { 1, 3, 1, 1, 1, 1 };
        for (int id = 0; id < shots.Length; id++)
        {
            Player.idWeapon1 = id;
            Mouse(3, 0);
            Host.Frames(2);
            int before = Count(shots[id]);
            Host.Press(KeyCode.Mouse0);
            Assert.Equal(before + muzzles[id], Count(shots[id]));
            Assert.True(4 == Player.qntMunWeapons[id], Scenes.GunNames[id] + " " + Player.qntMunWeapons[id]);
            GameObject shot = Host.SceneObjects().Last(g => g.name == shots[id] + "(Clone)");
            Assert.True(shot.transform.right.x > 0.9f, Scenes.GunNames[id] + " shot toward the aim");
            Host.Frames(40);
        }
        Assert.Equal(5, Count("bulletFragment"));
        Assert.Equal("shotgun", Named("right").GetComponent<SpriteRenderer>().sprite.name);

        Player.idWeapon1 = 0;
        Put("wall", 1.5f, 0);
        Host.Frames(2);
        Rifle rifle = Named("Rifle").GetComponent<Rifle>();
        Assert.True(rifle.hitLaserLight.gameObject.activeSelf);
        Assert.Equal(Arena.x + 1.25f, rifle.laser.GetPosition(1).x, 2);
        Assert.True(rifle.weaponSprite.flipY);
    }

    // The last round fires without "empty"; a dry trigger clicks "empty" and fires nothing; ammo over a gun's max (an ammo box to slot 1, a weapon box to slot 2) is cut back to it.
    [Fact]
    public void LastRoundThenEmptyClickAndAmmoClampedToMax()
    {
        Play(ammo: 1);
        Mouse(3, 0);
        Host.Frames(1);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal((1, 0, 0), (Count("shoot"), Player.qntMunWeapons[0], Count("textBasic")));
        Host.Frames(20);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(1, Count("shoot"));
        Assert.Equal("empty", Host.SceneObjects().Single(g => g.name == "textBasic(Clone)").GetComponent<textBasic>().txt);
        Assert.True(Named("Rifle").GetComponent<Rifle>().audioEmptyToShoot.isPlaying);

        Put("ammo", 1, 0).GetComponent<itemCollect>().qnt = 200;
        MoveTo(1, 0);
        TakeWeaponBox(1, 100, -1);
        Assert.Equal((150, 40), (Player.qntMunWeapons[0], Player.qntMunWeapons[1]));
        Assert.Equal((150, 20, 40, 8), (Player.maxBullets1, Player.lowBullets1, Player.maxBullets2, Player.lowBullets2));
    }

    // Fire held down repeats on the AUTO flamethrower at its rate; the SEMIAUTO shotgun fires once a press and reloads from the release.
    [Fact]
    public void AutoRepeatsWhileHeldSemiAutoOncePerPress()
    {
        Play(gun1: 2, gun2: 1, ammo: 30);
        Mouse(3, 0);
        Host.SetKey(KeyCode.Mouse0, true);
        Host.Frames(20);
        Host.SetKey(KeyCode.Mouse0, false);
        Assert.Equal(23, Player.qntMunWeapons[2]);
        Host.Press(KeyCode.Mouse1);
        Host.Frames(1);
        Host.SetKey(KeyCode.Mouse0, true);
        Host.Frames(40);
        Assert.Equal(29, Player.qntMunWeapons[1]);
        Host.SetKey(KeyCode.Mouse0, false);
        Host.Frames(5);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(29, Player.qntMunWeapons[1]);
        Host.Frames(30);
        Host.Press(KeyCode.Mouse0);
        Assert.Equal(28, Player.qntMunWeapons[1]);
    }

    // A trigger held fully down fires the SEMIAUTO shotgun once, and clicks "empty" once on each dry gun.
    [Fact]
    public void HeldTriggerFiresSemiAutoOnceAndClicksEmptyOnce()
    {
        Play(gun1: 1, ammo: 30);
        Mouse(3, 0);
        Host.SetAxis("3js axis", 1);
        Host.Frames(60);
        Host.SetAxis("3js axis", 0);
        Host.Frames(1);
        Assert.Equal(29, Player.qntMunWeapons[1]);
        for (int id = 0; id < Scenes.GunNames.Length; id++)
        {
            Player.idWeapon1 = id;
            Player.qntMunWeapons[id] = 0;
            Host.Frames(40);
            GameObject[] before = Host.SceneObjects().ToArray();
            Host.SetAxis("3js axis", 1);
            Host.Frames(10);
            Host.SetAxis("3js axis", 0);
            Host.Frames(1);
            int clicks = Host.SceneObjects().Count(g => g.name == "textBasic(Clone)" && !before.Contains(g));
            Assert.True(clicks == 1, Scenes.GunNames[id] + ": " + clicks);
        }
    }

    // An enemy's fire shot or bomb that hits the player leaves its fire once.
    [Fact]
    public void EnemyShotsOnThePlayerLeaveTheirFireOnce()
    {
        Play();
        Put("fireShoot", 0.5f, 0, 180);
        Until(() => Count("fireShoot") == 0, 40, "the fire shot hits");
        Assert.Equal(1, Count("fire"));
        Host.Frames(100);
        Put("bombShoot", 0.5f, 0, 180);
        Until(() => Count("bombShoot") == 0, 40, "the bomb hits");
        Assert.Equal(4, Count("fire"));
    }

    // A missile flies straight into a wall and blows up; the blast leaves fire and smoke, then all of it goes.
    [Fact]
    public void MissileBlowsUpOnAWallLeavingFireAndSmoke()
    {
        Play();
        Put("wall", 3, 2);
        GameObject missile = Put("Missile", 1, 2);
        Host.Frames(10);
        Assert.True(missile.transform.position.x > Arena.x + 1.5f);
        Until(() => Count("explosion") == 1, 40, "missile explodes");
        Assert.Equal(0, Count("Missile"));
        Host.Frames(8);
        Assert.Equal((1, 1), (Count("fire"), Count("smokeParticle")));
        Host.Frames(60);
        Assert.Equal((0, 0), (Count("explosion"), Count("fire")));
        Assert.Equal(6, Player.qntVida);
    }

    // A blast hurts what lies within its radius on its layers (player once, every enemy, crate, TNT, grenade set off), not an enemy beyond it.
    [Fact]
    public void BlastHitsItsLayersWithinItsRadius()
    {
        Play();
        GameObject enemy = Put("enemy", 0.4f, 0), far = Put("bigEnemy", 1.3f, 0);
        Put("crate", -0.4f, 0);
        Put("TNT", 0, 0.4f);
        Put("Grenade", 0, -0.4f, 180);
        Put("explosion", 0, 0).GetComponent<explosion>().radius = 0.6f;
        Host.Frames(6);
        Assert.Equal(2, Player.qntVida);
        Assert.True(enemy == null);
        Assert.Equal(10, Game.score);
        Assert.Equal((0, 1), (Count("crate"), Count("crateBroken")));
        Assert.Equal((0, 0, 3), (Count("TNT"), Count("Grenade"), Count("explosion")));
        Assert.Equal(6, far.GetComponent<LifeEnemy>().life);

        GameObject[] group = { Put("enemy", 3.4f, 3), Put("enemy", 2.6f, 3), Put("enemy", 3, 3.4f), Put("enemy", 3, 2.6f) };
        Put("explosion", 3, 3).GetComponent<explosion>().radius = 0.6f;
        Host.Frames(6);
        Assert.All(group, e => Assert.True(e == null));
        Assert.Equal(50, Game.score);
    }

    // A grenade bounces back off a wall and blows on its fuse; one that touches an enemy blows at once.
    [Fact]
    public void GrenadeBouncesOffWallsAndBlowsOnFuseOrEnemy()
    {
        Play();
        Put("wall", 1, 2);
        GameObject bouncing = Put("Grenade", 0, 2);
        LifeEnemy enemy = Put("enemy", 1, -2).GetComponent<LifeEnemy>();
        Put("Grenade", 0, -2);
        Host.Frames(20);
        Assert.True(enemy == null);
        Assert.Equal(1, Count("explosion"));
        Assert.True(bouncing.transform.position.x < Arena.x + 0.6f);
        Until(() => bouncing == null, 120, "fuse blows");
        Assert.Equal(1, Count("explosion"));
    }

    // An enemy fires its shot at a player within its range, not beyond it nor while paused, and the shot costs a life.
    [Fact]
    public void EnemyFiresAtAPlayerInRangeNotWhilePaused()
    {
        Play();
        Put("enemy", 3, 0);
        Host.Frames(120);
        Host.Press(KeyCode.Escape);
        MoveTo(1, 0);
        Host.Frames(100);
        Assert.Equal(0, Count("fireShoot"));
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.Equal(1, Count("fireShoot"));
        Until(() => Player.qntVida == 5, 100, "the enemy's shot hits");
    }

    // An enemy loses a life a bullet and at none dies once, with its score, score text and smoke; with a gun low no coins drop.
    [Fact]
    public void EnemyShotDownScoresOnce()
    {
        Play(ammo: 10);
        LifeEnemy enemy = Put("enemy", 1, 0).GetComponent<LifeEnemy>();
        for (int shot = 1; shot <= 3; shot++)
        {
            Mouse(1, 0);
            Host.Frames(1);
            Host.Press(KeyCode.Mouse0);
            Host.Frames(15);
            if (shot < 3) Assert.Equal(3 - shot, enemy.life);
        }
        Assert.True(enemy == null);
        Assert.Equal(10, Game.score);
        Assert.Equal("10+", Host.SceneObjects().Single(g => g.name == "textPoint(Clone)").GetComponentInChildren<TextMesh>().text);
        Assert.Equal(1, Count("smokeParticle"));
        Assert.Equal(0, Count("textCoin"));
    }

    // The laser kills the enemy its beam ends on, not one shielded by a wall.
    [Fact]
    public void LaserHurtsOnlyTheEnemyItsBeamEndsOn()
    {
        Play();
        LifeEnemy open = Put("bigEnemy", 1, 1).GetComponent<LifeEnemy>(), shielded = Put("bigEnemy", 1.6f, -1).GetComponent<LifeEnemy>();
        Put("wall", 1, -1);
        Put("LaserShoot", 0, 1);
        Put("LaserShoot", 0, -1);
        Host.Frames(10);
        Assert.True(open == null);
        Assert.Equal(6, shielded.life);
    }

    // Stepping on the button opens its door and the green arrow points at it; the closing door shuts once the player is above it; a bullet breaks a crate.
    [Fact]
    public void ButtonOpensItsDoorAndClosingDoorShutsBehind()
    {
        Play();
        doorButton door = Named("buttonDoor").GetComponent<doorButton>();
        door.transform.position = Arena + new Vector3(-2, 2, 0);
        Named("doorButton").transform.position = Arena + new Vector3(2, 0, 0);
        GameObject closing = Named("closingDoor");
        closing.transform.position = Arena + new Vector3(0, -2, 0);
        Host.Frames(2);
        Assert.False(door._door.myAnim.GetBool("aberto"));
        MoveTo(2, 0);
        Assert.True(door._door.myAnim.GetBool("aberto"));
        Transform arrow = Player.GetComponentInChildren<arrows>().greenArrow;
        Assert.True(arrow.gameObject.activeSelf);
        Vector2 toDoor = ((Vector2)door.transform.position - (Vector2)arrow.position).normalized;
        Assert.True(Vector2.Dot(arrow.right, toDoor) > 0.99f);

        MoveTo(0, -2.5f);
        Assert.True(closing.GetComponent<Animator>().GetBool("aberto"));
        MoveTo(0, -1.5f);
        Assert.False(closing.GetComponent<Animator>().GetBool("aberto"));

        Put("crate", 1, -1.5f);
        Mouse(1, -1.5f);
        Host.Frames(1);
        Host.Press(KeyCode.Mouse0);
        Host.Frames(12);
        Assert.Equal((0, 1), (Count("crate"), Count("crateBroken")));
    }

    // A door shows prompt 1 and stays shut without a key; a box opens when the interact key is let go (prompt off, glow off, open sprite, key given); the key opens the door and is spent.
    [Fact]
    public void BoxGivesTheKeyThatOpensTheDoorOnce()
    {
        Play();
        GameObject box = Named("keyBox"), door = Named("keyDoor");
        box.transform.position = Arena + new Vector3(2, 0, 0);
        door.transform.position = Arena + new Vector3(-2, 0, 0);
        MoveTo(-2, 0);
        Assert.True(Shown("needKey"));
        Host.Press(KeyCode.E);
        Host.Frames(1);
        Assert.False(door.GetComponent<Animator>().GetBool("aberto"));
        MoveTo(-1.4f, 0);
        Assert.False(Shown("needKey"));

        MoveTo(2, 0);
        Assert.True(Shown("interact"));
        Host.SetKey(KeyCode.E, true);
        Host.Frames(3);
        Assert.Equal(0, Game.qntKey);
        Host.SetKey(KeyCode.E, false);
        Host.Frames(2);
        Assert.Equal(1, Game.qntKey);
        Assert.False(Shown("interact"));
        Assert.False(box.GetComponent<spriteGlow>().glow.enabled);
        Assert.Equal("blueOpen", box.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, Count("keyItem"));

        MoveTo(-2, 0);
        Assert.True(Shown("interact"));
        Assert.False(Shown("needKey"));
        Host.Press(KeyCode.E);
        Host.Frames(1);
        Assert.True(door.GetComponent<Animator>().GetBool("aberto"));
        Assert.Equal(0, Game.qntKey);
        Assert.False(Shown("interact"));
    }

    // An extra life box raises life and its limit by 2 up to a limit of 12, and gives nothing past it.
    [Fact]
    public void ExtraLifeBoxesRaiseTheLimitUpTo12()
    {
        Play(life: 8, limit: 10);
        Put("extraLifeBox", 2, 0);
        Put("extraLifeBox", -2, 0);
        MoveTo(2, 0);
        Host.Press(KeyCode.E);
        Host.Frames(1);
        Assert.Equal((12, 10), (Player.limitVida, Player.qntVida));
        MoveTo(-2, 0);
        Host.Press(KeyCode.E);
        Host.Frames(1);
        Assert.Equal((12, 10), (Player.limitVida, Player.qntVida));
        Assert.Equal(2, Count("extra_lifeItem"));
    }
}
