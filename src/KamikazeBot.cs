using UnityEngine;

/// <summary>
/// Enemy that locks onto the player, tips to rotatedAngle on x, then flies until it hits something
/// and explodes.
/// </summary>
public class KamikazeBot : Enemy {
	public GameObject explosion;
	private Vector3 currentEuler;

    // rotate the bot to the rotatedAngle with the given speed
	private bool isRotated = false;
    private bool hasTarget = false;
	private bool isFlying = false;

    // keep this angle the same with the explosion angle
    private float rotationSpeed = 150f;
    private float rotatedAngle = 90;
    private float flyingSpeed = 20.0f;

    public override void Action()
    {
        if (!this.hasTarget)
        {
            // The aim is fixed once, when the target is first acquired; the bot stops pathing and
            // searching after that.
            this.transform.LookAt(this.target);
            // keep the y the same, because we don't want bot to rotate front and backward
            this.currentEuler = this.transform.eulerAngles;
            this.canSearch = false;
            this.canMove = false;
        }

        this.hasTarget = true;
    }

    public override void Update()
	{
		// Zero health always explodes, even before the bot has a target.
		if (currentHealth <= 0)
		{
			Explode();
        }

        // With no target the bot patrols through the base Update; the states then go from rotating
        // to flying.
        if (!hasTarget)
        {
            base.Update();
            return;
        }

        if (!isRotated)
        {
            this.RotateAngle();
        }
        // Only make it fly when it is rotated
        else if (isFlying)
        {
            Blast();
        }
    }

    // rotate with the angle of rotatedAngle
    public void RotateAngle()
    {
        if (this.currentEuler.x != this.rotatedAngle)
        {
            // The body is kinematic while turning, so physics does not fight the scripted
            // rotation.
            this.rigid.isKinematic = true;
            // The step grows with both rotationSpeed and speed. For example, 150 times a speed of
            // 3 gives 450 degrees per second.
            this.currentEuler.x = Mathf.MoveTowardsAngle(currentEuler.x, rotatedAngle, this.rotationSpeed * speed * Time.deltaTime);
            this.transform.eulerAngles = this.currentEuler;
        }

        // set isRotated to true if the rotation completes
        if (Mathf.Ceil(this.transform.eulerAngles.x) == this.rotatedAngle)
        {
            this.rigid.isKinematic = false;
            this.isRotated = true;
            
            this.FreezeRotation();
            this.isFlying = true;
        }
    }

    private void Blast()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        // AddRelativeForce takes a local direction, yet it is given a world vector here; the force
        // is added every frame while flying.
        rigidbody.AddRelativeForce(-transform.forward * flyingSpeed);
    }

    // Lock the height and the x and y rotation axes
    private void FreezeRotation()
    {
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Colliders on the Default layer do not set off the explosion.
        if (this.isFlying && collision.collider.gameObject.layer != LayerMask.NameToLayer("Default"))
        {
            Explode();
        }
    }

    protected override void Reset()
    {
        base.Reset();

        if (this.rigidbody != null)
        {
            this.rigidbody.constraints = RigidbodyConstraints.None;
            this.rigidbody.isKinematic = false;
        }

        this.isRotated = false;
        this.canSearch = true;
        this.canMove = true;
        this.isFlying = false;
        this.hasTarget = false;
    }

    private void Explode()
	{
		// The explosion spawns before Death, because Death moves the bot to the origin.
		Instantiate(this.explosion, this.transform.position, new Quaternion());
		Death();
	}
}
