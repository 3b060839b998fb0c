using UnityEngine;

public class PlantsController : MonoBehaviour {
    /// <summary>
    /// Filled in the inspector; this class does not change it.
    /// </summary>
    public Plant[] myPlants;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
