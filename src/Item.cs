/*
 * Holds one item's data as read from the item JSON and applies its effects when consumed. UseItem
 * picks the target from the slot owner and runs each effect (health, water, sickness, fracture,
 * immunity) behind its own percent roll, so one use can succeed in part. It raises OnItemConsumed
 * for every consumable use, whether or not any effect landed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


[Serializable]	// Anmerkung: [Serializable] verwandelt das Objekt in .json
public class Item
{
	public int itemID;
	public string itemName;
	public string itemDesc;
	public Sprite itemIcon;
	public float waterWorth = 0;
	/// <summary>
	/// consumeForHumans chooses the side: true limits health and water effects to the two humans,
	/// false limits health to the glider and gives no water.
	/// </summary>
	public bool consumeable, inventoryItem, consumeForHumans;
	/// <summary>
	/// In each pair below, Key is the amount or flag to apply and Value is the percent chance, 0 to
	/// 100, that it applies.
	/// </summary>
	public SerialKeyValuePair<float, int> consumeHealth;
	public SerialKeyValuePair<float, int> consumeWater;

	public SerialKeyValuePair<bool, int> immunity;
	public SerialKeyValuePair<bool, int> getRemoveSickness;
	public SerialKeyValuePair<bool, int> getRemoveFracture;
	public ItemType itemType;

	// statsimpact

	public float waterWastage;
	public float speedImpact;
	public float maxHealth;
	public float waterStorage;
	public int inventoryRows;
	public float gliderSpeed;
	public float gliderNet;

	[NonSerialized]
	public int itemValue = 1;
	[NonSerialized]
	public int maxStack = 1;


	public static EventHandler<ItemEventArgs> OnItemConsumed;

	// shallow copy of the calling Item
	public Item getCopy()
	{
		// A shallow copy: reference fields such as itemIcon are shared with the original, while
		// value fields can be changed on the copy alone.
		Item copy = (Item)this.MemberwiseClone();

		return copy;
	}

	/// <summary>
	///		Use a certain amount of an item. Items that are not consumable return false.
	/// </summary>
	/// <param name="slotOwner"> Who is using this item?</param> 
	public bool UseItem(ConsumableSlot.ConsumabelSlotOwner slotOwner)
	{
		StatsManager MyStatsManager = GetScripts.GetGameMasterView().Model.StatsManager;
		bool itemUseSucceeded = false;

		if (!consumeable)
		{
			return false;
		}

		// Checking Key first skips the roll for items without a health effect.
		if (consumeHealth.Key != 0 && CheckPercentChance(consumeHealth.Value))
		{
			if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA && consumeForHumans)
			{
				MyStatsManager.HealthAmelia.ChangeCurrentHealth(consumeHealth.Key);
				itemUseSucceeded = true;
			}
			else if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO && consumeForHumans)
			{
				MyStatsManager.HealthFrancisco.ChangeCurrentHealth(consumeHealth.Key);
				itemUseSucceeded = true;
			}
			else if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.GLIDER && !consumeForHumans)
			{
				MyStatsManager.GliderManager.GliderHealth.ChangeCurrentHealth(consumeHealth.Key);
				itemUseSucceeded = true;
			}
		}

		// This roll is taken first and checks no amount, only the owner and consumeForHumans.
		if (CheckPercentChance(consumeWater.Value) && slotOwner != ConsumableSlot.ConsumabelSlotOwner.GLIDER && consumeForHumans)
		{
			MyStatsManager.WaterManager.ChangeCurrentWater(consumeWater.Key);
			itemUseSucceeded = true;
		}

		if (CheckPercentChance(getRemoveSickness.Value))
		{
			// Key false cures the sickness, which also reports self-healing; immune humans are
			// left untouched and glider slots get nothing.
			if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA && !MyStatsManager.HealthAmelia.IsImmune)
			{
				MyStatsManager.HealthAmelia.SetSickness(getRemoveSickness.Key);
				if (!getRemoveSickness.Key)
				{
					SteamScript steamScript = GetScripts.GetSteamScript();
					if (steamScript != null)
					{
						steamScript.onSelfHealing();
					}
				}
				itemUseSucceeded = true;
			}
			else if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO && !MyStatsManager.HealthFrancisco.IsImmune)
			{
				MyStatsManager.HealthFrancisco.SetSickness(getRemoveSickness.Key);
				if (!getRemoveSickness.Key)
				{
					SteamScript steamScript = GetScripts.GetSteamScript();
					if (steamScript != null)
					{
						steamScript.onSelfHealing();
					}
				}
				itemUseSucceeded = true;
			}
		}
		if (CheckPercentChance(getRemoveFracture.Value))
		{
			// The report comes before the owner check, so it is made even for a glider slot, which
			// gets no fracture change.
			SteamScript steamScript = GetScripts.GetSteamScript();
			if (steamScript != null)
			{
				steamScript.onSelfHelpingFracture();
			}
			if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA)
			{
				MyStatsManager.HealthAmelia.SetFracture(getRemoveFracture.Key);
				itemUseSucceeded = true;
			}
			else if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO)
			{
				MyStatsManager.HealthFrancisco.SetFracture(getRemoveFracture.Key);
				itemUseSucceeded = true;
			}
		}

		if (immunity.Key && CheckPercentChance(immunity.Value))
		{
			if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA)
			{
				MyStatsManager.HealthAmelia.NowImmune();
				itemUseSucceeded = true;
			}
			else if (slotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO)
			{
				MyStatsManager.HealthFrancisco.NowImmune();
				itemUseSucceeded = true;
			}
		}

		if (OnItemConsumed != null)
		{
			OnItemConsumed(this, new ItemEventArgs(this));
		}

		return itemUseSucceeded;

	}

	/// <summary>
	///		Checks if an item is valid for it's random chance depending calculation
	/// </summary>
	/// <param name="chance"> chance of item use being valid </param> 
	private bool CheckPercentChance(int chance)
	{
		// Example: a hash ending in 37 gives 37, which passes for chance 50 and fails for 30;
		// chance 0 never passes and 100 always does.
		uint randomHash = RandomHash.Hash();

		return randomHash % 100 < chance;
	}
}

public class ItemEventArgs : EventArgs
{
	public ItemEventArgs(Item eventItem)
	{
		this.EventItem = eventItem;
	}
	public Item EventItem { get; set; }

}
