/*
 * Shows the ON button when the game starts in fullscreen and the OFF button otherwise; changeMode
 * only flips Screen.fullScreen.
 */
using UnityEngine;

public class ModeSettingsUI : MonoBehaviour
{
    public GameObject ButtonON;
    public GameObject ButtonOFF;

    // Use this for initialization
    void Start()
    {
        if (Screen.fullScreen)
        {
            ButtonOFF.SetActive(false);
            ButtonON.SetActive(true);
        }
        else
        {
            ButtonOFF.SetActive(true);
            ButtonON.SetActive(false);
        }
    }

    public void changeMode()
    {
        Screen.fullScreen = !(Screen.fullScreen);
    }
}
