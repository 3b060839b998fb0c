/*
 * Flies the glider with physics. Update turns keyboard or touch input into turn and boost flags,
 * and FixedUpdate applies them as torque and a forward impulse. Boosting and sustained turning
 * each ramp up a multiplier that scales the impulse, and both decay when the input stops. Forward
 * speed comes from the glider's speed boost stat and is kept current through its change event.
 * After each step, axes frozen in the rigidbody constraints are forced back to the pose captured
 * when control began.
 */
using UnityEngine;

public class PlayerMovementPhysBoosts : PlayerMovement
{
	public float forwardSpeed;
	
	public float rotationSpeed;
	public float tiltSpeed;
	private float boostMultiplier;
	public float maxBoost;
	public float boostAcceleration;

	private float rotationBoost;
	public float maxRotationBoost;
	private float rotationBoostMultiplier;
	public float exponentialRotationBase;
	public float exponentialRotationMultiplier;
	public float maxExponentialMultiplier;

	public Transform myMesh;
	public float tiltammount = 25f;

	private bool isRotating = false;
	private bool useBoost;

	public Vector3 storedVelocity;

	public GameObject engineExhaust;
	public GameObject engineExhaust2;

	ParticleSystem exhaustEffect;
	ParticleSystem exhaustEffect2;

	bool boostOn = false;
	
	public AudioClip windPitch;
	AudioSource myAudio;

	float itemBoost;

	float baseBoost = 1f;
	float baseRotationBoost = 1f;

	bool isPc = true;
	Vector3 startPosition = Vector3.zero;
	Quaternion startRotation = Quaternion.identity;

	private Rigidbody rigidBodyCache;

	// Use this for initialization
	private void Start () 
	{		
		isPc = true;

		forwardSpeed = 50f;
		if (gameMasterModel.StatsManager.GliderManager.SpeedBoost != 0f )
		{
			// Half the stat is added to the base 50; for example, a boost of 20 gives itemBoost 10
			// and forwardSpeed 60.
			itemBoost = 0.5f*gameMasterModel.StatsManager.GliderManager.SpeedBoost;
			forwardSpeed = 50f + itemBoost;
		}
		
		boostMultiplier = baseBoost;
		rotationBoost = baseRotationBoost;

		myAudio = AudioManagerModel.Current.Play(windPitch, transform, AudioManagerModel.AudioType.SFX2D, true);

		exhaustEffect = engineExhaust.GetComponent<ParticleSystem>();
		exhaustEffect2 = engineExhaust2.GetComponent<ParticleSystem>();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		
		rigidBodyCache = GetComponent<Rigidbody>();

		gameMasterModel.StatsManager.GliderManager.SpeedChanged += OnSpeedChanged;
	}

	public override void OnDisable()
	{
		// Going to the menu from a paused flight drops the glider manager before the glider goes.
		gameMasterModel.StatsManager.GliderManager?.SpeedChanged -= OnSpeedChanged;
		
		base.OnDisable();
	}

	public void OnSpeedChanged(object sender, FloatEventArgs eventArgs)
	{
		itemBoost = 0.5f*eventArgs.MyFloat;
		forwardSpeed = 50f + itemBoost;
	}

