/*
 * At start fills a text field with the localized empty well message, putting the localized text
 * keyed by the current desert number in place of {NTH}.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeDesertNumber : MonoBehaviour {

    public Text myText;
	// Use this for initialization
	void Start () {
        IGameMasterModel gameMasterModel = GetScripts.GetGameMasterView().Model;
        string desertInfo = string.Empty;

        desertInfo = LocalizationManager.GetText("17_EMPTY_WELL_EXTRA_INFO");
        desertInfo = desertInfo.Replace("{NTH}", LocalizationManager.GetText("17_WELL_"+gameMasterModel.GeneratManager.CurrentDesertNumber));

        myText.text = desertInfo;
    }


    // Update is called once per frame
    void Update () {
		
	}
}
