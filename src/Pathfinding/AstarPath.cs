using UnityEngine;

/// <summary>Callback for when paths are completed</summary>
public delegate void OnPathDelegate (Pathfinding.Path p);

/// <summary>Returns the next target points for a path from the current position</summary>
public delegate Vector3[] GetNextTargetDelegate (Pathfinding.Path p, Vector3 currentPosition);

/// <summary>Callback for scan events</summary>
public delegate void OnScanDelegate (AstarPath script);

/// <summary>Callback for scan events</summary>
public delegate void OnScanStatus (Pathfinding.Progress progress);

public delegate void OnGraphDelegate (Pathfinding.NavGraph graph);

public delegate void NodeDelegate (Pathfinding.GraphNode node);

public delegate void OnVoidDelegate ();

/// <summary>
/// G, H and F are the A* cost terms: cost so far, heuristic estimate, and their sum.
/// </summary>
public enum GraphDebugMode {
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}

public enum ConnectionType {
	Connection,
	ModifyNode
}

namespace Pathfinding {
	public delegate void GraphNodeDelegate (GraphNode node);

	public delegate bool GraphNodeDelegateCancelable (GraphNode node);

	public enum ColliderType {
		Sphere,
		Capsule,
		Ray
	}
}
