/*
 * Quest holds one desert event's data and runs it from trigger to result. StartEvent records where
 * and by what trigger the quest fired, then raises the static OnQuest event. EndEvent applies the
 * chosen QuestOutcome in a fixed order: stat changes, random fracture or sickness rolls, using up
 * the condition item, and achievement hooks. It then raises OnSetSequel when hasSequel is set, and
 * writes the log entry last. The events are static and shared by every quest, so a handler such as
 * GenerateDesertModel.PlaceSequel reads PosOnMap. That position holds the trigger point only when
 * StartEvent ran before EndEvent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// Quest.
/// Holds all information relevant for initialization and outcomes for one quest;
/// </summary>
public class Quest
{   
    public int questID;
    public StoryQuest storyQuest;
    public QuestType questType;
    public int eventMesh;
    /// <summary>
    /// Stays at zero until StartEvent sets it, and QuestDatabase.StoreSequel sets it back to zero.
    /// Sequel placement compares its x with 90 percent of the current desert width to choose
    /// between placing the sequel now and storing it.
    /// </summary>
    public Vector3 PosOnMap = Vector3.zero;
    public EventRequirement eventRequirement;
    public int difficulty;
    public int visibility;
    public string eventText;
    public QuestOutcome[] outcomes;

    /// <summary>
    /// QuestDatabase.SetupUnused skips quests with isSequel, so a sequel never enters the unused
    /// lists and appears only through sequelID placement.
    /// </summary>
    public bool isSequel;
    public bool hasSequel;
    public int sequelID;

    public bool appearsInLog;
    public string questLogText;

    public DesertEventTrigger desertEventTrigger = null;

    public enum DanceType
    {
            IN_SAND,
            IN_RAIN
    }
    public enum QuestType
    {
        PointOfInterest,
        RandomEncounter
    };

    /// <summary>
    /// QuestDatabase indexes its five story lists with (int)storyQuest - 1. Desert1 to Desert5
    /// therefore map to slots 0 to 4, and NoStory (0) must never reach that index.
    /// </summary>
    public enum StoryQuest
    {
        NoStory,
        Desert1,
        Desert2,
        Desert3,
        Desert4,
        Desert5
    };

    public enum AchievementQuestItems
    {
        HANDGUN,
        FLASHLIGHT,
        TOOLBOX,
        AXE
    }

    /// <summary>
    /// Static, so one subscription receives events from every Quest instance.
    /// </summary>
    public static event EventHandler<EventArgs> OnQuest;
    public static event EventHandler<QuestEventArgs> OnSetSequel;

    public void EndEvent(QuestOutcome playerDecision)
    {       
        // Runs before the sequel event and the log entry, so their handlers see the updated stats.
        ApplyChanges(playerDecision);

        if(hasSequel)
        {
            if (OnSetSequel != null)
            OnSetSequel(this, new QuestEventArgs (this));
        }
            
        LogQuest(playerDecision);          
    }
     
    private void LogQuest(QuestOutcome playerDecision)
    {
        // Passes both the quest's and the chosen outcome's appearsInLog flags, together with both
        // IDs.
        GetScripts.GetGameMasterModel().QuestLog.AddQuest(appearsInLog, playerDecision.appearsInLog, questID, playerDecision.outcomeID);       
    }

    public void StartEvent (Vector3 triggerPos, DesertEventTrigger det)
    {
        // Stored before OnQuest is raised, so handlers already see the trigger position and
        // trigger object.
        PosOnMap = triggerPos;
        desertEventTrigger = det;

        if(OnQuest != null)
        {
            OnQuest(this, new EventArgs());
        }
    }

    /// <summary>
    /// Applies the changes.
    /// 
    /// </summary>
    private void ApplyChanges(QuestOutcome playerDecision)
    {
        IGameMasterModel gmModel = GetScripts.GetGameMasterModel ();

        StatsManager stats = gmModel.StatsManager;
        stats.WaterManager.ChangeCurrentWater (playerDecision.changeWater);
        stats.HealthAmelia.ChangeCurrentHealth (playerDecision.changeAmelia);
        stats.HealthFrancisco.ChangeCurrentHealth (playerDecision.changeFrancisco);
        stats.HealthGlider.ChangeCurrentHealth(playerDecision.changeGlider);

        //if a patient gets ill or fractured
        if (playerDecision.getFractureSick != null && playerDecision.getFractureSick.chance > RandomHash.Hash() % 100f)
        {
            // The roll passes when chance is greater than a hash taken mod 100, which lies from 0
            // up to below 100. A chance of 30 passes for residues below 30, a chance of 0 never
            // passes, and 100 or more always passes. Only AMELIA and FRANCISCO are handled here,
            // so any other person gets nothing.
            if (playerDecision.getFractureSick.concerningPerson == StatsManager.MainCharacters.AMELIA)
            {
                SetFractureSick(playerDecision, stats.HealthAmelia);
            }
            else if (playerDecision.getFractureSick.concerningPerson == StatsManager.MainCharacters.FRANCISCO)
            {
                SetFractureSick(playerDecision, stats.HealthFrancisco);
            }
        }

        //if a patient gets heald
        if (playerDecision.healFractureSick != null && playerDecision.healFractureSick.chance > RandomHash.Hash() % 100f)
        {
            // This check makes its own hash draw, separate from the fracture roll. Because healing
            // runs after the fracture roll, an outcome that both causes and heals the same
            // condition ends healed when both rolls pass.
            if (playerDecision.healFractureSick.concerningPerson == StatsManager.MainCharacters.AMELIA)
            {
                HealFractureSick(playerDecision, stats.HealthAmelia);
            }
            else if (playerDecision.healFractureSick.concerningPerson == StatsManager.MainCharacters.FRANCISCO)
            {
                HealFractureSick(playerDecision, stats.HealthFrancisco);
            }
        }


        // Deletes the item only when the inventory holds it. If it is missing, nothing is deleted
        // and no error is raised.
        if (playerDecision.outcomeCondition.useConditionItem)
        {
            Debug.Log("Event should use conditional item");

            if (stats.InventoryManager.HasItem(playerDecision.outcomeCondition.requiredItemID))
            {
                Debug.Log("Inventory has item that should be used");
                stats.InventoryManager.DeleteItem(playerDecision.outcomeCondition.requiredItemID);
            }
        }


        // These hooks depend only on requiredItemID, so they fire even when useConditionItem is
        // false or the item was absent. Each of the four IDs maps to one AchievementQuestItems
        // value.
        if (playerDecision.outcomeCondition.requiredItemID == 19)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onUsingItemInQuest(AchievementQuestItems.HANDGUN);
        }
        else if (playerDecision.outcomeCondition.requiredItemID == 27)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onUsingItemInQuest(AchievementQuestItems.FLASHLIGHT);
        }
        else if (playerDecision.outcomeCondition.requiredItemID == 29)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onUsingItemInQuest(AchievementQuestItems.TOOLBOX);
        }
        else if (playerDecision.outcomeCondition.requiredItemID == 4)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onUsingItemInQuest(AchievementQuestItems.AXE);
        }


        // Array.IndexOf returns -1 when the outcomeID is absent. This list check and the sharing
        // check below are independent of each other and of the chain that follows, so one outcome
        // can fire several hooks.
        int[] selectedIDs = {179, 180, 181, 182,
            293, 294, 295, 296,
            327, 328, 329, 342,
            434, 436,
            489, 490, 491,
            576, 577, 578, 580};

        if (Array.IndexOf(selectedIDs, playerDecision.outcomeID) > -1)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onDesertBusiness();
        }

        int[] sharingIDs = {94,
            191, 193, 206, 208,
            358, 368,
            400, 401, 402, 403,
            473, 474,
            575 };

        if (Array.IndexOf(sharingIDs, playerDecision.outcomeID) > -1)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onSharingWithOthers();
        }

        // This else-if chain fires at most one of these hooks per outcome.
        if (playerDecision.outcomeID == 308)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onDance(DanceType.IN_SAND);
        }
        else if (playerDecision.outcomeID == 596)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onDance(DanceType.IN_RAIN);
        }
        else if (playerDecision.outcomeID == 124)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onDontPressButtonPressed();
        }
        else if (playerDecision.outcomeID == 423 || playerDecision.outcomeID == 424)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onFancyDrinkMixed();
        }
        else if (playerDecision.outcomeID == 446)
        {
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
                steamScript.onKeepingLizardAsPet();
        }
    }

    /// <summary>
    /// Only flags set to true change state. A false field leaves any existing fracture or sickness
    /// as it was.
    /// </summary>
    private void SetFractureSick(QuestOutcome playerDecision, HealthManagerModel manager)
    {
        if (playerDecision.getFractureSick.fracture)
        {
            manager.SetFracture(true);
        }

        if (playerDecision.getFractureSick.sick)
        {
            manager.SetSickness(true);
        }
    }

    /// <summary>
    /// Mirrors SetFractureSick, clearing only the conditions whose flags are set.
    /// </summary>
    private void HealFractureSick(QuestOutcome playerDecision, HealthManagerModel manager)
    {
        if (playerDecision.healFractureSick.fracture)
        {
            manager.SetFracture(false);
        }
        if (playerDecision.healFractureSick.sick)
        {
            manager.SetSickness(false);
        }
    }
}

/// <summary>
/// Serves both as a quest's requirement and as QuestOutcome.outcomeCondition. ApplyChanges reads
/// only requiredItemID and useConditionItem from it.
/// </summary>
public class EventRequirement
{
    public ImpactTarget eventCondition;

    public StatsManager.Persons requiredPerson;
    public int requiredPrequelID;
    public int requiredItemID;
    public bool useConditionItem;
    public StatsManager.StatOperator isOperator;
    public float operateWith;
    public QuestFractureSick hasFractureIsSick;
}

public class QuestOutcome
{
    public enum Operator
    {
        Smaller,
        Bigger,
        Max
    };

    public enum OutcomeCondition
    {
        None,
        Person,
        HealthFrancisco,
        HealthAmelia,
        HealthGlider,
        GliderGathering,
        Water,
        Inventar,
        Prequest,
        Item
    };

    public string endText;
    public string buttonText;
    public float changeWater;
    public float changeFrancisco;
    public float changeAmelia;
    public float changeGlider;

    public QuestFractureSick getFractureSick;
    public QuestFractureSick healFractureSick;

    public int[] newItems;

    public bool appearsInLog;
    public string questLogText;

    public EventRequirement outcomeCondition;
    /// <summary>
    /// Keys the achievement lists in ApplyChanges and the quest log entry.
    /// </summary>
    public int outcomeID;
}

/// 
/// QuestFractureSick
/// Stores the information how and if a patient
/// will get fractured and/or sick 
public class QuestFractureSick
{
    public bool fracture;
    public bool sick;
    /// <summary>
    /// Compared against a value from 0 up to below 100, so it works as a percentage.
    /// </summary>
    public float chance;
    public StatsManager.MainCharacters concerningPerson;

    /// <summary>
    /// QuestFractureSick constructor - Initialization
    /// </summary>
    /// <param name="fracture">If true, the patient can get fractured</param>
    /// <param name="sick">If true, the patient can get sick</param>
    /// <param name="chance">The chance how likely the patient gets fractured or sick</param>
    /// <param name="concerningPerson">The consering patient</param>
    public QuestFractureSick(bool fracture, bool sick, float chance, StatsManager.MainCharacters concerningPerson)
    {
        this.fracture = fracture;
        this.sick = sick;
        this.chance = chance;
        this.concerningPerson = concerningPerson;
    }
}

/// <summary>
/// QuestEventArgs - Event handler QuestEventArgs
/// This event will be triggered when a quest sets a sequel
/// </summary>
public class QuestEventArgs : EventArgs
{
    /// <summary>
    /// Carries the quest that raised OnSetSequel. GenerateDesertModel's handler reads its PosOnMap
    /// and sequelID through MyQuest.
    /// </summary>
    public QuestEventArgs (Quest newQuest)
    {
        MyQuest = newQuest;
    }

    public Quest MyQuest
    {
        get;
        set;
    }
}
