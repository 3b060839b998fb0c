/*
 * Bounces the player when it collides with an Enemy-tagged object or anything on layer 10. Each
 * bump pushes the player's rigidbody, spins it, takes one point of glider health, plays a sound
 * and particles, and raises PlayerCollisionEvent. An Enemy hit also starts a coroutine that pushes
 * the enemy's GraphicParent child away and back. Staying in contact with layer 10 repeats the bump
 * after every 0.25 seconds of contact. Leaving that contact resets the timer.
 */
using UnityEngine;
using System.Collections;

public class BumpingWithEnemy : MonoBehaviour {


    /// <summary>
    /// Set by BumpPlayer to the reverse of the player's stored heading. Bump reads it when it
    /// starts, so BumpPlayer must run first, as it does in OnCollisionEnter.
    /// </summary>
    private Vector3 distanceVector;
	public float bounceForce = 0;
	public float torqueForce = 0;
    public float bumpDistance = 3;
    public float bumpDuration = 0.5f;
    public GameObject hitParticles;
	public AudioClip[] collisionAudio;
    public event System.Action PlayerCollisionEvent;

    /// <summary>
    /// Contact time with layer 10, shared by all such contacts.
    /// </summary>
    float collisionTimer = 0;

    //Checking if player collided with enemy
    public void OnCollisionEnter(Collision collision)
	{
        if (collision.transform.tag == "Enemy")
        {
		
			//Calling BumpPlayer
			BumpPlayer(collision);
			// Bump expects the enemy to have a child named GraphicParent.
			Transform graphicParent = collision.transform.Find("GraphicParent");
			//Bump animation
			StartCoroutine(Bump(graphicParent));
		}
        else if (collision.gameObject.layer == 10)
        {
            BumpPlayer(collision);
        }
	}

    public void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == 10)
        {
            collisionTimer += Time.deltaTime;

            // With a 0.02 second step, 12 steps reach only 0.24, so the 13th step fires the bump
            // at 0.26.
            if (collisionTimer >= 0.25f)
            {
                Debug.Log("Bumping stuck player");

                BumpPlayer(collision);

                collisionTimer = 0;
            }
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.layer == 10)
        {
            collisionTimer = 0;
        }
    }

	public virtual void BumpPlayer(Collision coll)
	{
        PlayerMovementPhysBoosts pmpb = GetComponent<PlayerMovementPhysBoosts>();

        // A zero stored velocity normalizes to a zero vector, so reflect, add and the impulse all
        // stay zero, and the clamp below cannot scale them up.
        distanceVector = -pmpb.storedVelocity.normalized;
        Vector3 reflect = Vector3.Reflect(distanceVector.normalized, coll.contacts[0].normal);
        // Dropping Y keeps the push horizontal.
        reflect = new Vector3(reflect.x, 0, reflect.z);

        // Scene-view lines for five seconds: green is the reversed heading, grey points into the
        // surface, red is the push direction.
        Debug.DrawLine(coll.contacts[0].point, coll.contacts[0].point + distanceVector.normalized * 10, Color.green, 5);
        Debug.DrawLine(coll.contacts[0].point, coll.contacts[0].point - coll.contacts[0].normal * 10, Color.grey, 5);
        Debug.DrawLine(coll.contacts[0].point, coll.contacts[0].point - reflect.normalized * 10, Color.red, 5);

        // Example: bounceForce 2 and speed 40 give 80, which stays unchanged. Speed 100 gives 200,
        // clamped to 150. Speed 10 gives 20, raised to 50.
        Vector3 add = reflect.normalized * bounceForce * GetComponent<Rigidbody>().velocity.magnitude;

        if (add.sqrMagnitude > Mathf.Pow(150, 2))
        {
            add = add.normalized * 150;
        }
        else if (add.sqrMagnitude < Mathf.Pow(50, 2))
        {
            add = add.normalized * 50;
        }

        GetComponent<Rigidbody>().AddForce(-add, ForceMode.Impulse);

        // The sign of X in the enemy's local space tells which side was hit, and that picks the
        // spin direction.
        Vector3 localPoint = coll.transform.InverseTransformPoint(coll.contacts[0].point);

        // The spin grows with the square of the speed after the bounce.
        float torque = torqueForce * GetComponent<Rigidbody>().velocity.sqrMagnitude;

        // Hits with X above zero spin by negative yaw. Hits with X of zero or less spin by
        // positive yaw.
        if (localPoint.x > 0)
        {
            GetComponent<Rigidbody>().AddTorque(new Vector3(0, - torque, 0), ForceMode.Impulse);
        }
        else GetComponent<Rigidbody>().AddTorque(new Vector3(0, torque, 0), ForceMode.Impulse);

        // Every bump costs one health, including each repeat from OnCollisionStay.
        GetScripts.GetGameMasterView().Model.StatsManager.HealthGlider.ChangeCurrentHealth(-1);

        ScoutDrone sd = coll.transform.GetComponent<ScoutDrone>();

        if (sd != null)
        {
            sd.CallHelp();
        }

        if (PlayerCollisionEvent != null)
        {
            PlayerCollisionEvent();
        }
        //Play sound when colliding
        AudioManagerModel.Current.Play(collisionAudio[Random.Range(0, collisionAudio.Length)], transform
            , AudioManagerModel.AudioType.SFX3D);
        GameObject particles = Instantiate(hitParticles, coll.contacts[0].point, Quaternion.identity);
        // Particles are removed after 2 seconds.
        Destroy(particles, 2);
	}

    /// <summary>
    /// Runs two phases of bumpDuration each: it eases out toward the target, then eases back in. It
    /// animates only X and Z, and keeps the Y the graphic had at the start.
    /// </summary>
    IEnumerator Bump(Transform graphicParent)
    {
        Vector3 originalPos = graphicParent.localPosition;
        // The target lies bumpDistance along the player's stored heading from the graphic's world
        // position.
        Vector3 targetPos = graphicParent.InverseTransformPoint(graphicParent.position - distanceVector.normalized * bumpDistance);
        Vector3 tempPos = graphicParent.localPosition;
        Vector3 distance = targetPos - originalPos;

        float lerpTime = 0;

        while(lerpTime < bumpDuration)
        {
        
            // Passes the start value, the total change, the elapsed time and the duration.
            tempPos.x = Interpolate.EaseOutSine(originalPos.x, distance.x, lerpTime, bumpDuration);
            tempPos.z = Interpolate.EaseOutSine(originalPos.z, distance.z, lerpTime, bumpDuration);

            graphicParent.localPosition = tempPos;
        
            lerpTime += Time.deltaTime;
            // Moves one step per rendered frame, with lerpTime advanced by that frame's deltaTime.
            yield return new WaitForEndOfFrame();
        }
        
        lerpTime = 0;

        while (lerpTime < bumpDuration)
        {

            tempPos.x = Interpolate.EaseInSine(targetPos.x, -distance.x, lerpTime, bumpDuration);
            tempPos.z = Interpolate.EaseInSine(targetPos.z, -distance.z, lerpTime, bumpDuration);

            graphicParent.localPosition = tempPos;

            lerpTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The last frame can stop short of the end, so this snaps the graphic back exactly.
        graphicParent.localPosition = originalPos;
    }
}
