using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds exit, resolution and windowed-mode settings objects to the shared UI manager.
/// </summary>
public class UIElementsManagerBigScreen : UIElementsManager
{

    public GameObject exitButton;
    public GameObject resolutionSettings;
    public GameObject windowedModeSettings;
    public GameObject resolutionWarningPanel;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
