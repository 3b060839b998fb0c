using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Everything a saved journey needs to be continued: the seed and desert, the stats, the
/// inventories, the quest log and the objects on the current desert map. Inventories are stored as
/// (item value, item ID) pairs in slot order.
/// </summary>
[Serializable]
public class SaveFile
{
    #region Fields

    public static SaveFile current;

    public bool canLoad;
    public float CurrentPlayTime;

    public int seed;
    public GenerationManager.DesertType CurrentDesertType;
    public int CurrentDesertNumber;

    public List<KeyValuePair<int, int>> MainInventory;
    public List<KeyValuePair<int, int>> AmeliaInventory;
    public List<KeyValuePair<int, int>> FranciscoInventory;
    public List<KeyValuePair<int, int>> GliderBodyInventory;
    public List<KeyValuePair<int, int>> GliderNetInventory;
    public List<KeyValuePair<int, int>> GliderWingInventory;
    /// <summary>
    /// Null until a city has been left; then the stock of the last trader.
    /// </summary>
    public List<KeyValuePair<int, int>> TraderInventory;

    public float HealthFrancisco;
    public float HealthAmelia;
    public float HealthGlider;
    public KeyValuePair<bool, bool> FractureSickFrancisco;
    public KeyValuePair<bool, bool> FractureSickAmelia;
    public bool AmeliaImmunity;
    public bool FranciscoImmunity;
    public float CurrentWater;

    public List<StorySave> QuestLog;
    public List<int> UsedQuests;
    public List<int> GlobalUsedQuests;
    public List<int> StoredSequels;

    public List<KeyValuePair<int, SerializedVector3>> QuestList;
    public List<KeyValuePair<int, SerializedVector3>> CloudList;
    public List<KeyValuePair<int, SerializedVector3>> AHRelictsList;
    public List<KeyValuePair<int, SerializedVector3>> PlantsList;
    public List<KeyValuePair<int[], SerializedVector3>> HiddenItemsList;
    public List<SerializedVector3> MapHarvesters;
    public List<SerializedVector3> PatrolList;
    public KeyValuePair<SerializedVector3, SerializedVector3> playerPosRot;

    #endregion

    #region Recording

    /// <summary>
    /// Takes every value from the objects that hold it in the running game. The trader's stock is
    /// kept as RecordCity left it.
    /// </summary>
    public void RecordCurrentState(GameMasterModel gmm)
    {
        CurrentPlayTime = gmm.PlaythroughTime;

        seed = gmm.GeneratManager.GameSeed;
        CurrentDesertType = gmm.GeneratManager.CurrentDesertType;
        CurrentDesertNumber = gmm.GeneratManager.CurrentDesertNumber;

        StatsManager stats = gmm.StatsManager;
        InventoryManager im = stats.InventoryManager;
        MainInventory = RecordInventory(im.MainInventory);
        AmeliaInventory = RecordInventory(im.AmeliaInventory);
        FranciscoInventory = RecordInventory(im.FranicscoInventory);
        GliderBodyInventory = RecordInventory(im.GliderBodyInventory);
        GliderNetInventory = RecordInventory(im.GliderNetInventory);
        GliderWingInventory = RecordInventory(im.GliderWingInventory);

        HealthFrancisco = stats.HealthFrancisco.CurrentHealth;
        HealthAmelia = stats.HealthAmelia.CurrentHealth;
        HealthGlider = stats.HealthGlider.CurrentHealth;
        FractureSickFrancisco = new KeyValuePair<bool, bool>(stats.HealthFrancisco.HasFracture, stats.HealthFrancisco.IsSick);
        FractureSickAmelia = new KeyValuePair<bool, bool>(stats.HealthAmelia.HasFracture, stats.HealthAmelia.IsSick);
        AmeliaImmunity = stats.HealthAmelia.IsImmune;
        FranciscoImmunity = stats.HealthFrancisco.IsImmune;
        CurrentWater = stats.WaterManager.CurrentWater;

        QuestLog = new List<StorySave>(gmm.QuestLog.QuestList);
        UsedQuests = new List<int>(gmm.QuestDatabase.UsedQuestList);
        GlobalUsedQuests = new List<int>(gmm.QuestDatabase.UsedGlobalQuestList);
        StoredSequels = new List<int>(gmm.QuestDatabase.StoredSequels);

        RecordDesert(UnityEngine.Object.FindObjectOfType<GenerateDesertView>());
    }

