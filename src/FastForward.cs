/*
 * Holds only an inspector-set fast-forward key and speed; this class reads neither.
 */
using UnityEngine;

public class FastForward : MonoBehaviour {
    public KeyCode FastForwardKey = KeyCode.F;
    public float FastForwardSpeed = 3f;
}
