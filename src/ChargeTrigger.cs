/*
 * Turns a physics wheel into a switch. Shots queued in forceQueue spin the wheel up in
 * FixedUpdate. Each frame Update reads the wheel's spin speed, clamps it, drives a looping dynamo
 * sound and switches the inherited switchables. In non-linear mode switchables turn on past one
 * speed and off below a lower one; in linear mode each linear switchable gets the speed as a
 * fraction of the maximum. Start must fetch the player's air gun and the wheel's rigidbody before
 * any of this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeTrigger : LinearTrigger
{
    public float requiredActivateVelocity = 5f;
    public float deactivateVelocity = 1f;
    public float linearTriggerVelocity = 1f;
    public float maxAngularVelocity = 8f;
    /// <summary>
    /// Holds shot powers as boxed floats; FixedUpdate takes one entry per physics step, so several
    /// hits that arrive together are applied over consecutive steps.
    /// </summary>
    public Queue forceQueue;
    private Airgun airGun;
    public GameObject rotatingWheel;
    private EmissionSwitch[] emissionSwitches;
    private bool isActivatingTrap = false;
    private Rigidbody rigid;
    private AudioSource audioSource;
    

    protected override void Start()
    {
        rigid = rotatingWheel.GetComponent<Rigidbody>();
        airGun = GameManager.instance.GetPlayer().GetUtility() as Airgun;
        forceQueue = new Queue();
        emissionSwitches = GetComponentsInChildren<EmissionSwitch>();
        base.Start();

        // Turn off the emission switches if the trap does not start active.
        if (!isActive)
        {
            foreach (EmissionSwitch item in emissionSwitches)
            {
                item.Off();
            }
        }
    }
    
    public override void Activate()
    {
        base.Activate();

        foreach (EmissionSwitch item in emissionSwitches)
        {
            item.Deactivate();
        }
    }

    void Update()
    {
        // Dont do anything if the trap is inactive.
        if (!isActive)
        {
            return;
        }


        float rotationVelocity = Mathf.Abs(rigid.angularVelocity.y);
        // Limit the rotational velocity.
        if (rotationVelocity > maxAngularVelocity)
        {
            rigid.angularVelocity = new Vector3(0, maxAngularVelocity, 0);
        }

        // If there are no audiosources create one.
        if (audioSource == null)
        {
            audioSource = SoundManager.instance.LoopSound("Dynamo_loop", transform.position, 0.5f);
        }
        // Start the audioclip.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

        // Adjust pitch.
        if (rotationVelocity > 3f)
        {
            audioSource.pitch = 0.7f;
        }
        if (rotationVelocity > 6)
        {
            audioSource.pitch = 1;
        }
        if (rotationVelocity >= maxAngularVelocity)
        {
            audioSource.pitch = 1.3f;
        }

        // Below 1 the sound stops and the reference is dropped, so the next fast frame starts a
        // new looping source.
        if(rotationVelocity < 1f)
        {
            audioSource.Stop();
            audioSource = null;
        }

        // Choose trigger type.
        if (!linear)
        {
            NonLinearActivation(rotationVelocity);
        }
        else
        {
            LinearActivation(rotationVelocity);
        }
    }

    void FixedUpdate()
    {
        // Add power when shot.
        if (forceQueue.Count > 0)
        {
            float throwForce = (float)forceQueue.Dequeue();
            float rotationForce;



            // If test for three power steps.
            if (throwForce < airGun.basePower * 0.25 + airGun.basePower)
            {
                rotationForce = 1;
            }
            else if (throwForce < airGun.basePower * 0.5 + airGun.basePower)
            {
                rotationForce = 2;
            }
            else
            {
                rotationForce = 3;
            }

            // Apply force to the wheel.
            rigid.angularVelocity = new Vector3(0, rigid.angularVelocity.y + rotationForce, 0);
        }
    }

    // Activate switchables when the wheel reaches a turn speed.
    void NonLinearActivation(float triggerVelocity)
    {
        // The gap between the activate and deactivate speeds gives hysteresis, and
        // isActivatingTrap makes each switch fire once per crossing rather than every frame. With
        // the defaults the trap turns on at 5 and stays on until the wheel slows to 1.
        if (triggerVelocity >= requiredActivateVelocity && !isActivatingTrap)
        {
            foreach (Switchable item in switchables)
            {
                if (item != null)
                {
                    item.Activate();
                }
                foreach (EmissionSwitch em_item in emissionSwitches)
                {
                    em_item.Activate();
                }
            }
            isActivatingTrap = true;
        }

        if (triggerVelocity <= deactivateVelocity && isActivatingTrap)
        {
            foreach (Switchable item in switchables)
            {
                if (item != null)
                {
                    item.Deactivate();
                }
                foreach (EmissionSwitch em_item in emissionSwitches)
                {
                    em_item.Deactivate();
                }
            }
            isActivatingTrap = false;
        }
    }

    // Linearly activate switchables
    void LinearActivation(float triggerVelocity)
    {
        if (triggerVelocity >= linearTriggerVelocity)
        {
            foreach (Switchable item in switchables)
            {
                LinearSwitchable vs = item.gameObject.GetComponent<LinearSwitchable>();
                if (vs == null)
                {
                    Debug.LogWarning("You are trying to activate a non linear switchable in a linear way");
                }
                else
                {
                    // The signed y spin over the maximum gives the fraction: a spin of 4 with a
                    // maximum of 8 sets half activation.
                    vs.SetPartialActivation(rigid.angularVelocity.y / maxAngularVelocity);
                }
            }
        }
        else
        {
            foreach (Switchable item in switchables)
            {
                item.Deactivate();
            }
        }
    }
}
