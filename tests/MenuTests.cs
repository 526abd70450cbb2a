/*
 * Drives the menu, loading, splash, credits and options scenes and asserts which scenes EngineHost
 * loads, what the UI shows and what gets saved. Each test loads or builds a scene, calls the
 * controller methods or raises UI events directly, then steps frames. The constructor points
 * persistentDataPath at a new temp folder, so saved levels and options start empty in every test.
 * Several tests set Time.timeScale to 0 first, so they can see which actions restore it to 1.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Scenes;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    /// <summary>
    /// Each test gets a fresh save folder, so nothing one test saves can unlock levels in another.
    /// </summary>
    public MenuTests() { Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName; }

    static string Active() { return SceneManager.GetActiveScene().name; }

    [Fact]
    public void Splash()
    {
        EngineHost.LoadScene("splash");
        Image logo = Object.FindObjectOfType<Image>();
        EngineHost.Frame();
        // The logo fades in from near-invisible, reaches full alpha by 2 s, and is fading out by
        // 4.5 s.
        Assert.True(logo.color.a < .1f);
        EngineHost.Run(.5f);
        Assert.InRange(logo.color.a, .2f, .9f);
        EngineHost.Run(1.5f);
        Assert.True(logo.color.a >= 1);
        EngineHost.Run(2.5f);
        Assert.InRange(logo.color.a, .1f, .9f);
        Assert.Equal("splash", Active());
        EngineHost.Run(2);
        // About 6.5 s after loading, the splash hands over to the main menu.
        Assert.Equal("mainMenu", Active());
    }

    [Fact]
    public void MainMenu()
    {
        // Gives controlsMenu a controller, so that its MainMenu button can be clicked in the table
        // below.
        EngineHost.RegisterScene("controlsMenu", () => Make("Canvas").AddComponent<mainMenuController>());
        EngineHost.LoadScene("mainMenu");
        EngineHost.Frame();
        mainMenuController m = Object.FindObjectOfType<mainMenuController>();
        Transform ov = GameObject.Find("Canvas/Controller Overlays").transform;
        // Lists the names of the overlay's active children, in their order, comma-separated.
        Func<string> shown = () => string.Join(",", from Transform t in ov where t.gameObject.activeSelf select t.name);
        m.ShowPCImage();
        Assert.Equal("Keyboard Image,Close Overlay", shown());
        m.RemoveControlOverlay();
        Assert.Equal("", shown());
        m.ShowGamepadImage();
        Assert.Equal("Gamepad Image,Close Overlay", shown());
        m.RemoveControlOverlay();
        Assert.Equal("", shown());
        m.ExitGame();
        Assert.True(EngineHost.quitRequested);

        m.ContinueGame();
        EngineHost.Frame(2);
        // With no level set yet, ContinueGame goes through the loading screen to level0_1.
        Assert.Equal(new[] { "mainMenu", "loadingScreen", "level0_1" }, EngineHost.loadedScenes);

        var clicks = new (Action<mainMenuController>, string, string)[] {
            (c => c.NewGame(), "loadingScreen", "level0_1"), (c => c.LoadGame(), "loadingScreen", "level0_1"),
            (c => c.ContinueGame(), "loadingScreen", "level 005"), (c => c.Options(), "mainMenu", "optionsMenu"),
            (c => c.LevelMenu(), "mainMenu", "levelMenu"), (c => c.Credits(), "mainMenu", "Credits"),
            (c => c.Controls(), "mainMenu", "controlsMenu"), (c => c.MainMenu(), "controlsMenu", "mainMenu") };
        foreach (var (click, via, scene) in clicks)
        {
            // The last entry clicks from inside controlsMenu, so that scene is not replaced with
            // the main menu.
            if (Active() != "controlsMenu")
                EngineHost.LoadScene("mainMenu");
            // ContinueGame follows currentLevel, while NewGame and LoadGame still open level0_1.
            GameManager.instance.currentLevel = "level 005";
            Time.timeScale = 0;
            click(Object.FindObjectOfType<mainMenuController>());
            EngineHost.Frame(2);
            Assert.Equal(new[] { via, scene }, EngineHost.loadedScenes.TakeLast(2));
            // Only clicks that go through the loading screen restore timeScale to 1; the others
            // leave it at 0.
            Assert.Equal(via == "loadingScreen" ? 1 : 0, Time.timeScale);
        }
    }

    [Fact]
    public void LoadingScreenOpensLevel()
    {
        EngineHost.LoadScene("loadingScreen");
        // Set after the scene loads but before its first frame, when the loading screen reads
        // them.
        GameManager.instance.currentLevel = "level0_1";
        GameManager.instance.currentLevelName = "Initialize";
        Text t = Object.FindObjectOfType<LoadingScreen>().levelNameText;
        EngineHost.Frame();
        Assert.Equal("Initialize", t.text);
        // One frame is enough to show the name and open the level.
        Assert.Equal("level0_1", Active());

        // A later load without a name (as NextScene's) keeps the scene's text.
        EngineHost.LoadScene("loadingScreen");
        t = Object.FindObjectOfType<LoadingScreen>().levelNameText;
        t.text = "Loading";
        EngineHost.Frame();
        Assert.Equal("Loading", t.text);
        Assert.Equal("level0_1", Active());
    }

    [Fact]
    public void LevelMenu()
    {
        SaveGameManager save = SaveGameManager.GetInstance();
        // level 012 is saved unlocked; level 003 is saved but locked.
        save.SaveLevel(new LevelData { levelName = "level 012", unlocked = true });
        save.SaveLevel(new LevelData { levelName = "level 003" });
        var b = new Button[18];
        levelMenuController m = null;
        EngineHost.Build(() =>
        {
            Managers();
            m = Make("Canvas").AddComponent<levelMenuController>();
            for (int i = 0; i < b.Length; i++)
                (b[i] = Make("Level" + (i + 1).ToString("000"), m.gameObject).AddComponent<Button>()).interactable = false;
            m.buttons = b;
            m.cursorTexture = new Texture2D(32, 32);
            b[11].onClick.AddListener(m.Level012);
        });
        EngineHost.Frame();
        Assert.Equal(m.cursorTexture, EngineHost.cursor);
        // Only index 11, Level012, becomes interactable; the locked level 003 stays off.
        Assert.Equal(new[] { 11 }, Enumerable.Range(0, 18).Where(i => b[i].interactable));
        Time.timeScale = 0;
        b[11].onClick.Invoke();
        Assert.Equal(1, Time.timeScale);
        // The click restores time, clears the custom cursor and sets the level's display name
        // before loading.
        Assert.Null(EngineHost.cursor);
        Assert.Equal("Don’t get it twisted", GameManager.instance.currentLevelName);
        EngineHost.Frame(2);
        Assert.Equal(new[] { "loadingScreen", "level 012" }, EngineHost.loadedScenes);
    }

    [Fact]
    public void LevelEnd()
    {
        Level(() =>
        {
            // A kinematic trigger 4 units ahead of the player, which the Vertical axis walks it
            // into.
            BoxCollider exit = Body<BoxCollider>("Exit", null, 0, 4);
            exit.isTrigger = true;
            exit.attachedRigidbody.isKinematic = true;
            ProximityTrigger t = exit.gameObject.AddComponent<ProximityTrigger>();
            t.startsActive = true;
            NextScene n = Make("Level End").AddComponent<NextScene>();
            n.nextSceneName = "level0_1";
            t.switchables.Add(n);
        });
        EngineHost.SetAxis("Vertical", 1);
        EngineHost.Run(1.5f);
        Assert.Equal(new[] { "loadingScreen", "level0_1" }, EngineHost.loadedScenes);
        // A fresh SaveGameManager reads level0_1 as unlocked from disk.
        Assert.True(new SaveGameManager().GetLevel("level0_1").unlocked);
    }

    [Fact]
    public void Options()
    {
        Toggle bloom = null, vig = null;
        Level(() =>
        {
            optionsMenuController o = Make("Options Menu").AddComponent<optionsMenuController>();
            o.bloom = bloom = Make("Bloom", o.gameObject).AddComponent<Toggle>();
            o.vignetting = vig = Make("Vignetting", o.gameObject).AddComponent<Toggle>();
        });
        Func<Behaviour[]> fx = () =>
        {
            GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
            return new Behaviour[] { cam.GetComponent<Bloom>(), cam.GetComponent<VignetteAndChromaticAberration>() };
        };
        // Both camera effects start off while the saved options are empty.
        Assert.False(fx()[0].enabled || fx()[1].enabled);
        bloom.isOn = true;
        // Toggling writes the preference at once, as the string "True".
        Assert.Equal("True", PlayerPrefs.GetString("bloom"));
        // Pauses and unpauses twice; the saved bloom setting is then on the camera.
        for (int i = 0; i < 2; i++)
        {
            EngineHost.SetButton("Pause", true);
            EngineHost.Frame();
            EngineHost.SetButton("Pause", false);
            EngineHost.Frame();
        }
        Assert.True(fx()[0].enabled);
        Assert.False(fx()[1].enabled);

        bloom.isOn = false;
        vig.isOn = true;
        Assert.Equal("False", PlayerPrefs.GetString("bloom"));
        Assert.Equal("True", PlayerPrefs.GetString("vignetting"));
        // Reloading the level applies the saved choices: bloom off, vignetting on.
        EngineHost.LoadScene("level0_1");
        EngineHost.Frame();
        Assert.False(fx()[0].enabled);
        Assert.True(fx()[1].enabled);
    }

    [Fact]
    public void Credits()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        var png = new byte[24];
        png[23] = 40; // PNG header: height 40 in bytes 20-23
        File.WriteAllBytes(Path.Combine(dir, "logo.png"), png);
        EngineHost.resourcesPath = dir;
        // Makes a prefab with a RectTransform and, when given, one more component type.
        Func<string, Type, GameObject> line = (n, t) =>
        {
            GameObject p = EngineHost.Prefab(n);
            p.AddComponent<RectTransform>();
            if (t != null)
                p.AddComponent(t);
            return p;
        };
        var two = line("Two", null).AddComponent<CreditLineInstanceTwoColumns>();
        two.header = Make("Header", two.gameObject);
        two.text = Make("Text", two.gameObject);
        two.header.AddComponent<Text>();
        two.text.AddComponent<Text>();
        creditsController c = null;
        EngineHost.Build(() =>
        {
            c = Make("Credits").AddComponent<creditsController>();
            c.linePrefabs = new CreditLineInstance[] {
                line("Title", typeof(Text)).AddComponent<CreditLineInstanceTitle>(),
                line("Single", typeof(Text)).AddComponent<CreditLineInstanceSingleColumn>(), two,
                line("Image", typeof(Image)).AddComponent<CreditLineInstanceImage>(),
                line("Space", null).AddComponent<CreditLineInstanceSpace>() };
            // Five entries, one of each credit type, each shown for 1 s.
            foreach (var (type, data, data2) in new[] { (CreditType.Title, "Credits", ""),
                (CreditType.SingleColumn, "Made by", ""), (CreditType.TwoColumns, "Code", "Ann"),
                (CreditType.Image, "logo", ""), (CreditType.EmptySpace, "", "") })
                c.entries.Add(new creditsController.CreditEntry { type = type, data = data, data2 = data2, time = 1 });
        });
        EngineHost.Frame();
        var seen = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 5; i++)
        {
            EngineHost.Run(.5f);
            CreditLineInstance l = c.GetComponentInChildren<CreditLineInstance>();
            Image img = l.GetComponent<Image>();
            seen.Add(l.GetType().Name + ":" + string.Join("/", l.GetComponentsInChildren<Text>().Select(t => t.text))
                + (img ? img.sprite?.name + l.GetComponent<RectTransform>().sizeDelta.y : ""));
            if (i == 0)
                Assert.InRange(l.GetComponent<Text>().canvasRenderer.GetAlpha(), .2f, .8f);
            EngineHost.Run(1.5f);
        }
        Assert.Equal(new[] { "CreditLineInstanceTitle:Credits", "CreditLineInstanceSingleColumn:Made by",
            "CreditLineInstanceTwoColumns:Code/Ann", "CreditLineInstanceImage:logo40", "CreditLineInstanceSpace:" }, seen);
        EngineHost.Run(.1f);
        // Shortly after the last entry, the credits return to the main menu.
        Assert.Equal("mainMenu", Active());
    }

    [Fact]
    public void MenuButtons()
    {
        // 22050 samples at 44100 Hz make a 0.5 s clip.
        AudioClip hover = AudioClip.Create("hover", 22050, 1, 44100, false);
        AudioClip click = AudioClip.Create("click", 22050, 1, 44100, false);
        AudioSource src = null;
        buttonSound bs = null;
        Image img = null;
        EngineHost.Build(() =>
        {
            src = Make("AudioSource").AddComponent<AudioSource>();
            GameObject b = Make("New Game");
            img = b.AddComponent<Image>();
            b.AddComponent<Button>();
            bs = b.AddComponent<buttonSound>();
            bs.audioSource = b.AddComponent<AudioSource>();
            bs.onHover = hover;
            bs.onClick = click;
            b.AddComponent<UISelected>().image = img;
        });
        EngineHost.Frame();
        var e = new PointerEventData(EventSystem.current);
        bs.OnPointerEnter(e);
        // Hover sound goes to the separate scene AudioSource, not to the button's own source.
        Assert.Same(hover, src.clip);
        EngineHost.Run(.3f);
        bs.OnPointerEnter(e);
        EngineHost.Run(.3f);
        Assert.True(src.isPlaying); // the 0.5 s clip was restarted
        bs.OnPointerDown(e);
        Assert.Same(click, src.clip);
        // A press switches to the click clip from the start.
        Assert.Equal(0, src.time);
        Assert.True(src.isPlaying);
        EventSystem.current.SetSelectedGameObject(bs.gameObject);
        EngineHost.Frame();
        // A selected button is tinted 218 grey and turns 238 once another object is selected.
        Assert.Equal(new Color(218, 218, 218, 255) / 255, img.color);
        EventSystem.current.SetSelectedGameObject(src.gameObject);
        EngineHost.Frame();
        Assert.Equal(new Color(238, 238, 238, 255) / 255, img.color);
    }
}
