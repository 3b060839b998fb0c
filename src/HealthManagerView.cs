/*
 * Runs the sickness health drain for one HealthManagerModel and destroys its own GameObject on
 * game reset. While enabled it listens to the game master model, and its state hook allows the
 * drain only in the MAP state. StartSickness restarts SicknessCounter, which removes health every
 * 0.1 seconds for as long as the model stays sick.
 */
using UnityEngine;
using System.Collections;

public class HealthManagerView : GameStatusListenerMono {

	private HealthManagerModel model;
	private bool sicknessActive;
	private IEnumerator sickCoroutine;

	public void SetModel(HealthManagerModel myModel){
		model = myModel;
	}

	
	public void OnEnable()
	{

		this.SetupGameStatusListener(GetScripts.GetGameMasterModel());
	}
	
	public void OnDisable()
	{
		this.TearDownGameStatusListener();
	}




	#region StateStuff
	public override void HandleGameStateAll (GameMasterModel.GameStates newState)
	{
		if (newState == GameMasterModel.GameStates.MAP) {
			sicknessActive = true;
		} else {
			sicknessActive = false;		
		}
		
	}
	
	public override void Reset ()
	{
		if (sickCoroutine != null) {
			this.StopCoroutine(sickCoroutine);			
		}
		Destroy(this.gameObject);
	}
	#endregion 

	#region Sick
	public void StartSickness(){		
		// A counter still waiting from an earlier sickness stops, so only one drains health.
		if (sickCoroutine != null) {
			this.StopCoroutine(sickCoroutine);
		}
		sickCoroutine = SicknessCounter ();
		this.StartCoroutine (sickCoroutine);
	}

	private IEnumerator SicknessCounter(){
		while (model.IsSick) {
			if(sicknessActive){

				// EASY drains 0.4 and MEDIUM 0.7 of HEALTH_LOSS_SICK per tick, and any other or
				// missing setting drains the full amount, so with 0.01 EASY loses 0.004 every 0.1
				// seconds.
				if(PlayerPrefs.GetString("DifficultyLevel") == "EASY"){
					model.ChangeCurrentHealth(-ValueSettings.HEALTH_LOSS_SICK * 0.4f);		
				}
				else if(PlayerPrefs.GetString("DifficultyLevel") == "MEDIUM"){
					model.ChangeCurrentHealth(-ValueSettings.HEALTH_LOSS_SICK * 0.7f);		
				}
				else {
					model.ChangeCurrentHealth(-ValueSettings.HEALTH_LOSS_SICK);		
				}
			}	
			yield return new WaitForSeconds(0.1f);
		}
		sickCoroutine = null;
	}





	#endregion



}
