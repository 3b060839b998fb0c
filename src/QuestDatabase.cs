using System.Collections.Generic;
using UnityEngine;

public class QuestDatabase : GameStatusListener
{   
    public Quest[] _allQuests;
    private List<int> _usedQuests = new List<int> ();
    private List<int> _globalUsedQuests = new List<int>();
    private List<int> _unusedQuests = new List<int>();
    private List<int> _unusedREs = new List<int>();
    /// <summary>
    /// One list per story desert, indexed by StoryQuest minus one, so Desert1 is index 0; the five
    /// slots match Desert1 to Desert5. Lists start null and are created on first use.
    /// </summary>
    private List<int>[] _unusedStories = new List<int>[5];

    /// <summary>
    /// Ids of sequels whose parent fired too close to the desert's end; they are placed on the next
    /// generated desert.
    /// </summary>
    private List<int> _storedSequels = new List<int>();

    /// <summary>
    /// QuestDatabase constructor. calls SetupGameStatusListner, and
    /// adds the function Load() to the delegate of the event OnJsonFromServer
    /// </summary>
    /// <param name="gmm"> Reference to IGameMasterModel</param>
    public QuestDatabase (IGameMasterModel gmm)
    {
        SetupGameStatusListener(gmm);

        JsonGetter.OnJsonFromServer += Load;
    }

    /// <summary>
    /// OnDestroy. Is called when the object gets destroyed.
    /// Removes the reference to TearDownGameStatus and Load
    /// </summary>
    public void OnDestroy()
    {       
        TearDownGameStatusListener();

        JsonGetter.OnJsonFromServer -= Load;
    }

    /// <summary>
    /// Reset the current quest database
    /// </summary>
    public override void Reset()
    {
        _usedQuests.Clear();
        _globalUsedQuests.Clear();
        _unusedQuests.Clear();
        _unusedREs.Clear();
        // Story lists may still be null if no setup has run, hence the check.
        foreach (List<int> l in _unusedStories)
        {
            if (l != null)
                l.Clear();
        }

        _storedSequels.Clear();
    }

    /// <summary>
    /// Called on starting a new game. 
    /// Calls SetupUnused
    /// </summary>
    public override void SetupNewGame ()
    {
        SetupUnused();
    }

    /// <summary>
    /// Calls function when game should be loaded. 
    /// Is there to inherit from GameStatusListener and its function LoadGame
    /// </summary>
    public override void LoadGame()
    {
        // Takes the save file's lists by reference, so later changes here also change
        // SaveFile.current.
        _usedQuests = SaveFile.current.UsedQuests;
        _globalUsedQuests = SaveFile.current.GlobalUsedQuests;
        _storedSequels = SaveFile.current.StoredSequels;
        SetupUnused();
    }

    /// <summary>
    /// Setups the unused quest list. Iterates throw all quests. Checks if quest
    /// is story, POI or RandomEncounter. Puts them in the corresponiding unused quest lists 
    /// </summary>
    private void SetupUnused()
    {
        // A list is refilled only when it is null or empty, so calling this again keeps partly
        // used pools as they are instead of adding duplicates.
        bool setupUnused = CheckForSetup(_unusedQuests);

        bool setupUnusedREs = CheckForSetup(_unusedREs);
                
        bool[] setupUnusedStories = new bool[_unusedStories.Length];
        for (int i = 0; i < _unusedStories.Length; i++)
        {
            setupUnusedStories[i] = CheckForSetup(_unusedStories[i]);
        }

        foreach (Quest q in _allQuests)
        {
            // Sequels never enter any pool; they appear only through OnSetSequel or the stored
            // sequel list.
            if (q.isSequel)
            {
                continue;
            }
            else if (q.storyQuest != Quest.StoryQuest.NoStory && !_usedQuests.Contains(q.questID))
            {
                // Story is checked before type, so a story quest never lands in the POI or RE
                // pools whatever its questType.
                if (setupUnusedStories[(int)q.storyQuest - 1])
                {
                    if (_unusedStories[(int)q.storyQuest - 1] == null)
                        _unusedStories[(int)q.storyQuest - 1] = new List<int>();

                    _unusedStories[(int)q.storyQuest - 1].Add(q.questID);
                }
            }
            else if (q.questType == Quest.QuestType.PointOfInterest && !_usedQuests.Contains(q.questID) && !q.isSequel)
            {
                if (setupUnused)
                {               
                    _unusedQuests.Add(q.questID);
                }
            }
            else if (!_usedQuests.Contains(q.questID) && setupUnusedREs)
            {
                _unusedREs.Add(q.questID);
            }
        }
    }

