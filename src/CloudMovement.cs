/*
 * Map cloud that drifts with the wind and lets the player start the glider game. Awake gives the
 * cloud renderer the Sun transform, registers for game-state changes, and creates a hidden
 * activator button under the chosen UI's clouds panel, wired to StartGliderGame. Activate supplies
 * the wind and borders; before that call, FixedUpdate only positions the button. Once active, the
 * cloud moves on the map unless a harvester occupies it, and it wraps around the border rectangle.
 * OccupyCloud halts it, and HarvesterTeleport later drops it at a random off-screen spot and
 * restores it.
 */
using Cinemachine.Utility;
using Edelweiss.CloudSystem;
using SimpleMan.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CloudMovement : GameStatusListenerMono 
{
    private static bool portHorizontal = false;
    IGameMasterModel gmm;

    private bool isMoving;
    private bool isActive;

    public int CloudType { get; set; }

    public Vector3 windDirection;
    public bool OccupiedByHarvester { get; private set; }
    /// <summary>
    /// Key holds the low x and z and Value the high x and z; a Vector2's y is used as world z.
    /// </summary>
    public KeyValuePair<Vector2, Vector2> cloudZoneBorders;
    public GameObject cloudActivatorButtonPrefab;
    public GameObject cloudActivatorButtonPrefabPhoneUI;
    private GameObject activatorButton;

    public static event Action OnCloudToGlider;

    public void Activate(Vector3 direction, KeyValuePair<Vector2, Vector2> borders)
    {
        windDirection = direction;
        cloudZoneBorders = borders;
        OccupiedByHarvester = false;
        isActive = true;
    }

    public void Awake()
    {
        CS_Cloud myCloud = GetComponentInChildren<CS_Cloud>();
        Transform sun = GameObject.FindGameObjectWithTag("Sun").transform;
        myCloud.Sun = sun;

        gmm = GetScripts.GetGameMasterModel();

        SetupGameStatusListener(gmm);

        if (gmm.CheckIfPhoneUI())
        {
            activatorButton = Instantiate(cloudActivatorButtonPrefabPhoneUI, GetScripts.GetGameMasterView().getChosenUI().myCloudsButtonsPanel.transform);
        }
        else
        {
            activatorButton = Instantiate(cloudActivatorButtonPrefab, GetScripts.GetGameMasterView().getChosenUI().myCloudsButtonsPanel.transform);
        }
        
        activatorButton.SetActive(false);

        activatorButton.transform.Find("CloudActivatorButton").gameObject.GetComponent<Button>().onClick.AddListener(StartGliderGame);
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
        // The button lives under the UI panel, not under the cloud, so it has to be destroyed
        // here.
        GameObject.Destroy(activatorButton);
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        // Move only on the map and if not occupied
        if (newState == GameMasterModel.GameStates.MAP && !OccupiedByHarvester)
        {
            isMoving = true;
        } else
        {
            isMoving = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Runs on every physics step the player stays inside, so the button comes back once the
        // harvester leaves and hides while the cloud is occupied.
        if (other.gameObject.tag == "Player" && !OccupiedByHarvester)
        {
            activatorButton.SetActive(true);
        } else if (OccupiedByHarvester)
        {
            activatorButton.SetActive(false);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            activatorButton.SetActive(false);
        }
    }

    private void StartGliderGame()
    {
        // && binds tighter than ||, so in the TUTORIAL state the glider checks are skipped;
        // CanSwitchState is still required below.
        if (!gmm.IsGliderDead && gmm.IsGliderComplete && gmm.GameState == GameMasterModel.GameStates.MAP || gmm.GameState == GameMasterModel.GameStates.TUTORIAL)
        {   
            if (OnCloudToGlider != null && gmm.CanSwitchState)
            {
                OnCloudToGlider();
                // Destroying the cloud also removes its button through OnDestroy.
                Destroy(gameObject);
            } 
        }
    }

    void FixedUpdate()
    {
        if (!isActive)
        {
            UpdateButtonPosition();
            return;
        }

        if (isMoving)
        {
            // Translate works in local space by default, so each step moves the cloud by 0.03 of
            // windDirection along its own axes.
            transform.Translate(windDirection * 0.03f);
        }

        Vector3 target = transform.position;
        bool teleport = false;
        
        // Only the first crossed border is handled per step. Leaving past the low x puts the cloud
        // on the high x with z unchanged, so a corner takes two steps.
        if (transform.position.x < cloudZoneBorders.Key.x)
        {
            target.x = cloudZoneBorders.Value.x;
            teleport = true;
        } else if (transform.position.x > cloudZoneBorders.Value.x)
        {
            target.x = cloudZoneBorders.Key.x;
            teleport = true;
        } else if (transform.position.z < cloudZoneBorders.Key.y)
        {
            target.z = cloudZoneBorders.Value.y;
            teleport = true;
        } else if (transform.position.z > cloudZoneBorders.Value.y)
        {
            target.z = cloudZoneBorders.Key.y;
            teleport = true;
        }

        if (teleport)
        {
            Teleport(target);
        }
        UpdateButtonPosition();
    }

    public void HarvesterTeleport()
    {
        Vector3 target = transform.position;
        bool tryteleport = true;
        // Keeps drawing positions until the collider's bounds lie outside the main camera's
        // frustum, so the cloud does not reappear in view.
        while (tryteleport)
        {
            target.z = UnityEngine.Random.Range(cloudZoneBorders.Key.y, cloudZoneBorders.Value.y);
            target.x = UnityEngine.Random.Range(cloudZoneBorders.Key.x, cloudZoneBorders.Value.x);
            Teleport(target);
            tryteleport = CheckTeleportIntoCamera();
        }

        ResetCloud();
        OccupiedByHarvester = false;

        // Movement resumes only on the map; in other states the next state change decides.
        if (gmm.GameState == GameMasterModel.GameStates.MAP)
        {
            isMoving = true;
        }
    }

    public void OccupyCloud()
    {
        isMoving = false;
        OccupiedByHarvester = true;
    }

    private void ResetCloud()
    {
        CloudHarvest myHarvester = GetComponentInChildren<CloudHarvest>();
        if (myHarvester == null)
        {
            UnityEngine.Debug.LogWarning("Can't find CloudHarvest from CloudMovement");
            return;
        }
        myHarvester.RestoreCloud();
    }

    private void Teleport(Vector3 targetPos)
    {
        transform.position = targetPos;
    }

    private bool CheckTeleportIntoCamera()
    {
        Plane[] planes;
        Collider col;
        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        col = GetComponent<Collider>();
        if (GeometryUtility.TestPlanesAABB(planes, col.bounds))
        {
            return true;
        }
        return false;
    }

    public void UpdateButtonPosition()
    {
        // Places the button over a point 40 units above the cloud, projected to the screen.
        activatorButton.transform.position = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0,40,0));
    }
}
