/*
 * Moves a desert walker along A* paths. SetPosition asks the seeker for a path at the walker's own
 * height, OnPathComplete stores the path and starts walking, and FixedUpdate steps through the
 * waypoints until the last one, then stops. Movement runs only while canAct is set by the MAP or
 * TUTORIAL state and no scout scan holds it. Speed is rebuilt from its base on each change, so the
 * fracture penalty is applied once however often it is recalculated.
 */
using System;
using UnityEngine;
using Pathfinding;

public class DesertPlayerMovement : AStarController
{
	public bool isWalking;
	bool isScouting;

	float speedBuff;

	public Animator myAnimation;

	[NonSerialized]
	public GameObject targetMarker;
	[NonSerialized]
	public Vector3 targetMarkerPos;

	#region ActScrehduled

	public virtual void Awake()
	{
		Setup();
	}

	public virtual void OnEnable()
	{
		SetWalking(false);
		gameMasterModel.StatsManager.SpeedChanged += ChangeSpeed;
		ScoutBirdView.OnCanStartScan += OnSetScouting;
		SetMarkerActive(false);
	}

	public virtual void OnDisable()
	{
		gameMasterModel.StatsManager.SpeedChanged -= ChangeSpeed;
		ScoutBirdView.OnCanStartScan -= OnSetScouting;
	}

	#endregion

	public override void HandleGameStateAll (GameMasterModel.GameStates newState)
	{
		if (newState == GameMasterModel.GameStates.MAP || newState == GameMasterModel.GameStates.TUTORIAL) {
			canAct = true;
		} else {
			canAct = false;
			SetMarkerActive(false);
			StopWalking();
			seeker.ReleaseClaimedPath();
		}
	}

	public virtual void OnPathComplete (Path p)
	{
		if (!p.error)
		{
			path = p;
			currentWaypoint = 0;
			SetWalking(true);
			CalculateSpeed();
		}
	}

	/// <summary>
	/// Example: with a buff of 30, a fracture and fast movement, speed is (300 + 30 − 120) × 1.5 =
	/// 315; the floor keeps it at 60 or more.
	/// </summary>
	public void CalculateSpeed()
	{
		speed = 300;

		speed += speedBuff;

		if (gameMasterModel.StatsManager.HasFracture())
		{
			speed -= 120;
		}

		if (gameMasterModel.StatsManager.fastMovement)
		{
			speed *= 1.5f;
		}

		speed = Mathf.Max(speed, 60);
	}
	public void ChangeSpeed(object sender, FloatEventArgs args)
	{
		// Each percent adds 3 to speedBuff, so a 10 percent buff adds 30, and buffs from several
		// events add up.
		speedBuff += args.MyFloat * 300/100;
		CalculateSpeed();
	}

	public void SetPosition(Vector3 targetPoint)
	{
		if (canAct && !isScouting) {
			// The target keeps its x and z but takes the walker's own y, so the path stays at its
			// height.
			Vector3 matchedPoint = new Vector3(targetPoint.x, transform.position.y, targetPoint.z);
			seeker.StartPath (transform.position, matchedPoint, OnPathComplete);
		}
	}

	public virtual void FixedUpdate()
	{
		if (canAct && !isScouting) {
			if (path == null) {
				return;
			}

			// When we reach the end of the path
			if (currentWaypoint >= path.vectorPath.Count) {
				StopWalking ();
			    return;
			}
			Move();
		} else if (isWalking) {
			SetWalking (false);
			gameMasterModel.StatsManager.WaterManager.StopWalking ();
		}
	}

	public virtual void StopWalking()
	{
		StopMoving();
		SetWalking(false);
		path = null;
	}

	public void SetWalking(bool walking)
	{
		isWalking = walking;
		if (myAnimation != null)
		{
			myAnimation.SetBool("isWalking", walking);
		}
	}

	public void SetMarkerActive(bool setActive)
	{
		if (targetMarker == null)
		{
			targetMarker = GameObject.Find("TargetMarker");
		}

		if (targetMarker.GetComponent<Renderer>().enabled != setActive)
		{
			targetMarker.GetComponent<Renderer>().enabled = setActive;
		}
	}

	private void OnSetScouting (object sender, BoolEventArgs boolEventArgs)
	{
		// The flag is inverted: scouting holds while a scan cannot start, and it drops any current
		// walk.
		isScouting = !boolEventArgs.myBool;
		if (isScouting)
		{
			StopWalking ();
		}
	}
}
