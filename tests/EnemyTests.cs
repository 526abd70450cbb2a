/*
 * Runs built scenes through EngineHost to check how enemies patrol, spot, chase, attack, dash,
 * fire rockets, die and spawn. Each test builds its level inside a Level or Build callback, so the
 * enemies it creates are captured in locals declared before that call. It then advances time with
 * Run or Frame and asserts on positions, flags, events and player health. Dead enemies are
 * expected back in ObjectPooler, and the tests check that they act afresh when taken out again.
 * Random.InitState fixes the random choices so each run takes the same path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// Looks the player up through GameManager on every use, so it follows whichever level is
    /// currently loaded.
    /// </summary>
    static PlayerController P => GameManager.instance.GetPlayer();

    /// <summary>
    /// Builds a child with a Standard-shader renderer and an EmissionSwitch, so a test can watch
    /// isActive flip as the light blinks.
    /// </summary>
    static GameObject Light(GameObject parent)
    {
        GameObject l = Scenes.Make("Light", parent);
        l.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        l.AddComponent<EmissionSwitch>();
        return l;
    }

    [Fact]
    public void EnemiesPatrolSpotChaseAndDie()
    {
        // This seed makes the patrol start at its last waypoint, B.
        Random.InitState(0);
        // Set inside the Level callback, which runs when the scene is built, so they are read only
        // after Level returns.
        HugBot pat = null, seer = null;
        HugBot[] blind = null;
        Level(() =>
        {
            GameObject patrol = Scenes.Make("Patrol", null, 20, 0);
            // The two trigger waypoints sit 4 units either side of the patrol's centre along z,
            // and Pat walks between them.
            Scenes.Make("A", patrol, 0, -4, "Waypoint").AddComponent<SphereCollider>().isTrigger = true;
            Scenes.Make("B", patrol, 0, 4, "Waypoint").AddComponent<SphereCollider>().isTrigger = true;
            pat = Scenes.Enemy<HugBot>("Pat", patrol);
            seer = Scenes.Enemy<HugBot>("Seer", null, 4, 0);
            // The chase check further down expects the seer to stop within this 1 unit of the
            // player.
            seer.actionRange = 1;
            // The player is behind the first, behind a Level wall from the second, behind a Traps ball from the third.
            blind = new[] { Scenes.Enemy<HugBot>("E", null, 0, 4), Scenes.Enemy<HugBot>("E", null, 0, -4), Scenes.Enemy<HugBot>("E", null, -3, 3) };
            // A yaw of 135 points from (-3, 3) straight at the origin, so only the ball at (-1.5,
            // 1.5) lies between this enemy and the player.
            blind[2].transform.rotation = Quaternion.Euler(0, 135, 0);
            // Sits at z -2, halfway between the second enemy at z -4 and the player.
            Scenes.Body<BoxCollider>("Wall", null, 0, -2, "Untagged", "Level");
            Scenes.Body<SphereCollider>("Ball", null, -1.5f, 1.5f, "Untagged", "Traps").radius = .7f;
        });
        EngineHost.Run(.6f);
        // After 0.6 s, Pat is past z 1 and facing +z, toward B.
        Assert.True(pat.transform.position.z > 1 && pat.transform.forward.z > .99f);
        Assert.True(seer.isAgressive && seer.target == P.transform);
        // None of the three blocked enemies turns aggressive.
        Assert.DoesNotContain(blind, b => b.isAgressive);
        EngineHost.Run(2.2f);
        // After 2.2 s more, Pat has turned and is walking toward A, past z 0.
        Assert.True(pat.transform.position.z < 0 && pat.transform.forward.z < -.99f);
        Assert.True(Vector3.Distance(seer.transform.position, P.transform.position) < 1);

        // died counts GameManager's shared event and dead counts the seer's own event, so the two
        // can diverge once the bot is reused.
        int died = 0, dead = 0;
        GameManager.instance.onEnemyDied += () => died++;
        seer.onDeath += () => dead++;
        seer.TakeDamage(5);
        EngineHost.Frame();
        // One frame after the killing hit, both events have fired once, and the bot is inactive
        // and parked at the origin.
        Assert.Equal((1, 1, false), (died, dead, seer.gameObject.activeSelf));
        Assert.Equal(Vector3.zero, seer.transform.position);
        Assert.NotNull(GameObject.Find("DeathParticles(Clone)"));
        // The dead bot is the object the pool hands back for its name.
        Assert.Same(seer.gameObject, ObjectPooler.instance.GetObjectByName("Seer", true));
        EngineHost.Frame();
        // One frame after it is taken from the pool, it is active again.
        Assert.True(seer.gameObject.activeSelf);
        seer.TakeDamage(5);
        EngineHost.Frame();
        // On the reused bot, the manager's event fires again but the seer's own handler does not,
        // so the counts are 2 and 1.
        Assert.Equal((2, 1), (died, dead));
    }

    [Fact]
    public void HugBotShocksPlayerInRange()
    {
        // Speed 0 keeps the bot 1.5 units from the player, so attackRange alone decides whether a
        // swing reaches.
        void Hug(float range)
        {
            HugBot b = Scenes.Enemy<HugBot>("Hug", null, 0, -1.5f);
            (b.attackRange, b.rateOfFire, b.speed) = (range, 1, 0);
        }
        Level(() => Hug(1));
        EngineHost.Run(1);
        // A range of 1 falls short of 1.5, so the player keeps all 9 health.
        Assert.Equal(9, P.GetHealth());
        // A second bot at the same spot with range 2 does reach the player.
        Hug(2);
        // The shock lands between 60% and 80% of the 1 s swing, which starts 2 frames after the bot appears.
        EngineHost.Run(.6f);
        Assert.Equal(9, P.GetHealth());
        EngineHost.Run(.3f);
        Assert.Equal(8, P.GetHealth());
        // Kept in range, the player loses 1 a swing, one swing each rateOfFire.
        EngineHost.Run(2);
        // Two more seconds at rateOfFire 1 means two more swings: 8 - 2 = 6.
        Assert.Equal(6, P.GetHealth());
    }

    [Fact]
    public void KamikazeBotFliesAndExplodes()
    {
        KamikazeBot k = null;
        Level(() =>
        {
            k = Scenes.Enemy<KamikazeBot>("Kami", null, 0, -3);
            // A yaw of 90 faces +x, away from the player, so the test can see the bot turn.
            k.transform.rotation = Quaternion.Euler(0, 90, 0);
            k.explosion = EngineHost.Prefab("Boom");
        });
        Rigidbody r = k.GetComponent<Rigidbody>();
        EngineHost.Run(.1f);
        // Within 0.1 s it stops, goes kinematic and turns to yaw 0, facing the player along +z.
        Assert.True(!k.canMove && r.isKinematic);
        Assert.Equal(0, Mathf.Round(k.transform.eulerAngles.y));
        EngineHost.Run(.2f);
        // By 0.3 s it has pitched to 90 on x and has a live rigidbody again.
        Assert.Equal(90, Mathf.Round(k.transform.eulerAngles.x));
        Assert.False(r.isKinematic);
        float z = k.transform.position.z;
        EngineHost.Run(.3f);
        // It flies toward the player, gaining more than 0.5 units of z in 0.3 s.
        Assert.True(k.transform.position.z > z + .5f);
        EngineHost.Run(.5f);
        Assert.False(k.gameObject.activeSelf);
        // By now it has exploded, so it is inactive and the Boom clone lies more than 1 unit past
        // its start at z -3.
        Assert.True(GameObject.Find("Boom(Clone)").transform.position.z > -2);
        // taken again from the pool, it chases as a new bot does
        Assert.Same(k.gameObject, ObjectPooler.instance.GetObjectByName("Kami", true));
        (k.transform.position, k.isAgressive, k.target) = (new Vector3(0, 1, -15), true, P.transform);
        EngineHost.Run(1);
        // Starting 15 units away, it gains more than 2 units within 1 s.
        Assert.True(k.transform.position.z > -13);
    }

    [Fact]
    public void QuarterbackBotDashesAndPushes()
    {
        QuarterbackBot q = null;
        Level(() => { q = Scenes.Enemy<QuarterbackBot>("QB", null, 0, -4.5f); q.model = q.transform.Find("Model").gameObject; });
        Rigidbody pr = P.GetComponent<Rigidbody>(), qr = q.GetComponent<Rigidbody>();
        // Steps up to 100 frames until the first dash hits and the player starts moving.
        for (int i = 0; i < 100 && pr.velocity == Vector3.zero; i++)
            EngineHost.Frame();
        // The push points along the line from bot to player, within 5 degrees, at more than 5
        // units per second.
        Assert.True(Vector3.Angle(pr.velocity, P.transform.position - q.transform.position) < 5 && pr.velocity.magnitude > 5);
        // The dash is cut back to its speed, plus one frame of pathing.
        Assert.True(qr.velocity.magnitude < q.speed + .5f);
        // Stopped, then walking right at 5: the next dash aims where the player will be 0.4 s later.
        pr.velocity = Vector3.zero;
        EngineHost.SetAxis("Horizontal", 1);
        Vector3 v = qr.velocity, aim = Vector3.zero;
        // Stops at the first frame where the bot's velocity jumps by 2 or more, which is the start
        // of the next dash.
        for (int i = 0; i < 100 && (qr.velocity - v).magnitude < 2; i++)
        {
            v = qr.velocity;
            // 5 units per second for 0.4 s gives the 2 units of x lead in the predicted target.
            aim = P.transform.position + new Vector3(2, 0, 0) - q.transform.position;
            EngineHost.Frame();
        }
        // The velocity change of that frame points at the predicted spot, within 1 degree.
        Assert.True(Vector3.Angle(qr.velocity - v, aim) < 1);
    }

    [Fact]
    public void RocketBotBlinksThenFires()
    {
        RocketBot r = null;
        EmissionSwitch l = null;
        Level(() =>
        {
            r = Scenes.Enemy<RocketBot>("Rocket", null, -3, -3);
            r.model = r.transform.Find("Model").gameObject;
            l = Light(r.gameObject).GetComponent<EmissionSwitch>();
            r.rocket = EngineHost.Prefab("Missile");
            r.rocket.AddComponent<Rigidbody>();
            r.force = 300;
        });
        var t = new List<float>();
        bool on = l.isActive;
        GameObject m = null;
        // Records the time of each light toggle until the missile appears, with a cap at 3 s.
        while (m == null && Time.time < 3)
        {
            EngineHost.Frame();
            if (l.isActive != on)
                t.Add(Time.time);
            on = l.isActive;
            m = GameObject.Find("Missile(Clone)");
        }
        // The missile appears about 2 s after the level starts.
        Assert.InRange(Time.time, 2, 2.1f);
        // More than ten toggles in all; the first gap is over 0.2 s and the last is under 0.05 s,
        // so the blinking speeds up before the shot.
        Assert.True(t.Count > 10 && t[1] - t[0] > .2f && t[t.Count - 1] - t[t.Count - 2] < .05f);
        Vector3 ahead = (P.transform.position - r.transform.position).normalized;
        // The missile spawns 0.6 ahead of the bot, toward the player, and 0.2 up.
        Assert.True(Vector3.Distance(r.transform.position + ahead * .6f + Vector3.up * .2f, m.transform.position) < .01f);
        Assert.Equal(90, Mathf.Round(m.transform.eulerAngles.x));
        EngineHost.Frame();
        // force 300 on a 1 kg rocket for one 0.02 s step
        Assert.True(Vector3.Distance(ahead * 6, m.GetComponent<Rigidbody>().velocity) < .01f);
    }

    [Fact]
    public void SpawnPointsSpawnPooledEnemies()
    {
        Random.InitState(1);
        SpawnPoint sp = null;
        SpawnPointManager m = null;
        GameObject tpl = null, tpm = null;
        Level(() =>
        {
            // Inactive templates stand for the pool's enemy prefabs.
            tpl = Scenes.Enemy<HugBot>("Hug", null, 50, 50).gameObject;
            tpm = Scenes.Enemy<HugBot>("Man", null, 50, 50).gameObject;
            tpl.SetActive(false);
            tpm.SetActive(false);
            GameObject g = Scenes.Make("Spawn", null, 20, 0);
            Scenes.Make("W", g, 0, 3, "Waypoint");
            Light(g);
            sp = g.AddComponent<SpawnPoint>();
            (sp.enemy, sp.spawnInterval, sp.maxSpawns, sp.maxSpawnsAlive, sp.startsActive) = (tpl, 1, 3, 2, true);
            sp.SpawnParticle = EngineHost.Prefab("Puff");
            m = Scenes.Make("Manager").AddComponent<SpawnPointManager>();
            // Two managed points at x -30 and 30, each 30 units along z, share the manager's
            // single enemy list and interval.
            m.spawnPoints = new[] { -30, 30 }.Select(x => Scenes.Make("P", null, x, 30).AddComponent<ManagedSpawnPoint>()).ToArray();
            foreach (var p in m.spawnPoints) p.SpawnParticle = sp.SpawnParticle;
            m.enemies = new List<GameObject> { tpm };
            m.spawnInterval = 1;
            m.isActive = true;
        });
        // The pool needs the templates among its prefabs to make copies by name.
        ObjectPooler.instance.prefabs.AddRange(new[] { tpl, tpm });
        // FindObjectsOfType skips inactive objects, so the disabled templates and dead bots are
        // never counted.
        HugBot[] Alive(string n) => Object.FindObjectsOfType<HugBot>().Where(b => b.name == n).ToArray();
        int n = 0;
        var xs = new HashSet<float>();
        void Run(float s)
        {
            // Stops 1 ms short of the target time so that float drift does not add an extra frame.
            for (float e = Time.time + s - .001f; Time.time < e;)
            {
                EngineHost.Frame();
                HugBot[] a = Alive("Man");
                // Whenever the count of Men grows, the newest must target the player, and its x is
                // recorded.
                if (a.Length > n)
                {
                    n = a.Length;
                    Assert.Same(P.transform, a[n - 1].target);
                    xs.Add(a[n - 1].transform.position.x);
                }
            }
        }
        Run(1.1f);
        HugBot first = Alive("Hug").Single();
        // The first Hug appears at the spawn point's x of 20 and heads for its waypoint W.
        Assert.Equal(20, first.transform.position.x, 1);
        Assert.Equal("W", first.target.name);
        // switched off and on mid-blink, it blinks again before its next spawn
        EmissionSwitch l = sp.GetComponentInChildren<EmissionSwitch>();
        sp.Deactivate();
        sp.Activate();
        EngineHost.Frame();
        Assert.True(l.isActive);
        EngineHost.Frame(8);
        Assert.False(l.isActive);
        Run(3);
        // Three more seconds bring the count to the cap of 2 alive.
        Assert.Equal(2, Alive("Hug").Length);
        first.TakeDamage(5);
        Run(1.1f);
        Assert.Equal(2, Alive("Hug").Length);
        // The third spawn refills the dead slot by reusing first from the pool.
        Assert.True(first.gameObject.activeSelf);
        Run(1);
        // With all 3 spawns used, the point switches itself off.
        Assert.False(sp.isActive);
        Alive("Hug")[0].TakeDamage(5);
        Run(3);
        Assert.Single(Alive("Hug"));
        // The manager spawns one Man at start and one more per whole second, so for about 9.2 s of
        // play the count is 10.
        Assert.Equal((int)Time.time + 1, n);
        // switched on again after 2 s off: one spawn, the next a second later
        int c = n;
        m.isActive = false;
        Run(2);
        m.isActive = true;
        Run(.5f);
        Assert.Equal(c + 1, n);
        // Men have appeared at both managed points and nowhere else.
        Assert.Equal(2, xs.Count);
    }
}
