/*
 * Keeps a collected flag set by a trigger touch and, when a landing is handled, consumes it once
 * to notify the hidden item.
 */
using UnityEngine;

public class LandingHiddenItemController : MonoBehaviour {
    public bool itemCollected = false;
    public HiddenItem myHiddenItem;
	// Use this for initialization
	void Start () {
        this.itemCollected = false;
    }

    public void dealWithLanding()
    {
        if (itemCollected)
        {
            itemCollected = false;
            myHiddenItem.landOnHiddenItem();
        }
    }
}
