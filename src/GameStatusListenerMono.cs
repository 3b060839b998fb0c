/*
 * Gives MonoBehaviour components a base that turns the game master model's events into empty
 * virtual hooks, so a subclass overrides only the hooks it needs. A subclass calls
 * SetupGameStatusListener with a model to attach five handlers, and TearDownGameStatusListener to
 * detach them and drop the model. The stored gameMasterModel is shared by both calls and is also
 * checked against each event's sender. Every state change first reaches HandleGameStateAll, then
 * the one per-state hook its switch picks.
 */
using UnityEngine;
using System;


//This script basically just listens to the Game Master and blanks out all the events, so you don't have to.  


public class GameStatusListenerMono : MonoBehaviour, IGameStatusListener
{
    /// <summary>
    /// Set by SetupGameStatusListener and cleared by TearDownGameStatusListener; teardown
    /// dereferences it, so teardown must follow a setup with a non-null model.
    /// </summary>
    protected IGameMasterModel gameMasterModel;


    public GameStatusListenerMono()
    {
        gameMasterModel = null;
    }


    protected void SetupGameStatusListener(IGameMasterModel gameModel)
    {
        this.gameMasterModel = gameModel;
        if(gameModel == null){
            Debug.Log("I don't have a gameModel on GameStatusListener!");
        }
        // Each handler added here has a matching removal in TearDownGameStatusListener; a second
        // setup without teardown subscribes twice, and each hook then runs twice per event.
        gameMasterModel.GameStateChangedEvent += HandleGameStateChangedEvent;
		gameMasterModel.ResetGameEvent += Reset;
		gameMasterModel.StartNewGameEvent += SetupNewGame;
		gameMasterModel.LoadGameEvent += LoadGame;
		gameMasterModel.PrepareGameEvent += PrepareForGame;
    }

    protected void TearDownGameStatusListener()
    {
        gameMasterModel.GameStateChangedEvent -= HandleGameStateChangedEvent;
		gameMasterModel.ResetGameEvent -= Reset;
		gameMasterModel.StartNewGameEvent -= SetupNewGame;
		gameMasterModel.LoadGameEvent -= LoadGame;
		gameMasterModel.PrepareGameEvent -= PrepareForGame;
        
        this.gameMasterModel = null;
    }

    private void HandleGameStateChangedEvent(System.Object sender, GameStateEventArgs newState)
    {
		HandleGameStateAll(newState.NewState);
        // The sender is compared by reference with the stored model; an event from another model
        // throws only after HandleGameStateAll has already run for it.
        if (gameMasterModel != (IGameMasterModel)sender)
        {
            throw new Exception ("Game model mismatch on: " + this);
        }
			
		// A state without a case here, for example TUTORIAL, which InputManager checks, reaches
		// only HandleGameStateAll.
		switch (newState.NewState)
		{
			case GameMasterModel.GameStates.SPLASH:
				HandleGameStateSplash();	
				break;
            case GameMasterModel.GameStates.MAINMENU:
                HandleGameStateMainMenu();
                break;
            case GameMasterModel.GameStates.INTRO:
                HandleGameStateIntro();
                break;
            case GameMasterModel.GameStates.MAP: 
                HandleGameStateMap();
                break;
			case GameMasterModel.GameStates.PAUSE: 
				HandleGameStatePause();
				break;
			case GameMasterModel.GameStates.INVENTORY:
				HandleGameStateInventory();
				break;      
			case GameMasterModel.GameStates.EVENT: 
				HandleGameStateDesertEvent();
				break;
			case GameMasterModel.GameStates.GAMEOVER: 
				HandleGameStateGameOver();
				break;
			case GameMasterModel.GameStates.END: 
				HandleGameStateEnd();
				break;
			case GameMasterModel.GameStates.GLIDER: 
				HandleGameStateGlider();
				break;
			case GameMasterModel.GameStates.PRE_GLIDER: 
				HandleGameStatePreGlider();
				break;
			case GameMasterModel.GameStates.END_GAME: 
				HandleGameStateFinalStage();
				break;
			case GameMasterModel.GameStates.NEW_COLLECTION_ITEM: 
				HandleGameStateNewCollectionItem();
				break;
			case GameMasterModel.GameStates.DONATION: 
				HandleGameStateDonation();
				break;
		}

    }


	//These are the functions that are implemented.  
	public virtual void HandleGameStateAll(GameMasterModel.GameStates newState){}
	public virtual void HandleGameStateSplash(){}
	public virtual void HandleGameStateMainMenu(){}
	public virtual void HandleGameStateIntro(){}
	public virtual void HandleGameStateMap(){}
	public virtual void HandleGameStatePause(){}
	public virtual void HandleGameStateInventory(){}
	public virtual void HandleGameStateDesertEvent(){}
	public virtual void HandleGameStateGameOver(){}
	public virtual void HandleGameStateEnd(){}
	public virtual void HandleGameStateGlider(){}
	public virtual void HandleGameStatePreGlider(){}
	public virtual void HandleGameStateFinalStage(){}
	public virtual void HandleGameStateNewCollectionItem(){}
	public virtual void HandleGameStateDonation(){}
	/// <summary>
	/// Reset, PrepareForGame, SetupNewGame and LoadGame are bound in SetupGameStatusListener to the
	/// model's reset, prepare, start-new-game and load events.
	/// </summary>
	public virtual void Reset(){}
	public virtual void PrepareForGame(){}
	public virtual void SetupNewGame(){}
	public virtual void LoadGame(){}
		

	
}
