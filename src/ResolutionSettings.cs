/*
 * Resolution picker that lists every screen resolution except the current one as a button. Picking
 * a resolution applies it at once and opens a warning window. Confirming keeps it as the fallback,
 * and going back restores the last confirmed size. Each change rebuilds the list around the new
 * size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionSettings : MonoBehaviour
{
    public GameObject resolutionButtonPrefab;
    public Button showListButton;
    public Transform buttonContainer;
    public GameObject dropdownPanel;
    public Text currentResolutionText;
    public GameObject warningWindow;

    private int tmpResWidth;
    private int tmpResHeight;
    private int currResWidth;
    private int currResHeight;
    private List<GameObject> resolutionButtons = new List<GameObject>();
    private IGameMasterModel gmm;


    public void OnEnable()
    {
        // These are the last confirmed values, and ChangeResolutionBack returns to them.
        currResWidth = Screen.width;
        currResHeight = Screen.height;
        
        SetupButtons(Screen.width, Screen.height);
        gmm = GetScripts.GetGameMasterModel();
        dropdownPanel.SetActive(false);
        warningWindow.SetActive(false);
    }

    public void SetupButtons(int currWidth, int currHeight)
    {
        // Runs backwards so RemoveAt does not shift unvisited entries, emptying the list before it
        // is rebuilt.
        for (int i = resolutionButtons.Count - 1; i >= 0; i--)
        {
            Destroy(resolutionButtons[i]);
            resolutionButtons.RemoveAt(i);
        }

        currentResolutionText.text = currWidth + " x " + currHeight;
        
        Resolution[] resolutions = Screen.resolutions;

        foreach (Resolution res in resolutions)
        {
            // A resolution is skipped only when both width and height match the current size.
            if (res.width != currWidth || res.height != currHeight)
            {
                GameObject obj = Instantiate(resolutionButtonPrefab, Vector3.zero, Quaternion.identity);
                obj.transform.SetParent(buttonContainer);
                obj.GetComponent<RectTransform>().localScale = Vector3.one;
                resolutionButtons.Add(obj);
                obj.GetComponent<ResolutionButton>().myText.text = res.width + " x " + res.height;
                obj.GetComponent<ResolutionButton>().resWidth = res.width;
                obj.GetComponent<ResolutionButton>().resHeight = res.height;
                obj.GetComponent<ResolutionButton>().rs = this;
            }
        }
        dropdownPanel.SetActive(false);
    }

    public void StartChangeResolution(int resWidth, int resHeight)
    {
        tmpResWidth = resWidth;
        tmpResHeight = resHeight;
        ChangeResolution(tmpResWidth, tmpResHeight);
        warningWindow.SetActive(true);
        // The resolution is already applied before the window opens, with a timeLeft of 10 set on
        // the warning window.
        warningWindow.GetComponent<ResolutionWarningWindow>().timeLeft = 10;
    }
    
    public void ChangeResolution(int resWidth, int resHeight)
    {
        Screen.SetResolution(resWidth, resHeight, Screen.fullScreen);
        SetupButtons(resWidth, resHeight);
    }

    public void ConfirmResolutionChange()
    {
        // Makes the pending size the fallback for any later revert.
        currResWidth = tmpResWidth;
        currResHeight = tmpResHeight;
        warningWindow.SetActive(false);
    }

    public void ChangeResolutionBack()
    {
        ChangeResolution(currResWidth, currResHeight);
        warningWindow.SetActive(false);
    }

    public void ButtonToggleDropdown()
    {
        Debug.LogWarning("DROPDOWN BUTTON PRESSED");
        dropdownPanel.SetActive(!dropdownPanel.activeSelf);
    }
}
