/*
 * While the trigger is active and the player stands inside its collider, the screen shows onColor.
 * Pressing Submit activates the switchables and shows activateColor.
 */
using UnityEngine;

public class OneTimeSwitch : Trigger
{
	public ComputerScreen screen;
	private bool isPlayerInRange = false;

	// Use this for initialization
	protected override void Start () 
	{
		// Always run superclass start function first.
		base.Start ();
		screen.Off ();
	}
		
	void OnTriggerEnter(Collider collider)
	{
		if (!isActive)
			return;
				
		if (collider.tag == "Player") {
			isPlayerInRange = true;
			screen.On ();
		}
			
	}

	void OnTriggerExit(Collider collider) {
		if (collider.tag == "Player") {
			isPlayerInRange = false;
			screen.Off ();
		}
	}

	void Update() {
		
		if (!isActive)
			return;
		
		if (isPlayerInRange && Input.GetButtonDown("Submit")) {
			ActivateSwitchables ();
			screen.Activate ();
			// Clearing the flag gets past the base guard, so every later press activates the
			// switchables again.
			hasActivedSwitchables = false;
		}
	}
		
}
