/*
 * Turns a rigidbody turret about Y in fixed steps and, while switched on and powered, pushes
 * objects with a raycast. FixedUpdate reads the spin direction, snaps the turret to the next
 * multiple of stepSize once it passes it, and clears its Y spin; currentRotation keeps that
 * snapped angle. Update and FixedUpdate both check isActive and isPowered, one to run the
 * particles, the other to Shoot every physics step.
 */
using UnityEngine;

[RequireComponent(typeof(Connectable))]
public class AirTurret : Switchable {

    private Rigidbody rigid;
    public int steps = 6;
    public LayerMask layer;
    public GameObject shootFrom;
    private ParticleSystem particles;
    private Connectable connectableComponent;
    private float currentRotation;
    private int stepSize;
    private int nextStep;

    protected override void Start()
    {
        base.Start();
        rigid = GetComponent<Rigidbody>();
        particles = GetComponentInChildren<ParticleSystem>();
        connectableComponent = GetComponent<Connectable>();
        // Integer division, so 6 steps give 60 degrees; steps must be nonzero.
        stepSize = 360 / steps;
        currentRotation = transform.rotation.eulerAngles.y;
    }

    void Update()
    {
        if (isActive && connectableComponent.isPowered)
        {
            if (particles.isStopped)
                particles.Play();
        }
        else if (particles.isPlaying)
            particles.Stop ();
    }
    
    void FixedUpdate() {
        Vector3 rotation = rigid.angularVelocity;

        if (rotation.y > 0) {
            // Example: at 300 with 60-degree steps this is 360, wrapped to 0 and handled by the
            // check below.
            nextStep = Mathf.RoundToInt(currentRotation) + stepSize;

            if (nextStep == 360) {
                nextStep = 0;
            }

            if (transform.rotation.eulerAngles.y > nextStep && nextStep != 0) {
                StopRotation(nextStep);
            }

            else if (nextStep == 0) {
                if (transform.rotation.eulerAngles.y < stepSize) {
                    StopRotation(0);
                }
            }
        }

        else if (rotation.y < 0) {
            nextStep = Mathf.RoundToInt(currentRotation) - stepSize;
            // From 0, -60 wraps to 300; nextStep 0 (turning down from 60) snaps once the angle
            // wraps above 300.
            if (nextStep == -stepSize) {
                nextStep = 360 - stepSize;
            }
            if (transform.rotation.eulerAngles.y < nextStep && nextStep != -stepSize) {
                StopRotation(nextStep);
            }

            else if (nextStep == 0) {
                if (transform.rotation.eulerAngles.y > 360 - stepSize) {
                    StopRotation(0);
                }
            }
        }

        if (connectableComponent.isPowered && isActive)
            Shoot();
    }

    void StopRotation(float yPos) {
        transform.eulerAngles = new Vector3(0, yPos, 0);
        Vector3 rotation = rigid.angularVelocity;
        rotation.y = 0;
        // Read back so currentRotation stays in Unity's 0-360 range.
        currentRotation = transform.rotation.eulerAngles.y;
        rigid.angularVelocity = rotation;
    }

    void Shoot()
    {
        RaycastHit hit;
        Physics.Raycast(shootFrom.transform.position, shootFrom.transform.forward, out hit, Mathf.Infinity);

        // A miss leaves hit at its default, so this check also covers no hit.
        if (hit.rigidbody == null)
            return;

        hit.rigidbody.AddForceAtPosition(shootFrom.transform.forward * 50f, hit.point);

        if (hit.collider.tag == "Dynamo")
            hit.collider.GetComponent<ChargeTrigger>().forceQueue.Enqueue(500f);
    }
}
