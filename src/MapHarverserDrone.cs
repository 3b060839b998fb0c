/*
 * Runs a scout drone on the map instead of in glider mode. It finds clouds by the Cloud tag, skips
 * any a harvester already occupies, and marks its target occupied when harvesting starts. While in
 * MAP state and not harvesting, it re-picks the nearest free cloud every scanningInterval seconds.
 * On finishing, it teleports the harvested cloud through its CloudMovement and turns its animation
 * and particles off. Re-enabling the object resumes an interrupted harvest or, if the cloud is
 * gone, looks for a new target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Edelweiss.CloudSystem;

public class MapHarverserDrone : ScoutDrone {

    public float scanningInterval;
    float lastScan = 0.0f;

    Animator myAnimator;

    public GameObject harvestParticles;

    public override void Awake()
    {
        base.Awake();
        myAnimator = GetComponentInChildren<Animator>();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Unity stops coroutines when an object is deactivated, so a harvest cut off that way
        // restarts from the beginning here.
        if(myState == HarvestDroneState.HARVESTING && targetCloud != null)
        {
            StartCoroutine(HarvestCloud());
        }
        else if (myState == HarvestDroneState.HARVESTING && targetCloud == null)
        {
            myState = HarvestDroneState.IDLE;
            GetTarget();
        }
    }


    /// <summary>
    /// Overrides the base targeting, which asks the glider model, so map drones never need that
    /// model.
    /// </summary>
    public override void GetTarget()
    {
        targetCloud = GetClosestCloud();

        if (targetCloud != null)
        {
            StartPathToTarget();
        }
        else
        {
            Debug.Log("Target Cloud is null!");
        }
    }

    public override void StartPath(Vector3 startPos, Vector3 endPos, OnPathDelegate callback)
    {
        if (seeker == null)
        {
            Debug.LogWarning("Seeker missing");
        }
        seeker.StartPath(startPos, endPos, callback, 2);
    }

    CS_Cloud GetClosestCloud()
    {
        // Sorts every Cloud-tagged object by squared distance and returns the CS_Cloud child of
        // the first one not occupied. With no tagged objects, or all of them occupied, it logs a
        // warning and returns null.
        List<GameObject> objectList = new List<GameObject>();
        objectList.AddRange(GameObject.FindGameObjectsWithTag("Cloud"));

        objectList.Sort(delegate (GameObject p1, GameObject p2)
        {

            float distance1 = GetDistance(transform.position, p1.transform.position);
            float distance2 = GetDistance(transform.position, p2.transform.position);
            return distance1.CompareTo(distance2);
        });

        foreach (GameObject go in objectList)
        {
            if (!go.GetComponent<CloudMovement>().OccupiedByHarvester)
            {
                return go.GetComponentInChildren<CS_Cloud>();
            }
        }

        Debug.LogWarning("No clouds for Harvester!");

        return null;
    }


    private float GetDistance(Vector3 startPos, Vector3 targetPos)
    {
        return (startPos - targetPos).sqrMagnitude;
    }

    private void StartPathToTarget()
    {
        // Checks occupation again, because OccupyCloud may have run after the cloud was chosen; if
        // it is taken, targeting starts over.
        if (targetCloud != null && !targetCloud.GetComponentInParent<CloudMovement>().OccupiedByHarvester)
        {
            Vector3 startPos = new Vector3(targetCloud.transform.position.x, transform.position.y, targetCloud.transform.position.z); ;
            StartPath(transform.TransformPoint(GetCenter()), startPos, OnPathComplete);
            // Resets the rescan timer, so FixedUpdate's interval counts from this path request.
            lastScan = Time.time;
        }
        else
        {
            GetTarget();
        }
    }


    public override void FinishHarvesting()
    {
        // A cloud removed during the harvest (the desert's reset after a deportation) is not teleported.
        if (targetCloud != null)
            targetCloud.gameObject.GetComponentInParent<CloudMovement>().HarvesterTeleport();
        myAnimator.SetBool("isSucking", false);
        harvestParticles.SetActive(false);
        base.FinishHarvesting();
    }

    /// <summary>
    /// This override has no yield, so its three setup steps run as soon as it is called and only
    /// the returned base enumerator runs as a coroutine.
    /// </summary>
    public override IEnumerator HarvestCloud()
    {
        myAnimator.SetBool("isSucking", true);
        // Marking the cloud occupied makes other map harvesters' GetClosestCloud skip it.
        targetCloud.GetComponentInParent<CloudMovement>().OccupyCloud();
        harvestParticles.SetActive(true);
        return base.HarvestCloud();
    }

    
    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // With an interval of 5 and a last scan at 10 s, the drone retargets at 15 s, possibly
        // switching to a nearer free cloud partway along its path.
        if(Time.time >= lastScan + scanningInterval && myState != HarvestDroneState.HARVESTING && gameMasterModel.GameState == GameMasterModel.GameStates.MAP)
        {
            GetTarget();
        }
    }
}
