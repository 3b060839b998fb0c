/*
 * Checks the pause menu from the map, from the inventory and during a glider flight. Pausing sets
 * PAUSE, pauses the AudioListener and holds the water level, and HidePause returns to whatever
 * state was active before. GoToMainMenu tears the run down. Canvas prefixes the UI paths that the
 * screen command prints, and GliderTests.TakeOffFromACloud supplies a session already in the air.
 */
using UnityEngine;
using Xunit;
using GameStates = GameMasterModel.GameStates;

public class PauseTests
{
    const string Canvas = "UIs/UITabletDesktop/";

    [Fact]
    public void PauseHoldsTheGameAndReturnsToTheStateBeforeAndItsMenuButtonEndsTheRun()
    {
        using var game = new GameSession();
        game.StartNewGame();
        WaterManagerModel water = game.Model.StatsManager.WaterManager;

        // The tap starts a walk, so the water checks compare a game that was draining against a
        // paused one.
        string paused = game.Run("tap 40 60", "wait 2", "click Pause", "wait 1", "screen");
        Assert.Equal(GameStates.PAUSE, game.Model.GameState);
        Assert.Contains("text " + Canvas + "PauseMenu/Title: Paused", paused);
        Assert.DoesNotContain("DesertUI", paused);
        Assert.NotNull(GameObject.Find(Canvas + "PauseMenu/DesertRing0/DesertPoint"));
        Assert.True(AudioListener.pause);
        float left = water.CurrentWater;
        game.Run("wait 3");
        // Exact equality: three seconds of pause must not take any water at all.
        Assert.Equal(left, water.CurrentWater);

        game.Run("click HidePause", "wait 1");
        Assert.Equal(GameStates.MAP, game.Model.GameState);
        Assert.False(AudioListener.pause);
        Assert.True(water.CurrentWater < left);

        // Pausing from the inventory and hiding the pause comes back to INVENTORY, not to MAP.
        game.Run("click Inventory", "wait 1", "click Pause", "wait 1", "click HidePause", "wait 1");
        Assert.Equal(GameStates.INVENTORY, game.Model.GameState);
        game.Run("click HideInventory", "wait 1");
        Assert.Equal(GameStates.MAP, game.Model.GameState);

        string menu = game.Run("click Pause", "wait 1", "click GoToMainMenu", "wait 2", "screen");
        Assert.Equal(GameStates.MAINMENU, game.Model.GameState);
        // Leaving for the menu removes the desert view, empties the events panel, resets the
        // desert number to 0 and leaves the water manager null.
        Assert.Null(Object.FindObjectOfType<GenerateDesertView>());
        Assert.Equal(0, GameObject.Find(Canvas + "04_MapUIPanel/EventsButtonsPanel").transform.childCount);
        Assert.Equal(0, game.Model.GeneratManager.CurrentDesertNumber);
        Assert.Null(game.Model.StatsManager.WaterManager);
        Assert.Contains("button " + Canvas + "MainMenu/MainPanel/ButtonContinue", menu);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AFlightPausesAndResumesAndItsMenuButtonTakesTheGliderAway()
    {
        using var game = GliderTests.TakeOffFromACloud();

        game.Run("click Pause", "wait 5");
        Assert.Equal(GameStates.PAUSE, game.Model.GameState);
        string flying = game.Run("click HidePause", "wait 1", "screen");
        Assert.Equal(GameStates.GLIDER, game.Model.GameState);
        Assert.Contains("button " + Canvas + "GliderUIScreen/ButtonHide", flying);
        // Circling on, the harvester still comes about 20 s of flight after the take-off, the paused time not counted.
        float resumed = Time.time;
        // Taps Left in half-second steps, at most 50 times (25 seconds), until a Harvester(Clone)
        // exists. Time.time is read only after resuming, so the five paused seconds fall outside
        // the 15 to 20 second window.
        for (int i = 0; i < 50 && GameObject.Find("Harvester(Clone)") == null; i++) game.Run("key Left 0.5");
        Assert.InRange(Time.time - resumed, 15, 20);

        game.Run("click Pause", "wait 1", "click GoToMainMenu", "wait 2");
        Assert.Equal(GameStates.MAINMENU, game.Model.GameState);
        Assert.Null(GameObject.Find("GliderGame(Clone)"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
