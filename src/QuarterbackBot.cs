/*
 * Dashing enemy. When the dash cooldown has passed, Action turns toward where the target's
 * rigidbody will be in 0.4 s and starts Dash; otherwise it faces the target and walks. Dash
 * suspends path movement, gives one impulse and then a steady force each physics step until it is
 * dashDistance from its start. A Player or Enemy hit mid-dash is pushed away and ends the dash,
 * and so does touching Level.
 */
using System.Collections;
using UnityEngine;

public class QuarterbackBot : Enemy {
	public float dashDistance = 2.5f;
	public float dashSpeed = 4.0f;
	public float dashCooldown = 1.0f;
	public float pushPower = 400.0f;

	private bool isDashing = false;
	private float lastDash = 0;
	private Animator anim;

	public GameObject model;

	private void Start()
	{
        anim = model.GetComponent<Animator>();
        transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
        base.Start();
    }

	public override void Action()
	{
		if (this.CanDash()) {
		    var rigidbody = target.gameObject.GetComponent<Rigidbody>();
		    // A target at (0,0,10) moving at (5,0,0) is aimed at (2,0,10).
		    Vector3 targetPosition = rigidbody.position + rigidbody.velocity*0.4f;
            transform.Rotate(0, relativeAngle(targetPosition), 0);

            StartCoroutine ("Dash");
		} else {
			// face the target
			transform.Rotate(0, relativeAngle(target.position), 0);
			MoveTowards();
		}
	}

    // Take angle from the Vector3, the angle will be used to rotate
    private float relativeAngle(Vector3 targetPosition)
    {
        Vector3 vectorToTarget = transform.InverseTransformPoint(targetPosition);
        // Atan2(x, z) in local space gives the yaw to turn by: a point straight ahead gives 0, one
        // directly right gives 90.
        float angle = Mathf.Atan2(vectorToTarget.x, vectorToTarget.z) * Mathf.Rad2Deg;

        return angle;
    }

	private void OnCollisionEnter(Collision collision)
	{
		var layerName = LayerMask.LayerToName(collision.gameObject.layer);
		if (layerName == "Player" || layerName == "Enemy") {
			if (this.isDashing) {
				this.Push (collision.gameObject);
				StopDashing ();
			}
		}

		if (layerName == "Level") {
			StopDashing ();
		}
	}

	private void Push(GameObject target)
	{
		var rigid = target.GetComponent<Rigidbody>();
        // With a radius of 0, AddExplosionForce applies the full power whatever the distance.
        rigid.AddExplosionForce(pushPower, this.gameObject.transform.position, 0f);
        anim.Play("Attack");
	}

	private bool CanDash()
	{
		return Time.fixedTime - lastDash > dashCooldown;
	}

	// Movement method for the Red Bot to act as Dasher
	private IEnumerator Dash()
	{
		Vector3 dashDirection = transform.forward;
		Vector3 dashOrigin = transform.position;
		Vector3 dashVelocity = dashDirection.normalized * dashSpeed;
		lastDash = Time.fixedTime;
		isDashing = true;
		canMove = false;
		bool firstLoop = true;

		while (Vector3.Distance (dashOrigin, transform.position) < dashDistance) {
			if (firstLoop) {
				rigid.AddForce (dashVelocity * 0.75f, ForceMode.Impulse);
				firstLoop = false;
			} else {
				rigid.AddForce (dashVelocity * 1.6f);
			}
			yield return new WaitForFixedUpdate ();
		}
		rigid.velocity = dashDirection.normalized * speed;
		isDashing = false;
		canMove = true;
	}

	private void StopDashing()
	{
		// Stopping by name works because Dash was started with the string form.
		StopCoroutine ("Dash");
		if (this.isDashing) {
			if (this.rigid.velocity.magnitude > speed) {
				this.rigid.velocity = this.rigid.velocity.normalized * speed;
			}
			this.isDashing = false;
			this.canMove = true;
		}
	}
}
