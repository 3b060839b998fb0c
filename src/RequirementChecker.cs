/*
 * Decides whether an event requirement holds in the current game state. IsConditionMet picks the
 * stat named by the requirement's eventCondition and, for numeric stats, hands it to a helper that
 * applies the requirement's operator. In those helpers BIGGER and SMALLER compare strictly against
 * operateWith, while MAX tests a top value of its own for each stat. Any target or operator
 * without a matching case yields false.
 */
using UnityEngine;
using System;

public static class RequirementChecker {

    /// <summary>
    /// Stat cases need gmm with a populated StatsManager; EVENT reads only the quest database, and
    /// NONE reads nothing.
    /// </summary>
    static public bool IsConditionMet(EventRequirement eR, IGameMasterModel gmm)
    {
        switch (eR.eventCondition)
        {
            case ImpactTarget.EVENT:
                // Met once the required prequel's ID appears in the used global quest list;
                // otherwise control breaks to the false at the end.
                if(gmm.QuestDatabase.UsedGlobalQuestList.Contains(eR.requiredPrequelID))
                {
                    return true;
                }
                break;
            case ImpactTarget.HEALTH_AMELIA:
                return CheckHealth(gmm.StatsManager.HealthAmelia, eR);
            case ImpactTarget.HEALTH_FRANCISCO:
                return CheckHealth(gmm.StatsManager.HealthFrancisco, eR);
            case ImpactTarget.HEALTH_GLIDER:
                return CheckHealth(gmm.StatsManager.HealthGlider, eR);
            case ImpactTarget.RANGE_GLIDER:
                return CheckGliderRange(gmm.StatsManager.GliderManager, eR);
            case ImpactTarget.INVENTORY:
                return CheckInventory(gmm.StatsManager.InventoryManager.MainInventory, eR);
            case ImpactTarget.NONE:
                return true;
            case ImpactTarget.PERSON:
                // Met only when the current escort equals the required person.
                if (gmm.StatsManager.Escort == eR.requiredPerson) return true;
                break;
            case ImpactTarget.WATER:
                return CheckWater(gmm.StatsManager.WaterManager, eR);
            case ImpactTarget.ITEM:
                return gmm.StatsManager.InventoryManager.HasItem(eR.requiredItemID);
        }
        return false;
    }

    static private bool CheckInventory(Inventory inv, EventRequirement eR)
    {
        switch(eR.isOperator)
        {
            case StatsManager.StatOperator.BIGGER:
                // operateWith is rounded first, so with operateWith 2.6 the target becomes 3 and
                // the height must exceed 3.
                if (inv.height > Mathf.RoundToInt(eR.operateWith)) return true;
                break;
            case StatsManager.StatOperator.MAX:
                // MAX here means a height of exactly 4, not a comparison with operateWith.
                if (inv.height == 4) return true;
                break;
            case StatsManager.StatOperator.SMALLER:
                if (inv.height < Mathf.RoundToInt(eR.operateWith)) return true;
                break;
        }
        return false;
    }

    static private bool CheckGliderRange(GliderManager manager, EventRequirement eR)
    {
        switch (eR.isOperator)
        {
            case StatsManager.StatOperator.BIGGER:
                // Same rounding and the same fixed MAX value of 4 as CheckInventory, applied to
                // NetRange.
                if (manager.NetRange > Mathf.RoundToInt(eR.operateWith)) return true;
                break;
            case StatsManager.StatOperator.MAX:
                if (manager.NetRange == 4) return true;
                break;
            case StatsManager.StatOperator.SMALLER:
                if (manager.NetRange < Mathf.RoundToInt(eR.operateWith)) return true;
                break;
        }
        return false;
    }

    static private bool CheckHealth(HealthManagerModel manager, EventRequirement eR)
    {
        switch (eR.isOperator)
        {
            case StatsManager.StatOperator.BIGGER:
                // Health compares against operateWith without rounding, unlike inventory and
                // glider range.
                if (manager.CurrentHealth > eR.operateWith) return true;
                break;
            case StatsManager.StatOperator.MAX:
                // MAX needs current health exactly equal to MaxHealth.
                if (manager.CurrentHealth == manager.MaxHealth) return true;
                break;
            case StatsManager.StatOperator.SMALLER:
                if (manager.CurrentHealth < eR.operateWith) return true;
                break;
        }
        return false;
    }

    static private bool CheckWater(WaterManagerModel manager, EventRequirement eR)
    {
        switch (eR.isOperator)
        {
            case StatsManager.StatOperator.BIGGER:
                if (manager.CurrentWater > eR.operateWith) return true;
                break;
            case StatsManager.StatOperator.MAX:
                // Water counts as MAX from 90 percent upward: with MaxWater 50, a CurrentWater of
                // 45 already passes.
                if (manager.CurrentWater >= manager.MaxWater*0.9f) return true;
                break;
            case StatsManager.StatOperator.SMALLER:
                if (manager.CurrentWater < eR.operateWith) return true;
                break;
        }
        return false;
    }
}
