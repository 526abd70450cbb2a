/*
 * LaserWall plays a looping sound and forwards the switch to a separate LaserWallLasers object.
 * That object shows or hides itself, refreshes pathfinding over its bounds, and jitters any
 * damageable it touches. Each damageable is tracked in a DamageTracker, so it takes 3 damage on
 * first contact and again at most once per second of continued contact.
 */
using UnityEngine;

public class LaserWall : Switchable
{
    public LaserWallLasers lasersOfLaserWall;
    private AudioSource source;

    public override void Activate()
    {
        base.Activate();
        lasersOfLaserWall.Activate();

        // A new loop starts only when none is playing, so repeated Activate calls do not stack
        // sounds.
        if (source == null || !source.isPlaying)
        {
            source = SoundManager.instance.LoopSound("Laser_wall", transform.position, 0.1f);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        if (source != null && source.isPlaying)
        {
            source.Stop();
        }

        lasersOfLaserWall.Deactivate();
    }
}


public class LaserWallLasers : Switchable
{
    private DamageTracker damageTracker;
    public GameObject DamageParticle;

    private int damage = 3;
    private int damageInterval = 1;

    /// How far the player is pushed
    private float nudgeAmount = 0.1f;

    private void OnCollisionStay(Collision collision)
    {
        if (!isActive)
            return;

        IDamageable damageable = collision.collider.gameObject.GetComponent<IDamageable>();

        if (damageable == null)
            return;

        Nudge(collision.gameObject);

        DamageableRecord record = damageTracker.Get(damageable);

        if (record == null)
        {
            damageTracker.Add(damageable, Time.time);
            damageable.TakeDamage(damage);
            Instantiate(DamageParticle, collision.collider.transform.position, Quaternion.identity);
            return;
        }

        // Example: a first hit at 10.0 records 10.0. Contact at 10.5 deals nothing, and contact at
        // 11.0 or later deals damage and records the new time.
        if (Time.time >= record.damageTime + damageInterval)
        {
            damageTracker.Update(damageable, Time.time);
            damageable.TakeDamage(damage);
            Instantiate(DamageParticle, collision.collider.transform.position, Quaternion.identity);
        }
    }

    private void Awake()
    {
        damageTracker = new DamageTracker();
    }

    public override void Activate()
    {
        base.Activate();
        // The object is enabled again before the graph update reads its collider bounds.
        gameObject.SetActive(true);

        AstarPath.active.UpdateGraphs(gameObject.GetComponent<Collider>().bounds);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // The graph is refreshed before the object is hidden.
        AstarPath.active.UpdateGraphs(gameObject.GetComponent<Collider>().bounds);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Pushes the player away from this laser so it does not hit the player
    /// </summary>
    /// <param name="gameObject"></param>
    private void Nudge(GameObject gameObject)
    {
        var pos = gameObject.transform.position;
        // Shifts x and z each by a random amount in [-0.1, 0.1] and leaves height unchanged.
        var newPosition = new Vector3(pos.x + Random.Range(-nudgeAmount, nudgeAmount), pos.y, pos.z + Random.Range(-nudgeAmount, nudgeAmount));
        gameObject.transform.position = newPosition;
    }
}
