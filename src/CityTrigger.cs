/*
 * Handles the player reaching the city. On the MAP state, arriving with under 10 water is reported
 * to Steam. Desert numbers below 5 then start the city, and 5 or more start the final stage. In
 * any other state the entry ends the tutorial, and both the Steam call and the event happen only
 * when OnEndTutorial has subscribers.
 */
using SimpleMan.Extensions;
using System;
using UnityEngine;

public class CityTrigger : MonoBehaviour
{
    public static event Action OnEndTutorial;

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            IGameMasterModel gmm = GetScripts.GetGameMasterView().Model;

            if (gmm.GameState == GameMasterModel.GameStates.MAP)
            {
                StatsManager stats = gmm.StatsManager;

                if (stats.WaterManager.CurrentWater < 10)
                {
                    SteamScript steamScript = GetScripts.GetSteamScript();
                    if (steamScript != null)
                    {
                        steamScript.onCityReachedWithAlmostNoWater();
                    }
                }

                int desertnumber = gmm.GeneratManager.CurrentDesertNumber;

                // Example: desert 4 reports the arrival and opens the city, while desert 5 skips
                // that Steam call and starts the final stage.
                if (desertnumber < 5)
                {
                    SteamScript steamScript = GetScripts.GetSteamScript();
                    if (steamScript != null)
                    {
                        steamScript.onCityReached(desertnumber);
                    }

                    gmm.StartCity();
                }
                else
                {
                    gmm.StartFinalStage();
                }
            }
            else
            {
                if (OnEndTutorial != null)
                {
                    SteamScript steamScript = GetScripts.GetSteamScript();
                    if (steamScript != null)
                    {
                        steamScript.onTutorialFinished();
                    }
                    OnEndTutorial();
                }
            }
        }
    }
}
