using UnityEngine;

/// <summary>
/// Behaviour for the fan wall.
/// The player gets pushed by this.
/// </summary>
[RequireComponent(typeof(Collider))]
public class FanWallBehaviour : Switchable
{
    public float windSpeed; // Force of the fan wall 
    private float rotationSpeed; // The speed of the fan wall fan being spun
    private float range; // Range of the detector box

    private ParticleSystem particles; // Particles of the fan wall
    private EmissionSwitch emission; // The emission switch 

    private AudioSource loopSource;
    private AudioSource singleSource;
    
    // Get the box collider thats used to detect the player and the fan
    void Awake()
    {
        // The second BoxCollider is expected to be the trigger that sets the range.
        BoxCollider[] boxCol = GetComponents<BoxCollider>();
        BoxCollider triggerZone = boxCol[1];
        particles = GetComponent<ParticleSystem>();
        particles.enableEmission = false;
        range = triggerZone.size.z; //defining the range from our collider size
        emission = GetComponentInChildren<EmissionSwitch>();
    }

    protected override void Start()
    {
        // Shows the inactive light when the fan starts off.
        if (!startsActive && !isActive)
        {
            emission.Deactivate();
        }

        if (startsActive)
            particles.enableEmission = true;

        base.Start();
    }

    void OnTriggerStay(Collider other)
    {
        if (!isActive)
            return;

        Rigidbody rb = other.GetComponent<Rigidbody>();

        if (rb == null)
        {
            return;
        }

        //windDirection gets the players position, and gets the direction 
        // of where the player is when the player gets within range of the fan
        Vector3 windDirection = other.transform.position - transform.position;

        RaycastHit hitInfo;
        //the raycast that represents the wind, returns true when it makes contact
        if (!Physics.Raycast(transform.position, windDirection, out hitInfo, range + 5))
            return;
        Debug.DrawRay(transform.position, windDirection, Color.green);

        //defining the force of the wind on the player visually
        float strength = windSpeed - ((hitInfo.distance / range) * windSpeed);

        // The push always goes along the fan's forward, whatever the ray direction.
        rb.AddForceAtPosition(transform.forward * strength, hitInfo.point);

        if (hitInfo.collider.tag == "Dynamo")
        {
            hitInfo.collider.GetComponent<ChargeTrigger>().forceQueue.Enqueue(500f);
        }
    }

    public override void Activate()
    {
        emission.Activate();
        particles.enableEmission = true;
        singleSource = SoundManager.instance.PlaySingle("Propellor_start", transform.position);
        // The loop sound starts once the start sound has ended.
        Invoke("LoopSound", singleSource.clip.length);

        base.Activate();
    }

    public override void Deactivate()
    {
        emission.Deactivate();
        particles.enableEmission = false;

        if(singleSource != null && singleSource.isPlaying)
        {
            singleSource.Stop();
        }

        // Cancelled so a loop does not begin after the fan has stopped.
        CancelInvoke("LoopSound");

        if (loopSource != null && loopSource.isPlaying)
        {
            loopSource.Stop();
            // End sound plays only if the loop was running.
            SoundManager.instance.PlaySingle("Propellor_end", transform.position);
        }

        base.Deactivate();

    }

    private void LoopSound()
    {
        loopSource = SoundManager.instance.LoopSound("Propellor_loop", transform.position, 0.3f);
    }
}
