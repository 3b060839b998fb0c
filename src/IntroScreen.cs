/*
 * Shows paired diorama and UI panels one pair at a time while the game is in the intro state. Each
 * Next press fades out, swaps to the next pair and fades back in. After the last pair, the fade
 * ends by hiding the screen, and this class's Hide starts the sand desert.
 */
using UnityEngine;

public class IntroScreen : Interface
{
    public GameObject[] dioramas;
    public GameObject[] UIs;
    public GameObject skyBox;

    private int current;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        // Only base.Hide is called, so leaving the intro through some other state hides the screen
        // without starting a desert.
        if(newState != GameMasterModel.GameStates.INTRO)
            base.Hide();

    }

    public override void HandleGameStateIntro()
    {
        Show();
        current = 0;
        ShowIntro();
    }

    public void NextButton()
    {
        current++;

        // With three dioramas, presses move current to 1 and then 2; the third press makes it 3,
        // and that press hides the screen instead of reading past the array.
        if (current < dioramas.Length)
        {
            SetVoidDelegate(new FadeDelegateVoid[] { ShowIntro });
            FadeAndChangeState(true);
        }
        else
        {
            SetVoidDelegate(new FadeDelegateVoid[] { Hide});
            FadeAndChangeState(false);
        }
    }

    void ShowIntro()
    {
        HideAllPanels();

        dioramas[current].SetActive(true);
        UIs[current].SetActive(true);
        skyBox.SetActive(true);
    }

    void HideAllPanels()
    {
        foreach (GameObject go in dioramas)
            go.SetActive(false);

        foreach (GameObject go in UIs)
            go.SetActive(false);

        skyBox.SetActive(false);
    }

    public override void Show()
    {
        base.Show();

        gameMasterModel.HideMapsCinematics();
    }

    public override void Hide()
    {
        base.Hide();
        HideAllPanels();
        gameMasterModel.StartDesert(GenerationManager.DesertType.SANDDESERT);
    }
}
