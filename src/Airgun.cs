/*
 * Charges and fires an air gun from fixed-step input. Holding primary fire builds power; releasing
 * it applies a cone-shaped impulse to nearby rigidbodies. Holding secondary fire builds power
 * toward an overcharge, and releasing it after reaching maxPower launches an air-ball projectile.
 * FixedUpdate reads input, advances a small state machine, and drives the charge bar, sprite mask,
 * charge emitter and sounds. Animate then handles any release state in the same step by calling
 * FireGun or Overcharge. The two charges block each other, and power returns to basePower after
 * every release.
 */
using UnityEngine;

public class Airgun : Utility {
    public bool canFire = true;
    public GameObject airBullet;
    /// <summary>
    /// Radius of the overlap sphere that gathers push candidates in FireGun; the explosion force
    /// itself uses a fixed radius of 12.
    /// </summary>
    public float radius = 12f;
    /// <summary>
    /// Each charge starts at basePower; primary power is capped to maxPower on release, and
    /// maxPower is also the charge bar's range.
    /// </summary>
    public float basePower = 300f;
    public float maxPower = 900f;

    public float bulletForce = 1000f;

    /// <summary>
    /// Set true when an air ball is launched; while it stays true, secondary fire cannot be
    /// re-enabled.
    /// </summary>
    [HideInInspector] public bool isAirBallAirbone;

    public float primaryChargeTime = 1; //controls how fast the player charges the gun
    public float secondaryChargeTime = 1; //this is the overcharge time

    bool isSecondaryDisabled; //disables the secondary fire when player hits the air ball
    float power;

    enum State { idle, primaryFireStart, primaryFireRelease, secondaryFireStart, secondaryFireRelease };
    ParticleSystem particles;
    ParticleSystem.EmissionModule emission;
    UnityEngine.UI.Slider chargeBar;
    bool overcharge;
    /// <summary>
    /// Half-angle in degrees of the push cone around -transform.up.
    /// </summary>
    float coneAngle = 20;
    GameObject currentBullet;
    Animator anim;
    LayerMask layerMask;
    PlayerController player;
    SpriteRenderer targetMarker;
    SpriteRenderer maskedMarker;
    public GameObject SpriteMask;
    Sprite originalTargetSprite;
    public GameObject ChargeEmitter;
    Vector3 maskPosition;
    /// <summary>
    /// The trigger axis must read exactly 1 (fully pressed), or Fire1 must be held.
    /// </summary>
    private bool isPrimaryFirePressed { get { return (Input.GetAxisRaw("FireTrigger") == 1 || Input.GetButton("Fire1"));}}
    private bool isSecondaryFirePressed { get { return (Input.GetAxisRaw("Fire2") == 1 || Input.GetButton("Fire2"));}}
    /// <summary>
    /// Release is reported only while a primary charge is in progress, so it triggers once per
    /// charge.
    /// </summary>
    private bool isPrimaryFireReleased { get { return (currentState == State.primaryFireStart && Input.GetAxisRaw("FireTrigger") == 0 && !Input.GetButton("Fire1")); } }
    private bool isSecondaryFireReleased { get { return (currentState == State.secondaryFireStart && Input.GetAxisRaw("Fire2") == 0 && !Input.GetButton("Fire2")); } }
    public bool secondaryLocked = false;

    State currentState = State.idle;
    AudioSource audioSource;

    void Start() {
        power = basePower;
        particles = GetComponentInChildren<ParticleSystem>();
        emission = particles.emission;
        chargeBar = GameObject.Find("PressureBar").GetComponent<UnityEngine.UI.Slider>();

        // A linecast that hits either of these layers blocks a push, so level geometry and traps
        // shield objects behind them.
        layerMask = (1 << LayerMask.NameToLayer("Traps")) | (1 << LayerMask.NameToLayer("Level"));

        anim = GameManager.instance.GetPlayer().model.GetComponent<Animator>();
        // Rest position of the mask; charging slides it down from here and every release snaps it
        // back.
        maskPosition = SpriteMask.transform.localPosition;

        ChargeEmitter.GetComponent<ParticleSystem>().enableEmission = false;

        chargeBar.maxValue = maxPower;
    }

