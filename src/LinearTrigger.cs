/*
 * Activate and Deactivate only set isActive and leave the switchables alone.
 */
using UnityEngine;

public abstract class LinearTrigger : Trigger
{
	public bool linear;

	public override void Activate ()
	{
		isActive = true;
	}

	public override void Deactivate () 
	{
		isActive = false;
	}
}
