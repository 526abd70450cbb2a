/*
 * Driven by outside calls. StartTrigger lights the lamp and activates the switchables only while
 * this trigger is active and not yet switched. StopTrigger undoes that only if it is switched.
 */
using UnityEngine;

public class LaserTrigger : Trigger
{
	public GameObject lamp;
	public Material darkMaterial;
	public Material brightMaterial;

	public void StartTrigger()
	{
		if (!isActive || hasActivedSwitchables)
			return;

		lamp.GetComponent<Renderer>().material = brightMaterial;
		ActivateSwitchables();
	}

	public void StopTrigger()
	{
		if (!hasActivedSwitchables)
			return;

		lamp.GetComponent<Renderer>().material = darkMaterial;
		DeactivateSwitchables();
	}
}