    void FixedUpdate() {
        // The player and marker renderers are looked up on the first fixed step;
        // originalTargetSprite is kept so the marker can be restored later.
        if (player == null) {
            player = GameManager.instance.GetPlayer();
            targetMarker = player.targetMarker.GetComponent<SpriteRenderer>();
            maskedMarker = player.maskedMarker.GetComponent<SpriteRenderer>();
            originalTargetSprite = targetMarker.sprite;
        }
        if (isPrimaryFirePressed && canFire) {
            // Returning here skips the rest of the step, including Animate, while a secondary
            // charge is held.
            if (currentState == State.secondaryFireStart) { //can't do a primary while doing a secondary
                return;
            }
            currentState = State.primaryFireStart;

            if (audioSource == null) {
                // The charge sound starts once per charge; inside FixedUpdate Time.deltaTime
                // equals the fixed step, so the last argument is 1 at a 0.02 s step.
                audioSource = SoundManager.instance.StretchSingle("Air_gun_charge", base.transform.position, 1/Time.deltaTime/50);
            }

            ChargeEmitter.GetComponent<ParticleSystem>().enableEmission = true;
            // Adds one step's share of the range, so power goes from basePower to maxPower in
            // primaryChargeTime seconds. For example, 300 to 900 over 1 s at a 0.02 s step adds 12
            // per step and reaches 900 after 50 steps. Power is not capped while charging.
            power += (maxPower-basePower) / (primaryChargeTime / Time.fixedDeltaTime);

            chargeBar.gameObject.SetActive(true);

            // move the mask
            float movement = 0.0052f / 12;
            // The mask drops by a fixed amount each charging step, with no lower bound.
            SpriteMask.transform.localPosition =
                    new Vector3(maskPosition.x, SpriteMask.transform.localPosition.y - movement,
                            maskPosition.z);

            chargeBar.value = power;
        }

        if (isSecondaryFirePressed && !secondaryLocked && !isSecondaryDisabled && canFire) {
            if (currentState == State.primaryFireStart) { //can't do a secondary while doing a primary
                return;
            }
            currentState = State.secondaryFireStart;
            if (audioSource == null) {
                audioSource = SoundManager.instance.StretchSingle("Air_gun_charge", base.transform.position, 1/Time.deltaTime/50);

            }

            ChargeEmitter.GetComponent<ParticleSystem>().enableEmission = true;

            power += (maxPower - basePower) / (secondaryChargeTime / Time.fixedDeltaTime);

            // move the mask
            float movement = 0.0052f / 12;
            SpriteMask.transform.localPosition =
                    new Vector3(maskPosition.x, SpriteMask.transform.localPosition.y - movement,
                            maskPosition.z);

            chargeBar.value = power;

            // Overcharge is armed only once secondary charging reaches maxPower; releasing earlier
            // fires nothing.
            if (power >= maxPower) {
                overcharge = true;
            }
        }

        // While the secondary is charging, the marker shows the grenade sprite unless its colour
        // equals player.targetActive; otherwise the original sprite is put back.
        if (currentState == State.secondaryFireStart && targetMarker.color != player.targetActive) {
            targetMarker.sprite = player.grenadeSprite;
            maskedMarker.sprite = player.grenadeSprite;
        } else if (currentState != State.secondaryFireStart && targetMarker.sprite != originalTargetSprite) {
            targetMarker.sprite = originalTargetSprite;
            maskedMarker.sprite = originalTargetSprite;
        }
        // After an air ball, secondary fire stays locked until Fire2 is fully released and
        // isAirBallAirbone is false.
        if(Input.GetAxisRaw("Fire2") == 0 && !Input.GetButton("Fire2") && isSecondaryDisabled && !isAirBallAirbone) {
            isSecondaryDisabled = false;
        }

        if (isPrimaryFireReleased) { //fire
            // Caps overcharged primary power before FireGun reads it.
            if (power > maxPower) {
                power = maxPower;
            }
            currentState = State.primaryFireRelease;

            if (audioSource != null && audioSource.isPlaying) {
                audioSource.Stop();
            }
            // Clearing the reference lets the next charge start a fresh charge sound.
            audioSource = null;

            ChargeEmitter.GetComponent<ParticleSystem>().enableEmission = false;

            SoundManager.instance.PlaySingle("Air_gun", base.transform.position);
        }

        if (isSecondaryFireReleased) {
            // Secondary release resets power, bar and mask here, before Overcharge runs, whether
            // or not a shot follows.
            power = basePower;
            chargeBar.value = 0;
            SpriteMask.transform.localPosition = maskPosition;

            if (audioSource != null && audioSource.isPlaying) {
                audioSource.Stop();
            }
            audioSource = null;
            ChargeEmitter.GetComponent<ParticleSystem>().enableEmission = false;

            if (overcharge) {
                currentState = State.secondaryFireRelease;

                SoundManager.instance.PlaySingle("Air_gun", base.transform.position);
            } else {
                currentState = State.idle;
            }
        }
        // Runs after release handling, so a release state set in this step is handled immediately.
        Animate();
    }

    /// <summary>
    /// Turns a release state into the shot and the shoot animation, then returns to idle, so each
    /// release state lasts a single step.
    /// </summary>
    void Animate() {
        if (currentState == State.primaryFireRelease) {
            FireGun();
            anim.Play("Upper body|Shoot");
            currentState = State.idle;
        }
        if (currentState == State.secondaryFireRelease) {
            Overcharge();
            anim.Play("Upper body|Shoot");
            currentState = State.idle;
        }
    }

