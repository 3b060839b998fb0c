/*
 * Lets the user drag the parent panel by this element. On press it records where the pointer
 * landed inside the panel, and on each drag it moves the panel so that this point stays under the
 * cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragInventory : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    private Vector2 pointerOffset;
    private RectTransform canvasRectTransform;
    private RectTransform panelRectTransform;

    private void Awake()
    {
        Canvas canvas = GetComponentInParent<Canvas>();
        if (canvas != null)
        {
            canvasRectTransform = canvas.transform as RectTransform;
            // The panel that moves is the parent, not this object; without a Canvas it stays null
            // and OnDrag does nothing.
            panelRectTransform = transform.parent as RectTransform;
        }
    }    
        

    public void OnPointerDown(PointerEventData data)
    {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out pointerOffset);
    }

    public void OnDrag(PointerEventData data)
    {        
        if (panelRectTransform == null)
            return;

        Vector2 pointerPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, Input.mousePosition, data.pressEventCamera, out pointerPosition))
        {
            // Subtracting the offset keeps the grab point fixed. With the pointer at (300,100) in
            // canvas space and an offset of (40,10), the panel moves to (260,90).
            panelRectTransform.localPosition = pointerPosition - pointerOffset;            
        }
    }
}
