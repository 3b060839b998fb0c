/*
 * Counts timeLeft down each frame and appends its whole seconds to the localized cancel label.
 * Once it drops below zero, it has rs revert the resolution, resets to 10 and hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionWarningWindow : MonoBehaviour
{
	public float timeLeft;
	public ResolutionSettings rs;
	public Text cancelText;
	
	// Update is called once per frame
	void Update ()
	{
		timeLeft -= Time.deltaTime;
		cancelText.text = cancelText.GetComponent<LocalizeMe>().GetText() + " (" + ((int)timeLeft).ToString() + ")";
		if(timeLeft < 0f){
			rs.ChangeResolutionBack();
			timeLeft = 10;
			gameObject.SetActive(false);
		}
	}
}
