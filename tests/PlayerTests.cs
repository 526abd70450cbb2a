/*
 * Checks the player, HUD, hints, pause and restart menus, checkpoints and camera by building
 * levels, moving the player directly or through input axes, and stepping frames. Small helpers
 * place the player, press buttons for one frame, and build checkpoint and hint triggers linked to
 * the scene's managers. Assertions read health, UI flags, alpha values, timeScale and the active
 * scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    static PlayerController P => GameManager.instance.GetPlayer();

    /// <summary>
    /// Fails with both vectors in the message when they are more than tol apart.
    /// </summary>
    static void Near(Vector3 e, Vector3 a, float tol = .01f) => Assert.True(Vector3.Distance(e, a) < tol, e + " vs " + a);

    /// <summary>
    /// Holds the button for one frame, then releases it for one frame.
    /// </summary>
    static void Press(string b)
    {
        EngineHost.SetButton(b, true);
        EngineHost.Frame();
        EngineHost.SetButton(b, false);
        EngineHost.Frame();
    }

    /// <summary>
    /// Teleports the player along x, at height 1 and z 0.
    /// </summary>
    static void Go(float x) => P.transform.position = new Vector3(x, 1, 0);

    /// <summary>
    /// A trigger checkpoint at x, linked to the scene's CheckpointManager.
    /// </summary>
    static Checkpoint Cp(float x)
    {
        GameObject g = Scenes.Make("Checkpoint", null, x);
        g.AddComponent<BoxCollider>().isTrigger = true;
        Checkpoint c = g.AddComponent<Checkpoint>();
        c.checkpointManager = Object.FindObjectOfType<CheckpointManager>();
        return c;
    }

    /// <summary>
    /// A trigger at x 5 that shows the hint "Dash".
    /// </summary>
    static void Tip()
    {
        GameObject g = Scenes.Make("Tip", null, 5);
        g.AddComponent<BoxCollider>().isTrigger = true;
        g.AddComponent<TutorialHint>().message = "Dash";
    }

    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void HudHealthBar()
    {
        Level(() => { Object.FindObjectOfType<PlayerController>().baseHealth = 5; Cp(0); });
        Transform bar = GameObject.Find("HealthBar").transform;
        // Segment i's alpha as a whole percent.
        int A(int i) => Mathf.RoundToInt(bar.GetChild(i).GetComponent<Image>().color.a * 100);
        Assert.Equal(2, bar.childCount);
        Assert.Equal(200, ((RectTransform)bar).sizeDelta.x);
        Assert.Same(UIController.instance.lastHealthSegment, bar.GetChild(0).GetComponent<Image>().sprite);
        // With 5 health, the bar has two segments 200 wide: the first is full and the second shows
        // 2 of 3, so 66.
        Assert.Equal((100, 66), (A(0), A(1)));
        P.TakeDamage(1);
        EngineHost.Frame();
        Assert.Equal((100, 33), (A(0), A(1)));
        P.TakeDamage(2, true);
        EngineHost.Frame();
        // From 4 health, 2 more damage leaves 2, which shows the first segment at 66 and the
        // second empty.
        Assert.Equal((66, 0), (A(0), A(1)));
        CheckpointManager.instance.LoadGame();
        EngineHost.Frame();
        // Loading the checkpoint restores the full 5.
        Assert.Equal((100, 66), (A(0), A(1)));

        // with health above 9 the bar, capped at three segments, shows full
        EngineHost.Reset();
        // Scenes are registered again after Reset, before a second level is built.
        Scenes.Register();
        Level(() => Object.FindObjectOfType<PlayerController>().baseHealth = 12);
        bar = GameObject.Find("HealthBar").transform;
        Assert.Equal((3, 100, 100, 100), (bar.childCount, A(0), A(1), A(2)));
        Assert.Equal(0, EngineHost.exceptionCount);
    }

    [Fact]
    public void Hints()
    {
        Level(Tip);
        Text t = UIController.instance.helpMessage;
        Go(5);
        // Three frames into the trigger, the hint text is set and fading in.
        EngineHost.Frame(3);
        Assert.Equal("Dash", t.text);
        Assert.InRange(t.color.a, .01f, .5f);
        EngineHost.Run(1.2f);
        Assert.True(t.color.a >= .99f);
        Go(0);
        EngineHost.Frame(3);
        // Three frames after leaving, it has started to fade out.
        Assert.InRange(t.color.a, .5f, .99f);
        EngineHost.Run(1.2f);
        Assert.True(t.color.a <= 0);
    }

    [Fact]
    public void HintLeftMidFade()
    {
        Level(Tip);
        Text t = UIController.instance.helpMessage;
        Go(5);
        EngineHost.Run(.3f);
        float a = t.color.a;
        Go(0);
        EngineHost.Frame();
        // the fade in stops and the fade out starts from where it was
        Assert.InRange(t.color.a, a - .11f, a - .01f);
        EngineHost.Run(1);
        Assert.True(t.color.a <= 0);
    }

    [Fact]
    public void Pause()
    {
        // a second HUD in the scene removes itself and leaves the first in charge
        Level(Scenes.Hud);
        UIController ui = UIController.instance;
        Assert.True(ui != null);
        Press("Pause");
        // Pausing shows the options and the pause image, hides the HUD, and stops time.
        Assert.Equal((true, false, true, 0f), (ui.options.activeSelf, ui.HUD.activeSelf, ui.pause.activeSelf, Time.timeScale));
        Press("Pause");
        Assert.Equal((false, true, false, 1f), (ui.options.activeSelf, ui.HUD.activeSelf, ui.pause.activeSelf, Time.timeScale));
        P.TakeDamage(9);
        EngineHost.Frame();
        Press("Pause");
        // Paused after death, the options open without the pause image, and the restart screen
        // stays up.
        Assert.Equal((true, false, false, 0f), (ui.options.activeSelf, ui.HUD.activeSelf, ui.pause.activeSelf, Time.timeScale));
        Assert.True(ui.restart.activeSelf);
        // a menu button that clears the screens resumes without the pause image
        ui.ClearMenu();
        Press("Pause");
        ui.ClearMenu();
        Assert.Equal((false, true, false, 1f), (ui.options.activeSelf, ui.HUD.activeSelf, ui.pause.activeSelf, Time.timeScale));
    }

    [Fact]
    public void DeathAndRestart()
    {
        Checkpoint c = null;
        Level(() => c = Cp(0));
        UIController ui = UIController.instance;
        restartMenuController R() => UIController.instance.restart.GetComponent<restartMenuController>();
        Go(3);
        P.TakeDamage(9);
        EngineHost.Frame();
        // Death shows the restart screen, hides the HUD and stops time.
        Assert.Equal((true, false, 0f), (ui.restart.activeSelf, ui.HUD.activeSelf, Time.timeScale));
        R().RestartFromCheckpoint();
        Assert.Equal((false, true, 1f), (ui.restart.activeSelf, ui.HUD.activeSelf, Time.timeScale));
        Near(c.transform.position, P.transform.position);
        // Restarting from the checkpoint moves the player back to x 0 with full health.
        Assert.Equal(9, P.GetHealth());

        P.TakeDamage(9, true);
        EngineHost.Frame();
        GameManager.instance.currentLevel = "level0_1";
        R().RestartLevel();
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Frame();
        // RestartLevel goes through the loading screen, one frame per scene.
        Assert.Equal("loadingScreen", Scene());
        EngineHost.Frame();
        Assert.Equal("level0_1", Scene());

        GameManager.instance.currentLevel = "level9";
        R().NewGame();
        // NewGame resets the current level to level0_1 before loading.
        Assert.Equal("level0_1", GameManager.instance.currentLevel);
        EngineHost.Frame();
        Assert.Equal("loadingScreen", Scene());
        EngineHost.Frame();
        R().MainMenu();
        EngineHost.Frame();
        Assert.Equal("mainMenu", Scene());
        Assert.Equal(0, EngineHost.exceptionCount);
    }

    [Fact]
    public void Checkpoints()
    {
        Checkpoint a = null, b = null;
        Collider r = null;
        Level(() => { a = Cp(5); b = Cp(-5); r = Scenes.Body<SphereCollider>("Crate", null, -5, 0); });
        // a crate passing through first does not use b up
        r.transform.position = new Vector3(20, 1, 0);
        EngineHost.Frame();
        Go(5);
        EngineHost.Frame();
        Go(-5);
        EngineHost.Frame();
        Go(20);
        EngineHost.Frame();
        P.TakeDamage(5);
        CheckpointManager.instance.LoadGame();
        // Loading returns the player to b, the last checkpoint it touched, with full health.
        Near(b.transform.position, P.transform.position);
        Assert.Equal(9, P.GetHealth());
        GameManager.instance.hardcore = true;
        Checkpoint h = Cp(10);
        EngineHost.Frame();
        // In hardcore mode, a new checkpoint switches itself off on its first frame.
        Assert.False(h.gameObject.activeSelf);
    }

    [Fact]
    public void Player()
    {
        Level();
        PlayerController p = P;
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Run(1);
        Vector3 d = new Vector3(1, 0, 1).normalized;
        // The body moves from the physics step after the frame that reads the axes.
        Near(new Vector3(0, 1, 0) + d * 4.9f, p.transform.position);
        Near(d, p.transform.forward);

        EngineHost.SetAxis("Vertical", 0);
        float x = p.transform.position.x;
        Press("Dash");
        EngineHost.Frame(8);
        // Without the objective, a dash covers about 1 unit in those frames.
        Assert.Equal(1, p.transform.position.x - x, 1);
        GainDashObjective g = new GameObject().AddComponent<GainDashObjective>();
        g.player = p;
        g.Activate();
        x = p.transform.position.x;
        Press("Dash");
        EngineHost.Frame(8);
        // Once GainDashObjective is active, the same dash covers about 3 units.
        Assert.InRange(p.transform.position.x - x, 2.6f, 3.4f);

        p.TakeDamage(2);
        p.TakeDamage(2);
        // The second hit straight after the first is ignored: 9 - 2 = 7.
        Assert.Equal(7, p.GetHealth());
        p.TakeDamage(2, true);
        // A hit with true still lands during that window.
        Assert.Equal(5, p.GetHealth());
        EngineHost.Run(1.1f);
        p.TakeDamage(2);
        // After 1.1 s, ordinary hits land again.
        Assert.Equal(3, p.GetHealth());
    }

    [Fact]
    public void Camera()
    {
        CameraTrigger Zoom(float x, bool zin)
        {
            GameObject g = Scenes.Make("Zoom", null, x);
            g.AddComponent<BoxCollider>().isTrigger = true;
            CameraTrigger z = g.AddComponent<CameraTrigger>();
            z.zoomIn = zin;
            z.zoomOut = !zin;
            return z;
        }
        Level(() => { Zoom(10, true); Zoom(-10, false); });
        CameraController c = CameraController.instance;
        Transform t = c.transform;
        PlayerController p = P;
        // With speed 0, the axes only turn the player, so the camera offset can be checked from a
        // fixed spot.
        p.speed = 0;
        p.transform.position = new Vector3(3, 1, 4);
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Run(5);
        // 10 behind the player, 1.2 (chaseOffset) ahead of it
        Near(new Vector3(3, 10, -6) + new Vector3(1, 0, 1).normalized * 1.2f, t.position);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.SetAxis("Vertical", 0);

        int Shakes(float dz)
        {
            // Intensity 1 at distance 0, 0.5 at 20 and 0 at 40, less 0.25 a frame, gives 4, 2 and
            // 0 frames of shake.
            c.Shake(1, .25f, p.transform.position + Vector3.forward * dz);
            int n = 0;
            // Counts frames until the camera rotation is back to identity, stopping at 20.
            for (EngineHost.Frame(); !t.rotation.Equals(Quaternion.identity) && n < 20; EngineHost.Frame())
                n++;
            return n;
        }
        // 1 - distance/40 of intensity 1, less 0.25 a frame
        Assert.Equal((4, 2, 0), (Shakes(0), Shakes(20), Shakes(40)));
        // each shake ends at once 10 behind and 9 above the player
        Near(new Vector3(3, 10, -6), t.position);

        UnityEngine.Camera cam = c.GetComponent<UnityEngine.Camera>();
        Go(10);
        EngineHost.Run(.5f);
        // Halfway through the zoom-in it is between 5.5 and 7, and it ends at 4.5.
        Assert.InRange(cam.orthographicSize, 5.5f, 7f);
        EngineHost.Run(.6f);
        Assert.Equal(4.5f, cam.orthographicSize);
        Go(-10);
        EngineHost.Run(1.1f);
        // The zoom-out trigger sets the size to 8.
        Assert.Equal(8f, cam.orthographicSize);
    }

    [Fact]
    public void RestartWithoutCheckpoint()
    {
        // A level built from the essentials alone, so no checkpoint is ever saved.
        EngineHost.RegisterScene("level2", Scenes.Essentials);
        EngineHost.LoadScene("level2");
        Checkpoint c = Cp(5);
        BoxCollider crate = Scenes.Body<BoxCollider>("Crate", null, 5, 0);
        // The 2-unit crate overlaps the checkpoint before it is moved away.
        crate.size = Vector3.one * 2;
        EngineHost.Frame();
        crate.transform.position = new Vector3(9, 1, 0);
        EngineHost.Frame();
        // not the player: its leaving leaves the checkpoint on
        Assert.True(c.gameObject.activeSelf);
        P.TakeDamage(9);
        EngineHost.Frame();
        restartMenuController r = UIController.instance.restart.GetComponent<restartMenuController>();
        r.RestartLevel();
        // RestartLevel leaves currentLevel at level0_1 and restores time.
        Assert.Equal(("level0_1", 1f), (GameManager.instance.currentLevel, Time.timeScale));
        Time.timeScale = 0;
        r.RestartFromCheckpoint();
        // With no checkpoint reached, restarting from one reloads level2 through the loading
        // screen.
        Assert.Equal(("level2", 1f), (GameManager.instance.currentLevel, Time.timeScale));
        EngineHost.Frame();
        Assert.Equal("loadingScreen", Scene());
    }
}
