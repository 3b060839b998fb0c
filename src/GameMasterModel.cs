using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

///Responsible for saving the current Game State
public class GameMasterModel : IGameMasterModel
{
    #region Fields

    /// <summary>
    /// Kept for the GameOverCause getter; set only on the first lines of StartGameOver, after the
    /// tutorial check.
    /// </summary>
    private GameOverReason _gameOverCause;
    private IGameMasterView view;
    private StatsManager _statsManager;
    private ItemDatabase _itemDataBase;
    private QuestDatabase _questDatabase;
    private GameStates _gameState;
    private GameStates stateBeforePause;
    private GameStates stateBeforeInventory;
    private GameStates stateBeforeTutorial;
    /// <summary>
    /// True from GliderDied until GliderHealed or Reset; it is set even when the glider state gate
    /// in GliderDied fails.
    /// </summary>
    private bool _gliderIsDead = false;
    /// <summary>
    /// Time.time when playtime was last added; SaveGame adds the time since this mark and moves it
    /// forward.
    /// </summary>
    private float playthroughKey;
    /// <summary>
    /// Water at glider start; OnGliderStopped takes this from the current water to get what was
    /// collected.
    /// </summary>
    private float waterOnStartGliderGame;

    #endregion

    #region Konstructor

    /// <summary>
    /// Order matters: the view must be stored before SetUpGame, because CreateItemDataBase calls
    /// back into it.
    /// </summary>
    public GameMasterModel(IGameMasterView view)
    {
        //Fixer for LitJson and iOS bug: PlayerData NoSuchMethodFound InvokeMember
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        //Prevent the screen from turning off
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        this.view = view;

        // StatsManager is built before SetUpGame so the objects created there can already reach
        // stats through this model.
        _statsManager = new StatsManager(this);

        JsonGetter.StartUp();

        SetUpGame();
        
        Debug.LogWarning("New GMM");
    }    
    
    #endregion

    #region Properties

    //Data Instances
    public GenerationManager GeneratManager { get; private set; }
    /// <summary>
    /// Built only while null, so SetUpGame keeps an existing quest log instead of replacing it.
    /// </summary>
    public Questlog QuestLog { get; private set; }
    public CityManagerModel CityManager { get; private set; }

    //GameStates
    public bool IsTutorial { get; private set; }
    /// <summary>
    /// Set by StartDeportation; the next StartDesert resets the old desert instead of making a new
    /// one, then clears it.
    /// </summary>
    public bool IsDeportation { get; private set; }
    //Switching GameState
    public bool CanSwitchState { get; private set; }

    #endregion

    #region Events

    /// <summary>
    /// Event that will notify listeners that a different game state has been entered
    /// </summary>
    public event EventHandler<GameStateEventArgs> GameStateChangedEvent;
    /// <summary>
    /// Event that will notify listeners to run a reset function
    /// </summary>
    public event Action ResetGameEvent; //Action: Gets a void method
    /// <summary>
    /// Event that will notify listeners to run a reset function before playing 
    /// </summary>
    public event Action PrepareGameEvent; //Action: Gets a void method
    /// <summary>
    /// Event that will notify listeners about a new game being started
    /// </summary>
    public event Action StartNewGameEvent; //Action: Gets a void method
    /// <summary>
    /// Event that will notify listeners about a saved game being loaded
    /// </summary>
    public event Action LoadGameEvent; //Action: Gets a void method

    /// <summary>
    /// Static, so subscribers stay attached across model instances and must unsubscribe themselves.
    /// </summary>
    public static event Action OnGliderDied;

    #endregion

    #region Gameflow

    /// <summary>
    /// Seconds played over the whole run, summed across sessions: loading sets it from the save
    /// file.
    /// </summary>
    public float PlaythroughTime { get; private set; }

    /// <summary>
    /// Instantiate the ItemDatabase.
    /// </summary>
    public void CreateItemDataBase()
    {
        _itemDataBase = new ItemDatabase();
        view.CreateItemDatabase(_itemDataBase);
    }

    public void CreateQuestDatabase()
    {
        // The database gets this model and loads right away, so it is filled before the quest log
        // is built.
        _questDatabase = new QuestDatabase(this);
        _questDatabase.Load();
    }

    public CityManagerModel CreateCityManager(CityView cv)
    {
        // Later calls get the same instance and ignore a new CityView.
        if (CityManager == null)
        {
            CityManager = new CityManagerModel(this, cv);
        }
        return CityManager;
    }

