/*
 * Main menu screen that shows and hides with the MAINMENU state. On Show it switches off the
 * scene's main camera, creates a background instance, and enables Continue only when a save file
 * exists and the model can load. The start, tutorial and continue buttons queue fade delegates and
 * then call FadeAndChangeState. The Interface coroutine runs the bool delegate before the void
 * ones, and the void ones in array order, so TearDownMainMenu destroys the background and restores
 * the camera as part of that fade.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : Interface
{
    public GameObject backgroundPrefab;
    private GameObject background;
    private GameObject mainCamera;

    public Button continueButton;
    public Button startButton;
    public Button tutorialButton;

    public GameObject confirmNewGame;

    public GameObject mainPanel;
    public GameObject creditsPanel;
    public GameObject settingsPanel;
    public GameObject collectionPanel;
    

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if(newState == GameMasterModel.GameStates.MAINMENU)
            Show();
        else
            Hide();
    }

    public override void Show()
    {
        base.Show();

        startButton.interactable = true;
        continueButton.interactable = true;
        tutorialButton.interactable = true;
        
        ShowPanel(mainPanel);

        // The camera is found by name only once; later shows reuse the stored reference.
        if(mainCamera == null)
            mainCamera = GameObject.Find("Main Camera");
        
        mainCamera.SetActive(false);
        
        // TearDownMainMenu destroys the instance stored in this field.
        background = Instantiate(backgroundPrefab, Vector3.zero, Quaternion.identity);
        CheckForContinue();
        confirmNewGame.SetActive(false);
    }

    public void CheckForContinue()
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gameMasterModel.CanLoad())
        {
            continueButton.interactable = true;
        }
        else
        {
            continueButton.interactable = false;
        }
    }

    /// <summary>
    /// StartTutorial receives false here, and it runs before TearDownMainMenu because bool
    /// delegates are called first.
    /// </summary>
    public void ButtonStartTutorial()
    {
        SetVoidDelegate(new FadeDelegateVoid[] { TearDownMainMenu });
        SetBoolDelegate(gameMasterModel.StartTutorial);
        FadeAndChangeState(false, false);
    }

    /// <summary>
    /// The same save check as CheckForContinue decides whether a confirmation is needed; while it
    /// is open, all three buttons are disabled.
    /// </summary>
    public void ButtonRequestStart()
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gameMasterModel.CanLoad())
        {
            confirmNewGame.SetActive(true);
            startButton.interactable = false;
            continueButton.interactable = false;
            tutorialButton.interactable = false;
        }
        else
        {
            ButtonStart();
        }
    }

    public void ButtonCancelStart()
    {
        confirmNewGame.SetActive(false);
        startButton.interactable = true;
        tutorialButton.interactable = true;
        // Continue is re-checked here instead of being simply enabled, so it stays off when there
        // is no loadable save.
        CheckForContinue();
    }

    public void ButtonStart()
    {
        // The tutorial is skipped only when the "Tutorial" preference is exactly the string
        // "true"; otherwise StartTutorial is called with true.
        if (PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetString("Tutorial") == "true")
        {
            SetVoidDelegate(new FadeDelegateVoid[] { TearDownMainMenu, gameMasterModel.StartGame });
            FadeAndChangeState(false);
        }
        else
        {
            SetVoidDelegate(new FadeDelegateVoid[] { TearDownMainMenu });
            SetBoolDelegate(gameMasterModel.StartTutorial);
            FadeAndChangeState(false, true);
        }
    }

    public void ButtonContinue()
    {
        SetVoidDelegate(new FadeDelegateVoid[] { TearDownMainMenu, gameMasterModel.ContinueGame });
        FadeAndChangeState(false);
    }

    public void ButtonCredits()
    {
        ShowPanel(creditsPanel);
    }

    public virtual void ButtonSettings()
    {
        ShowPanel(settingsPanel);
    }

    public void ButtonCollection()
    {
        ShowPanel(collectionPanel);
        collectionPanel.GetComponent<CollectionPanel>().ShowCollected();
    }

    /// <summary>
    /// Only a return from settings calls PlayerPrefs.Save, which writes changed preferences to
    /// disk.
    /// </summary>
    public void ButtonBack(bool settings = false)
    {
        if (settings)
        {
            PlayerPrefs.Save();
        }
        ShowPanel(mainPanel);
        CheckForContinue();
    }
    

    public void ButtonQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// All four panels are switched off before the requested one is switched on, so exactly one of
    /// them stays visible.
    /// </summary>
    public virtual void ShowPanel(GameObject showPanel)
    {
        mainPanel.SetActive(false);
        creditsPanel.SetActive(false);
        settingsPanel.SetActive(false);
        collectionPanel.SetActive(false);
        showPanel.SetActive(true);
    }

    void TearDownMainMenu()
    {
        Destroy(background);
        mainCamera.SetActive(true);
    }
}
