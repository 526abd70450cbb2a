using UnityEngine;
using UnityEngine.UI;

public class TimeTriggerInvicible : Trigger
{
	public int waitTime;
	private float timer;


	// Use this for initialization
	protected override void Start()
	{
		timer = waitTime;

		//Always run superclass start function second.
		base.Start();
	}

	// Update is called once per frame
	private void Update()
	{
		// Same countdown as TimeTrigger, with no UI.
		if (isActive)
		{
			timer -= Time.deltaTime;
		}

		if (timer <= 0)
		{
			// Deactivate resets the timer to waitTime before the switchables fire.
			Deactivate();
			ActivateSwitchables();
		}
	}

	public override void Deactivate()
	{
		timer = waitTime;
		base.Deactivate();
	}
}
