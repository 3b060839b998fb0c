/*
 * Runs the desert tutorial as a chain of one-shot steps, each handler unsubscribing itself and
 * subscribing the next. The order is: reach the movement target, drag the camera, enter the glider
 * state, gather water from cloud collisions, return to the tutorial state, press the bird button,
 * enter an event, open the inventory, get item 21 into Francisco's inventory, then consume item
 * 20. ActivateObject keeps one tutorial object visible per step, and OnTutorialEvent is raised as
 * steps complete.
 */
using UnityEngine;
using System;

public class TutorialController : TutorialObject {

	/// <summary>
	/// Trigger inside the instantiated tutorial event; it receives quest 67 in WaitForScoutBird.
	/// </summary>
	DesertEventTrigger sampleQuestTrigger;
	public GameObject movementTarget;
    public GameObject tutorialCloud;
    GameObject tutorialEvent;
    public GameObject tutorialEventPrototype;
    public GameObject tutorialCity;
	public bool waitingForCameraMove;

	/// <summary>
	/// Raised as steps complete; each raise is null-checked because it may have no listeners.
	/// </summary>
	public static event Action OnTutorialEvent;
    public static event EventHandler<FloatEventArgs> OnWaterGathered;
    private IGameMasterModel gmm;
    private DesertPlayerMovement dpm;
    /// <summary>
    /// Running total of 0.02 per cloud collision during the water step.
    /// </summary>
    private float gatheredWater;

    void Start () {
        gmm = GetScripts.GetGameMasterModel();
        // Needs a GameObject named Player with DesertPlayerMovement, which DisableMovement and
        // EnableMovement act on.
        dpm = GameObject.Find("Player").GetComponent<DesertPlayerMovement>();
        DesertMapCamera dMC = GetComponent<DesertMapCamera>();
        dMC.CalculateMinMax(1);
        dMC.Activate();
		// The event object is created at a fixed map position, then hidden by the first
		// ActivateObject call until the TUTORIAL state step shows it.
		tutorialEvent = Instantiate(tutorialEventPrototype, new Vector3(145f, 0, 75), Quaternion.identity);
        if (tutorialEvent!=null && transform!=null)
        {
            tutorialEvent.transform.SetParent(transform);
        }
        else
        {
            Debug.Log("Can't parent new event: '" + tutorialEvent + "' to: " + transform);
        }
        // Searched in children, so the trigger may sit on a nested object of the prefab.
        sampleQuestTrigger = tutorialEvent.GetComponentInChildren<DesertEventTrigger>();
		ActivateObject(movementTarget);
    }
	
    public void OnEnable()
    {
		// Listens to the static TutorialEvent sent by TutorialObject subclasses, such as
		// TutorialMovement when the Player collider enters it; that ends the movement step.
		TutorialEvent += OnMovementFinished;
		if(tutorialCloud != null) {
			tutorialCloud.SetActive(false);
		}
	}
	
	public void OnDisable() {
		TutorialEvent -= OnMovementFinished;
    }

