/*
 * Exercises each trap in its own scenario. Level adds the shared essentials and the scenario's
 * objects, then runs one frame. EngineHost.Run or Frame then advances simulated time, and the
 * checks cover health, positions, layers and switch states. Enemy health is read by reflection on
 * a non-public property, and player health through GameManager. The static helpers fix the sizes
 * and defaults that the expected numbers depend on, so changing a helper shifts those numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests : GameTest, System.IDisposable
{
    /// <summary>
    /// xUnit calls Dispose after every test, so an exception the engine caught during any frame
    /// fails the test, even when no assertion noticed it.
    /// </summary>
    public void Dispose() => Assert.Null(EngineHost.lastException);

    static int Hp() => GameManager.instance.GetPlayer().GetHealth();
    /// <summary>
    /// Reads the non-public instance property currentHealth by reflection; if the property is
    /// renamed, GetProperty returns null and the call throws.
    /// </summary>
    static int Hp(Enemy e) => (int)typeof(Enemy).GetProperty("currentHealth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(e);
    static Vector3 V(float s) => Vector3.one * s;
    static Material Mat() => new Material(Shader.Find("S"));
    /// <summary>
    /// Places the component at height 1 and runs one frame, so trigger and contact callbacks for
    /// the new position fire before the next assertion.
    /// </summary>
    static void Go(Component c, float x, float z) { c.transform.position = new Vector3(x, 1, z); EngineHost.Frame(); }

    /// <summary>
    /// Every bot starts at 20 health, the base that all enemy damage assertions count down from.
    /// </summary>
    static HugBot Bot(float x, float z)
    {
        HugBot e = Scenes.Enemy<HugBot>("Bot", null, x, z);
        e.baseHealth = 20;
        return e;
    }

    /// <summary>
    /// Adds a box collider of the given size to a new object; it is solid unless trigger is passed
    /// as true.
    /// </summary>
    static BoxCollider Box(string n, float x, float z, Vector3 s, GameObject p = null, bool trigger = false)
    {
        BoxCollider c = Scenes.Make(n, p, x, z).AddComponent<BoxCollider>();
        c.size = s;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Hexagon pits get a 1-unit trigger box and a pole child carrying a PitDamageTrigger; other
    /// pits get a solid 4×1×4 box. Both kinds get a renderer child at index 0, which the Pits test
    /// reads through GetChild(0) to see whether the pit is shown.
    /// </summary>
    static T Pit<T>(float x) where T : PitLogic
    {
        bool hex = typeof(T) == typeof(HexagonPitLogic);
        BoxCollider c = Box("Pit", x, 0, hex ? V(1) : new Vector3(4, 1, 4), null, hex);
        Scenes.Make("R", c.gameObject).AddComponent<MeshRenderer>();
        T p = c.gameObject.AddComponent<T>();
        p.startsActive = true;
        p.isTrigger = true;
        HexagonPitLogic h = p as HexagonPitLogic;
        if (h != null)
        {
            // With shrinkSpeed 1 the pole covers its 1 unit in about a second, which is why the
            // Pits test waits 1.2 s before expecting y = -1.
            h.shrinkSpeed = 1;
            h.pole = Box("Pole", 0, 2, V(1), c.gameObject).gameObject;
            h.pole.AddComponent<PitDamageTrigger>();
        }
        return p;
    }

    [Fact]
    public void LaserTurretWithLaserTrigger()
    {
        LaserTurret t = null;
        LaserTrigger s = null;
        HugBot e = null;
        Material dark = Mat(), lit = Mat();
        Level(() =>
        {
            e = Bot(20, 5);
            // A radius of 2 puts the bot's near surface at z = 3. The beam end checked below is
            // measured from the turret at z = -5, so 3 - (-5) = 8.
            e.GetComponent<CapsuleCollider>().radius = 2;
            GameObject g = Scenes.Make("Turret", null, 20, -5);
            g.AddComponent<LineRenderer>();
            t = g.AddComponent<LaserTurret>();
            t.startsActive = true;
            // every layer but Ignore Raycast, which the glass is on
            t.layer = Physics.DefaultRaycastLayers;
            Box("Glass", 20, -3, V(1)).gameObject.layer = 2;
            t.DamageParticle = EngineHost.Prefab("Spark");
            t.shootFrom = g;
            // The sensor starts at x = 29, off the beam's line, so the first frame hits only the
            // bot.
            s = Box("Sensor", 29, 0, V(1)).gameObject.AddComponent<LaserTrigger>();
            s.startsActive = true;
            s.lamp = s.gameObject;
            s.gameObject.AddComponent<MeshRenderer>();
            s.darkMaterial = dark;
            s.brightMaterial = lit;
            s.switchables.Add(Scenes.Make("Door").AddComponent<Connectable>());
        });
        LineRenderer l = t.GetComponent<LineRenderer>();
        // The first frame already hits the bot once, 20 - 3 = 17, and the hit has also moved the
        // bot from its spawn point.
        Assert.Equal(8, l.GetPosition(1).z, 3);
        Assert.Equal(17, Hp(e));
        Assert.False(e.transform.position == new Vector3(20, 1, 5));
        // Running 0.9 s stays inside the damage interval, so health holds. The next 0.2 s crosses
        // about 1 s and lands the second hit: 17 - 3 = 14.
        EngineHost.Run(0.9f);
        Assert.Equal(17, Hp(e));
        EngineHost.Run(0.2f);
        Assert.Equal(14, Hp(e));

        Renderer r = s.GetComponent<Renderer>();
        Switchable d = s.switchables[0];
        // At (20, 0, 0) the 1-unit sensor stands between turret and bot. Its near face at z = -0.5
        // puts the beam end 4.5 from the turret, and the hit turns the door on with the bright
        // material.
        s.transform.position = new Vector3(20, 0, 0);
        EngineHost.Frame();
        Assert.True(d.isActive);
        Assert.Same(lit, r.sharedMaterial);
        Assert.Equal(4.5, l.GetPosition(1).z, 3);
        // turned to where the beam hits nothing, the sensor goes off
        t.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineHost.Frame();
        Assert.False(d.isActive);
        t.transform.rotation = Quaternion.identity;
        EngineHost.Frame();
        // Moving the sensor off the line switches the door off again and restores the dark
        // material.
        s.transform.position = new Vector3(29, 0, 0);
        EngineHost.Frame();
        Assert.False(d.isActive);
        Assert.Same(dark, r.sharedMaterial);
        // back on the bot: not hit again before damageInterval
        EngineHost.Frame();
        Assert.Equal(14, Hp(e));

        // After Deactivate the turret does no damage over 1.2 s, longer than one interval, and its
        // line is hidden.
        t.Deactivate();
        int h = Hp(e);
        EngineHost.Run(1.2f);
        Assert.Equal(h, Hp(e));
        Assert.False(l.enabled);
    }

    [Fact]
    public void LaserWallAndElectroGrid()
    {
        LaserWall w = null;
        ElectroGrid g = null;
        HugBot e = null;
        Level(() =>
        {
            e = Bot(20, 0);
            w = Scenes.Make("Wall").AddComponent<LaserWall>();
            // The lasers and the grid both cover the bot with 10-unit boxes, so their damage adds
            // up on each interval.
            w.lasersOfLaserWall = Box("Lasers", 20, 0, V(10)).gameObject.AddComponent<LaserWallLasers>();
            w.lasersOfLaserWall.DamageParticle = EngineHost.Prefab("Spark");
            g = Box("Grid", 20, 0, V(10)).gameObject.AddComponent<ElectroGrid>();
            g.gameObject.AddComponent<MeshRenderer>().material = Mat();
        });
        // Both traps start inactive, so half a second in place leaves the bot at full health.
        EngineHost.Run(0.5f);
        Assert.Equal(20, Hp(e));
        w.Activate();
        g.Activate();
        EngineHost.Frame();
        // 3 from the lasers and 1 from the grid
        Assert.Equal(16, Hp(e));
        EngineHost.Run(0.9f);
        Assert.Equal(16, Hp(e));
        // After 0.9 s health still holds at 16; 0.2 s more crosses the interval and both traps hit
        // again: 16 - 4 = 12.
        EngineHost.Run(0.2f);
        Assert.Equal(12, Hp(e));

        w.Deactivate();
        // Deactivating the wall is expected to refresh the pathfinding graph over the lasers'
        // 10-unit bounds.
        Assert.Equal(V(10), AstarPath.active.lastUpdatedBounds.size);
        g.Deactivate();
        EngineHost.Run(1.5f);
        Assert.Equal(12, Hp(e));
        Assert.False(w.lasersOfLaserWall.gameObject.activeSelf);
    }

    [Fact]
    public void VortexVacuumPitAndMagnetPole()
    {
        VacuumPit p = null;
        MagnetPole m = null;
        Rigidbody a = null, b = null;
        Level(() =>
        {
            // The pit's trigger and its floor grid share the origin. The grid starts active and is
            // registered as the pit's floor collider.
            GameObject pg = Box("Pit", 0, 0, V(4), null, true).gameObject;
            p = pg.AddComponent<VacuumPit>();
            p.pitRenderer = pg.AddComponent<MeshRenderer>();
            p.mainVacuum = Scenes.Make("V1", pg).AddComponent<Vortex>();
            p.downwardsVacuum = Scenes.Make("V2", pg).AddComponent<Vortex>();
            foreach (Vortex v in new[] { p.mainVacuum, p.downwardsVacuum })
            {
                v.effectRadius = 4;
                v.attractionForce = 0.5f;
            }
            ElectroGrid f = Box("Floor", 0, 0, new Vector3(4, 1, 4)).gameObject.AddComponent<ElectroGrid>();
            f.gameObject.AddComponent<MeshRenderer>().material = Mat();
            f.startsActive = true;
            p.floorCollider = f.GetComponent<Collider>();
            GameObject mg = Scenes.Make("Magnet", null, 40);
            mg.AddComponent<ParticleSystem>();
            mg.AddComponent<Animator>();
            m = mg.AddComponent<MagnetPole>();
            m.model = mg;
            // A sits 3 units from the magnet at x = 40 and B sits 9 units away; the test expects
            // only A to be pulled.
            a = Scenes.Body<SphereCollider>("A", null, 43, 0).attachedRigidbody;
            b = Scenes.Body<SphereCollider>("B", null, 31, 0).attachedRigidbody;
        });
        Rigidbody pl = GameManager.instance.GetPlayer().GetComponent<Rigidbody>();
        EngineHost.Run(0.1f);
        Assert.Equal(8, Hp());

        p.Activate();
        m.Activate();
        EngineHost.Run(1.2f);
        // Over 1.2 s, longer than a damage interval, health stays at 8 while the pit is on. The
        // player is pulled downward, A moves toward the magnet (negative x), and B stays still.
        Assert.Equal(8, Hp());
        Assert.True(pl.velocity.y < 0 && a.velocity.x < 0 && b.velocity == Vector3.zero && p.pitRenderer.enabled);

        p.Deactivate();
        m.Deactivate();
        // forces added in the last step still act in the next one
        EngineHost.Frame();
        // Velocities are sampled after that extra frame, so any change over the next 0.1 s would
        // have to come from a force added after deactivation.
        Vector3 va = a.velocity, vp = pl.velocity;
        EngineHost.Run(0.1f);
        // Once the pit is off, the grid floor hurts the player again: 8 to 7.
        Assert.Equal(7, Hp());
        Assert.True(a.velocity == va && pl.velocity == vp && !p.pitRenderer.enabled);
    }

    [Fact]
    public void Pits()
    {
        PitLogic p = null;
        HexagonPitLogic a = null, b = null, c = null;
        Switchable t = null;
        HugBot e1 = null, e2 = null, e3 = null, e4 = null;
        Level(() =>
        {
            p = Pit<PitLogic>(20);
            // triggerAmount 3 is met by e1, whose scoreValue is 2, together with e2 falling in
            // later.
            p.triggerAmount = 3;
            p.targetTrap = t = Scenes.Make("T").AddComponent<Connectable>();
            BoxCollider spikes = Box("Spikes", 63, 0, V(1));
            spikes.gameObject.AddComponent<PitDamageTrigger>().damage = true;
            // The hole is a trigger child of the pit, and its PitCollider lists the spiked box as
            // a floor collider. What happens to an enemy standing on the spikes depends on whether
            // the pit is on.
            Box("Hole", 40, 0, new Vector3(10, 4, 4), p.gameObject, true).gameObject
                .AddComponent<PitCollider>().floorColliders = new List<Collider> { spikes };
            e1 = Bot(20, 0);
            e1.scoreValue = 2;
            e2 = Bot(30, 10);
            e3 = Bot(30, 20);
            e3.scoreValue = 2;
            e4 = Bot(57, 0);
            // a is chained to b, so an enemy falling into a counts toward b's triggerAmount of 2,
            // and b's trigger turns a off as well.
            b = Pit<HexagonPitLogic>(40);
            b.triggerAmount = 2;
            b.targetTrap = Scenes.Make("T2").AddComponent<Connectable>();
            a = Pit<HexagonPitLogic>(50);
            a.chainTrap = b;
            c = Pit<HexagonPitLogic>(70);
            // c starts off and is used only for the pole reversal checks at the end.
            c.startsActive = false;
        });
        int traps = LayerMask.NameToLayer("Traps"), walk = LayerMask.NameToLayer("Walkable");
        // e1 spawns on the already active pit p and is gone after the first frame.
        Assert.False(e1.gameObject.activeSelf);
        Assert.Equal(traps, p.gameObject.layer);

        // After 1.2 s at shrinkSpeed 1, the hex pole has reached y = -1 and the pit is on the
        // Traps layer.
        EngineHost.Run(1.2f);
        Assert.Equal(-1, a.pole.transform.position.y, 2);
        Assert.Equal(traps, a.gameObject.layer);
        // the pit is on, so e4 in its hole passes through the spiked floor
        Go(e4, 63, 0);
        Assert.True(e4.gameObject.activeSelf);

        Go(e2, 20, 0);
        Assert.False(e2.gameObject.activeSelf);
        // e2's fall completes the amount: the target switches on, and the pit switches off, hides
        // its renderer and moves to the Walkable layer.
        Assert.True(t.isActive && !p.isActive && !p.transform.GetChild(0).GetComponent<Renderer>().enabled);
        Assert.Equal(walk, p.gameObject.layer);
        // With the pit off, the spiked floor now damages e4, and it is gone within three frames.
        EngineHost.Frame(3);
        Assert.False(e4.gameObject.activeSelf);
        Go(GameManager.instance.GetPlayer(), 20, 0);
        Assert.Equal(9, Hp());

        Go(e3, 50, 0);
        // e3's scoreValue of 2 alone meets b's amount through the chain, so b's target goes on and
        // both b and a go off.
        EngineHost.Frame(2);
        Assert.False(e3.gameObject.activeSelf);
        Assert.True(b.targetTrap.isActive && !b.isActive && !a.isActive);
        // 0.3 s into the pole's rise its damage trigger is armed. By 1.5 s the pole is back at 0,
        // the pit is Walkable and the damage is off again.
        EngineHost.Run(0.3f);
        Assert.True(a.pole.GetComponent<PitDamageTrigger>().damage);
        EngineHost.Run(1.2f);
        Assert.Equal(0, a.pole.transform.position.y, 2);
        Assert.Equal(walk, a.gameObject.layer);
        Assert.False(a.pole.GetComponent<PitDamageTrigger>().damage);

        // switched off while its pole lowers, or on while it rises, the pole turns back
        c.Activate();
        // Half a second of lowering puts the pole near -0.5. Switched off, it climbs back and
        // reaches 0 within the next second.
        EngineHost.Run(0.5f);
        c.Deactivate();
        EngineHost.Run(1);
        Assert.Equal(0, c.pole.transform.position.y, 2);
        Assert.Equal(walk, c.gameObject.layer);
        c.Activate();
        EngineHost.Run(1.2f);
        c.Deactivate();
        // From -1, 0.4 s of rising leaves the pole near -0.6. Switched on again, it lowers to -1
        // within 1.2 s.
        EngineHost.Run(0.4f);
        c.Activate();
        EngineHost.Run(1.2f);
        Assert.Equal(-1, c.pole.transform.position.y, 2);
        Assert.Equal(traps, c.gameObject.layer);
    }

    [Fact]
    public void ForceField()
    {
        ForceField f = null;
        Level(() =>
        {
            f = Scenes.Make("Field").AddComponent<ForceField>();
            f.wall = Box("Wall", 5, 5, new Vector3(4, 2, 1)).gameObject;
            f.startsActive = true;
        });
        Bounds u = AstarPath.active.lastUpdatedBounds;
        Assert.True(f.wall.activeSelf && u.center == new Vector3(5, 0, 5) && u.size == new Vector3(4, 2, 1));
        f.Deactivate();
        Assert.False(f.wall.activeSelf);
        // After deactivation, lastUpdatedBounds is expected to still equal the wall's bounds.
        Assert.Equal(u, AstarPath.active.lastUpdatedBounds);
        f.Activate();
        Assert.True(f.wall.activeSelf && AstarPath.active.lastUpdatedBounds.size == new Vector3(4, 2, 1));
    }

    [Fact]
    public void Blades()
    {
        RotatingBladetrap r = null;
        SpinTrap s = null;
        HugBot e = null;
        Level(() =>
        {
            GameObject g = Scenes.Make("Blades", null, 20);
            g.AddComponent<MeshRenderer>().material = Mat();
            g.AddComponent<EmissionSwitch>();
            r = g.AddComponent<RotatingBladetrap>();
            r.startsActive = true;
            r.bladeAxis = Scenes.Make("Axis", g);
            // The blade hangs on an axis child, so it turns both with the axis and about its own
            // local rotation.
            r.blade = Box("Blade", 0, 0, new Vector3(3, 1, 1), r.bladeAxis).gameObject;
            r.blade.AddComponent<BladeContact>();
            s = Scenes.Body<SphereCollider>("Spin", null, 40, 0).gameObject.AddComponent<SpinTrap>();
            e = Bot(30, 10);
        });
        Transform ax = r.bladeAxis.transform;
        float y0 = ax.eulerAngles.y, b0 = r.blade.transform.localRotation.eulerAngles.y;
        EngineHost.Run(1);
        // 10 rpm: 60 degrees a second, the blade 4 times as fast on its axis
        Assert.InRange(ax.eulerAngles.y - y0, 59, 61);
        Assert.InRange(r.blade.transform.localRotation.eulerAngles.y - b0, 239, 241);
        // The bot placed at the blades' position is cut once: 20 - 3 = 17.
        Go(e, 20, 0);
        Assert.Equal(17, Hp(e));

        r.Deactivate();
        float y1 = ax.eulerAngles.y;
        Go(e, 30, 10);
        Go(e, 20, 0);
        // Even stopped, the blade hits on entry, this time for 1 (17 to 16), and the axis angle
        // stays where it stopped.
        Assert.Equal(16, Hp(e));
        Assert.Equal(y1, ax.eulerAngles.y);

        // The spin trap is inactive, so standing on it does no damage. After Activate, leaving and
        // re-entering applies its hit.
        Go(e, 40, 0);
        Assert.Equal(16, Hp(e));
        s.Activate();
        EngineHost.Frame();
        Go(e, 30, 10);
        Go(e, 40, 0);
        // 3 once, not again as an IDamageable
        Assert.Equal(13, Hp(e));
    }

    [Fact]
    public void RotatingDoor()
    {
        Rigidbody d = null;
        Level(() =>
        {
            d = Scenes.Body<BoxCollider>("Door", null, 20, 0).attachedRigidbody;
            d.gameObject.AddComponent<RotatingDoor>();
        });
        // Angular velocity is in radians per second, so 2 rad/s for 1 s would turn the door about
        // 115 degrees. The 90 checked below means the door stops itself and zeroes its spin.
        d.angularVelocity = Vector3.up * 2;
        EngineHost.Run(1);
        Assert.Equal(90, d.transform.eulerAngles.y, 2);
        Assert.Equal(0, d.angularVelocity.y);
        // Spinning the other way, the door is expected to stop at 0 again; DeltaAngle maps an
        // angle of 360 to 0.
        d.angularVelocity = Vector3.down * 2;
        EngineHost.Run(1);
        Assert.Equal(0, Mathf.DeltaAngle(0, d.transform.eulerAngles.y), 2);
        Assert.Equal(0, d.angularVelocity.y);
    }

    [Fact]
    public void CircuitLogic()
    {
        CircuitLogic c = null;
        Switchable t = null;
        Level(() =>
        {
            c = Scenes.Body<SphereCollider>("Box", null, 20, 0).gameObject.AddComponent<CircuitLogic>();
            c.targetTrap = t = Scenes.Make("Trap").AddComponent<Connectable>();
            // the track is laid at height -1, two below the body
            for (int i = 0; i < 4; i++)
            {
                GameObject g = Scenes.Make("Tile", null, 20 + i, 0, "CircuitTrack");
                g.transform.position += Vector3.down;
                if (i == 2)
                    c.triggerTrack = g;
            }
        });
        Rigidbody rb = c.GetComponent<Rigidbody>();
        // a push carries the body along the track, over the trigger tile, to its last tile
        rb.velocity = Vector3.right * 2;
        EngineHost.Run(1);
        Assert.True(t.isActive);
        EngineHost.Run(1);
        Assert.Equal(new Vector3(23, 1, 0), c.transform.position);
        Assert.Equal(Vector3.zero, rb.velocity);
        Assert.False(t.isActive);
        // Pushed back, the body travels the 3 units to the first tile at x = 20 and stops there.
        rb.velocity = Vector3.right * -2;
        EngineHost.Run(2);
        Assert.Equal(new Vector3(20, 1, 0), c.transform.position);
    }

    [Fact]
    public void LightsAndObjects()
    {
        EmissionSwitch es = null;
        ComputerScreen cs = null;
        TurnObjectOnOff o = null;
        Light l = null;
        Level(() =>
        {
            GameObject g = Scenes.Make("Screen");
            g.AddComponent<MeshRenderer>().materials = new[] { Mat(), Mat() };
            es = g.AddComponent<EmissionSwitch>();
            es.materialIndex = 1;
            cs = g.AddComponent<ComputerScreen>();
            cs.materialIndexes = new[] { 0 };
            o = Scenes.Make("Door").AddComponent<TurnObjectOnOff>();
            l = Scenes.Make("Lamp").AddComponent<Light>();
            FlickeringLight f = l.gameObject.AddComponent<FlickeringLight>();
            f.minIntensity = 0.5f;
            f.maxIntensity = 1.5f;
            f.flickerSpeed = 5;
        });
        Material[] m = es.GetComponent<Renderer>().materials;
        // Reads the emission color of material i from the material array taken once above.
        System.Func<int, Color> em = i => m[i].GetColor("_EmissionColor");
        es.Activate();
        Assert.Equal(es.activeColor, em(1));
        Assert.True(m[1].IsKeywordEnabled("_EMISSION"));
        es.Deactivate();
        Assert.Equal(es.inactiveColor, em(1));
        // Off dims the emission to a fifth of the inactive color.
        es.Off();
        Assert.Equal(es.inactiveColor * 0.2f, em(1));
        cs.Activate();
        Assert.Equal(cs.activateColor, em(0));
        cs.Off();
        Assert.Equal(cs.offColor, em(0));
        cs.On();
        Assert.Equal(cs.onColor, em(0));
        // The screen writes only material index 0, so the dimmed color on index 1 is left
        // untouched.
        Assert.Equal(es.inactiveColor * 0.2f, em(1));

        o.Deactivate();
        Assert.False(o.gameObject.activeSelf);
        o.Activate();
        Assert.True(o.gameObject.activeSelf);

        // Fifty frames sample the flicker. Every value must stay within the min and max, and more
        // than ten distinct values show that the intensity changes over time.
        var v = new List<float>();
        for (int i = 0; i < 50; i++)
        {
            EngineHost.Frame();
            v.Add(l.intensity);
        }
        Assert.All(v, x => Assert.InRange(x, 0.5f, 1.5f));
        Assert.True(v.Distinct().Count() > 10);
    }

    [Fact]
    public void Teleporter()
    {
        Animator a = null;
        ParticleSystem p = null;
        Level(() =>
        {
            BoxCollider c = Box("Teleporter", 6, 0, V(2), null, true);
            a = c.gameObject.AddComponent<Animator>();
            p = Scenes.Make("Particles", c.gameObject).AddComponent<ParticleSystem>();
            p.Stop();
            c.gameObject.AddComponent<Teleporter>();
        });
        // Holding Horizontal moves the player toward the teleporter at x = 6. The player has not
        // arrived after 0.5 s but has after 1 s, when the rings animation and the particles start.
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Run(0.5f);
        Assert.False(a.GetCurrentAnimatorStateInfo(0).IsName("Rings start") || p.isPlaying);
        EngineHost.Run(0.5f);
        Assert.True(a.GetCurrentAnimatorStateInfo(0).IsName("Rings start") && p.isPlaying);
        // One second later the particles have stopped.
        EngineHost.Run(1);
        Assert.False(p.isPlaying);
    }

    [Fact]
    public void AudioAndMusicTriggers()
    {
        AudioTrigger at = null;
        // At 44100 samples a second, 22050 samples make half-second clips and 441000 samples make
        // a 10-second song.
        AudioClip on = AudioClip.Create("On", 22050, 1, 44100, false), off = AudioClip.Create("Off", 22050, 1, 44100, false);
        AudioClip song = AudioClip.Create("Song", 441000, 1, 44100, false);
        Level(() =>
        {
            at = Scenes.Make("Audio").AddComponent<AudioTrigger>();
            at.activateSound = on;
            at.deactivateSound = off;
            BackgroundMusicTrigger m = Box("Music", 0, 0, V(3), null, true).gameObject.AddComponent<BackgroundMusicTrigger>();
            m.backgroundMusic = song;
            m.fadeSpeed = 1;
        });
        System.Func<AudioClip, bool> plays = c => Object.FindObjectsOfType<AudioSource>().Any(s => s.clip == c && s.isPlaying);
        at.Activate();
        Assert.True(plays(on));
        at.Deactivate();
        Assert.True(plays(off));

        // the player stands in the music trigger from the first frame
        AudioSource ms = SoundManager.instance.musicSource;
        // The numbers fit a fade at fadeSpeed 1. Volume falls to about 0.5 by 0.5 s with no clip
        // set, swaps to the song near 1 s, climbs to about 0.5–0.9 by 1.5 s, and holds near 1 from
        // 2.5 s.
        EngineHost.Run(0.5f);
        Assert.InRange(ms.volume, 0.4f, 0.6f);
        Assert.Null(ms.clip);
        EngineHost.Run(1);
        Assert.Same(song, ms.clip);
        Assert.True(ms.isPlaying);
        Assert.InRange(ms.volume, 0.5f, 0.9f);
        EngineHost.Run(1);
        float v = ms.volume;
        Assert.InRange(v, 1, 1.05f);
        EngineHost.Run(0.2f);
        Assert.Equal(v, ms.volume);
    }
}
