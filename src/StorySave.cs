using System;

/// <summary>
/// One entry of the quest log: which quest, which decision, and whether each shows in the story.
/// </summary>
[Serializable]
public class StorySave
{
    public bool SaveQuest { get; private set; }
    public bool SaveDecision { get; private set; }
    public int QuestID { get; private set; }
    public int DecisionID { get; private set; }

    public StorySave(bool saveQuest, bool saveDecision, int questID, int decisionID)
    {
        SaveQuest = saveQuest;
        SaveDecision = saveDecision;
        QuestID = questID;
        DecisionID = decisionID;
    }
}
