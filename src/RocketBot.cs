/*
 * Ranged enemy that winds up before each rocket. Until blinking starts, Action keeps pushing
 * nextShootTime windUpTime seconds ahead; blinking then fixes it, so timeTillShoot counts down.
 * Blinking toggles the emission faster as the shot nears, fires with Shoot, and then turns
 * emission off for one second before turning it back on.
 */
using System.Collections;
using UnityEngine;

public class RocketBot : Enemy {
    public GameObject rocket;
    public GameObject model;

    private Animator anim;
    private EmissionSwitch emissionSwitch;
    private float timeTillShoot = 0f;
    private float nextShootTime = 0f;

    private bool isBlinking = false;
    private float slowestBlinkSpeed = 0.5f;
    public float windUpTime = 2f;
    private float timeLeftToStartBlinking = 4f;

    private void Start()
    {
        anim = model.GetComponent<Animator>();
        transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
        base.Start();
    }

    /// <summary>
    /// new hides AIPath's Awake, so base.Awake is called explicitly after the EmissionSwitch is
    /// found.
    /// </summary>
    private new void Awake()
    {
        emissionSwitch = GetComponentInChildren<EmissionSwitch>();
        base.Awake();
    }

    public override void Action()
    {
        transform.LookAt(target);
        if (!isBlinking)
        {
            this.nextShootTime = Time.time + windUpTime;
        }

        this.timeTillShoot = nextShootTime - Time.time;
        // With the defaults of windUpTime 2 and a 4 s threshold, timeTillShoot is 2 here, so
        // blinking begins at the first Action after the cooldown.
        if (cooldown < Time.time)
        {
            // Blinking part, start blinking when timeTillShoot is at most timeLeftToStartBlinking seconds
            if (timeTillShoot <= timeLeftToStartBlinking && !isBlinking)
            {
                Debug.Log("Hi2?");
                isBlinking = true;
               StartCoroutine("Blinking");
            }

            cooldown = Time.time + rateOfFire;
        }
    }

    public override void Shoot()
    {
        GameObject bullet = Instantiate (this.rocket, this.transform.position, Quaternion.identity);
        SoundManager.instance.PlaySingle ("Tankbot_shot", this.transform.position);
        if (bullet == null){return;}

        // Set pos
        Vector3 loc = transform.rotation * new Vector3 (0, 0.2f, 0.6f);
        // The offset of 0.2 up and 0.6 forward is rotated to the bot's facing so the rocket starts
        // in front of it.
        bullet.transform.position = this.transform.position + loc;

        // Set rot
        bullet.transform.eulerAngles = new Vector3(90f, this.transform.eulerAngles.y, this.transform.eulerAngles.z);

        bullet.SetActive (true);
        anim.Play ("Attack");

        Rigidbody r = bullet.GetComponent<Rigidbody>();
        // Scaling by mass makes the launch speed the same whatever the rocket's mass.
        r.AddForce (this.transform.forward * force * r.mass);
    }

    public IEnumerator Blinking()
    {
        Debug.Log("start blinking!");
        // Each interval is 0.5 * timeTillShoot / 4: 2 s left gives 0.25 s and 1 s left gives 0.125
        // s; timeTillShoot changes only when Action runs.
        while (Time.time < nextShootTime)
        {
            this.emissionSwitch.Toggle();

            Debug.Log(this.timeTillShoot);
            Debug.Log(this.slowestBlinkSpeed * (this.timeTillShoot / this.timeLeftToStartBlinking));
            // 0.5 is default speed to blink, each time timeTillShoot is reduced by 1/timeLeftToStartBlinking
            yield return new WaitForSeconds(this.slowestBlinkSpeed * (this.timeTillShoot / this.timeLeftToStartBlinking));
        }

        Debug.Log("done blinking!");
        this.Shoot();
        

        isBlinking = false;
        this.emissionSwitch.Deactivate();

        yield return new WaitForSeconds(1.0f);

        this.emissionSwitch.Activate();
    }
}
