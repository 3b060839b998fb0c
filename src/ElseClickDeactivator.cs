/*
 * Shows objectToActivate when this object is clicked, and hides it when a drag begins on it or the
 * left mouse button is pressed again later. Update reads the flags the handlers set and clears
 * activatedThisFrame on each run.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class ElseClickDeactivator : MonoBehaviour, IPointerClickHandler, IBeginDragHandler {

	public GameObject objectToActivate;

	[System.NonSerialized] public bool isActive = false;

	//These are commands to muffle the effect of the pointer click
	bool activatedThisFrame = false;
	bool deactivatedThisFrame = false;

	public void OnPointerClick(PointerEventData data) {
		isActive = true;
		activatedThisFrame = true;

		objectToActivate.SetActive(true);
	}

	public void OnBeginDrag(PointerEventData data) {
		Deactivate();
	}

	private void Deactivate() {
		if (isActive) {
			isActive = false;
			deactivatedThisFrame = true;
			objectToActivate.SetActive(false);
		}
	}

	public void Update() {
		if (isActive) {
			if (Input.GetMouseButtonDown(0) && !activatedThisFrame) {
				if (deactivatedThisFrame) {
					deactivatedThisFrame = false;
				}
				Deactivate();
			}
		} else {
			// While inactive, a new left press only clears the flag that Deactivate left set.
			if (Input.GetMouseButtonDown(0) && !activatedThisFrame && deactivatedThisFrame) {
				deactivatedThisFrame = false;
			}
		}

		if (activatedThisFrame) {
			activatedThisFrame = false;
		}
	}


}
