/*
 * Serves as the desert HUD in the MAP and TUTORIAL states: it binds the water, two character
 * health and glider sliders and shows fracture and sickness markers. Static events from quests,
 * hidden items, plants, relics, border patrol, clouds and wells each lead, through SetVoidDelegate
 * and FadeAndChangeState, to a fade and a new game state. The scout button follows ScoutBirdView's
 * scan event, and the bird button raises OnBirdButton for other listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DesertUI : Interface
{
    public WaterSlider waterSlider;
    public HealthSlider franciscoSlider;
    public HealthSlider ameliaSlider;
    public HealthSlider gliderSlider;

    public GameObject fractureFrancis;
    public GameObject sickFrancis;
    public GameObject fractureAmelia;
    public GameObject sickAmelia;
    public Button scoutButton;

    public Image collectionNewItemImage;
    public GameObject collectionNewItemIndicator;

    /// <summary>
    /// Raised by ButtonBird; the null-conditional invoke does nothing when no listener is attached.
    /// </summary>
    public static event Action OnBirdButton;

    private bool handlersAdded;
     
    #region Methods

    /// <summary>
    /// These static events are subscribed for the lifetime of the object and removed only in
    /// OnDestroy. The HUD is enabled again on every return to the map, so they are added once.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        if (handlersAdded) return;
        handlersAdded = true;
        Quest.OnQuest += ShowEvent;
        HiddenItem.OnHiddenItem += ShowEvent;
        EventPlant.OnEventPlant += ShowEvent;
        AHRelictTrigger.OnNewItemFound += NewCollectionItem;
        BorderPatrolModel.OnDeportation += ShowDeportation;
        CloudMovement.OnCloudToGlider += InitiatePreglider;
        ScoutBirdView.OnCanStartScan += OnToggleScoutButton;
        WellController.OnEventWell += ShowDonation;
    }
    /// <summary>
    /// Static events keep references to their handlers, so without these removals a destroyed HUD
    /// would still receive them.
    /// </summary>
    public void OnDestroy()
    {
        Quest.OnQuest -= ShowEvent;
        HiddenItem.OnHiddenItem -= ShowEvent;
        EventPlant.OnEventPlant -= ShowEvent;
        AHRelictTrigger.OnNewItemFound -= NewCollectionItem;
        BorderPatrolModel.OnDeportation -= ShowDeportation;
        CloudMovement.OnCloudToGlider -= InitiatePreglider;
        ScoutBirdView.OnCanStartScan -= OnToggleScoutButton;
        WellController.OnEventWell -= ShowDonation;
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.MAP || newState == GameMasterModel.GameStates.TUTORIAL)
        {
            waterSlider.SetupListener(gameMasterModel.StatsManager.WaterManager);
            franciscoSlider.SetupListener(gameMasterModel.StatsManager.HealthFrancisco);
            ameliaSlider.SetupListener(gameMasterModel.StatsManager.HealthAmelia);
            gliderSlider.SetupListener(gameMasterModel.StatsManager.HealthGlider);
            // These static health events are added on every map entry and removed in Hide, so each
            // stays subscribed once. The direct calls below sync the markers with any change made
            // while the HUD was hidden.
            HealthManagerModel.FractureChangedEvent += ChangeFracture;
            HealthManagerModel.SickChangedEvent += ChangeSick;
            ChangeFracture();
            ChangeSick();
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void InitiatePreglider()
    {
        SetVoidDelegate(gameMasterModel.StartPreGlider);
        FadeAndChangeState(false);
    }

    public void ShowEvent(object sender, EventArgs e)
    {
        SetVoidDelegate(gameMasterModel.StartDesertEvent);
        // Unlike the other transitions here, this one uses the four-argument FadeAndChangeState,
        // passing true, 0 and false.
        FadeAndChangeState(false, true, 0 ,false);
    }

    public void ShowDonation(object sender, DrabeRixWellArgs e)
    {
        SetVoidDelegate(gameMasterModel.StartDonation);
        FadeAndChangeState(false);
    }

    public void ShowDeportation()
    {
        SetVoidDelegate(gameMasterModel.StartDeportation);
        FadeAndChangeState(false);
    }

    public void Pause()
    {
        SetVoidDelegate(gameMasterModel.StartPause);
        FadeAndChangeState(false);
    }

    /// <summary>
    /// Shows the found item's sprite, with the "new" indicator only when NewItem is true, then
    /// fades into the collection state.
    /// </summary>
    public void NewCollectionItem(object sender, NewItemFoundEventArgs e)
    {
        collectionNewItemImage.sprite = e.MySprite;
        if (e.NewItem == true)
        {
            collectionNewItemIndicator.SetActive(true);
        }
        else if (e.NewItem == false)
        {
            collectionNewItemIndicator.SetActive(false);
        }
        SetVoidDelegate(gameMasterModel.StartNewCollectionItem);
        FadeAndChangeState(false);
    }

    public void ButtonBird()
    {
        OnBirdButton?.Invoke();
    }
    

    public override void Hide()
    {
        base.Hide();
        waterSlider.TeardownListener();
        franciscoSlider.TeardownListener();
        ameliaSlider.TeardownListener();
        gliderSlider.TeardownListener();
        HealthManagerModel.FractureChangedEvent -= ChangeFracture;
        HealthManagerModel.SickChangedEvent -= ChangeSick;
    }

    public override void Show()
    {
        base.Show();
        UpdateButtonsPositions();
    }

    public void Inventory()
    {
        SetVoidDelegate(gameMasterModel.StartInventory);
        FadeAndChangeState(false);
    }

    public void ChangeFracture()
    {
        fractureAmelia.SetActive(gameMasterModel.StatsManager.HealthAmelia.HasFracture);
        fractureFrancis.SetActive(gameMasterModel.StatsManager.HealthFrancisco.HasFracture);
    }

    public void ChangeSick()
    {
        sickAmelia.SetActive(gameMasterModel.StatsManager.HealthAmelia.IsSick);
        sickFrancis.SetActive(gameMasterModel.StatsManager.HealthFrancisco.IsSick);
    }

    private void OnToggleScoutButton(object sender, BoolEventArgs boolEventArgs)
    {
        scoutButton.interactable = boolEventArgs.myBool;
    }
    
    /// <summary>
    /// Searches the scene for every DesertEventTrigger on each Show; FindObjectsOfType returns only
    /// active objects, so inactive triggers keep their old button positions.
    /// </summary>
    public void UpdateButtonsPositions()
    {
        DesertEventTrigger[] allTriggers = FindObjectsOfType(typeof(DesertEventTrigger)) as DesertEventTrigger[];
        foreach (DesertEventTrigger currentTrigger in allTriggers)
        {
            currentTrigger.UpdateButtonPosition();
        }
    }

    #endregion
}