	public void TorqueTurn(float inputTorque)
	{
		// A positive input becomes negative torque around local Y; the itemBoost term adds extra
		// turn strength that ignores rotationSpeed and the time step.
		float newTorque = ((inputTorque*rotationSpeed*rotationBoost) * Time.fixedDeltaTime) + itemBoost*inputTorque*0.5f;
		
		rigidBodyCache.AddRelativeTorque(0, -newTorque, 0);
		
		//tilt
		myMesh.localRotation = Quaternion.Lerp(myMesh.localRotation, Quaternion.Euler(0, 0, (tiltammount*inputTorque)), Time.fixedDeltaTime * tiltSpeed);		
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(canControl)
		{
			// The start pose is captured on the first controlled frame and is used later to
			// restore frozen axes.
			if (startPosition == Vector3.zero)
			{
				startPosition = transform.localPosition;
			}
			
			if (startRotation == Quaternion.identity)
			{
				startRotation = transform.localRotation;
			}
			
			// ORIGINAL CONTROLS
			if (isPc)
			{
				if (Input.GetButton("Left"))
				{
					turnLeft = true;
				}
				
				else
				{
					turnLeft = false;
				}
				
				if (Input.GetButton("Right"))
				{
					turnRight = true;
				}
				else
				{
					turnRight = false;
				}
				
				if (Input.GetButton("Up"))
				{
					useBoost = true;
				}
				else
				{
					useBoost = false;
				}
				
				if (Input.GetKeyDown(KeyCode.Space))
				{
					Land();
				}
			}

			else
			{
				Touch[] Touches1 = Input.touches;

				turnLeft = false;
				turnRight = false;

				for(int i = 0; i < Input.touchCount; i++)
				{
					// Touches in the left fifth of the screen turn left and touches in the right
					// fifth turn right; touching both sides boosts instead of turning.
					if(Touches1[i].position.x < (Screen.width*0.2f))
					{
						//turn left
						turnLeft = true;
					}
					if((Touches1[i].position.x) > (Screen.width*0.8))
					{
						//turn right
						turnRight = true;
					}

					if(turnLeft && turnRight)
					{
						useBoost = true;
						turnLeft = false;
						turnRight = false;
					} else 
					{
						useBoost = false;
					}
				}
			}
		}
	}
	
	private void FixedUpdate()
	{
		//determine autogliding
		if(!canControl)
		{ 
			turnLeft =false;
			turnRight =false;
			
			CalculateAutoTurn();
		}
		
		
		//INPUT MOVEMENT
		if(canMove)
		{
			// Torque applies only when exactly one direction is held and the glider is not
			// landing.
			if(turnLeft && !turnRight && !isLanding)
			{
				TorqueTurn(1);
				isRotating = true;
			}
			else if (!turnLeft && turnRight && !isLanding)
			{
				TorqueTurn(-1);
				isRotating = true;
			}
			
			if(!isRotating)
			{
				if(myMesh.localRotation.z != 0)
				{
					myMesh.localRotation = Quaternion.Lerp(myMesh.localRotation, Quaternion.identity, Time.fixedDeltaTime * tiltSpeed);
				}
			}
			
			// Boost takes priority: while it is held, rotationBoost neither grows nor decays.
			if(useBoost)
			{
				if(boostMultiplier < maxBoost)
				{
					boostMultiplier += boostAcceleration*Time.fixedDeltaTime;
					
					if(!boostOn)
					{
						exhaustEffect.startSize = Random.Range(0.8f, 1.1f);
						exhaustEffect2.startLifetime = 1f;
						boostOn = true;
					}
				}
			
			}
			else if (isRotating)
			{
				if (rotationBoost < maxRotationBoost)
				{
					if (rotationBoostMultiplier < maxExponentialMultiplier)
					{
						// The growth rate itself accelerates up to maxExponentialMultiplier, so
						// rotationBoost rises faster the longer a turn is held, until it reaches
						// maxRotationBoost.
						rotationBoostMultiplier += exponentialRotationMultiplier * Time.fixedDeltaTime;
					}
					
					rotationBoost += rotationBoostMultiplier* Time.fixedDeltaTime;
				}
			}
			else if (!isRotating)
			{
			  if (rotationBoost > baseRotationBoost)
			  {
			  	// Without turning, the rate resets to its base and rotationBoost falls by one per
			  	// second toward its base value.
			  	rotationBoostMultiplier = exponentialRotationBase;
			  	rotationBoost -= Time.fixedDeltaTime*1.0f;
			  }
			}

			//Animation control
			float directionToLook = myMesh.localEulerAngles.z;
			// Z angles come back between 0 and 360, so angles above tiltammount are wrapped to
			// negative values; with tiltammount 25, 335 becomes -25 and the animator value is -1.
			if (directionToLook > tiltammount)
			{directionToLook -=360;}
			var value = directionToLook / tiltammount;
			myAnimation.SetFloat("Direction",value);

			//deceelration
			if(!useBoost)
			{
				if(boostMultiplier > baseBoost)
				{
					// Boost decays at three quarters of its ramp-up rate.
					boostMultiplier -= (boostAcceleration*0.75f*Time.fixedDeltaTime);
					if(boostOn)
					{
						exhaustEffect.startSize = 0.7f;
						exhaustEffect2.startLifetime =1f;
						boostOn = false;
					}
				}
			}

			rigidBodyCache.AddRelativeForce(Vector3.forward * forwardSpeed *boostMultiplier * rotationBoost * Time.fixedDeltaTime, ForceMode.Impulse);			

			// Local forward speed is capped at 35, while the sideways and vertical components are
			// kept.
			if( transform.InverseTransformDirection(rigidBodyCache.velocity).z > 35f)
			{
				Vector3 localVelocity = transform.InverseTransformDirection(rigidBodyCache.velocity);
				localVelocity = new Vector3(localVelocity.x, localVelocity.y, 35f);
				rigidBodyCache.velocity = transform.TransformDirection(localVelocity);
			}

			// The bits follow Unity's RigidbodyConstraints: 2, 4 and 8 freeze position X, Y and Z,
			// and 16, 32 and 64 freeze rotation X, Y and Z. Each frozen component is reset from
			// the captured start pose in local space.
			byte locked = (byte)rigidBodyCache.constraints;
			Vector3 localPos;
			localPos.x = (locked & 2) != 0 ? startPosition.x : transform.localPosition.x;
			localPos.y = (locked & 4) != 0 ? startPosition.y : transform.localPosition.y;
			localPos.z = (locked & 8) != 0 ? startPosition.z : transform.localPosition.z;
			transform.localPosition = localPos;
			
			Quaternion localQuat;
			localQuat.x = (locked & 16) != 0 ? startRotation.x : transform.localRotation.x;
			localQuat.y = (locked & 32) != 0 ? startRotation.y : transform.localRotation.y;
			localQuat.z = (locked & 64) != 0 ? startRotation.z : transform.localRotation.z;
			localQuat.w = transform.localRotation.w;
			transform.localRotation = localQuat;
			

			oldPosition = transform.position;
			isRotating = false;
			// Both flags are cleared every physics step, so a boost needs fresh input from Update
			// before the next step.
			useBoost = false;


			Debug.DrawLine (transform.position, transform.position +( rigidBodyCache.velocity.normalized * 10f), Color.magenta);
			
			myAudio.pitch = rotationBoost;
		}
	}
	
