/*
 * Runs the city screen, which has a main panel, a trader, a healer and a desert-exit map, with
 * ShowPanel keeping exactly one of the four active. Show subscribes CalculateWaterSaldo and
 * CalculateRepairButton to the exchange inventories, the water model and the glider health model,
 * and Hide removes those handlers. During a trade, items move between shopInventory and the two
 * exchange inventories. CalculateWaterSaldo sums their waterWorth into waterBalance, which drives
 * the accept button and the plus/minus bar, and ButtonExchangeGoods settles the trade into
 * WaterManager. Healer actions spend fixed amounts of water, and the Check methods re-enable
 * buttons by price and by each character's state. Choosing an exit fades out, records the shop
 * stock in SaveFile.current and starts the chosen desert.
 */
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CityView : Interface
{
    //general
    public GameObject mainPanel;
    public GameObject shopPanel;
    public GameObject healerPanel;
    public GameObject desertPanel;

    public Inventory shopInventory;
    public Inventory shopExchangeInventory;
    public Inventory playerExchangeInventory;

    /// <summary>
    /// Current water plus the pending trade balance, rebuilt by CalculateWaterSaldo;
    /// SetAddSliderWidth reads it for the bar width.
    /// </summary>
    private float waterSaldo = 0;
    /// <summary>
    /// Net water of the pending trade: items on the player side add their waterWorth and items on
    /// the shop side subtract it. Zero means nothing is gained or paid.
    /// </summary>
    private float waterBalance;

    public Button acceptTradeButton;
    public Button declineTradeButton;
    public Button repairButton;

    public InventoryScreen inventoryScreen;

    public Text repairGliderText;
    public HealthSlider repairGliderHealth;

    public RectTransform tradeMinusRect;
    public RectTransform tradePlusRect;
    public Image tradeActualImage;
    public GameObject tradeMinusGameObject;
    public GameObject tradePlusGameObject;

    public WaterSlider tradeWaterSlider;

    //healer
    private HealthManagerModel franciscoHealth;
    private HealthManagerModel ameliaHealth;

    /// <summary>
    /// Each array is indexed by target, with 0 for franciscoHealth and 1 for ameliaHealth, and
    /// needs at least two entries because the Check methods index both.
    /// </summary>
    public Button[] AntibioticaButtons;
    public Button[] SurgeryButtons;
    public Button[] SalveButtons;
    public Button[] TransfusionButtons;

    public Text AntibioticaText;
    public Text SurgeryText;
    public Text SalveText;
    public Text TransfusionText;

    public WaterSlider healerWaterSlider;

    //desert
    public RectTransform[] desertRings;
    public RectTransform desertPoint;

    /// <summary>
    /// desertObjects and desertImages pair up by index, while desertSprites is indexed by a desert
    /// type cast to int.
    /// </summary>
    public GameObject[] desertObjects;
    public Sprite[] desertSprites;

    public Image[] desertImages;

    public AudioClip positiveWater;
    public AudioClip negativeWater;

    public AudioClip[] randomSounds;
    /// <summary>
    /// Gates the random ambient sound loop in Update; it is set only when the CITY state is
    /// entered.
    /// </summary>
    private bool isActive = false;
    /// <summary>
    /// The clip is chosen one interval before it plays, so the first SetSoundTime call only queues
    /// a clip and plays nothing.
    /// </summary>
    private AudioClip nextSound;
    private float nextSoundTime;
    /// <summary>
    /// Filled on entering the city, where these objects are hidden; ButtonDesert shows them again.
    /// </summary>
    private GameObject[] harvesters;

    //ViewModel
    public CityManagerModel CityManager { get; private set; }

    #region Methods

    #region General

    public CityView()
    {
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // A new CityManager is created each time the component is enabled, receiving this view;
        // SetModel can replace it later.
        CityManager = gameMasterModel.CreateCityManager(this);
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.CITY)
        {
            // The health models are cached only on entering CITY, so the healer handlers and Check
            // methods depend on this state change having run first.
            franciscoHealth = gameMasterModel.StatsManager.HealthFrancisco;
            ameliaHealth = gameMasterModel.StatsManager.HealthAmelia;
            SetSoundTime();
            harvesters = GameObject.FindGameObjectsWithTag("Harvester");
            foreach (var harvester in harvesters)
            {
                harvester.SetActive(false);
            }
            isActive = true;
            Show();
        }
        else
        {
            if(isActive)
            {
                isActive = false;
            }
            Hide();
        }
    }

    public override void Show()
    {
        base.Show();
        // ShowPanel also clears any pending trade and refreshes every button before the desert map
        // is placed.
        ShowPanel(mainPanel);
        SetDesertMap();

        // Setting up Prices for healer
        SetHealerPrices();

        // Show runs on every entry into the city, and C# events accept duplicate handlers, so each
        // += here needs its -= in Hide or every visit would add one more call.
        shopExchangeInventory.InventoryChanged += CalculateWaterSaldo;
        playerExchangeInventory.InventoryChanged += CalculateWaterSaldo;
        gameMasterModel.StatsManager.WaterManager.OnWaterChanged += CalculateRepairButton;
        gameMasterModel.StatsManager.HealthGlider.OnHealthChanged += CalculateRepairButton;
        gameMasterModel.StatsManager.WaterManager.OnWaterChanged += CalculateWaterSaldo;

        repairGliderHealth.SetupListener(gameMasterModel.StatsManager.HealthGlider);
    }

    public override void Hide()
    {
        base.Hide();
        shopExchangeInventory.InventoryChanged -= CalculateWaterSaldo;
        playerExchangeInventory.InventoryChanged -= CalculateWaterSaldo;
        repairGliderHealth.TeardownListener();
        //fix das disabled view
        if (gameMasterModel.StatsManager.WaterManager != null)
        {
            gameMasterModel.StatsManager.WaterManager.OnWaterChanged -= CalculateRepairButton;
            gameMasterModel.StatsManager.HealthGlider.OnHealthChanged -= CalculateRepairButton;
            gameMasterModel.StatsManager.WaterManager.OnWaterChanged -= CalculateWaterSaldo;
        }
    }

    public void Reset()
    {
        // Empties all three inventories outright; unlike ShopSoftReset, nothing in
        // playerExchangeInventory is returned to the main inventory.
        ResetInventory();
    }

    public void SetModel(CityManagerModel cmm)
    {
        CityManager = cmm;
    }

    #endregion

    #region Trader

    /// <summary>
    /// Clears the shop and its exchange side, adds four hash-picked items and then the fixed
    /// SHOP_BASE_ITEMS. It returns only the four picked ids.
    /// </summary>
    public List<int> GenerateShopItems(int desertNumber)
    {
        shopInventory.deleteAllItems();
        shopExchangeInventory.deleteAllItems();

        List<int> shopItems = new List<int>();

        for (int i = 0; i < 4; i++)
        {
            // Each desert uses its own block of four hash indices: desert 1 reads 155 to 158, and
            // desert 2 reads 159 to 162.
            uint hash = gameMasterModel.GeneratManager.ReturnHash(155 + 4 * (desertNumber - 1) + i);
            // Maps hash%1000 onto item ids 1..Count, as the ids run densely from 1. Example: with 21
            // items and hash%1000 = 500, round(20/1000*500)+1 = 11.
            var newItem = Mathf.RoundToInt((gameMasterModel.ItemDataBase.ItemList.Count - 1) / 1000f * (hash % 1000)) + 1;
            shopItems.Add(newItem);
            shopInventory.addItemToInventory(newItem);
        }

        foreach (var newItem in ValueSettings.SHOP_BASE_ITEMS)
        {
            shopInventory.addItemToInventory(newItem);
        }

        return shopItems;
    }

    /// <summary>
    /// Undoes the pending trade: shop-side items go back to shopInventory, player-side items go
    /// back to the main inventory, and the balance is recomputed so the bar and buttons reset.
    /// </summary>
    public void ShopSoftReset()
    {
        foreach (var item in shopExchangeInventory.ItemsInInventory)
        {
            shopInventory.addItemToInventory(item.itemID);
        }
        shopExchangeInventory.deleteAllItems();

        foreach (var item in playerExchangeInventory.ItemsInInventory)
        {
            gameMasterModel.StatsManager.InventoryManager.MainInventory.addItemToInventory(item.itemID);
        }
        playerExchangeInventory.deleteAllItems();

        CalculateWaterSaldo();
    }

    /// <summary>
    /// Each pair passes its Value as the first argument and its Key as the second to
    /// addItemToInventory.
    /// </summary>
    public void LoadShop(List<KeyValuePair<int, int>> items)
    {
        // The stock left from the last visit gives way to the recorded one.
        shopInventory.deleteAllItems();
        foreach (var item in items)
        {
            // Key goes second and Value first.
            shopInventory.addItemToInventory(item.Value, item.Key);
        }
    }

    /// <summary>
    /// Every panel switch first undoes the pending trade, so leaving the trader never strands items
    /// in an exchange slot. All four panels are hidden before newPanel is activated, so any of them
    /// can be the target. The healer, shop and repair buttons are then refreshed for the new state.
    /// </summary>
    public void ShowPanel(GameObject newPanel)
    {
        ShopSoftReset();
        mainPanel.SetActive(false);
        shopPanel.SetActive(false);
        healerPanel.SetActive(false);
        desertPanel.SetActive(false);
        newPanel.SetActive(true);
        CheckHealerButtons();
        SetShopGraphics();
        CalculateRepairButton();
    }

    #endregion

    #region Buttons
    public void ButtonCityExits()
    {
        // When deported, only exit slot 0 is shown, using the sprite for the current desert type.
        // Otherwise each slot i shows CityManager.desertExits[i], and desertObjects must have at
        // least as many entries as desertImages.
        if (gameMasterModel.IsDeportation)
        {
            foreach (var desertObject in desertObjects)
            {
                desertObject.SetActive(false);    
            }
            desertObjects[0].SetActive(true);
            desertImages[0].sprite = desertSprites[(int)gameMasterModel.GeneratManager.CurrentDesertType];
        }
        else
        {
            for (int i = 0; i < desertImages.Length; i++)
            {
                desertObjects[i].SetActive(true);
                desertImages[i].sprite = desertSprites[(int)CityManager.desertExits[i]];
            }
        }
        ShowPanel(desertPanel);
    }

    public void ButtonDesert(int desertNumber)
    {
        // The null check skips harvesters destroyed since the city was entered, because Unity
        // reports destroyed objects as null.
        foreach (var harvester in harvesters)
        {
            if(harvester != null)
            {
                harvester.SetActive(true);
            }
        }

        // StartDesert is registered to receive desertNumber and run through the fade.
        SetIntDelegate(StartDesert);
        FadeAndChangeState(false, desertNumber);
    }

    public void ButtonShowShop()
    {
        ShowPanel(shopPanel);
        // The listener set up here is torn down in ButtonHideShop, which keeps opening and closing
        // paired.
        tradeWaterSlider.SetupListener(gameMasterModel.StatsManager.WaterManager);
        inventoryScreen.ShowMainInventoryExtern(true);
    }

    public void ButtonShowHealer()
    {
        ShowPanel(healerPanel);
        healerWaterSlider.SetupListener(gameMasterModel.StatsManager.WaterManager);
        inventoryScreen.ShowHealthInventoryExtern(true);
    }

    public void ButtonHideShop()
    {
        inventoryScreen.HideFromExtern();
        tradeWaterSlider.TeardownListener();
        ShowPanel(mainPanel);
    }

    public void ButtonHideHealer()
    {
        ShowPanel(mainPanel);
        healerWaterSlider.TeardownListener();
        inventoryScreen.HideFromExtern();
    }

    public void ButtonDeclineShop()
    {
        ShopSoftReset();
    }

    /// <summary>
    /// Sells first and then buys, so saldo starts at the value of everything sold. For example,
    /// selling items worth 15 and buying one worth 20 with free space gives 15 - 20 = -5, so water
    /// drops by 5 and the negative sound plays.
    /// </summary>
    public void ButtonExchangeGoods()
    {
        var saldo = 0f;

        if (playerExchangeInventory.ItemsInInventory.Count >= 1)
        {
            var steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
            {
                steamScript.onSellSth();
            }
        }

        foreach (var item in playerExchangeInventory.ItemsInInventory)
        {
            saldo += item.waterWorth;
        }
        playerExchangeInventory.deleteAllItems();

        Inventory inventory = gameMasterModel.StatsManager.InventoryManager.MainInventory;

        if (shopExchangeInventory.ItemsInInventory.Count >= 1 && inventory.HasFreeSpace())
        {
            var steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
            {
                steamScript.onBuySth();
            }
        }
        // Walks backward because DeleteItemOfType removes entries from the list being indexed.
        // Items that do not fit stay in the exchange, are not charged, and go back to the shop in
        // ShopSoftReset below.
        for (var i = shopExchangeInventory.ItemsInInventory.Count - 1; i >= 0; i--)
        {
            Item item = shopExchangeInventory.ItemsInInventory[i];

            if (inventory.HasFreeSpace())
            {
                saldo -= item.waterWorth;
                inventory.addItemToInventory(item.itemID);
                shopExchangeInventory.DeleteItemOfType(item);
            }
        }

        // The whole trade is applied as one water change; a saldo of exactly zero plays the
        // negative sound.
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(saldo);

        if (saldo > 0)
        {
            AudioManagerModel.Current.Play(positiveWater, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
        }
        else
        {
            AudioManagerModel.Current.Play(negativeWater, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
        }

        ShopSoftReset();
    }

    /// <summary>
    /// Costs 10 water for 3 glider health. The water and health events then rerun
    /// CalculateRepairButton, which decides whether another repair is allowed.
    /// </summary>
    public void ButtonRepairGlider()
    {
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(-10);
        gameMasterModel.StatsManager.HealthGlider.ChangeCurrentHealth(3);
    }

    /// <summary>
    /// Target 0 selects franciscoHealth, and any other value selects ameliaHealth; the three
    /// handlers below use the same rule.
    /// </summary>
    public void ButtonAntibiotica(int target)
    {
        if (target == 0)
        {
            UseAntibiotica(franciscoHealth);
        }
        else
        {
            UseAntibiotica(ameliaHealth);
        }
    }

    public void ButtonSurgery(int target)
    {
        if (target == 0)
        {
            DoSurgery(franciscoHealth);
        }
        else
        {
            DoSurgery(ameliaHealth);
        }
    }

    public void ButtonSalve(int target)
    {
        if (target == 0)
        {
            UseSalve(franciscoHealth);
        }
        else
        {
            UseSalve(ameliaHealth);
        }
    }

    public void ButtonTransfusion(int target)
    {
        if (target == 0)
        {
            DoTransfusion(franciscoHealth);
        }
        else
        {
            DoTransfusion(ameliaHealth);
        }
    }
    #endregion

    #endregion

    #region Private

    private void ResetInventory()
    {
        shopInventory.deleteAllItems();
        shopExchangeInventory.deleteAllItems();
        playerExchangeInventory.deleteAllItems();
    }
    private void CalculateRepairButton()
    {
        // Repair needs more than 10 water and a glider below max health. For example, water 10
        // gives 10 - 10 = 0 and disables the button, while water 10.5 leaves it enabled.
        if (gameMasterModel.StatsManager.WaterManager.CurrentWater-10 <= 0
            || gameMasterModel.StatsManager.HealthGlider.CurrentHealth >= gameMasterModel.StatsManager.HealthGlider.MaxHealth)
        {
            repairButton.interactable = false;
        }
        else
        {
            repairButton.interactable = true;
        }
    }

    /// <summary>
    /// Rebuilds both values from scratch on every call, so the order of inventory and water events
    /// does not matter. For example, with water 50, a shop item worth 20 and a player item worth 5,
    /// the balance is -15 and the saldo is 35.
    /// </summary>
    public void CalculateWaterSaldo()
    {
        waterSaldo = gameMasterModel.StatsManager.WaterManager.CurrentWater;
        waterBalance = 0;
        foreach (var item in shopExchangeInventory.ItemsInInventory)
        {
            waterBalance -= item.waterWorth;
        }
        foreach (var item in playerExchangeInventory.ItemsInInventory)
        {
            waterBalance += item.waterWorth;
        }
        waterSaldo += waterBalance;

        SetShopGraphics();
    }

    private void SetShopGraphics()
    {
        //buttons
        if (shopExchangeInventory.ItemsInInventory.Count <= 0 && playerExchangeInventory.ItemsInInventory.Count <= 0)
        {
            acceptTradeButton.interactable = false;
            declineTradeButton.interactable = false;
        }
        else
        {
            acceptTradeButton.interactable = true;
            declineTradeButton.interactable = true;

            // Accept needs water to stay above zero after the trade: water 10 with a balance of
            // -10 gives 0, so the trade is refused.
            if (gameMasterModel.StatsManager.WaterManager.CurrentWater + waterBalance <= 0)
            {
                acceptTradeButton.interactable = false;
            }
            else
            {
                acceptTradeButton.interactable = true;
            }
        }
        //slider
        if (waterBalance == 0)
        {
            tradeActualImage.color = new Color32(72, 172, 142, 255);
            tradePlusGameObject.SetActive(false);
            tradeMinusGameObject.SetActive(false);
        }
        else if (waterBalance < 0)
        {
            tradeActualImage.color = new Color32(195, 62, 62, 170);
            tradeMinusGameObject.SetActive(true);
            SetAddSliderWidth(tradeMinusRect);
            tradePlusGameObject.SetActive(false);
        }

        else
        {
            tradeActualImage.color = new Color32(72, 172, 142, 255);
            tradeMinusGameObject.SetActive(false);
            tradePlusGameObject.SetActive(true);
            SetAddSliderWidth(tradePlusRect);
        }

        //Repair Text
        repairGliderText.text = UIUnitConverter.Liter(10);
    }

    /// <summary>
    /// Width = (2 * MaxWater + 118) / MaxWater * min(waterSaldo, MaxWater). For example, MaxWater
    /// 100 and saldo 50 give 318 / 100 * 50 = 159, and the width stops at 318 once the saldo
    /// reaches MaxWater.
    /// </summary>
    private void SetAddSliderWidth(RectTransform rectTrans)
    {
        float max = (gameMasterModel.StatsManager.WaterManager.MaxWater * 2) + 118;
        float current = Mathf.Min(waterSaldo, gameMasterModel.StatsManager.WaterManager.MaxWater);
        float value = (max / gameMasterModel.StatsManager.WaterManager.MaxWater) * current;
        rectTrans.sizeDelta = new Vector2(value, rectTrans.sizeDelta.y);
    }

    /// <summary>
    /// Each healer action applies its effect, charges water, rechecks all healer buttons and
    /// reports the help. The costs of 30, 20, 10 and 60 match SetHealerPrices and the Check
    /// thresholds.
    /// </summary>
    private void UseAntibiotica(HealthManagerModel target)
    {
        target.SetSickness(false);
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(-30);
        CheckHealerButtons();
        HealerAchievement();
    }

    private void DoSurgery(HealthManagerModel target)
    {
        target.SetFracture(false);
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(-20);
        CheckHealerButtons();
        HealerAchievement();
    }

    private void UseSalve(HealthManagerModel target)
    {
        target.ChangeCurrentHealth(1);
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(-10);
        CheckHealerButtons();
        HealerAchievement();
    }

    private void DoTransfusion(HealthManagerModel target)
    {
        // Heals by Mathf.Infinity instead of the fixed single point that UseSalve gives.
        target.ChangeCurrentHealth(Mathf.Infinity);
        gameMasterModel.StatsManager.WaterManager.ChangeCurrentWater(-60);
        CheckHealerButtons();
        HealerAchievement();
    }

    private void HealerAchievement()
    {
        var steamScript = GetScripts.GetSteamScript();
        if (steamScript != null)
        {
            steamScript.onHealersHelp();
        }
    }

    private void CheckHealerButtons()
    {
        CheckAntibiotika();
        CheckSurgery();
        CheckSalve();
        CheckTransfusion();
    }

    private void SetHealerPrices()
    {
        AntibioticaText.text = UIUnitConverter.Liter(30);
        SurgeryText.text = UIUnitConverter.Liter(20);
        SalveText.text = UIUnitConverter.Liter(10);
        TransfusionText.text = UIUnitConverter.Liter(60);
    }

    /// <summary>
    /// Each check uses &lt;=, so the player needs strictly more water than the price: 30 water
    /// cannot buy antibiotics that cost 30.
    /// </summary>
    private void CheckAntibiotika()
    {
        if (gameMasterModel.StatsManager.WaterManager.CurrentWater <= 30)
        {
            foreach (var antibioticaButton in AntibioticaButtons)
            {
                antibioticaButton.interactable = false;
            }
        }
        else
        {
            if (franciscoHealth.IsSick)
            {
                AntibioticaButtons[0].interactable = true;
            }
            else
            {
                AntibioticaButtons[0].interactable = false;
            }

            if (ameliaHealth.IsSick)
            {
                AntibioticaButtons[1].interactable = true;
            }
            else
            {
                AntibioticaButtons[1].interactable = false;
            }
        }
    }

    private void CheckSurgery()
    {
        if (gameMasterModel.StatsManager.WaterManager.CurrentWater <= 20)
        {
            foreach (var surgeryButton in SurgeryButtons)
            {
                surgeryButton.interactable = false;
            }
        }
        else
        {
            if (franciscoHealth.HasFracture)
            {
                SurgeryButtons[0].interactable = true;
            }
            else
            {
                SurgeryButtons[0].interactable = false;
            }

            if (ameliaHealth.HasFracture)
            {
                SurgeryButtons[1].interactable = true;
            }
            else
            {
                SurgeryButtons[1].interactable = false;
            }
        }
    }

    private void CheckSalve()
    {
        if (gameMasterModel.StatsManager.WaterManager.CurrentWater <= 10)
        {
            foreach (var salveButton in SalveButtons)
            {
                salveButton.interactable = false;
            }
        }
        else
        {
            // Salve and transfusion are offered to anyone below max health; fracture and sickness
            // play no part.
            if (franciscoHealth.CurrentHealth < franciscoHealth.MaxHealth)
            {
                SalveButtons[0].interactable = true;
            }
            else
            {
                SalveButtons[0].interactable = false;
            }

            if (ameliaHealth.CurrentHealth < ameliaHealth.MaxHealth)
            {
                SalveButtons[1].interactable = true;
            }
            else
            {
                SalveButtons[1].interactable = false;
            }
        }
    }

    private void CheckTransfusion()
    {
        if (gameMasterModel.StatsManager.WaterManager.CurrentWater <= 60)
        {
            foreach (var transfusionButton in TransfusionButtons)
            {
                transfusionButton.interactable = false;
            }
        }
        else
        {
            if (franciscoHealth.CurrentHealth < franciscoHealth.MaxHealth)
            {
                TransfusionButtons[0].interactable = true;
            }
            else
            {
                TransfusionButtons[0].interactable = false;
            }

            if (ameliaHealth.CurrentHealth < ameliaHealth.MaxHealth)
            {
                TransfusionButtons[1].interactable = true;
            }
            else
            {
                TransfusionButtons[1].interactable = false;
            }
        }
    }

    private void SetDesertMap()
    {
        // CurrentDesertNumber is 1-based, so desert 1 uses desertRings[0]. The point is then moved
        // to the ring's origin.
        desertPoint.SetParent(desertRings[gameMasterModel.GeneratManager.CurrentDesertNumber - 1]);
        desertPoint.localPosition = Vector3.zero;
    }
    private void StartDesert(int desertNumber)
    {
        // Saves the current shop stock before the desert chosen by index into
        // CityManager.desertExits is started.
        SaveFile.current.RecordCity(shopInventory);
        gameMasterModel.StartDesert(CityManager.desertExits[desertNumber]);
    }

    public void Update()
    {
        if (isActive)
        {            
            // Polls only while isActive; once the scheduled time passes, SetSoundTime plays the
            // queued clip and schedules the next one.
            if (Time.time > nextSoundTime)
            {
                SetSoundTime();
            }
        }
    }

    private void SetSoundTime()
    {
        if(nextSound != null)
        {
            AudioManagerModel.Current.Play(nextSound, transform, AudioManagerModel.AudioType.SFX2D);
        }
        // The int overload of Random.Range excludes its maximum, so any index of randomSounds can
        // be drawn. The next sound then comes 10 to 20 seconds later.
        nextSound = randomSounds[UnityEngine.Random.Range(0, randomSounds.Length)];
        nextSoundTime = Time.time + UnityEngine.Random.Range(10f, 20f);
    }

    #endregion
}
