/*
 * A Player-tagged collider entering this trigger starts the end screen.
 */
using UnityEngine;

public class EndOfGameTrigger : MonoBehaviour {
	
	public void OnTriggerEnter(Collider other)
        {
            if (other.transform.tag == "Player")
            {
                IGameMasterModel gm = GetScripts.GetGameMasterView().Model;
				// Ignored unless the game is in END_GAME or GAMEOVER.
				gm.StartEnd();
            }
        }
}
