using UnityEngine;
using UnityEngine.UI;

public class EndScreenTest : Interface
{
    public Image[] eventList;
    public Image jerry;
    public Image flashlight;
    public Image plankFire;
    public Image gunFight;

    public GameObject achievementScreen;
    public GameObject endText;

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.END)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    public override void Show()
    {
        //show view
        base.Show();
        //turn on the achievement screen
        //turn off the end text
        achievementScreen.SetActive(true);
        endText.SetActive(false);

        //check achievements
        CheckAchievements();
    }

    //see what achievements the user unlocked
    private void CheckAchievements()
    {
        //check shadow quests
        for (int i = 0; i < eventList.Length; i++)
        {
            // Shadow quest achievements are stored under keys "1", "2", and so on, so element i
            // uses key i + 1; only the key's presence counts, not its value.
            if (PlayerPrefs.HasKey((i + 1).ToString()))
            {
                // Full alpha marks an earned achievement and 0.25 a missing one, which stays dimly
                // visible.
                SetColor(eventList[i], 1F);
            }
            else
            {
                SetColor(eventList[i], 0.25F);
            }
        }

        //check sidekicks
        if (PlayerPrefs.HasKey("jerry"))
        {
            SetColor(jerry, 1F);
        }
        else
        {
            SetColor(jerry, 0.25F);
        }

        //check items
        if (PlayerPrefs.HasKey("flashlight"))
        {
            SetColor(flashlight, 1F);
        }
        else
        {
            SetColor(flashlight, 0.25F);
        }

        if (PlayerPrefs.HasKey("plankFire"))
        {
            SetColor(plankFire, 1F);
        }
        else
        {
            SetColor(plankFire, 0.25F);
        }

        //check combat stats
        if (PlayerPrefs.HasKey("gunFight"))
        {
            SetColor(gunFight, 1F);
        }
        else
        {
            SetColor(gunFight, 0.25F);
        }
    }

    //the next button changes the UI
    //achievements -> text -> main menu
    public void NextButton()
    {
        //look at the achievement screen, if its active, its on the achievement screen
        if (achievementScreen.activeSelf)
        {
            achievementScreen.SetActive(false);
            endText.SetActive(true);
        }
        else
        {
            GoToMainMenu();
        }
    }

    //go back to the main menu
    private void GoToMainMenu()
    {
        // Hidden before the state change, without the fade used by the other screens.
        Hide();
        gameMasterModel.StartMainMenu();
    }

    //set color of the given Image
    //takes the image in question and an alpha value as a float between 0 and 1 (invisible to fully opaque)
    //used to set the color of completed and not completed achievements
    private void SetColor(Image myImage, float alphaFloat)
    {
        //access the color of the provided image
        Color colorData = myImage.color;
        //set Apha
        colorData.a = alphaFloat;
        //set the color data
        myImage.color = colorData;

        //get the text of the provide image
        Text data = myImage.gameObject.GetComponentInChildren<Text>();
        //get the color of the text
        Color TextColorData = data.color;
        //set the alpha
        TextColorData.a = alphaFloat;
        //set the colordata
        data.color = TextColorData;
    }
}
