using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a window of waveGroupCount toggled entries along switchables, one step every interval
/// seconds, looping while the trigger is active.
/// </summary>
public class WaveTrigger : Trigger
{
    public int waveGroupCount = 1;
    public float interval;
    public bool hasRestAtEnd;

    private int nextSwitchableIndex = 0;
    private bool isWaving;

    // for selecting who's going to reset when this trigger is deactivated
    public enum deactivateAction {nothing, turnAllOff};
    public deactivateAction switchablesActionOnDeactivate;

    // overrides start to make sure there's valid wave count, 
    // triggering waves otherwise even if there's no waveGroup 
    protected override void Start() {
        // A count of 0 or less is forced to 1 before the base Start runs.
        if (waveGroupCount <= 0)
        {
            Debug.LogError("WaveGroupCount should be above 0. Setting to 1");
            waveGroupCount = 1;
        }
        base.Start();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // The running wave is stopped, so only one runs after a reactivation.
        StopCoroutine("Interval");
        // Cleared so the next Update after reactivation starts a new wave coroutine.
        isWaving = false;
        switch(switchablesActionOnDeactivate)
        {
            case (deactivateAction.turnAllOff):
                // With every switchable off, the wave starts again from the first.
                nextSwitchableIndex = 0;
                if (advanced) {
                    foreach (Trigger.SwitchableSettings switchableSettings in advancedSwitchables) {
                        switchableSettings.switchable.Deactivate ();
                    }
                } else {
                    foreach (Switchable switchable in switchables) {
                        switchable.Deactivate ();
                    }
                }
                break;
        }
    }

    public void Update()
    {
        if (isWaving || !isActive)
        {
            return;
        }
        // Started once per activation; isWaving keeps Update from starting it again every frame.
        StartCoroutine("Interval");
        isWaving = true;
    }

    public IEnumerator Interval()
    {
        // Deactivate stops this loop by name, so no step comes after a deactivation.
        while (isActive)
        {
            MoveTheWave();
            yield return new WaitForSeconds(interval);
        }
        yield return null;
    }

    private void MoveTheWave()
    {
        if (hasReachedEnd(nextSwitchableIndex))
        {
            goBackToStart();
        }
        
        if (nextSwitchableIndex >= 0 && nextSwitchableIndex < switchables.Count)
        {
            switchables[nextSwitchableIndex].Toggle();
        }
        // The entry that joined waveGroupCount steps earlier toggles back. With 5 switchables and
        // a group of 2, step 2 toggles entries 2 and 0.
        if (nextSwitchableIndex-waveGroupCount >= 0)
        {
            switchables[nextSwitchableIndex-waveGroupCount].Toggle();

        }

        nextSwitchableIndex += 1;
    }

    private bool hasReachedEnd(int nextSwitchableIndex)
    {
        if (!hasRestAtEnd)
        {
            // Without rest the wave wraps one step early. With 5 switchables and a group of 2 it
            // wraps at index 6, and goBackToStart toggles the last entry in the same step as the
            // first.
            return nextSwitchableIndex-(waveGroupCount-1) == switchables.Count;
        }
        else
        {
            // With rest it wraps at index 7, so step 6 toggles the last entry back and a full
            // interval passes before entry 0 toggles again.
            return nextSwitchableIndex-waveGroupCount == switchables.Count;
        }
    }

    private void goBackToStart()
    {
        if (!hasRestAtEnd)
        {
            // Stands in for the trailing toggle of the step that is skipped when there is no rest.
            switchables[switchables.Count - 1].Toggle();
        }
        nextSwitchableIndex = 0;
    }

}
