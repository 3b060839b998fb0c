/*
 * Guard drone with a small state machine. While ARMED it checks every 60 physics steps for a
 * player within 60 units. If one is found, the Shoot coroutine turns it toward the player, drawing
 * an aim line, and fires shotPrefab. AlarmAtPos requests a path, and OnPathComplete switches it to
 * OTW. FixedUpdate then follows the path with Move until the last waypoint, refreshes the player
 * reference and returns to ARMED. All of this runs only while canAct from DroneAStar is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System;

public class GuardDrone : DroneAStar
{

    public enum DroneState
    {
        IDLE,
        OTW,
        ARMED,
        SHOOTING
    }

    /// <summary>
    /// Starting ARMED makes the drone begin polling for the player at once.
    /// </summary>
    DroneState myState = DroneState.ARMED;

    /// <summary>
    /// Counts FixedUpdate calls while ARMED. With the default 0.02 second step, 60 calls are 1.2
    /// seconds.
    /// </summary>
    int counter;


	public float rayLength = 50;
	public Transform origin;
	private Transform destination;
	public bool friendlyFire = true;

    public GameObject shotPrefab;

    LineRenderer lineRenderer;
    Ray ray;

    [NonSerialized]
    public Transform player;

    public override void Awake()
    {
		base.Awake();

        // The player may not exist yet, so this is retried each time a path ends.
        CheckForPlayerTransform();
       

        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetPosition(0, origin.position);

        // The aim line stays hidden until ShootRay turns it on.
        lineRenderer.enabled = false;
    }

    public void AlarmAtPos( Vector3 pos)
    {
		// The path starts at the controller's centre, converted to world space.
		StartPath (transform.TransformPoint(controller.center), pos, OnPathComplete);
    }
    public override void OnPathComplete(Path p)
    {
        base.OnPathComplete(p);

        // Any completed path switches the drone to OTW, even in the middle of a shot, so
        // FixedUpdate starts following it.
        myState = DroneState.OTW;
    }
    public void FixedUpdate()
    {
        if (!canAct) return;

        if (myState == DroneState.ARMED)
        {
            counter++;

            if(counter % 60 == 0)
            {
                CheckForPlayer();
                counter = 0;
            }

            return;

        }
        else if( path != null)
        {
            // currentWaypoint past the last index means the path is finished.
            if (currentWaypoint >= path.vectorPath.Count && myState == DroneState.OTW)
            {
                path = null;
                CheckForPlayerTransform();
                myState = DroneState.ARMED;
                return;
            }

            Move();
        }
    }
    void CheckForPlayer()
    {
        // 3600 is 60 squared, so this tests a distance under 60 units without a square root.
        if((transform.position - player.position).sqrMagnitude < 3600)
        {
            // Shoot sets SHOOTING in its first step, so polling pauses until the shot ends.
            StartCoroutine(Shoot());
        }
    }

    public virtual IEnumerator Shoot()
    {
        myState = DroneState.SHOOTING;
        bool reached = false;
        while(!reached)
        {
            Quaternion startRotation = transform.rotation;
            // Aiming at the drone's own height limits the turn to yaw.
            Vector3 playerPos2D = new Vector3(player.position.x, transform.position.y, player.position.z);

            // LookAt is used only to compute the target rotation; the start rotation is put back
            // right after.
            transform.LookAt(playerPos2D);
            Quaternion targetRotation = transform.rotation;
            transform.rotation = startRotation;

            float rotationSpeed = 3;

            float totalAngle = Vector3.Angle(transform.forward, (playerPos2D - transform.position).normalized);

            // 3 divided by the remaining angle turns about 3 degrees per frame. Example: 30
            // degrees remaining gives 0.1. At 3 degrees or less the factor clamps to 1 and the
            // drone locks on. An angle of 0 divides to infinity, which Min also turns into 1.
            float angleFactor = (1 / totalAngle) * rotationSpeed;

            angleFactor = Mathf.Min(1, angleFactor);

            transform.rotation = Quaternion.Lerp(startRotation, targetRotation, angleFactor);

            ShootRay();

            if (angleFactor >= 1) reached = true;

            yield return new WaitForEndOfFrame();
        }

        //Shoot
        Vector3 instantiationPos = transform.position;
        // The shot spawns at the player's height, 1.5 units in front of the drone.
        instantiationPos.y = player.position.y;

        // Equivalent to friendlyFire || !CheckFriendlyFire. Without friendly fire, the shot is
        // skipped when the first thing ahead is tagged Enemy.
        if ((!friendlyFire && !CheckFriendlyFire(instantiationPos)) || friendlyFire)
        {
            ShootAnim();
            GameObject instance = Instantiate(shotPrefab, instantiationPos + transform.forward * 1.5f, transform.rotation);
            GuardDroneShot gds = instance.GetComponent<GuardDroneShot>();
            gds.initiator = gameObject;

            if (instance == null)
            {
                Debug.Log("Shot is missing");
            }

            // Parenting to the drone's parent keeps the shot from turning with the drone.
            instance.transform.SetParent(transform.parent);
        }
        // The aim line goes out with the shot. Returning to armed lets CheckForPlayer start the
        // next shot, unless an alarm path came in meanwhile and the drone is on its way.
        lineRenderer.enabled = false;
        if (myState == DroneState.SHOOTING) myState = DroneState.ARMED;
    }

    /// <summary>
    /// Override point for a firing animation. The base does nothing.
    /// </summary>
    public virtual void ShootAnim()
    {
        return;
    }

    bool CheckFriendlyFire(Vector3 startPos)
    {
        RaycastHit rch;

        // The ray has no length limit, unlike the aim line.
        if (Physics.Raycast(startPos, transform.forward, out rch))
        {
            if (rch.transform.tag == "Enemy")
            {
                Debug.DrawLine(startPos, rch.point, Color.yellow, 5);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the cached player at once. Otherwise it looks up the Player-tagged object and
    /// returns false if there is none.
    /// </summary>
    public bool CheckForPlayerTransform()
    {
        if(player != null)
        {
            return true;
        }

        GameObject go = GameObject.FindGameObjectWithTag("Player");
        if(go != null)
        {
            player = go.transform;
            return true;
        }
        else
        {
            return false;
        }
    }


     void ShootRay() {

        // Draws only while SHOOTING.
        if (myState == DroneState.SHOOTING)
        {
            if (!lineRenderer.enabled)
            {
                lineRenderer.enabled = true;
            }
            ray.origin = origin.transform.position;
            ray.direction = transform.forward;
            Debug.DrawRay(ray.origin, ray.direction * rayLength, Color.red);
            lineRenderer.enabled = true;

            lineRenderer.SetPosition(0, origin.position);

            RaycastHit hit;

            // The line ends at the first hit within rayLength, or at its full length if nothing is
            // hit.
            if (Physics.Raycast(ray.origin, ray.direction, out hit, rayLength))
            {
                lineRenderer.SetPosition(1, hit.point);
            }
            else
            {
                lineRenderer.SetPosition(1, origin.position + transform.forward * rayLength);
            }
        }
     }
}
