/*
 * Serializable item slot categories with fixed integer values, so stored numbers keep their
 * meaning.
 */
using System;

[Serializable]
public enum ItemType : int
{
    NO_INVENTORY = 0,
    MAIN_INVENTORY = 1,
    EQUIPMENT_ALL = 2,
    EQUIPMENT_FRANIS = 3,
    EQUIPMENT_AMELIA = 4,
    GLIDER_WING = 5,
    GLIDER_BODY = 6,
    GLIDER_NET = 7
}
