using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's relic collection. The n-th icon stands for relic n, which is collected when bit
/// n of the PlayerPrefs "Collection" mask is set; a collected relic shows its icon and, on a click,
/// its description.
/// </summary>
public class CollectionPanel : MonoBehaviour
{
    public Text relictDescription;

    public void ShowCollected()
    {
        int collection = PlayerPrefs.GetInt("Collection");
        RelictIconController[] icons = GetComponentsInChildren<RelictIconController>(true);
        for (int id = 0; id < icons.Length; id++)
        {
            bool collected = (collection & (1 << id)) != 0;
            icons[id].setRelictID(id);
            icons[id].setIsCollected(collected);
            icons[id].setMyCollectionPanel(this);
            icons[id].icon.SetActive(collected);
        }
        relictDescription.text = "";
    }
}
