/*
 * Checks the trigger and switchable components through their 0/1 isActive states over simulated
 * time. Scene builds only the given objects and runs one frame. Level is used where a player, HUD
 * or GameManager is needed, and adds the shared essentials first. Helpers create TurnObjectOnOff
 * targets, triggers already wired to them, trigger boxes and lit renderers. Is compares a bit
 * string, and At advances time before comparing, so each test reads as a timeline.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TriggerTests : GameTest, System.IDisposable
{
    /// <summary>
    /// Counts exceptions rather than checking only the last one, so an exception in any frame fails
    /// the test.
    /// </summary>
    public void Dispose() => Assert.Equal(0, EngineHost.exceptionCount);
    static TurnObjectOnOff O(GameObject p = null) => Scenes.Make("o", p).AddComponent<TurnObjectOnOff>();
    static Transform Player => GameManager.instance.GetPlayer().transform;
    /// <summary>
    /// Moves the component without running a frame; the next At or Frame lets trigger callbacks see
    /// the new position.
    /// </summary>
    static void Move(Component c, float x, float z) => c.transform.position = new Vector3(x, 1, z);
    static Color Glow(Component c) => c.GetComponent<Renderer>().materials[0].GetColor("_EmissionColor");
    /// <summary>
    /// Unlike Level, this adds no player, HUD or managers.
    /// </summary>
    static void Scene(System.Action a) { EngineHost.Build(a); EngineHost.Frame(); }

    /// <summary>
    /// Names the object after the trigger type and adds the given switchables in order, null
    /// entries included.
    /// </summary>
    static T Tr<T>(params Switchable[] s) where T : Trigger
    {
        T t = Scenes.Make(typeof(T).Name).AddComponent<T>();
        t.switchables.AddRange(s);
        return t;
    }

    /// <summary>
    /// Centers a cubic trigger box of the given edge on (x, 0, z); with edge 4 the zone spans 2
    /// units each way.
    /// </summary>
    static void Box(Component c, float x, float z, float size)
    {
        c.transform.position = new Vector3(x, 0, z);
        BoxCollider b = c.gameObject.AddComponent<BoxCollider>();
        b.size = Vector3.one * size;
        b.isTrigger = true;
    }

    /// <summary>
    /// The renderer and material are added before the component, whose Awake runs during
    /// AddComponent, so the component can find them.
    /// </summary>
    static T Lit<T>(GameObject g) where T : Component
    {
        g.AddComponent<MeshRenderer>().material = new Material(Shader.Find("S"));
        return g.AddComponent<T>();
    }

    // isActive of each switchable as 0/1
    static void Is(string bits, params Switchable[] s) => Assert.Equal(bits, string.Concat(s.Select(x => x.isActive ? 1 : 0)));
    /// <summary>
    /// Advances sec seconds and then checks; the times add up across calls.
    /// </summary>
    static void At(float sec, string bits, params Switchable[] s) { EngineHost.Run(sec); Is(bits, s); }

    /// <summary>
    /// The press and the release each take one frame.
    /// </summary>
    static void Submit()
    {
        EngineHost.SetButton("Submit", true);
        EngineHost.Frame();
        EngineHost.SetButton("Submit", false);
        EngineHost.Frame();
    }

    [Fact]
    public void Trigger()
    {
        TurnObjectOnOff a = null, b = null, c = null, d = null;
        ProximityTrigger t = null, s = null;
        Scene(() =>
        {
            a = O(); b = O(); c = O(); d = O();
            d.startsActive = true;
            // The null switchable and the empty SwitchableSettings must be passed over without an
            // exception, which Dispose checks.
            t = Tr<ProximityTrigger>(a, null);
            t.advancedSwitchables.Add(new Trigger.SwitchableSettings());
            t.advancedSwitchables.Add(new Trigger.SwitchableSettings { switchable = b, reverse = true });
            t.advancedSwitchables.Add(new Trigger.SwitchableSettings { switchable = c });
            s = Tr<ProximityTrigger>(d);
            s.startsActive = true;
        });
        // After the first frame s is on, while d is off with its object inactive despite
        // startsActive.
        Is("10", s, d);
        Assert.False(d.gameObject.activeSelf);
        t.ActivateSwitchables();
        Assert.True(a.isActive && a.gameObject.activeSelf);
        a.Deactivate();
        // A second ActivateSwitchables, after a was switched off directly, leaves a off.
        t.ActivateSwitchables();
        Is("0", a);
        // With reverse set, DeactivateSwitchables turns a on and ActivateSwitchables turns it off.
        t.reverse = true;
        t.DeactivateSwitchables();
        Is("1", a);
        t.ActivateSwitchables();
        Is("0", a);
        // In advanced mode the per-entry settings apply: b has reverse, so it moves opposite to c.
        t.advanced = true;
        t.DeactivateSwitchables();
        Is("010", a, b, c);
        t.ActivateSwitchables();
        Is("001", a, b, c);
        t.ToggleSwitchables();
        Is("101", a, b, c);
        // Toggle flips the trigger's own state, apart from its switchables.
        t.Toggle();
        Is("1", t);
        t.Toggle();
        Is("0", t);
    }

    [Fact]
    public void SwitchableGroupAndStage()
    {
        SwitchableGroup g = null;
        Stage st = null;
        TurnObjectOnOff a = null, b = null, w = null, sp = null, ob = null;
        Scene(() =>
        {
            g = Scenes.Make("g").AddComponent<SwitchableGroup>();
            // b is a grandchild of the group, reached through a, and the group's activation still
            // reaches it.
            a = O(g.gameObject);
            b = O(a.gameObject);
            st = Scenes.Make("s").AddComponent<Stage>();
            st.walls = new Switchable[] { w = O() };
            st.spawns = new Switchable[] { sp = O() };
            st.objectives = new Switchable[] { ob = O() };
        });
        g.Activate();
        Is("111", g, a, b);
        g.Deactivate();
        Is("000", g, a, b);
        Assert.False(b.gameObject.activeSelf);
        w.Activate();
        // Stage activation turns its walls off, including w switched on beforehand, and turns its
        // spawns and objectives on.
        st.Activate();
        Is("1011", st, w, sp, ob);
    }

    [Fact]
    public void Pulsable()
    {
        SwitchableGroup g = null;
        Scene(() =>
        {
            g = Scenes.Make("p").AddComponent<SwitchableGroup>();
            Pulsable p = g.gameObject.AddComponent<Pulsable>();
            p.pulsing = true;
            p.pulseOnInterval = 1;
            p.pulseOffInterval = 3;
        });
        // With 1 s on and 3 s off, starting off, the group is on from about 3 s, off from 4 s and
        // on again at 7 s. Each At checks just before or just after one of those edges.
        At(2.9f, "0", g);
        At(.2f, "1", g);
        At(.8f, "1", g);
        At(.2f, "0", g);
        At(2.8f, "0", g);
        At(.2f, "1", g);
    }

    [Fact]
    public void CompositeTrigger()
    {
        TurnObjectOnOff a = null;
        CompositeTrigger t = null;
        EmissionSwitch e = null;
        Transform f = null;
        Scene(() =>
        {
            t = Tr<CompositeTrigger>(a = O());
            // Each Activate counts one request. The Hex_Fill child scales by count over
            // requirement, capped at 1, so one request gives 0.5 and three still give 1.
            t.requiredActivateRequests = 2;
            f = Scenes.Make("Hex_Fill", t.gameObject).transform;
            e = Lit<EmissionSwitch>(Scenes.Make("e", t.gameObject));
        });
        t.Activate();
        Is("00", a, e);
        Assert.Equal(new Vector3(.5f, 0, .5f), f.localScale);
        t.Activate();
        t.Activate();
        Is("11", a, e);
        Assert.Equal(new Vector3(1, 0, 1), f.localScale);
        // Three requests were counted, so the first Deactivate leaves 2 and a stays on. The second
        // drops the count to 1, below the requirement, and turns a and the switch off.
        t.Deactivate();
        Is("1", a);
        t.Deactivate();
        Is("00", a, e);
        t.Deactivate();
        t.Deactivate();
        // Extra Deactivates stop the count at 0.
        Assert.Equal(0, t.activateRequestsCount);
        Assert.Equal(Vector3.zero, f.localScale);
        // With onlyActivate, meeting the requirement turns a on, and a later Deactivate does not
        // turn it off.
        t.onlyActivate = true;
        t.Activate();
        t.Activate();
        t.Deactivate();
        Is("1", a);
    }

    [Fact]
    public void DelayTrigger()
    {
        TurnObjectOnOff a = null, b = null, c = null;
        DelayTrigger t = null, u = null;
        Level(() =>
        {
            t = Tr<DelayTrigger>(a = O());
            t.activateDelay = 1;
            t.deactivateDelay = 2;
            u = Tr<DelayTrigger>(b = O(), c = O());
            u.activateDelay = 1.2f;
            u.deactivateDelay = .8f;
            ProximityTrigger z = Tr<ProximityTrigger>(u);
            Box(z, 10, 10, 4);
            z.startsActive = true;
        });
        t.Activate();
        // With an activate delay of 1 s, a is off at 0.9 s and on at 1.1 s. With a deactivate
        // delay of 2 s, it is still on at 1.8 s and off at 2.1 s.
        At(.9f, "0", a);
        At(.2f, "1", a);
        t.Deactivate();
        At(1.8f, "1", a);
        At(.3f, "0", a);
        t.Activate();
        At(.5f, "0", a);
        // Deactivated 0.5 s after Activate, the pending activation is dropped, so nothing turns on
        // by 1.1 s.
        t.Deactivate();
        At(.6f, "00", t, a);
        // switched on again during the off delay, it stays on
        t.Activate();
        At(1.1f, "1", a);
        t.Deactivate();
        At(1, "1", a);
        t.Activate();
        // The Activate that comes 1 s into the 2 s off delay cancels it, and 2 s later the trigger
        // and a are both on.
        At(2, "11", t, a);
        // behind a zone that starts active, its Start's deactivate is not queued
        Move(Player, 10, 10);
        // Entering the zone drives u: b and c turn on after u's 1.2 s delay. After the player
        // leaves, the 0.8 s delay turns them off, and entering again turns them on after 1.2 s.
        At(1.1f, "00", b, c);
        At(.2f, "11", b, c);
        Move(Player, 0, 0);
        At(.7f, "11", b, c);
        At(.2f, "00", b, c);
        Move(Player, 10, 10);
        At(1.3f, "11", b, c);
    }

    [Fact]
    public void IntervalTrigger()
    {
        TurnObjectOnOff a = null;
        IntervalTrigger t = null;
        Scene(() =>
        {
            t = Tr<IntervalTrigger>(a = O());
            t.activeTime = 1;
            t.deactiveTime = 2;
        });
        t.Activate();
        // Starting off, a turns on after deactiveTime 2 s, off after activeTime 1 s, and on again
        // 2 s later.
        At(1.9f, "0", a);
        At(.2f, "1", a);
        At(.8f, "1", a);
        At(.2f, "0", a);
        At(1.8f, "0", a);
        At(.2f, "1", a);
        t.Deactivate();
        // By default Deactivate leaves a as it is; with turnAllOff, a is switched off at once.
        At(1.5f, "1", a);
        t.switchablesActionOnDeactivate = global::IntervalTrigger.deactivateAction.turnAllOff;
        t.Deactivate();
        Is("0", a);
    }

    [Fact]
    public void StaggerTrigger()
    {
        TurnObjectOnOff a = null, b = null, c = null;
        StaggerTrigger t = null;
        Scene(() =>
        {
            t = Tr<StaggerTrigger>(a = O(), b = O(), c = O());
            t.interval = 1;
            t.startsActive = true;
        });
        // Each interval turns the next switchable on, and after the last one the sequence turns
        // them off from the first: 100, 110, 111, 011.
        Is("100", a, b, c);
        At(1.01f, "110", a, b, c);
        At(1, "111", a, b, c);
        At(1, "011", a, b, c);
        // Deactivate pauses the sequence, so two seconds later nothing has changed.
        t.Deactivate();
        At(2, "011", a, b, c);
        t.Activate();
        // Switched on again, the next step comes within 0.1 s and turns b off.
        At(.1f, "001", a, b, c);
        t.Deactivate();
        At(.1f, "001", a, b, c);
        // After a quick off and on, the following step, which turns c off, comes within 0.85 s.
        t.Activate();
        At(.85f, "000", a, b, c);
    }

    [Fact]
    public void WaveTrigger()
    {
        var s = new TurnObjectOnOff[6];
        var w = new WaveTrigger[2];
        Scene(() =>
        {
            for (int i = 0; i < 6; i++)
                s[i] = O();
            for (int i = 0; i < 2; i++)
            {
                // Each wave trigger runs three switchables in groups of waveGroupCount 2 with a 1
                // s interval; only the second trigger rests at the end.
                w[i] = Tr<WaveTrigger>(s[3 * i], s[3 * i + 1], s[3 * i + 2]);
                w[i].waveGroupCount = 2;
                w[i].interval = 1;
                w[i].startsActive = true;
                w[i].hasRestAtEnd = i == 1;
            }
        });
        // first three without rest, last three with it
        Is("100100", s);
        At(1.01f, "110110", s);
        At(1, "011011", s);
        At(1, "001001", s);
        At(1, "100000", s);
        At(1, "110100", s);
        // The first wave keeps its state when deactivated, while the second, set to turnAllOff,
        // clears its switchables.
        w[1].switchablesActionOnDeactivate = global::WaveTrigger.deactivateAction.turnAllOff;
        w[0].Deactivate();
        w[1].Deactivate();
        At(2, "110000", s);
        // on again: after turnAllOff the wave starts from the first; off and on within an
        // interval, still one step an interval
        w[0].Activate();
        w[1].Activate();
        EngineHost.Frame();
        Is("011100", s);
        w[0].Deactivate();
        w[0].Activate();
        At(.5f, "001100", s);
        At(1, "100110", s);
    }

    [Fact]
    public void TimeTriggers()
    {
        TurnObjectOnOff a = null, b = null;
        TimeTrigger t = null;
        TimeTriggerInvicible i = null;
        Level(() =>
        {
            t = Tr<TimeTrigger>(a = O());
            t.waitTime = 2;
            i = Tr<TimeTriggerInvicible>(b = O());
            i.waitTime = 2;
        });
        // The HUD text shows the remaining wait of a running time trigger and is hidden when none
        // is running.
        Text hud = UIController.instance.TriggerTimer;
        t.Activate();
        i.Activate();
        // After waitTime 2 s both triggers switch themselves off and their targets on.
        At(1.9f, "1100", t, i, a, b);
        At(.2f, "0011", t, i, a, b);
        Assert.False(hud.IsActive());
        t.Activate();
        i.Activate();
        At(1.5f, "11", t, i);
        Assert.True(hud.IsActive());
        // 1.5 s into the second wait, 0.5 s remain.
        Assert.Equal("TIME TILL TRIGGER: 0.5", hud.text);
    }

    [Fact]
    public void FillTrigger()
    {
        TurnObjectOnOff a = null;
        FillTrigger t = null;
        Scene(() =>
        {
            t = Tr<FillTrigger>(a = O());
            t.fillPerSecond = 40;
            t.emptyPerSecond = 20;
            t.progressIndicator = t.gameObject.AddComponent<Light>();
        });
        // Filling at 40 a second, a turns on between 2.9 s and 3.1 s with currentFill at 100; the
        // progress light's spot angle reads 20 just before that.
        t.Activate();
        At(2.9f, "0", a);
        Assert.Equal(20, t.progressIndicator.spotAngle);
        At(.2f, "1", a);
        Assert.Equal(100, t.currentFill);
        // Emptying at 20 a second, after 3 s the fill is 100 - 60 = 40 and a is still on; 2 s more
        // empties it and a turns off.
        t.Deactivate();
        At(3, "1", a);
        Assert.Equal(40, t.currentFill);
        At(2, "0", a);
    }

    [Fact]
    public void ProximityTrigger()
    {
        TurnObjectOnOff a = null;
        ProximityTrigger t = null;
        SphereCollider b = null;
        Level(() =>
        {
            t = Tr<ProximityTrigger>(a = O());
            Box(t, 10, 10, 4);
            t.delay = 1;
            t.startsActive = true;
            b = Scenes.Body<SphereCollider>("b", null, 30, 0);
        });
        // A plain body in the zone does not start the 1 s delay, so a stays off.
        Move(b, 10, 10);
        At(1.1f, "0", a);
        // The player's entry starts the delay: 0.3 + 0.6 = 0.9 s later a is still off, and at 1.1
        // s it is on, regardless of b leaving.
        Move(Player, 10, 10);
        At(.3f, "0", a);
        Move(b, 30, 0);
        At(.6f, "0", a);
        At(.2f, "1", a);
        // Leaving turns a off within 0.1 s, and a visit shorter than the delay never turns it on.
        Move(Player, 0, 0);
        At(.1f, "0", a);
        Move(Player, 10, 10);
        At(.5f, "0", a);
        Move(Player, 0, 0);
        At(1, "0", a);
        // Once the trigger is deactivated, the player entering no longer switches a.
        t.Deactivate();
        Move(Player, 10, 10);
        At(1.1f, "0", a);
    }

    [Fact]
    public void OneTimeSwitches()
    {
        TurnObjectOnOff a = null, b = null;
        OneTimeSwitch t = null;
        OneTimeSwitchInvicible i = null;
        Level(() =>
        {
            t = Tr<OneTimeSwitch>(a = O());
            Box(t, 10, 10, 4);
            t.startsActive = true;
            t.screen = Lit<ComputerScreen>(t.gameObject);
            t.screen.materialIndexes = new[] { 0 };
            i = Tr<OneTimeSwitchInvicible>(b = O());
        });
        // Submit away from the switch does nothing, and the screen shows its off color. Inside the
        // zone, the screen shows the on color.
        Submit();
        Is("0", a);
        Assert.Equal(t.screen.offColor, Glow(t));
        Move(Player, 10, 10);
        EngineHost.Frame();
        Assert.Equal(t.screen.onColor, Glow(t));
        // A Submit inside turns a on and sets the screen to its activate color. Another Submit
        // there turns a on again after it was switched off directly.
        Submit();
        Is("1", a);
        Assert.Equal(t.screen.activateColor, Glow(t));
        a.Deactivate();
        Submit();
        Is("1", a);
        // After the player leaves, Submit no longer reaches the switch, so a stays off.
        Move(Player, 0, 0);
        a.Deactivate();
        Submit();
        Is("0", a);
        Assert.Equal(t.screen.offColor, Glow(t));
        Is("0", b);
        // The invincible switch turns b back on in the frame after b is switched off directly.
        i.Activate();
        EngineHost.Frame();
        b.Deactivate();
        EngineHost.Frame();
        Is("1", b);
    }

    [Fact]
    public void PressurePlate()
    {
        TurnObjectOnOff a = null;
        PressurePlate p = null;
        SphereCollider x = null, y = null;
        HugBot e = null;
        Level(() =>
        {
            p = Tr<PressurePlate>(a = O());
            p.startsActive = true;
            p.transform.position = new Vector3(50, 0, 50);
            p.emissionSwitch = Lit<EmissionSwitch>(Scenes.Make("e"));
            GameObject g = Scenes.Make("Plate", p.gameObject);
            // tall enough to hold what stands on it while lowered by 6.5
            Box(g.transform, 50, 50, 20);
            p.plate = g.AddComponent<Plate>();
            p.plate.pressurePlate = p;
            x = Scenes.Body<SphereCollider>("x", null, 80, 0);
            y = Scenes.Body<SphereCollider>("y", null, 80, 5);
            e = Scenes.Enemy<HugBot>("Bot", null, 80, 10);
        });
        // Half a second lets the bodies and the bot settle before they are placed on the plate.
        EngineHost.Run(.5f);
        // With two bodies pressing, a and the emission switch go on and the plate lowers by 6.5. a
        // stays on until both bodies have left.
        Move(x, 50, 50);
        Move(y, 51, 50);
        At(.5f, "11", a, p.emissionSwitch);
        Assert.Equal(-6.5f, p.plate.transform.localPosition.y, 3);
        Move(x, 80, 0);
        At(.7f, "1", a);
        Move(y, 80, 5);
        At(.7f, "00", a, p.emissionSwitch);
        Assert.Equal(0, p.plate.transform.localPosition.y, 3);
        // an enemy killed on the plate no longer holds it down
        Move(e, 50, 50);
        At(.5f, "1", a);
        e.TakeDamage(100);
        At(.5f, "0", a);
        // With willDeactivate false, a stays on after the body leaves.
        p.willDeactivate = false;
        Move(x, 50, 50);
        At(.5f, "1", a);
        Move(x, 80, 0);
        At(.7f, "1", a);
        // While the trigger is deactivated the plate still lowers under a body, but a stays off.
        p.Deactivate();
        Move(x, 50, 50);
        At(.5f, "0", a);
        Assert.Equal(-6.5f, p.plate.transform.localPosition.y, 3);
    }

    [Fact]
    public void KillObjective()
    {
        TurnObjectOnOff a = null;
        KillObjective k = null;
        Level(() =>
        {
            k = Tr<KillObjective>(a = O());
            k.requiredKills = 2;
        });
        GameManager gm = GameManager.instance;
        // A death before Activate is not counted, and the second Activate neither resets nor
        // doubles the count.
        gm.EnemyDied();
        k.Activate();
        k.Activate();
        gm.EnemyDied();
        Is("10", k, a);
        Assert.Equal(1, k.currentKills);
        // The second counted kill meets requiredKills 2: the objective turns itself off, a turns
        // on, and the count resets to 0.
        gm.EnemyDied();
        Is("01", k, a);
        Assert.Equal(0, k.currentKills);
    }

    [Fact]
    public void BallTriggers()
    {
        TurnObjectOnOff a = null, c = null;
        BallTrigger t = null;
        SphereCollider ball = null, other = null;
        Scene(() =>
        {
            t = Tr<BallTrigger>(a = O());
            Box(t, 10, 10, 8);
            t.emissionSwitch = Lit<EmissionSwitch>(Scenes.Make("e"));
            GameObject g = Scenes.Make("Bottom", t.gameObject);
            g.AddComponent<BoxCollider>();
            g.AddComponent<BallTriggerBottom>().ballTrigger = t;
            // a floor over the hole, watched by a second trigger's bottom
            BallTrigger u = Tr<BallTrigger>(c = O());
            u.emissionSwitch = Lit<EmissionSwitch>(Scenes.Make("e"));
            g = Scenes.Make("Floor", t.gameObject);
            Collider f = g.AddComponent<BoxCollider>();
            g.AddComponent<BallTriggerBottom>().ballTrigger = u;
            g = Scenes.Make("Top", t.gameObject);
            Box(g.transform, 10, 10, 8);
            g.AddComponent<BallTriggerTop>().floorColliders = new List<Collider> { f };
            ball = Scenes.Body<SphereCollider>("Ball", null, 13, 10, "Ball");
            // With drag 10, the ball comes to rest within 0.5 of the trigger's center by 2 s.
            ball.attachedRigidbody.drag = 10;
            other = Scenes.Body<SphereCollider>("Ball", null, -30, 30, "Ball");
        });
        // c, the target of the trigger watching the floor's bottom, stays off while the ball sits
        // in the hole.
        At(2, "110", a, t.emissionSwitch, c);
        Assert.True(Vector3.Distance(ball.transform.position, t.transform.position) < .5f);
        // a second ball touches the bottom and rolls off
        other.transform.position = ball.transform.position;
        At(.1f, "1", a);
        Move(other, -30, 30);
        At(.1f, "1", a);
        // Moving the ball out turns a and the switch off. Putting it back turns a on, and
        // destroying the ball turns a off again.
        Move(ball, 30, 30);
        At(.1f, "00", a, t.emissionSwitch);
        Move(ball, 10, 10);
        At(.1f, "1", a);
        Object.Destroy(ball.gameObject);
        At(.1f, "0", a);
    }
}