    /// <summary>
    /// Sets up the game and all the neccessary objects.
    /// </summary>
    public void SetUpGame()
    {
        GeneratManager = new GenerationManager(this);

        //Create ItemDatabase
        CreateItemDataBase();

        //Create QuestDatabase
        CreateQuestDatabase();

        //if it is first Start, not when Load
        if (QuestLog == null)
        {
            QuestLog = new Questlog(this);
        }
    }

    #endregion

    #region Statechanges

    /// <summary>
    /// Callers clear CanSwitchState here; the next ChangeState sets it again. While it is false,
    /// StartGameOver outside EVENT does not finish the game over, and GliderDied raises no event.
    /// </summary>
    public void RegisterForStateChange()
    {
        CanSwitchState = false;
    }
    
    private void ConfirmStateChange()
    {
        CanSwitchState = true;
    }

    /// <summary>
    /// The state is set before the event is sent, so listeners reading GameState see the new value.
    /// CanSwitchState is confirmed only after all listeners have returned.
    /// </summary>
    private void ChangeState(GameStates newState)
    {
        _gameState = newState;
        SendGameStateChangedEvent(_gameState);
        ConfirmStateChange();
    }

    /// <summary>
    /// Setup the Splash Screen
    /// </summary>
    public void StartSplash()
    {
        // Runs only once per model, from NONE; a second call is ignored.
        if (_gameState == GameStates.NONE)
        {
            ChangeState(GameStates.SPLASH);
        }
    }

    /// <summary>
    /// Setup of the MainMenu.
    /// </summary>
    public void StartMainMenu()
    {
        if (_gameState == GameStates.PAUSE || _gameState == GameStates.GAMEOVER || _gameState == GameStates.SPLASH || _gameState == GameStates.END || _gameState == GameStates.TUTORIAL)
        {
            // Coming from splash there is nothing to tear down. From every other allowed state the
            // model, the view and the listeners are all reset.
            if (_gameState != GameStates.SPLASH)
            {
                Reset();
                view.Reset();
                ResetGame();
            }

            ChangeState(GameStates.MAINMENU);
        }
    }

    /// <summary>
    /// Setup of the Tutorial.
    /// </summary>
    public void StartTutorial(bool isNewGame)
    {
        if (_gameState == GameStates.INTRO || _gameState == GameStates.MAINMENU)
        {
            if (isNewGame)
            {
                // Tutorial started as part of a new game; ContinueAfterTutorial will then start
                // the run rather than go back to the menu.
                stateBeforeTutorial = GameStates.INTRO;
            }
            else
            {
                stateBeforeTutorial = _gameState;
            }

            //IsTutorial is important because it is set before setting the GM to EVENT
            PlayerPrefs.SetString("Tutorial", "true");
            // Set before PrepareGame and the TUTORIAL change, so listeners already see tutorial
            // mode.
            IsTutorial = true;
            PrepareGame();

            CreateTutorial();
            ChangeState(GameStates.TUTORIAL);
        }
    }

    public void StopTutorial()
    {
        if (_gameState == GameStates.TUTORIAL)
        {
            view.StopTutorial();
        }
    }

    public void ContinueAfterTutorial()
    {
        // Cleared first so the resets below and StartGame behave as in normal play.
        IsTutorial = false;
        //StateBeforeTutorial must be INTRO
        if (stateBeforeTutorial == GameStates.INTRO)
        {
            Reset();
            view.Reset();
            ResetGame();
            StartGame();
        }
        else
        {
            StartMainMenu();
        }
    }

    /// <summary>
    /// Start a new Game.
    /// </summary>
    public void StartGame()
    {
        //The other option is: GameStates.TUTORIAL
        if (_gameState == GameStates.MAINMENU || _gameState == GameStates.TUTORIAL)
        {
            // New run: playtime starts at zero and timing starts now.
            PlaythroughTime = 0;
            playthroughKey = Time.time;
            ChangeState(GameStates.INTRO);
        }
    }

    /// <summary>
    /// Starts the mini game "Glider" where you have to collect water.
    /// </summary>
    public void StartGliderGame()
    {
        if (_gameState == GameStates.PRE_GLIDER)
        {
            CreateGliderGame();
            ChangeState(GameStates.GLIDER);
            // Read after the state change, so water added by GLIDER listeners counts in the
            // baseline.
            waterOnStartGliderGame = _statsManager.WaterManager.CurrentWater;
            Debug.Log("water: " + waterOnStartGliderGame);
        }
    }

