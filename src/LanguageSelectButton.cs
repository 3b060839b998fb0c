/*
 * A single language entry in the dropdown. LanguageSettingUI calls Setup when it creates the
 * entry, and a click hands the stored language back to that owner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectButton : MonoBehaviour
{
    private LanguageSettingUI languageSettingUI;
    [NonSerialized]
    public LanguageContainer myLanguage;
    public Text myText;

    public void Setup(LanguageSettingUI parentUI, LanguageContainer lc)
    {
        languageSettingUI = parentUI;
        myLanguage = lc;
        myText.text = lc.name.ToUpper();
    }

    public void ButtonChoseLanguage()
    {
        languageSettingUI.OnNewLanguageSelected(myLanguage);
    }
}
