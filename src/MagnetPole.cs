/*
 * A magnet that, while active, pulls every rigidbody within effectRadius toward itself on each
 * physics step. A looping sound, an animation, particles and child emission switches follow its
 * state. As a linear switchable, its pull is set as a fraction of maxAttractionForce, and a
 * partial activation also turns it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagnetPole : LinearSwitchable
{
    public float maxAttractionForce = 15f;
    private float currentAttractionForce;
    public float effectRadius = 5f;
    public float verticalOffset;
    private Vector3 vortexPosition;
    private ForceMode forceMode;
    // The emission switch that are attached to this object.
    private EmissionSwitch[] emissionSwitches;
    private ParticleSystem particles;
    public GameObject model;
    private Animator anim;
    private AudioSource audioSource;

    void Awake()
    {
        particles = gameObject.GetComponentInChildren<ParticleSystem>();
        // Lifetime scales with the radius: a radius of 5 gives about 1.67 seconds.
        particles.startLifetime = effectRadius / 3;
        // The pull centre is fixed here; moving the pole later does not move it.
        vortexPosition = transform.position;
        currentAttractionForce = maxAttractionForce;
        emissionSwitches = GetComponentsInChildren<EmissionSwitch>();
        particles.Play();
        particles.Stop();
        anim = model.GetComponent<Animator>();
    }

    protected override void Start()
    {
        // Turn of the particle if it does not start active.
        if (!startsActive)
        {
            toggleEmission(false);
        }
        base.Start();
    }

    // Start the vortex coroutine and play the animation.
    public override void Activate()
    {
        audioSource = SoundManager.instance.LoopSound("Magnet_loop", transform.position, 0.5f);
        anim.Play("Magnet Start");
        // Started by name, so the StopCoroutine call with the same string in Deactivate can end
        // the loop.
        StartCoroutine("Vacuum");
        particles.Play();
        toggleEmission(true);
        base.Activate();
    }

    // Stop the vortex coroutine and play the animation.
    public override void Deactivate()
    {
        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        anim.Play("Magnet Off");
        StopCoroutine("Vacuum");
        particles.Stop();
        toggleEmission(false);
        base.Deactivate();
    }

    // Turns the emission switches in the array on or off.
    private void toggleEmission(bool active)
    {
        foreach (EmissionSwitch item in emissionSwitches)
        {
            if (active)
            {
                item.Activate();
            }
            else
            {
                item.Deactivate();
            }
        }
    }

    // Attract all colliders in the area with a given force.
    public IEnumerator Vacuum()
    {
        while (true)
        {
            Collider[] colliders = Physics.OverlapSphere(vortexPosition, effectRadius);
            foreach (Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    // The negative force pulls toward the centre. Passing -verticalOffset as the
                    // upwards modifier shifts the apparent centre up by verticalOffset.
                    rb.AddExplosionForce(-currentAttractionForce, vortexPosition, 0, -verticalOffset, forceMode);
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0, 0, .4f, .4f);
        Gizmos.DrawWireSphere(transform.position, effectRadius);
    }

    public override void SetPartialActivation(float activation)
    {
        // Abs keeps the pull attracting for a negative fraction: -0.5 with a maximum of 15 gives
        // 7.5.
        currentAttractionForce = Math.Abs(maxAttractionForce * activation);
        // The first partial activation starts the magnet; later calls only change its strength.
        if (!isActive)
        {
            Activate();
        }
    }
}
