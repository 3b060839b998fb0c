using Pathfinding;
using UnityEngine;

public class GameHubLink : MonoBehaviour {
    
    // Start is called before the first frame update
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }


    //All this stuffs are for metrics, altought its good to tell hubGames that it came from us
    public void openBFwebsite()
    {

        // Check for the langugage       

        string myLanguage = "&lang="+JsonGetter.CheckLanguageSettings().Substring(0,2);
        // The query carries this game's name and the first two characters of the language setting,
        // such as "&lang=en".
        string myGame = "CloudChasers_Standalone";
        string link = "http://apps.gamehub.example/?utm_source=" + myGame + myLanguage;
        
        Application.OpenURL(link);
    }
}
