/*
 * Shows a badge with the count of new collection items, read from the PlayerPrefs key
 * NewCollectionItem each time the object is enabled; ResetIndicator sets the stored count to zero
 * and hides the badge.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public class CollectionButtonManager : MonoBehaviour {

    public GameObject newCollectionItemsIndicator; 
    public Text newCollectionItemsNumber;

    // Start is called before the first frame update
    void Start()
    {

        if (!PlayerPrefs.HasKey("NewCollectionItem"))
        {
            PlayerPrefs.SetInt("NewCollectionItem", 0);
        }

    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start creates the key, but GetInt yields 0 for
        // a missing key, so the badge starts hidden.
        int nCollectionItems = PlayerPrefs.GetInt("NewCollectionItem");

        if (nCollectionItems > 0)
        {            
            newCollectionItemsIndicator.SetActive(true);
            newCollectionItemsNumber.text = nCollectionItems.ToString();
        } else
        {
            newCollectionItemsIndicator.SetActive(false);
        }
    }

    public void ResetIndicator()
    {
        PlayerPrefs.SetInt("NewCollectionItem", 0);
        newCollectionItemsIndicator.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
