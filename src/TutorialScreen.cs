/*
 * Steps through tutorial panels in the TUTORIAL state and shows gathered water on a slider and
 * label. The first entry resets to panel 0, shows it and subscribes to the tutorial, city and
 * water events. isStarted keeps later entries from subscribing twice. Deactivate, run on the
 * end-tutorial event or on return to the main menu, clears both flags and unsubscribes so the next
 * run starts over.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : Interface
{
	public GameObject[] tutorialScreens;
	private int currentScreen = 0;
	private bool isActive = false;
	private bool isStarted = false;
	
	public Slider gatherWaterSlider;
	public Text gatherWaterText;

	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		CityTrigger.OnEndTutorial -= EndTutorial;
		TutorialObject.TutorialEvent -= ShowNextPanel;
		TutorialController.OnTutorialEvent -= ShowNextPanel;
		TutorialController.OnWaterGathered -= OnWaterGathered;
	}
	
	private void EndTutorial()
	{
		Deactivate();
		SetVoidDelegate(new FadeDelegateVoid[]{gameMasterModel.StopTutorial});
		FadeAndChangeState(false);
	}
	
	public override void HandleGameStateAll(GameMasterModel.GameStates newState)
	{
		if(newState == GameMasterModel.GameStates.TUTORIAL)
		{	
			if(!isStarted)
			{
				currentScreen = 0;
				ShowNextPanel();
				CityTrigger.OnEndTutorial += EndTutorial;
				TutorialObject.TutorialEvent += ShowNextPanel;
				TutorialController.OnTutorialEvent += ShowNextPanel;
				TutorialController.OnWaterGathered += OnWaterGathered;
				isStarted = true;
			}
			isActive = true;
			Show();
		}
		else if((isActive && newState == GameMasterModel.GameStates.GLIDER) || (isActive && newState == GameMasterModel.GameStates.INVENTORY) ){
			Show();
		}
		else {
			if(newState == GameMasterModel.GameStates.MAINMENU)
			{
				Deactivate();
			}
			Hide();
		}
	}
	
	private void Deactivate()
	{
		isStarted = false;
		isActive = false;
		CityTrigger.OnEndTutorial -= EndTutorial;
		TutorialObject.TutorialEvent -= ShowNextPanel;
		TutorialController.OnTutorialEvent -= ShowNextPanel;
		TutorialController.OnWaterGathered -= OnWaterGathered;
	}

	
	private void ShowNextPanel() {
		foreach(GameObject go in tutorialScreens)
		{
			go.SetActive(false);
		}
		tutorialScreens[currentScreen].SetActive(true);
		// The index stops at the last panel, so with 3 panels successive calls show 0, 1, 2, 2.
		if(currentScreen < tutorialScreens.Length - 1) currentScreen++;	
	}
	
	private void OnWaterGathered(object sender, FloatEventArgs args) 
	{
		gatherWaterSlider.value = 0.1f * args.MyFloat;
		// Rounds, then divides by ten, so 37.6 shows as 3.8.
		float liters = Mathf.RoundToInt(args.MyFloat)/10f;
		gatherWaterText.text = liters.ToString() + LocalizationManager.GetText("S_LITERS").ToUpper(); 
	}
}
