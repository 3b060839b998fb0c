/*
 * Shows every object in myTooltip while the pointer is over this UI element, and hides them all at
 * start and again when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DifficultyButtonPointerEventHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{
    public GameObject[] myTooltip;

    // Start is called before the first frame update
    void Start()
    {
        // Hiding them here keeps the tooltips off until the first hover.
        foreach (GameObject go in myTooltip)
        {
            go.SetActive(false);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        foreach (GameObject go in myTooltip)
        {
            go.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        foreach (GameObject go in myTooltip)
        {
            go.SetActive(false);
        }
    }

}
