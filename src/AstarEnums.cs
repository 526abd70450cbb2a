/*
 * Declares global enums and delegate types used by the pathfinding code. They cover path states
 * and results, logging levels, heuristics, graph debug views and threading modes. The delegates
 * are callback signatures for paths, nodes, graphs, scans and scan progress.
 */
using UnityEngine;

public enum ConnectionType
{
    Connection,
    ModifyNode
}

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);

public enum GraphDebugMode
{
    Areas,
    G,
    H,
    F,
    Penalty,
    Connections,
    Tags
}

public enum GraphUpdateThreading
{
    UnityThread,
    SeparateThread,
    SeparateAndUnityInit
}

public enum Heuristic
{
    Manhattan,
    DiagonalManhattan,
    Euclidean,
    None
}

public delegate void NodeDelegate(Pathfinding.GraphNode node);

public delegate void OnGraphDelegate(Pathfinding.NavGraph graph);

public delegate void OnPathDelegate(Pathfinding.Path p);

public delegate void OnScanDelegate(AstarPath script);

public delegate void OnScanStatus(Pathfinding.Progress progress);

public enum PathCompleteState
{
    NotCalculated,
    Error,
    Complete,
    Partial
}

public enum PathLog
{
    None,
    Normal,
    Heavy,
    InGame,
    OnlyErrors
}

public enum PathState
{
    Created,
    PathQueue,
    Processing,
    ReturnQueue,
    Returned
}

/// <summary>
/// Negative values select automatic thread counts; zero and positive values are explicit thread
/// counts.
/// </summary>
public enum ThreadCount
{
    AutomaticLowLoad = -1,
    AutomaticHighLoad = -2,
    None = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5,
    Six = 6,
    Seven = 7,
    Eight = 8
}
