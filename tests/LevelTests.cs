using System;
using System.Linq;
using System.Threading;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The levels: the story session, the arcade run, the leaderboards, generation, the camera and the ambience,
/// played from the example's levels.</summary>
public class LevelTests : TestKit
{
    const string Board = "_singlePlayerLeaderboard";
    const ulong Me = 7;

    static LevelGenerator Gen => Find<LevelGenerator>();
    static bool Shown(string name) => Named(name).activeInHierarchy;

    /// <summary>A story run as the previous level's portal saves it.</summary>
    static void StoryRun(int score, int best)
    {
        PlayerPrefs.SetInt("savedGame", 1);
        PlayerPrefs.SetInt("sceneSaved", 1);
        PlayerPrefs.SetInt("limitLife", 6);
        PlayerPrefs.SetInt("qntLife", 6);
        PlayerPrefs.SetInt("qntDiamond", 2);
        PlayerPrefs.SetInt("qntCoins", 30);
        PlayerPrefs.SetInt("scoreSinglePlayer", score);
        PlayerPrefs.SetInt("bestSinglePlayerScore", best);
        PlayerPrefs.SetInt("qntMunWeapon0", 50);
        PlayerPrefs.SetString("useTwoWeapon", "false");
    }

    /// <summary>An arcade run several levels in, with two weapons.</summary>
    static void ArcadeRun()
    {
        PlayerPrefs.SetInt("arcadeModeState", 1);
        PlayerPrefs.SetInt("savedGame_arcade", 1);
        PlayerPrefs.SetInt("limitLife_arcade", 8);
        PlayerPrefs.SetInt("qntLife_arcade", 8);
        PlayerPrefs.SetInt("qntKey_arcade", 1);
        PlayerPrefs.SetInt("qntDiamond_arcade", 9);
        PlayerPrefs.SetInt("qntCoins_arcade", 40);
        PlayerPrefs.SetInt("scorePlayer_arcade", 700);
        PlayerPrefs.SetInt("idWeapon1_arcade", 4);
        PlayerPrefs.SetInt("idWeapon2_arcade", 0);
        PlayerPrefs.SetInt("qntMunWeapon_arcade0", 20);
        PlayerPrefs.SetInt("qntMunWeapon_arcade4", 5);
        PlayerPrefs.SetInt("weaponState_arcade4", 1);
        PlayerPrefs.SetString("useTwoWeapon_arcade", "true");
        PlayerPrefs.SetString("nextLevelName_arcade", "arcade_level_2");
    }

    /// <summary>Loads the level and runs it until the generator has built it.</summary>
    static void Play(string level)
    {
        Host.LoadScene(level);
        Until(() => !Gen.loadUI.gameObject.activeSelf, 600, "generation");
        Host.Frames(1);
    }

    static Transform[] Enemies() => Enumerable.Range(0, Gen.enemiesParent.transform.childCount).Select(i => Gen.enemiesParent.transform.GetChild(i)).ToArray();

    /// <summary>Hits each enemy hard enough to kill it, as a blast would, and lets the deaths happen.</summary>
    static void Kill(params Transform[] enemies)
    {
        foreach (Transform e in enemies) e.GetComponent<LifeEnemy>().setHit(true, 100);
        Host.Frames(2);
    }

    static GameObject Portal => Named("portal(Clone)");

    /// <summary>Delivers the Steam results now and waits for a leaderboard timer that took them first.</summary>
    static void Steam(Func<bool> delivered)
    {
        for (int i = 0; i < 100 && !delivered(); i++)
        {
            SteamAPI.RunCallbacks();
            if (!delivered()) Thread.Sleep(10);
        }
        Assert.True(delivered(), "Steam results not delivered");
    }

    /// <summary>Whether the game printed a line starting so (at least times times).</summary>
    bool Said(string start, int times = 1)
    {
        lock (printed) return printed.Count(l => l.StartsWith(start)) >= times;
    }

    static string Hud(string name) => Named(name).GetComponent<Text>().text;

