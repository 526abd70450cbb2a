/*
 * Builds the contents of the splash, main menu, loading screen and level0_1 scenes in code and
 * registers one builder for each with EngineHost. Make places a named, tagged object on the ground
 * plane under an optional parent. Body adds a Rigidbody and a collider and lifts the object one
 * unit. Level calls Essentials for what every level holds (managers, HUD, player, camera) and then
 * adds the dynamo, door and patrolling HugBot. Every scene after the splash calls Managers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The content of the scenes on the way into the first level, made in code as the scene files
/// would lay it out (the host's part; Unity would load it from the scene files).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// SoundManager finds clips by these names, so each name here becomes one blank clip in
    /// Managers, and their order is irrelevant.
    /// </summary>
    static readonly string[] soundNames = { "Air_grenade", "Air_gun", "Air_gun_charge", "Air_trigger_off",
        "Air_trigger_on", "Dynamo_loop", "Enemy_spawn", "Hugbot_attack", "Hugbot_death", "Laser_wall", "Magnet_loop",
        "Pressureplate_in", "Pressureplate_out", "Propellor_end", "Propellor_loop", "Propellor_start", "Tankbot_shot" };

    public static void Register()
    {
        // The Canvas made inline is the Logo's parent; the Image's gameObject is the Logo again,
        // which then gets FadeInLogo.
        EngineHost.RegisterScene("splash", () => Make("Logo", Make("Canvas")).AddComponent<Image>().gameObject.AddComponent<FadeInLogo>());
        EngineHost.RegisterScene("mainMenu", MainMenu);
        EngineHost.RegisterScene("loadingScreen", () =>
        {
            Managers();
            GameObject canvas = Make("Canvas");
            // LoadingScreen.Start writes the chosen level's name into this Text.
            canvas.AddComponent<LoadingScreen>().levelNameText = Make("Level Name", canvas).AddComponent<Text>();
        });
        EngineHost.RegisterScene("level0_1", Level);
    }

    /// <summary>
    /// Only x and z are set, so y stays at 0 for a fresh object; for example, Make("Door", null, 3,
    /// 8) stands at (3, 0, 8).
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, go.transform.localPosition.y, z);
        return go;
    }

    public static T Body<T>(string name, GameObject parent, float x, float z, string tag = "Untagged", string layer = "Default") where T : Collider
    {
        GameObject go = Make(name, parent, x, z, tag);
        go.layer = LayerMask.NameToLayer(layer);
        // The lift is in world space and comes after placing, so the Dynamo ends at (0, 1, 6).
        go.transform.position += Vector3.up;
        // The Rigidbody is added before the collider, so attachedRigidbody on the returned
        // collider is this body, which Level and Enemy read.
        go.AddComponent<Rigidbody>();
        return go.AddComponent<T>();
    }

    public static void MainMenu()
    {
        Managers();
        GameObject canvas = Make("Canvas");
        // The Canvas itself carries the menu controller.
        canvas.AddComponent<mainMenuController>();
        GameObject overlays = Make("Controller Overlays", canvas);
        foreach (string overlay in new[] { "Keyboard Image", "Gamepad Image", "Close Overlay" })
            Make(overlay, overlays).SetActive(false);
    }

    /// GameManager and SoundManager, which every scene after the splash holds.
    public static void Managers()
    {
        Make("GameManager").AddComponent<GameManager>();
        SoundManager sound = Make("SoundManager").AddComponent<SoundManager>();
        // Blank placeholder clips, half a second each, stand for the missing sound files.
        sound.sounds = soundNames.Select(name => AudioClip.Create(name, 22050, 1, 44100, false)).ToArray();
        // The music source sits on the SoundManager's own object; ChangeMusic plays through it.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
    }

    /// A small level: what every level holds, a dynamo wired to a door and a HugBot patrolling two
    /// waypoints.
    public static void Level()
    {
        Essentials();
        BoxCollider dynamo = Body<BoxCollider>("Dynamo", null, 0, 6, "Dynamo");
        // Kinematic, so physics never moves the dynamo.
        dynamo.attachedRigidbody.isKinematic = true;
        ChargeTrigger charge = dynamo.gameObject.AddComponent<ChargeTrigger>();
        charge.startsActive = true;
        charge.rotatingWheel = Make("Wheel", dynamo.gameObject);
        // Its position is frozen, so the wheel can only rotate; Program reads its
        // angularVelocity.y.
        charge.rotatingWheel.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        // The door stands at (3, 0, 8) and is the switchables[0] that Program prints.
        charge.switchables.Add(Make("Door", null, 3, 8).AddComponent<TurnObjectOnOff>());

        GameObject patrol = Make("Patrol", null, 20, 0);
        // The waypoints sit at (20, 0, -4) and (20, 0, 4), both triggers tagged Waypoint.
        Make("Waypoint A", patrol, 0, -4, "Waypoint").AddComponent<SphereCollider>().isTrigger = true;
        Make("Waypoint B", patrol, 0, 4, "Waypoint").AddComponent<SphereCollider>().isTrigger = true;
        // The bot ends up at (20, 1, 0), between its two waypoints.
        HugBot bot = Enemy<HugBot>("HugBot", patrol);
        bot.attackRange = 2;
        bot.rateOfFire = 1;
    }

    /// What every level holds: managers, HUD, the camera and the player with the air gun.
    public static void Essentials()
    {
        Managers();
        // The pool starts with an empty prefab list.
        Make("ObjectPooler").AddComponent<ObjectPooler>().prefabs = new System.Collections.Generic.List<GameObject>();
        Make("CheckpointManager").AddComponent<CheckpointManager>();
        Make("A*").AddComponent<AstarPath>();
        Hud();
        Player();
        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Bloom>();
        camera.AddComponent<VignetteAndChromaticAberration>();
        camera.AddComponent<CameraController>();
    }

    public static T Enemy<T>(string name, GameObject parent, float x = 0, float z = 0) where T : Enemy
    {
        CapsuleCollider body = Body<CapsuleCollider>(name, parent, x, z, "Enemy", "Enemy");
        // Each enemy gets its own new PhysicMaterial.
        body.material = new PhysicMaterial();
        // Drag stands in for floor friction, so the bots can turn around.
        body.attachedRigidbody.drag = 5;
        Make("Sparks", body.gameObject).AddComponent<ParticleSystem>();
        T enemy = body.gameObject.AddComponent<T>();
        enemy.DeathParticles = EngineHost.Prefab("DeathParticles");
        // ~0 sets every bit, so the mask covers all layers.
        enemy.layerMask = ~0;
        enemy.speed = 3;
        GameObject model = Make("Model", body.gameObject);
        model.AddComponent<Animator>();
        // Only a HugBot gets its Model child wired in; for other enemy types the Model object is
        // made but left unassigned.
        HugBot hugBot = enemy as HugBot;
        if (hugBot != null)
            hugBot.model = model;
        return enemy;
    }

    public static void Hud()
    {
        GameObject canvas = Make("Canvas");
        UIController ui = canvas.AddComponent<UIController>();
        ui.HUD = Make("HUD", canvas);
        Make("HealthBar", ui.HUD).AddComponent<RectTransform>().sizeDelta = new Vector2(0, 30);
        ui.helpMessage = Make("Hint", ui.HUD).AddComponent<Text>();
        // An alpha of zero makes the hint start invisible.
        ui.helpMessage.color = new Color(1, 1, 1, 0);
        ui.TriggerTimer = Make("Trigger Timer", ui.HUD).AddComponent<Text>();
        Make("PressureBar", ui.HUD).AddComponent<Slider>();
        ui.options = Make("Options", canvas);
        ui.pause = Make("Pause", canvas);
        ui.restart = Make("Restart", canvas);
        ui.restart.AddComponent<restartMenuController>();
        // The options, pause and restart panels start hidden, leaving only the HUD shown.
        foreach (GameObject panel in new[] { ui.options, ui.pause, ui.restart })
            panel.SetActive(false);
        GameObject segment = EngineHost.Prefab("HealthSegment");
        segment.AddComponent<RectTransform>();
        ui.healthSegment = segment.AddComponent<Image>();
        // This sprite covers the whole 100 by 30 texture with its pivot at the bottom-left corner.
        ui.lastHealthSegment = Sprite.Create(new Texture2D(100, 30), new Rect(0, 0, 100, 30), Vector2.zero);
    }

    public static PlayerController Player(float x = 0, float z = 0)
    {
        // The body lands at (x, 1, z), with the Player tag and layer.
        CapsuleCollider body = Body<CapsuleCollider>("Player", null, x, z, "Player", "Player");
        PlayerController player = body.gameObject.AddComponent<PlayerController>();
        player.model = Make("Model", body.gameObject);
        player.model.AddComponent<Animator>();
        player.targetMarker = Make("Target Marker", body.gameObject);
        // The marker's sprite covers the whole 8 by 8 texture.
        player.targetMarker.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        player.maskedMarker = Make("Masked Marker", body.gameObject);
        player.maskedMarker.AddComponent<SpriteRenderer>();
        player.grenadeSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);

        // The gun is held a step ahead of the body, so its air ball starts clear of the player.
        GameObject gun = Make("Airgun", body.gameObject, 0, 1);
        // The gun fires along its -up, so it is turned to fire where the player faces.
        gun.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        Make("Smoke", gun).AddComponent<ParticleSystem>();
        Airgun airgun = gun.AddComponent<Airgun>();
        airgun.SpriteMask = Make("Sprite Mask", gun);
        airgun.ChargeEmitter = Make("Charge Emitter", gun);
        airgun.ChargeEmitter.AddComponent<ParticleSystem>();
        airgun.airBullet = EngineHost.Prefab("AirBall");
        // The ball is put on its own PlayerBullets layer.
        airgun.airBullet.layer = LayerMask.NameToLayer("PlayerBullets");
        airgun.airBullet.AddComponent<SphereCollider>().radius = 0.3f;
        // The Rigidbody lets the ball move under physics and receive OnCollisionEnter, which makes
        // AirBullet burst on contact.
        airgun.airBullet.AddComponent<Rigidbody>();
        AirBullet ball = airgun.airBullet.AddComponent<AirBullet>();
        ball.explosion = EngineHost.Prefab("Airsplosion");
        Airsplosion blast = ball.explosion.AddComponent<Airsplosion>();
        blast.radius = 6;
        blast.power = 600;
        return player;
    }
}
