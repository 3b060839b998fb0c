/*
 * Language picker that lists every loaded language except the current one as a button. When a
 * different language is picked, a localized confirmation warning is prepared. The change is
 * applied at once if there is no save file or the model cannot load; otherwise it waits for the
 * warning's Yes button. Applying the change deletes the save, rebuilds the buttons and reloads the
 * quest database.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettingUI : MonoBehaviour
{
    public GameObject languageButtonPrefab;
    public Button showAllLanguages;
    public Text currentLanguage;
    public Transform buttonContainer;
    public GameObject dropdownPanel;
    public GameObject changeWarning;
    public Text changeWarningText;
    public Text changeWarningYes;
    public Text changeWarningCancel;

    private LanguageContainer desiredLanguage;
    private List<GameObject> languageButtons = new List<GameObject>();
    private IGameMasterModel gmm;
            
    public void OnEnable()
    {
        desiredLanguage = JsonGetter.GetCurrentLC();
        SetupButtons();
        gmm = GetScripts.GetGameMasterModel();
        changeWarning.SetActive(false);
        dropdownPanel.SetActive(false);
    }

    void SetupButtons()
    {
        currentLanguage.text = JsonGetter.GetCurrentLC().name.ToUpper();
        
        // Runs backwards so RemoveAt does not shift entries that have not been visited yet, which
        // empties the list before it is rebuilt.
        for (int i = languageButtons.Count - 1; i >= 0; i--)
        {
            Destroy(languageButtons[i]);
            languageButtons.RemoveAt(i);
        }
        foreach (LanguageContainer lc in JsonGetter.CurrentLanguageContainer)
        {
            // Names are compared in upper case, so the current language never gets a button of its
            // own, whatever case its name uses.
            if (lc.name.ToUpper() != JsonGetter.GetCurrentLC().name.ToUpper())
            {
                GameObject obj = Instantiate(languageButtonPrefab, Vector3.zero, Quaternion.identity);
                obj.transform.SetParent(buttonContainer);
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                languageButtons.Add(obj);
                obj.GetComponent<LanguageSelectButton>().Setup(this, lc);
            }
        }
        
        Debug.LogWarning("Instantiated Buttons. " + JsonGetter.CurrentLanguageContainer.Count + " Languages in game, " + languageButtons.Count + " buttons created.");
    }

    public void OnNewLanguageSelected(LanguageContainer lc)
    {
        if (lc != JsonGetter.GetCurrentLC())
        {
            showAllLanguages.interactable = true;
            desiredLanguage = lc;
            changeWarning.SetActive(true);
            // Each key ends with the chosen language's upper-cased key; for example, a key of "en"
            // gives "02_LANGUAGE_WARNING_EN". ReloadText is called after each key change so the
            // label shows the new text.
            changeWarningText.GetComponent<LocalizeMe>().key = "02_LANGUAGE_WARNING_" + lc.key.ToUpper();
            changeWarningText.GetComponent<LocalizeMe>().ReloadText();
            changeWarningYes.GetComponent<LocalizeMe>().key = "02_CHANGE_LANGUAGE_" + lc.key.ToUpper();
            changeWarningYes.GetComponent<LocalizeMe>().ReloadText();
            changeWarningCancel.GetComponent<LocalizeMe>().key = "02_CANCEL_START_" + lc.key.ToUpper();
            changeWarningCancel.GetComponent<LocalizeMe>().ReloadText();
        }
        else
        {
            showAllLanguages.interactable = false;
        }
        
        ButtonToggleDropdown();
        // Re-picking the current language leaves desiredLanguage unchanged, and that value is what
        // this call would apply.
        StartChangeLanguage();
    }

    public void ButtonToggleDropdown()
    {
        Debug.LogWarning("DROPDOWN BUTTON PRESSED");
        dropdownPanel.SetActive(!dropdownPanel.activeSelf);
    }

    public void StartChangeLanguage()
    {
        if (!System.IO.File.Exists(Application.persistentDataPath + "/saveGame.gd") || !gmm.CanLoad())
        {
            ButtonChangeLanguage();
        }
    }
    
    /// <summary>
    /// SetLocalization runs before SetupButtons, so the rebuilt label and button list already see
    /// the new current language.
    /// </summary>
    public void ButtonChangeLanguage()
    {
        JsonGetter.SetLocalization(desiredLanguage.key);
        changeWarning.SetActive(false);
        gmm.DeleteSave();
        SetupButtons();
        gmm.QuestDatabase.Load();
    }

    public void ButtonCancel()
    {
        changeWarning.SetActive(false);
    }
}