    /// <summary>
    /// begins when glider stops moving.
    /// </summary>
    public void OnGliderStopped()
    {
        if (!IsTutorial)
        {
            // Landing handling and achievements happen in MAP state only after a real run, not in
            // the tutorial.
            ChangeState(GameStates.MAP);

            // FindWithTag returns null when no object carries the tag, and then GetComponent
            // throws. At least one object tagged "HiddenItemLanding" must exist at this point.
            LandingHiddenItemController landing = GameObject.FindWithTag("HiddenItemLanding").GetComponent<LandingHiddenItemController>();
            if (landing != null)
            {
                landing.dealWithLanding();
            }

            float collectedWater = _statsManager.WaterManager.CurrentWater - this.waterOnStartGliderGame;
            // Water is reported in units of ten: 35 collected becomes 3.5.
            collectedWater /= 10;

            Debug.Log("water collected: " + collectedWater);

            SteamScript script = GetScripts.GetSteamScript();
            if (script != null)
            {
                script.onWaterCollected(collectedWater);
            }
        } else
        {
            ChangeState(GameStates.TUTORIAL);
        }

        // In the tutorial SaveGame returns at once, so this saves only real runs.
        SaveGame(true);
    }

    /// <summary>
    /// Stops the mini game "Glider" for any reason.
    /// </summary>
    public void StopGliderGame()
    {
        if (_gameState == GameStates.GLIDER || _gameState == GameStates.PRE_GLIDER)
        {
            // Only ends the glider; the view's coroutine later calls OnGliderStopped.
            HideSecondaryMap();
        }
    }

    /// <summary>
    /// Start a change in desert/ loading of desert.
    /// </summary>
    public void StartDesert(GenerationManager.DesertType desertType)
    {
        if (_gameState == GameStates.INTRO || _gameState == GameStates.CITY || _gameState == GameStates.TUTORIAL)
        {
            // First entry into a desert prepares and starts a new game; coming from CITY keeps the
            // current one.
            if (_gameState == GameStates.INTRO || _gameState == GameStates.TUTORIAL)
            {
                view.ActivateMainCamera();
                PrepareGame();
                StartNewGame();
            }

            if (IsDeportation)
            {
                view.ResetOnDeportation();
                IsDeportation = false;
            }
            else
            {
                //Sets desert variables
                GeneratManager.CurrentDesertType = desertType;
                // The number of the desert now being entered; StartCity refuses new cities from 5
                // upward.
                GeneratManager.CurrentDesertNumber++;

                CreateDesert();
            }
            ChangeState(GameStates.MAP);
            // Saved as loadable, so the player can continue at the start of this desert.
            SaveGame(true);
        }
    }

    /// <summary>
    /// Setup the Pause screen.
    /// </summary>
    public void StartPause()
    {
        //Pause-Button can only be used in free gameplay
        if (_gameState == GameStates.MAP || _gameState == GameStates.CITY 
            || _gameState == GameStates.EVENT || _gameState == GameStates.GLIDER
            || _gameState == GameStates.INVENTORY || _gameState == GameStates.TUTORIAL)
        {
            //Remember the state before the pause
            stateBeforePause = _gameState;
            // PAUSE is not in the allowed list, so a second pause cannot overwrite the state
            // stored before the pause.
            ChangeState(GameStates.PAUSE);
        }
    }

    /// <summary>
    /// Leave the Pause screen.
    /// </summary>
    public void StopPause()
    {
        if (_gameState == GameStates.PAUSE)
        {
            ChangeState(stateBeforePause);
        }
    }

    /// <summary>
    /// Setup the Inventory.
    /// </summary>
    public void StartInventory()
    {
        //Inventory can only be opened in freeGamePlay
        if (_gameState == GameStates.MAP || _gameState == GameStates.CITY 
            || _gameState == GameStates.EVENT || _gameState == GameStates.TUTORIAL)
        {
            //Remember the state before the inventory
            stateBeforeInventory = _gameState;
            // INVENTORY and PAUSE are left out of the allowed list, so the stored return state
            // always points back into gameplay.
            ChangeState(GameStates.INVENTORY);
        }
    }

    /// <summary>
    /// Leave the Inventory.
    /// </summary>
    public void StopInventory()
    {
        if (_gameState == GameStates.INVENTORY)
        {
            ChangeState(stateBeforeInventory); 
        }
    }

