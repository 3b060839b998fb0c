/// <summary>
/// Callbacks for game state changes: HandleGameStateAll receives every new state as a value, each
/// other HandleGameState method stands for a single state, and four hooks cover reset, new game,
/// load and preparation.
/// </summary>
public interface IGameStatusListener
{
    void HandleGameStateAll(GameMasterModel.GameStates newState);
    void HandleGameStateSplash();
    void HandleGameStateMainMenu();
    void HandleGameStateIntro();
    void HandleGameStateMap();
    void HandleGameStatePause();
    void HandleGameStateInventory();
    void HandleGameStateDesertEvent();
    void HandleGameStateGameOver();
    void HandleGameStateEnd();
    void HandleGameStateGlider();
    void HandleGameStatePreGlider();
    void HandleGameStateFinalStage();
    void HandleGameStateNewCollectionItem();
    void HandleGameStateDonation();

    void Reset();
    void SetupNewGame();
    void LoadGame();
    void PrepareForGame();
}
