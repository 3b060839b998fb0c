/*
 * Runs the desert event dialog, which comes in three kinds: a quest with choice buttons, a hidden
 * item find, or a plant find. Static events from Quest, HiddenItem and EventPlant store the source
 * object and set flags before the game state turns to EVENT. ShowEvent then uses those flags to
 * bind the working fields to the regular or the special container, builds the buttons and starts
 * CheckSize for layout. A choice runs PlayerAnswer and then DisplayOutcome, which puts reward
 * items into the event inventory; ButtonTakeItems or HideEvent closes the dialog. Hide clears all
 * per-event state, so each event needs a fresh notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class EventScreen : Interface {

    /// <summary>
    /// Two alternative layouts: the regular one serves quest events, the special one serves hidden
    /// item and plant events, and setAllVariables copies the chosen container's widgets into the
    /// private fields below.
    /// </summary>
    public RegularEventContainer myRegularEventContainer;
    public RegularEventContainer mySpecialEventContainer;

    //Regular Event Variables!

    private Text textField; // Text Field for the Event Text
    private Image eventPicture; // Event Image
    private GameObject buttonOption; // Decision Button
    private GameObject buttonSpecial; // Decision Button that only appears sometimes
    private GameObject buttonEnd; // Button to leave the event
    private GameObject buttonTakeItems; //Button to copy the items from the event inventory to inventory
    private GameObject buttonSpecialInactive; //Decision Button shown for options whose condition is not met
    private ScrollRect scrollRect;
    private GameObject scrollButton;
    private Scrollbar scrollBar;

    private Inventory eventInventory;
    /// <summary>
    /// Outcome buttons cloned for the current event beyond the first one; HideDecisionButtons
    /// destroys them before new ones are built.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();

    /// <summary>
    /// Filled only when the special container is bound, which is the only case that calls
    /// showOnlyFirstInventorySlots.
    /// </summary>
    private GameObject[] inventorySlots;


    //helper vars for layout

    private RectTransform containerRectTransform;
    private ContentSizeFitter containerSizeFitter;
    private VerticalLayoutGroup scrollVerticalLayout;
    private RectTransform parentRectTransform;
    private LayoutElement scrollLayoutElement;
    private RectTransform scrollRectTransform;

    public InventoryScreen inventoryScreen;

    /// <summary>
    /// Set by the PrepareHiddenItem and PreparePlantEvent handlers and reset in Hide; together with
    /// currentEvent they choose the container and the display path in ShowEvent.
    /// </summary>
    private bool isHiddenEvent=false;
    private bool isPlantEvent = false;

    private HiddenItem myHiddenItem;
    private EventPlant myPlantEvent;
    public GameObject myHiddenItemDeco;
    public GameObject myPlantDeco;

    private Quest currentEvent; // Helper Variable to store the current event for later usage
    private QuestOutcome chosenOutcome;// Helper Variable to store the current outcome for later usages
    //inventory

    private bool isInventory = false;
    private bool handlersAdded = false;

    public void Awake() {
	}
	
	/// <summary>
	/// Subscribes to the static event sources the first time the screen is enabled (it is enabled
	/// again on every show), and unsubscribes in OnDestroy.
	/// </summary>
	public override void OnEnable() {
        base.OnEnable();
        if (handlersAdded) return;
        handlersAdded = true;
        Quest.OnQuest += HandleDesertEvent;//eventhandler for quest
        HiddenItem.OnHiddenItem += PrepareHiddenItem;
        EventPlant.OnEventPlant += PreparePlantEvent;

        //handler for update item button
        myRegularEventContainer.eventInventory.InventoryChanged += UpdateItemButton;
        mySpecialEventContainer.eventInventory.InventoryChanged += UpdateItemButton;

    }

    public override void OnDestroy() {
        base.OnDestroy();
        Quest.OnQuest -= HandleDesertEvent;
        HiddenItem.OnHiddenItem -= PrepareHiddenItem;
        EventPlant.OnEventPlant -= PreparePlantEvent;


        myRegularEventContainer.eventInventory.InventoryChanged -= UpdateItemButton;
        mySpecialEventContainer.eventInventory.InventoryChanged -= UpdateItemButton;
    }

    /// <summary>
    /// Stores the quest that raised the event, which ShowEvent reads once the state becomes EVENT,
    /// so the quest must fire before that state change.
    /// </summary>
    private void HandleDesertEvent(object sender, System.EventArgs e) {

        currentEvent = (Quest)sender;
	}

	/// <summary>
	/// isInventory is recorded before Hide runs, so Hide can tell whether the new state is
	/// INVENTORY and leave the inventory screen open in that case.
	/// </summary>
	public override void HandleGameStateAll(GameMasterModel.GameStates newState) {
        
        if (newState.Equals(GameMasterModel.GameStates.INVENTORY)) {
            isInventory = true;
		} else {
            isInventory = false;
		}

        if(newState.Equals(GameMasterModel.GameStates.EVENT)) {
            ShowEvent();
		} else {
            Hide();
		}
	}

	/// <summary>
	/// Binds the container and clears the buttons left from the last event before it fills
	/// anything, so stale clones and a stale event inventory never show.
	/// </summary>
	public void ShowEvent() {
        setAllVariables();
        HideDecisionButtons();
        eventInventory.gameObject.SetActive(false);
        Show();
		// Quest events need currentEvent and neither special flag; the special flags take priority
		// because they are tested in the following branches.
		if (currentEvent != null && !isHiddenEvent && !isPlantEvent) {
            if(JsonGetter.CheckLanguageSettings()== "ar") {
                textField.text = ArabicFixer.Fix(currentEvent.eventText);
                textField.alignment = TextAnchor.MiddleRight;

            } else {
                textField.text = currentEvent.eventText;
                textField.alignment = TextAnchor.MiddleLeft;

            }
			
			// A value of 1 puts both the scrollbar and the scroll view at the top, so long text
			// starts at its first line.
			scrollBar.value = 1;
			scrollRect.verticalNormalizedPosition = 1;


			// Outcome 0 always goes on the built-in option button with no condition check, so
			// every quest must have at least one outcome.
			SetButtonActive(buttonOption, currentEvent.outcomes[0].buttonText);
            SetOutcome(buttonOption, currentEvent.outcomes[0]);

            //will there be a special event I need an option?
            if (currentEvent.outcomes.Length > 1) {
                // First pass: each later outcome whose condition is met gets a live clone, placed
                // under the same parent as the first button, with its outcome attached.
                for (int i = 1; i < currentEvent.outcomes.Length; i++) {
                    if(RequirementChecker.IsConditionMet(currentEvent.outcomes[i].outcomeCondition, gameMasterModel)) {
                        GameObject tempButton = InstantiateButton(i, currentEvent);
                        tempButton.transform.SetParent(buttonOption.transform.parent);
                        SetButtonActive(tempButton, currentEvent.outcomes[i].buttonText);
                        if (currentEvent.outcomes[i].outcomeCondition.eventCondition != ImpactTarget.NONE) {
                            showTip(tempButton, currentEvent.outcomes[i]);
                        }

                        SetOutcome(tempButton, currentEvent.outcomes[i]);
                        RectTransform rectTrans = tempButton.GetComponent<RectTransform>();
                        rectTrans.localScale = Vector3.one;
                        buttonList.Add(tempButton);
                    }
                }

                // Second pass: outcomes with unmet conditions get inactive clones with a label and
                // tip but no outcome, so they sit below every available choice; quest 118 gets
                // none of these.
                for (int i = 1; i < currentEvent.outcomes.Length; i++) {
                    if (!RequirementChecker.IsConditionMet(currentEvent.outcomes[i].outcomeCondition, gameMasterModel) && currentEvent.questID!=118) {
                        GameObject tempButton = Instantiate(buttonSpecialInactive, buttonSpecialInactive.transform.position, Quaternion.identity);
                        tempButton.transform.SetParent(buttonOption.transform.parent);
                        SetButtonActive(tempButton, currentEvent.outcomes[i].buttonText);
                        if (currentEvent.outcomes[i].outcomeCondition.eventCondition != ImpactTarget.NONE) {
                            showTip(tempButton, currentEvent.outcomes[i]);
                        }
                        RectTransform rectTrans = tempButton.GetComponent<RectTransform>();
                        rectTrans.localScale = Vector3.one;
                        buttonList.Add(tempButton);
                    }
                }



            }

			// Layout can only be measured after a frame, so sizing is done in a coroutine.
			StartCoroutine(CheckSize());
		}else if (isHiddenEvent) {
            ShowHiddenItems();
		}else if (isPlantEvent) {
            ShowPlantEvent();
		}
	}

    /// <summary>
    /// Stores the plant source and sets the flag; the dialog itself is built later by ShowEvent
    /// through ShowPlantEvent.
    /// </summary>
    private void PreparePlantEvent(object sender, System.EventArgs args) {
        myPlantEvent = (EventPlant)sender;
        isPlantEvent = true;
    }

    private void ShowPlantEvent() {
        // A plant always yields one item, so only the first slot is shown.
        showOnlyFirstInventorySlots(1);
        textField.text = LocalizationManager.GetText("PLANT_TEXT"); ;

        scrollBar.value = 1;
        scrollRect.verticalNormalizedPosition = 1;
        myHiddenItemDeco.SetActive(false);
        myPlantDeco.SetActive(true);

        SetButtonActive(buttonEnd, LocalizationManager.GetText("S_EVENT_LEAVE"));

        // Maps plant type to an item ID; a type outside 0 to 8 adds nothing, so the take button
        // stays hidden.
        switch (myPlantEvent.myPlantType) {
            case 0:
                eventInventory.addItemToInventory(44);
                break;
            case 1:
                eventInventory.addItemToInventory(14);
                break;
            case 2:
                eventInventory.addItemToInventory(38);
                break;
            case 3:
                eventInventory.addItemToInventory(39);
                break;
            case 4:
                eventInventory.addItemToInventory(40);
                break;
            case 5:
                eventInventory.addItemToInventory(41);
                break;
            case 6:
                eventInventory.addItemToInventory(42);
                break;
            case 7:
                eventInventory.addItemToInventory(43);
                break;
            case 8:
                eventInventory.addItemToInventory(2);
                break;
        }

        eventInventory.gameObject.SetActive(true);

        inventoryScreen.ShowInventoryFromEvent();

        UpdateItemButton();
        StartCoroutine(CheckSize());
    }

    /// <summary>
    /// Writes the requirement text into the child Text named TipText; it does nothing for hidden
    /// item events or when the button has no such child.
    /// </summary>
    private void showTip(GameObject button, QuestOutcome outcome) {
        if (currentEvent != null && !isHiddenEvent) {
            Text[] texty;
            Text tipText = null;
            texty = button.GetComponentsInChildren<Text>();
            if (texty != null) {
                foreach (Text thisText in texty) {
                    if (thisText.name == "TipText") {
                        tipText = thisText;
                        break;
                    }
                }
            }

            string tippi = "tiptiptip";

            // Fills the localized template with the condition value: an item condition inserts the
            // item's name key I_<id>_NAME, and a water condition divides by ten, so an operateWith
            // of 25 shows as 2.5.
            switch (outcome.outcomeCondition.eventCondition) {
                case ImpactTarget.ITEM:
                    tippi = LocalizationManager.GetText("ITEM_REQUIRED");
                    tippi = tippi.Replace("{ITEM_X}", LocalizationManager.GetText("I_" + outcome.outcomeCondition.requiredItemID.ToString() + "_NAME"));
                    break;
                case ImpactTarget.HEALTH_GLIDER:
                    tippi = LocalizationManager.GetText("GLIDER_HEALTH_REQUIRED");
                    tippi = tippi.Replace("{G_H}", outcome.outcomeCondition.operateWith.ToString());
                    break;
                case ImpactTarget.WATER:
                    tippi = LocalizationManager.GetText("WATER_REQUIRED");
                    tippi = tippi.Replace("{WATER}", (outcome.outcomeCondition.operateWith/10f).ToString());

                    break;
                default:
                    //show nothing
                    break;
            }
            if (tipText != null) {
                if (JsonGetter.CheckLanguageSettings() == "ar") {
                    tipText.text = ArabicFixer.Fix(tippi);
                } else {
                    tipText.text = tippi;
                }
            }
        }
    }

    /// <summary>
    /// Conditional outcomes get the special button prefab and all others a copy of the plain option
    /// button; for quest 118 every outcome uses the plain copy.
    /// </summary>
    private GameObject InstantiateButton(int outcome, Quest myEvent) {
        if (myEvent.outcomes[outcome].outcomeCondition.eventCondition != ImpactTarget.NONE && myEvent.questID != 118) { 
            GameObject temp = Instantiate(buttonSpecial, buttonSpecial.transform.position, Quaternion.identity);
            return temp;
        }
        GameObject temp2 = Instantiate(buttonOption, buttonOption.transform.position, Quaternion.identity);
        return temp2;
    }

    /// <summary>
    /// Attaches the outcome to the clicked button's PlayerDecisionButton, which passes it back to
    /// PlayerAnswer.
    /// </summary>
    private void SetOutcome(GameObject button, QuestOutcome outcome) {
        PlayerDecisionButton myButton = button.GetComponentInChildren<PlayerDecisionButton>();
        myButton.Outcome = outcome;
    }

    /// <summary>
    /// Activates the button, then sets the label on its child Text named OptionText, right-aligned
    /// and reshaped for Arabic and left-aligned otherwise; a button with no such child keeps its
    /// old label.
    /// </summary>
    private void SetButtonActive(GameObject button, string newString) {
        button.SetActive(true);
        // Only sets a label while some event is active; with no event the button is only made
        // visible.
        if (currentEvent != null || isHiddenEvent || isPlantEvent) {

            Text[] texty;
            Text optionText = null;
            texty = button.GetComponentsInChildren<Text>();
            if (texty != null) {
                foreach (Text thisText in texty) {
                    if (thisText.name == "OptionText") {
                        optionText = thisText;
                        break;
                    }
                }
            } else {
                Debug.Log("No text for " + newString);
            }

            if (optionText != null) {
                if(JsonGetter.CheckLanguageSettings() == "ar") {
                    optionText.text = ArabicFixer.Fix(newString);
                    optionText.alignment = TextAnchor.MiddleRight;
                } else {
                    optionText.text = newString;
                    optionText.alignment = TextAnchor.MiddleLeft;
                }
            }
        }
	}
        
    /// <summary>
    /// Hides the template buttons rather than destroying them, since they are the sources for the
    /// clones.
    /// </summary>
    private void HideDecisionButtons() {
        buttonOption.SetActive(false);
        buttonSpecial.SetActive(false);
        buttonEnd.SetActive(false);
        buttonTakeItems.SetActive(false);
        buttonSpecialInactive.SetActive(false);
        if (buttonList.Count >= 1) {
            // Walks backwards so RemoveAt never shifts an entry that has not yet been visited.
            for (int i = buttonList.Count - 1; i >= 0; i--) {
                Destroy(buttonList[i]);
                buttonList.RemoveAt(i);
            }
        }
	}

	/// <summary>
	/// The save and the desert break stop are handed to the fade as delegates, so they run as part
	/// of the fade and state change.
	/// </summary>
	public void HideEvent() {
        //Fade stuff
        SetBoolDelegate(gameMasterModel.SaveGame);
        SetVoidDelegate(gameMasterModel.StopDesertBreak);
        
        FadeAndChangeState(false, true, 0);

        // Removes the map trigger that started this quest so it cannot fire again; hidden item and
        // plant events have no currentEvent here.
        if (currentEvent != null) {
            currentEvent.desertEventTrigger.DestroyEvent();
        }

        // Switches the desert map camera back through changeCamera(false).
        GameObject talkTrigger = GameObject.FindWithTag("DesertMap");
        DesertMapCamera talkPos = talkTrigger.GetComponent<DesertMapCamera>();
        if (talkPos != null) { talkPos.changeCamera(false); }

        
	}

    /// <summary>
    /// Resets every per-event field, so the next ShowEvent uses the regular container unless a
    /// prepare handler fires again.
    /// </summary>
    public override void Hide() {
        base.Hide();

        chosenOutcome = null;
        currentEvent = null;
        isHiddenEvent = false;
        myHiddenItem = null;
        isPlantEvent = false;
        myPlantEvent = null;
        // Both inventories are emptied so that unclaimed rewards never carry over into the next
        // event.
        myRegularEventContainer.eventInventory.deleteAllItems();
        mySpecialEventContainer.eventInventory.deleteAllItems();

        myRegularEventContainer.eventInventory.gameObject.SetActive(false);
        mySpecialEventContainer.eventInventory.gameObject.SetActive(false);
        Debug.Log("Event screen hides Inventory!");
        //this screen should take care of the inventory

        if (!isInventory) {
            // The inventory screen opened from this event is closed unless the game is moving into
            // the inventory state itself.
            inventoryScreen.HideFromExtern();
        }
    }

    /// <summary>
    /// The order matters: buttons go first so no second choice can be made, the outcome is applied
    /// and saved, and only then are its text and rewards shown.
    /// </summary>
    public void PlayerAnswer(PlayerDecisionButton sender)
    {
        HideDecisionButtons();
        currentEvent.EndEvent(sender.Outcome);
        gameMasterModel.SaveGame(true);
        DisplayOutcome(sender.Outcome);
    }

    /// <summary>
    /// Remembers the chosen outcome so UpdateItemButton can count its rewards, swaps the text and
    /// offers only the leave button.
    /// </summary>
    public void DisplayOutcome(QuestOutcome decision)
    {

        chosenOutcome = decision;
        if (JsonGetter.CheckLanguageSettings() == "ar") {
            textField.text = ArabicFixer.Fix(decision.endText);
            textField.alignment = TextAnchor.MiddleRight;
        } else {
            textField.text = decision.endText;
        }

        scrollBar.value = 1;
        scrollRect.verticalNormalizedPosition = 1;
        SetButtonActive(buttonEnd, LocalizationManager.GetText("S_EVENT_LEAVE"));
        bool showInventory = false;
        // Each reward ID is added to the event inventory, which is shown along with the inventory
        // screen only when there is at least one reward.
        foreach (int itemReward in decision.newItems) {
            eventInventory.addItemToInventory(itemReward);
            showInventory = true;  
        }

        if (showInventory) {
            eventInventory.gameObject.SetActive(true);
            inventoryScreen.ShowInventoryFromEvent();

        }
        UpdateItemButton();
        StartCoroutine(CheckSize());
    }

    /// <summary>
    /// Each press moves 10 percent toward the bottom, clamped at zero; for example, 0.05 becomes 0
    /// and not minus 0.05.
    /// </summary>
    public void ScrollButton()
    {
        scrollRect.verticalNormalizedPosition = Mathf.Max(0, (scrollRect.verticalNormalizedPosition - 0.1f));
    }

    /// <summary>
    /// The scroll hint is hidden when the content almost fits (size of 0.98 or more) or the view is
    /// at the bottom (value below 0.01), and is shown again when content overflows and the view is
    /// not at the bottom.
    /// </summary>
    public void Update()
    {
        if ((scrollBar.size >= 0.98f && scrollButton.activeSelf) || scrollBar.value<0.01f)
        {
            scrollButton.SetActive(false);
        }
        else if (scrollBar.size <= 0.98f && !scrollButton.activeSelf)
        {
            scrollButton.SetActive(true);
        }
    }

    /// <summary>
    /// Raised by the event inventories' InventoryChanged as well as called directly. The take
    /// button appears only when the event inventory holds items and the main inventory reports
    /// space for the reward count: hidden item list length, 1 for a plant, or the outcome's
    /// newItems length. If none of those apply, the button stays hidden.
    /// </summary>
    private void UpdateItemButton() {
        if (eventInventory.ItemsInInventory.Count > 0) {
            bool hasSpaceForItems = false;
            if (isHiddenEvent) {
                hasSpaceForItems = gameMasterModel.StatsManager.InventoryManager.MainInventory.HasSpaceFor(myHiddenItem.items.Length);
            } else if (isPlantEvent) {
                hasSpaceForItems = gameMasterModel.StatsManager.InventoryManager.MainInventory.HasSpaceFor(1);

            } else if(chosenOutcome != null) {
                hasSpaceForItems = gameMasterModel.StatsManager.InventoryManager.MainInventory.HasSpaceFor(chosenOutcome.newItems.Length);

            }

            if (hasSpaceForItems) {
                if (isPlantEvent) {
                    SetButtonActive(buttonTakeItems,LocalizationManager.GetText("EVENT_COLLECTPLANT"));
                } else {
                    SetButtonActive(buttonTakeItems, LocalizationManager.GetText("S_EVENT_TAKEITEMS"));
                }

                buttonTakeItems.SetActive(true);
            } else {
                buttonTakeItems.SetActive(false);
            }
        } else {
            buttonTakeItems.SetActive(false);
        }
	}

    /// <summary>
    /// Copies the items into the main inventory by ID; the event inventory itself is cleared later
    /// by Hide.
    /// </summary>
    public void ButtonTakeItems() {
        foreach (Item item in eventInventory.ItemsInInventory) {
            gameMasterModel.StatsManager.InventoryManager.MainInventory.addItemToInventory(item.itemID);
        }
        HideEvent();
	}

    /// <summary>
    /// Stores the hidden item source and sets the flag; ShowEvent later displays it through
    /// ShowHiddenItems.
    /// </summary>
    private void PrepareHiddenItem(object sender, System.EventArgs args) {
        isHiddenEvent = true;
        myHiddenItem = (HiddenItem)sender;
    }

    /// <summary>
    /// Shows four slots and picks the text by whether the find comes from the landing game; every
    /// item ID of the source goes into the event inventory.
    /// </summary>
    private void ShowHiddenItems(){
        showOnlyFirstInventorySlots(4);
        myHiddenItemDeco.SetActive(true);
        myPlantDeco.SetActive(false);

        if (!myHiddenItem.isLandingGame) {
            textField.text = LocalizationManager.GetText("S_HIDDEN_ITEM");
        }else {
            textField.text = LocalizationManager.GetText("LANDING_HIDDEN_ITEM");
        }
        scrollRect.verticalNormalizedPosition = 1;
        SetButtonActive(buttonEnd, LocalizationManager.GetText("S_EVENT_LEAVE"));
        
        foreach (int itemReward in myHiddenItem.items) {
            eventInventory.addItemToInventory(itemReward);
        }

        eventInventory.gameObject.SetActive(true);

        inventoryScreen.ShowInventoryFromEvent();



        UpdateItemButton();
        StartCoroutine(CheckSize());
    }

    /// <summary>
    /// Lets the content size itself, then caps it if it outgrows its parent and turns the text area
    /// into a fixed-size scroll region.
    /// </summary>
    private IEnumerator CheckSize() {
        containerSizeFitter.enabled = true;
        scrollVerticalLayout.enabled = true;
        scrollLayoutElement.minWidth = 0;
        scrollLayoutElement.minHeight = 0;
        // Waiting for the end of the frame lets the layout system apply the fitter before the
        // sizes are read.
        yield return new WaitForEndOfFrame();

        // Overflowing content is frozen at 90 percent of the parent height, and the layout group
        // is turned off with the scroll area and viewport pinned to the current width.
        if (containerRectTransform.sizeDelta.y >= parentRectTransform.rect.height) {
            containerSizeFitter.enabled = false;
            containerRectTransform.sizeDelta = new Vector2(containerRectTransform.sizeDelta.x, parentRectTransform.rect.height * 0.9f);

            float tempX = scrollRectTransform.sizeDelta.x;
            scrollVerticalLayout.enabled = false;
            scrollLayoutElement.minWidth = tempX;
            RectTransform viewportTranform = (RectTransform)scrollLayoutElement.transform.GetChild(0);
            viewportTranform.sizeDelta = new Vector2(tempX, viewportTranform.sizeDelta.y);

                if (eventInventory.gameObject.activeSelf) {
                    // Leaves room for the inventory, a 10-unit gap and 50 units: with a parent
                    // 1000 high and an inventory 200 high, the min height is 800 - 200 - 10 - 50 =
                    // 540; with no inventory shown it is 750.
                    scrollLayoutElement.minHeight = parentRectTransform.rect.height*0.8f - eventInventory.GetComponent<RectTransform>().sizeDelta.y -10 -50;
            } else {
                scrollLayoutElement.minHeight = parentRectTransform.rect.height * 0.8f -50;
            }
		}
    }

    /// <summary>
    /// Must run before anything touches the widget fields, since each of them points into whichever
    /// container the current event kind uses, and only one container is left active.
    /// </summary>
    private void setAllVariables() {
        if (!isHiddenEvent && !isPlantEvent) {
            textField = myRegularEventContainer.textField;
            eventPicture = myRegularEventContainer.eventPicture;
            buttonOption = myRegularEventContainer.buttonOption;
            buttonSpecial = myRegularEventContainer.buttonSpecial;
            buttonEnd = myRegularEventContainer.buttonEnd;
            buttonTakeItems = myRegularEventContainer.buttonTakeItems;
            buttonSpecialInactive = myRegularEventContainer.buttonSpecialInactive;
            scrollRect = myRegularEventContainer.scrollRect;
            scrollButton = myRegularEventContainer.scrollButton;
            scrollBar = myRegularEventContainer.scrollBar;
            eventInventory = myRegularEventContainer.eventInventory;

            containerRectTransform = myRegularEventContainer.containerRectTransform;
            containerSizeFitter = myRegularEventContainer.containerSizeFitter;
            scrollVerticalLayout = myRegularEventContainer.scrollVerticalLayout;
            parentRectTransform = myRegularEventContainer.parentRectTransform;

            myRegularEventContainer.gameObject.SetActive(true);
            mySpecialEventContainer.gameObject.SetActive(false);
        } else {
            textField = mySpecialEventContainer.textField;
            eventPicture = mySpecialEventContainer.eventPicture;
            buttonOption = mySpecialEventContainer.buttonOption;
            buttonSpecial = mySpecialEventContainer.buttonSpecial;
            buttonEnd = mySpecialEventContainer.buttonEnd;
            buttonTakeItems = mySpecialEventContainer.buttonTakeItems;
            buttonSpecialInactive = mySpecialEventContainer.buttonSpecialInactive;
            scrollRect = mySpecialEventContainer.scrollRect;
            scrollButton = mySpecialEventContainer.scrollButton;
            scrollBar = mySpecialEventContainer.scrollBar;
            eventInventory = mySpecialEventContainer.eventInventory;

            containerRectTransform = mySpecialEventContainer.containerRectTransform;
            containerSizeFitter = mySpecialEventContainer.containerSizeFitter;
            scrollVerticalLayout = mySpecialEventContainer.scrollVerticalLayout;
            parentRectTransform = mySpecialEventContainer.parentRectTransform;

            myRegularEventContainer.gameObject.SetActive(false);
            mySpecialEventContainer.gameObject.SetActive(true);



            // A fresh array is built on each special bind, so the slot count follows the
            // container.
            inventorySlots = new GameObject[mySpecialEventContainer.inventorySlots.Length];
            for (int i = 0; i < mySpecialEventContainer.inventorySlots.Length; i++) {
                inventorySlots[i] = mySpecialEventContainer.inventorySlots[i];
            }
        }
        // These come from the bound scroll layout object, so they are read after both branches.
        scrollLayoutElement = scrollVerticalLayout.gameObject.GetComponent<LayoutElement>();
        scrollRectTransform = scrollVerticalLayout.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Activates slots with index below amount and hides the rest; for example, amount 4 with six
    /// slots shows slots 0 to 3.
    /// </summary>
    private void showOnlyFirstInventorySlots(int amount) {
        for (int i = 0; i < inventorySlots.Length; i++) {
            if (i < amount) {
                inventorySlots[i].SetActive(true);
            } else {
                inventorySlots[i].SetActive(false);
            }
        }
    }
}
