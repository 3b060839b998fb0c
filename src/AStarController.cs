using UnityEngine;
using Pathfinding;
using Pathfinding.RVO;

public class AStarController : GameStatusListenerMono
{
	public float speed = 100f;
	public float nextWaypointDistance = 3f;

	public float rotationSpeed = 2f;

	[System.NonSerialized]
	public Seeker seeker;

	[System.NonSerialized]
	public CharacterController controller;

	[System.NonSerialized]
    public Path path;

    [System.NonSerialized]
    public bool canAct;

	[System.NonSerialized]
	public int currentWaypoint;

	[System.NonSerialized]
	public bool isRVO;

	[System.NonSerialized]
	public RVOController rvoController;


	/// <summary>
	/// A CharacterController takes priority; without one, the RVOController is used. isRVO then
	/// decides ApplyMove, GetCenter and StopMoving.
	/// </summary>
	public virtual void Setup()
	{
		seeker = GetComponent<Seeker> ();

		controller = GetComponent<CharacterController>();

		if(controller != null)
		{
			isRVO = false;
		}
		else
		{
			rvoController = GetComponent<RVOController>();
			isRVO = true;
		}

		gameMasterModel = GetScripts.GetGameMasterModel();
		SetupGameStatusListener(gameMasterModel);
	}

	public virtual void OnDestroy()
	{
		TearDownGameStatusListener ();
	}

	/// <summary>
	///		Starts the path from beginning to end.
	/// </summary>
	/// 
	/// <param name="startPos"> Position of the beginning point. </param> 
	/// <param name="endPos"> Position of end point. </param> 
	/// <param name="callback"> Function called when path has been calculated. </param> 
	public virtual void StartPath(Vector3 startPos, Vector3 endPos, OnPathDelegate callback)
	{
		if (seeker == null)
		{
			Debug.LogWarning ("Seeker missing");
		}
		seeker.StartPath (startPos, endPos, callback);
	}

	/// <summary>
	///		Starts the path from beginning to end.
	/// </summary>
	/// 
	/// <param name="startPos"> Position of the beginning point. </param> 
	/// <param name="endPos"> Position of end point. </param> 
	/// <param name="callback"> Function called when path has been calculated. </param> 
	/// <param name="graphMask"> A bit mask for in which areas the path can go. </param> 
	public virtual void StartPath(Vector3 startPos, Vector3 endPos, OnPathDelegate callback, int graphMask)
	{
		if (seeker == null) 
		{	
			Debug.LogWarning ("Seeker missing");
		}
		seeker.StartPath (startPos, endPos, callback, graphMask);
	}

    /// <summary>
    ///		Callback for when then path is calculated.
    /// </summary>
    /// 
    /// <param name="p"> The calculated path. </param>    
	public virtual void OnPathComplete(Path p)
	{
		// A failed path is ignored, so the previous path and waypoint stay in use.
		if (!p.error) 
		{
			path = p;
			currentWaypoint = 0;
		}
	}

    /// <summary>
    ///		Moves the object after the path direction.
    /// </summary>
	public virtual void Move()
	{
		if (canAct)
		{
			Quaternion rotBeforeLook = transform.rotation;



			// The target is flattened to the object's own height, so LookAt only turns it around
			// the vertical axis.
			Vector3 dir3D = new Vector3(path.vectorPath[currentWaypoint].x, transform.position.y, path.vectorPath[currentWaypoint].z);
			transform.LookAt(dir3D);
			Quaternion rotAfterLook = transform.rotation;



			// LookAt is used only to get the target rotation. The old rotation is restored so the
			// turn can be lerped.
			transform.rotation = rotBeforeLook;

			float viewAngle = Vector3.Angle(transform.forward, (dir3D - transform.position).normalized);

			float despRotationSpeed = rotationSpeed * viewAngle;
			// viewAngle cancels out, so the lerp factor is rotationSpeed clamped to 1. With the
			// default 2, the turn completes in one call.
			float rotationT = (1 / viewAngle) * despRotationSpeed;

			rotationT = Mathf.Min(1, rotationT);

			if(rotationT <= 1)
			{
				transform.rotation = Quaternion.Lerp(rotBeforeLook, rotAfterLook, rotationT);
			}


			Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
			dir *= speed * Time.fixedDeltaTime;



			ApplyMove (dir);

			// The waypoint advances only after moving, once within nextWaypointDistance of it.
			if (Vector3.Distance (transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
			{
				currentWaypoint++;
			}
		}
	}

    /// <summary>
    ///		Applys the movement to an character depending on api type (RVO or regular)
    /// </summary>
    /// 
    /// <param name="dir"> Direction. </param>    
	private void ApplyMove(Vector3 dir)
	{
		if (!isRVO)
		{
			controller.SimpleMove(dir);
		}
		else
		{
			rvoController.Move (dir);
		}
	}

	public Vector3 GetCenter()
	{
		if(!isRVO)
		{
			return controller.center;
		}
		else
		{
			return rvoController.center;
		}
	}

    /// <summary>
    ///		Stops the movement.
    /// </summary>
	public virtual void StopMoving()
	{
		// Only the RVO agent is given a zero move; with a CharacterController this does nothing.
		if (isRVO)
		{
			rvoController.Move (Vector3.zero);
		}
	}
}
