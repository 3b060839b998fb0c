/*
 * Holds a QuestOutcome on a GameObject and nothing else.
 */
using UnityEngine;

public class PlayerDecisionButton : MonoBehaviour
{
    public QuestOutcome Outcome { get; set; }
}
