/*
 * Swaps the Button's image sprite on pointer press and release and when its interactable state
 * changes. Awake caches the Button and its starting interactable state, and Update compares
 * against that state each frame to catch a switch. The press and release handlers act only while
 * the button is interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent (typeof(Button))]
public class ButtonSpriteChanger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	
	public Sprite normal;
	public Sprite pressed;
	public Sprite disabled;
	
    private Button myButton;
    /// <summary>
    /// Last interactable state seen. It is refreshed only when a disabled sprite is assigned and a
    /// switch is detected.
    /// </summary>
    private bool oldInteractable;


	private void Awake()
	{
        myButton = GetComponent<Button>();
        oldInteractable = myButton.IsInteractable();
	}
	
	#region not needed functions, but that have to be included
	
	public void OnPointerDown(PointerEventData data)
	{
		// Without a pressed sprite, or on a disabled button, the current sprite stays.
		if (pressed == null || !myButton.IsInteractable()) {
			return;
		}
		myButton.image.sprite = pressed;
	}
	
	public void OnPointerUp(PointerEventData data)
	{
        // Release restores the normal sprite whether or not a pressed sprite was shown.
        if (myButton.IsInteractable() && myButton.image.sprite != normal) {
            myButton.image.sprite = normal;
        }
	}

    public void Update()
    {
        // interactable switch
        if ((disabled != null) && (oldInteractable != myButton.IsInteractable())) {
            if (!myButton.interactable && myButton.image.sprite != disabled) {
                myButton.image.sprite = disabled;
            }
            else if (myButton.interactable && myButton.image.sprite != normal) {
                myButton.image.sprite = normal;
            }

            oldInteractable = myButton.IsInteractable();
        }
    }

	#endregion
	
}
