/*
 * Gives a consumable drop slot an owner, which decides who uses a dropped item, plus an optional
 * highlight border.
 */
using UnityEngine;

public class ConsumableSlot : MonoBehaviour
{
    public enum ConsumabelSlotOwner
    {
        GLIDER,
        AMELIA,
        FRANCISCO,
        DELETE
    };

    public ConsumabelSlotOwner _slotOwner;
    public GameObject WhiteBorder;
    public ConsumabelSlotOwner SlotOwner { get { return _slotOwner; } }
}
