/*
 * Drives the air gun and the devices it powers (dynamos, air-ball cores, a fan wall, a turret) in
 * headless levels. Each test builds its scene inside Level, presses buttons through EngineHost and
 * runs timed frames. It then asserts on rigidbody velocities, the PressureBar slider, wheel spin
 * and whether switched objects are on. The static helpers place balls, walls, dynamos and lights,
 * and Hold turns a button press into a timed hold followed by a release.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AirgunTests : GameTest
{
    /// <summary>
    /// The cast throws InvalidCastException if the player's current utility is not an Airgun.
    /// </summary>
    static Airgun Gun => (Airgun)GameManager.instance.GetPlayer().GetUtility();
    /// <summary>
    /// Tests read this slider as the gun's charge: it should rise while a fire button is held and
    /// read 0 after a shot.
    /// </summary>
    static Slider Bar => GameObject.Find("PressureBar").GetComponent<Slider>();

    /// <summary>
    /// With s at 0 the button goes down and up with no time between, which releases a button
    /// already held; the two frames after release give the game time to act on it before the caller
    /// asserts.
    /// </summary>
    static void Hold(string b, float s)
    {
        EngineHost.SetButton(b, true);
        EngineHost.Run(s);
        EngineHost.SetButton(b, false);
        EngineHost.Frame(2);
    }

    /// <summary>
    /// The physics stub has no gravity, so a ball keeps exactly zero velocity until a force reaches
    /// it; the asserts against Vector3.zero rely on that.
    /// </summary>
    static Rigidbody Ball(float x, float z) => Scenes.Body<SphereCollider>("Ball", null, x, z).attachedRigidbody;

    /// <summary>
    /// The layer decides whether a blast passes: in AirgunPrimaryFire the balls behind both a Level
    /// wall and a Traps wall are expected to stay still.
    /// </summary>
    static void Wall(string layer, float x, float z)
    {
        GameObject w = Scenes.Make("Wall", null, x, z);
        w.layer = LayerMask.NameToLayer(layer);
        w.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
    }

    static ChargeTrigger Dynamo(float x, float z)
    {
        BoxCollider d = Scenes.Body<BoxCollider>("Dynamo", null, x, z, "Dynamo");
        // The dynamo is kinematic, so Rigidbody.Integrate skips its velocity and drag and it stays
        // where it was placed.
        d.attachedRigidbody.isKinematic = true;
        ChargeTrigger c = d.gameObject.AddComponent<ChargeTrigger>();
        c.startsActive = true;
        c.rotatingWheel = Scenes.Make("Wheel", d.gameObject);
        // FreezePosition is 14, that is bits 2, 4 and 8, which Integrate tests as 2 << i for x, y
        // and z. All three velocity components are therefore zeroed each step, while rotation
        // stays free; tests read the wheel's angularVelocity.y as the dynamo's output.
        c.rotatingWheel.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        return c;
    }

    static Rigidbody Wheel(ChargeTrigger c) => c.rotatingWheel.GetComponent<Rigidbody>();

    static EmissionSwitch Light(GameObject parent)
    {
        GameObject g = Scenes.Make("Light", parent);
        g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
        return g.AddComponent<EmissionSwitch>();
    }

    [Fact]
    public void AirgunPrimaryFire()
    {
        Rigidbody a = null, l = null, t = null, side = null;
        HugBot e = null;
        ChargeTrigger d = null;
        Level(() =>
        {
            // the bot ahead of a in the overlap list: its boost is its own
            e = Scenes.Enemy<HugBot>("HugBot", null, 0, 6);
            // Ball a is straight ahead at z 2, l and t sit behind walls on the two layers, side is
            // off to x 5, and the bot at z 6 and the dynamo at z 8 lie farther along the same
            // line.
            a = Ball(0, 2);
            Wall("Level", -1, 3.5f);
            l = Ball(-1, 5);
            Wall("Traps", 1, 3.5f);
            t = Ball(1, 5);
            side = Ball(5, 0);
            // heavy: a light bot is thrown out of sight and calms down at once
            e.GetComponent<Rigidbody>().mass = 50;
            d = Dynamo(0, 8);
        });
        EngineHost.SetButton("Fire1", true);
        // This 0.5 s plus the 0.7 s inside Hold make 1.2 s, the 60 steps of 0.02 s that the
        // comment below counts.
        EngineHost.Run(0.5f);
        Assert.InRange(Bar.value, 500, 700);
        Hold("Fire1", 0.7f);
        Assert.Equal(0, Bar.value);
        // 60 steps charge past 900, clamped to 900; from 5 behind the gun (held at z 1), a is 6 away: 900 * (1 - 6/12)
        Assert.Equal(450, a.velocity.z, 1);
        Assert.Equal(Vector3.zero, l.velocity);
        Assert.Equal(Vector3.zero, t.velocity);
        // Ball side, 5 to the right of the gun, is expected to get nothing either.
        Assert.Equal(Vector3.zero, side.velocity);
        // The same blast reaches the bot at z 6, turning it on the player, and the dynamo at z 8,
        // spinning its wheel past 2.
        Assert.True(e.isAgressive);
        Assert.Equal(GameManager.instance.GetPlayer().transform, e.target);
        Assert.True(Wheel(d).angularVelocity.y > 2);
    }

    [Fact]
    public void AirgunSecondaryFire()
    {
        Rigidbody p = null;
        ChargeTrigger d = null;
        Level(() =>
        {
            // Ball p sits on the +x side and the dynamo on the -x side, so a push outward from x 0
            // drives p along +x.
            Wall("Level", 0, 8);
            p = Ball(3, 6);
            d = Dynamo(-3, 6);
        });
        Airgun g = Gun;
        // While locked, a full 1.1 s hold of Fire2 must leave no bullet.
        g.secondaryLocked = true;
        Hold("Fire2", 1.1f);
        Assert.True(g.getCurrentBullet() == null);
        // Activating the objective is expected to unlock secondary fire, so the same hold now
        // leaves a ball in flight.
        GainSecondaryFireObjective o = new GameObject().AddComponent<GainSecondaryFireObjective>();
        o.airgun = g;
        o.Activate();
        Hold("Fire2", 1.1f);
        GameObject ball = g.getCurrentBullet();
        Assert.True(ball != null);
        // A second press keeps the ball alive for three frames with the bar at 0. Half a second
        // later the ball is gone, and p and the dynamo have been pushed.
        EngineHost.SetButton("Fire2", true);
        EngineHost.Frame(3);
        Assert.True(ball != null);
        Assert.Equal(0, Bar.value);
        EngineHost.Run(0.5f);
        Assert.True(ball == null);
        Assert.Equal(0, Bar.value);
        Assert.True(p.velocity.x > 1);
        Assert.True(Wheel(d).angularVelocity.y > 2);
        // Fire2 is still down from the press above; a zero-length Hold releases it, so the next
        // full hold starts a fresh charge.
        Hold("Fire2", 0);
        Hold("Fire2", 1.1f);
        Assert.True(g.getCurrentBullet() != null);
    }

    [Fact]
    public void AirgunPickup()
    {
        Level();
        Airgun g = Gun;
        // With firing disabled, holding Fire1 for 0.3 s must leave the bar at 0.
        g.canFire = false;
        // Each model is a bare TurnObjectOnOff on its own object, starting active or not as given,
        // so the asserts can read activeSelf after Activate.
        TurnObjectOnOff M(bool on)
        {
            TurnObjectOnOff m = new GameObject().AddComponent<TurnObjectOnOff>();
            m.gameObject.SetActive(on);
            return m;
        }
        AirgunPickupObjective o = new GameObject().AddComponent<AirgunPickupObjective>();
        o.airgun = g;
        o.playerAirgunModel = M(false);
        o.airgunModelOnGround = M(true);
        o.airgunAimIndicator = M(false);
        EngineHost.SetButton("Fire1", true);
        EngineHost.Run(0.3f);
        Assert.Equal(0, Bar.value);
        o.Activate();
        // Fire1 is still held from before activation, so this 0.3 s must now lift the bar above
        // 300.
        EngineHost.Run(0.3f);
        Assert.True(Bar.value > 300);
        Assert.True(o.playerAirgunModel.gameObject.activeSelf);
        Assert.True(o.airgunAimIndicator.gameObject.activeSelf);
        Assert.False(o.airgunModelOnGround.gameObject.activeSelf);
    }

    static AirBallTrigger Core(Switchable door, bool on)
    {
        // The trigger sphere of radius 1.5 is centred at (0.5, 1, 5) once raised; a captured ball
        // is expected to settle exactly there.
        GameObject c = Scenes.Make("Core", null, 0.5f, 5);
        c.transform.position += Vector3.up;
        c.AddComponent<SphereCollider>().isTrigger = true;
        c.GetComponent<SphereCollider>().radius = 1.5f;
        AirBallTrigger t = c.AddComponent<AirBallTrigger>();
        t.startsActive = on;
        t.emission = Light(c);
        t.switchables.Add(door);
        return t;
    }

    [Fact]
    public void AirBallTriggerHoldsBall()
    {
        TurnObjectOnOff door = null;
        Level(() => Core(door = Scenes.Make("Door", null, 5, 5).AddComponent<TurnObjectOnOff>(), true));
        Assert.False(door.isActive);
        Hold("Fire2", 1.1f);
        EngineHost.Run(0.5f);
        // Half a second after the shot the door is still off; it comes on only after the two more
        // seconds below, once the ball sits at the core centre.
        Assert.False(door.isActive);
        // the player's ball is swapped for the trigger's own copy, which re-arms the gun
        Assert.True(Gun.getCurrentBullet() == null);
        Assert.False(Gun.isAirBallAirbone);
        EngineHost.Run(2);
        Assert.Equal(new Vector3(0.5f, 1, 5), Object.FindObjectOfType<AirBullet>().transform.position);
        Assert.True(door.isActive);
        // A short Fire1 blast is expected to switch the door off again.
        Hold("Fire1", 0.3f);
        Assert.False(door.isActive);
    }

    [Fact]
    public void DynamoSpinsAndSwitches()
    {
        ChargeTrigger d = null, l = null;
        TurnObjectOnOff door = null;
        SpinTrap s = null;
        Rigidbody b = null;
        Level(() =>
        {
            // Dynamo d at x 10 drives a door. The linear dynamo l at x 20 drives a magnet at x 30,
            // with a ball 2 beyond it at x 32, and a spin trap at x 40.
            d = Dynamo(10, 0);
            door = Scenes.Make("Door", null, 10, 5).AddComponent<TurnObjectOnOff>();
            d.switchables.Add(door);
            l = Dynamo(20, 0);
            l.linear = true;
            GameObject m = Scenes.Make("Magnet", null, 30, 0);
            m.transform.position += Vector3.up;
            m.AddComponent<ParticleSystem>();
            m.AddComponent<Animator>();
            MagnetPole mp = m.AddComponent<MagnetPole>();
            mp.model = m;
            b = Ball(32, 0);
            s = Scenes.Make("Spin", null, 40, 0).AddComponent<SpinTrap>();
            s.gameObject.AddComponent<Rigidbody>().angularDrag = 0;
            l.switchables.Add(mp);
            l.switchables.Add(s);
        });
        // Integrate divides angular velocity by 1 + angularDrag * step, so 1 gives 1.02 per 0.02 s
        // step, the 2% loss counted below; drag 0 on l's wheel keeps its speed exact.
        Wheel(d).angularDrag = 1;
        Wheel(l).angularDrag = 0;
        // each 900 adds 3; the wheel loses 2% a step: 3 -> 2.9, then 5.7, 3.4 after half a second, below 1 after 2 more
        d.forceQueue.Enqueue(900f);
        EngineHost.Frame(2);
        // After one push the wheel is near 2.9 and the door is off; the second push brings it to
        // about 5.7 and the door turns on, so the switching speed lies between the two.
        Assert.False(door.isActive);
        d.forceQueue.Enqueue(900f);
        EngineHost.Frame(2);
        Assert.True(door.isActive);
        EngineHost.Run(0.5f);
        Assert.True(door.isActive);
        // These 100 steps divide 3.4 by 1.02^100, about 7.2, leaving about 0.47, and the door goes
        // off.
        EngineHost.Run(2);
        Assert.False(door.isActive);
        // idle, the dynamo stops and drops its loop each frame: the stopped loops go away
        Assert.True(Object.FindObjectsOfType<AudioSource>().Count(a => a.name == "Dynamo_loop") <= 2);
        // Each pass adds one 900 push of 3 to l's undamped wheel, so w is its spin: 3, then 6.
        for (int w = 3; w <= 6; w += 3)
        {
            l.forceQueue.Enqueue(900f);
            // Three frames let the push take effect; the next single frame measures one step of
            // magnet pull, -15 * 3 / 8 * 0.02 = -0.1125 for w 3 and -0.225 for w 6, negative
            // because the ball at x 32 is drawn toward x 30.
            EngineHost.Frame(3);
            float v = b.velocity.x;
            EngineHost.Frame();
            // maxAttractionForce 15 times w / 8 for one 0.02 s step
            Assert.Equal(-15 * w / 8f * 0.02f, b.velocity.x - v, 4);
            // The spin trap's rigidbody has no angular drag and is expected to turn at exactly the
            // wheel's speed.
            Assert.Equal(w, s.GetComponent<Rigidbody>().angularVelocity.y, 4);
        }
    }

    [Fact]
    public void FanWallPushes()
    {
        FanWallBehaviour f = null;
        Rigidbody a = null, o = null;
        ChargeTrigger d = null;
        Level(() =>
        {
            GameObject g = Scenes.Make("Fan", null, 10, 10);
            g.transform.position += Vector3.up;
            g.AddComponent<BoxCollider>();
            // Unrotated, the trigger covers x 7 to 13 and z 9.5 to 19.5 around the fan at (10,
            // 10). Ball a at (9, 14) and the dynamo at (11, 16) fall inside it, and ball o at (9,
            // 22) falls outside.
            BoxCollider r = g.AddComponent<BoxCollider>();
            r.isTrigger = true;
            r.center = new Vector3(0, 0, 4.5f);
            r.size = new Vector3(6, 2, 10);
            g.AddComponent<ParticleSystem>();
            Light(g);
            f = g.AddComponent<FanWallBehaviour>();
            f.windSpeed = 10;
            a = Ball(9, 14);
            o = Ball(9, 22);
            d = Dynamo(11, 16);
            // in the stream but on a layer that the wind ray passes through
            Ball(11, 12).gameObject.layer = 2;
        });
        EngineHost.Run(0.2f);
        // Before Activate the wind must not move a.
        Assert.Equal(Vector3.zero, a.velocity);
        f.Activate();
        EngineHost.Run(0.2f);
        Assert.True(a.velocity.z > 0.5f);
        Assert.Equal(Vector3.zero, o.velocity);
        Assert.True(Wheel(d).angularVelocity.y > 2);
        f.Deactivate();
        EngineHost.Frame();
        // Integrate divides velocity by 1 + drag * step and adds only pending forces, so once the
        // wind stops, a ball with no drag keeps this exact velocity.
        Vector3 v = a.velocity;
        EngineHost.Run(0.2f);
        Assert.Equal(v, a.velocity);
        Assert.Equal(0, EngineHost.exceptionCount);
    }

    [Fact]
    public void AirTurretSnapsAndPushes()
    {
        AirTurret t = null;
        Rigidbody a = null;
        Level(() =>
        {
            GameObject g = Scenes.Make("Turret", null, -10, 0);
            g.transform.position += Vector3.up;
            g.AddComponent<Rigidbody>();
            Scenes.Make("Fan", g).AddComponent<ParticleSystem>();
            t = g.AddComponent<AirTurret>();
            t.startsActive = true;
            t.shootFrom = Scenes.Make("Nozzle", g, 0, 1);
            // 3 along the nozzle's forward once turned 60 degrees
            a = Ball(-10 + 4 * 0.866f, 2);
        });
        Rigidbody r = t.GetComponent<Rigidbody>();
        // At 2 rad/s for one second the turret would turn about 115 degrees unaided, yet it is
        // expected to stop at 60 with no spin left.
        r.angularVelocity = new Vector3(0, 2, 0);
        EngineHost.Run(1);
        Assert.Equal(60, t.transform.eulerAngles.y, 2);
        Assert.Equal(0, r.angularVelocity.y);
        Assert.Equal(Vector3.zero, a.velocity);
        // Turned 60 degrees, the nozzle faces between +x (sin 60 = 0.866) and +z (cos 60 = 0.5),
        // so both velocity parts of the ball grow.
        t.GetComponent<Connectable>().Activate();
        EngineHost.Frame(3);
        Assert.True(a.velocity.x > 1 && a.velocity.z > 0.5f);
        // Each one-second spin the other way ends one 60-degree step back: from 60 to 0, then from
        // 0 to 300, which is -60.
        foreach (int y in new[] { 0, 300 })
        {
            r.angularVelocity = new Vector3(0, -2, 0);
            EngineHost.Run(1);
            Assert.Equal(y, t.transform.eulerAngles.y, 2);
        }
    }

    [Fact]
    public void DynamoForceSteps()
    {
        ChargeTrigger d = null;
        Level(() => d = Dynamo(10, 0));
        Rigidbody w = Wheel(d);
        w.angularDrag = 0;
        // under 1.25 x basePower 300 adds 1, under 1.5 x adds 2, else 3; capped at 8
        float[] q = { 370, 1, 445, 3, 450, 6, 900, 8 };
        // Traced: 370 is under 375, so the spin goes 0 to 1; 445 is under 450, so 1 to 3; 450 is
        // not, so 3 to 6; 900 would give 9 but is cut to 8.
        for (int i = 0; i < q.Length; i += 2)
        {
            d.forceQueue.Enqueue(q[i]);
            EngineHost.Frame();
            Assert.Equal(q[i + 1], w.angularVelocity.y, 3);
        }
        // A wheel set spinning backwards at 9 is expected to read +8 after one frame.
        w.angularVelocity = new Vector3(0, -9, 0);
        EngineHost.Frame();
        Assert.Equal(8, w.angularVelocity.y, 3);
    }

    [Fact]
    public void AirgunSecondaryNeedsFullCharge()
    {
        Level();
        PlayerController p = GameManager.instance.GetPlayer();
        SpriteRenderer m = p.targetMarker.GetComponent<SpriteRenderer>();
        Sprite s = m.sprite;
        // Half a second gives a bar above 500 and the grenade marker, yet releasing then fires
        // nothing: the marker sprite reverts, the bar empties and no bullet exists;
        // AirgunSecondaryFire needed a 1.1 s hold.
        EngineHost.SetButton("Fire2", true);
        EngineHost.Run(0.5f);
        Assert.Same(p.grenadeSprite, m.sprite);
        Assert.True(Bar.value > 500);
        Hold("Fire2", 0);
        Assert.Same(s, m.sprite);
        Assert.Equal(0, Bar.value);
        Assert.True(Gun.getCurrentBullet() == null);
    }

    [Fact]
    public void AirBallTriggerOffOrSwitchedOff()
    {
        AirBallTrigger t = null;
        TurnObjectOnOff door = null;
        Level(() => t = Core(door = Scenes.Make("Door", null, 5, 5).AddComponent<TurnObjectOnOff>(), false));
        Rigidbody F()
        {
            // Each copy starts 3 short of the core centre on its line and moves +z at 5, with no
            // gravity to bend its path.
            Rigidbody b = Object.Instantiate(Gun.airBullet, new Vector3(0.5f, 1, 2), Quaternion.identity).GetComponent<Rigidbody>();
            b.velocity = Vector3.forward * 5;
            return b;
        }
        Rigidbody b1 = F();
        EngineHost.Run(2);
        // With the core inactive, b1 passes through at unchanged speed and the door stays off.
        Assert.Equal(5, b1.velocity.z);
        Assert.False(door.isActive);
        t.Activate();
        Rigidbody b2 = F();
        EngineHost.Run(2);
        Assert.True(door.isActive);
        // Deactivating the core while it holds a ball is expected to destroy the ball, leave an
        // Airsplosion and switch the door off.
        t.Deactivate();
        EngineHost.Frame(2);
        Assert.True(b2 == null);
        Assert.True(Object.FindObjectOfType<Airsplosion>() != null);
        Assert.False(door.isActive);
        // switched off while pulling a ball in, then on again: the next ball is captured
        t.Activate();
        b1 = F();
        EngineHost.Run(.5f);
        t.Deactivate();
        EngineHost.Frame();
        Assert.True(b1 == null);
        t.Activate();
        // a ball destroyed while it is pulled in frees the trigger for the next one
        F();
        EngineHost.Run(.5f);
        // The first ball fired in this test kept flying along z and is far past z 6, so the filter
        // leaves only the ball just fired.
        Object.Destroy(Object.FindObjectsOfType<AirBullet>().First(x => x.transform.position.z < 6).gameObject);
        F();
        EngineHost.Run(2);
        Assert.True(door.isActive);
        // with nothing captured, the player walking out leaves the door as it is
        t.Deactivate();
        door.Activate();
        Transform p = GameManager.instance.GetPlayer().transform;
        // The player is moved to the core centre for one frame and then back out.
        p.position = new Vector3(.5f, 1, 5);
        EngineHost.Frame();
        p.position = Vector3.up;
        EngineHost.Frame();
        Assert.True(door.isActive);
        Assert.Equal(0, EngineHost.exceptionCount);
    }
}
