/*
 * Shared types for the Pathfinding namespace: collider shapes, node callbacks, heuristic
 * optimization modes, neighbour counts and ray directions. It also declares interfaces for funnel
 * corridors, navmesh node enumeration, vertex access, linecasts, area updates, path modifiers and
 * pooled objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public enum ColliderType
    {
        Sphere,
        Capsule,
        Ray
    }

    public delegate void GraphNodeDelegate(GraphNode node);

    /// <summary>
    /// Node callback that returns a bool for each node; INavmesh.GetNodes takes this form.
    /// </summary>
    public delegate bool GraphNodeDelegateCancelable(GraphNode node);

    public enum HeuristicOptimizationMode
    {
        None,
        Random,
        RandomSpreadOut,
        Custom
    }

    public interface IFunnelGraph
    {
        void BuildFunnelCorridor(List<GraphNode> path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right);
        void AddPortal(GraphNode n1, GraphNode n2, List<Vector3> left, List<Vector3> right);
    }

    public interface INavmesh
    {
        void GetNodes(GraphNodeDelegateCancelable del);
    }

    public interface INavmeshHolder
    {
        Int3 GetVertex(int i);
        int GetVertexArrayIndex(int index);
        void GetTileCoordinates(int tileIndex, out int x, out int z);
    }

    public interface IPathModifier
    {
        int Priority { get; set; }
        ModifierData input { get; }
        ModifierData output { get; }
        void Apply(Path p, ModifierData source);
        void PreProcess(Path p);
    }

    public interface IRaycastableGraph
    {
        bool Linecast(Vector3 start, Vector3 end);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);
        bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, List<GraphNode> trace);
    }

    public interface IUpdatableGraph
    {
        void UpdateArea(GraphUpdateObject o);
        void UpdateAreaInit(GraphUpdateObject o);
        /// <summary>
        /// Reports which GraphUpdateThreading mode a given update object may use.
        /// </summary>
        GraphUpdateThreading CanUpdateAsync(GraphUpdateObject o);
    }

    /// <summary>
    /// Flags enum where composite values are bit unions: Nodes is StrictNodePath|NodePath (1|2 =
    /// 3), Vector is StrictVectorPath|VectorPath (4|8 = 12), and All is -1, with every bit set.
    /// </summary>
    [System.Flags]
    public enum ModifierData
    {
        All = -1,
        StrictNodePath = 1,
        NodePath = 2,
        StrictVectorPath = 4,
        VectorPath = 8,
        Original = 16,
        None = 0,
        Nodes = 3,
        Vector = 12
    }

    public enum NumNeighbours
    {
        Four,
        Eight,
        Six
    }

    public enum RayDirection
    {
        Up,
        Down,
        Both
    }
}

namespace Pathfinding.Util
{
    public interface IAstarPooledObject
    {
        void OnEnterPool();
    }
}
