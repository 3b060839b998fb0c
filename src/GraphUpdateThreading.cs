using UnityEngine;

public enum GraphUpdateThreading {
	/// <summary>Updates are carried out in the Unity thread</summary>
	UnityThread,
	/// <summary>Updates are carried out in a separate thread</summary>
	SeparateThread,
	/// <summary>Initialization in the Unity thread, then updates in a separate thread</summary>
	SeparateAndUnityInit,
}
