/*
 * Drives a teleporter's rings and particles from the player's position. Update starts the ring
 * animation when the player comes within activationRange and sets the idle flag once they leave.
 * Trigger contacts tagged Player start and stop the child particle system.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Teleporter : MonoBehaviour
{
    public float activationRange = 3f;
    PlayerController player;
    Animator anim;
    ParticleSystem particles;
    bool idle;

    // Use this for initialization
    void Start()
    {
        anim = this.GetComponent<Animator>();

        idle = false;
        anim.SetBool("toIdle", idle);

        player = GameManager.instance.GetPlayer();
        particles = GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector3.Distance(transform.position, player.transform.position) < activationRange)
        {

            // Play is called only from states other than start and rotate, so the start clip is
            // not restarted every frame while the player stays in range.
            if (!this.anim.GetCurrentAnimatorStateInfo(0).IsName("Rings rotate")
                && !this.anim.GetCurrentAnimatorStateInfo(0).IsName("Rings start"))
            {
                idle = false;
                anim.SetBool("toIdle", idle);
                anim.Play("Rings start");
            }

        } else if  (this.anim.GetCurrentAnimatorStateInfo(0).IsName("Rings rotate") && !idle)
        {
            // The idle flag keeps this branch from setting the animator parameter again on every
            // frame out of range.
            idle = true;
            anim.SetBool("toIdle", idle);
        }
    }

    void OnTriggerEnter(Collider other)
    {
            if (other.tag != "Player") 
            {
                return;
            }
            particles.Play();
    }

     void OnTriggerExit(Collider other)
    {
            if (other.tag != "Player") 
            {
                return;
            }
            particles.Stop();            
    }
}
