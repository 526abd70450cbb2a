using UnityEngine;

public class OneTimeSwitchInvicible : Trigger
{
	// Use this for initialization
	protected override void Start () 
	{
		// Always run superclass start function first.
		base.Start ();
	}

	void Update() {

		if (!isActive)
			return;

		// Fires every frame while active; the reset keeps ActivateSwitchables from returning
		// early.
		ActivateSwitchables ();
		hasActivedSwitchables = false;
	}
}