    void FireGun() {
        // Subtracting -up puts the explosion origin 5 units along transform.up, behind the muzzle,
        // so bodies are pushed along -up.
        Vector3 pushPoint = transform.position - -transform.up * 5;
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);

        StartCoroutine(Smoke());
		
        float height = transform.position.y;  
        // Equals height times cot(coneAngle); for example, at y = 2 with 20°, 2 × 0.940 / 0.342 ≈
        // 5.5 units.
        float coneWidth = (height * Mathf.Sin((90 - coneAngle) * Mathf.Deg2Rad)) / Mathf.Sin(coneAngle * Mathf.Deg2Rad);      //Width of the cone at the bottom, using some fun geometry
        Vector3 coneCenter = new Vector3(transform.position.x, height / 2, transform.position.z) + -transform.up * (coneWidth / 2);    //Cone center for collision detection using a cube
        // A box 0.5 thick, coneWidth long and as tall as the gun's height, placed along -up; a
        // collider counts if it passes the angle test or lies in this box.
        Collider[] coneCubeColliders = Physics.OverlapBox(coneCenter, new Vector3(0.25f, coneWidth / 2, height / 2), transform.rotation);
        foreach (Collider collider in colliders) {
            if (collider.tag == "Player") {
                continue;
            }
            Vector3 direction = collider.transform.position - transform.position;

            // Only colliders with an attached rigidbody are considered; Player-tagged ones were
            // skipped above.
            if (collider.attachedRigidbody != null) {
                if (Vector3.Angle(-transform.up, direction) <= coneAngle || System.Array.IndexOf(coneCubeColliders, collider) > -1) {         //Checks that the collider is either in the cone or the cube
                    // No push is applied if the line from the gun to the collider's centre crosses
                    // a Traps or Level collider.
                    if (!Physics.Linecast(transform.position, collider.transform.position, layerMask)) {
                        float push = power;
                        // The multipliers stack, so an object with both components receives 1.8
                        // times the power.
                        if (collider.GetComponent<HugBot>()) {
                            push *= 1.5f;
                        }
                        if (collider.GetComponent<QuarterbackBot>()) {
                            push *= 1.2f;
                        }

                        // Impulse from pushPoint with a fixed radius of 12; the force falls off
                        // with distance from pushPoint.
                        collider.attachedRigidbody.AddExplosionForce(push, pushPoint, 12, 0, ForceMode.Impulse);

                        if(collider.tag == "Enemy") {
                            collider.GetComponent<Enemy>().isAgressive = true;
                            collider.GetComponent<Enemy>().target = GameManager.instance.GetPlayer().transform;
                        } 
                    }

                    // Dynamo charging sits outside the line-of-sight check and queues the unscaled
                    // power.
                    if (collider.tag == "Dynamo") {
                        collider.GetComponent<ChargeTrigger>().forceQueue.Enqueue(power);
                    }
                }
            }
        }
        // Power, bar and mask are reset after the push so the next charge starts from basePower.
        power = basePower;
        chargeBar.value = 0;

        SpriteMask.transform.localPosition = maskPosition;
    }

    /// <summary>
    /// Launches the air ball, locks secondary fire until isAirBallAirbone clears, and resets the
    /// charge state.
    /// </summary>
    void Overcharge() {
        isAirBallAirbone = true;
        isSecondaryDisabled = true;
        power = basePower;
        overcharge = false;
        chargeBar.value = 0;

        SpriteMask.transform.localPosition = maskPosition;


        currentBullet = Instantiate(airBullet, transform.position, transform.rotation);

        //get the bullet rigidbody component and then add force
        Rigidbody bulletRigidBody = currentBullet.GetComponent<Rigidbody>();
        // Scaling by mass gives the same acceleration for any bullet mass; AddForce uses its
        // default Force mode.
        bulletRigidBody.AddForce(-transform.up * bulletForce * bulletRigidBody.mass);
    }

    /// <summary>
    /// Returns the last launched air ball, or null before the first one.
    /// </summary>
    public GameObject getCurrentBullet() {
        return currentBullet;
    }

    /// <summary>
    /// Runs synchronously up to the yield when started in FireGun, so the rate and wait use the
    /// charged power before it is reset. For example, power 900 gives a rate of 300000 for 0.9 s.
    /// </summary>
    System.Collections.IEnumerator Smoke() {
        emission.rate = new ParticleSystem.MinMaxCurve(Mathf.Sqrt(power) * 10000);

        particles.Play();
        yield return new WaitForSeconds(power / 1000);
        particles.Stop();
    }
}
