/*
 * Base for pooled path-following enemies built on AIPath. While alive, each Update either chases
 * or patrols. In chase mode it calls the subclass's Action when a ray on layerMask reaches the
 * target within actionRange, and drops aggression when Traps or Level geometry blocks the ray. In
 * patrol mode it scans a vision cone for the Player and otherwise heads for waypoints among its
 * parent's children. Movement pushes the rigidbody along the path, and oil lowers friction and
 * doubles speed. Death spawns particles, returns the object to the pool and fires onDeath.
 */
using System.Linq;
using UnityEngine;
using Pathfinding;

public abstract class Enemy : AIPath, IDamageable {
	public float actionRange = 10f;
	public int baseHealth = 5;
	public int scoreValue = 1;
    public int coneAngle = 120;
	public int visionRange = 5;
	/// <summary>
	/// Absolute Time.time that subclasses compare against to space their attacks; Enemy itself
	/// never sets it.
	/// </summary>
	protected float cooldown;

    public RaycastHit hit;
    protected PlayerController player;
	public LayerMask layerMask;
	protected Rigidbody rigidbody;
	private bool isDead;
    public bool isAgressive;
    private int currentWaypoint = 0;
    private Transform targetWaypoint;
    private System.Collections.Generic.List<Transform> _waypoints;
    private LayerMask visionMask;

	public float force;
	public float rateOfFire;

	/// <summary>
	/// Refilled to baseHealth on each OnEnable, so a pooled enemy returns at full health.
	/// </summary>
	protected int currentHealth {get;	set;}

	public Enemy.OnDeath	onDeath;

	// ========== ENEMY MOVEMENT VARIABLES========
	public int oilCount = 0;
	/// <summary>
	/// Multiplies the original friction while oiled: 0.6 friction becomes 0.18.
	/// </summary>
	public float oilFrictionFactor = 0.3f;

	/// <summary>
	/// Distance walked while oilRemove is set; every 3 units removes one oil layer.
	/// </summary>
	private float oilDistance = 0f;
	private bool oilCheck = false;
	public bool oilRemove= false;
	private bool offTheOil =false;
	private PhysicMaterial physMat;
	private Vector3 previousPosition;
    /// <summary>
    /// Speed and friction captured at OnEnable, restored once the last oil layer wears off.
    /// </summary>
    private float setSpeed;
    private float setFriction;
    public GameObject DeathParticles;

    // Called when the object has become active
	private void OnEnable()
	{
		player = GameManager.instance.GetPlayer();
		rigidbody = GetComponent<Rigidbody>();
		// Collider.material returns a per-collider instance, so the friction changes below affect
		// only this enemy.
		physMat = GetComponent<Collider>().material;
		setFriction = physMat.dynamicFriction;
		setSpeed = this.speed;
		currentHealth = this.baseHealth;
		isDead = false;
	    // Only Traps and Level block sight, so other enemies and props don't hide the player.
	    this.visionMask = (1 << LayerMask.NameToLayer("Traps")) |  (1 << LayerMask.NameToLayer("Level")); 
		base.OnEnable();
	}

    // Update is called once per frame
	public override void Update()
	{
		// isDead stays set until OnEnable clears it, so Death runs once per life.
		if (currentHealth <= 0 && !isDead) {
			Death();
		}
		if (isDead) {
			return;
		}

	    if (isAgressive)
	    {
	        Vector3 direction = (target.position - this.transform.position);
	        // The first thing the ray hits must carry the target's name and lie within
	        // actionRange; Action then replaces this frame's movement.
	        if (Physics.Raycast(transform.position, direction, out hit, Mathf.Infinity, (int) layerMask) && hit.collider.gameObject.name == target.name &&
	            Vector3.Distance(this.transform.position, this.target.position) < this.actionRange)
	        {
	            Action();
	            return;
	        }

	        // With visionRange 5, cover within 10 units along the ray ends the chase; a player who
	        // is merely far away is still chased.
	        if (Physics.Raycast(transform.position, direction, out hit, visionRange*2, (int) visionMask))
	        {
	            this.isAgressive = false;
            }
        }
	    else
	    {
	        Collider[] hitColliders = Physics.OverlapSphere(transform.position, this.visionRange);

	        // Vector3.Angle returns 0–180, so coneAngle 120 admits the player up to 120° on either
	        // side of forward.
	        foreach (Collider collider in hitColliders)
	        {
	            // Only take the player as a target if the player is not in a hiding place
	            if (collider.tag == "Player" && Vector3.Angle(transform.forward, collider.transform.position - transform.position) <= this.coneAngle && !Physics.Linecast(transform.position, collider.transform.position, this.visionMask))
	            {
	                isAgressive = true;
	                this.target = player.transform;
	            }
	        }

	        if (!isAgressive)
	        {

	            // Re-targets when the target is not the current waypoint, for instance when it
	            // still holds the player after a chase ends.
	            if (this.target != this.targetWaypoint || this.target == null)
	            {
                    // First time set of waypoints
	                if (transform.parent != null)
	                {
                        // Not yet defined waypoint || waypoints
                        if ((this.targetWaypoint == null || this._waypoints == null))
                        {
                            // The patrol route is the parent's direct children tagged Waypoint, in
                            // hierarchy order.
                            var _waypoints = transform.parent.transform.Cast<Transform>().Where(c => c.gameObject.tag == "Waypoint").ToList();
                            this.setWaypoints(_waypoints);
                        }
                    }
	                this.target = targetWaypoint;
                }
	        }
	    }
        
		MoveTowards();
	}

