/*
 * Holds references to the parts of an event panel for other code to fill: text, picture, option,
 * special and end buttons, scroll controls, an inventory with its slots, and layout components.
 * Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegularEventContainer : MonoBehaviour {

    public Text textField;
    public Image eventPicture;
    public GameObject buttonOption;
    public GameObject buttonSpecial;
    public GameObject buttonEnd;
    public GameObject buttonTakeItems;
    public GameObject buttonSpecialInactive;
    public ScrollRect scrollRect;
    public GameObject scrollButton;
    public Scrollbar scrollBar;
    public Inventory eventInventory;
    public GameObject[] inventorySlots;
    public RectTransform containerRectTransform;
    public ContentSizeFitter containerSizeFitter;
    public VerticalLayoutGroup scrollVerticalLayout;
    public RectTransform parentRectTransform;

    // Use this for initialization
    void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {
		
    }
}