    /// <summary>
    /// Start the state to show collected items.
    /// </summary>
    public void StartNewCollectionItem()
    {
        if (_gameState == GameStates.MAP)
        {
            ChangeState(GameStates.NEW_COLLECTION_ITEM);
        }
    }

    /// <summary>
    /// Return to the map after showing collected items.
    /// </summary>
    public void StopNewCollectionItem()
    {
        if (_gameState == GameStates.NEW_COLLECTION_ITEM)
        {
            ChangeState(GameStates.MAP);
            SaveGame(true);
        }
    }

    /// <summary>
    /// Start the state of a donation event.
    /// </summary>
    public void StartDonation()
    {
        if (_gameState == GameStates.MAP)
        {
            ChangeState(GameStates.DONATION);
        }
    }

    /// <summary>
    /// Return to the map after a donation event.
    /// </summary>
    public void StopDonation()
    {
        if (_gameState == GameStates.DONATION)
        {
            ChangeState(GameStates.MAP);
            SaveGame(true);
        }
    }

    /// <summary>
    /// Start the state of a "desert break".
    /// </summary>
    public void StartDesertEvent()
    {
        if (_gameState == GameStates.MAP || _gameState == GameStates.TUTORIAL)
        {
            ChangeState(GameStates.EVENT);
        }
    }

    /// <summary>
    /// End a "desert break" and return to the map or tutorial.
    /// </summary>
    public void StopDesertBreak()
    {
        bool endTutorial = false;
        if (_gameState == GameStates.EVENT || _gameState == GameStates.PRE_GLIDER || _gameState == GameStates.DONATION)
        {
            //Becomes true when player loses the game in a desert event
            if (GameOverFlag == false)
            {
                //Save before Glider
                if (_gameState == GameStates.PRE_GLIDER)
                {
                    // Saved before the glider runs, so a crash or loss during it resumes here.
                    SaveGame(true);
                }
                else if (IsTutorial)
                {
                    endTutorial = true;
                }

                //Back in Tutorial
                if (IsTutorial)
                {
                    ChangeState(GameStates.TUTORIAL);
                }
                else
                {                    
                    ChangeState(GameStates.MAP);
                }
                if (endTutorial == true)
                {
                    // Needs an active object named "Tutorial(Clone)"; without one, Find returns
                    // null and this line throws.
                    GameObject.Find("Tutorial(Clone)").GetComponent<TutorialController>().DisableMovement();
                }
            }
            //Finish the game over if the game is over
            else
            {
                // Sets CanSwitchState, then ChangeState to GAMEOVER clears GameOverFlag.
                ConfirmStateChange();
                FinishGameOver();
            }
        }
    }

    /// <summary>
    /// Setup the Gameover-Screen.
    /// </summary>
    public void StartGameOver(GameOverReason cause)
    {
        if (IsTutorial)
        {
            // Dying in the tutorial never ends the game.
            return;
        }
        // Set before the save and the flag, so listeners of the following changes can read the
        // cause.
        _gameOverCause = cause;

        //Delete save
        SaveGame(false);

        //EventState controls when the Game Over state is entered
        //Main chars check GameOverFlag when GM is not in EVENT state (GameOverEvent)
        GameOverFlag = true;

        SendGameOverLog(_gameOverCause);

        //When Foodtruck, Jail or Videoscreen
        if (_gameState != GameStates.EVENT)
        {
            if (CanSwitchState == true)
            {
                // Outside EVENT the game over ends at once, unless a state change is pending. In
                // EVENT it waits for StopDesertBreak.
                FinishGameOver();
            }
        }

        if (cause != GameOverReason.WON)
        {
            SteamScript script = GetScripts.GetSteamScript();
            if (script != null)
            {
                script.onDied();
            }
        }
    }

    private void FinishGameOver()
    {
        ChangeState(GameStates.GAMEOVER);
        // Cleared after the change, so listeners of GAMEOVER still see the flag as true.
        GameOverFlag = false;
    }

    private void SendGameOverLog(GameOverReason cause)
    {
    }

    /// <summary>
    /// Setup the Endscreen.
    /// </summary>
    public void StartEnd()
    {
        if (_gameState == GameStates.END_GAME || _gameState == GameStates.GAMEOVER)
        {
            view.ActivateMainCamera();
            ChangeState(GameStates.END);
        }
    }

    public void StartPreGlider()
    {
        if (_gameState == GameStates.MAP || _gameState == GameStates.TUTORIAL)
        {
            ChangeState(GameStates.PRE_GLIDER);
        }
    }

