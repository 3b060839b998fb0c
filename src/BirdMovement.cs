/*
 * Moves the object along its local forward axis at 30 units per second, only while the game is in
 * glider state, and destroys it five seconds after its second entry into a BorderZone trigger.
 */
using UnityEngine;

public class BirdMovement : MonoBehaviour
{
	private IGameMasterModel gmm;
	private bool isExitBorder;

	public void Awake()
	{
		gmm = GetScripts.GetGameMasterView().Model;
	}


    public void OnTriggerEnter(Collider other)
    {
		
        if (other.gameObject.tag == "BorderZone") 
		{
			// The first BorderZone entry only sets the flag; the second schedules the destroy.
			if (!isExitBorder) {
				isExitBorder = true;
			} else {
				Destroy (gameObject, 5);
			}
		}
	}
	

	// Update is called once per frame
	void Update ()
	{
		if (gmm.GameState != GameMasterModel.GameStates.GLIDER) return;
		transform.Translate(Vector3.forward * 30 * Time.deltaTime);
	}
}
