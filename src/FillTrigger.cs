/*
 * Once per second, starting after one second, raises currentFill by fillPerSecond while active and
 * lowers it by emptyPerSecond otherwise. Switchables activate at 100 and deactivate at 0, and the
 * light's spot angle shows 100 minus the fill.
 */
using UnityEngine;

public class FillTrigger : Trigger
{
	public float currentFill;
	public float fillPerSecond;
	public float emptyPerSecond;
	public Light progressIndicator;

	private float maxFill = 100f;

	protected override void Start()
	{
		base.Start();
		InvokeRepeating("UpdateFill", 1, 1);
	}

	private void UpdateFill()
	{
		if (isActive)
		{
			currentFill += fillPerSecond;

			if (progressIndicator != null)
				progressIndicator.spotAngle = 100f - currentFill;

			if (currentFill >= maxFill)
			{
				currentFill = maxFill;
				// Repeated calls at full fill are stopped by the base guard.
				ActivateSwitchables();
			}
		}
		else
		{
			currentFill -= emptyPerSecond;

			if (progressIndicator != null)
				progressIndicator.spotAngle = 100f - currentFill;

			if (currentFill <= 0)
			{
				currentFill = 0;
				DeactivateSwitchables();
			}
		}
	}
}
