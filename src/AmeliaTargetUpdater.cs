/*
 * Uses the base update interval while dpmFrancisco walks and idleUpdateInterval while it stands,
 * assigning only on change. It then runs the base physics step and turns the object by
 * rotationSpeed degrees about its local Y axis.
 */
using SimpleMan.Extensions;
using UnityEngine;

public class AmeliaTargetUpdater : TargetUpdater
{
    public float rotationSpeed;
    public DesertPlayerMovement dpmFrancisco;
    public float idleUpdateInterval;

    public override void FixedUpdate()
    {
        if (dpmFrancisco.isWalking && updateInterval != baseUpdateInterval)
        {
            updateInterval = baseUpdateInterval;
        }
        else if (!dpmFrancisco.isWalking && updateInterval != idleUpdateInterval)
        {
            updateInterval = idleUpdateInterval;
        }
        base.FixedUpdate();
        transform.Rotate(new Vector3(0, rotationSpeed, 0), Space.Self);
    }
}
