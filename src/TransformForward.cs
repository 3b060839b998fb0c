using UnityEngine;

public class TransformForward : MonoBehaviour {
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Five units per second along local x, independent of frame rate.
		transform.Translate(5 * Time.deltaTime, 0,0);
	}
}
