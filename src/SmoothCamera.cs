/*
 * Keeps the camera above and ahead of the glider, pitched down toward a point in front of it, and
 * pulls back while the player turns.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour {
   
   public float  minDistance = 20.0f;
   public float  maxDistance = 35.0f;
   public float  lead =3f;
   
   public float  targetLead =4f;
   
   public float  distanceDamping =1f;
   
   public float  positionDamping = 200;
   
   public float  rotationDamping = 10;
   
   private Transform target;
   private float currentDistance;
   private float currentLead;

   PlayerMovementPhysBoosts playerMovement;
   
   public void Awake() 
   {
	  currentDistance = minDistance;
	  currentLead = lead;
	
   }
   
   private void LateUpdate() 
   {
	   // The target and the player movement are each looked up only while the cached reference is
	   // missing.
	   if (target == null)
	   {
		  target = GameObject.Find("GliderV01").transform;
	   }
		
		if (playerMovement == null)
		{
			playerMovement = GameObject.FindGameObjectWithTag("Player").transform.GetComponent<PlayerMovementPhysBoosts>();
		}
		
		if(!playerMovement.IsTurningLeft && !playerMovement.IsTurningRight)
		{
			// Distance moves by a fixed step per frame: it shrinks toward minDistance with no
			// turn, grows a full step with both directions held and a half step with one; with the
			// defaults, 20 to 35 takes 15 frames.
			currentDistance = Mathf.Max(currentDistance - distanceDamping, minDistance);

		} else if(playerMovement.IsTurningLeft && playerMovement.IsTurningRight) 
		{
			currentDistance = Mathf.Min(currentDistance + distanceDamping, maxDistance);
		} else 
		{
			currentDistance = Mathf.Min(currentDistance + distanceDamping * 0.5f, maxDistance);
		}
	  
	 Vector3 lookAt = target.TransformPoint(0,0,targetLead) + new Vector3(0, currentDistance, currentLead);

	 Vector3 wantedPosition = target.TransformPoint(0,0,targetLead) + new Vector3(0, currentDistance, currentLead);
	 
		transform.position = wantedPosition;
	   
	   Vector3 lookAtPosition = target.position + target.forward * targetLead;

	   Quaternion rotation = Quaternion.LookRotation(lookAtPosition - transform.position, Vector3.up);
	   // Only the pitch is kept, so the camera never yaws or rolls with the glider.
	   rotation = Quaternion.Euler(rotation.eulerAngles.x, 0, 0);
	   
		transform.rotation = rotation;
   }
  
}
