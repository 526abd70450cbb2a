using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets bodies in the trigger fall through the listed floor colliders while the pit is active.
/// </summary>
public class PitCollider : MonoBehaviour
{
	// List of colliders located in the base mesh of objects that has a pitLogic script.
	public List<Collider> floorColliders;
	private PitLogic pit;

	void Start()
	{
		pit = GetComponentInParent<PitLogic>();
	}

	void OnTriggerStay(Collider collider)
	{
		// If the pit is active, ignore the collision between the enemies physics capsule and the base mesh plane.
		if (pit.GetActive())
		{
			foreach (Collider item in floorColliders)
			{
				// Re-sent every frame the body stays, so switching the pit on or off takes effect
				// on bodies already inside.
				Physics.IgnoreCollision(collider, item, true);
			}
		}
		else
		{
			foreach (Collider item in floorColliders)
			{
				Physics.IgnoreCollision(collider, item, false);
			}
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		// Restores collision on exit so the body cannot stay ignored after leaving the pit.
		foreach (Collider item in floorColliders)
        {
			Physics.IgnoreCollision(collider, item, false);
		}
	}
}
