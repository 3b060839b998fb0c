/*
 * Starts or stops both engine particle effects together.
 */
using UnityEngine;

public class GliderParticleController : MonoBehaviour {

	public GameObject engineEffect01;
	public GameObject engineEffect03;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}



	/// <summary>
	/// State 1 plays both effects, 0 stops them, and any other value leaves them unchanged.
	/// </summary>
	void GliderParticles(int effectState)
	{
		if (effectState == 1)
		{
			engineEffect01.GetComponent<ParticleSystem>().Play();
			engineEffect03.GetComponent<ParticleSystem>().Play();
		}		
		
		if (effectState == 0)
		{
			engineEffect01.GetComponent<ParticleSystem>().Stop();
			engineEffect03.GetComponent<ParticleSystem>().Stop();
		}			

	}
}