    // The saved run is read; pause, options and back, the quit prompt; saveDate with the play time; game over reloads the level.
    [Fact]
    public void StorySession()
    {
        StoryRun(120, 120);
        PlayerPrefs.SetInt("gameTime_minutes", 1);
        Host.LoadScene("1");
        Host.Frames(2);
        Assert.Equal(("00120", "30", "2"), (Hud("txtScore"), Hud("txtCoins"), Hud("txtDiamond")));

        Host.Press(KeyCode.Escape);
        Assert.True(Shown("pausedMenu"));
        Go("OPTIONS");
        Assert.True(Shown("options"));
        Go("CANCEL");
        Assert.True(Shown("pausedMenu"));
        Go("MAIN MENU");
        Assert.True(Shown("exitMenu"));
        Go("NO");
        Assert.False(Shown("exitMenu"));
        Go("RESUME");
        Assert.False(Shown("pausedMenu"));

        Host.Frames(100);
        Assert.False(Gen.loadUI.gameObject.activeSelf);
        Game.addScore(30);
        Game.saveDate();
        Assert.Equal((150, 150), (PlayerPrefs.GetInt("scoreSinglePlayer"), PlayerPrefs.GetInt("bestSinglePlayerScore")));
        Assert.Equal((1, 2), (PlayerPrefs.GetInt("gameTime_minutes"), PlayerPrefs.GetInt("gameTime_seconds"))); // the paused second is not counted

        Player.hit(6, true);
        Host.Frames(2);
        Assert.True(Shown("gameOverMenu"));
        Go("RESTART");
        Until(() => Said("[scene] 1", 2), 150, "reload");
        Assert.Equal(6, PlayerPrefs.GetInt("qntLife"));
        Host.Frames(2);
        Assert.Equal("00150", Hud("txtScore"));
    }

    // An arcade level picks the next arcade_level_N; game over wipes the run and goes to the arcade shop.
    [Fact]
    public void ArcadeLevelAndGameOver()
    {
        ArcadeRun();
        Play("arcade_level_2");
        Assert.Matches("^arcade_level_[123]$", PlayerPrefs.GetString("nextLevelName_arcade"));
        Assert.Equal("arcade_shop", Portal.GetComponentInChildren<portalFinalLevel>(true).shopLevelName);

        Player.hit(8, true);
        Host.Frames(2);
        Go("RESTART");
        Until(() => SceneName == "arcade_shop", 150, "arcade shop");
        Host.Frames(1);
        Assert.Equal(0, Game.score);
    }

    // The save's score reaches the board; the game-over GLOBAL RANK shows the ten rows around the player, the player's yellow.
    [Fact]
    public void GlobalRankAfterGameOver()
    {
        SteamHost.SetUser(Me, "Me");
        for (int i = 1; i <= 14; i++) SteamHost.AddEntry(Board, (ulong)(100 + i), "P" + i, 100 * i);
        StoryRun(640, 640);
        Play("1");
        Steam(() => Said("STEAM LEADERBOARDS: Found - 1"));
        Game.addScore(10);
        Game.saveDate();
        Assert.Contains((Me, "Me", 650, 9), SteamHost.Board(Board));

        Player.hit(6, true);
        Host.Frames(2);
        Steam(() => singlePlayer_LeaderboardController.instance.userName == "Me");
        Go("GLOBAL RANK");
        Assert.True(Shown("leaderboard"));
        LeaderboardPainel panel = LeaderboardPainel.instance;
        Assert.Equal("History Mode", panel.LeaderboardTitle.text);
        Assert.Equal(Enumerable.Range(5, 10).Select(r => r.ToString()), panel.txt_rank.Select(t => t.text));
        Assert.Equal(("P10", "1000"), (panel.txt_name[0].text, panel.txt_score[0].text));
        Assert.Equal(("Me", "650"), (panel.txt_name[4].text, panel.txt_score[4].text));
        Assert.Equal((Color.yellow, Color.yellow, Color.white), (panel.txt_name[4].color, panel.txt_rank[4].color, panel.txt_name[5].color));
    }

    // "Generating... NNN%" up to 100, floor with walls and borders, enemies woken at the end, the portal once they are gone, and into the shop.
    [Fact]
    public void LevelGeneration()
    {
        StoryRun(0, 0);
        Host.LoadScene("1");
        Until(() => Enemies().Length > 0, 300, "an enemy");
        Assert.Matches("^Generating\\.\\.\\. 0[0-9]{2}%$", Gen.txtLoad.text);
        Assert.False(Enemies()[0].gameObject.activeSelf);
        Assert.True(Game.lockAll);
        Until(() => !Gen.loadUI.gameObject.activeSelf, 600, "generation");
        Host.Frames(1);
        Assert.Matches("^Generating\\.\\.\\. 10[0-9]%$", Gen.txtLoad.text); // the last stamp may pass 100
        Assert.False(Game.lockAll);
        Assert.True(Gen.createdTiles.Count >= 150 && Gen.createdWalls.Count > 0 && Gen.createdWallBorders.Count > 0);
        Assert.DoesNotContain(Gen.createdWallsPos, Gen.createdTiles.Contains);
        Assert.All(new[] { "soundArea", "keyBox", "keyDoor", "closingDoor", "doorButton", "buttonDoor" }, n => Assert.Contains(Named(n).transform.position, Gen.createdTiles));
        Assert.All(Enemies(), e => Assert.True(e.gameObject.activeSelf));

        Kill(Enemies());
        Assert.True(Portal.activeSelf);
        Until(() => !Game.lockAll, 120, "unlock");
        WalkTo(Portal.transform.position.x, Portal.transform.position.y);
        Until(() => SceneName == "center shop", 80, "shop");
        Assert.Equal(1, PlayerPrefs.GetInt("savedGame"));
    }

