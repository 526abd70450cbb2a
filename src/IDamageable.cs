/// <summary>
/// Contract for anything that takes integer damage, optionally ignoring invincibility.
/// </summary>
public interface IDamageable
{
    void TakeDamage(int damage, bool overrideInvincibility = false);
}
