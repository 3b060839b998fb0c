/*
 * Keeps the attached Text showing the localized string for key, loading it in Awake and again
 * whenever LocalizationManager raises OnRdyToLocalize.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class LocalizeMe : MonoBehaviour
{
    public string key;
    public bool isUpperCase;
    public bool changeAlignmentAR;
    public bool differentStandalone;

    Text t;
    public void Awake()
    {
        t = GetComponent<Text>();
		LoadText ();
		LocalizationManager.OnRdyToLocalize += LoadText;

    }
	public void OnDestroy()
	{
		// The event is static, so without this it would keep calling LoadText on a destroyed
		// component.
		LocalizationManager.OnRdyToLocalize -= LoadText;

	}

    /// <summary>
	///		Get the text and apply it on the text component.
	/// </summary>
	private void LoadText(){
		string getText = "";
		if (differentStandalone)
		{
			getText = LocalizationManager.GetText (key + "_STANDALONE");
		}
		else
		{
			getText = LocalizationManager.GetText (key);
		}


		if (isUpperCase) {
			getText = getText.ToUpper ();   
		}
			
		t.text = getText;
	}


	/// <summary>
	///		Reload the text.
	/// </summary>
	public void ReloadText(){
		LoadText ();
	}


	/// <summary>
	/// Returns the text without changing the component and without the _STANDALONE suffix.
	/// </summary>
	public string GetText()
	{
		string getText = LocalizationManager.GetText (key);
		if (isUpperCase)
		{
			getText = getText.ToUpper ();   
		}
		return getText;
	}
}