    // The camera follows the player leaning a sixth toward the aim; a hit shakes it with the red overlay; the map key shows the minimap camera.
    [Fact]
    public void CameraFollowsShakesAndMaps()
    {
        StoryRun(0, 0);
        Play("1");
        Transform rig = CameraController.instance.transform;
        Host.SetMouse(new Vector3(Screen.width, Screen.height / 2, 0));
        Host.Frames(60);
        Vector2 p = Player.transform.position, aim = Player.mousePosition;
        Assert.True(aim.x > p.x + 1);
        Assert.Equal(p.x + (aim.x - p.x) / 6, rig.position.x, 2);
        Assert.Equal(p.y + (aim.y - p.y) / 6, rig.position.y, 2);
        Host.SetMouse(new Vector3(0, Screen.height / 2, 0));
        Host.Frames(60);
        Assert.True(rig.position.x < Player.transform.position.x);

        Transform cam = Player.mainCamera.transform;
        Player.hit(1, true);
        Host.Frames(2);
        Assert.NotEqual(Vector3.zero, cam.localPosition);
        Assert.Same(CameraController.instance.imageEffect, GUI.lastDrawn.image);
        Assert.Equal(0.25f, GUI.lastDrawn.color.a);
        Host.Frames(30);
        Assert.Equal(Vector3.zero, cam.localPosition);
        Assert.Equal(0f, CameraController.instance.colorEffect.a);

        Camera map = Named("miniMap").GetComponent<Camera>();
        Assert.Same(cam, map.transform.parent);
        Assert.False(map.enabled);
        Host.SetKey(KeyCode.Tab, true);
        Host.Frames(2);
        Assert.True(map.enabled);
        Host.SetKey(KeyCode.Tab, false);
        Host.Frames(1);
        Assert.False(map.enabled);
    }

    // The sound area starts the ambience once; lamps and torches pulse; the pop-up texts; the credits scroll.
    [Fact]
    public void AmbienceAndPopUps()
    {
        StoryRun(0, 0);
        Play("1");
        AudioSource ambience = Named("ambience").GetComponent<AudioSource>();
        Assert.False(ambience.enabled);
        WalkTo(0, 0.5f);
        Host.Frames(2);
        Assert.True(ambience.enabled);
        Assert.Null(Named("soundArea"));

        Light lamp = Named("lamp(Clone)").GetComponent<Light>();
        Light torch = Named("torch(Clone)").GetComponentInChildren<Light>();
        float lamp0 = lamp.range, torch0 = torch.range;
        Host.Frames(10);
        Assert.NotEqual(lamp0, lamp.range);
        Assert.NotEqual(torch0, torch.range);
        Assert.InRange(lamp.range, 1.5f, 2);
        Assert.InRange(torch.range, 1.5f, 2);

        string Pop(string prefab, Action<GameObject> set)
        {
            GameObject pop = UnityEngine.Object.Instantiate(Scenes.LevelPrefabs[prefab], Vector3.zero, Quaternion.identity);
            set(pop);
            Host.Frames(2);
            return pop.GetComponentInChildren<TextMesh>().text;
        }
        Assert.Equal("empty", Pop("textBasic", g => g.GetComponent<textBasic>().txt = "empty"));
        Assert.Equal("+1 DIAMOND", Pop("diamondItem", g => { }));
        Assert.Equal("+ 10 Bullets", Pop("textBullets", g => g.GetComponent<textBullets>().qntBullets = 10));
        Assert.Equal("10+", Pop("textCoin", g => g.GetComponent<textCoin>().coin = 10));
        Assert.Equal("+ 2 Life", Pop("textMedKitCollect", g => g.GetComponent<textMedKitCollect>().qntLife = 2));
        Assert.Equal("25+", Pop("textPoint", g => g.GetComponent<textPoint>().score = 25));

        Host.LoadScene("Creditos");
        Scrollbar bar = Find<Scrollbar>();
        Host.SetKey(KeyCode.S, true);
        Host.Frames(50);
        Host.SetKey(KeyCode.S, false);
        Assert.Equal(0.8f, bar.value, 2);
        Host.SetKey(KeyCode.UpArrow, true);
        Host.Frames(100);
        Assert.Equal(1f, bar.value);
    }

