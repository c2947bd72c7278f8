/*
 * Builds the story boss arena in code: the player and a weapon box sit below an entrance gate,
 * with three music sources of which only the calm one starts enabled. A 6 by 4 grid of linked
 * waypoints is shared by two segment chains, each segment following the one built before it. The
 * red snake's death controller and SnakeBossController both receive the final-text animator and
 * text, and both stop the fight music and play the victory music. The gate receives the boss root,
 * two door animators, the calm music to stop and the fight music to play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story level "2", the boss arena: the basics, EnabledBoss at the entrance, and behind it the boss:
/// the centipede (AI_SnakeBoss) and the snake (SnakeIABoss) on 24 waypoints, SnakeBossController with
/// the final portal, and the red snake with snakeBoss_DeadController.
/// </summary>
public static partial class Scenes
{
    static void BossArena()
    {
        Transform player = LevelBasics(GameManager.gameMode.NORMAL, true).transform;
        // The player starts at y -6, below the gate's box, which spans y -5 to -4.
        player.position = new Vector3(0, -6, 0);
        Object.Instantiate(LevelPrefabs["weaponBox"], new Vector3(1, -6, 0), Quaternion.identity); // the rifle's rounds, as a level's generator gives them

        Transform music = Obj("music").transform;
        AudioSource calm = Add<AudioSource>("calmMusic", music);
        AudioSource fight = Add<AudioSource>("bossMusic", music);
        AudioSource victory = Add<AudioSource>("victoryMusic", music);
        // Only the calm music's source stays enabled; the other two are handed to the gate and the
        // end controllers as the ones to play.
        fight.enabled = victory.enabled = false;

        RectTransform final = Panel("finalText", levelCanvas);
        Animator finalAnim = final.gameObject.AddComponent<Animator>();
        Text finalTxt = UiText("txtFinal", final);

        ArenaTextController arenaText = Add<ArenaTextController>("arenaText", levelCanvas);
        arenaText.gameObject.AddComponent<Animator>();
        UiText("txt", arenaText.transform);
        arenaText.txtUI = "BOSS";

        // 6 x 4 waypoints, 2 apart, each leading to its neighbours.
        waypointsController[] wp = new waypointsController[24];
        Transform[] points = new Transform[24];
        Transform route = Obj("waypoints").transform;
        for (int i = 0; i < 24; i++)
        {
            wp[i] = Add<waypointsController>("waypoint" + i, route);
            points[i] = wp[i].transform;
            // Column i % 6 and row i / 6 give x from -5 to 5 and y from -3 to 3; for example, i =
            // 7 is column 1, row 1, at (-3, -1).
            points[i].position = new Vector3(-5 + 2 * (i % 6), -3 + 2 * (i / 6), 0);
        }
        for (int i = 0; i < 24; i++)
        {
            int x = i % 6, y = i / 6;
            // Neighbours are added left, right, down, up, so each waypoint gets two to four
            // options and next[0] always exists. For example, i = 0 gets waypoint 1 and waypoint 6
            // and starts toward waypoint 1, while any waypoint with x > 0 starts toward its left
            // neighbour.
            var next = new List<Transform>();
            if (x > 0) next.Add(points[i - 1]);
            if (x < 5) next.Add(points[i + 1]);
            if (y > 0) next.Add(points[i - 6]);
            if (y < 3) next.Add(points[i + 6]);
            wp[i].waypointOption = next.ToArray();
            wp[i].nextPoint = next[0];
        }

        GameObject portal = Obj("finalPortal");
        Coll<CircleCollider2D>(portal, true, 0.3f);
        portal.AddComponent<SpriteRenderer>();
        portal.AddComponent<portalFinalLevel>().shopLevelName = "Creditos";
        // It starts inactive; SnakeBossController receives its transform, and on contact it loads
        // "Creditos".
        portal.SetActive(false);

        Transform boss = Obj("boss").transform;
        GameObject deadEffect = LevelPrefabs["smokeParticle"], score = LevelPrefabs["textPoint"], coin = LevelPrefabs["coin"];

        // The centipede: its head starts beside the top-left waypoint, the body trails above it.
        AI_SnakeBoss ahead = null;
        for (int i = 0; i < 5; i++)
        {
            GameObject go = SnakePart("centipede" + i, boss, new Vector3(-5, 3.4f + 0.4f * i, 0), "SnakeBoss", "SnakeBoss");
            AI_SnakeBoss s = go.AddComponent<AI_SnakeBoss>();
            s.velMov = 1;
            s.playerLayer = Mask("PlayerLayer");
            s._player = player;
            // wp[18] is column 0, row 3, at (-5, 3).
            s.correntWaypoint = wp[18];
            s.waypoints = points;
            s.life = 5;
            s.deadEffect = deadEffect;
            s.txtScore = score;
            s.item_life = LevelPrefabs["medKit"];
            s.item_ammo = LevelPrefabs["ammo"];
            s.item_coin = coin;
            s.audioHit = go.AddComponent<AudioSource>();
            s.minDropCoins = 1;
            s.maxDropCoins = 3;
            s.jointScript = ahead;
            // The first segment follows nothing; each later one gets the segment ahead as its
            // script and that segment's joint child as its point. For example, segment 1 at y 3.8
            // is tied to segment 0's joint at y 3.0.
            s.jointPoint = ahead == null ? null : ahead.transform.GetChild(1);
            ahead = s;
        }

        // The snake: its head starts below the bottom-right waypoint, a step of its speed apart.
        SnakeIABoss front = null;
        for (int i = 0; i < 3; i++)
        {
            GameObject go = SnakePart("snake" + i, boss, new Vector3(5, -3.4f - 0.4f * i, 0), null, null);
            SnakeIABoss s = go.AddComponent<SnakeIABoss>();
            s.playerLayer = Mask("PlayerLayer");
            s._player = player;
            // wp[5] is column 5, row 0, at (5, -3).
            s.NextWaypoint = wp[5];
            s.waypoints = points;
            s.life = 5;
            s.deadEffect = deadEffect;
            s.coins = coin;
            s.textScore = score;
            s.rb = go.GetComponent<Rigidbody2D>();
            // Unlike the centipede, each snake segment gets its own joint child as its reference,
            // and the previous segment's transform as its joint.
            s.referencePos = go.transform.GetChild(1);
            s.jointScript = front;
            s.joint = front == null ? null : front.transform;
            front = s;
        }

        // The red snake: a head that takes the hits and four body parts; body[0] is never blown up.
        GameObject red = SnakePart("redSnakeBoss", boss, new Vector3(-3, 4.5f, 0), null, null);
        red.AddComponent<RedSnakeBossController>().life = 20;
        snakeBoss_DeadController dead = Add<snakeBoss_DeadController>("redSnakeBoss_dead", boss);
        // This reads back the RedSnakeBossController added two lines above.
        dead.boss = red.GetComponent<RedSnakeBossController>();
        dead.exp = Pf("bossExplosion");
        Spr("sprite", dead.exp.transform);
        Expire(dead.exp, 0.5f);
        dead.body = new GameObject[5];
        dead.body[0] = red;
        for (int i = 1; i < 5; i++)
        {
            dead.body[i] = Spr("redBody" + i, boss).gameObject;
            // Body parts 1 to 4 lie in a row to the head's left, at x -3.5, -4, -4.5 and -5.
            dead.body[i].transform.position = new Vector3(-3 - 0.5f * i, 4.5f, 0);
        }
        dead.animFinalText = finalAnim;
        dead.txtFinal = finalTxt;
        dead.ing_txt = "The red snake is dead!";
        dead.pt_txt = "A cobra vermelha morreu!";
        dead.audioForPlay = victory;
        dead.audioForStop = fight;

        // Made after the segments, so their Start counts them before its first Update.
        SnakeBossController control = Add<SnakeBossController>("SnakeBossController", boss);
        control.finalPortal = portal.transform;
        control.velMov = 1;
        control.animFinalText = finalAnim;
        control.txtFinal = finalTxt;
        control.ing_txt = "You beat the snakes! The portal is open.";
        control.pt_txt = "Voce venceu as cobras! O portal esta aberto.";
        control.stopThis = fight;
        control.playThis = victory;

        EnabledBoss gate = Add<EnabledBoss>("EnabledBoss");
        gate.transform.position = new Vector3(0, -4.5f, 0);
        gate.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        gate.playerLayer = Mask("PlayerLayer");
        gate.boss = boss;
        // points[8] is column 2, row 1, at (-1, -1).
        gate.targetToShow = points[8];
        gate.doors = new Animator[2];
        for (int i = 0; i < 2; i++)
        {
            gate.doors[i] = Spr("door" + i, null).gameObject.AddComponent<Animator>();
            // The doors stand at x -1 and 1, at y -4, on the top edge of the gate's 4 by 1 box
            // centred at (0, -4.5).
            gate.doors[i].transform.position = new Vector3(i * 2 - 1, -4, 0);
        }
        gate.stop_this = calm;
        gate.play_this = fight;
    }

    /// <summary>A snake segment: body, trigger, sprite with its animator (child 0), and the joint point the next
    /// segment follows (child 1).</summary>
    static GameObject SnakePart(string name, Transform parent, Vector3 position, string tag, string layer)
    {
        GameObject go = Obj(name, parent, tag);
        // Only the centipede passes a tag and a layer; the snake and the red snake keep the
        // defaults.
        if (layer != null) go.layer = LayerOf(layer);
        go.transform.position = position;
        Body<BoxCollider2D>(go, true, 0.4f);
        Spr("sprite", go.transform).gameObject.AddComponent<Animator>();
        // As the second child after the sprite, the joint is what GetChild(1) finds; it sits 0.4
        // below the segment's centre.
        Obj("joint", go.transform).transform.localPosition = new Vector3(0, -0.4f, 0);
        return go;
    }
}
