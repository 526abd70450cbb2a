/*
 * A pit that, when active, runs two vortices and shows its renderer. While it is active, objects
 * inside its trigger fall through the floor collider.
 */
using UnityEngine;

public class VacuumPit : Switchable
{

    public Vortex mainVacuum;
    public Vortex downwardsVacuum;
    public Collider floorCollider;
    public Renderer pitRenderer;

    private void OnTriggerStay(Collider collider)
    {
        if (isActive)
        {
            Physics.IgnoreCollision(collider, floorCollider, true);
        }
        else
        {
            // Restoring the collision on each stay means that deactivating the pit with an object
            // inside gives that object its floor back.
            Physics.IgnoreCollision(collider, floorCollider, false);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        Physics.IgnoreCollision(collider, floorCollider, false);
    }

    public override void Activate()
    {
        mainVacuum.Activate();
        downwardsVacuum.Activate();
        pitRenderer.enabled = true;
        base.Activate();
    }

    public override void Deactivate()
    {
        mainVacuum.Deactivate();
        downwardsVacuum.Deactivate();
        pitRenderer.enabled = false;
        base.Deactivate();
    }
}
