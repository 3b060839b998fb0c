/*
 * Brings the game to its three kinds of end and checks state, cause and text. Running out of water
 * ends at GAMEOVER, then END with the journey story, then a main menu that has no save to
 * continue. Sickness drains health on the map, while immunity removes it. Health reaching zero
 * during an event only raises a flag until the event stops.
 */
using UnityEngine;
using Xunit;
using GameStates = GameMasterModel.GameStates;
using GameOverReason = GameMasterModel.GameOverReason;

public class GameOverTests
{
    const string Canvas = "UIs/UITabletDesktop/";

    [Fact]
    public void WaterRunningOutEndsTheGameTellsTheJourneyAndTheMenuOffersNoContinue()
    {
        using var game = new GameSession();
        game.StartNewGame();
        // With only 3 water left, one short walk uses it all up.
        game.Model.StatsManager.WaterManager.CurrentWater = 3;

        string over = game.Run("tap 40 60", "wait 10", "screen");
        Assert.Equal(GameStates.GAMEOVER, game.Model.GameState);
        Assert.Equal(GameOverReason.WATER, game.Model.GameOverCause);
        Assert.Contains("text " + Canvas + "GameOverScreen/TextPanel/Text: Your water ran out. The desert was too long.", over);
        Assert.True(GameObject.Find(Canvas + "GameOverScreen/Background0").activeSelf);
        // After a game over, CanLoad is false, so nothing can be continued.
        Assert.False(game.Model.CanLoad());

        string end = game.Run("click ButtonGoToMainMenu", "wait 2", "screen");
        Assert.Contains("New GameState: END", end);
        // The END screen writes out the journey story, which closes with the cause of the end.
        Assert.Contains("Story: The end of our journey. /  / Our water ran out in the desert.", end);

        string menu = game.Run("click ButtonEndTheEnd", "wait 2", "screen");
        Assert.Equal(GameStates.MAINMENU, game.Model.GameState);
        Assert.Contains("button " + Canvas + "MainMenu/MainPanel/ButtonRequestStart", menu);
        // The Continue button is missing from the clickable lines, which matches CanLoad being
        // false.
        Assert.DoesNotContain("button " + Canvas + "MainMenu/MainPanel/ButtonContinue", menu);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void SicknessDrainsHealthOnTheMapUntilItsCharacterEndsTheGameAndImmunityProtects()
    {
        using var game = new GameSession();
        game.StartNewGame();
        StatsManager stats = game.Model.StatsManager;
        // Amelia is made immune before she falls sick, so after one second she is no longer sick.
        stats.HealthAmelia.SetImune(true);
        stats.HealthAmelia.SetSickness(true);
        stats.HealthFrancisco.SetSickness(true);
        // Francisco starts at 0.3 health, so the sickness drain reaches zero within the next five
        // seconds.
        stats.HealthFrancisco.CurrentHealth = 0.3f;

        game.Run("wait 1");
        Assert.False(stats.HealthAmelia.IsSick);
        Assert.True(GameObject.Find(Canvas + "DesertUI/SickFrancisco").activeSelf);
        // GameObject.Find returns only active objects, so null means Amelia's sick icon is hidden
        // or absent.
        Assert.Null(GameObject.Find(Canvas + "DesertUI/SickAmelia"));
        Assert.True(stats.HealthFrancisco.CurrentHealth < 0.3f);

        game.Run("wait 5");
        Assert.Equal(GameStates.GAMEOVER, game.Model.GameState);
        Assert.Equal(GameOverReason.FRANCISCO, game.Model.GameOverCause);
        Assert.Contains("Francisco was too weak to go on.", game.Run("screen"));
    }

    [Fact]
    public void AHealthAtZeroDuringAnEventWaitsForTheEventsEnd()
    {
        using var game = new GameSession();
        game.StartNewGame();
        game.Model.StartDesertEvent();
        // The event starts first, so Amelia's health falls to zero while the state is EVENT.
        game.Model.StatsManager.HealthAmelia.ChangeCurrentHealth(-20);

        game.Run("wait 1");
        Assert.Equal(GameStates.EVENT, game.Model.GameState);
        // The game over is only flagged; the state stays EVENT.
        Assert.True(game.Model.GameOverFlag);

        // Stopping the event lets the flagged game over take effect on the next frame.
        game.Model.StopDesertBreak();
        game.Run("wait 1");
        Assert.Equal(GameStates.GAMEOVER, game.Model.GameState);
        Assert.Equal(GameOverReason.AMELIA, game.Model.GameOverCause);
        Assert.Contains("Amelia was too weak to go on.", game.Run("screen"));
    }
}
