using System.Collections.Generic;
using UnityEngine;

public class EndGameModel {

	private const int ENDGAME_QUEST_ID = 88;
	private const float BASE_GLIDER = 50.0f;
	private const float GLIDER_RANGE = 50.0f;
	private const float POSITIVE_GLIDER_THRESH = 40.0f;

	private IGameMasterModel gmm;
	private bool gliderMakesIt;
	private bool ameliaMakesIt;
	private bool francisMakesIt;
	private bool useTomas;
	private bool usePatrol;
	private bool usePassport;

	public EndGameModel(IGameMasterModel gmm)
	{
		this.gmm = gmm;
	}

	public KeyValuePair<int, int[]>[] CalculateScreens ()
	{

		// Each entry is a screen index with the icons it shows; entries are added in the order the
		// screens are shown.
		var list = new List<KeyValuePair<int, int[]>> ();
		// Clears the flags first, because later steps read them to decide what gets added.
		ResetOutcomes();

		KeyValuePair<int, int[]> gliderSpeed = CalculateGlider ();
		list.Add (gliderSpeed);

        float soldierBonus = 0.0f;
		// Decision 110 only counts when the glider made it; it gives Amelia a 5 point bonus.
		if (gliderMakesIt && gmm.QuestLog.ContainsDecision(110)) // if glider makes it and tomas was friends
		{
                int[] completedIconGlider = { 8 }; // 8 is quest icon - Meaning Friend dialog options awareded
                var gliderHealth = new KeyValuePair<int, int[]>(9, completedIconGlider);
                list.Add(gliderHealth);
                useTomas = true;
                soldierBonus = 5.0f;
        }

		// Always worked out, but it only appears on screen if the glider made it.
		KeyValuePair<int, int[]> ameliaPos = CalculateAmelia (soldierBonus);
		if(gliderMakesIt)
		{
			list.Add (ameliaPos);
		}

		KeyValuePair<int, int[]> franciscoPos = CalculateFrancisco ();
		if (gliderMakesIt && ameliaMakesIt)
		{
			list.Add (franciscoPos);
		}

		// if they won't make it, then check if the glove is useful
		if (!gliderMakesIt || !ameliaMakesIt)
		{
			// CalculateGlove sets both flags to true, so owning item 47 turns a failure into the
			// semi-positive or positive path below.
			if (CalculateGlove())
			{
				int[] completedIconGlove = { 8 };
				var glove = new KeyValuePair<int, int[]>(10, completedIconGlove);
				list.Add(glove);
				usePatrol = true;
			}
		}

		// The outcomes array must hold at least six entries, since indexes 3 to 5 are used.
		Quest endGameResult = gmm.QuestDatabase.QuestByID(ENDGAME_QUEST_ID);
		// negative outcome
		if (!gliderMakesIt || !ameliaMakesIt) // if either of them fails
		{
			list.Add(new KeyValuePair<int, int[]>(6, null)); // index 6
			gmm.QuestLog.AddQuest(
                endGameResult.appearsInLog,
                endGameResult.outcomes[5].appearsInLog,
                endGameResult.questID,
                endGameResult.outcomes[5].outcomeID
                );
		}
		//semi-positive outcome
		else if (gliderMakesIt && ameliaMakesIt && !francisMakesIt)
		{
            list.Add(new KeyValuePair<int, int[]>(7, null)); // index 7
			gmm.QuestLog.AddQuest(
                endGameResult.appearsInLog,
                endGameResult.outcomes[4].appearsInLog,
                endGameResult.questID,
                endGameResult.outcomes[4].outcomeID
                );
        }
		//positive outcome
		else
		{
            // The achievement is requested on every positive outcome; no difficulty is checked
            // here.
            SteamScript steamScript = GetScripts.GetSteamScript();
            if(steamScript != null)
            {
    			steamScript.onWonOnHardFranciscoSurvived(); // gives achievment when Francisco Survives on hard mode
            }
			
			gmm.QuestLog.AddQuest(
                endGameResult.appearsInLog,
                endGameResult.outcomes[3].appearsInLog,
                endGameResult.questID,
                endGameResult.outcomes[3].outcomeID
                );
			// Unlike the other branches, the screen is added after the quest log entry.
			list.Add(new KeyValuePair<int, int[]>(8, null)); // index 8
		}

		return list.ToArray ();
	}

	/// <summary>
	/// Calculates the outcome for glider.
	/// </summary>
	/// <returns>The glider.</returns>
	private KeyValuePair<int, int[]> CalculateGlider()
	{
		float gliderSpeed = 0.0f;
		// Example: a SpeedBoost of 0.4 gives 50 + 20 - 30 = 40, plus the glider health.
		gliderSpeed += BASE_GLIDER + gmm.StatsManager.GliderManager.SpeedBoost * GLIDER_RANGE - 30.0f;
		gliderSpeed += gmm.StatsManager.GliderManager.GliderHealth.CurrentHealth;

        int[] completedIconGlider = { 0, 1 }; //icons 0 = engine, 1 = glider
		// Enough speed still fails if the glider is not complete.
		if (gliderSpeed >= POSITIVE_GLIDER_THRESH && gmm.IsGliderComplete)
        {
			gliderMakesIt = true;
			return new KeyValuePair<int, int[]>(1, completedIconGlider);
		} // more than basic outcome

		gliderMakesIt = false;
		return new KeyValuePair<int, int[]>(0, completedIconGlider); // because glider was too slow
	} // CalculateGlider

