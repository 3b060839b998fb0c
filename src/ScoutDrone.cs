/*
 * Steers a pathfinding drone to one cloud at a time and removes its particles. It asks the glider
 * model for the cloud closest to itself and plans a level path there. When the path ends within 7
 * horizontal units, it enters HARVESTING. Harvesting plays a looping sound and sorts the cloud's
 * particles, then deletes one every 0.1 seconds. It then goes back to IDLE and targets the next
 * cloud, so the drone cycles until no cloud is returned. In glider mode the claimed cloud is
 * removed from the model's list, so other drones using that list are not given it.
 */
using System.Collections;
using Edelweiss.CloudSystem;
using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

public class ScoutDrone : DroneAStar
{
    /// <summary>
    /// The values are set explicitly and skip 1.
    /// </summary>
    public enum HarvestDroneState
    {
        IDLE = 0,
        SEARCHING = 2,
        HARVESTING = 3
    }

    //Information about target cloud
    [System.NonSerialized]
    public CS_Cloud targetCloud;

    //The Model of the Glider Manager
    GliderGameManagerModel ggmm;

    Enemy enemyComponent;

    public GameObject vortexParticle;

    GameObject particleEffect;

    [System.NonSerialized]
    public HarvestDroneState myState;

    public AudioClip callHelpAudio;
    public AudioClip suckingAudio;

