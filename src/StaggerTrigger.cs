/*
 * While the trigger is active, toggles the switchables one at a time in list order every interval
 * seconds, wrapping to the first. Update starts the coroutine once, and Deactivate stops it and
 * clears the flag so a later activation starts it again.
 */
using UnityEngine;
using System.Collections;

public class StaggerTrigger : Trigger
{
	public float interval;
	private int nextSwitchableIndex;

	private bool isStaggering;

	public override void Deactivate()
	{
		base.Deactivate();
		StopCoroutine("Interval");
		isStaggering = false;
	}

	public void Update()
	{
		if (isStaggering || !isActive)
			return;

		StartCoroutine("Interval");
		isStaggering = true;
	}

	public IEnumerator Interval()
	{
		while (isActive)
		{
			ToggleNextSwitchable();
			yield return new WaitForSeconds(interval);
		}

		yield return null;
	}

	private void ToggleNextSwitchable()
	{
		// Worked case with 3 switchables: the indexes toggled are 0, 1, 2, 0. The index survives
		// Deactivate, so toggling resumes where it stopped.
		if (nextSwitchableIndex == switchables.Count)
			nextSwitchableIndex = 0;

		switchables[nextSwitchableIndex].Toggle();
		nextSwitchableIndex++;
	}
}
