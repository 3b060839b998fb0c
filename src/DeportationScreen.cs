/*
 * Handles the deportation screen in the DEPORTATION state. It hides the map cinematics and shows
 * the border control, the sky box and the background for the current desert type. Its button fades
 * out, clearing these backgrounds and starting the city.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeportationScreen : Interface
{
    public GameObject[] backgrounds;
    public GameObject borderControl;
    public GameObject skyBox;

    #region Methods

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.DEPORTATION)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void Show()
    {
        gameMasterModel.HideMapsCinematics();
        ShowBackground();
        base.Show();
    }

    private void ShowBackground()
    {
        // Clears everything first so that only one background stays active, even if the desert
        // type changed since the last visit.
        HideAllBackgrounds();
        borderControl.SetActive(true);
        skyBox.SetActive(true);
        backgrounds[(int) gameMasterModel.GeneratManager.CurrentDesertType].SetActive(true);
    }

    private void HideAllBackgrounds()
    {
        skyBox.SetActive(false);
        borderControl.SetActive(false);
        foreach (var background in backgrounds)
        {
            background.SetActive(false);
        }
    }

    public void ButtonDeportation()
    {
        SetVoidDelegate(HideAllBackgrounds, gameMasterModel.StartCity);
        FadeAndChangeState(false);
    }

    #endregion
}
