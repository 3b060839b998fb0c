/*
 * Scrolls the credits horizontally from the left by scrollAmount each physics step, stopping at
 * the right end or as soon as the user starts dragging; enabling the panel again restarts it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsPanel : MonoBehaviour, IBeginDragHandler
{
	public float scrollAmount = 0;
	public ScrollRect scrollRect;
	private bool canMove = true;

	public void OnEnable()
	{
		scrollRect.horizontalNormalizedPosition = 0;
		canMove = true;
	}

	public void OnBeginDrag(PointerEventData data)
	{
		if(canMove) {
			canMove = false;
		}
	}

	private void FixedUpdate()
	{
		if(canMove) {
			scrollRect.horizontalNormalizedPosition += scrollAmount;
			if(scrollRect.horizontalNormalizedPosition >= 1f) {
				canMove = false;
			}
		}
	}
}