    /// <summary>
    /// Sets the glider model used for targeting and cloud removal; the GLIDER checks elsewhere skip
    /// it when it is absent.
    /// </summary>
    public void StartScout(GliderGameManagerModel ggmm)
    {
        this.ggmm = ggmm;
        GetTarget();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public virtual void GetTarget()
    {
        targetCloud = ggmm.GetClosestCloud(transform.position);

        if (targetCloud != null)
        {
            // Targets the cloud's x and z at the drone's own height.
            Vector3 startPos = new Vector3(targetCloud.transform.position.x, transform.position.y, targetCloud.transform.position.z); ;
            StartPath(transform.TransformPoint(controller.center), startPos, OnPathComplete);
        }
        else
        {
            Debug.Log("Target Cloud is null!");
        }

    }


    /// <summary>
    /// SEARCHING begins only when a computed path returns, and it is the only state in which
    /// FixedUpdate checks for arrival.
    /// </summary>
    public override void OnPathComplete(Pathfinding.Path p)
    {
        base.OnPathComplete(p);
        myState = HarvestDroneState.SEARCHING;
    }

    //Kontrolliert den Gesamtvorgang der Wolkeninhalation
    public virtual IEnumerator HarvestCloud()
    {

        AudioSource myAudio = AudioManagerModel.Current.Play(suckingAudio, transform, AudioManagerModel.AudioType.SFX3D, true);
        // The looping clip's object is kept so it can be destroyed when harvesting ends, which
        // stops the sound.
        GameObject myAudioObject = myAudio.GetComponent<Transform>().gameObject;

        if (ggmm != null && gameMasterModel.GameState == GameMasterModel.GameStates.GLIDER)
        {
            ggmm.RemoveCloud(targetCloud);
        }
     
        CloudHarvest harvestManager = targetCloud.transform.GetComponentInChildren<CloudHarvest>();
        List<KeyValuePair<int, Vector2>> particleIndexes = harvestManager.CloudParticles;

        // Orders the entries returned by CloudParticles by ascending squared distance from the
        // drone.
        particleIndexes.Sort(delegate (KeyValuePair<int, Vector2> p1, KeyValuePair<int, Vector2> p2)
        {

            float distance1 = GetDistance(transform.position, transform.TransformPoint(targetCloud.ParticleAt(p1.Key).position));
            float distance2 = GetDistance(transform.position, transform.TransformPoint(targetCloud.ParticleAt(p2.Key).position));
            return distance1.CompareTo(distance2);
        }); 

        // The vortex effect is created only when a child named GraphicParent exists, and it is
        // turned toward the cloud in the horizontal plane.
        Transform graphicParent = transform.Find("GraphicParent");

        if (graphicParent != null)
        {
            particleEffect = Instantiate(vortexParticle, graphicParent.position, Quaternion.identity);
            particleEffect.transform.SetParent(graphicParent);
            particleEffect.transform.LookAt(new Vector3(targetCloud.transform.position.x, particleEffect.transform.position.y, targetCloud.transform.position.z));
        }
  
        if(particleIndexes.Count > 0)
        {
            // Walking backwards from the sorted end removes the nearest particles first; the checks
            // guard against the list shrinking and the cloud being removed during the waits.
            for (int i = particleIndexes.Count - 1; i >= 0; i--)
            {
                while (!canAct)
                {
                    yield return new WaitForEndOfFrame();
                }

                if (i < particleIndexes.Count && targetCloud != null)
                {
                    harvestManager.RemoveParticle(particleIndexes[i]);
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }



        // The cloud may have been destroyed during the waits, so the leftover check runs only if
        // it still exists.
        if (targetCloud != null)
            CheckFinishedCloud(targetCloud);

        if(particleEffect != null)
        {
            Destroy(particleEffect);
        }

        Destroy(myAudioObject);
        FinishHarvesting();
    }

    /// <summary>
    /// Retargets right away, so a drone with a model keeps cycling from cloud to cloud.
    /// </summary>
    public virtual void FinishHarvesting() {
        myState = HarvestDroneState.IDLE;
        GetTarget();
    }

    private float GetDistance(Vector3 startPos, Vector3 targetPos)
    {
        return (startPos - targetPos).sqrMagnitude;
    }

    public virtual void FixedUpdate()
    {
        if (!canAct)
        {
            // isMoving makes StopMoving run once per pause instead of every physics step.
            if (isMoving)
            {
                StopMoving();
                isMoving = false;
            }
            return;
        }

        if (path == null)
        {
            //We have no path to move after yet
            return;
        }

        // Arrival means the waypoints are used up while SEARCHING. In glider mode with a model,
        // the drone retargets if it is more than 7 units away (49 = 7 squared) or if the cloud is
        // gone from the model's list; in other cases only the distance counts. At 5 units (25) it
        // harvests.
        if (currentWaypoint >= path.vectorPath.Count && myState == HarvestDroneState.SEARCHING)
        {
            StopMoving();

            path = null;
            Vector3 distanceVector = new Vector3(targetCloud.transform.position.x, transform.position.y, targetCloud.transform.position.z) - transform.position;
            if (gameMasterModel.GameState == GameMasterModel.GameStates.GLIDER && ggmm != null)
            {
                if (distanceVector.sqrMagnitude > 49.0f || !ggmm.HasCloud(targetCloud))
                {
                    if (ggmm.HasCloud(targetCloud))
                    {
                        ggmm.RemoveCloud(targetCloud);
                    }
                    GetTarget();
                    return;
                }
            }
            else if (distanceVector.sqrMagnitude > 49.0f)
            {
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

 
    /// <summary>
    /// Marks the drone as moving, so a later pause knows to stop it.
    /// </summary>
    public override void Move()
    {
        base.Move();
        isMoving = true;
    }


    //Logging output if particles of the cloud are not scaled to zero
    private void CheckFinishedCloud(CS_Cloud testCloud)
    {
        // Warns for each particle whose size is still non-zero after harvesting.
        for (int i = 0; i < testCloud.ParticleCount; i++)
        {
            if (testCloud.ParticleAt(i).size != Vector2.zero)
            {
                Debug.LogWarning("Particle " + i + " of " + testCloud.ParticleCount + " is not scaled to zero!");
            }
        }
    }

    /// <summary>
    /// Asks the glider model for a guard drone at this drone's position and plays the call sound.
    /// </summary>
    public void CallHelp()
    {
        ggmm.RequestGuardDrone(transform.position);
        AudioManagerModel.Current.Play(callHelpAudio, transform, AudioManagerModel.AudioType.SFX3D);
    }


}
