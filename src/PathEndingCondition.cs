/*
 * Enums for a path's completion result, its stage in queue processing, and the level of log
 * detail.
 */
using UnityEngine.Assertions;
using UnityEngine.Profiling;

public enum PathCompleteState {
	NotCalculated = 0,
	Error = 1,
	Complete = 2,
	Partial = 3
}

public enum PathState {
	Created = 0,
	PathQueue = 1,
	Processing = 2,
	ReturnQueue = 3,
	Returned = 4
}

public enum PathLog {
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
}
