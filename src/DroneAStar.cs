/*
 * Pathfinding drone controller. It can act in glider state outside the tutorial, and in map state
 * at any time. On Awake it plays myAudio at its transform if one is set. While enabled, the
 * land-button event moves it to layer 15.
 */
using UnityEngine;
using Pathfinding;



public class DroneAStar : AStarController
{
	public AudioClip myAudio;
	[System.NonSerialized]
	public bool isMoving;

    public virtual void Awake()
    {
        Setup();
        // && binds tighter than ||, so map state allows acting even in the tutorial.
        if (gameMasterModel.GameState == GameMasterModel.GameStates.GLIDER && !gameMasterModel.IsTutorial || gameMasterModel.GameState == GameMasterModel.GameStates.MAP)
            canAct = true;
        else
            canAct = false;
		Debug.Log ("ASTAR AWAKE!!!!!!!");
		if (myAudio != null) {
			Debug.Log ("ASTAR PLAYING SOUND!!!!!");
			AudioManagerModel.Current.Play (myAudio, transform, AudioManagerModel.AudioType.SFX3D,true);
		}
    }

    public virtual void OnEnable()
    {
        // Unsubscribed in OnDisable, so disabled drones ignore the land button.
        GliderUIScreen.LandButtonEvent += ChangeLayer;
    }

    public virtual void OnDisable()
    {
        GliderUIScreen.LandButtonEvent -= ChangeLayer;
    }

    void ChangeLayer()
    {
        gameObject.layer = 15;
    }
    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.GLIDER || newState == GameMasterModel.GameStates.MAP)
            canAct = true;
        else
            canAct = false;
    }
}
