using UnityEngine;
using UnityEngine.UI;

public class TimeTrigger : Trigger
{
	public int waitTime;
	private float timer;

	// Use this for initialization
	protected override void Start()
	{
		// The timer is set before base.Start runs.
		timer = waitTime;

		//Always run superclass start function second.
		base.Start();
	}

	// Update is called once per frame
	private void Update()
	{
		if (isActive)
		{
			timer -= Time.deltaTime;

			// The countdown label is shared through UIController and shown while counting.
			if (!UIController.instance.TriggerTimer.IsActive())
				UIController.instance.TriggerTimer.gameObject.SetActive(true);

			UIController.instance.SetTimeTrigger("TIME TILL TRIGGER: " + timer.ToString("F1"));
		}

		// Checked even when inactive; Deactivate resets the timer, so each countdown fires once.
		if (timer <= 0)
		{
			Deactivate();
			ActivateSwitchables();
		}
	}

	public override void Deactivate()
	{
		timer = waitTime;

		if (UIController.instance.TriggerTimer.IsActive())
			UIController.instance.TriggerTimer.gameObject.SetActive(false);

		base.Deactivate();
	}
}
