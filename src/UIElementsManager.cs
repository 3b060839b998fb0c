using UnityEngine;

/// <summary>
/// Holds two panels assigned in the inspector; adds no behaviour.
/// </summary>
public class UIElementsManager : MonoBehaviour
{
    public GameObject myEventsButtonsPanel;
    public GameObject myCloudsButtonsPanel;


    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