    public void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so every step's handler is removed
        // whatever step was reached; the null checks cover only the inventory subscription.
        if(gmm.StatsManager != null && gmm.StatsManager.InventoryManager != null) gmm.StatsManager.InventoryManager.FranicscoInventory.InventoryChanged -= OnBackpack;
        gmm.GameStateChangedEvent -= WaitForInventory;
        gmm.GameStateChangedEvent -= WaitForEvent;
        DesertUI.OnBirdButton -= WaitForScoutBird;
        Item.OnItemConsumed -= OnRepair;
        gmm.GameStateChangedEvent -= ShowEvent;
        CloudHarvest.OnCloudCollision -= CheckWater;
        gmm.GameStateChangedEvent -= OnCloud;
        InputManager.OnDrag -= OnSwipeFinished;
    }
	
	/// <summary>
	/// Hides all four tutorial objects, skipping unassigned ones, then shows the target.
	/// </summary>
	void ActivateObject(GameObject targetObject) {
		if (movementTarget != null) {
			movementTarget.SetActive(false);
		}
		if (tutorialCloud != null) {
			tutorialCloud.SetActive(false);
		}
        if (tutorialEvent != null)
        {
            tutorialEvent.SetActive(false);
        }
        if (tutorialCity != null)
        {
            tutorialCity.SetActive(false);
        }
        targetObject.SetActive(true);
    }
	
	void OnMovementFinished() {
		movementTarget.SetActive(false);
		DisableMovement();
        // Movement stays off until the next drag reported by InputManager ends the camera step.
        InputManager.OnDrag += OnSwipeFinished;
		waitingForCameraMove = true;
    }

	void OnSwipeFinished (object sender, DragEventArgs dragArgs){
		AfterCameraMove();
	}

	/// <summary>
	/// Public, so it can be called directly as well as through OnSwipeFinished; both paths clear
	/// the wait flag and drop the drag handler.
	/// </summary>
	public void AfterCameraMove (){
		waitingForCameraMove = false;
        InputManager.OnDrag -= OnSwipeFinished;
        ActivateObject(tutorialCloud);
		if (OnTutorialEvent != null) OnTutorialEvent();
		EnableMovement();
		gmm.GameStateChangedEvent += OnCloud;
	}

    private void OnCloud(object sender, GameStateEventArgs newState)
    {
        // Other states are ignored and the handler stays subscribed until GLIDER arrives.
        if(newState.NewState == GameMasterModel.GameStates.GLIDER)
        {
			gmm.GameStateChangedEvent -= OnCloud;
			if (OnTutorialEvent != null) OnTutorialEvent();
			CloudHarvest.OnCloudCollision += CheckWater;
        }
    }

    private void CheckWater()
    {
        // At 0.02 per collision the threshold of 10 takes roughly 500 collisions; OnWaterGathered
        // listeners receive the running total each time.
        gatheredWater += 0.02f;
        if (OnWaterGathered != null) OnWaterGathered(this, new FloatEventArgs(gatheredWater));
        if (gatheredWater >= 10)
        {
            CloudHarvest.OnCloudCollision -= CheckWater;
			if (OnTutorialEvent != null) OnTutorialEvent();
			gmm.GameStateChangedEvent += ShowEvent;
        }
    }

    private void ShowEvent(object sender, GameStateEventArgs newState)
    {
        if (newState.NewState== GameMasterModel.GameStates.TUTORIAL)
        {
            gmm.GameStateChangedEvent -= ShowEvent;
            DisableMovement();
            if (OnTutorialEvent != null) OnTutorialEvent();
            ActivateObject(tutorialEvent);
            DesertUI.OnBirdButton += WaitForScoutBird;
        }

    }

    void WaitForScoutBird()
    {
        DesertUI.OnBirdButton -= WaitForScoutBird;
        EnableMovement();
        // Quest 67 is attached to the sample trigger only after the bird button is pressed, and
        // the trigger is then activated.
        sampleQuestTrigger.myQuest = gmm.QuestDatabase.QuestByID(67);
        sampleQuestTrigger.SetActive(true);
		if (OnTutorialEvent != null) OnTutorialEvent();
		gmm.GameStateChangedEvent += WaitForEvent;
    }

    private void WaitForEvent(object sender, GameStateEventArgs newState)
    {
        if (newState.NewState == GameMasterModel.GameStates.EVENT)
        {
            gmm.GameStateChangedEvent -= WaitForEvent;
			gmm.GameStateChangedEvent += WaitForInventory;
			if (OnTutorialEvent != null) OnTutorialEvent();
        }
    }

    void WaitForInventory(object sender, GameStateEventArgs newState)
    {
        if(newState.NewState == GameMasterModel.GameStates.INVENTORY)
        {
            gmm.GameStateChangedEvent -= WaitForInventory;
            // Items 21 and 20 are added only when absent, so the main inventory gets no duplicates
            // from this step.
            if(!gmm.StatsManager.InventoryManager.MainInventory.ContainsItem(21)) gmm.StatsManager.InventoryManager.MainInventory.addItemToInventory(21);
            if(!gmm.StatsManager.InventoryManager.MainInventory.ContainsItem(20)) gmm.StatsManager.InventoryManager.MainInventory.addItemToInventory(20);
			if (OnTutorialEvent != null) OnTutorialEvent();
            gmm.StatsManager.InventoryManager.FranicscoInventory.InventoryChanged += OnBackpack;
        }
    }

    void OnBackpack()
    {
		// Runs on every change to Francisco's inventory but advances only once it holds item 21;
		// item 20 is added to the main inventory again if it is missing.
		if(gmm.StatsManager.InventoryManager.FranicscoInventory.ContainsItem(21))
		{
            gmm.StatsManager.InventoryManager.FranicscoInventory.InventoryChanged -= OnBackpack;
			if (OnTutorialEvent != null) OnTutorialEvent();
            if (!gmm.StatsManager.InventoryManager.MainInventory.ContainsItem(20)) gmm.StatsManager.InventoryManager.MainInventory.addItemToInventory(20);
            Item.OnItemConsumed += OnRepair;
		}
    }

    void OnRepair(object sender, ItemEventArgs itemEvent)
    {
        // Consuming any other item leaves this step waiting.
        if(itemEvent.EventItem.itemID == 20)
        {
            Item.OnItemConsumed -= OnRepair;
            ActivateObject(tutorialCity);
			EnableMovement();
            // Closes the inventory once item 20 is used, ending the chain with the city shown.
            gmm.StopInventory();
			if (OnTutorialEvent != null) OnTutorialEvent();
        }
    }
	
	/// <summary>
	/// Besides blocking actions, hides the marker, stops walking and releases the seeker's claimed
	/// path so the player halts at once.
	/// </summary>
	public void DisableMovement() {
		dpm.canAct = false;
		dpm.SetMarkerActive(false);
		dpm.StopWalking();
		dpm.seeker.ReleaseClaimedPath();
	}

	public void EnableMovement() {
        dpm.canAct = true;
	}
}
