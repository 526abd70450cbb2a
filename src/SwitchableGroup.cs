/*
 * Switches every Switchable on this object and its children together. They are collected once, on
 * first use, so children added later are never included.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchableGroup : Switchable
{
    private bool hasGrabbedSwitchables = false;
    List<Switchable> switchables = new List<Switchable>();

    public override void Activate()
    {
        GrabSwitchablesIfNotAvailableYet();

        foreach (Switchable switchable in switchables)
        {
            switchable.Activate();
        }

        base.Activate();
    }

    public override void Deactivate()
    {
        GrabSwitchablesIfNotAvailableYet();

        foreach (Switchable switchable in switchables)
        {
            switchable.Deactivate();
        }

        base.Deactivate();
    }

    void GrabSwitchablesIfNotAvailableYet()
    {
        if (hasGrabbedSwitchables)
            return;

        switchables.AddRange(GetComponentsInChildren<Switchable>());
        // GetComponentsInChildren includes this object's own components, so without this removal
        // the group would call itself recursively.
        switchables.Remove(GetComponent<SwitchableGroup>());

        hasGrabbedSwitchables = true;
    }
}    
