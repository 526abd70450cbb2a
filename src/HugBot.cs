/*
 * Melee enemy whose hit is tied to its attack animation. Action faces the target; while state 0 is
 * between 60% and 80% of its animation, it flashes particles for 0.1 s, plays the attack sound and
 * deals one damage to a player within attackRange. ableToAttack limits this to one hit per swing.
 * It is re-armed after the cooldown lapses and the animation is past 80%.
 */
using System.Collections;
using UnityEngine;

public class HugBot : Enemy {
	private Animator anim;
	private ParticleSystem particles;
	private ParticleSystem.EmissionModule emission;
	private AudioSource singleSource = null;
	private bool ableToAttack = true;
	public float attackRange;
	public GameObject model;

	private void Start()
	{
		particles = GetComponentInChildren<ParticleSystem>();
		emission = particles.emission;
		anim = model.GetComponent<Animator>();
        base.Start();
    }

	public override void Update()
	{
		base.Update();
	}

	public override void Action()
	{
		transform.LookAt(this.target);
		if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.6 && anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.8) {
			if (!particles.isPlaying) {
				StartCoroutine (Lightning ());
			}

			// Plays only one attack sound at a time; a new one starts after the last one ends.
			if (singleSource == null || !singleSource.isPlaying) {
				singleSource = SoundManager.instance.PlaySingle ("Hugbot_attack", this.transform.position);
			}
			
			if(Vector3.Distance(this.transform.position, this.target.position) < attackRange){
				if (!this.ableToAttack)
				{
					MoveTowards();
					return;
				}
				GameManager.instance.GetPlayer().TakeDamage(1);
				this.ableToAttack = false;
			}
		}

		// While the cooldown runs it keeps chasing; after that the swing restarts and the next one
		// is due rateOfFire seconds later.
		if (cooldown >= Time.time) {
			MoveTowards();
			return;
		}

		anim.Play ("Shock | Attack");
		if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8){
			this.ableToAttack = true;
		}
		cooldown = Time.time + rateOfFire;
	}

	private IEnumerator Lightning()
	{
		particles.Play ();
		yield return new WaitForSeconds (0.1f);
		particles.Stop ();
	}

	protected override void Death()
	{
		SoundManager.instance.PlaySingle ("Hugbot_death", this.transform.position);
		base.Death ();
	}
}
