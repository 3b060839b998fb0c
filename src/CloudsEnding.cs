/*
 * Moves the object by a fixed offset every physics step and snaps it back to its Awake position
 * whenever the game state changes.
 */
using UnityEngine;

public class CloudsEnding : GameStatusListenerMono
{
    public Vector3 movementVector;

    private Vector3 startPosition;


    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
        startPosition = transform.position;
    }

    public void OnDestroy()
    {
        TearDownGameStatusListener();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (transform.position != startPosition)
        {
            transform.position = startPosition;
        }
    }

    public void FixedUpdate()
    {
        // The offset is not scaled by time, so its speed follows the physics step rate.
        Vector3 newPosition = transform.position + movementVector;
        transform.position = newPosition;
    }
}
