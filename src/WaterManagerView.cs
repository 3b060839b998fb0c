/*
 * WaterManagerModel holds the current and maximum water. The base maximum is 100. Containers add
 * to a running total, and the usable maximum is capped at 200. WaterManagerView, the paired
 * component, drains water each frame in map state at a rate set by difficulty, walking and item
 * modifiers. In glider state, cloud collisions add water instead. When the current water reaches
 * zero or less, the model reports to StatsManager.StartGameOver.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class WaterManagerModel : GameStatusListener, IManager
{
	public event Action OnWaterChanged;
	private StatsManager statsManager = null;
	WaterManagerView view;
	/// <summary>
	/// Keeps the uncapped total, so removing containers after passing the cap gives the right
	/// result. Example: 100 + 80 + 50 = 230 is capped to 200. Removing the 50 leaves 180.
	/// </summary>
	private float virtualMaxWater;
	private float _maxWater;
	private float _currentWater;
	private float _harvestCapability;

	public WaterManagerModel(WaterManagerView view)
	{

		this.view = view;
		// Setup uses the view's gameMasterModel, which OnEnable sets. AddComponent on an active
		// object runs OnEnable right away.
		view.Setup(this);
		SetupGameStatusListener(GetScripts.GetGameMasterModel());
		statsManager = GetScripts.GetGameMasterModel().StatsManager;

		virtualMaxWater = 100f;
		_maxWater = virtualMaxWater;
		_currentWater = _maxWater;
		 
		if (OnWaterChanged != null) OnWaterChanged();
	}

	~WaterManagerModel()
	{
		TearDownGameStatusListener();
	}

	public float MaxWater => _maxWater;

	public float CurrentWater
	{
		get { return _currentWater; }
		set
		{
			// Clamps only at the top. It raises no event and does not check for game over.
			_currentWater = Mathf.Min(_maxWater, value);
		}
	}

	public void WaterContainersChanged(float containerVolume)
	{
		virtualMaxWater += containerVolume;
		_maxWater = Math.Min(200f, virtualMaxWater);

		if (OnWaterChanged != null)	OnWaterChanged ();

		Debug.Log ("Max Water: " + _maxWater + " Virtual max Water: " + virtualMaxWater);
		SteamScript steam = GetScripts.GetSteamScript ();
		if (steam != null)
			steam.onWaterCapacityChanged (_maxWater/10);
	}

	public void ChangeCurrentWater(float amount)
	{
		_currentWater = Math.Min(_maxWater, _currentWater + amount);
		if (OnWaterChanged != null) OnWaterChanged();
		// The value is not clamped at zero, so each later drain below zero reports game over
		// again.
		if(_currentWater <= 0f)
		{
			statsManager.StartGameOver(this);
		}
	}

	public void StartWalking()
	{
		view.IsWalking = true;
	}

	public void StopWalking()
	{
		view.IsWalking = false;
	}

    public void StartWalkingFast()
    {
        view.IsWalkingFast = true;
    }

    public void StopWalkingFast ()
    {
        view.IsWalkingFast = false;
    }
	public void Reset()
	{
		view.Reset();
		view = null;
	}
    public void WaterModified(float amount)
    {
        view.WaterModified(amount);
    }

	
	public override void HandleGameStateAll(GameMasterModel.GameStates newState)
	{
		// Each GLIDER notification adds one subscription, and each other state removes one.
		if (newState == GameMasterModel.GameStates.GLIDER) 
			CloudHarvest.OnCloudCollision += HarvestWater;
		else 
			CloudHarvest.OnCloudCollision -= HarvestWater;    
	}

	void HarvestWater ()
	{
        
		// Each cloud collision adds 0.02. OnWaterChanged fires twice, once inside
		// ChangeCurrentWater.
		ChangeCurrentWater(0.02f);
		if (OnWaterChanged != null) OnWaterChanged();
	}
}
public class WaterManagerView : GameStatusListenerMono
{
	WaterManagerModel model;

	bool isWasting;
    bool _isWalking;
    bool _isWalkingFast;
    float waterModifier;
    float waterUse = 0;
    
	public WaterManagerView()
	{
	}

	public void OnEnable()
	{
		gameMasterModel = GetScripts.GetGameMasterView().Model;
		SetupGameStatusListener(gameMasterModel);
	}

    public void OnDisable ()
    {
		TearDownGameStatusListener();
    }
    public void Setup(WaterManagerModel waterManager)
	{
		model = waterManager;
		HandleGameStateAll(gameMasterModel.GameState);
	}

	public override void HandleGameStateAll(GameMasterModel.GameStates newState)
	{
		
        if (newState == GameMasterModel.GameStates.MAP)
        {
            // Water drains only in map state. The rate is recomputed on entering it.
            isWasting = true;
            UpdateWaterUse();
        }
        else
        {
            isWasting = false;
        }
        
	}

	public override void Reset()
	{
		// Reset removes the component itself.
		Destroy(this);
	}
	
	public bool IsWalking
    {
        get { return _isWalking; }
        set { _isWalking = value; UpdateWaterUse(); }
    }

    public bool IsWalkingFast
    {
        get { return _isWalkingFast; }
        set { _isWalkingFast = value; UpdateWaterUse(); }
    }

    public void WaterModified(float amount)
    {
        // The amount is in percent: 50 adds 0.5, which raises the drain by half.
        waterModifier += amount / 100;
        UpdateWaterUse();
    }


    public void UpdateWaterUse()
    {
        waterUse = gameMasterModel.GeneratManager.CurrentWaterWastage();
        // Example outside EASY and MEDIUM: a base of 0.2, walking and walking fast gives (0.2 +
        // 0.75) × 1.5 = 1.425. A modifier of 0.5 raises that to 2.1375. EASY ignores the base and
        // adds 0.15 for walking. MEDIUM halves the base and adds 0.375.
        if (PlayerPrefs.GetString("DifficultyLevel") == "EASY")
        {
            waterUse = 0;

        if (_isWalking) waterUse += 0.15f;
        }
        else if(PlayerPrefs.GetString("DifficultyLevel") == "MEDIUM")
        {
            waterUse *= 0.5f;
            if (_isWalking) waterUse += 0.375f;
        }
        else
        {
            if (_isWalking) waterUse += 0.75f;
        }
        // Fast walking counts only while walking.
        if (_isWalkingFast && _isWalking) waterUse *= 1.5f;
        waterUse += waterUse * waterModifier;
        // The floor at zero keeps a negative modifier from refilling water.
        waterUse = Mathf.Max(waterUse, 0);
    }
	void Update()
	{
		// waterUse is a rate per second, scaled here by the frame time.
		if(isWasting) model.ChangeCurrentWater(-waterUse * Time.deltaTime);
	}
}
public class FloatEventArgs : EventArgs {
	public FloatEventArgs (float newfloat)
	{
		MyFloat = newfloat;
	}
	public float MyFloat {get; set;}
}
