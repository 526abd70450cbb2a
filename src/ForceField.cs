/*
 * Shows or hides a wall and refreshes the A* pathfinding graphs over the wall's collider bounds on
 * each switch.
 */
using UnityEngine;

public class ForceField : Switchable
{
    public GameObject wall;

    public override void Activate()
    {
        base.Activate();

        wall.SetActive(true);

        AstarPath.active.UpdateGraphs(wall.GetComponent<Collider>().bounds);
    }

    public override void Deactivate()
    {
        base.Deactivate();

        // Bounds are read before the wall is hidden.
        AstarPath.active.UpdateGraphs(wall.GetComponent<Collider>().bounds);

        wall.SetActive(false);
    }
}
