using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pulls every rigidbody within the radius toward a fixed centre once per physics step while
/// active.
/// </summary>
public class Vortex : Switchable
{
    // Declare exposed variables
    public float attractionForce = 15;
    public float effectRadius = 10;
    public float verticalOffset;
    public ForceMode forceMode;

    // Initialize private variables
    private Vector3 vortexPosition;

    // Store the position the pull force is centered on.
    protected override void Start()
    {
        // Does not call base.Start, and the centre is captured once, so moving the vortex later
        // has no effect.
        vortexPosition = transform.position;
    }

    // Start the vortex coroutine.
    public override void Activate()
    {
        // Starting twice runs two coroutines; stopping by name stops all of them.
        StartCoroutine("VortexEffect");
    }

    // Stop the vortex coroutine
    public override void Deactivate()
    {
        StopCoroutine("VortexEffect");
    }

    // Attract all colliders in the area with a given force.
    public IEnumerator VortexEffect()
    {
        while (true)
        {
            Collider[] colliders = Physics.OverlapSphere(vortexPosition, effectRadius);
            foreach (Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb != null)
                {
                    // The negative force pulls inward; the negated vertical offset is passed as
                    // the upwards modifier.
                    rb.AddExplosionForce(-attractionForce, vortexPosition, 0, -verticalOffset, forceMode);
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }
    
}
