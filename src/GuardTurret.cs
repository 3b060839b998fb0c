/*
 * A guard drone that also fires its turret animator's CanShoot trigger on each shot.
 */
using UnityEngine;


public class GuardTurret : GuardDrone
{

    public Animator turretAnimator;

    public new void Start()
    {
        if (CheckForPlayerTransform())
        {
            canAct = true;
        }
        friendlyFire = false;
    }

    public override void ShootAnim()
    {
        base.ShootAnim();
        turretAnimator.SetTrigger("CanShoot");
    }
}