    /// <summary>The leaderboard rows as the game-over GLOBAL RANK shows them: downloaded (as the death
    /// does), delivered, then filled.</summary>
    static (string rank, string name, bool yellow)[] Rows(int firstRank)
    {
        singlePlayer_LeaderboardController board = singlePlayer_LeaderboardController.instance;
        SteamAPI.RunCallbacks();
        board.userName = null; // a download sets it after the lists: the wait ends once this one has filled them
        board.DownloadScore();
        Steam(() => board.userName == "Me" && board.leaderboardRankList[0] == firstRank);
        LeaderboardPainel.instance.InitLeaderboard();
        LeaderboardPainel p = LeaderboardPainel.instance;
        return Enumerable.Range(0, 10).Select(i => (p.txt_rank[i].text, p.txt_name[i].text, p.txt_name[i].color == Color.yellow)).ToArray();
    }

    // A save uploads keep-best (story and arcade); the rows are the window around the player, cut at either end of the board.
    [Fact]
    public void LeaderboardKeepsBestAndWindowsAtTheEnds()
    {
        SteamHost.SetUser(Me, "Me");
        for (int i = 1; i <= 11; i++) SteamHost.AddEntry(Board, (ulong)(100 + i), "P" + i, 100 * i);
        StoryRun(0, 0);
        Host.LoadScene("1");
        Host.Frames(1);
        Steam(() => Said("STEAM LEADERBOARDS: Found - 1"));

        Game.addScore(50);
        Game.saveDate();
        var rows = Rows(8);
        Assert.Equal(new[] { "8", "9", "10", "11", "12" }, rows.Take(5).Select(r => r.rank));
        Assert.Equal(("12", "Me", true), rows[4]);
        Assert.All(rows.Skip(5), r => Assert.Equal(("", ""), (r.rank, r.name)));
        Assert.Equal(1, rows.Count(r => r.yellow));

        SteamHost.AddEntry(Board, Me, "Me", 5000);
        Game.addScore(550);
        Game.saveDate();
        Assert.Equal(600, PlayerPrefs.GetInt("bestSinglePlayerScore"));
        Assert.Equal((Me, "Me", 5000, 1), SteamHost.Board(Board)[0]);
        rows = Rows(1);
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, rows.Take(6).Select(r => r.rank));
        Assert.Equal(("1", "Me", true), rows[0]);
        Assert.Equal(("2", "P11", false), rows[1]);
        Assert.All(rows.Skip(6), r => Assert.Equal(("", ""), (r.rank, r.name)));

