// Stand-in for the A* pathfinding library: plain headless replacement, not the library's code.
namespace Pathfinding
{
    // Empty: only named by the game's enum and interface files.
    public class Path { }
    public class GraphNode { }
    public class NavGraph { }
    public class GraphUpdateObject { }
    public struct Progress { }
    public struct Int3 { }
    public struct GraphHitInfo { }
}
