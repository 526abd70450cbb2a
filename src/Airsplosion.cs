/*
 * Applies a one-off blast when spawned: plays a sound, pushes nearby rigidbodies, and adds the
 * blast power to the force queue of any Dynamo-tagged collider's ChargeTrigger, then is destroyed
 * two seconds later.
 */
using UnityEngine;

public class Airsplosion : MonoBehaviour {
	public float radius;
	public float power;
	private LayerMask layerMask; 

	private void Start()
	{
		Vector3 explosionPos = transform.position;
		this.layerMask = (1 << LayerMask.NameToLayer("Traps")) |  (1 << LayerMask.NameToLayer("Level"));
		Destroy(gameObject, 2f);
		SoundManager.instance.PlaySingle ("Air_grenade", this.transform.position);
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
	    foreach (Collider hit in colliders) {
	        Rigidbody rb = hit.GetComponent<Rigidbody>();

	        // Traps or Level geometry between the centre and an object shields it from force;
	        // Dynamo charging ignores cover.
	        if (rb != null && !Physics.Linecast(this.transform.position, hit.transform.position, this.layerMask))
            {
                rb.AddExplosionForce(power, explosionPos, radius);
            }

            if (hit.tag == "Dynamo")
            {
                hit.GetComponent<ChargeTrigger>().forceQueue.Enqueue(power);
            }
	    }
	}
}
