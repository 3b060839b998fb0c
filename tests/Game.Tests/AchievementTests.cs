/*
 * Two end-to-end tests drive a GameSession through host commands (tap, wait, click, key) and read
 * Steam stats and achievements back through SteamUserStats. The first seeds stored stats, visits a
 * shack and then walks on until the first city. The second picks easy difficulty in the settings,
 * presses F with cheats on, and then steps through the end panels back to the main menu. Both end
 * by checking that the host recorded no exceptions.
 */
using System.Globalization;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
    /// <summary>
    /// True only when the lookup succeeds and the achievement is set, so a failed lookup counts as
    /// not achieved.
    /// </summary>
    static bool Achieved(string name) => SteamUserStats.GetAchievement(name, out bool achieved) && achieved;

    static int Stat(string name)
    {
        SteamUserStats.GetStat(name, out int value);
        return value;
    }

    [Fact]
    public void AVisitReachesItsStatAndTheFirstCityUnlocksItsAchievement()
    {
        using var game = new GameSession();
        // What earlier runs stored on Steam.
        SteamUserStats.SetStat("SHACKS_VISITED", 99);
        SteamUserStats.SetStat("HOUSES_VISITED", 7);
        game.StartNewGame(4242);

        // The farmer sits in front of his shack at (37.2, 93.0).
        game.Run("tap 37.2 93", "wait 14", "click EventActivatorButton", "wait 1");
        // One visit takes the shacks from 99 to 100, which unlocks VISIT_100_SHACKS, while houses
        // stay at 7, far from VISIT_100_HOUSES.
        Assert.Equal(100, Stat("SHACKS_VISITED"));
        Assert.Equal(7, Stat("HOUSES_VISITED"));
        Assert.True(Achieved("VISIT_100_SHACKS"));
        Assert.False(Achieved("VISIT_100_HOUSES"));

        game.Run("click Option(Clone)", "wait 1", "click ButtonTakeItems", "wait 1");
        // At most ten legs: each answers and closes any random event first, then taps 80 units
        // further along x at z 75 and waits 15 seconds, until the state is CITY.
        for (int i = 0; i < 10 && game.Model.GameState != GameMasterModel.GameStates.CITY; i++)
        {
            if (game.Model.GameState == GameMasterModel.GameStates.EVENT) game.Run("click Option(Clone)", "wait 1", "click HideEvent", "wait 2");
            float x = GameObject.FindWithTag("Player").transform.position.x + 80;
            game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} 75", x), "wait 15");
        }
        Assert.Equal(GameMasterModel.GameStates.CITY, game.Model.GameState);
        Assert.Contains("Achievement 'REACH_CITY_1' unlocked!", game.Log);
        Assert.True(Achieved("REACH_CITY_1"));
        Assert.False(Achieved("REACH_CITY_2"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AWinUnlocksItsDifficultyAndTheEndShowsTheAchievementsBeforeItsText()
    {
        using var game = new GameSession();
        // The difficulty is chosen in the settings before the game starts, so the win below counts
        // for EASY only.
        game.Run("wait 3", "click ButtonSettings", "click startChangingDifficultyLevel(EASY)", "click ButtonBack(true)");
        game.StartNewGame();
        game.Run("click ButtonToggleCheats", "key F 0.1", "wait 1");
        Assert.True(Achieved("FINISH_ON_EASY"));
        Assert.False(Achieved("FINISH_ON_MEDIUM"));

        // Up to 40 clicks through the end panels, stopping as soon as the state is END.
        for (int i = 0; i < 40 && game.Model.GameState != GameMasterModel.GameStates.END; i++) game.Run("click ButtonNextPanel");
        game.Run("wait 2");
        Assert.Equal(GameMasterModel.GameStates.END, game.Model.GameState);
        Assert.True(GameObject.Find("EndScreenTest/AchievementScreen").activeSelf);
        Assert.Null(GameObject.Find("EndScreenTest/EndText"));
        // While the achievement screen shows, the end text does not exist yet and the image is
        // dimmed to a quarter alpha.
        Assert.Equal(0.25f, GameObject.Find("EndScreenTest/Jerry").GetComponent<Image>().color.a);

        game.Run("click NextButton");
        Assert.True(GameObject.Find("EndScreenTest/EndText").activeSelf);
        game.Run("click NextButton", "wait 2");
        Assert.Equal(GameMasterModel.GameStates.MAINMENU, game.Model.GameState);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
