/*
 * Builds the inventory and health screen from RectTransforms that are switched on and off, and
 * moves one shared inventory panel between a right-side and a bottom layout. Slider listeners and
 * the fracture and sickness event handlers are attached only while a health view is shown, and
 * Hide detaches them. Whichever entry point is used (state change, event or outside call), it
 * first calls Show and DeactivateAllPanels, then turns on only the parts it needs. HideInventory
 * and Pause also tell the shared model to change state, while HideFromExtern only hides the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryScreen : Interface
{
    public RectTransform inventoryBottom;
    public RectTransform inventoryRight;
    public RectTransform myInventory;

    public RectTransform healthInventory;

    public GameObject[] allOtherPanels;

    public HealthSlider sliderFrancisco;
    public HealthSlider sliderAmelia;
    public HealthSlider sliderGlider;

    public Color notInjuredColor;
    public Color injuredColor;
    public Color immuneColor;
    
    public Image[] fractureImages;
    public Image[] sickImages;

    public WaterSlider waterSlider;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.INVENTORY)
        {
            Debug.Log("Showing Inventory: ");
            ShowInventory();
            // Set up on every inventory state; a show without a hide in between is set up anew.
            SetUpSliders();
        }
    }

    void SetUpSliders()
    {
        // A setup left from a show without a hide goes first, so no listener is added twice.
        TeardownSliders();
        sliderFrancisco.SetupListener(gameMasterModel.StatsManager.HealthFrancisco);
        sliderAmelia.SetupListener(gameMasterModel.StatsManager.HealthAmelia);
        sliderGlider.SetupListener(gameMasterModel.StatsManager.HealthGlider);
        waterSlider.SetupListener(gameMasterModel.StatsManager.WaterManager);

        HealthManagerModel.FractureChangedEvent += SetInjuries;
        HealthManagerModel.SickChangedEvent += SetInjuries;
    }

    void TeardownSliders()
    {
        sliderFrancisco.TeardownListener();
        sliderAmelia.TeardownListener();
        sliderGlider.TeardownListener();
        waterSlider.TeardownListener();

        HealthManagerModel.FractureChangedEvent -= SetInjuries;
        HealthManagerModel.SickChangedEvent -= SetInjuries;
    }
    
    /// <summary>
    /// Sets every icon to the not-injured colour first, so a cured character's icon goes back to
    /// that colour. Index 0 belongs to Francisco and index 1 to Amelia, so both arrays need at
    /// least two entries. For sickness, immunity is checked first, so an immune character shows
    /// immuneColor even if IsSick is also true.
    /// </summary>
    void SetInjuries()
    {
        foreach (Image im in fractureImages)
        {
            im.color = notInjuredColor;
        }
        if (gameMasterModel.StatsManager.HealthFrancisco.HasFracture)
        {
            fractureImages[0].color = injuredColor;
        }
        if (gameMasterModel.StatsManager.HealthAmelia.HasFracture)
        {
            fractureImages[1].color = injuredColor;
        }

        foreach (Image im in sickImages)
        {
            im.color = notInjuredColor;
        }
        
        if (gameMasterModel.StatsManager.HealthFrancisco.IsImmune)
        {
            sickImages[0].color = immuneColor;
        }
        else if(gameMasterModel.StatsManager.HealthFrancisco.IsSick)
        {
            sickImages[0].color = injuredColor;
        }

        if (gameMasterModel.StatsManager.HealthAmelia.IsImmune)
        {
            sickImages[1].color = immuneColor;
        }
        else if(gameMasterModel.StatsManager.HealthAmelia.IsSick)
        {
            sickImages[1].color = injuredColor;
        }
    }

    /// <summary>
    /// Detaching the listeners here pairs with SetUpSliders, so a hidden screen no longer reacts to
    /// health, water, fracture or sickness changes.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        TeardownSliders();
    }

    void ShowInventory()
    {
        Show();
        DeactivateAllPanels();
        SetPanelsVisible(true);
        ShowHealthPanel();
        ShowMainInvenotry(true);
    }

    void ShowHealthPanel()
    {
        healthInventory.gameObject.SetActive(true);
        SetInjuries();
    }

    /// <summary>
    /// Reparents the one myInventory panel under the chosen container, centres its anchors and
    /// pivot, and sets its size: 550x290 on the right or 2110x160 at the bottom.
    /// </summary>
    void ShowMainInvenotry(bool isRight)
    {
        myInventory.gameObject.SetActive(true);

        if (isRight)
        {
            inventoryRight.gameObject.SetActive(true);
            inventoryBottom.gameObject.SetActive(false);

            myInventory.SetParent(inventoryRight);
            myInventory.anchorMax = new Vector2(0.5f, 0.5f);
            myInventory.anchorMin = new Vector2(0.5f, 0.5f);
            myInventory.pivot = new Vector2(0.5f, 0.5f);
            myInventory.sizeDelta = new Vector2(550,290);
            
            // The model is read through GetScripts here instead of the inherited field, and the
            // inventory size update is skipped if that returns null; it runs only for the
            // right-hand layout.
            IGameMasterModel go = GetScripts.GetGameMasterView().Model;
            if (go != null)
            {
                go.StatsManager.InventoryManager.updateInventorySize();
            }
        }
        else
        {
            inventoryRight.gameObject.SetActive(false);
            inventoryBottom.gameObject.SetActive(true);

            myInventory.SetParent(inventoryBottom);

            myInventory.anchorMax = new Vector2(0.5f, 0.5f);
            myInventory.anchorMin = new Vector2(0.5f, 0.5f);
            myInventory.pivot = new Vector2(0.5f, 0.5f);
            myInventory.sizeDelta = new Vector2(2110, 160);
        }
        
        // Reset after reparenting, so the panel sits in the centre of its new parent and keeps no
        // offset from the previous layout.
        myInventory.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Shows only the inventory, without the health panel, so no slider listeners are attached on
    /// this path.
    /// </summary>
    public void ShowMainInventoryExtern(bool isRight)
    {
        Show();
        DeactivateAllPanels();
        ShowMainInvenotry(isRight);
    }

    /// <summary>
    /// The health view shows live stats, so listeners are attached here as they are in the
    /// inventory state.
    /// </summary>
    public void ShowHealthInventoryExtern(bool isCenter)
    {
        Show();
        DeactivateAllPanels();
        ShowHealthPanel();
        SetUpSliders();
    }

    /// <summary>
    /// Every entry point calls this first, so panels left on by the previous layout are turned off
    /// before the new ones are turned on.
    /// </summary>
    void DeactivateAllPanels()
    {
        SetPanelsVisible(false);
        healthInventory.gameObject.SetActive(false);
        inventoryBottom.gameObject.SetActive(false);
        inventoryRight.gameObject.SetActive(false);
        myInventory.gameObject.SetActive(false);
    }

    void SetPanelsVisible(bool value)
    {
        foreach (GameObject go in allOtherPanels)
        {
            go.SetActive(value);
        }
    }

    public void ShowInventoryFromEvent()
    {
        Show();
        DeactivateAllPanels();
        ShowMainInvenotry(false);
    }
    
    public void HideFromExtern()
    {
        Debug.Log("hiding from extern");
        Hide();
    }

    /// <summary>
    /// Unlike HideFromExtern, this also tells the model to leave the inventory state.
    /// </summary>
    public void HideInventory()
    {
        Debug.Log("HideInventory function");
        Hide();
        gameMasterModel.StopInventory();
    }

    public void Pause()
    {
        Debug.Log("Pause function");
        Hide();
        gameMasterModel.StartPause();
    }
    
}
