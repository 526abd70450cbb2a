using UnityEngine;

public class BallTriggerBottom : MonoBehaviour
{
    public BallTrigger ballTrigger;
    private bool hasBall = false;
    private GameObject ball;

	/// <summary>
	/// Only the first ball is tracked; a second ball is ignored until the first leaves.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
        if(hasBall) { return; }

		if(collision.collider.tag == "Ball")
        {
            ballTrigger.ActivateSwitchables();
            hasBall = true;
            ball = collision.gameObject;
        }
	}

	void OnCollisionExit(Collision collision)
	{
		// Only the tracked ball leaving clears the state.
		if(collision.gameObject == ball)
        {
            ballTrigger.DeactivateSwitchables();
            hasBall = false;
            ball = null;
        }
	}

    void Update()
    {
        if(!hasBall) { return; }

        if(ball == null)  // The ball can be destroyed without a collision exit event being sent.
        {
            ballTrigger.DeactivateSwitchables();
            hasBall = false;
        }
    }
}
