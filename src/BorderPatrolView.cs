using Pathfinding;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrol agent built on the A* controller. StartRoaming builds the Model, and canAct then follows
/// whether the game is on the MAP state. StartPathToTarget draws a target; if it lies more than 45
/// degrees off the heading, the agent first turns in place toward the nearer side while bobbing its
/// model, and only then requests a path. FixedUpdate follows the path with Move and draws a new
/// target after the last waypoint. It calls StopMoving once whenever acting is switched off.
/// </summary>
public class BorderPatrolView : AStarController
{
    /// <summary>
    /// True while the agent rotates in place before a path is requested.
    /// </summary>
    private bool turnmode;
    private Vector3 targetPosition;
    
    /// <summary>
    /// Fixed when the target is chosen; the turn compares the heading with this vector, not with a
    /// fresh direction from the current position.
    /// </summary>
    private Vector3 targetVector;
    private float angleBetweenTargets;
    private bool leftright = true;
    //Bool damit man erst ausweichen und danach wieder die hopsende Bewegung ausführen kann.
    private bool zweiPunkt;
  
    //Standardgeschwindigkeit.
    private float angularSpeed = 25f; //Geschwindigkeit, die immer genommen wird, wenn der Spieler nicht im Weg steht.
    
    //Ausweichoffsetbedingungen.
    private float hardcoreAngle = 5f ;
    //1 mehr oder weniger offset beim Ausweichen.
    private float maxminOffset = 2;
    //Standardmäßig, wenn zweijo angschaltan sein soll.
    private float standardOffset = 2f;
    //Der Pilotenoffset, der für das Folgen eines Pathes gebraucht wird.
    private float modelOffset = 2f;
    //Animationsparameter, Höhe des Bogens über dem rennenden Man.
    private float amplitude = 0.75f;
    public Transform modelTransform;
    //Animationsvarible, an Framearray orientiert.
    private float framestart;
    //Bool checking if AI is moving. Otherwise we will Stopmoving.
    private bool isMoving;

    public BorderPatrolModel Model { get; private set; }

    public void Awake()
    {
        Setup();
    }

    public void StartRoaming(KeyValuePair<Vector2, Vector2> borders)
    {
        Model = new BorderPatrolModel(this, gameMasterModel, borders);

        if (gameMasterModel.GameState == GameMasterModel.GameStates.MAP)
        {
            canAct = true;
        } else
        {
            canAct = false;
        }
        StartPathToTarget();
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        Model = null;
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.MAP)
        {
            canAct = true;
        }
        else
        {
            canAct = false;
        }
    }

    public void StartPathToTarget()
    {
        targetPosition = Model.CalculateNextTarget();
        targetPosition.y = transform.position.y;

        targetVector = targetPosition - transform.position;
        // Overwrites the field's initial 5, so both entering and leaving turn mode use 45 degrees.
        hardcoreAngle = 45f;
        angleBetweenTargets = Vector3.Angle(transform.forward, targetVector);

        if (angleBetweenTargets>hardcoreAngle)
        {
            // Whichever point, one unit to the right or one unit to the left, is closer to the
            // target decides the turn. Closer on the right sets leftright, which rotates by
            // positive Y angles, that is clockwise seen from above.
            if (Vector3.SqrMagnitude(targetPosition - (transform.position + transform.right))
                < Vector3.SqrMagnitude(targetPosition - (transform.position - transform.right)))
            {
                leftright = true;
            } else
            {
                leftright = false;
            }
            
            // The physics time is the phase origin of the bob sine, so the wobble always starts at
            // the standard offset.
            framestart = Time.fixedTime;

            zweiPunkt = true;
            turnmode = true;
            print(angleBetweenTargets);
        }
        else
        {
            StartPath(transform.TransformPoint(GetCenter()), targetPosition, OnPathComplete);
        }
    } 

    /// <summary>
    /// Counts only while the agent can act. The model's static event fires, and the stored
    /// CurrentDeportationsNumber goes up by one and is passed to Steam.
    /// </summary>
    public void StartDeportation()
    {
        if (canAct)
        {
            Model.StartDeportation();
            int deportNr = PlayerPrefs.GetInt("CurrentDeportationsNumber");
            deportNr++;
            PlayerPrefs.SetInt("CurrentDeportationsNumber", deportNr);
            SteamScript steamScript = GetScripts.GetSteamScript();
            if (steamScript != null)
            {
                steamScript.onDeportation(deportNr);
            }
        }
    }

    public void FixedUpdate()
    {
        if (!canAct)
        {
            // isMoving makes StopMoving run once per pause rather than on every physics step.
            if (isMoving)
            {
                StopMoving();
                isMoving = false;
            }
            
            return;
        }
        if (!turnmode)
        {
            //Wabbel Offset Animation.
            if (zweiPunkt)
            {
                // The sine runs at amplitude cycles per second, so with 0.75 one cycle lasts about
                // 1.33 s and the offset swings between 0 and 4 around the standard 2.
                float AnimOffset = standardOffset + (maxminOffset * Mathf.Sin((Time.fixedTime - framestart)
                    * 2 * Mathf.PI * amplitude));
                modelTransform.localPosition = new Vector3(modelTransform.localPosition.x
                    , modelTransform.localPosition.y, AnimOffset);
                // The bob ends only when a step lands within 0.05 of the standard offset; the
                // offset is then snapped to exactly 2.
                if (AnimOffset < standardOffset + 0.05f && AnimOffset > standardOffset - 0.05f)
                {
                    zweiPunkt = false;
                    modelTransform.localPosition = new Vector3(modelTransform.localPosition.x
                    , modelTransform.localPosition.y, standardOffset);
                }
            }

            if (path == null)
            {
                return;
            }

            // Past the last waypoint the agent stops and draws a new target, which may start
            // another turn.
            if (currentWaypoint >= path.vectorPath.Count)
            {
                StopMoving();
                StartPathToTarget();
                return;
            }

            Move();
        }
        else
        {
            if (leftright)
            {
                transform.Rotate(0, angularSpeed * Time.fixedDeltaTime, 0);
            }
            else
            {
                transform.Rotate(0, -angularSpeed * Time.fixedDeltaTime, 0);
            }

            if (zweiPunkt)
            {
                //Hüpfanimation
                float AnimOffset = standardOffset + (maxminOffset * Mathf.Sin((Time.fixedTime - framestart) * 2
                    * Mathf.PI * amplitude));
                modelTransform.localPosition = new Vector3(modelTransform.localPosition.x
                    , modelTransform.localPosition.y, AnimOffset);
            }

            angleBetweenTargets = Vector3.Angle(transform.forward, targetVector);

            // Turning ends once the heading is within 45 degrees of targetVector; the path then
            // starts from the current centre.
            if (angleBetweenTargets < hardcoreAngle)
            {
                turnmode = false;
                StartPath(transform.TransformPoint(GetCenter()), targetPosition, OnPathComplete);
            }
        }
    }

   public override void Move()
    {
        base.Move();
        isMoving = true;
    }
}
