using UnityEngine;
using System;

/// <summary>
/// Base class for all Scripts for the tutorial. It is the signaler for the TutorialController.
/// </summary>
public class TutorialObject : MonoBehaviour {
	
	/// <summary>
	/// Static, so every tutorial object signals the same subscribers.
	/// </summary>
	public static Action TutorialEvent;
	
	public void SendTutorialEvent() {
		if (TutorialEvent != null) {
			// Logs only when a listener exists.
			TutorialEvent();
            Debug.Log("TutorialEvent on TutorialObject");
		}
	}
}
