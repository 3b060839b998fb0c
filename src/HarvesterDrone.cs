/*
 * Steers a pathfinding drone to a cloud taken from the glider model and then empties every cloud
 * still listed there. When it arrives within 15 horizontal units, it pools the particles of all
 * listed clouds and removes them from the model. It sorts them by distance and deletes them one by
 * one while pulling the cloud objects toward itself. Once its build-up sound ends, it also starts
 * pulling the player every physics step. Its state runs from ROAMING while travelling to
 * HARVESTING and then IDLE. StartHarvester must be called first, since FixedUpdate does nothing
 * until a path exists.
 */
using System.Collections;
using System.Collections.Generic;
using Edelweiss.CloudSystem;
using UnityEngine;

public class HarvesterDrone : DroneAStar
{
    public enum HarvestDroneState
    {
        IDLE,
        ROAMING,
        HARVESTING
    }
    /// <summary>
    /// Only ROAMING lets FixedUpdate treat the end of a path as arrival; in IDLE the drone stays
    /// still once its path is gone.
    /// </summary>
    HarvestDroneState myState;

    //Target Ressources
    CS_Cloud targetCloud;

    //The Model of the Glider Manager
    GliderGameManagerModel ggmm;



    public GameObject harvestObject;
    GameObject player;
    PlayerMovementPhysBoosts playerScript;

    public AudioClip harvestingBuildUp;
    public AudioClip harvestingLoop;

    /// <summary>
    /// Entry point; stores the model and requests the first path.
    /// </summary>
    public void StartHarvester(GliderGameManagerModel ggmm)
    {
        this.ggmm = ggmm;
        GetTarget();
    }

    private void GetTarget()
    {
        // Closeness is measured from the world origin, not from this drone's position.
        targetCloud = ggmm.GetClosestCloud(Vector3.zero);
        if (targetCloud != null)
        {
            // The goal takes the cloud's x and z but the drone's own height, so the path stays
            // level.
            Vector3 startPos = new Vector3(targetCloud.transform.position.x, transform.position.y, targetCloud.transform.position.z); ;
            StartPath(transform.TransformPoint(controller.center), startPos, OnPathComplete);
        }
        else 
        {
            Debug.Log("Target Cloud is null!");
        }
   
    }


    /// <summary>
    /// The state changes only when the pathfinder returns, so arrival checks begin after a path
    /// exists.
    /// </summary>
    public override void OnPathComplete(Pathfinding.Path p)
    {
        base.OnPathComplete(p);
        myState = HarvestDroneState.ROAMING;
    }

    //Kontrolliert den Gesamtvorgang der Wolkeninhalation
    IEnumerator HarvestCloud()
    {
        List<CloudParticleContainer> particleList = new List<CloudParticleContainer>();
        // This is the model's own list, so RemoveCloud below shrinks it during the loop; walking
        // backwards keeps the remaining indices valid.
        List<CS_Cloud> cloudList = ggmm.GetCloudList;
        List<Transform> cloudTransforms = new List<Transform>();
        Animator myAnimator = GetComponentInChildren<Animator>();
        myAnimator.SetBool("isSucking", true);

     
        for (int j = cloudList.Count - 1; j >= 0; j--)
        {
            cloudTransforms.Add(cloudList[j].transform);

            CloudHarvest cloudHarvester = cloudList[j].transform.GetComponent<CloudHarvest>();
            List<KeyValuePair<int, Vector2>> les = cloudHarvester.CloudParticles;


            for (int i = les.Count - 1; i >= 0; i--)
            {
                particleList.Add(new CloudParticleContainer(cloudHarvester, les[i]));
            }

         
            ggmm.RemoveCloud(cloudList[j]);
        }

        // Sorted by ascending squared distance; particle positions are converted to world space
        // with their own cloud's transform.
        particleList.Sort(delegate (CloudParticleContainer p1, CloudParticleContainer p2)
        {
            CloudParticle particle1 = p1.CloudHarvester.GetCloud.ParticleAt(p1.ParticleInfo.Key);
            CloudParticle particle2 = p2.CloudHarvester.GetCloud.ParticleAt(p2.ParticleInfo.Key);

            // Particle positions are local to their cloud.
            float distance1 = GetDistance(transform.position, p1.CloudHarvester.transform.TransformPoint(particle1.position));
            float distance2 = GetDistance(transform.position, p2.CloudHarvester.transform.TransformPoint(particle2.position));
            return distance1.CompareTo(distance2);
        });

        if(particleList.Count > 0)
        {
            AudioManagerModel.Current.Play(harvestingBuildUp, transform, AudioManagerModel.AudioType.SFX3D, false);
            // StartSucking is delayed by the build-up clip's length, so the looping sound and the
            // pull on the player begin when the build-up ends.
            Invoke("StartSucking", harvestingBuildUp.length);

            // Going from the end of the ascending sort removes the farthest particle first. Each
            // step waits while the drone cannot act.
            for (int i = particleList.Count - 1; i >= 0; i--)
            {
                while (!canAct)
                {
                    yield return new WaitForEndOfFrame();
                }
          
                // Skips particles whose CloudHarvest has been destroyed meanwhile.
                if (particleList[i].CloudHarvester != null && i < particleList.Count)
                {
                    particleList[i].CloudHarvester.RemoveParticle(particleList[i].ParticleInfo);           
                    // Each removal also moves every gathered cloud a small step, and the
                    // 0.02-second wait paces removals to about 50 per second.
                    SuckClouds(cloudTransforms);               
                    yield return new WaitForSeconds(0.02f);
                }         
            }
        }
        // The SuckPlayer coroutine started by StartSucking keeps running after this point.
        myState = HarvestDroneState.IDLE;
    }



