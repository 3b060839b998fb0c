using UnityEngine;
using UnityEngine.UI;

// Displays an item's icon and value on its object

public class ItemOnObject : MonoBehaviour
{
    public Item item;
    Text text;
    /// <summary>
    /// Rewrites the count every frame. The Text is found in Start, which runs before the first
    /// Update.
    /// </summary>
    private void Update()
    {
        text.text = "" + item.itemValue;
    }

    private void Start()
    {
        transform.GetComponent<Image>().sprite = item.itemIcon;
        // The first child must carry the Text component.
        text = transform.GetChild(0).GetComponent<Text>();
        
    }

}
