/*
 * Choices of distance heuristic, plus the selectable modes for heuristic optimization.
 */
using System.Runtime.CompilerServices;

/// <summary>Type of heuristic</summary>
public enum Heuristic {
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None
}

namespace Pathfinding {
	public enum HeuristicOptimizationMode {
		None,
		Random,
		RandomSpreadOut,
		Custom
	}
}
