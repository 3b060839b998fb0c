/*
 * Adds a mobile settings panel to the main menu: settings opens that panel, and showing any panel
 * first hides all five known panels, this one included.
 */
using UnityEngine;

public class MainMenuWithMobileOption : MainMenu {

    public GameObject settingsPanelMobile;

    public override void ButtonSettings()
    {
        Debug.Log("showing panel from child class");
        ShowPanel(settingsPanelMobile);
    }

    public override void ShowPanel(GameObject showPanel)
    {
        mainPanel.SetActive(false);
        creditsPanel.SetActive(false);
        settingsPanel.SetActive(false);
        collectionPanel.SetActive(false);

        settingsPanelMobile.SetActive(false);
        showPanel.SetActive(true);
    }
}