    public void RecordCity(Inventory trader)
    {
        TraderInventory = RecordInventory(trader);
    }

    private static List<KeyValuePair<int, int>> RecordInventory(Inventory inventory)
    {
        List<KeyValuePair<int, int>> items = new List<KeyValuePair<int, int>>();
        foreach (Item item in inventory.ItemsInInventory)
        {
            items.Add(new KeyValuePair<int, int>(item.itemValue, item.itemID));
        }
        return items;
    }

    /// <summary>
    /// Each object is saved at the position of its root on the map, where loading places it.
    /// </summary>
    private void RecordDesert(GenerateDesertView view)
    {
        QuestList = new List<KeyValuePair<int, SerializedVector3>>();
        CloudList = new List<KeyValuePair<int, SerializedVector3>>();
        AHRelictsList = new List<KeyValuePair<int, SerializedVector3>>();
        PlantsList = new List<KeyValuePair<int, SerializedVector3>>();
        HiddenItemsList = new List<KeyValuePair<int[], SerializedVector3>>();
        MapHarvesters = new List<SerializedVector3>();
        PatrolList = new List<SerializedVector3>();
        if (view == null)
        {
            return;
        }

        foreach (DesertEventTrigger trigger in view.GetComponentsInChildren<DesertEventTrigger>(true))
        {
            if (trigger.myQuest != null)
            {
                QuestList.Add(new KeyValuePair<int, SerializedVector3>(trigger.myQuest.questID, MapPosition(view, trigger)));
            }
        }
        foreach (CloudMovement cloud in view.GetComponentsInChildren<CloudMovement>(true))
        {
            CloudList.Add(new KeyValuePair<int, SerializedVector3>(cloud.CloudType, MapPosition(view, cloud)));
        }
        foreach (AHRelictTrigger relict in view.GetComponentsInChildren<AHRelictTrigger>(true))
        {
            AHRelictsList.Add(new KeyValuePair<int, SerializedVector3>(relict.myID, MapPosition(view, relict)));
        }
        foreach (EventPlant plant in view.GetComponentsInChildren<EventPlant>(true))
        {
            PlantsList.Add(new KeyValuePair<int, SerializedVector3>(plant.myPlantType, MapPosition(view, plant)));
        }
        foreach (HiddenItem hiddenItem in view.GetComponentsInChildren<HiddenItem>(true))
        {
            HiddenItemsList.Add(new KeyValuePair<int[], SerializedVector3>(hiddenItem.items, MapPosition(view, hiddenItem)));
        }
        foreach (MapHarverserDrone harvester in view.GetComponentsInChildren<MapHarverserDrone>(true))
        {
            MapHarvesters.Add(MapPosition(view, harvester));
        }
        foreach (BorderPatrolView patrol in view.GetComponentsInChildren<BorderPatrolView>(true))
        {
            PatrolList.Add(MapPosition(view, patrol));
        }

        playerPosRot = new KeyValuePair<SerializedVector3, SerializedVector3>(
            new SerializedVector3(view.playerTransform.position), new SerializedVector3(view.playerTransform.eulerAngles));
    }

    private static SerializedVector3 MapPosition(GenerateDesertView view, Component component)
    {
        Transform root = component.transform;
        while (root.parent != null && root.parent != view.transform)
        {
            root = root.parent;
        }
        return new SerializedVector3(root.position);
    }

    #endregion
}
