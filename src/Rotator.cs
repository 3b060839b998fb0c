/*
 * Turns the object by targetRotation degrees on every physics step, a fixed rotation per step.
 */
using UnityEngine;
public class Rotator : MonoBehaviour
{
    public Vector3 targetRotation;

    void FixedUpdate ()
    {
        transform.Rotate (targetRotation);
    }
}
