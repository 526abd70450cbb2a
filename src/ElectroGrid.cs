using UnityEngine;
/// <summary>
/// Damages things touching it at most once per damageInterval, nudging them at each contact.
/// </summary>
public class ElectroGrid : Switchable
{
    public int damage = 1;
    // The second to wait before dealing damage again
    private float damageInterval = 1f;
    // This is added to the damage interval when a target has not been hit for this amount or more the target record gets deleted un-harmed
    private float removeMarginTime = 1f;

    // How far the player is pushed
    public float nudgeAmount = 0.1f;

    private DamageTracker damageTracker;

    private MeshRenderer renderer;
    private Color color;

    private void OnCollisionStay(Collision collision)
    {
        if (!isActive)
            return;

        IDamageable damageable = collision.collider.gameObject.GetComponent<IDamageable>();

        if (damageable == null)
            return;

        Nudge(collision.collider.gameObject);

        // Per-target records let several targets take damage on their own schedule.
        DamageableRecord record = damageTracker.Get(damageable);

        if (record == null)
        {
            damageTracker.Add(damageable, Time.time);
            damageable.TakeDamage(damage);
            return;
        }

        // With interval 1 a target hit at 5.0 is hit again no earlier than 6.0.
        if (Time.time >= record.damageTime + damageInterval)
        {
            damageTracker.Update(damageable, Time.time);
            damageable.TakeDamage(damage);
        }
    }

    protected override void Start()
    {
        damageTracker = new DamageTracker();
        renderer = GetComponent<MeshRenderer>();
        // Reading renderer.material makes an instance; its first colour is kept to restore on
        // Deactivate.
        color = renderer.material.color;

        // Run last because Activate needs the renderer and tracker.
        base.Start();
    }

    public void Update()
    {
        if (damageTracker.Count == 0)
            return;

        // Records not refreshed for 2 s are dropped so a target that comes back is hit at once.
        damageTracker.RemoveOld(Time.time - (damageInterval + removeMarginTime));
    }

    public override void Activate()
    {
        base.Activate();
        renderer.material.color = Color.red;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // Cleared so the first contact after reactivation deals damage at once.
        damageTracker.Clear();
        renderer.material.color = color;
    }

    /// <summary>
    /// Pushes the player away from this laser so it does not hit the player
    /// </summary>
    /// <param name="gameObject"></param>
    private void Nudge(GameObject gameObject)
    {
        var pos = gameObject.transform.position;
        // Random nudge on x and z only, up to nudgeAmount each way.
        var newPosition = new Vector3(pos.x + Random.Range(-nudgeAmount, nudgeAmount), pos.y, pos.z + Random.Range(-nudgeAmount, nudgeAmount));
        gameObject.transform.position = newPosition;
    }
}
