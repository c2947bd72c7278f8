using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The shops, the snake boss and achievements, played from the example's scenes.</summary>
public class ShopBossTests : TestKit
{

    /// <summary>A run in story mode (or arcade, with the "_arcade" keys), as a previous level leaves it.</summary>
    static void Run(bool arcade, int coins, int diamonds, int limitLife, int life, int weapon1, int weapon2)
    {
        string s = arcade ? "_arcade" : "";
        PlayerPrefs.SetString("useTwoWeapon" + s, "true");
        PlayerPrefs.SetInt("qntCoins" + s, coins);
        PlayerPrefs.SetInt("qntDiamond" + s, diamonds);
        PlayerPrefs.SetInt("limitLife" + s, limitLife);
        PlayerPrefs.SetInt("qntLife" + s, life);
        PlayerPrefs.SetInt("idWeapon1" + s, weapon1);
        PlayerPrefs.SetInt("idWeapon2" + s, weapon2);
        PlayerPrefs.SetInt("qntMunWeapon" + s + weapon1, 20);
        PlayerPrefs.SetInt("qntMunWeapon" + s + weapon2, 30);
    }

    /// <summary>Loads the scene and waits for the player's spawn clip.</summary>
    static void Enter(string scene)
    {
        Host.LoadScene(scene);
        Until(() => !Player.disabled, 60, "spawn");
    }

    static void Buy(float x)
    {
        WalkTo(x, 1);
        Host.Press(KeyCode.E);
        Host.Frames(10);
    }

    static string Dialogue => Find<shop_controller>().dialogue.GetChild(0).GetComponent<Text>().text;

    // In the story shop, buy a life and a weapon; the old weapon goes to a rack, all kept for the next visit.
    [Fact]
    public void ShopBuysItemAndWeapon()
    {
        Run(false, 1000, 2, 6, 3, 1, 0);
        Enter("center shop");
        Buy(-2);
        Assert.Equal(5, Player.qntVida);
        Assert.Equal(900, Game.qntCoins);
        Buy(1);
        Assert.Equal(2, Player.idWeapon1);
        Assert.Equal(400, Game.qntCoins);
        Assert.Equal(1, Game.qntDiamond);
        arsenal rack = Named("arsenal0").GetComponent<arsenal>();
        Assert.True(rack.enabledWeapon);
        Assert.Equal(1, rack.idWeapon);

        Enter("center shop");
        Host.Frames(10);
        Assert.Equal(2, Player.idWeapon1);
        Assert.Equal(400, Game.qntCoins);
        Assert.Equal("unlocked", Host.SceneObjects().Select(g => g.GetComponent<weapon_item_controller>()).First(w => w && w.id == 2).state);
        rack = Named("arsenal0").GetComponent<arsenal>();
        Assert.True(rack.enabledWeapon);
        Assert.Equal(1, rack.idWeapon);
    }

    /// <summary>Points the mouse at a world point (the camera eases after it) and clicks once.</summary>
    static void ShootAt(Vector3 world)
    {
        for (int i = 0; i < 30 && Vector2.Distance(Player.mousePosition, world) > 0.05f; i++)
        {
            Transform cam = Player.mainCamera.transform;
            float k = 2 * Player.mainCamera.orthographicSize / Screen.height;
            Host.SetMouse(new Vector3((world.x - cam.position.x) / k + Screen.width / 2f, (world.y - cam.position.y) / k + Screen.height / 2f, 0));
            Host.Frames(1);
        }
        Host.Press(KeyCode.Mouse0);
    }

    /// <summary>Walks up into the arena's entrance until the boss shows.</summary>
    static void WakeBoss()
    {
        Host.SetAxis("Vertical", 1);
        Until(() => Named("boss").activeSelf, 60, "boss waking");
        Host.SetAxis("Vertical", 0);
    }

    static T[] All<T>() where T : Component => Host.SceneObjects().Select(g => g.GetComponent<T>()).Where(c => c).ToArray();

    static float BossLife() => All<AI_SnakeBoss>().Sum(s => s.life) + All<SnakeIABoss>().Sum(s => s.life) + Find<RedSnakeBossController>().life;