    /// <summary>
    /// Start the state of the city.
    /// </summary>
    public void StartCity()
    {
        // From the fifth desert on, cities are reached only through deportation.
        if (GeneratManager.CurrentDesertNumber >= 5 && _gameState != GameStates.DEPORTATION)
        {
            return;
        }
        if (_gameState == GameStates.MAP || _gameState == GameStates.DEPORTATION)
        {
            if(_gameState == GameStates.MAP)
            {
                // Normal arrival builds the city for this desert. Deportation shows the desert
                // again and loads the saved city.
                CityManager.PrepareCity(GeneratManager.CurrentDesertNumber);
            } else
            {
                view.ActivateDesert();
                CityManager.LoadCity(GeneratManager.CurrentDesertNumber);
            }
            ChangeState(GameStates.CITY);
        }
    }

    /// <summary>
    /// Setup a Game, which was saved before.
    /// </summary>
    public void ContinueGame()
    {
        if (_gameState == GameStates.MAINMENU)
        {
            // Listeners are prepared before the save is read, so LoadGameEvent finds fresh objects
            // to fill.
            PrepareGame();
            LoadGame();
            LoadDesert();

            PlaythroughTime = SaveFile.current.CurrentPlayTime;
            // Restores playtime, and the timing mark restarts now, so time spent in the menu is
            // not counted.
            playthroughKey = Time.time;
            ChangeState(GameStates.MAP);
        }
    }

    private void SendGameStateChangedEvent(GameStates newState)
    {
        // Without listeners no event is sent, but the state still changes.
        if (GameStateChangedEvent != null)
        {
            Debug.Log("New GameState: " + newState);
            GameStateChangedEvent(this, new GameStateEventArgs(newState));//Notification raise Event
        }
    }

    private void ResetGame()
    {
        if (ResetGameEvent != null)
        {
            ResetGameEvent();
        }
    }

    private void PrepareGame()
    {
        if (PrepareGameEvent != null)
        {
            PrepareGameEvent();
        }
    }

    private void StartNewGame()
    {
        if (StartNewGameEvent != null)
        {
            StartNewGameEvent();
        }
        // A new run clears the deportation count and the difficulty-changed marker. Both stay in
        // PlayerPrefs across runs.
        PlayerPrefs.SetInt("CurrentDeportationsNumber", 0);
        PlayerPrefs.SetString("DifficultyChanged", "FALSE");
    }

    private void LoadGame()
    {
        SaveLoad.Load();
        if (LoadGameEvent != null)
        {
            LoadGameEvent();
        }
    }

    /// <summary>
    /// Sets any state with no check of the current one.
    /// </summary>
    public void SetMockState(GameStates newState)
    {
        ChangeState(newState);
    }

    /// <summary>
    /// Start the state of final stage.
    /// </summary>
    public void StartFinalStage()
    {
        if (_gameState == GameStates.MAP)
        {
            // A finished run can no longer be continued.
            SaveGame(false);
            SendGameOverLog(GameOverReason.WON);

            // The win achievement counts only when the difficulty was not changed during the run.
            // An unknown difficulty string reports nothing.
            if (PlayerPrefs.GetString("DifficultyChanged") == "FALSE")
            {
                SteamScript script = GetScripts.GetSteamScript();

                if (PlayerPrefs.GetString("DifficultyLevel") == "EASY" && script != null)
                {
                    script.onGameWon(DifficultyLevel.EASY);
                }
                else if (PlayerPrefs.GetString("DifficultyLevel") == "MEDIUM" && script != null)
                {
                    script.onGameWon(DifficultyLevel.MEDIUM);
                }
                else if (PlayerPrefs.GetString("DifficultyLevel") == "HARD" && script != null)
                {
                    script.onGameWon(DifficultyLevel.HARD);
                }
            }

            PrepareEndGame();
            ChangeState(GameStates.END_GAME);
        }
    }

    /// <summary>
    /// Setup deportation
    /// </summary>
    public void StartDeportation()
    {
        // The flag stays set until StartDesert or Reset clears it.
        IsDeportation = true;
        ChangeState(GameStates.DEPORTATION);
    }

