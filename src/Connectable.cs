using UnityEngine;

/// <summary>
/// Power for AirTurret and RotatingDoor: a trigger powers it with Activate and cuts it with
/// Deactivate.
/// </summary>
public class Connectable : Switchable
{
    public bool isPowered;

    public override void Activate()
    {
        base.Activate();
        isPowered = true;
    }

    public override void Deactivate()
    {
        base.Deactivate();
        isPowered = false;
    }
}
