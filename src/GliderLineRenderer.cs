using UnityEngine;

public class GliderLineRenderer : MonoBehaviour {

	public Transform glider,francisco;
	LineRenderer lineRenderer;

	// Use this for initialization
	public void Awake () {
		lineRenderer = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	public void Update () {

		// Points are given in this object's local space, which matches a LineRenderer drawing in
		// local space.
		lineRenderer.SetPosition(0,transform.InverseTransformPoint(glider.position));
		lineRenderer.SetPosition(1,transform.InverseTransformPoint(francisco.position));
	}
}
