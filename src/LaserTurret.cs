using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the beam shows while editing.
/// </summary>
[ExecuteInEditMode]
public class LaserTurret : Switchable
{
    public LayerMask layer;

    public GameObject DamageParticle;
    public GameObject shootFrom;

    private DamageableRecord damageableRecord;
    private LaserTrigger lastLaserTrigger = null;
    private LineRenderer lineRenderer;
    private EmissionSwitch[] emissionSwitches;
    private AudioSource source;

    private float nudgeAmount = 0.1f;

    /// How long should the player wait before getting damaged
    private float damageInterval = 1f;

    // How much damage is dealt to an object when damaged
    public int damage = 3;

    void Awake()
    {
        lineRenderer = GetComponentInChildren<LineRenderer>();
        emissionSwitches = GetComponentsInChildren<EmissionSwitch>();
    }

    /// <summary>
    /// Casts every frame while active, which both damages and drives laser triggers.
    /// </summary>
    void Update()
    {
        // Guard to prevent the laser renderer to be visible even when turret is off
        if (isActive != lineRenderer.enabled)
            lineRenderer.enabled = isActive;

        if (!isActive)
            return;

        Shoot();
    }

    public override void Activate()
    {
        base.Activate();

        foreach (EmissionSwitch emissionSwitch in emissionSwitches)
        {
            emissionSwitch.Activate();
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        if(source != null && source.isPlaying)
        {
            source.Stop();
        }

        foreach (EmissionSwitch emissionSwitch in emissionSwitches)
        {
            emissionSwitch.Deactivate();
        }

        if (lastLaserTrigger != null)
        {
            lastLaserTrigger.StopTrigger();
            lastLaserTrigger = null;
            // Shrinks the beam back to its origin.
            lineRenderer.SetPosition(1, Vector3.zero);
        }
    }

    /// Sends out the raycast to check. Damage bad guys, trigger laser triggers, etc
    void Shoot()
    {
        lineRenderer.useWorldSpace = false;
        lineRenderer.SetVertexCount(2);

        RaycastHit hit;

        // Only layers in the mask can stop the beam.
        Physics.Raycast(shootFrom.transform.position, shootFrom.transform.forward, out hit, Mathf.Infinity, layer);

        if (source == null || !source.isPlaying)
        {
            source = SoundManager.instance.LoopSound("Laser_wall", transform.position, 0.25f);
        }

        if (!hit.collider)
        {
            // With nothing hit the beam is drawn 5000 units long in local space.
            lineRenderer.SetPosition(1, new Vector3(0, 0, 5000));
            // A laser trigger that the beam has left for nothing is stopped as well.
            if (lastLaserTrigger != null)
            {
                lastLaserTrigger.StopTrigger();
                lastLaserTrigger = null;
            }
            return;
        }

        // Makes the laserbeam "stop" at the point of contact
        lineRenderer.SetPosition(1, new Vector3(0, 0, hit.distance / gameObject.transform.localScale.z));

        IDamageable damageable = hit.collider.gameObject.GetComponent<IDamageable>();
        if (damageable != null)
        {
            DealDamage(damageable, hit.collider.transform.position);

            // Nudge the player
            Nudge(hit.collider.gameObject);
        }

        // Check for Laser Trigger Components on whatever we hit, so we can open doors!
        LaserTrigger newLaserTrigger = hit.collider.gameObject.GetComponent<LaserTrigger>();

        // A trigger is started only when first hit, not every frame.
        if (newLaserTrigger && newLaserTrigger != lastLaserTrigger)
        {
            // A trigger that the beam moved straight off is stopped first.
            if (lastLaserTrigger != null)
                lastLaserTrigger.StopTrigger();
            newLaserTrigger.StartTrigger();
            lastLaserTrigger = newLaserTrigger;
        }
        else
        // Our last hit WAS a laser trigger, but no longer... So lets close ourselves
        if (newLaserTrigger == null && lastLaserTrigger != null)
        {
            lastLaserTrigger.StopTrigger();
            lastLaserTrigger = null;
        }
    }

    private void DealDamage(IDamageable damageable, Vector3 position)
    {
        // A new target is damaged at once; the same one only after damageInterval.
        if (damageableRecord == null || damageableRecord.damageable != damageable)
        {
            Instantiate(DamageParticle, position, Quaternion.identity);
            damageable.TakeDamage(damage);
            damageableRecord = new DamageableRecord(damageable, Time.time);
        }
        else
        if (Time.time >= damageableRecord.damageTime + damageInterval)
        {
            Instantiate(DamageParticle, position, Quaternion.identity);
            damageable.TakeDamage(damage);
            damageableRecord = new DamageableRecord(damageable, Time.time);
        }
    }

    /// <summary>
    /// Pushes the player away from this laser so it does not hit the player
    /// </summary>
    /// <param name="gameObject"></param>
    private void Nudge(GameObject gameObject)
    {
        var pos = gameObject.transform.position;
        var newPosition = new Vector3(pos.x + Random.Range(-nudgeAmount, nudgeAmount), pos.y, pos.z + Random.Range(-nudgeAmount, nudgeAmount));
        gameObject.transform.position = newPosition;
    }
}
