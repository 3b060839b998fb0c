/*
 * Provides difficulty selection, stored in PlayerPrefs under "DifficultyLevel" as "EASY", "MEDIUM"
 * or "HARD", with MEDIUM as the default. The selected level's button is made non-interactable to
 * mark it. When a save file exists and gmm.CanLoad() allows it, a change sets "DifficultyChanged"
 * to "TRUE", either after the warning is confirmed or at once on mobile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class DifficultyManager : MonoBehaviour
{
    public Button difficultyEasyButton;
    public Button difficultyMediumButton;
    public Button difficultyHardButton;
    public Button confirmChangeButton;
    public GameObject changeWarning;

    /// <summary>
    /// Fetched in OnEnable, which Unity runs before Start; it is used only for the CanLoad checks.
    /// </summary>
    private IGameMasterModel gmm;
    private string chosenDifficulty;

    private void Start()
    {
        if (!PlayerPrefs.HasKey("DifficultyLevel"))
        {
            // The default is written before the buttons are read, so GetString below always finds
            // a level.
            changeDifficultyLevel("MEDIUM");
        }
        updateButtons(PlayerPrefs.GetString("DifficultyLevel"));
    }

    private void OnEnable()
    {
        gmm = GetScripts.GetGameMasterModel();
        changeWarning.SetActive(false);
    }

    private void Update()
    {
    }

    public void changeDifficultyLevel(string level)
    {
        PlayerPrefs.SetString("DifficultyLevel", level);
    }

    private void updateButtons(string difficulty)
    {
        difficultyEasyButton.interactable = true;
        difficultyMediumButton.interactable = true;
        difficultyHardButton.interactable = true;

        if (difficulty == "EASY")
        {
            difficultyEasyButton.interactable = false;
        }
        else if (difficulty == "MEDIUM")
        {
            difficultyMediumButton.interactable = false;
        }
        else if (difficulty == "HARD")
        {
            difficultyHardButton.interactable = false;
        }
    }

    /// <summary>
    /// With a loadable save present, the change waits for confirmation in the warning. Otherwise
    /// it is stored at once.
    /// </summary>
    public void startChangingDifficultyLevel(string level)
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gmm.CanLoad())
        {
            chosenDifficulty = level;
            changeWarning.SetActive(true);
        }
        else
        {
            changeDifficultyLevel(level);
        }

        // The buttons show the requested level even while the warning is open;
        // cancelChangeDifficulty restores them from the stored value.
        updateButtons(level);
    }

    public void confirmChangeDifficulty()
    {
        changeDifficultyLevel(chosenDifficulty);
        PlayerPrefs.SetString("DifficultyChanged", "TRUE");
        changeWarning.SetActive(false);
    }

    public void cancelChangeDifficulty()
    {
        updateButtons(PlayerPrefs.GetString("DifficultyLevel"));
        changeWarning.SetActive(false);
    }

    /// <summary>
    /// Mobile path with no warning: when a loadable save exists, it stores the level and sets
    /// DifficultyChanged at once.
    /// </summary>
    public void changeDifficultyLevelMobile(string level)
    {
        if (File.Exists(Application.persistentDataPath + "/saveGame.gd") && gmm.CanLoad())
        {
            chosenDifficulty = level;
            changeDifficultyLevel(chosenDifficulty);
            PlayerPrefs.SetString("DifficultyChanged", "TRUE");
        }
        updateButtons(level);
    }
}