	public override void LateUpdate()
	{
		base.LateUpdate();
		storedVelocity = rigidBodyCache.velocity;
	}
	
	public void OnCollisionEnter (Collision collision) 
	{
		// Hitting layer 10 while landing is checked first and costs health; hitting the harvester
		// collider ends the game.
		if (collision.gameObject.layer == 10 && isLanding)
		{
			CrashOnLanding(collision);
			gameMasterModel.StatsManager.HealthAmelia.ChangeCurrentHealth(-3f);
			gameMasterModel.StatsManager.HealthGlider.ChangeCurrentHealth(-7f);
		}
		
		else if (collision.gameObject.tag == "HarvesterCollider")
		{
			CrashOnLanding(collision);
			gameMasterModel.StartGameOver(GameMasterModel.GameOverReason.AMELIA);
		}
	}
	
	
	private void CrashOnLanding(Collision collision)
	{
		// Stops movement, places the effect at the first contact point facing the mesh, hides the
		// mesh and plays the crash sound there.
		canMove = false;
		GameObject effect = Instantiate(groundCrashEffect, collision.contacts[0].point,Quaternion.identity) as GameObject;
		effect.transform.LookAt(myMesh);
		effect.SetActive(true);
		effect.transform.SetParent(transform.parent);
		myMesh.gameObject.SetActive(false);
		AudioManagerModel.Current.Play(groundCrashAudio, collision.contacts[0].point, AudioManagerModel.AudioType.SFX3D);
	}



	public void HarvesterSucking(Vector3 suckDirection, float suckForce)
	{
		if(isLanding || !canMove)
		{
			return;
		}

		rigidBodyCache.AddForce(suckDirection*suckForce);
		
		Debug.DrawLine(transform.position, Vector3.Cross(suckDirection, Vector3.up)*suckForce, Color.magenta);
		// Adds a sideways push perpendicular to the suction direction at twice its strength, so
		// the glider is swung around as well as drawn in; nothing applies while landing or unable
		// to move.
		rigidBodyCache.AddForce(Vector3.Cross(suckDirection, Vector3.up)*suckForce*2f);
	}
}
