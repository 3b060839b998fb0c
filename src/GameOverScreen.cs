/*
 * Shows the game over screen: on the GAMEOVER state it activates, hides its text and button, and
 * fades in with Show as the delegate that runs afterwards. Show logs the matching outcome of quest
 * 88 for the game over cause, sets the text, plays the sound and reveals the background for the
 * current desert type. Any other state hides every background and the screen, and the menu button
 * fades out and runs StartEnd.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is the UI Screen after the Desert retreat
/// 
/// </summary>

public class GameOverScreen : Interface {

    public Text textField; // The Field with the Text
    public GameObject TextPanel; // Panel with Text
    public GameObject HideButton; // Button to go back to the main menu
    public GameObject[] backgrounds; // collection of diffetent panels depending on biome
    public GameObject skyBox;
    public AudioClip myAudio;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState) {
        if (newState == GameMasterModel.GameStates.GAMEOVER) {
            gameObject.SetActive(true);
            TextPanel.SetActive(false);
            HideButton.SetActive(false);
            SetVoidDelegate(Show);
            FadeAndChangeState(true); // Persistent Change
        } else {
            HideAllBackgrounds();
            Hide();
        }
    }
    /// <summary>
    /// Display this UI Screen
    /// </summary>
    public override void Show() {
        //make sure the camera is set to the correct one
        gameMasterModel.HideMapsCinematics();
        // The base Show runs only after the map cinematics are hidden, so the screen appears over
        // the right camera.
        base.Show();

        IGameMasterModel model = GetScripts.GetGameMasterView().Model;
        Quest gameOverQuest = model.QuestDatabase.QuestByID(88);

        // Each cause maps to a fixed outcome of quest 88: WATER uses index 0, AMELIA 1 and
        // FRANCISCO 2. NONE only logs an error and logs no quest entry, yet the sound and
        // background still run.
        switch (model.GameOverCause) {
            case GameMasterModel.GameOverReason.NONE: {
                    Debug.LogError("Game Over occured, but without cause!");
                    break;
                }
            case GameMasterModel.GameOverReason.AMELIA: {
                    model.QuestLog.AddQuest(gameOverQuest.appearsInLog, gameOverQuest.outcomes[1].appearsInLog, gameOverQuest.questID, gameOverQuest.outcomes[1].outcomeID);
                    textField.text = LocalizationManager.GetText("S_GAMEOVER_AMELIA");
                    break;
                }
            case GameMasterModel.GameOverReason.FRANCISCO: {
                    model.QuestLog.AddQuest(gameOverQuest.appearsInLog, gameOverQuest.outcomes[2].appearsInLog, gameOverQuest.questID, gameOverQuest.outcomes[2].outcomeID);

                    textField.text = LocalizationManager.GetText("S_GAMEOVER_FRANCIS");
                    break;
                }
            case GameMasterModel.GameOverReason.WATER: {
                    model.QuestLog.AddQuest(gameOverQuest.appearsInLog, gameOverQuest.outcomes[0].appearsInLog, gameOverQuest.questID, gameOverQuest.outcomes[0].outcomeID);

                    textField.text = LocalizationManager.GetText("S_GAMEOVER_WATER");
                    break;
                }
        }
        PrototypeSound.Current.FadeBack(1, 1);
        AudioManagerModel.Current.Play(myAudio, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
        ShowBackground();
    }

    private void ShowBackground() {
        HideAllBackgrounds();
        skyBox.SetActive(true);
        // The desert type enum is cast to an index, so the backgrounds array must be ordered to
        // match its values.
        backgrounds[(int)(gameMasterModel.GeneratManager.CurrentDesertType)].SetActive(true);
        TextPanel.SetActive(true);
        HideButton.SetActive(true);
    }

    private void HideAllBackgrounds() {
        skyBox.SetActive(false);
        foreach (GameObject image in backgrounds) {
            image.SetActive(false);
        }
    }

    /// <summary>
    /// Button to go to the main menu
    /// </summary>

    public void ButtonGoToMainMenu() {
        SetVoidDelegate((gameMasterModel.StartEnd));
        FadeAndChangeState(false);
    }
}
