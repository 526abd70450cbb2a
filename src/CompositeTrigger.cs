using UnityEngine;

/// <summary>
/// Fires its switchables only once requiredActivateRequests activations are outstanding; each
/// Deactivate withdraws one.
/// </summary>
public class CompositeTrigger : Trigger {
	// Keeps track of how many times the triggers has been activated or deactivated.
	public float requiredActivateRequests; // How many times the trigger must be activated to actually activate.
	public float activateRequestsCount; // How many times the trigger has been activated.
	public bool onlyActivate; // If true the trigger will only activate, not reactive
	private Transform filler; // Transform fo the filler material
	private EmissionSwitch[] switches;

	protected override void Start() {
		if (startsActive) {
			Debug.LogWarning("You're trying to start a composite trigger as active, this probably does not work as you expect it to.");
		}
		filler = transform.Find ("Hex_Fill").transform;
	}

	// Called when something wants this trigger to be activated.
	public override void Activate () {
		activateRequestsCount++; // One more requests
		// Checked on every Activate, so requests past the threshold call Activate on the emission
		// switches again; ActivateSwitchables itself returns early while already fired.
		if (activateRequestsCount >= requiredActivateRequests) {
			// We've got enough requests, let's activate
			switches = GetComponentsInChildren<EmissionSwitch>();
			foreach (EmissionSwitch eswitch in switches){
				eswitch.Activate();
			}
			ActivateSwitchables(); // Called the parent method.
		}
		if (filler) {
			resizeFill();
		}
	}

	public override void Deactivate () {
		// The count never goes below zero, so extra Deactivate calls are ignored.
		if (activateRequestsCount != 0)
			activateRequestsCount--; // Less and one request has been made
		// With onlyActivate the trigger stays on once the threshold has been reached.
		if (activateRequestsCount < requiredActivateRequests && !onlyActivate) {
			// If we don't have enough requests we should deactivate if this trigger doesn't only activate
			switches = GetComponentsInChildren<EmissionSwitch> ();
			foreach (EmissionSwitch eswitch in switches) {
				eswitch.Deactivate ();
			}
			DeactivateSwitchables ();
		}
		if (filler) {
			resizeFill();
		}

	}

	private void resizeFill(){
		// Example: 1 of 2 requests gives 0.5; 3 of 2 is capped at 1.
		float calc = activateRequestsCount / requiredActivateRequests;
		if(calc > 1){ // Check so we don't add extra to the scale.
			calc = 1;
		}
		// Returns 1 if calc is over 1
		if(calc > 1){
			calc = 1;
		}

		// An empty count forces scale zero instead of using the ratio.
		if (activateRequestsCount == 0) {
			filler.localScale = new Vector3 (0, 0, 0); // Fixes bug when 1 on, then off then back on, leaving some glow on.
		} else {
			filler.localScale = new Vector3 (calc, 0, calc); // Based on the calcualtion min value = 1/2(half), max value = 2/2(equal, no colour)
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = new Color (0.0f, 0.0f, 0.5f, 0.3f);
		Gizmos.DrawWireCube (new Vector3(transform.position.x, transform.position.y+0.25f, transform.position.z), new Vector3(0.5f, 0.5f, 0.5f));
	}

}
