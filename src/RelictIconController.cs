/*
 * A clickable icon in the collection panel that carries its relictID, collected flag and owning
 * panel, each settable and readable from outside. Clicking a collected icon writes the localized
 * description keyed by its id into the panel's description text; clicking an uncollected one does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RelictIconController : MonoBehaviour, IPointerClickHandler
{
    public GameObject icon;
    [SerializeField]
    int relictID;
    [SerializeField]
    bool isCollected;
    [SerializeField]
    CollectionPanel myCollectionPanel;
    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isCollected)
        {
            myCollectionPanel.relictDescription.text = LocalizationManager.GetText("RELICT_DESC_" + relictID);
        }
    }
    public void setRelictID(int _relictID)
    {
        relictID = _relictID;
    }
    public int getRelictID()
    {
        return relictID;
    }
    public void setIsCollected(bool _isCollected)
    {
        isCollected = _isCollected;
    }

    public bool getIsCollected()
    {
        return isCollected;
    }
    public void setMyCollectionPanel(CollectionPanel _myCollectionPanel)
    {
        myCollectionPanel = _myCollectionPanel;
    }
    public CollectionPanel getMyCollectionPanel()
    {
        return myCollectionPanel;
    }

}
