/*
 * Holds the game's stat models: water, the two characters' health, the glider manager and the
 * inventory manager. PrepareForGame builds them, copying in the Temp inventories. LoadGame then
 * overwrites their values from SaveFile.current. Reset tears them down and nulls them.
 * CalculateInventoryImpact turns an item being added or removed into signed changes on those
 * models. StartGameOver and Resurrect map the reporting manager, by reference, to a game master
 * action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : GameStatusListener
{
	public enum StatOperator
	{
		SMALLER,
		BIGGER,
		MAX
	}

	public enum MainCharacters
	{
		FRANCISCO,
		AMELIA,
		GLIDER
	}
	public enum Persons
	{
		NONE,
		DIEGO
	}
	/// <summary>
	/// Read by changePlayerSpeed to start or stop fast-walking water use.
	/// </summary>
	public bool fastMovement = false;

	/// <summary>
	/// Carries a speed change. changePlayerSpeed sends 0 to make listeners refresh.
	/// </summary>
	public event EventHandler<FloatEventArgs> SpeedChanged;
	//Game Stats Model-----
	private WaterManagerModel _waterManager = null;
	private HealthManagerModel _healthFrancisco = null;
	private HealthManagerModel _healthAmelia = null;
	private GliderManager _gliderManager = null;
	private Persons _currentEscort = Persons.NONE;
    private InventoryManager _inventoryManager = null;

	public StatsManager(IGameMasterModel gameMasterModel)
	{
		this.gameMasterModel = gameMasterModel;
		SetupGameStatusListener(gameMasterModel);
	}

	/// <summary>
	/// A finalizer runs only when the garbage collector collects the object, so the unregister time
	/// is not predictable.
	/// </summary>
	~StatsManager()
	{
		TearDownGameStatusListener();
	}

    /// <summary>
    /// These must be assigned before PrepareForGame, which copies them into the new
    /// InventoryManager.
    /// </summary>
    public Inventory TempGliderWingInv {get;set;}
    public Inventory TempGliderNetInv {get;set;}
    public Inventory TempGliderBodyInv {get;set;}
    public Inventory TempMainInv {get;set;}
    public Inventory TempAmeliaInv { get; set; }
    public Inventory TempFranciscoInv { get; set; }

    public override void SetupNewGame()
    {
        // Needs PrepareForGame to have run first; before that _gliderManager is null.
        _gliderManager.SetupNewGame();
    }

    public override void PrepareForGame()
	{

		// Adds the water view as a component on the scripts object, and the model takes it over.
		_waterManager = new WaterManagerModel(GetScripts.GetScriptsObject().AddComponent<WaterManagerView>());
		_healthAmelia = new HealthManagerModel(this, 10f, 30f, true);
		_healthFrancisco = new HealthManagerModel(this, 15f, 45f, true);
        _inventoryManager = new InventoryManager();
        // The inventories are assigned before the manager's own PrepareForGame, so that call
        // already sees them.
        SetInventories(_inventoryManager);
        _inventoryManager.PrepareForGame();
        _gliderManager = new GliderManager(gameMasterModel);
        _gliderManager.PrepareGame();
	}

    private void SetInventories (InventoryManager im) {
        _inventoryManager.MainInventory = TempMainInv;
		_inventoryManager.GliderWingInventory = TempGliderWingInv;
		_inventoryManager.GliderBodyInventory = TempGliderBodyInv;
		_inventoryManager.GliderNetInventory = TempGliderNetInv;
		_inventoryManager.AmeliaInventory = TempAmeliaInv;
		_inventoryManager.FranicscoInventory = TempFranciscoInv;
    }
	
	public override void LoadGame()
	{
		base.LoadGame();

        // Runs after PrepareForGame and fills the managers built there.
        _inventoryManager.AmeliaInventory.LoadInventory(SaveFile.current.AmeliaInventory);
        _inventoryManager.FranicscoInventory.LoadInventory(SaveFile.current.FranciscoInventory);
        _inventoryManager.GliderBodyInventory.LoadInventory(SaveFile.current.GliderBodyInventory);
        _inventoryManager.GliderNetInventory.LoadInventory(SaveFile.current.GliderNetInventory);
        _inventoryManager.GliderWingInventory.LoadInventory(SaveFile.current.GliderWingInventory);
        _inventoryManager.MainInventory.LoadInventory(SaveFile.current.MainInventory);

        _healthFrancisco.CurrentHealth = SaveFile.current.HealthFrancisco;
        _healthAmelia.CurrentHealth = SaveFile.current.HealthAmelia;
        _gliderManager.GliderHealth.CurrentHealth = SaveFile.current.HealthGlider;

        // FractureSick is evaluated twice per character: Key gives the fracture state and Value
        // gives the sickness state.
        _healthFrancisco.SetFracture(CheckSaveFile.FractureSick(SaveFile.current.FractureSickFrancisco).Key);
        _healthFrancisco.SetSickness(CheckSaveFile.FractureSick(SaveFile.current.FractureSickFrancisco).Value);

        _healthAmelia.SetFracture(CheckSaveFile.FractureSick(SaveFile.current.FractureSickAmelia).Key);
        _healthAmelia.SetSickness(CheckSaveFile.FractureSick(SaveFile.current.FractureSickAmelia).Value);

        _healthAmelia.SetImune(SaveFile.current.AmeliaImmunity);
        _healthFrancisco.SetImune(SaveFile.current.FranciscoImmunity);

        // CurrentWater clamps to the current maximum, so a saved value above it is cut down.
        _waterManager.CurrentWater = SaveFile.current.CurrentWater;
    }

	public override void Reset()
	{
		// After Reset, the properties return null until the next PrepareForGame.
		_waterManager.Reset();
		_waterManager = null;
		_healthAmelia.Reset();
		_healthAmelia = null;
		_healthFrancisco.Reset();
		_healthFrancisco = null;
        _inventoryManager.Reset();
        _inventoryManager = null;
        _gliderManager.Reset();
		_gliderManager = null;
	}

	public void StartGameOver(IManager manager)
	{
		// Casting to object forces a reference comparison. Glider health calls GliderDied instead
		// of a game over. A manager that matches none of these is ignored.
		if ((object)manager == _gliderManager.GliderHealth)
		{
			gameMasterModel.GliderDied();
			return;
		}
		if ((object)manager == _healthAmelia)
		{
			gameMasterModel.StartGameOver(GameMasterModel.GameOverReason.AMELIA);
			return;
		}
		if ((object)manager == _healthFrancisco)
		{
			gameMasterModel.StartGameOver(GameMasterModel.GameOverReason.FRANCISCO);
			return;
		}
		if ((object)manager == _waterManager)
		{
			gameMasterModel.StartGameOver(GameMasterModel.GameOverReason.WATER);
			return;
		}
	}

    public void Resurrect(IManager manager)
    {
        // Only glider health can be revived; other managers are ignored.
        if ((object)manager == _gliderManager.GliderHealth)
        {
            gameMasterModel.GliderHealed();
            return;
        }
    }

	public WaterManagerModel WaterManager
	{
		get { return _waterManager; }
		set { _waterManager = value;}
	}

	public HealthManagerModel HealthFrancisco => _healthFrancisco;
	public HealthManagerModel HealthAmelia => _healthAmelia;
    public bool HasFracture()
    {
        return _healthAmelia.HasFracture || _healthFrancisco.HasFracture;
    }

    public bool IsSick()
    {
        return _healthAmelia.IsSick || _healthFrancisco.IsSick;
    }
    /// <summary>
    /// Valid only between PrepareForGame and Reset, because it dereferences _gliderManager.
    /// </summary>
    public HealthManagerModel HealthGlider => _gliderManager.GliderHealth;
    public GliderManager GliderManager => _gliderManager;
    public Persons Escort => _currentEscort;
    public InventoryManager InventoryManager => _inventoryManager;

    /// <summary>
    /// newItem true means the item was added and false means removed. Each nonzero stat is applied
    /// with that sign. Example: waterStorage 20 raises the water maximum by 20 when added and
    /// lowers it by 20 when removed.
    /// </summary>
    public void CalculateInventoryImpact(Inventory inv, Item item, bool newItem)
    {
        if (item.inventoryRows != 0) ChangeInventorySpace(_inventoryManager, item, newItem);
        if (item.waterStorage != 0f && _waterManager != null) { if (newItem) _waterManager.WaterContainersChanged(item.waterStorage); else _waterManager.WaterContainersChanged(-item.waterStorage); }
        // Max health applies only to the Amelia, Francisco and glider-wing inventories. Other
        // inventory types are skipped.
        if (item.maxHealth != 0f)
        {
            switch(inv.inventoryType)
            {
                case Inventory.InventoryType.AMELIA:
                    ChangeMaxHealthInventory(_healthAmelia, item, newItem);
                    break;
                case Inventory.InventoryType.FRANCISCO:
                    ChangeMaxHealthInventory(_healthFrancisco, item, newItem);
                    break;
                case Inventory.InventoryType.GLIDER_WING:
                    ChangeMaxHealthInventory(_gliderManager.GliderHealth, item, newItem);
                    break;
            }
        }
        if (item.gliderNet != 0f) ChangeNetRangeFromInventory(_gliderManager, item, newItem);
        if (item.gliderSpeed != 0f) ChangeGliderSpeedFromInventory(_gliderManager, item, newItem);
        // Fires only if something has subscribed.
        if (item.speedImpact != 0f && SpeedChanged != null)
		{
            if (newItem) SpeedChanged (this, new FloatEventArgs (item.speedImpact));
            else SpeedChanged (this, new FloatEventArgs (-item.speedImpact));
		}
        if(item.waterWastage!=0f && _waterManager != null) { Debug.Log("Item: " + item); Debug.Log("WaterManager: " + WaterManager); _waterManager.WaterModified(item.waterWastage);}
    }

    private void ChangeNetRangeFromInventory(GliderManager manager, Item item, bool newItem)
    {
        if (manager != null)
        {
            if (newItem)
            manager.ChangeNetRange(item.gliderNet);
            else manager.ChangeNetRange(-item.gliderNet);
        }
    }

    private void ChangeGliderSpeedFromInventory(GliderManager manager, Item item, bool newItem)
    {
        if (manager != null)
        {
            if(newItem)
                manager.ChangeSpeedBoost(item.gliderSpeed);
            else
                manager.ChangeSpeedBoost(-item.gliderSpeed);
        } 
    }

    /// <summary>
    /// A null manager skips the change in either direction.
    /// </summary>
    private void ChangeMaxHealthInventory(HealthManagerModel manager, Item item, bool newItem)
    {
            if (newItem){ if (manager != null) manager.ChangeMaxHealth(item.maxHealth); }
            else { if (manager != null) manager.ChangeMaxHealth(-item.maxHealth); }
    }

    private void ChangeInventorySpace(InventoryManager manager, Item item, bool newItem)
    {
        // Passes the signed row change to the main inventory.
        if(newItem) manager.SetMainInventoryRows(item.inventoryRows);
        else manager.SetMainInventoryRows(-item.inventoryRows);
    }
    public void changePlayerSpeed()
    {
        if (SpeedChanged != null)
        {
            // A zero change makes listeners recompute speed without shifting it.
            SpeedChanged(this, new FloatEventArgs(0));
        }
        if (fastMovement)
        {
            _waterManager.StartWalkingFast();
        }
        else
        {
            _waterManager.StopWalkingFast() ;
        }
    }
}
