/*
 * While the trigger is active, a coroutine checked every physics step alternates the switchables:
 * on for activeTime, then off for deactiveTime. latestStateChange holds the time of the last
 * switch, so the first phase after Activate counts from Start or from the previous switch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class IntervalTrigger : Trigger
{

    public enum deactivateAction
    {
        nothing,
        turnAllOff
    }

    public float activeTime;
    public float deactiveTime;
    public deactivateAction switchablesActionOnDeactivate = deactivateAction.nothing;
    private float latestStateChange;

    protected override void Start()
    {
        base.Start();
        latestStateChange = Time.time;
    }

    public override void Activate()
    {
        base.Activate();
        // Starting the coroutine by name lets Deactivate stop it by the same name.
        StartCoroutine("Interval");
    }

    public override void Deactivate()
    {
        base.Deactivate();
        StopCoroutine("Interval");

        switch (switchablesActionOnDeactivate)
        {
            case deactivateAction.turnAllOff:
                if (!advanced)
                    foreach (var switchable in switchables) switchable.Deactivate();
                else
                    foreach (var sstrigger in advancedSwitchables) sstrigger.switchable.Deactivate();
                break;
        }
    }

    public IEnumerator Interval()
    {
        while (true)
        {
            if (!isActive)
                break;

            // Worked case: activeTime 3 and deactiveTime 2, switched on at t. The switchables go
            // off at t+3 and back on at t+5.
            if (hasActivedSwitchables)
            {
                if (isTimeToDeactivateSwitchables())
                {
                    DeactivateSwitchables();
                    latestStateChange = Time.time;
                }
            }
            else
            {
                if (isTimeToActivateSwitchables())
                {
                    ActivateSwitchables();
                    latestStateChange = Time.time;
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    private bool isTimeToActivateSwitchables()
    {
        return Time.time >= latestStateChange + deactiveTime;
    }

    private bool isTimeToDeactivateSwitchables()
    {
        return Time.time >= latestStateChange + activeTime;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = new Color(0.0f, 0.0f, 0.5f, 0.3f);
        Gizmos.DrawWireCube(new Vector3(transform.position.x, transform.position.y + 0.25f, transform.position.z), new Vector3(0.5f, 0.5f, 0.5f));
    }
}
