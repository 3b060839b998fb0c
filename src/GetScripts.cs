/*
 * Static lookups that find scene objects by name or tag and return a component from them. Most
 * lookups search for the GameObject named "Scripts", the game master model is reached through the
 * view found there, and the glider model comes through the object tagged GliderGame. Every call
 * searches the scene again, since nothing is cached. Several lookups log a warning and return null
 * when the object or its component is absent.
 */
using UnityEngine;

using UnityEngine.UI;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.EventSystems;

public static class GetScripts {

	/// <summary>
	/// This function returns the script GameMasterView from the Scripts GameObject
	/// </summary>
	/// <returns>The game master view script.</returns>
	public static IGameMasterView GetGameMasterView() {
		GameObject scripts = GameObject.Find("Scripts");
		// GetComponent by interface type, so any component on Scripts that implements
		// IGameMasterView qualifies; the as cast yields null when none does.
		return scripts.GetComponent(typeof(IGameMasterView)) as IGameMasterView;
	}

	public static IGameMasterModel GetGameMasterModel() {
		GameObject scripts = GameObject.Find("Scripts");
		// The model is read through the view; a null Model logs a warning and returns null.
		if (GetGameMasterView().Model != null) {
			return GetGameMasterView().Model;
		} else {
			Debug.LogWarning("Scriptgetter can't get GameMasterModel");
			return null;
		}
	}

    public static ItemSpriteList GetItemSprites()
    {
        GameObject scripts = GameObject.Find("Scripts");
        return scripts.GetComponent<ItemSpriteList>();
    }

	public static GliderGameManagerModel GetGliderGameManagerModel() {
		GameObject glider = GameObject.FindGameObjectWithTag("GliderGame");
		// A missing tagged object returns null without a warning, while a missing view component
		// logs the glider object's name.
		if (glider == null) return null;
		GliderGameManagerView ggmv = glider.GetComponent<GliderGameManagerView>();
		if (ggmv == null) {
			Debug.LogWarning("ggmv is null. glider game object: " + glider.name);
			return null;
		}
		return ggmv.Model;
	}

	public static WaterManagerView GetWaterView() {
		GameObject scripts = GameObject.Find("Scripts");
		return scripts.GetComponent<WaterManagerView>();
	}
    public static GameObject GetScriptsObject()
    {
        return GameObject.Find("Scripts");
    }

    public static EventSystem GetEventSystem()
    {
        GameObject eS = GameObject.Find("EventSystem");
        // Both failure cases return null, and the warning tells whether the object or the
        // component was missing.
        if (eS == null)
        {
            Debug.LogWarning("Can't find EventSystem GameObject");
            return null;
        }
        EventSystem es = eS.GetComponent<EventSystem>();
        if (es == null ) Debug.LogWarning("Can't find EventSystem");
        return es;
    }

    public static AchievementManager GetAchievementManager()
    {
        GameObject go = null;
        AchievementManager aM = null;
        // Found by its own object name rather than on Scripts; after a warning, null comes back
        // when either the object or the script is absent.
        go = GameObject.Find("AchievementManager");
        if(go==null)
        {
            Debug.LogWarning("Can't find AchievementManager GameObject");
        }
        else
        {
            aM = go.GetComponent<AchievementManager>();
            if(aM==null)
            {
                Debug.LogWarning("Can't find AchievementManager script");
            }
        }
        return aM;
    }

    public static SteamScript GetSteamScript()
    {
        GameObject go = null;
        SteamScript ss = null;
        // Same pattern as GetAchievementManager, using the object named SteamManager.
        go = GameObject.Find("SteamManager");
        if (go == null)
        {
            Debug.LogWarning("Can't find SteamManager GameObject");
        }
        else
        {
            ss = go.GetComponent<SteamScript>();
            if (ss == null)
            {
                Debug.LogWarning("Can't find SteamScript script");
            }
        }
        return ss;
    }
}
