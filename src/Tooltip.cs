/*
 * Drives one shared tooltip panel for items. activateTooltip fills the name, description and
 * consumer hint from localization keys built from the item's ID, using right alignment and
 * ArabicFixer.Fix when the language setting is "ar"; deactivateTooltip hides the panel and moves
 * it off screen. The last ShowTooltip sender is kept so its isActive flag is cleared when another
 * sender takes over or the tooltip hides.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tooltip : MonoBehaviour {
    [NonSerialized]
    public Item item;
    public bool showTooltipName, showTooltipDesc;
    public GameObject tooltipTextName, tooltipTextDesc, tooltipAdditionalInfo, tooltipBackground;
    private ShowTooltip oldTooltip;
    private Text nameText, descText, additionalInfoText;
    private RectTransform rectTransform;
    private Image myImage;
    /// <summary>
    /// Components are cached before deactivateTooltip uses them, so the panel starts hidden.
    /// </summary>
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        nameText = tooltipTextName.GetComponent<Text>();
        descText = tooltipTextDesc.GetComponent<Text>();
        additionalInfoText = tooltipAdditionalInfo.GetComponent<Text>();
        myImage = GetComponent<Image>();
        deactivateTooltip();
    }

    /// <summary>
	///     Activate the Tooltip if it is deactivated and set its description 
	/// </summary>	
	public void activateTooltip(ShowTooltip sender, bool withBackground)
    {

        // item must be set before this call; for ID 7 it reads the keys I_7_NAME and I_7_DESC, and
        // a missing key shows "---".
        tooltipTextName.SetActive(showTooltipName);
        tooltipTextDesc.SetActive(showTooltipDesc);
        // A false withBackground leaves the background as it is; only deactivateTooltip hides it.
        if (withBackground == true)
        {
            tooltipBackground.SetActive(true);
        }
        // The language setting is read again for each field, so name, description and hint each
        // pick alignment and text fixing on their own.
        if (JsonGetter.CheckLanguageSettings() == "ar")
        {
            nameText.text = ArabicSupport.ArabicFixer.Fix(LocalizationManager.GetText ("I_" + item.itemID.ToString () + "_NAME"));
            nameText.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            nameText.text = LocalizationManager.GetText("I_" + item.itemID.ToString () + "_NAME");
            nameText.alignment = TextAnchor.MiddleLeft;
        }

        myImage.enabled = true;

        if (JsonGetter.CheckLanguageSettings() == "ar")
        {
            descText.text = ArabicSupport.ArabicFixer.Fix(LocalizationManager.GetText("I_" + item.itemID.ToString() + "_DESC"));
            descText.alignment = TextAnchor.MiddleRight;
        }
        else
        {
            descText.text = LocalizationManager.GetText ("I_" + item.itemID.ToString () + "_DESC");
            descText.alignment = TextAnchor.MiddleLeft;
        }



        // Shows on the tooltip who can consume a consumable item
        if (item.consumeable == true)
        {
            // The hint reads TOOLTIP_CONSUME_HUMAN or TOOLTIP_CONSUME_GLIDER depending on
            // consumeForHumans; for non-consumables this object is not touched here.
            tooltipAdditionalInfo.SetActive(true);
            if (item.consumeForHumans == true)
            {
                if (JsonGetter.CheckLanguageSettings() == "ar")
                {
                    additionalInfoText.text = ArabicSupport.ArabicFixer.Fix(LocalizationManager.GetText ("TOOLTIP_CONSUME_HUMAN"));
                    additionalInfoText.alignment = TextAnchor.MiddleRight;
                }
                else
                {
                    additionalInfoText.text = LocalizationManager.GetText ("TOOLTIP_CONSUME_HUMAN");
                    additionalInfoText.alignment = TextAnchor.MiddleLeft;
                }
            }
            else
            {
                if (JsonGetter.CheckLanguageSettings() == "ar")
                {
                    additionalInfoText.text = ArabicSupport.ArabicFixer.Fix(LocalizationManager.GetText("TOOLTIP_CONSUME_GLIDER"));
                    additionalInfoText.alignment = TextAnchor.MiddleRight;
                }
                else
                {
                    additionalInfoText.text = LocalizationManager.GetText("TOOLTIP_CONSUME_GLIDER");
                    additionalInfoText.alignment = TextAnchor.MiddleLeft;
                }
            }

        }

        // Clearing the previous sender's flag before storing the new one means the earlier sender
        // no longer counts as active.
        if (oldTooltip != null)
        {
            oldTooltip.isActive = false;
        }
        oldTooltip = sender;
    }

    /// <summary>
    ///     Set the position of the Tooltip to outside the camera view left from where we are and deactivate it
    /// </summary>	
    public void deactivateTooltip()
    {
        // Moves the panel 2000 units left in local space, out of view, instead of disabling its
        // GameObject.
        rectTransform.localPosition = Vector3.left * 2000;
        myImage.enabled = false;
        tooltipTextName.SetActive(false);
        tooltipTextDesc.SetActive(false);
        tooltipAdditionalInfo.SetActive(false);
        if (oldTooltip != null)
        {
            oldTooltip.isActive = false;
        }
        oldTooltip = null;
        tooltipBackground.SetActive(false);
    }
}
