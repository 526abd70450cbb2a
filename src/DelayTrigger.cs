/*
 * Holds a Trigger's switching back by a delay. The overridden switch methods only record a start
 * time and a state, and Update calls the base methods once the delay has run out. A deactivate
 * that arrives while activating is queued and applied straight after the activation completes.
 */
using UnityEngine;

public class DelayTrigger : Trigger
{
	public float activateDelay;
	public float deactivateDelay;
	public State currentState;

	private float activateTime;
	private float deactivateTime;
	public float activationPercentage;

	private bool hasQueuedDeactivate;

	public enum State : int
	{
		idle,
		activating,
		deactivating
	}

	/// <summary>
	/// reverse only swaps which delayed path begins.
	/// </summary>
	public override void Activate()
	{
	   	if (!reverse)
			ActivateSwitchables();
		else
			DeactivateSwitchables();
	}

	public override void Deactivate()
	{
		if (!reverse)
			DeactivateSwitchables();
		else
			ActivateSwitchables();
	}

	public override void ActivateSwitchables()
	{
		if (currentState == State.activating)
			return;

		// An activate arriving during a delayed deactivation cancels it, so the switchables stay on.
		if (isActive)
		{
			currentState = State.idle;
			activationPercentage = 100;
			return;
		}

		activateTime = Time.time;
		currentState = State.activating;
	}

	public override void DeactivateSwitchables()
	{
		// A repeated deactivate keeps the original start time.
		if (currentState == State.deactivating)
			return;

		if (currentState == State.activating)
		{
			hasQueuedDeactivate = true;
			return;
		}

		deactivateTime = Time.time;
		currentState = State.deactivating;
	}

	private void Update()
	{
		if (currentState == State.activating)
		{
			var localActivationTime = activateTime + activateDelay;
			var timeDifference = localActivationTime - Time.time;
			// Worked case: activateDelay 2 started at t=10. At t=11 the remaining time is 1, which
			// is 50%, so activationPercentage is 50. From t=12 it reaches at least 100.
			var timeDifferencePercentage = timeDifference / activateDelay * 100;

			activationPercentage = 100f - timeDifferencePercentage;

			if (activationPercentage >= 100)
			{
				base.ActivateSwitchables();
				isActive = true;
				activationPercentage = 100;
				currentState = State.idle;

				if (hasQueuedDeactivate)
				{
					base.DeactivateSwitchables();
					isActive = false;
					hasQueuedDeactivate = false;
				}
			}
		}

		if (currentState == State.deactivating)
		{
			var localActivationTime = deactivateTime + deactivateDelay;
			var timeDifference = localActivationTime - Time.time;

			// Unlike activation, this value counts down from 100 to 0.
			activationPercentage = timeDifference / deactivateDelay * 100;

			if (activationPercentage <= 0)
			{
				base.DeactivateSwitchables();
				isActive = false;
				activationPercentage = 0;
				currentState = State.idle;
			}
		}
	}
}
