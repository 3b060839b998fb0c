/*
 * Checks the cheat controls and the idle detector. The cheat buttons show only after
 * ButtonToggleCheats. The W key and AddWater together add close to 10 water, and the C key takes
 * the game to the city. The idle test lowers the detector's threshold to ten seconds and shows
 * that the switch to the menu comes only from PAUSE.
 */
using UnityEngine;
using Xunit;

public class SmallJobsTests
{
    [Fact]
    public void CheatKeysAndButtonsAddWaterAndTakeTheMapToTheCity()
    {
        using var game = new GameSession();
        game.StartNewGame();
        Assert.DoesNotContain("Cheats/AddWater", game.Run("screen"));
        Assert.Contains("button UIs/UITabletDesktop/DesertUI/Cheats/AddWater", game.Run("click ButtonToggleCheats", "screen"));

        WaterManagerModel water = game.Model.StatsManager.WaterManager;
        // Water starts at 80, below the 100 maximum, so the added water shows in full.
        water.CurrentWater = 80;
        float before = water.CurrentWater;
        game.Run("key W 0.1", "click AddWater");
        // Between 9.5 and 10 more, because some water drains while the key and click run.
        Assert.InRange(water.CurrentWater, before + 9.5f, before + 10);

        game.Run("key C 0.1");
        Assert.Equal(GameMasterModel.GameStates.CITY, game.Model.GameState);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AfterItsIdleTimeWithoutInputThePausedGameReturnsToTheMenu()
    {
        using var game = new GameSession();
        game.StartNewGame();
        // The scene's five minutes, made short.
        GameObject.Find("IdleDetector").GetComponent<IdleDetector>().idleThreshold = 10;
        // On the map the model refuses the menu: the game goes on and still switches screens.
        game.Run("wait 11");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // Space after eight seconds of pause is input that keeps the game from idling. The state
        // is still PAUSE 16 seconds after pausing.
        game.Run("click Pause", "wait 8", "key Space 0.1", "wait 8");
        Assert.Equal(GameMasterModel.GameStates.PAUSE, game.Model.GameState);

        // Three more seconds pass 10 seconds since the key press, and the log shows the switch to
        // MAINMENU.
        Assert.Contains("New GameState: MAINMENU", game.Run("wait 3"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
