/*
 * Fades a CanvasGroup's alpha to 1 or 0 over half a second when the static Interface fade-in or
 * fade-out event fires. Awake subscribes to both events and OnDestroy unsubscribes. Each event
 * goes through StartFade, which stops any running fade so only one coroutine drives the alpha. A
 * new fade starts from the current alpha, so an interrupted fade continues from wherever it
 * stopped.
 */
using System.Collections;
using UnityEngine;


public class ScreenCrossfader : MonoBehaviour {

    #region private references

    private CanvasGroup myCanvasGroup;

    #endregion

    #region private variables

    private IEnumerator fadeCoroutine;

    #endregion

	
	#region creation and destruction
	
	public void Awake() {
        myCanvasGroup = GetComponent<CanvasGroup>();
        Interface.UiFadeInEvent += FadeIn;
        Interface.UiFadeOutEvent += FadeOut;
	}

    public void OnDestroy() {
        Interface.UiFadeInEvent -= FadeIn;
        Interface.UiFadeOutEvent -= FadeOut;
    }

	#endregion
	
	
	#region event handling

    private void FadeIn() {
        StartFade(1f);
    }

    private void FadeOut() {
        StartFade(0f);
    }

	#endregion
	
	
	#region helper functions

    private void StartFade(float goalAlpha) {
        // stop old fade process if needed
        if (fadeCoroutine != null) {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }
        // start a new fade process
        fadeCoroutine = CrossfadeClips(goalAlpha);
        StartCoroutine(fadeCoroutine);
    }
    
	private IEnumerator CrossfadeClips(float goalAlpha) {
        // reset timer
        float currentfade = 0f;
        // get constants
        float initialAlpha = myCanvasGroup.alpha;
        // Factor is currentfade times 2, so after 0.25 s the alpha is halfway between the start
        // and the goal.
        const float fadeTime = 0.5f;
        
        // animate
        while (currentfade < fadeTime) {
            // increment timer
            currentfade += Time.deltaTime;
            // calculate percentage
            float factor = (1f / fadeTime) * currentfade;
            // calculate alpha
            myCanvasGroup.alpha = Mathf.Lerp(initialAlpha, goalAlpha, factor);
            
            yield return new WaitForEndOfFrame();
        }
        // The loop exits on the first frame past 0.5 s, so the exact goal is set here.
        myCanvasGroup.alpha = goalAlpha;
        
        // Clearing the handle tells StartFade there is no running fade to stop.
        fadeCoroutine = null;
	}
	
	#endregion

} 
