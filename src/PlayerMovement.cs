/*
 * Base glider controller. It tracks movement per frame, handles landing and crash landing, and
 * steers the glider back out of border zones. canMove follows the GLIDER game state, while
 * canControl is dropped inside a BorderZone trigger and during a landing. While the glider is in a
 * border zone, OnTriggerStay sums the zones' forward directions into autoTurnVector.
 * CalculateAutoTurn turns that sum into a left or right flag, then clears it for the next physics
 * step.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : GameStatusListenerMono
{

	public static event EventHandler<BoolEventArgs> BorderZoneEvent;

	[NonSerialized]
	public bool turnLeft = false;
	[NonSerialized]
	public bool turnRight = false;

	[NonSerialized]
	public Vector3 movementVector = Vector3.zero;
    Vector3 autoTurnVector = Vector3.zero;
    [NonSerialized]
    public bool canControl = true;
    [NonSerialized]
    public bool canMove = true;

    [NonSerialized]
    public Vector3 oldPosition = Vector3.zero;

    // Animation
    public Animator myAnimation;

    // Landing
    public bool isLanding;
    public static event Action EndLandingEvent;
    public AudioClip groundCrashAudio;
    public GameObject groundCrashEffect;
    public ParticleSystem landingEffect;
    public GameObject gliderBrokenEffect;


    #region Scheduled
    public virtual void OnEnable()
	{
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
        GliderUIScreen.LandButtonEvent += Land;
        GameMasterModel.OnGliderDied += CrashLand;
    }

	public virtual void OnDisable()
	{
        GliderUIScreen.LandButtonEvent -= Land;
        GameMasterModel.OnGliderDied -= CrashLand;
        TearDownGameStatusListener();
	}
	#endregion

	public override void HandleGameStateAll (GameMasterModel.GameStates newState)
	{
		if (newState == GameMasterModel.GameStates.GLIDER)
		{
			canMove = true;
		}
		else
		{
			canMove = false;
		}
	}


    public virtual void LateUpdate()
    {
        // The offset from oldPosition, which this class only reads; ReturnMovement hands it out.
        movementVector = transform.position - oldPosition;
    }

    /// <summary>
    /// A crash starts the landing but never calls EndLand, since only Land schedules it.
    /// </summary>
    void CrashLand()
    {
        GameObject effect = Instantiate(gliderBrokenEffect, transform.position, Quaternion.identity);
        effect.SetActive(true);
        effect.transform.SetParent(transform);
        Debug.Log("Instantiated Glider broken effect");
        StartLand();
    }
    public virtual void Land()
    {
        StartLand();
        // Invoke looks up EndLand by its name, so renaming that method stops the call without an
        // error.
        Invoke("EndLand", 2.5f);
    }

    void StartLand()
    {
        isLanding = true;
        canControl = false;
        myAnimation.SetTrigger("OnLand");
        // Half a second in, the effect plays and movement stops, but only if the effect object is
        // active.
        Invoke("LandingEffect", 0.5f);
    }

    void EndLand()
    {
        if(EndLandingEvent != null)
        {
            EndLandingEvent();
        }
        var gameMasterModel = GetScripts.GetGameMasterView().Model;
    }

    void LandingEffect()
    {
        if(landingEffect.gameObject.activeInHierarchy)
        {
            Debug.Log("Playing landing effect");
            landingEffect.Play();
            canMove = false;
        }
    }


    public Vector3 ReturnMovement()
    {
        return movementVector;
    }

    public bool IsTurningRight
    {
        get { return turnRight; }
    }
    public bool IsTurningLeft
    {
        get { return turnLeft; }
    }

    #region Trigger
    //Windsurfing trigger
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "BorderZone")
        {
            if (canControl)
            {
                // The event fires once, when control is lost, not on every frame spent in the
                // zone.
                canControl = false;
                if(BorderZoneEvent != null)
                {
                    BorderZoneEvent(this, new BoolEventArgs(canControl));
                }
            }

            if (autoTurnVector != Vector3.zero)
            {
                // With several zones, each stay call normalizes the running sum before adding the
                // zone's forward, so the zone processed last weighs more.
                autoTurnVector = autoTurnVector.normalized + other.transform.forward; //Vector added (norm) - and not replacing current value
            }
            else
            {
                autoTurnVector = other.transform.forward;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "BorderZone")
        {
            // Leaving any one border zone restores control; a zone still overlapped takes it away
            // again on its next stay call.
            canControl = true;
            if(BorderZoneEvent != null)
            {
                BorderZoneEvent(this, new BoolEventArgs(canControl));
            }
        }
    }

    public virtual void CalculateAutoTurn ()
    {
        turnLeft = false;
        turnRight = false;

        // No turn is set under 45 degrees. Example: if autoTurnVector equals transform.right,
        // toLeft is 0 and toRight is 2, so turnRight is set.
        float angle = Vector3.Angle(autoTurnVector, transform.forward);

        if (angle >= 45f)
        {
            var toLeft = Vector3.Distance(autoTurnVector, transform.right);
            var toRight = Vector3.Distance(autoTurnVector, -transform.right);
            if (toLeft >= toRight)
            {
                turnLeft = true;
            }
            else
            {
                turnRight = true;
            }
        }

        // Cleared on each call, so no direction is kept after leaving; OnTriggerStay refills it
        // while the glider is inside.
        autoTurnVector = Vector3.zero;
    }
    #endregion
}
