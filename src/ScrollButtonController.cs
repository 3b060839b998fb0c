/*
 * Scrolls a ScrollRect downward for as long as the pointer is held on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollButtonController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{ 
	public ScrollRect scrollRect;
	private bool scrollingOn;
	
	// Update is called once per frame
	public void Update ()
	{
		if(scrollingOn){
			// Moves one full normalized unit per second, clamped at 0, the bottom.
			scrollRect.verticalNormalizedPosition = Mathf.Max(0,scrollRect.verticalNormalizedPosition - 1* Time.deltaTime);
		}
	}

	public void OnEnable() {
		// Cleared on enable so a press from before disabling does not keep scrolling.
		scrollingOn = false;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		scrollingOn = true;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		scrollingOn = false;
	}

}
