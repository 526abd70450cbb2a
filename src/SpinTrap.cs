/*
 * A spinning body that hurts whatever it hits while its y spin is at least 3. It deals 3 damage to
 * a player, an enemy or any other damageable. While active it is held at full speed; as a linear
 * switchable it is set to a fraction of that speed.
 */
using UnityEngine;

public class SpinTrap : LinearSwitchable
{
    private float requiredVelocityForDamage = 3f;
    private float maxVelocity = 8f;
    private int damage = 3;
    private Rigidbody rigid;
    private float angularVelocity;

    protected override void Start()
    {
        rigid = GetComponent<Rigidbody>();
        base.Start();
    }

    void Update()
    {
        angularVelocity = Mathf.Abs(rigid.angularVelocity.y);

        if (isActive)
        {
            rigid.angularVelocity = new Vector3(0, maxVelocity, 0);
        }

        if (angularVelocity > maxVelocity)
        {
            rigid.angularVelocity = new Vector3(0, maxVelocity, 0);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (angularVelocity >= requiredVelocityForDamage)
        {
            if (collision.collider.tag == "Player")
            {
                collision.collider.gameObject.GetComponent<PlayerController>().TakeDamage(damage, false);
            }
            else if(collision.collider.tag == "Enemy")
            {
                collision.collider.gameObject.GetComponent<Enemy>().TakeDamage(damage, false);
            }
            else if(collision.collider.GetComponent<IDamageable>() != null)
            {
                collision.collider.GetComponent<IDamageable>().TakeDamage(damage, false);
            }
        }
    }

    public override void SetPartialActivation(float activation)
    {
        // An activation of 0.5 spins it at 4, enough to do damage; an activation of 0.25 gives 2,
        // which does none.
        rigid.angularVelocity = new Vector3(0, maxVelocity*activation, 0);
    }
}
