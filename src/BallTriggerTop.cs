/*
 * While a collider stays in this trigger, its collisions with the listed floor colliders are
 * ignored so it drops through; leaving restores them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallTriggerTop : MonoBehaviour
{
	public List<Collider> floorColliders;

	void OnTriggerStay(Collider collider)
	{
		foreach (Collider item in floorColliders)
		{
			Physics.IgnoreCollision(collider, item, true);
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		foreach (Collider item in floorColliders)
		{
			Physics.IgnoreCollision(collider, item, false);
		}
	}
}
