/*
 * Loads achievement definitions from a JSON file in the streaming assets folder and restores each
 * one's progress from PlayerPrefs, keyed by its id. Three update methods change progress by id,
 * write it back to PlayerPrefs and log whether it has reached 100. Start must run before any
 * update or query, because it fills the collection they search.
 */
using UnityEngine;
using System.IO;

public class AchievementManager : MonoBehaviour
{
    string path;
    string jsonString;
    CCAchievementCollection achievementCollection;

    // Start is called before the first frame update
    void Start()
    {

        path = Application.streamingAssetsPath + "/JSON/achievements.json";
        // File.ReadAllText throws if the file is missing, so a missing file stops Start before the
        // collection is set.
        jsonString = File.ReadAllText(path);

        achievementCollection = JsonUtility.FromJson<CCAchievementCollection>(jsonString);

        // Achievements with no saved key get 0 written under their id, so every loaded id has a
        // PlayerPrefs entry afterwards.
        foreach (CCAchievement currentAchievement in achievementCollection.achievements)
        {
            currentAchievement.checkProgress();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	#region *+*+*+*+*+*+*+*+ Managing achievements *+*+*+*+*+*+*+*+
	
    /// <summary>
    /// Sets progress outright, even below the old value. Only the first achievement with a matching
    /// id changes, and an unknown id does nothing.
    /// </summary>
    public void updateAchievementWithNewValue(string id, int value)
    {
        for (int i = 0; i < achievementCollection.achievements.Length; i++)
        {
            if (achievementCollection.achievements[i].id == id)
            {
                achievementCollection.achievements[i].progress = value;
                achievementCollection.achievements[i].updateProgress();
                checkIfCompleted(achievementCollection.achievements[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Progress only rises: with 40 stored, newValue 60 stores and logs 60, while 30 or 40 leaves
    /// it untouched and logs nothing.
    /// </summary>
    public void updateAchievementIfBetterValue(string id, int newValue)
    {
        for (int i = 0; i < achievementCollection.achievements.Length; i++)
        {
            if (achievementCollection.achievements[i].id == id)
            {
                int currentValue = achievementCollection.achievements[i].progress;
                if (currentValue<newValue)
                {
                    achievementCollection.achievements[i].progress = newValue;
                    achievementCollection.achievements[i].updateProgress();
                    checkIfCompleted(achievementCollection.achievements[i]);
                }
                break;
            }
        }
    }

    /// <summary>
    /// The sum is not clamped, so 90 plus 20 stores 110, which still counts as completed.
    /// </summary>
    public void updateAchievementAddValue(string id, int valueAdded)
    {
        for (int i = 0; i < achievementCollection.achievements.Length; i++)
        {
            if (achievementCollection.achievements[i].id == id)
            {
                achievementCollection.achievements[i].progress = achievementCollection.achievements[i].progress + valueAdded;
                achievementCollection.achievements[i].updateProgress();
                checkIfCompleted(achievementCollection.achievements[i]);
                break;
            }
        }
    }

	#endregion *+*+*+*+*+*+*+*+ Managing achievements *+*+*+*+*+*+*+*+

	#region *+*+*+*+*+*+*+*+ Getting achievement info *+*+*+*+*+*+*+*+

	/// <summary>
	/// Returns the raw progress value for the id, or 0 when no achievement has that id.
	/// </summary>
	public int getPercentCompleted(string id)
    {
        int result = 0;

        for (int i = 0; i < achievementCollection.achievements.Length; i++)
        {
            if (achievementCollection.achievements[i].id == id)
            {
                result = achievementCollection.achievements[i].progress;
                break;
            }
        }

        return result;
    }

	#endregion *+*+*+*+*+*+*+*+ Getting achievement info *+*+*+*+*+*+*+*+

	public void checkIfCompleted(CCAchievement achievement)
    {
        if(achievement.isCompleted())
        {
            Debug.Log("Achievement: " + achievement.description + " is completed!");
        }
        else
        {
            Debug.Log("Achievement: " + achievement.description + " is not completed! (" + achievement.progress + "% completed)");
        }
    }
}

[System.Serializable]
public class CCAchievementCollection
{
    public CCAchievement[] achievements;
}

[System.Serializable]
public class CCAchievement
{
    public string id;
    public string description;
    public bool isHidden;
    public int progress;

    public bool isCompleted()
    {
        if(progress >= 100)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the saved progress for this id, or stores 0 when the key does not exist yet.
    /// </summary>
    public void checkProgress()
    {
        if (PlayerPrefs.HasKey(id))
        {
            progress = PlayerPrefs.GetInt(id);
        }
        else
        {
            progress = 0;
            PlayerPrefs.SetInt(id,progress);
        }
    }

    public void updateProgress()
    {
        PlayerPrefs.SetInt(id, progress);
    }
}
