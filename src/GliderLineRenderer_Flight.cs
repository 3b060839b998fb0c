/*
 * Each frame copies the six point transforms into the LineRenderer, so the line follows them.
 */
using UnityEngine;

public class GliderLineRenderer_Flight : MonoBehaviour {

	public Transform point01;
	
	public Transform point02;
	
	public Transform point03;
	
	public Transform point04;
	
	public Transform point05;

	public Transform point06;

	private LineRenderer lineRenderer;

	public void Awake()
	{
		lineRenderer = GetComponent<LineRenderer>();
	}

	public void Update()
	{
		// Positions are converted into this object's local space, which matches a renderer that
		// draws in local space; the renderer needs at least six positions for indices 0 to 5.
		lineRenderer.SetPosition(0, transform.InverseTransformPoint(point01.position));
		lineRenderer.SetPosition(1, transform.InverseTransformPoint(point02.position));
		lineRenderer.SetPosition(2, transform.InverseTransformPoint(point03.position));
		lineRenderer.SetPosition(3, transform.InverseTransformPoint(point04.position));
		lineRenderer.SetPosition(4, transform.InverseTransformPoint(point05.position));
		lineRenderer.SetPosition(5, transform.InverseTransformPoint(point06.position));
	}
}
