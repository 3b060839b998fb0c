/*
 * Listens to game status for its whole lifetime and, when StartEvent is called, raises the static
 * OnEventPlant event with itself as the sender.
 */
using Pathfinding;
using UnityEngine;

public class EventPlant : GameStatusListenerMono {    

    public static event System.EventHandler<System.EventArgs> OnEventPlant;

    public int myPlantType;

    public void Awake() {
        SetupGameStatusListener(GetScripts.GetGameMasterModel());
    }

    public void OnDestroy() {
        TearDownGameStatusListener();
    }

    public void StartEvent() {
        if (OnEventPlant != null) {
            OnEventPlant(this, new System.EventArgs());
        }
    }
    
}
