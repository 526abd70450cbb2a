// Stand-in for the A* pathfinding library: plain headless replacement, not the library's code.
using UnityEngine;

// The level's pathfinding object; there is no graph, so an update only keeps the area it was given.
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public Bounds lastUpdatedBounds;

    void Awake()
    {
        active = this;
    }

    public void UpdateGraphs(Bounds bounds)
    {
        lastUpdatedBounds = bounds;
    }
}
