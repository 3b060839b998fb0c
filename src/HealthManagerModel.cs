/*
 * Tracks health, maximum health, sickness, fracture and immunity for one character or the glider,
 * and reports changes through events. Each instance creates its own GameObject carrying a
 * HealthManagerView, which drains health while sick; Reset passes on to that view, which destroys
 * it. SetFracture, SetImune and SetSickness act only when isHuman is true. Dropping to zero health
 * calls the stats manager's StartGameOver, and healing from zero calls Resurrect first.
 */
using System;
using UnityEngine;

public class HealthManagerModel : IManager
{
	private float _maxHealth;
	/// <summary>
	/// Ceiling for _maxHealth; ChangeMaxHealth never raises the maximum past it.
	/// </summary>
	private float maxMaxHealth;

	private float _currentHealth;
	private bool isHuman;
	private bool _sick;
	private bool _fractue;
	private bool _isImune;

	private StatsManager statsManager;

	private HealthManagerView view;

	public event Action OnHealthChanged;

	public static event Action FractureChangedEvent;

	public static event Action SickChangedEvent;



	public HealthManagerModel(StatsManager statsManager, float baseHealth, float maxHealth, bool isHuman)
	{
		this.statsManager = statsManager;
		_maxHealth = baseHealth;
		_currentHealth = _maxHealth;
		maxMaxHealth = maxHealth;
		this.isHuman  = isHuman;


		GameObject statsManagerView = new GameObject();
		statsManagerView.name = "HealthManagerView";
		view = statsManagerView.AddComponent<HealthManagerView>();
		view.SetModel (this);
	}

	public void Reset()
	{
		view.Reset ();
	}


	#region Fracture	
	public bool HasFracture {
		get{ return _fractue; }
	}
	
	public void SetFracture(bool fracture){
		if (isHuman) {
			_fractue = fracture;
			if(FractureChangedEvent!=null){
				FractureChangedEvent();
			}			
		}
	}
	#endregion

	#region Sick

	public void SetImune(bool imune){
		if(isHuman){
			_isImune = imune;
		}
	}

	public void SetSickness(bool sickness){
		if(isHuman && _isImune == false) {
			if(sickness && sickness!=_sick){
				_sick = sickness;
				view.StartSickness();			
			}else{
				_sick = sickness;
			}	
			if(SickChangedEvent!=null){
				SickChangedEvent();
			}		
		}
	}

	public bool IsSick{
		get{ return _sick; }
	}

	public void NowImmune(){		
		_isImune = true;
		_sick = false;
		if(SickChangedEvent!=null){
			SickChangedEvent();
		}
	}

	public bool IsImmune{
		get{ return _isImune; }
	}


	#endregion

	#region HP

	public float MaxHealth
	{
		get
		{
			return _maxHealth;
		}
	}
	
	public float CurrentHealth
	{
		get
		{
			return _currentHealth;
		}
		set
		{
			// Clamps to the range 0 to _maxHealth and checks for death, but unlike
			// ChangeCurrentHealth it raises no OnHealthChanged.
			_currentHealth = Mathf.Clamp(value,0,_maxHealth);
			CheckForDeath();
		}
	}

	public void ChangeMaxHealth(float amount)
	{
		bool recieveHealth = false;
		// Health is granted only if the maximum was below its ceiling before the change: at a
		// maximum of 10 with a ceiling of 30, adding 5 gives a maximum of 15 and adds 5 to current
		// health; at 30 of 30 nothing is granted and only OnHealthChanged fires.
		if(_maxHealth < maxMaxHealth){
			recieveHealth = true;		
		}

		_maxHealth = Mathf.Min(maxMaxHealth,_maxHealth + amount);
		if(recieveHealth){
			ChangeCurrentHealth(amount);
			
		}

		else if(OnHealthChanged!=null){
			OnHealthChanged();
		}
	}

	public void ChangeCurrentHealth(float amount)
	{
		// Resurrect is requested only when health is at zero and the gain is at least 0.1, and it
		// is requested before the gain is applied.
		if (_currentHealth<=0 && amount>= 0.1f) {
			this.statsManager.Resurrect (this);
		} 			
		_currentHealth = Mathf.Clamp (_currentHealth + amount, 0, _maxHealth);
		
		if (OnHealthChanged != null) {
			OnHealthChanged ();
		}
		CheckForDeath ();
		
	}

#endregion

	private void CheckForDeath(){
		if (_currentHealth <=0) {
			_currentHealth = 0;
			this.statsManager.StartGameOver(this);
		}
	}
}
