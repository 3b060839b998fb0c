/*
 * Pause screen that shows with the PAUSE state and pauses all audio through the global
 * AudioListener.pause, undoing both on any other state. Show marks the current desert on a set of
 * rings and draws the connecting lines between rings as solid or dotted.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : Interface
{
    public RectTransform[] desertRings;
    public Image[] lines;
    public Sprite dottedSprite;
    public Sprite solidSprite;
    public RectTransform desertPoint;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.PAUSE)
        {
            Show();
            AudioListener.pause = true;
        }
        else
        {
            Hide();
            AudioListener.pause = false;
        }

    }

    public override void HandleGameStatePause()
    {
        Show();
    }
    
    public void HidePause()
    {
        Hide();
        gameMasterModel.StopPause();
    }
    
    public void GoToMainMenu()
    {
        Hide();
        // Child buttons of the chosen UI's event and cloud panels are destroyed before the main
        // menu starts.
        foreach(Transform child in GetScripts.GetGameMasterView().getChosenUI().myEventsButtonsPanel.transform) Destroy(child.gameObject);
        foreach(Transform child in GetScripts.GetGameMasterView().getChosenUI().myCloudsButtonsPanel.transform) Destroy(child.gameObject);
        gameMasterModel.StartMainMenu();
    }

    public override void Show()
    {
        base.Show();
        SetLines();
        // Desert numbers count from 1, so desert 2 puts the point on ring index 1, and 0 hides the
        // point.
        if (gameMasterModel.GeneratManager.CurrentDesertNumber > 0)
        {
            desertPoint.gameObject.SetActive(true);
            desertPoint.SetParent(desertRings[gameMasterModel.GeneratManager.CurrentDesertNumber-1]);
            desertPoint.localPosition = Vector3.zero;
        }
        else
        {
            desertPoint.gameObject.SetActive(false);
        }
    }

    void SetLines()
    {
        for (int i = 0; i < lines.Length; i++)
        {
            if (i > gameMasterModel.GeneratManager.CurrentDesertNumber-2)
            {
                lines[i].sprite = dottedSprite;
            }
            else
            {
                lines[i].sprite = solidSprite;
            }
        }
    }
    
}
