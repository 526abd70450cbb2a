/*
 * When damage is on, an enemy colliding with this object has its Enemy component enabled and is
 * dealt 100 damage.
 */
using UnityEngine;

public class PitDamageTrigger : MonoBehaviour
{
	public bool damage = false;

	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.tag == "Enemy" && damage)
		{
            collision.collider.gameObject.GetComponent<Enemy>().enabled = true;
            collision.collider.gameObject.GetComponent<Enemy>().TakeDamage(100, false);
		}
	}
}
