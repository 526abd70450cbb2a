/*
 * Captures an air bullet that enters the trigger, slides it onto the trigger's vertical axis, and
 * keeps the switchables and emission on while it holds the bullet. A three-state machine drives
 * this. OnTriggerEnter starts a capture only from idle, and Update moves the bullet until it
 * reaches the core. AirBulletLeftCore returns everything to idle when the bullet exits, is
 * destroyed or the trigger is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class AirBallTrigger : Trigger
{
    /// <summary>
    /// isCapturing means the bullet is still sliding toward the core; hasCaptured means it has
    /// arrived and the switchables are on.
    /// </summary>
    private enum State { idle, isCapturing, hasCaptured }

    public EmissionSwitch emission;
    private AirBullet capturedAirBullet;
    private State currentState;
    private float moveToCoreSpeed = 2;

	private void OnTriggerEnter(Collider collider)
	{
		if (currentState != State.idle) { return; }

		AirBullet bullet = collider.GetComponent<AirBullet>();

		if (bullet == null) { return; }

        SoundManager.instance.PlaySingle("Air_trigger_on", transform.position, null);

		AirBulletEnteredTrigger(bullet);
	}

	private void OnTriggerExit(Collider collider)
	{
		AirBullet bullet = collider.GetComponent<AirBullet>();
		// Only the bullet currently held releases the trigger; other bullets passing out are
		// ignored.
		if (bullet == null || bullet != capturedAirBullet) { return; }

        SoundManager.instance.PlaySingle("Air_trigger_off", transform.position, null);

        AirBulletLeftCore();
	}

	protected override void Start()
	{
        base.Start();

		if (!startsActive)
		{
			Deactivate();
		}
	}

    protected void Update() {
        switch (currentState) {
        case State.idle: break;
		// A destroyed Unity object compares equal to null, so a bullet removed mid-capture also
		// resets the trigger.
		case State.isCapturing: if (capturedAirBullet == null) { AirBulletLeftCore(); } else { MoveAirBulletToCore(); } break;
		case State.hasCaptured: if (capturedAirBullet == null) { AirBulletLeftCore(); } break;
        }
    }

    public override void Activate()
    {
        base.Activate();
        emission.On();
    }

    public override void Deactivate() {
        base.Deactivate();

        if (capturedAirBullet != null)
        {
            capturedAirBullet.Detonate();
            AirBulletLeftCore();
        }
        
        emission.Off();
    }

    void AirBulletEnteredTrigger(AirBullet enteredAirBullet) {
        if (!isActive) { return; }

        // A bullet on the PlayerBullets layer is replaced by a fresh copy and the original
        // removed; any other bullet is held as it is.
        if(enteredAirBullet.gameObject.layer == LayerMask.NameToLayer("PlayerBullets"))
        {
            capturedAirBullet = Instantiate(enteredAirBullet, enteredAirBullet.transform.position, Quaternion.identity);
            enteredAirBullet.Remove();
        } else
        {
            capturedAirBullet = enteredAirBullet;
        }
        capturedAirBullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
        currentState = State.isCapturing;
    }

    void MoveAirBulletToCore() {
        // The target keeps the bullet's own height, so only x and z move; at speed 2 a bullet 1
        // unit off-axis arrives after about half a second.
        Vector3 position = new Vector3(transform.position.x, capturedAirBullet.transform.position.y, transform.position.z);
        capturedAirBullet.transform.position = Vector3.MoveTowards(capturedAirBullet.transform.position, position, moveToCoreSpeed * Time.deltaTime);
        // Exact equality works because MoveTowards returns the target itself once it is within one
        // step.
        if (capturedAirBullet.transform.position == position) {
            currentState = State.hasCaptured;
            ActivateSwitchables();

            if(emission != null)
            {
                emission.Activate();
            }
        }
    }

    void AirBulletLeftCore() {
        currentState = State.idle;
        DeactivateSwitchables();

        if(emission != null && isActive)
        {
            emission.Deactivate();
        }

        capturedAirBullet = null;
    }
}
