/*
 * Moves a menu cloud by movementVector every physics step and, once x reaches 1600, jumps it back
 * to x −1600 with y and z kept.
 */
using Cinemachine;
using Cinemachine.Utility;
using SimpleMan.Extensions;
using UnityEngine;

public class MainMenuClouds : MonoBehaviour
{
    public Vector3 movementVector;

    private void FixedUpdate()
    {
        if (transform.position.x >= 1600)
        {
            Vector3 target = new Vector3(-1600, transform.position.y, transform.position.z);
            transform.position = target;
        }

        Vector3 t = transform.position + movementVector;
        transform.position = t;
    }
}
