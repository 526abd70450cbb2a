/*
 * When the player enters the collider while this trigger is active, each entry in switchables is
 * activated after delay seconds by its own coroutine. Leaving cancels the pending activations and
 * deactivates every one of them. The advanced list and reverse are not used.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Collider))]
public class ProximityTrigger : Trigger
{
	public float delay;
	/// <summary>
	/// This field is private and true, so only objects tagged Player have any effect.
	/// </summary>
	private bool onlyTriggerByPlayer = true;

	void OnTriggerEnter(Collider other)
	{
		if (!isActive)
			return;

		if (other.tag != "Player" && onlyTriggerByPlayer)
			return;

		foreach (var switchable in switchables)
		{
			StartCoroutine(ActivateDelay(switchable, delay));
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag != "Player" && onlyTriggerByPlayer)
			return;

		// Stopped before the isActive check so the player's leaving cancels pending delayed activations.
		StopAllCoroutines();

		if (!isActive)
			return;

		foreach (var switchable in switchables)
		{
			switchable.Deactivate();
		}
	}

	/// <summary>
	/// These overrides only gate the collider handling and do not switch anything.
	/// </summary>
	public override void Activate()
	{
		isActive = true;
	}

	public override void Deactivate()
	{
		isActive = false;
	}

	private IEnumerator ActivateDelay(Switchable switchable, float delay)
	{
		yield return new WaitForSeconds(delay);

		switchable.Activate();
	}
}
