using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the tooltip of the item it sits on when clicked, and hides it on the next click.
/// </summary>
public class ShowTooltip : MonoBehaviour, IPointerClickHandler
{
    public bool isActive;

    public void OnPointerClick(PointerEventData eventData)
    {
        Tooltip tooltip = FindObjectOfType<Tooltip>();
        if (tooltip == null)
        {
            return;
        }
        if (isActive)
        {
            tooltip.deactivateTooltip();
        }
        else
        {
            tooltip.item = GetComponent<ItemOnObject>().item;
            tooltip.activateTooltip(this, true);
            isActive = true;
        }
    }
}