    private void OnTriggerEnter(Collider collider)
    {
        // Advancing only on the waypoint being sought stops other waypoints from skipping the
        // order; target catches up in the next patrol Update.
        if (collider.tag == "Waypoint" && collider.transform == this.targetWaypoint)
        {
            this.targetWaypoint = this.findNextWaypoint();
        }
    }

	/// <summary>
	/// Subclasses also call this between attacks to keep moving.
	/// </summary>
	public void MoveTowards()
	{
		if (!canMove) {return;}
		Vector3 direction = CalculateVelocity(GetFeetPosition());
		RotateTowards(targetDirection);


		// oilCheck stops the effect from being reapplied until one layer has worn off; with speed
		// 4 the oiled speed is 8.
		if(this.oilCount > 0 && !this.oilCheck)
		{
			this.oilCheck = true;
			this.physMat.dynamicFriction = this.setFriction * oilFrictionFactor;
			this.physMat.staticFriction = this.setFriction * oilFrictionFactor;
			this.speed = setSpeed * 2;
			this.offTheOil = false;

		}

		// The first counted frame only records a start point; distance then builds up from frame
		// to frame.
		if (direction != Vector3.zero && this.oilRemove && this.oilCheck)
		{
			if(!this.offTheOil)
			{
				this.previousPosition = this.transform.position;
				this.offTheOil = true;
			}
				
			this.oilDistance = this.oilDistance + Vector3.Distance(this.transform.position, this.previousPosition);
			this.previousPosition = this.transform.position;
		}

		// oilCount 2 needs 6 units walked; between layers oilCheck is cleared so the block above
		// reapplies the same values.
		if(this.oilRemove && this.oilCheck && this.oilDistance >= 3f){
			this.oilCount -= 1;
			this.oilCheck = false;
			this.oilDistance = 0;
			if(this.oilCount == 0){
				this.physMat.dynamicFriction = this.setFriction;
				this.physMat.staticFriction = this.setFriction;
				this.speed = this.setSpeed;
			}
		}

		if (this.rigid != null){
			// Force is added only at or below speed, which caps self-acceleration; with speed 4
			// the push is direction times 20.
			if (this.rigid.velocity.magnitude <= speed){
				rigid.AddForce(direction * speed * 5);
			}
		}
	}

	public abstract void Action();

	public virtual void Shoot()
	{

	}

	public void TakeDamage(int damageAmount, bool overrideInvincibility = false)
	{
		// Death follows in the next Update once health is at or below zero.
		this.currentHealth -= damageAmount;
	}

	protected virtual void Death()
	{
		Instantiate(DeathParticles, this.transform.position, Quaternion.identity);
		// isDead is set before pooling so Update stops at once, and onDeath is cleared after the
		// call so each listener fires for one death.
		this.isDead = true;
		this.Reset();
		ObjectPooler.instance.AddToPool(this.gameObject);
		GameManager.instance.EnemyDied();

		if (onDeath != null) {
			onDeath ();
		} 

		onDeath = null;
	}

	protected virtual void Reset()
	{
		if (this.rigidbody != null) {
			this.rigidbody.velocity = Vector3.zero;
			this.rigidbody.angularVelocity = Vector3.zero;
		}
		this.transform.position = Vector3.zero;
		this.transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Starts the patrol at a random waypoint; the integer Range excludes its upper bound, so 4
	/// waypoints give 0–3.
	/// </summary>
	public void setWaypoints(System.Collections.Generic.List<Transform> waypoints)
	{
	    this._waypoints = waypoints;
	    // An empty list gives a range of (0, 0), and the index that follows fails.
	    var rnd = UnityEngine.Random.Range(0, this._waypoints.Count);
	    this.targetWaypoint = this._waypoints[rnd];
        this.currentWaypoint = rnd;
	}

    private Transform findNextWaypoint()
    {
        // Cycles forward and wraps around: with 3 waypoints, index 2 goes to 0.
        currentWaypoint++;
        if (currentWaypoint >= this._waypoints.Count)
            currentWaypoint = 0;

        return this._waypoints[currentWaypoint];
    }

	public delegate void OnDeath();
}
