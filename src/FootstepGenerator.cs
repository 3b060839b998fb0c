/*
 * Spawns footprint prefabs at either foot and groups them under one scene object named StepParent,
 * found or created in Start. It listens to game state changes and destroys every footprint on a
 * change, except across a pause-like state and the return to MAP.
 */
using UnityEngine;

// Generates footsteps for Gavler

public class FootstepGenerator : GameStatusListenerMono
{
    public bool activation;
    public GameObject footstep;
    public GameObject stepParent;
    public Transform parentTransform;
    public Transform leftFootTransform;
    public Transform rightFootTransform;
    private bool returnFromPause;
    public void Start()
    {
        stepParent = GameObject.Find("StepParent");

        if (stepParent == null)
        {
            GameObject tempGameObj = new GameObject();
            tempGameObj.name = "StepParent";
            stepParent = tempGameObj;
        }

        SetupGameStatusListener(GetScripts.GetGameMasterModel());

    }
    /// <summary>
    /// Example: MAP to PAUSE sets the flag and keeps the steps; PAUSE back to MAP clears it and
    /// keeps them; any other change destroys them all.
    /// </summary>
    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.EVENT || newState == GameMasterModel.GameStates.PAUSE ||
            newState == GameMasterModel.GameStates.PRE_GLIDER || newState == GameMasterModel.GameStates.INVENTORY)
        {
            returnFromPause = true;
            return;
        }

        // If Pause is used (Walking isn't a good idea then!), don't delete the steps
        if (returnFromPause && newState == GameMasterModel.GameStates.MAP)
        {
            returnFromPause = false;
            return;
        }

        // Iterating from the last child down keeps each index valid during removal.
        for (int i = stepParent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(stepParent.transform.GetChild(i).gameObject);
        }

        returnFromPause = false;
    }

    public new void OnDestroy()
    {
        TearDownGameStatusListener();
    }

    /// <summary>
    /// 0 uses the left foot, 1 the right, and anything else only prints; nothing spawns while
    /// activation is false. Each step takes the parent's rotation.
    /// </summary>
    public void placeFootStep(int leftright)
    {
        if (activation)
        {
            if (leftright == 0)
            {
                GameObject tempStep = Instantiate(footstep, leftFootTransform.position, parentTransform.rotation);
                tempStep.transform.parent = stepParent.transform;
            }
            else if (leftright == 1)
            {
                GameObject tempStep = Instantiate(footstep, rightFootTransform.position, parentTransform.rotation);
                tempStep.transform.parent = stepParent.transform;
            }
            else
            {
                print("Object has more than 2 feet?");
            }
        }
    }
}
