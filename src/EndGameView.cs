using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EndGameView : Interface
{
    //the GameObjects to activate
    public GameObject[] dioramas;
    public GameObject[] UIs;
    public GameObject skyBox;
    public float scrollAmount;

    public ScrollRect scrollRect;
    public GameObject[] influenceIcons;
    

    #region variables
    //int to keep track of what screen is currently active
    private int currentPanel;
    //array holds the screens that should be activated
    private KeyValuePair<int, int[]>[] panels;
    //the model
    private EndGameModel model;
    #endregion

    #region Interface Methods
    /// <summary>
    /// Handles showing or hiding the view
    /// </summary>
    /// <param name="newState">The new state of the game</param>
    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        //if the state is END_GAME, show the view
        if (newState == GameMasterModel.GameStates.END_GAME)
        {
            Show();
        }
        else // hide it
        {
            Hide();
        }
    }

    //activates the gameObjects for this screen
    public override void Show()
    {
        //create new model
        model = new EndGameModel(gameMasterModel);

        SetupPanels(model.CalculateScreens());
        //activate the canvas
        base.Show();
    }

    //deactivates the gameObjects for this screen
    public override void Hide()
    {
        //deal with the model
        if (model != null)
        {
            model.Reset();
            model = null;
        }
        //reset panels
        HideAllPanels();

        base.Hide();
    }
    #endregion

    //sets up panels for future calls
    private void SetupPanels(KeyValuePair<int, int[]>[] newPanels)
    {
        // Restarts at the first screen every time the view is shown, since the model and its
        // screen list are rebuilt.
        currentPanel = 0;

        panels = newPanels;

        ShowNextPanel();
    }

    //this button is pressed to show the next screen
    public void ButtonNextPanel()
    {
        // Near the bottom of the text (at or below 0.1) the button advances; otherwise it scrolls
        // down first so the player sees the rest.
        if(scrollRect.verticalNormalizedPosition <= 0.1)
        {
            ShowNextPanel();
        }
        else
        {
            ScrollButton();
        }
        
    }

    //show next screen
    private void ShowNextPanel()
    {
        //change state to show the end
        if (currentPanel >= panels.Length)
        {
            SetVoidDelegate(gameMasterModel.StartEnd);
            FadeAndChangeState();
        }
        else
        {
            //actually show it
            ShowPanel(panels[currentPanel].Key);
            // Incremented after ShowPanel, so SetIcons inside ShowPanel still reads the entry of
            // the screen being shown.
            currentPanel++;
        }
    }

    //show panel
    private void ShowPanel(int panelNumber)
    {
        //clear the panel first
        HideAllPanels();

        skyBox.SetActive(true);
        dioramas[panelNumber].SetActive(true);
        UIs[panelNumber].SetActive(true);

        Transform scrollView = UIs[panelNumber].transform.GetChild(0);

        // The scroll view is taken as the first child of the screen's UI, replacing the inspector
        // reference so the next button scrolls the visible screen.
        scrollRect = scrollView.GetComponent<ScrollRect>();
        // 1 is the top of the content, so each screen starts unscrolled.
        scrollRect.verticalNormalizedPosition = 1;
        SetIcons();
        
    }

    //set icons for endgame screens
    private void SetIcons()
    {
        // A screen with no influence list shows no icons; HideAllPanels has already turned the
        // rest off.
        if (panels[currentPanel].Value != null)
        {
            foreach (int index in panels[currentPanel].Value)
            {
                // Each entry is an index into influenceIcons and must be in range.
                influenceIcons[index].SetActive(true);
            }
        }
    }
    
    //hide all panels
    private void HideAllPanels()
    {
        skyBox.SetActive(false);

        //Go through the diorama list and hide each panel
        foreach (GameObject diorama in dioramas)
        {
            diorama.SetActive(false);
        }

        //Go through the UI list and hide each sub-panel
        foreach (GameObject UI in UIs)
        {
            UI.SetActive(false);
        }

        foreach (GameObject influence in influenceIcons)
        {
            influence.SetActive(false);
        }
    }

    public void ScrollButton()
    {
            // Clamped at 0, the bottom; for example 0.15 minus a scrollAmount of 0.1 gives 0.05,
            // which then lets the next button advance.
            scrollRect.verticalNormalizedPosition = Mathf.Max(0, scrollRect.verticalNormalizedPosition - scrollAmount);
            Debug.Log("Scroll position: " + scrollRect.verticalNormalizedPosition);
    }
}