    /// <summary>
    /// Checks if a list is empty.
    /// </summary>
    /// <param name="l">The list that will be checked.</param>
    /// <returns> returns true if the given list is empty</returns>
    private bool CheckForSetup(List<int> l)
    {
        if (l != null && l.Count > 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Resets the unused externs. Checks if a quest in usedList is a story, POI or
    ///  randem encounter. and puts back all corresponding ones.
    /// </summary>
    /// <param name="questType">The quest type.</param>
    /// <param name="isStory">If set to <c>true</c> is a story.</param>
    public void ResetUnusedExtern(Quest.QuestType questType, bool isStory)
    {
        // Walks backwards because entries are removed during the loop. Remove deletes the first
        // matching id, which is the same entry when ids are unique.
        for (int i = _usedQuests.Count -1; i >= 0; i --)
        {
            Quest q = QuestByID(_usedQuests[i]);

            // questType is ignored for stories: every used story quest is released. A null from
            // QuestByID would throw here.
            if (isStory && q.storyQuest != Quest.StoryQuest.NoStory)
            {
                _usedQuests.Remove(_usedQuests[i]);
            }
            else if(!isStory && questType == Quest.QuestType.PointOfInterest && q.questType == Quest.QuestType.PointOfInterest)
            {
                _usedQuests.Remove(_usedQuests[i]);
            }
            else if (!isStory && (questType == Quest.QuestType.RandomEncounter && q.questType == Quest.QuestType.RandomEncounter))
            {
                _usedQuests.Remove(_usedQuests[i]);
            }
        }
        // Refills only the pools that are now empty, so a reset has no effect on a pool that still
        // holds ids.
        SetupUnused();
        Debug.Log("Reset Unused from extern");
    }

    /// <summary>
    /// Adds quest to used and globel used (used for log) list and
    /// removes it from the unused list.
    /// </summary>
    /// <param name="questID">Quest Identifier.</param>
    public void AddToUsed(int questID)
    {
        // The global list is never trimmed by ResetUnusedExtern, so it keeps every quest ever
        // played for the log.
        _usedQuests.Add(questID);
        _globalUsedQuests.Add(questID);
        Quest q = QuestByID(questID);

        // Story is tested before type, as in SetupUnused, so a story quest leaves its story list.
        if(q.storyQuest != Quest.StoryQuest.NoStory)
        {
            _unusedStories[(int)q.storyQuest - 1].Remove(questID);
        }        
        else if (q.questType == Quest.QuestType.PointOfInterest)
        {
            _unusedQuests.Remove(questID);
        }
        else if (q.questType == Quest.QuestType.RandomEncounter)
        {
            _unusedREs.Remove(questID);
        }
    }

    /// <summary>
    /// Gets or sets the used quest list.
    /// </summary>
    /// <value>The used quest list.</value>
    public List<int> UsedQuestList {
        get { return _usedQuests; }
        set { _usedQuests = value; }
    }

    /// <summary>
    /// Gets or sets the globally used (for the log) quest list.
    /// </summary>
    /// <value>The globally used quest list.</value>
    public List<int> UsedGlobalQuestList
    {
        get { return _globalUsedQuests; }
        set { _globalUsedQuests = value; }
    }

    /// <summary>
    /// Gets a quest by the given questID.
    /// </summary>
    /// <returns>The by ID.</returns>
    /// <param name="questID">Quest Identifier</param>
    public Quest QuestByID(int questID)
    {
        foreach (Quest q in _allQuests)
        {
            if (q.questID == questID)
            {
                return q;
            }
        }
        // Logs instead of throwing; callers get null and most dereference it at once.
        Debug.LogError ("No quest with ID " + questID + " found in QuestDatabase");
        return null;
    }

    /// <summary>
    /// Gets or sets the unused quest list.
    /// </summary>
    /// <value>The unused quest list.</value>
    public List<int> UnusedQuestList
    {
        get {return _unusedQuests;}
        set {_unusedQuests = value;}
    }

    /// <summary>
    /// Gets or sets the unused story lists.
    /// </summary>
    /// <value>The unused story lists.</value>
    public List<int>[] UnusedStoryLists
    {
        get { return _unusedStories; }
        set { _unusedStories = value; }
    }

    /// <summary>
    /// Gets or sets the unused RandomEncounters list.
    /// </summary>
    /// <value>The unused RandomEncounter list.</value>
    public List<int> UnusedREs
    {
        get { return _unusedREs; }
        set { _unusedREs = value; }
    }

    /// <summary>
    /// Stores a sequel that can not be shown on the current desert.
    /// </summary>
    /// <param name="sequel">Sequel.</param>
    public void StoreSequel(Quest sequel)
    {
        // Clears the position so the stored sequel no longer refers to a spot on the desert it
        // could not be placed on.
        sequel.PosOnMap = Vector3.zero;
        _storedSequels.Add(sequel.questID);
    }

    /// <summary>
    /// Unstores a stored sequel.
    /// </summary>
    /// <param name="sequel">Sequel.</param>
    public void UnstoreSequel(Quest sequel)
    {
        _storedSequels.Remove(sequel.questID);
    }

    /// <summary>
    /// Gets or sets the stored sequel.
    /// </summary>
    /// <value>The stored sequels.</value>
    public List<int> StoredSequels
    {
        get { return _storedSequels; }
        set { _storedSequels = value; }
    }

    /// <summary>
    /// Loads the Quest from JsonGetter.JsonContainer
    /// </summary>
    public void Load()
    {
        // Replaces the whole quest table; pools built earlier still hold ids from the previous
        // table until set up again.
        _allQuests = JsonGetter.JsonContainer.quests;
    }
}
