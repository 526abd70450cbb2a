/*
 * Pulls objects tagged Ball toward its centre while they stay inside, and switches an emission
 * switch along with its switchables.
 */
using UnityEngine;

public class BallTrigger : Trigger
{
    public EmissionSwitch emissionSwitch;

    private int pullForce = 30;

	void OnTriggerStay(Collider collider)
	{
		if(collider.tag == "Ball")
        {
            Rigidbody ball = collider.GetComponent<Rigidbody>();
            // A negative force pulls toward the position instead of pushing away.
            ball.AddExplosionForce(-pullForce, gameObject.transform.position, 0, 0, ForceMode.Force);
        }
	}

    protected override void Start()
    {
        base.Start();
        emissionSwitch.On();
    }

    public override void ActivateSwitchables()
    {
        base.ActivateSwitchables();
        emissionSwitch.Activate();
    }

    public override void DeactivateSwitchables()
    {
        base.DeactivateSwitchables();
        emissionSwitch.Deactivate();
    }
}