    /// <summary>
    /// Save Playthrough
    /// </summary>
    public void SaveGame(bool canLoad)
    {
        // Tutorial play never touches the save file or the playtime.
        if (IsTutorial)
        {
            return;
        }

        // Playtime is added before saving. Example: mark at 100 s, now 160 s: 60 s are added and
        // the mark moves to 160.
        PlaythroughTime += Time.time - playthroughKey;
        playthroughKey = Time.time;

        // Playtime is still counted while GameOverFlag is set; only the write is skipped.
        if (GameOverFlag == false) //Game should not be saved when game is over
        {
            if (SaveFile.current == null) //You can´t save a non-existing file
            {
                SaveFile.current = new SaveFile();
            }
            SaveFile.current.RecordCurrentState(this);
            // A false value keeps the file but stops CanLoad from offering it.
            SaveFile.current.canLoad = canLoad;

            SaveLoad.Save();
            Debug.LogWarning("Saved game");
        }
    }

    #endregion

    #region Getter & Setter

    public GameStates GameState { get { return _gameState; } }
    public StatsManager StatsManager { get { return _statsManager; } }
    public ItemDatabase ItemDataBase { get { return _itemDataBase; } }
    public QuestDatabase QuestDatabase { get { return _questDatabase; } }
    public GameOverReason GameOverCause { get { return _gameOverCause; } }
    public bool IsGliderDead { get { return _gliderIsDead; } }
    public bool GameOverFlag { get; private set; }
    /// <summary>
    /// Asks the stats each time; nothing is cached.
    /// </summary>
    public bool IsGliderComplete { get { return _statsManager.GliderManager.CheckIfCanFly(); } }

    public void GliderDied()
    {
        // The event is raised only during a real glider run and while no state change is pending.
        if (_gameState == GameStates.GLIDER && !IsTutorial && CanSwitchState)
        {
            if (OnGliderDied != null)
            {
                OnGliderDied();
            }
        }

        _gliderIsDead = true;
    }

    public void GliderHealed()
    {
        _gliderIsDead = false;
    }

    public bool CanLoad()
    {
        try
        {
            SaveLoad.Load();
        }
        catch (System.Runtime.Serialization.SerializationException)
        {
            SaveLoad.Delete();
            return false;
        }

        // Relies on SaveLoad.Load leaving SaveFile.current set.
        if (SaveFile.current.canLoad)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The save is kept but marked as not loadable, instead of being removed.
    /// </summary>
    public void DeleteSave()
    {
        SaveLoad.Load();
        SaveFile.current.canLoad = false;
        SaveLoad.Save();
    }

    #endregion

    #region View Communication

    private void CreateDesert()
    {
        view.CreateDesert();
    }

    private void LoadDesert()
    {
        view.LoadDesert();
    }

    private void CreateGliderGame()
    {
        view.CreateGliderGame();
    }

    private void PrepareEndGame()
    {
        view.DeactivateDesert();
    }

    private void CreateTutorial()
    {
        view.CreateTutorial();
    }

    public void HideSecondaryMap()
    {
        view.DestroyGliderGame();
    }

    /// <summary>
    /// Adjust Gamemaster for MainMenu.
    /// </summary>
    private void Reset()
    {
        // Clears only the model's flags; the view and the listeners are reset by their own calls.
        _gliderIsDead = false;
        IsTutorial = false;
        IsDeportation = false;
    }

    /// <summary>
    /// Helper function to hide every possible instance in the game (only allow one instance at a time!!!!).
    /// </summary>
    public void HideMapsCinematics()
    {
        view.DeactivateDesert();
        view.DeactivateGlider();
        view.DeactivateTutorial();
    }

    #endregion

    #region on Main View

    public bool CheckIfPhoneUI()
    {
        return view.CheckIfPhoneUI();
    }

    #endregion

    /// <summary>
    /// The declaration order sets the numeric values; changing it changes what a stored value
    /// means.
    /// </summary>
    public enum GameStates
    {
        NONE,
        SPLASH,
        MAINMENU,
        INTRO,
        MAP,
        CITY,
        EVENT,
        GLIDER,
        PRE_GLIDER,
        INVENTORY,
        PAUSE,
        GAMEOVER,
        END,
        /// <summary>
        /// The won end, before the end screen; GAMEOVER is used for losses.
        /// </summary>
        END_GAME, //if GameOverReason.Won
        TUTORIAL,
        DEPORTATION,
        NEW_COLLECTION_ITEM,
        DONATION
    }

    public enum GameOverReason
    {
        NONE,
        WATER,
        AMELIA,
        FRANCISCO,
        WON
    }

    public enum DifficultyLevel
    {
        EASY,
        MEDIUM,
        HARD
    }
}