    private void StartSucking()
    {
       AudioManagerModel.Current.Play(harvestingLoop, transform, AudioManagerModel.AudioType.SFX3D, true);
        StartCoroutine(SuckPlayer());
    }

    /// <summary>
    /// Squared length avoids a square root, which is enough for the ordering and threshold
    /// comparisons that use it.
    /// </summary>
    private float GetDistance(Vector3 startPos, Vector3 targetPos)
    {
        return (startPos - targetPos).sqrMagnitude;
    }

    //Saugt alle im Segment verbliebenen Wolken ein, bis sie fast den Drohnen-Positionsvektor erreichen
    private void SuckClouds(List<Transform> cloudTransforms)
    {
        foreach (Transform cloud in cloudTransforms)
        {
            Vector3 dronePos = new Vector3(transform.position.x, cloud.position.y, transform.position.z);
            Vector3 distanceVector = cloud.position - dronePos;
  
            // Clouds stop approaching at 7 horizontal units, since 49 is 7 squared. Farther clouds
            // move toward the drone at 2 units per second scaled by deltaTime, measured at the
            // cloud's own height.
            if (distanceVector.sqrMagnitude > 49.0f)
            {
                Vector3 newPos = cloud.position - (distanceVector.normalized) * Time.deltaTime * 2f;
                cloud.position = newPos;           
            }
        }
    }

    IEnumerator SuckPlayer()
    {
        // The player and its movement script are fetched once and reused for every later step.
        if(player == null)
        {
            player = ggmm.GetPlayer;
            playerScript = player.GetComponent<PlayerMovementPhysBoosts>();
        }
           
        harvestObject.SetActive(true);

        // Loops once per physics step until the coroutine is stopped or the object is disabled; it
        // only pauses its pull while canAct is false.
        while (true)
        {
          
            if (canAct)
            {
           
                Vector3 distanceVector = transform.position - player.transform.position;
                float strength;
          
                // Pulls only within 70 units, comparing squared distance with 4900. The easing
                // input is the squared distance against that same 4900 range.
                if (distanceVector.sqrMagnitude < Mathf.Pow(70.0f, 2.0f))
                {
                    strength = Interpolate.EaseOutQuad(70.0f, -70.0f, distanceVector.sqrMagnitude, Mathf.Pow(70.0f, 2.0f));
                    playerScript.HarvesterSucking(distanceVector.normalized, strength);
                }
                
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Does nothing until the drone may act and has a path. When the waypoints run out while
    /// ROAMING, it checks the horizontal gap to the target cloud; otherwise it keeps moving.
    /// </summary>
    public void FixedUpdate()
    {
        if (!canAct)
        {
            return;
        }

        if (path == null)
        {
            return;
        }

        if (currentWaypoint >= path.vectorPath.Count && myState == HarvestDroneState.ROAMING)
        {
            // Clearing the path makes this arrival branch run once per path.
            path = null;
            Vector3 distanceVector = new Vector3(targetCloud.transform.position.x, transform.position.y, targetCloud.transform.position.z) - transform.position;
            // 225 is 15 squared. At 12 units (144) the drone harvests; at 20 (400) it drops that
            // cloud from the model and picks a new target.
            if (distanceVector.sqrMagnitude > 225.0f)
            {
                if (ggmm.HasCloud(targetCloud))
                {
                    ggmm.RemoveCloud(targetCloud);
                }
                GetTarget();
                return;
            }

            myState = HarvestDroneState.HARVESTING;
            StartCoroutine(HarvestCloud());
        }
        else
        {
            Move();
        }
    }

}

/// <summary>
/// Pairs a particle entry with the CloudHarvest that owns it, so the pooled and sorted list can
/// still reach each particle's cloud.
/// </summary>
public class CloudParticleContainer
{
    public CloudParticleContainer(CloudHarvest cloudHarvester, KeyValuePair<int, Vector2> particleInfo)
    {
        CloudHarvester = cloudHarvester;
        ParticleInfo = particleInfo;
    }

    public CloudHarvest CloudHarvester
    {
        get;
        private set;
    }

    public KeyValuePair<int, Vector2> ParticleInfo
    {
        get;
        private set;
    }
}