    // Walking in wakes the boss and shuts the doors; shots hit; with every segment down the portal opens with the final text.
    [Fact]
    public void SnakeBossFight()
    {
        Run(false, 0, 0, 6, 6, 0, 0);
        Enter("2");
        Assert.False(Named("boss").activeSelf);
        WakeBoss();
        Assert.True(Game.lockAll);
        Assert.False(Find<EnabledBoss>().doors[0].GetBool("aberto"));
        Until(() => !Game.lockAll, 110, "the 2 s look at the boss");

        ShootAt(Find<RedSnakeBossController>().transform.position);
        Until(() => BossLife() < 60, 120, "a shot hitting the boss");
        foreach (AI_SnakeBoss s in All<AI_SnakeBoss>()) s.life = 0;
        foreach (SnakeIABoss s in All<SnakeIABoss>()) s.life = 0;
        Until(() => Named("finalPortal").activeSelf, 5, "the portal");
        Host.Frames(2);
        Assert.Equal("You beat the snakes! The portal is open.", Named("txtFinal").GetComponent<Text>().text);
        Assert.Empty(All<AI_SnakeBoss>());
        Assert.Equal(80, Game.score);
        Assert.Contains("centipede_hunter_achievement", SteamHost.Achievements);
    }

    // A dead segment's death runs once, though physics steps again before the frame ends and destroys it.
    [Fact]
    public void SegmentDiesOnceInAFrameOfTwoPhysicsSteps()
    {
        Run(false, 0, 0, 6, 6, 0, 0);
        Enter("2");
        WakeBoss();
        Until(() => !Game.lockAll, 110, "the 2 s look at the boss");
        int count = SnakeBossController.instance.qntSnake;
        AI_SnakeBoss centipede = All<AI_SnakeBoss>()[4];
        SnakeIABoss snake = All<SnakeIABoss>()[2];
        centipede.life = 0;
        snake.life = 0;
        foreach (MonoBehaviour segment in new MonoBehaviour[] { centipede, snake })
        {
            var step = segment.GetType().GetMethod("FixedUpdate", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            for (int i = 0; i < 2; i++) if (segment.enabled) step.Invoke(segment, null); // as the engine steps it
        }
        Assert.Equal(count - 2, SnakeBossController.instance.qntSnake);
        Assert.Equal(20, Game.score);
        Assert.Equal(1.25f, SnakeBossController.instance.velMov, 3);
    }

    // The snake's head, faster than its waypoint threshold, still passes from waypoint to waypoint and reaches
    // its destiny, which then changes.
    [Fact]
    public void FastSnakeHeadKeepsItsRoute()
    {
        Run(false, 0, 0, 6, 6, 0, 0);
        Enter("2");
        WakeBoss();
        SnakeBossController.instance.velMov = 2.2f;
        SnakeIABoss head = All<SnakeIABoss>()[0];
        int reached = 0;
        waypointsController last = head.NextWaypoint;
        Transform destiny = head.destiny;
        bool destinyChanged = false;
        for (int i = 0; i < 400; i++)
        {
            Host.Frames(1);
            if (head.NextWaypoint != last) { reached++; last = head.NextWaypoint; }
            destinyChanged |= head.destiny != destiny;
        }
        Assert.True(reached >= 4, "waypoints reached: " + reached);
        Assert.True(destinyChanged, "the destiny " + destiny.name + " never reached");
    }

    // A weapon is sold once, though interact is pressed again during the sale, and stays bought with Steam off.
    [Fact]
    public void WeaponSoldOnceAndKeptWithoutSteam()
    {
        Run(false, 1000, 2, 6, 6, 1, 0);
        Enter("center shop");
        Game.noSteam = true;
        WalkTo(1, 1);
        Host.Press(KeyCode.E);
        Host.Frames(2);
        Host.Press(KeyCode.E);
        Host.Frames(10);
        Assert.Equal((500, 1), (Game.qntCoins, Game.qntDiamond));
        Assert.Single(All<arsenal>(), a => a.enabledWeapon);
        Assert.Equal("unlocked", PlayerPrefs.GetString("weaponState2"));
    }

    // Buying a weapon in the arcade shop unlocks its achievement on Steam and its arcade key.
    [Fact]
    public void WeaponPurchaseReachesSteam()
    {
        Enter("arcade_shop");
        Buy(0);
        Assert.Equal(1, Player.idWeapon1);
        Assert.Contains("shotgun_achievement", SteamHost.Achievements);
        Assert.Equal("unlocked", PlayerPrefs.GetString("weaponState_arcade1"));
    }

    // Prices (extra life scaled by max life, ammo by clip) and refusals: no stock, full life, not enough cash.
    [Fact]
    public void ShopPricesAndRefusals()
    {
        Run(false, 1000, 2, 8, 8, 0, 1);
        Enter("center shop");
        Buy(-3);
        Assert.Equal(10, Player.limitVida);
        Assert.Equal(100, Game.qntCoins);
        Assert.Equal(0, Game.qntDiamond);
        Host.Press(KeyCode.E);
        Assert.Equal(10, Player.limitVida);

        Buy(-2);
        Assert.Equal(10, Player.qntVida);
        Assert.Equal(100, Game.qntCoins);

        Buy(-1);
        Assert.Equal(40, Player.qntMunWeapons[0]);
        Assert.Equal(20, Game.qntCoins);
        Assert.Equal("You don't have enough cash.", Dialogue);
        Host.Press(KeyCode.E);
        Assert.Equal(40, Player.qntMunWeapons[0]);

        WalkTo(0, 1);
        Assert.Equal("Sold out.", Dialogue);
        Buy(1);
        Assert.Equal("You don't have enough cash.", Dialogue);
        Assert.Equal(0, Player.idWeapon1);
        Assert.Equal(20, Game.qntCoins);
    }

    // A rack swap is saved under the story keys only; the arcade shop's rack keeps its own weapon.
    [Fact]
    public void ArsenalSwapKeptPerMode()
    {
        Run(false, 0, 0, 6, 6, 1, 0);
        Run(true, 0, 0, 6, 6, 0, 1);
        PlayerPrefs.SetString("arsenalWeaponEnabled0", "true");
        PlayerPrefs.SetInt("arsenalIdWeapon0", 3);
        PlayerPrefs.SetInt("arsenalAmmoWeapon0", 7);
        PlayerPrefs.SetString("arsenalWeaponEnabled_arcade0", "true");
        PlayerPrefs.SetInt("arsenalIdWeapon_arcade0", 4);
        PlayerPrefs.SetInt("arsenalAmmoWeapon_arcade0", 2);
        Enter("center shop");
        WalkTo(0, -1);
        WalkTo(2, -1);
        Assert.True(Named("interact").activeSelf);
        Host.Press(KeyCode.E);
        Host.Frames(6);
        Assert.Equal(3, Player.idWeapon1);
        Assert.Equal(7, Player.qntMunWeapons[3]);
        Assert.Equal(1, Named("arsenal0").GetComponent<arsenal>().idWeapon);

        WalkTo(-3, -1);
        Assert.Equal(3, PlayerPrefs.GetInt("idWeapon1"));
        Assert.Equal(1, PlayerPrefs.GetInt("arsenalIdWeapon0"));
        Assert.Equal(20, PlayerPrefs.GetInt("arsenalAmmoWeapon0"));
        Assert.Equal(4, PlayerPrefs.GetInt("arsenalIdWeapon_arcade0"));

        Enter("arcade_shop");
        Host.Frames(6);
        arsenal rack = Named("arsenal0").GetComponent<arsenal>();
        Assert.True(rack.enabledWeapon);
        Assert.Equal(4, rack.idWeapon);
        Assert.Equal(2, rack.ammoWeapon);

        WalkTo(0, -1);
        WalkTo(2, -1);
        Player.idWeapon1 = 4; // the rack's weapon, taken up meanwhile
        Host.Press(KeyCode.E);
        Host.Frames(6);
        Assert.Equal((4, 2), (Player.idWeapon1, Player.qntMunWeapons[4]));
    }

    // The arcade shop's exit leads to the level the last arcade level picked (nextLevelName_arcade).
    [Fact]
    public void ArcadeShopExitGoesToNextLevel()
    {
        Run(true, 100, 0, 6, 6, 0, 1);
        PlayerPrefs.SetString("nextLevelName_arcade", "arcade_level_2");
        Enter("arcade_shop");
        WalkTo(-3, -1);
        Until(() => SceneName == "arcade_level_2", 70, "arcade_level_2");
        Assert.Equal(1, PlayerPrefs.GetInt("savedGame_arcade"));
    }

    // The red snake's death blows its body up part by part, 0.5 s apart, body[0] kept, then the final text and music.
    [Fact]
    public void RedBossDiesPartByPart()
    {
        Enter("2");
        WakeBoss();
        snakeBoss_DeadController dead = Find<snakeBoss_DeadController>();
        GameObject[] body = dead.body;
        Text final = dead.txtFinal;
        dead.boss.life = 0;
        int last = Host.FrameCount;
        for (int part = 1; part < body.Length; part++)
        {
            Vector3 at = body[part].transform.position;
            Until(() => !body[part], 30, "part " + part + " blown up");
            Assert.InRange(Host.FrameCount - last, 25, 27);
            last = Host.FrameCount;
            Assert.True(part == body.Length - 1 || body[part + 1]);
            Assert.Equal(part == body.Length - 1, final.text == "The red snake is dead!");
            Assert.Contains(Host.SceneObjects(), g => g.name == "bossExplosion(Clone)" && g.transform.position == at);
        }
        Assert.True(body[0]);
        Assert.True(Named("victoryMusic").GetComponent<AudioSource>().enabled);
        Assert.False(Named("bossMusic").GetComponent<AudioSource>().enabled);
        Assert.False(dead);
    }
}
