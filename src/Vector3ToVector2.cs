/*
 * Drops z, keeping x and y as a Vector2.
 */
using UnityEngine;

public static class Vector3ToVector2
{
    public static Vector2 returnVector2(Vector3 inputVector)
    {
        Vector2 tmpVector = new Vector2(inputVector.x, inputVector.y);
        return tmpVector;
    }
}
