/*
 * In the map or tutorial state, copies the target's position to the player movement script once
 * every updateInterval seconds of physics time. The interval is reset from baseUpdateInterval each
 * time the component is enabled.
 */
using System;
using UnityEngine;

public class TargetUpdater : GameStatusListenerMono
{
    [NonSerialized]
    public float updateInterval;
    public float baseUpdateInterval;

    public DesertPlayerMovement dpm;
    public Transform target;
    private bool isActive;
    private float updateCounter = 0.0f;

    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
    }
    public void OnEnable()
    {
        this.updateInterval = baseUpdateInterval;
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        //scout only available in map screen and tutorial
        if (newState == GameMasterModel.GameStates.MAP ||
            newState == GameMasterModel.GameStates.TUTORIAL)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }
    }

    public virtual void FixedUpdate()
    {
        if (isActive)
        {
            // With an interval of 0.5 and a 0.02 fixed step, an update comes after about 25 active
            // steps. The counter is reset and then incremented in the same step, so the next wait
            // starts at 0.02. While inactive, the counter pauses rather than resetting.
            if (updateInterval <= updateCounter)
            {
                UpdateTarget();
                updateCounter = 0.0f;
            }
            updateCounter += Time.fixedDeltaTime;
        }
    }

    public void UpdateTarget()
    {
        dpm.SetPosition(target.position);
    }
}
