/*
 * When pulsing is set at Start, toggles the Switchable on this object endlessly. It waits
 * pulseOnInterval while that Switchable is on and pulseOffInterval while it is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Switchable))]
public class Pulsable : MonoBehaviour
{
    public bool pulsing = false;
    public float pulseOnInterval = 10f;
    public float pulseOffInterval = 10f;

    private Switchable switchableComponent;

    // Use this for initialization
    void Start ()
    {
        switchableComponent = GetComponent<Switchable>();

        if (pulsing)
            StartCoroutine(Pulse(GetInterval()));
    }

    public IEnumerator Pulse(float time)
    {
        yield return new WaitForSeconds(time);

        switchableComponent.Toggle();

        // Each pulse schedules the next one, so the interval is read again after every toggle.
        StartCoroutine(Pulse(GetInterval()));
    }

    float GetInterval()
    {
        if (switchableComponent.isActive)
            return pulseOnInterval;
        else
            return pulseOffInterval;
    }
}
