using UnityEngine;
using Pathfinding;
using UnityEngine.EventSystems;

/// <summary>
/// Player controller for the desert map: turns ground clicks into path requests and drags the
/// glider along behind the player.
/// </summary>
public class DesertPlayerController : DesertPlayerMovement
{
    public Transform gliderTransform;
    public Vector3 gliderStartPos;

    public Animator gliderAnimation;

    public Transform ameliaTransform;
    public Vector3 ameliaStartPos;

    private EventSystem eventSystem;

    public override void OnEnable()
    {
        base.OnEnable();

        if(eventSystem == null)
        {
            eventSystem = GetScripts.GetEventSystem();
        }
        // Subscribed here and removed in OnDisable, so a disabled player never reacts to clicks or
        // fracture changes.
        InputManager.OnDesertClick += SetPositionMouse;
        HealthManagerModel.FractureChangedEvent += CalculateSpeed;

        gliderTransform.LookAt(transform.position);

        // Moves the audio listener from the main camera onto the player, so only one listener is
        // active and sound is heard from the player's position.
        if (Camera.main.GetComponent<AudioListener>() != null)
        {
            Destroy(Camera.main.GetComponent<AudioListener>());
        }
        if (gameObject.GetComponent<AudioListener>() == null)
        {
            gameObject.AddComponent<AudioListener>();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        InputManager.OnDesertClick -= SetPositionMouse;
        HealthManagerModel.FractureChangedEvent -= CalculateSpeed;
    }

    /// <summary>
    /// Water use and the target marker only start once a path was actually found; a failed path
    /// leaves both untouched.
    /// </summary>
    public override void OnPathComplete (Path p) {
        base.OnPathComplete(p);
        if (!p.error) {
            gameMasterModel.StatsManager.WaterManager.StartWalking();
            targetMarker.transform.position = targetMarkerPos;
            SetMarkerActive(true);
        }
    }

    public void SetPositionMouse()
    {
        // Build a ray from the pointer position through the main camera.
        Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);

        // If the event system reports a UI element at the pointer position, stop here and do nothing
        if (eventSystem.IsPointerOverGameObject())
        {
            return;
        }

        // We determine how far along its trajectory our ray must be to hit the ground
        // (the name factor refers to the fact that we're basically scaling the length of our direction vector)
        float factor = Mathf.Abs(ray.origin.y / ray.direction.y);

        // Calculate our target point in 3D space that we want to move to
        Vector3 targetPoint = ray.GetPoint(factor);

        SetPosition(targetPoint);
        targetMarkerPos = targetPoint;
        // The marker is lifted to a fixed height of 0.5 whatever height the hit point had.
        targetMarkerPos.y = 0.5f;
    }

    public override void StopWalking () {
        base.StopWalking();
        // Both are checked for null here, since this can run while the stats objects are not yet
        // or no longer set.
        if(gameMasterModel.StatsManager != null && gameMasterModel.StatsManager.WaterManager != null){
            gameMasterModel.StatsManager.WaterManager.StopWalking();
        }
    }

    public override void FixedUpdate() {
        base.FixedUpdate();
        var toMove = base.transform.position - gliderTransform.position;
        var sqrMag = toMove.sqrMagnitude;
        // Within 6 units (compared squared, 36) the glider stays where it is and its walk
        // animation is switched off.
        if(sqrMag <= Mathf.Pow(6,2))
        {
            if(gliderAnimation.GetBool("isWalking"))
            {
                gliderAnimation.SetBool("isWalking", false);
            }
            return;
        }

        if(!gliderAnimation.GetBool("isWalking"))
        {
            gliderAnimation.SetBool("isWalking", true);
        }

        // The glider closes a fraction of the gap each physics step toward a point 2 units below
        // the player, so it slows as it gets closer.
        gliderTransform.position = Vector3.Slerp(gliderTransform.position, base.transform.position + (Vector3.down * 2), Time.fixedDeltaTime);
        gliderTransform.LookAt(base.transform.position);
    }

    public void SetStartPositions()
    {
        // The start offsets are local to the player, so they turn and move along with the player's
        // transform.
        ameliaTransform.position = base.transform.TransformPoint(ameliaStartPos);
        gliderTransform.position = base.transform.TransformPoint(gliderStartPos);
    }
}
