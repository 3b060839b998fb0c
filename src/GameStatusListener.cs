/*
 * Subscribes to a game master model's state-change and lifecycle events and routes most new states
 * to an overridable handler that does nothing by default. Subclasses call SetupGameStatusListener
 * with the model to subscribe and TearDownGameStatusListener to unsubscribe. The stored model
 * reference is shared by setup, teardown and the dispatcher's sender check.
 * HandleGameStateChangedEvent first runs HandleGameStateAll, then checks the sender, then calls
 * the handler for that state. Reset, PrepareForGame, SetupNewGame and LoadGame run when the model
 * resets, prepares, starts a new game or loads a save.
 */
using UnityEngine;
using System;

/// <summary>
/// The goal of this class is to separate MonoBehaviourClasses from the Mediator Pattern.
/// Is also used whenever we need to perform a custom action for a different GameState.
/// </summary>
public class GameStatusListener : IGameStatusListener {

    /// <summary>
    /// Null until setup runs and again after teardown. The dispatcher compares each event's sender
    /// against it.
    /// </summary>
    protected IGameMasterModel gameMasterModel;

    public GameStatusListener ()
    {
        gameMasterModel = null;
    }

    /// <summary>
    /// Each call adds every handler again, so calling it twice without a teardown makes each
    /// handler run twice per event.
    /// </summary>
    protected void SetupGameStatusListener (IGameMasterModel gameModel)
    {
        gameMasterModel = gameModel;
        //Whenever Model publishes new Event, HandleGameStateChangedEvent handles it
        gameMasterModel.GameStateChangedEvent += HandleGameStateChangedEvent;
        //Register for Methods needed to reset or setup a new Game
        gameMasterModel.ResetGameEvent += Reset;
        gameMasterModel.StartNewGameEvent += SetupNewGame;
        gameMasterModel.LoadGameEvent += LoadGame;
        gameMasterModel.PrepareGameEvent += PrepareForGame;
    }

    /// <summary>
    /// Setup must have run first, since the model reference is used here without a null check.
    /// </summary>
    protected void TearDownGameStatusListener ()
    {
        gameMasterModel.GameStateChangedEvent -= HandleGameStateChangedEvent;
        gameMasterModel.ResetGameEvent -= Reset;
        gameMasterModel.StartNewGameEvent -= SetupNewGame;
        gameMasterModel.LoadGameEvent -= LoadGame;
        gameMasterModel.PrepareGameEvent -= PrepareForGame;
        gameMasterModel = null;
    }

    /// <summary>
    /// This function is the core of this class and handles the resulting action of an Event.
    /// </summary>
    public virtual void HandleGameStateChangedEvent (object sender, GameStateEventArgs newState)
    {
        // This runs before the sender check, so the catch-all handler still executes when the
        // mismatch exception is thrown just after.
        HandleGameStateAll(newState.NewState);
        // A sender that is not a GameMasterModel makes the cast throw InvalidCastException before
        // the comparison.
        if (gameMasterModel != (GameMasterModel)sender)
        {
            throw new Exception("Game model mismatch");
        }

        // NONE, CITY, TUTORIAL and DEPORTATION have no case here, so they reach only
        // HandleGameStateAll.
        switch (newState.NewState)
        {
            case GameMasterModel.GameStates.SPLASH:
                {
                    HandleGameStateSplash();
                    break;
                }

            case GameMasterModel.GameStates.MAINMENU:
                {
                    HandleGameStateMainMenu();
                    break;
                }

            case GameMasterModel.GameStates.INTRO:
                {
                    HandleGameStateIntro();
                    break;
                }

            case GameMasterModel.GameStates.MAP:
                {
                    HandleGameStateMap();
                    break;
                }
            case GameMasterModel.GameStates.PAUSE:
                {
                    HandleGameStatePause();
                    break;
                }
            case GameMasterModel.GameStates.INVENTORY:
                {
                    HandleGameStateInventory();
                    break;
                }

            case GameMasterModel.GameStates.EVENT:
                {
                    HandleGameStateDesertEvent();
                    break;
                }

            case GameMasterModel.GameStates.GAMEOVER:
                {
                    HandleGameStateGameOver();
                    break;
                }

            case GameMasterModel.GameStates.END:
                {
                    HandleGameStateEnd();
                    break;
                }

            case GameMasterModel.GameStates.GLIDER:
                {
                    HandleGameStateGlider();
                    break;
                }
            case GameMasterModel.GameStates.PRE_GLIDER:
                {
                    HandleGameStatePreGlider();
                    break;
                }

            // END_GAME is entered through the model's StartFinalStage and is handled separately
            // from END.
            case GameMasterModel.GameStates.END_GAME:
                {
                    HandleGameStateFinalStage();
                    break;
                }
            case GameMasterModel.GameStates.NEW_COLLECTION_ITEM:
                {
                    HandleGameStateNewCollectionItem();
                    break;
                }
            case GameMasterModel.GameStates.DONATION:
                {
                    HandleGameStateDonation();
                    break;
                }
        }
    }

    /// <summary>
    /// Called for every state change, including states with no dedicated case. Override it for
    /// behaviour shared by all changes.
    /// </summary>
    public virtual void HandleGameStateAll(GameMasterModel.GameStates newState)
    {

    }

    public virtual void HandleGameStateSplash()
    {

    }

    public virtual void HandleGameStateMainMenu()
    {

    }

    public virtual void HandleGameStateIntro()
    {

    }

    public virtual void HandleGameStateMap()
    {

    }

    public virtual void HandleGameStatePause()
    {

    }

    public virtual void HandleGameStateInventory()
    {

    }

    public virtual void HandleGameStateDesertEvent()
    {

    }

    public virtual void HandleGameStateGameOver()
    {

    }

    public virtual void HandleGameStateEnd()
    {

    }

    public virtual void HandleGameStateGlider()
    {

    }

    public virtual void HandleGameStatePreGlider()
    {

    }

    public virtual void HandleGameStateFinalStage()
    {

    }

    public virtual void HandleGameStateNewCollectionItem()
    {

    }

    public virtual void HandleGameStateDonation()
    {

    }

    /// <summary>
    /// Raised when returning to the main menu from any state but the splash, and when a tutorial
    /// started from the intro finishes.
    /// </summary>
    public virtual void Reset()
    {

    }

    /// <summary>
    /// Raised when a tutorial starts, when a save is continued, and when the desert is entered from
    /// the intro or tutorial.
    /// </summary>
    public virtual void PrepareForGame()
    {

    }


    /// <summary>
    /// Raised only when the desert is entered from the intro or tutorial, right after
    /// PrepareForGame.
    /// </summary>
    public virtual void SetupNewGame()
    {
        
    }

    /// <summary>
    /// Raised after the save data is loaded in ContinueGame and before the desert is rebuilt from
    /// it.
    /// </summary>
    public virtual void LoadGame()
    {

    }
}
