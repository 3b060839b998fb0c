using Pathfinding;
using UnityEngine;

public class DonationFromMenuController : MonoBehaviour {

    public GameObject WhoCalled { get; set; }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// onOpen must run first, or WhoCalled is unset.
    /// </summary>
    public void onClose()
    {
        WhoCalled.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the calling object out for this panel.
    /// </summary>
    public void onOpen(GameObject go)
    {
        WhoCalled = go;
        WhoCalled.SetActive(false);

        this.gameObject.SetActive(true);
    }
}
