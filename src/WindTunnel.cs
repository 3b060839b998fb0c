/*
 * Pushes a player glider along the tunnel's forward axis while it stays in the trigger, but only
 * during the GLIDER game state. The state is checked once at Awake and then after each state
 * change.
 */
using UnityEngine;

public class WindTunnel : GameStatusListenerMono
{

    //Strength with which the tunnel pushes objects along its forward direction.
    public float windForce;

    private bool isActive;

    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
        if (gameMasterModel.GameState == GameMasterModel.GameStates.GLIDER)
        {
            isActive = true;
        }
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.GLIDER)
        {
            isActive = true;
        }
        else
        {
            isActive = false;
        }
    }

    public void OnTriggerStay(Collider other)
    {
        // The object needs both the Player tag and a name containing Glider.
        if (other.gameObject.tag == "Player" && other.gameObject.name.Contains("Glider") && isActive)
        {
            Rigidbody playerRigid = other.GetComponentInParent<Rigidbody>();
            // The Rigidbody is looked up on the collider's object or its parents. The force is
            // scaled by deltaTime, so windForce acts per second of stay.
            playerRigid.AddForce(transform.forward * windForce * Time.deltaTime, ForceMode.Force);
        }
        
    }
}
