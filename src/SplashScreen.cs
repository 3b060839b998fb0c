/*
 * Shows the screen in the SPLASH state and hides it in any other state. On SPLASH it starts a
 * countdown of splashScreenTime seconds that ends in GoToNext. GoToNext stops any pending
 * countdown, registers StartMainMenu as the delegate and fades with a state change.
 */
using UnityEngine;
using System.Collections;


public class SplashScreen : Interface
{
	#region public variables
	
	public float splashScreenTime;
	
	#endregion
	
	
	#region private variables
	
	IEnumerator splashCoroutine;
	
	#endregion
	
	
	#region event handling
	
	public override void HandleGameStateAll(GameMasterModel.GameStates newState)
	{
        if (newState == GameMasterModel.GameStates.SPLASH) {
            Show();
            
            splashCoroutine = HideCountdown();
            StartCoroutine(splashCoroutine);
        }
        else {
            Hide();
        }
	}
	
	#endregion
	
	
	#region helper functions
	
	public void GoToNext()
	{
		// nach input, müll loswerden... und start mit mainmenu
		if (splashCoroutine != null) {
			StopCoroutine(splashCoroutine);
		}
		SetVoidDelegate(new FadeDelegateVoid[] { gameMasterModel.StartMainMenu });
		FadeAndChangeState(false);
	}
	
	
	IEnumerator HideCountdown()
	{
		// wait a moment
		float timer = 0f;
		
		while (timer < splashScreenTime) {
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		// Cleared first so GoToNext does not stop the coroutine that is calling it.
		splashCoroutine = null;
		
		// finish the splash screen
		GoToNext();
	}

	#endregion
	
}
