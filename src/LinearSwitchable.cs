/*
 * Adds a partial-activation setter to Switchable for subclasses to implement.
 */
using UnityEngine;

public abstract class LinearSwitchable : Switchable
{
    public abstract void SetPartialActivation(float activation);
}
