/*
 * One desert event with up to three decisions and an optional requirement. StartEvent stores the
 * trigger, writes a PlayerPrefs entry keyed by the event number and raises the static
 * OnDesertEvent. EndEvent applies the chosen decision's stat changes unless its consequence is
 * NONE, then destroys the trigger's object, so StartEvent must come first.
 */
using SimpleMan.Extensions;
using System;
using UnityEngine;

public class DesertEventView : MonoBehaviour
{
    public int eventNumber;
    public EventType eventType;
    public string eventText;
    public UnityEngine.Object eventPicture;
    public bool conditional;
    public EventRequirement eventRequirement;
    public bool addDecision;
    public bool useAddItem;
    public EventRequirement additionalDecisionRequirement;
    public bool decision;
    public DesertEventDecision decision1;
    public DesertEventDecision decision2;
    public DesertEventDecision decision3;
    private DesertEventTrigger myTrigger;

    public static event EventHandler<EventArgs> OnDesertEvent;

    public enum EventType
    {
        POI,
        RANDOM_ENCOUNTER
    }

    public void EndEvent(DesertEventDecision playerDecision)
    {

        if (playerDecision.consequence != DesertEventDecision.Consequences.NONE)
        {
            ApplyHealthWater(playerDecision);
        }

        Destroy(myTrigger.gameObject);
    }

    public void StartEvent(DesertEventTrigger myTrigger)
    {
        this.myTrigger = myTrigger;
        // Event wurde zum erstenmal ausgeloesst. "Nr" steht zum Cross-Check im Editor zur Verfuegung
        PlayerPrefs.SetInt(eventNumber.ToString(), eventNumber);
        if (OnDesertEvent != null)
        {
            OnDesertEvent(this, new EventArgs());
        }
    }

    private void ApplyHealthWater(DesertEventDecision playerDecision)
    {
        // The consequence sets the sign: waterGainLoss 10 adds 10 water when POSITIVE and removes
        // 10 when NEGATIVE.
        int isPositve = 1;
        if (playerDecision.consequence == DesertEventDecision.Consequences.NEGATIVE)
        {
            isPositve = -1;
        }
        StatsManager stats = GetScripts.GetGameMasterView().Model.StatsManager;
        stats.WaterManager.ChangeCurrentWater(playerDecision.waterGainLoss * isPositve);
        stats.HealthAmelia.ChangeCurrentHealth(playerDecision.healthGainLoss[1] * isPositve);
        stats.HealthFrancisco.ChangeCurrentHealth(playerDecision.healthGainLoss[0] * isPositve);
        stats.HealthGlider.ChangeCurrentHealth(playerDecision.gliderHealthGainLoss * isPositve);
    }
}
