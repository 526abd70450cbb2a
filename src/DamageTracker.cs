using System.Collections.Generic;
using System.Linq;

/// <summary>
/// When a damageable was last damaged.
/// </summary>
public class DamageableRecord
{
    public IDamageable damageable;
    public float damageTime;

    public DamageableRecord(IDamageable damageable, float damageTime)
    {
        this.damageable = damageable;
        this.damageTime = damageTime;
    }
}

/// <summary>
/// Keeps one DamageableRecord per damageable, so each can be damaged on its own schedule.
/// </summary>
public class DamageTracker
{
    private Dictionary<IDamageable, DamageableRecord> records = new Dictionary<IDamageable, DamageableRecord>();

    public int Count { get { return records.Count; } }

    // Null when the damageable has no record.
    public DamageableRecord Get(IDamageable damageable)
    {
        DamageableRecord record;
        records.TryGetValue(damageable, out record);
        return record;
    }

    public void Add(IDamageable damageable, float time)
    {
        records[damageable] = new DamageableRecord(damageable, time);
    }

    public void Update(IDamageable damageable, float time)
    {
        records[damageable].damageTime = time;
    }

    // Drops the records last damaged before time.
    public void RemoveOld(float time)
    {
        foreach (IDamageable damageable in records.Keys.Where(key => records[key].damageTime < time).ToList())
            records.Remove(damageable);
    }

    public void Clear()
    {
        records.Clear();
    }
}
