/*
 * Holds the glider's health, net range and speed boost, and checks that the three glider part
 * inventories each hold an item. SetupNewGame puts one base item into each part inventory through
 * the model's inventory manager. PrepareGame builds a fresh glider health model and sets the net
 * range to its base, so it must run before GliderHealth or Reset is used. Changes to the speed
 * boost are pushed to SpeedChanged listeners as the new running total.
 */
using System;
using UnityEngine;

public class GliderManager
{
	public event EventHandler<FloatEventArgs> SpeedChanged;

    private float _netRange;

    private float _speedBoost;

	private IGameMasterModel gmm;

    public GliderManager(IGameMasterModel gmm)
	{
		this.gmm = gmm;		
	}


	public void SetupNewGame()
	{
		SetBaseGlider();
	}

	public void PrepareGame()
	{
			_gliderHealth = new HealthManagerModel(GetScripts.GetGameMasterView().Model.StatsManager, ValueSettings.BASE_HEALTH_GLIDER, 
		                                       ValueSettings.MAX_HEALTH_GLIDER, false);
		_netRange = ValueSettings.BASE_NET_RANGE;
	}

	public void Reset()
	{
		// Needs PrepareGame to have run, since it calls Reset on the health model before dropping
		// that model and the game master reference.
		_gliderHealth.Reset();
		_gliderHealth = null;
		gmm = null;
	}

	private HealthManagerModel _gliderHealth;
	public HealthManagerModel GliderHealth{
		get{ return _gliderHealth; }
	}

	#region Net
	public float NetRange
	{
		get 
		{
			return _netRange;
		}
	}
	
	public void ChangeNetRange(float amount)
	{
		// The range grows by amount but never past MAX_NET_RANGE: from 2 with a maximum of 4,
		// adding 3 gives 4.
		_netRange = Mathf.Min(ValueSettings.MAX_NET_RANGE,_netRange + amount);
	}
	#endregion

	public void ChangeSpeedBoost(float amount)
	{
		_speedBoost += amount;
		if (SpeedChanged != null)
		{
			SpeedChanged(this, new FloatEventArgs(_speedBoost));
		}

	}

	public float SpeedBoost
	{
		get{ return _speedBoost;}
	}

#region CanFly
	public bool CheckIfCanFly(){

		bool canFly = true;

		if(!CheckInventoryToFly(gmm.StatsManager.InventoryManager.GliderBodyInventory))
		{
			canFly = false;
		}
		if(!CheckInventoryToFly(gmm.StatsManager.InventoryManager.GliderNetInventory))
		{
			canFly = false;
		}
		if(!CheckInventoryToFly(gmm.StatsManager.InventoryManager.GliderWingInventory))
		{
			canFly = false;
		}
		return canFly;
	}

	private void SetBaseGlider(){

		SetGliderPart(gmm.StatsManager.InventoryManager.GliderBodyInventory, ValueSettings.BASE_GLIDER_ENGINE);
		SetGliderPart(gmm.StatsManager.InventoryManager.GliderNetInventory, ValueSettings.BASE_GLIDER_NET);
		SetGliderPart(gmm.StatsManager.InventoryManager.GliderWingInventory, ValueSettings.BASE_GLIDER_WING);
	}

	private void SetGliderPart(Inventory inv, int itemID){
		inv.addItemToInventory(itemID);
	}

	private bool CheckInventoryToFly(Inventory inv){
		if(inv.ItemsInInventory.Count>0){
			return true;		
		}
		else{
			return false;
		}
	}
#endregion

}
