/*
 * When the player enters the trigger, turns a cube to point along the direction from the player to
 * this object, plays the hidden item animation and flags the tagged landing controller as
 * collected.
 */
using UnityEngine;

public class LandingCollision : MonoBehaviour {

    public Animator myAnimator;
    public Transform cubeTransform;

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag=="Player"){
            Vector3 touchedDir = transform.position - other.transform.position;
            Vector2 dir = new Vector2(touchedDir.x, touchedDir.z);
            dir = dir.normalized;
            Vector2 referenceVector = new Vector2(0, 1);
            // Measured from dir to the reference, as Unity's Y rotation turns clockwise seen from above.
            float signedAngle = Vector2.SignedAngle(dir, referenceVector);
            // Example: a player due south gives dir (0, 1) and angle 0; a player due west gives
            // dir (1, 0) and angle 90.
            cubeTransform.eulerAngles = new Vector3(0, signedAngle, 0);
            myAnimator.Play("hiddenItemAnimation");

            LandingHiddenItemController landingHiddenItemController = GameObject.FindWithTag("HiddenItemLanding").GetComponent<LandingHiddenItemController>();
            if(landingHiddenItemController != null)
            {
                landingHiddenItemController.itemCollected = true;
            }
        }
    }
}
