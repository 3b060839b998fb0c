using UnityEngine;
using UnityEngine.UI;

public class LocalizeMinimumDonation : MonoBehaviour {

    public Text myText;
	// Use this for initialization
	void Start () {
        IGameMasterModel gameMasterModel = GetScripts.GetGameMasterView().Model;
        string text = string.Empty;

        text = LocalizationManager.GetText("17_WELL_DONATE_MIN");
        // The {VALUE} placeholder always gets the fixed text "1$", whatever the model holds.
        text = text.Replace("{VALUE}", "1$");

        myText.text = text;
    }


    // Update is called once per frame
    void Update () {
		
	}
}
