/*
 * Serializable settings for one event choice: labels, achievement key and stat changes, whose sign
 * the consequence sets; healthGainLoss[0] is Francisco's and [1] Amelia's.
 */
using System;

[Serializable]
public class DesertEventDecision
{
    public string buttonText;
    public bool getsAchievement;
    public string achievementKey;
    public string eventEndText;
    public Consequences consequence;
    public float gliderHealthGainLoss;
    public float waterGainLoss;
    public float[] healthGainLoss = new float[2];
    public UnityEngine.Object[] newItems = new UnityEngine.Object[4];

    public enum Consequences
    {
        NONE,
        POSITIVE,
        NEGATIVE
    }
}
