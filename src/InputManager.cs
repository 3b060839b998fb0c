/*
 * Turns left mouse input into desert clicks and horizontal drags while the game is in the MAP or
 * TUTORIAL state. Setup is retried each frame until a Main Camera is found, and then the screen
 * width in world units is measured once. A held button becomes a drag once the movement from the
 * press exceeds 5 world units. A release that was not a drag raises OnDesertClick unless the
 * pointer is over a UI object.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class InputManager : GameStatusListenerMono {

	// takes care of clicks, drags

	// to notify people

    public static event Action OnDesertClick;    
    public static event EventHandler<DragEventArgs> OnDrag;
	

	private bool buttonHit;
	private float screenWidthWorld;
	private Vector2 startPos;
	private Vector2 lastPos;
	private bool isDrag;
	private bool isActive;
	private bool isStarted;
	private bool startedOnDesert;

	public void Awake(){
		SetupGameStatusListener (GetScripts.GetGameMasterModel ());
	}

	void OnEnable(){
		startedOnDesert = false;
		Debug.Log ("InputManager: script was enabled");
	}

	private bool SetupInputManager(){
		Camera myCamera = GameObject.Find ("Main Camera")?.GetComponent<Camera> ();
		if(myCamera == null){
			return false;		
		}

		float leftumleft =  Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x;
		float rightumright = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)).x;
		screenWidthWorld = rightumright - leftumleft;

		return true;
	}

	public void OnDestroy(){		
		TearDownGameStatusListener ();
	}

	



	#region Status
	public override void HandleGameStateAll (GameMasterModel.GameStates newState)
	{
		if (newState == GameMasterModel.GameStates.MAP || newState == GameMasterModel.GameStates.TUTORIAL) {
			isActive = true;
		} else {
			isActive = false;		
		}

	}
	#endregion

	public void Update(){
		if (!isStarted) {
			isStarted = SetupInputManager ();
			if(!isStarted){
				return;			
			}
		}
		if (isActive) {
			if (Input.GetMouseButtonDown (0)) {
				startPos = Input.mousePosition;
				lastPos = startPos;
			} 

			if (Input.GetMouseButton (0)) {
				float incrementalMouseMovement = Input.mousePosition.x - lastPos.x;
				// Pixel movement is scaled by world width over screen width: with a 40-unit view
				// on 800 pixels, a 100-pixel move is 5 units, which is not yet a drag.
				float fullMouseMovement = (screenWidthWorld / Screen.width) * ( Input.mousePosition.x - startPos.x);
				if (fullMouseMovement > 5 || fullMouseMovement < -5) {
					lastPos = Input.mousePosition;
					isDrag = true;
					if (OnDrag != null) {
						// The amount sent is the movement since the last sent drag, not since the
						// press, converted to world units.
						OnDrag (this, new DragEventArgs (screenWidthWorld / Screen.width * incrementalMouseMovement));
					}
				}
				// else still unsure if click or drag				
			}

			if (Input.GetMouseButtonUp (0)) {
				if (!isDrag) {
					// Click 
					if (OnDesertClick != null && !EventSystem.current.IsPointerOverGameObject()) {
						OnDesertClick ();
					}
				} else {
					isDrag = false;
				}
			}
		}
	}



}


public class DragEventArgs : EventArgs
{	
	//Data to go with Event
	public DragEventArgs( float amount)
	{		
		
		Amount = amount;
	}
	
	public float Amount{ get; set;}
}
