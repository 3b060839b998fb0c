/*
 * Enemy that runs the base controller-hit handling. When it hits the Player-tagged object, it also
 * jolts its graphicParent child horizontally and eases it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneEnemy : Enemy
{

    public Transform graphicParent;

    public float bumpDistance = 3;
    public float bumpDuration = 0.5f;

    private Vector3 originalPos;

    public override void OnControllerColliderHit(ControllerColliderHit coll)
    {
        base.OnControllerColliderHit(coll);

        if(coll.gameObject.tag == "Player")
        {
            Debug.Log("Collision with player");
            StartCoroutine(Bump());
        }
    }

    public void Awake()
    {
        // The rest position is captured once. Every Bump starts from it and ends on it, so
        // overlapping Bumps still finish at rest.
        originalPos = graphicParent.localPosition;
    }
    IEnumerator Bump()
    {
        // Converting with the parent puts targetPos in the same space as localPosition.
        Vector3 targetPos = graphicParent.parent.InverseTransformPoint(graphicParent.position - distanceVector.normalized * bumpDistance);
        Vector3 tempPos = graphicParent.localPosition;
        // Flattened to a horizontal vector of length bumpDistance. Example: distanceVector (3,4,0)
        // becomes (1,0,0), and with bumpDistance 3 that gives (3,0,0).
        Vector3 distance = new Vector3(distanceVector.x, 0, distanceVector.z).normalized * bumpDistance;

        float lerpTime = 0;

        while (lerpTime < bumpDuration)
        {

            // The first phase moves from the rest position by minus distance.
            tempPos.x = Interpolate.EaseOutSine(originalPos.x, -distance.x, lerpTime, bumpDuration);
            tempPos.z = Interpolate.EaseOutSine(originalPos.z, -distance.z, lerpTime, bumpDuration);

            graphicParent.localPosition = tempPos;

            lerpTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        lerpTime = 0;

        while (lerpTime < bumpDuration)
        {

            tempPos.x = Interpolate.EaseInSine(targetPos.x, distance.x, lerpTime, bumpDuration);
            tempPos.z = Interpolate.EaseInSine(targetPos.z, distance.z, lerpTime, bumpDuration);

            graphicParent.localPosition = tempPos;

            lerpTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The last frame may stop short, so the graphic is snapped back to rest.
        graphicParent.localPosition = originalPos;

        Debug.Log("Set to original position: " + graphicParent.localPosition);
    }
}
