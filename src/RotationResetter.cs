/*
 * Every frame, snaps this object's world rotation back to zero whenever it differs.
 */
using UnityEngine;

public class RotationResetter : MonoBehaviour {

	void Update () {
        if(transform.rotation.eulerAngles != Vector3.zero) {
            transform.rotation = Quaternion.Euler(Vector3.zero);
        }
	}
}
