/*
 * Each frame, places this shadow at the tracked transform's local position plus an offset, and
 * turns it to follow the glider's z angle plus 90 degrees.
 */
using UnityEngine;

public class GliderShadowPlacer : MonoBehaviour {

    public Transform gliderTransform;
    public Transform posTransform;

    public Vector3 offset;

	// Update is called once per frame
	void Update () {
        transform.localPosition = posTransform.localPosition + offset;
        Vector3 localRotation = transform.localEulerAngles;
        localRotation = new Vector3(gliderTransform.localEulerAngles.z + 90, 90, 90);
        transform.localEulerAngles = localRotation;
	}
}
