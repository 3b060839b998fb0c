/*
 * Screen shown in the PRE_GLIDER state. On Show it saves the game, shows the preglider scene for
 * the current desert type, and at once starts the glider sequence. That sequence plays start
 * animations, waits half a second, and then queues a fade in which SwitchPreglider(false) runs
 * before StartGliderGame. Cancelling queues a fade back that hides the scene and stops the glider
 * game.
 */
using System.Collections;
using UnityEngine;

public class PreGliderScreen : Interface
{
    public GameObject gliderCancelButton;
    public GameObject[] pregliderScreens;
    public GameObject characters;
    public GameObject skyBox;
    public Animator ameliaAnimator;
    public Animator franciscoAnimator;
    public GameObject buttons;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.PRE_GLIDER)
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
        base.Show();
        buttons.SetActive(true);
        gameMasterModel.SaveGame(true);
        // The cancel button is shown only outside the tutorial.
        gliderCancelButton.SetActive(!gameMasterModel.IsTutorial);
        SwitchPreglider(true);
        StartGliderButton();
    }

    void HideAllPregliders()
    {
        skyBox.SetActive(false);
        characters.SetActive(false);

        foreach (GameObject go in pregliderScreens)
        {
            go.SetActive(false);
        }
    }

    public void CancelGliderButton()
    {
        SetBoolDelegate(SwitchPreglider);
        SetVoidDelegate(new FadeDelegateVoid[]{ gameMasterModel.StopGliderGame });
        // fadeBack is true, so no state change is registered and the UI fades back in after
        // SwitchPreglider(false) and StopGliderGame have run.
        FadeAndChangeState(true, false);
    }

    void SwitchPreglider(bool showPreglider)
    {
        HideAllPregliders();
        if (showPreglider)
        {
            gameMasterModel.HideMapsCinematics();
            // The desert type enum is cast to an index, so pregliderScreens must be ordered the
            // same way as the enum values.
            pregliderScreens[(int)gameMasterModel.GeneratManager.CurrentDesertType].SetActive(true);
        }
        
        skyBox.SetActive(showPreglider);
        characters.SetActive(showPreglider);
    }

    public void StartGliderButton()
    {
        StartCoroutine(StartGliderCoroutine());
    }

    IEnumerator StartGliderCoroutine()
    {
        ameliaAnimator.SetBool("StartGliderGame", true);
        franciscoAnimator.SetBool("GliderGameStart", true);
        // The buttons are hidden during the half-second wait, so nothing can be pressed again
        // before the fade starts.
        buttons.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        SetVoidDelegate(new FadeDelegateVoid[] { gameMasterModel.StartGliderGame });
        SetBoolDelegate(SwitchPreglider);
        FadeAndChangeState(false, false);
    }
}
