/*
 * Hits damageable colliders on contact, dealing 3 damage while the grandparent blade trap is
 * active and 1 otherwise.
 */
using UnityEngine;

public class BladeContact : MonoBehaviour
{
	private int damage = 0;

	void Start()
	{

	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.GetComponent<IDamageable>() != null)
		{
			if (gameObject.transform.parent.transform.parent.GetComponent<RotatingBladetrap>().isActive)
			{
				damage = 3;
			}
			else
			{
				damage = 1;
			}

			collision.collider.GetComponent<IDamageable>().TakeDamage(damage, false);
		}
	}
}
