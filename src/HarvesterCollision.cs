/*
 * Starts a game over, with reason AMELIA, when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class HarvesterCollision : MonoBehaviour {

    public void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Player")
        {
            GetScripts.GetGameMasterModel().StartGameOver(GameMasterModel.GameOverReason.AMELIA);
        }
    }
}
