/*
 * Shows or hides its own GameObject to match the switch state.
 */
using UnityEngine;

public class TurnObjectOnOff : Switchable
{
    public override void Activate()
    {
        base.Activate();
        gameObject.SetActive(true);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        gameObject.SetActive(false);
    }
}
