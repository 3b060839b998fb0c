using UnityEngine;

/// <summary>
/// Used for objects in the Desert Map, in the tutorial, where Amelia has to walk to
/// </summary>
public class TutorialMovement : TutorialObject {

	/// <summary>
	/// Only colliders tagged Player raise the tutorial event.
	/// </summary>
	public void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "Player"){
			SendTutorialEvent();
		}
	}
}
