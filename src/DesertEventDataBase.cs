using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out random events without repeats, and refills the pool from used events when a type runs
/// out.
/// </summary>
public class DesertEventDataBase : GameStatusListener
{
    public List<DesertEventView> _eventList;
    private List<DesertEventView> unusedEvents;
    private List<DesertEventView> _usedEvents;

    public DesertEventDataBase(IGameMasterModel gameMasterModel)
    {
        this.gameMasterModel = gameMasterModel;
        SetupGameStatusListener(gameMasterModel);
    }

    /// <summary>
    /// A finalizer runs at an unpredictable time, so the listener can stay registered long after
    /// the object stops being used.
    /// </summary>
    ~DesertEventDataBase()
    {
        TearDownGameStatusListener();
    }

    public override void PrepareForGame()
    {
        Debug.Log("Setting up game on EventDatabase");
        //Load all Assets from ressources folder with the Filter of the type.
        DesertEventView[] eventV = Resources.LoadAll<DesertEventView>("Events");
        //Save the list of Assets to your var of the type Prefab[].
        _eventList = new List<DesertEventView>(eventV);
        // unusedEvents aliases _eventList, so removing from it also shrinks EventList.
        unusedEvents = _eventList;
        _usedEvents = new List<DesertEventView>();
    }


    public override void Reset()
    {
        Debug.Log("Reset on EventDatabase");
        // Because of the alias, this also empties _eventList.
        unusedEvents.Clear();
        unusedEvents = null;
        _usedEvents.Clear();
        _usedEvents = null;
    }

    public List<DesertEventView> EventList
    {
        get { return _eventList; }
    }

    public List<DesertEventView> UsedEventList
    {
        get { return _usedEvents; }
    }

    public DesertEventView RandomEvent(DesertEventView.EventType eventType)
    {
        var candidates = new List<DesertEventView>();
        PickCandidates(candidates, eventType);
        // After refilling, candidates can still be empty when no event of this type exists or
        // meets its conditions; then there is no event to give, and null is returned.
        if (candidates.Count == 0)
        {
            // move all used events back into unused
            foreach (var desertEventView in _usedEvents)
            {
                unusedEvents.Add(desertEventView);
            }

            _usedEvents.Clear();
            PickCandidates(candidates, eventType);
            Debug.Log("No events in candidate list! Unused: " + unusedEvents.Count + " Used: " + _usedEvents.Count + " Baselist: " + _eventList.Count);
            if (candidates.Count == 0) return null;
        }
        
        
        var event_ = candidates[Random.Range(0, candidates.Count)];
        
        unusedEvents.Remove(event_);
        _usedEvents.Add(event_);
        return event_;
    }

    private void PickCandidates(List<DesertEventView> eList, DesertEventView.EventType eType)
    {
        foreach(var dev in unusedEvents)
        {
            // Unconditional events always qualify; conditional ones only when their requirement is
            // met.
            if (!dev.conditional && eType == dev.eventType)
            {
                eList.Add(dev);
            } else if (RequirementChecker.IsConditionMet(dev.eventRequirement, gameMasterModel) && eType == dev.eventType)
            {
                eList.Add(dev);
            }
        }
    }
}