	/// <summary>
	/// Calculates Amelia based on this formula.
	/// Total = Bonus + HP + -5 if Sick + -5 if Fractured + 5 if carrying any item
	/// If Total >= 10 than Amelia makes it, else she doesn't
	/// Includes bool indicating outcome.
	/// </summary>
	/// <returns>The amelia.</returns>
	private KeyValuePair<int, int[]> CalculateAmelia(float bonus)
	{
		float ameliaOutcome = bonus; // initial bonus rating
		ameliaOutcome += gmm.StatsManager.HealthAmelia.CurrentHealth;
		ameliaOutcome += CheckSicknessDisease(gmm.StatsManager.HealthAmelia);
		ameliaOutcome += CheckEquipment(gmm.StatsManager.InventoryManager.AmeliaInventory);
        List<int> iconArray = BasicCharacterIcons(gmm.StatsManager.HealthAmelia, gmm.StatsManager.InventoryManager.AmeliaInventory);
        // Only a positive bonus comes from the soldier decision, so this icon marks it.
        if (bonus > 0.0f)
        {
            iconArray.Add(8); // index 8 means you helped the soldier
        }

        // Example: health 8 with a sickness (-5) and an item (+5) gives 8, which fails; the 5
        // point bonus would lift it to 13 and pass.
        if (ameliaOutcome >= 10.0f)
        {
			ameliaMakesIt = true;
			return new KeyValuePair<int, int[]>(3, iconArray.ToArray());
		}
		ameliaMakesIt = false;
		return new KeyValuePair<int, int[]>(2, iconArray.ToArray());
	} // CalculateAmelia

	/// <summary>
	/// Calculates francisco.
	/// checks if he has an item for automatic win then continues with the stats formula
	/// </summary>
	/// <returns>The francisco.</returns>
	private KeyValuePair<int, int[]> CalculateFrancisco()
	{
		//potentially auto win
		if (gmm.StatsManager.InventoryManager.HasItem(48) || gmm.StatsManager.InventoryManager.HasItem(26))
		{ 
				//passport or Id
			if (gmm.StatsManager.InventoryManager.HasItem(50))
            {
                //passport
                francisMakesIt = true;
				int[] completedIconFrancisco = { 7 }; //icon 7 = item
                var temp = new KeyValuePair<int, int[]>(11, completedIconFrancisco);
				usePassport = true;
				return temp;
			}
                // else continue as normal
		}

        // standard outcome check
        float franciscoOutcome = 0.0f;
		franciscoOutcome += gmm.StatsManager.HealthFrancisco.CurrentHealth;
		// Water is scaled down by ten, so 50 water counts as 5 points.
		franciscoOutcome += gmm.StatsManager.WaterManager.CurrentWater / 10.0f;
		franciscoOutcome += CheckSicknessDisease(gmm.StatsManager.HealthFrancisco);
		franciscoOutcome += CheckEquipment(gmm.StatsManager.InventoryManager.FranicscoInventory);
        List<int> completedIconArray = BasicCharacterIcons(gmm.StatsManager.HealthFrancisco, gmm.StatsManager.InventoryManager.FranicscoInventory);
        // Icon 5 is the water icon and is always shown for Francisco.
        completedIconArray.Add(5);
        // Example: health 15, water 60 and an item give 15 + 6 + 5 = 26, which passes.
        if (franciscoOutcome >= 25.0f)
		{
			francisMakesIt = true;
			return new KeyValuePair<int, int[]>(5, completedIconArray.ToArray());
		}

		francisMakesIt = false;
		return new KeyValuePair<int, int[]>(4, completedIconArray.ToArray());
	} // CalculateFrancisco

	private bool CalculateGlove()
	{
		if (gmm.StatsManager.InventoryManager.HasItem (47))
		{
			gliderMakesIt = true;
			ameliaMakesIt = true;
			return true;
		}

		return false;
	}


	/// <summary>
	/// Checks if sick or fractured
	/// </summary>
	/// <returns>The penalty for sickness and fracture.</returns>
	/// <param name="manager">Manager.</param>
	private float CheckSicknessDisease(HealthManagerModel manager)
	{
		float total = 0.0f;
		if (manager.IsSick) 
		{
			total += -5.0f;
		}
		if (manager.HasFracture) 
		{
			total += -5.0f;
		}
		return total;
	} // CheckSicknessDisease

	private float CheckEquipment(Inventory inventory)
	{
		float total = 0.0f;
		// Any item at all gives +5; the count beyond one does not matter.
		if (inventory.ItemsInInventory.Count > 0)
		{
			total += 5.0f;
		}
		return total;
	} // CheckEquipment

	private List<int> BasicCharacterIcons(HealthManagerModel manager, Inventory inventory)
	{
		var iconArray = new List<int>();
		iconArray.Add(2); // add health icon
        // Icon 6 is added here no matter what and added again below when the inventory holds
        // items.
        iconArray.Add(6); // add equipment icon
        if (manager.IsSick)
		{
			iconArray.Add(3);
		}
		if (manager.HasFracture) 
		{
			iconArray.Add(4);
		}
		if (inventory.ItemsInInventory.Count > 0)
		{
			iconArray.Add(6);
		}
		return iconArray;
	} // BasicCharacterIcons

	public void Reset ()
	{
		// After this the model cannot be used, because every calculation reads gmm.
		gmm = null;
	}

	private void ResetOutcomes()
	{
		gliderMakesIt = false;
		ameliaMakesIt = false;
		francisMakesIt = false;
		useTomas = false;
		usePatrol = false;
		usePassport = false;
	}

    public enum InfluenceIcons
    {
        GLIDERSPEED,
        GLIDERHEALTH,
        HEALTH,
        SICKNESS,
        FRACTURE,
        WATER,
        EQUIPMENT,
        ITEMS,
        QUEST,
    }
}