        // An arcade save uploads the arcade score to the arcade board.
        ArcadeRun();
        Host.LoadScene("arcade_level_1");
        Host.Frames(1);
        Steam(() => Said("STEAM LEADERBOARDS: Found - 1 leaderboardID - 2"));
        Game.saveDate();
        Assert.Equal((Me, "Me", 700, 1), SteamHost.Board("_arcadeLeaderboard")[0]);
        arcade_LeaderboardController arcade = arcade_LeaderboardController.instance;
        arcade.DownloadScore();
        Steam(() => arcade.userName == "Me");
        LeaderboardPainel.instance.InitLeaderboard();
        LeaderboardPainel p = LeaderboardPainel.instance;
        Assert.Equal(("1", "Me", "00700"), (p.txt_rank[0].text, p.txt_name[0].text, p.txt_score[0].text));
        Assert.All(Enumerable.Range(1, 9), i => Assert.Equal(("", "", ""), (p.txt_rank[i].text, p.txt_name[i].text, p.txt_score[i].text)));
    }

    // The Steam results reach the boards on the game's own thread.
    [Fact]
    public void LeaderboardResultsOnTheGameThread()
    {
        int game = Environment.CurrentManagedThreadId, found = 0;
        Host.Output = line => { lock (printed) printed.Add(line); if (line.StartsWith("STEAM LEADERBOARDS: Found")) found = Environment.CurrentManagedThreadId; };
        StoryRun(0, 0);
        Host.LoadScene("1");
        Thread.Sleep(500);
        Host.Frames(1);
        Assert.Equal(game, found);
    }

    // Arcade game over puts the run back to a new run's stock, bought weapons locked again, and leaves the story run alone.
    [Fact]
    public void ArcadeGameOverResetsTheRun()
    {
        StoryRun(300, 300);
        ArcadeRun();
        PlayerPrefs.SetString("weaponState_arcade4", "unlocked");
        PlayerPrefs.SetString("weaponState_arcade7", "unlocked");
        PlayerPrefs.SetString("arsenalWeaponEnabled_arcade7", "true");
        PlayerPrefs.SetInt("arsenalIdWeapon_arcade7", 3);
        Play("arcade_level_1");
        Player.hit(8, true);
        Host.Frames(2);
        Go("RESTART");
        Until(() => SceneName == "arcade_shop", 150, "arcade shop");
        Host.Frames(10);

        Assert.Equal((6, 6), (Player.limitVida, Player.qntVida));
        Assert.Equal((0, 0, false), (Player.idWeapon1, Player.idWeapon2, Player.twoWeapons));
        Assert.Equal(75, Player.qntMunWeapons[0]);
        Assert.Equal((3, 0, 1500), (Game.qntDiamond, Game.qntKey, Game.qntCoins));
        Assert.Equal("arcade_level_1", PlayerPrefs.GetString("nextLevelName_arcade"));
        Assert.Equal("locked", PlayerPrefs.GetString("weaponState_arcade4", "locked"));
        Assert.Equal(("locked", "false", 0), (PlayerPrefs.GetString("weaponState_arcade7", "locked"), PlayerPrefs.GetString("arsenalWeaponEnabled_arcade7", "false"), PlayerPrefs.GetInt("arsenalIdWeapon_arcade7")));
        Assert.Equal(0, PlayerPrefs.GetInt("savedGame_arcade"));
        Assert.Equal((300, 30, 1), (PlayerPrefs.GetInt("scoreSinglePlayer"), PlayerPrefs.GetInt("qntCoins"), PlayerPrefs.GetInt("savedGame")));
    }

    // The portal stays hidden while any enemy lives; the last death shows it, turns the camera to it, then the arrow points at it.
    [Fact]
    public void PortalOnlyOnceEveryEnemyIsGone()
    {
        ArcadeRun();
        Play("arcade_level_3");
        Transform[] enemies = Enemies();
        Assert.True(enemies.Length >= 2);
        Kill(enemies.Skip(1).ToArray());
        Host.Frames(20);
        Assert.False(Portal.activeSelf);
        Assert.False(Shown("greenArrow"));

        Kill(enemies[0]);
        Assert.True(Portal.activeSelf);
        Assert.True(CameraController.instance.alternativeTarget);
        Assert.Equal((Vector2)Portal.transform.position, CameraController.instance.target);
        Assert.True(Game.lockAll);
        Host.Frames(101);
        Assert.False(Game.lockAll);
        Assert.True(Shown("greenArrow"));
        Vector2 toPortal = (Vector2)Portal.transform.position - (Vector2)Named("greenArrow").transform.position;
        Vector2 right = Named("greenArrow").transform.right;
        Assert.True(Vector2.Distance(right, toPortal.normalized) < 0.01f);
    }

    // A level with no tile whose four neighbours are floor still gets its portal, on its last tile two tiles out.
    [Fact]
    public void PortalWithoutAnOpenTile()
    {
        StoryRun(0, 0);
        Host.LoadScene("1");
        Gen.brushSizes = new[] { 0 };
        Gen.brushChances = new[] { 1f };
        Gen.maxGeneratorPerScene = 0;
        Gen.tileAmount = 10;
        Until(() => !Gen.loadUI.gameObject.activeSelf, 600, "generation");
        Kill(Enemies());
        Assert.True(Portal.activeSelf);
    }

    // The pause key steps back one level: options to pause, quit prompt to pause, pause to play.
    [Fact]
    public void PauseKeyStepsBackOneLevel()
    {
        StoryRun(0, 0);
        Host.LoadScene("1");
        Host.Frames(2);
        Host.Press(KeyCode.Escape);
        Go("OPTIONS");
        Assert.True(Shown("options"));
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.True(Shown("pausedMenu"));
        Assert.False(Shown("options"));
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(Game.paused);
        Assert.False(Shown("pausedMenu"));

        Host.Press(KeyCode.Escape);
        Go("MAIN MENU");
        Assert.True(Shown("exitMenu"));
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(Shown("exitMenu"));
        Assert.True(Shown("pausedMenu"));
        Host.Press(KeyCode.Escape);
        Host.Frames(1);
        Assert.False(Game.paused);
        Assert.False(Shown("pausedMenu"));
    }
}
