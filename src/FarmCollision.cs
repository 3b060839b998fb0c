/*
 * Reports a return to the farm. After the player has left this trigger once, every later entry by
 * the player logs a message and calls onBackToFarm on the SteamScript, if one is found.
 */
using Pathfinding;
using UnityEngine;

public class FarmCollision : MonoBehaviour {
    
    private bool leftFarm;

    public void OnStart() {        
        leftFarm = false;
    }

    public void OnTriggerExit(Collider other) {        
        if (other.gameObject.tag == "Player") {            
            // Never reset to false, so each re-entry after the first exit counts as a return.
            leftFarm = true;
        }
    }

    public void OnTriggerEnter(Collider other) {        
        if (other.gameObject.tag == "Player" && leftFarm) {            
            
            Debug.Log("Back on farm");
            SteamScript ss = GetScripts.GetSteamScript();
            if (ss != null)
            {
                ss.onBackToFarm();
            }
            
        }
    }
}
