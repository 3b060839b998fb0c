/*
 * Declares the shared game control contracts: an enum for what an effect acts on, the model
 * interface and the view interface. The model drives the game through Start and Stop calls that
 * move between game states, and it exposes the managers, databases, quest log and flags that other
 * scripts read. It also raises lifecycle events for reset, new game, load and prepare. The view
 * interface creates, activates and tears down the desert, tutorial and glider scenes, and its
 * Model property gives scripts a way to reach the model.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

/// <summary>
/// The values are set explicitly, so serialized integers keep their meaning when members are added;
/// renumbering a member would remap data already stored.
/// </summary>
[Serializable]
public enum ImpactTarget : int
{
    NONE = 0,
    PERSON = 1,      
    HEALTH_FRANCISCO = 2,
    HEALTH_AMELIA = 3,
    HEALTH_GLIDER = 4,
    RANGE_GLIDER = 5,
    WATER = 6,
    INVENTORY = 7,
    EVENT = 8,
    ITEM = 9

}

public interface IGameMasterModel
{
    void RegisterForStateChange();

    void StartSplash();
    void StartMainMenu();
    void StartGame();
    void StartDesert(GenerationManager.DesertType desertType);
    void StartPause();
    void StopPause();
    void StartNewCollectionItem();
    void StopNewCollectionItem();
    void StartDonation();
    void StopDonation();
    void StartInventory();
    void StopInventory();
    void StartDesertEvent();
    void StopDesertBreak();
    void StartEnd();
    void StartGameOver(GameMasterModel.GameOverReason cause);
    void StartGliderGame();
    void StopGliderGame();
    
    void StartTutorial(bool isNewGame);
    void StartPreGlider();

    void ContinueGame();
    void StartCity();
    void StartFinalStage();
    void SetMockState(GameMasterModel.GameStates newState);
    void OnGliderStopped();

    void StopTutorial();

    void ContinueAfterTutorial();
    
    void HideMapsCinematics();
    
    void StartDeportation();

    void HideSecondaryMap();
    
    void GliderDied();

    void GliderHealed();

    void DeleteSave();

    /// <summary>
    /// WellController and WellInterface read CurrentDesertNumber through this manager to decide
    /// whether the donation counts as done.
    /// </summary>
    GenerationManager GeneratManager { get; }
    StatsManager StatsManager { get; }
    GameMasterModel.GameStates GameState { get; }

    ItemDatabase ItemDataBase { get; }
    QuestDatabase QuestDatabase { get; }

    GameMasterModel.GameOverReason GameOverCause { get; }

    bool IsGliderDead { get; }

    bool IsGliderComplete { get; }

    Questlog QuestLog { get; }

    bool IsTutorial { get; }
    bool IsDeportation { get; }
    
    /// <summary>
    /// WellTrigger checks this before showing its map button, so the button does not appear while a
    /// state switch is not allowed.
    /// </summary>
    bool CanSwitchState{ get; }
    
    float PlaythroughTime { get; }

    void       CreateItemDataBase();
    void       CreateQuestDatabase();
    CityManagerModel CreateCityManager(CityView cv);

    void SaveGame(bool canLoad);
    bool CanLoad();

    event EventHandler<GameStateEventArgs> GameStateChangedEvent;
    
    event Action ResetGameEvent;
    event Action StartNewGameEvent;
    event Action LoadGameEvent;
    event Action PrepareGameEvent;

    bool CheckIfPhoneUI();

}


public interface IGameMasterView
{
    /// <summary>
    /// Well scripts reach the model through this property, not through a direct reference.
    /// </summary>
    IGameMasterModel Model { get; }

    void CreateDesert();
    void LoadDesert();
    void ActivateMainCamera();

    void CreateTutorial();

    void DeactivateGlider();
    void DeactivateDesert();
    void DeactivateTutorial();
    void CreateGliderGame();
    void DestroyGliderGame();
    void StopTutorial();
    void CreateItemDatabase(ItemDatabase idb);

    void Reset();
    void ResetOnDeportation();
    
    void ActivateDesert();

    UIElementsManager getChosenUI();
    bool CheckIfPhoneUI();
}
