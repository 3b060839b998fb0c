/*
 * Plays out the end game and checks which numbered EndGameView panels appear and in what order,
 * along with the last text, achievements and the dropped save. EndGameScreens clicks
 * ButtonNextPanel while the state is END_GAME and records each panel number the first time it is
 * seen. The first test reaches the end by walking through the last desert. The others press F
 * after changing inventories, health and quests, and each change gives a different list of panels.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using GameStates = GameMasterModel.GameStates;

public class WinningTests
{
    const string Canvas = "UIs/UITabletDesktop/";

    /// <summary>Reads each end-game screen shown, pressing Next (which first scrolls the text down) until the end screen.</summary>
    static List<int> EndGameScreens(GameSession game)
    {
        var shown = new List<int>();
        // At most 200 clicks, so a screen that never leaves END_GAME still ends the loop.
        for (int i = 0; i < 200 && game.Model.GameState == GameStates.END_GAME; i++)
        {
            // Tries Panel0 to Panel11 and takes the lowest found, or -1 when none is.
            int panel = Enumerable.Range(0, 12).FirstOrDefault(n => GameObject.Find(Canvas + "EndGameView/Panel" + n) != null, -1);
            // A panel that stays over several clicks while its text scrolls is recorded only once.
            if (panel >= 0 && !shown.Contains(panel)) shown.Add(panel);
            game.Run("click ButtonNextPanel");
        }
        game.Run("wait 2");
        return shown;
    }

    [Fact]
    public void TheLastCityEndsTheRunThroughTheScreensOfItsStatsAndTheJourneyLeadsToTheMenu()
    {
        using var game = new GameSession();
        game.Run("wait 3", "click ButtonSettings", "click ButtonBack(true)");
        game.StartNewGame(4242);
        // Setting the desert counter to 5 makes the walk below reach the last city.
        game.Model.GeneratManager.CurrentDesertNumber = 5;
        for (int i = 0; i < 10 && game.Model.GameState != GameStates.END_GAME; i++)
        {
            // Any event met on the way is answered by its first option and closed.
            if (game.Model.GameState == GameStates.EVENT) game.Run("click Option(Clone)", "wait 1", "click HideEvent", "wait 2");
            // Each round walks 80 units right, at most ten times, until END_GAME.
            float x = GameObject.FindWithTag("Player").transform.position.x + 80;
            game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} 75", x), "wait 15");
        }
        Assert.Equal(GameStates.END_GAME, game.Model.GameState);
        // At the end game there is no save left to load.
        Assert.False(game.Model.CanLoad());

        string first = game.Run("screen");
        Assert.Contains("text " + Canvas + "EndGameView/Panel1/Scroll/Text: The glider was fast and strong enough to cross the border.", first);
        Assert.True(GameObject.Find(Canvas + "EndGameView/Influence1").activeSelf);
        // Influence1 is active, and Influence2 cannot be found.
        Assert.Null(GameObject.Find(Canvas + "EndGameView/Influence2"));
        // Francisco's health and the water left are not enough for him alone.
        Assert.Equal(new[] { 1, 3, 4, 7 }, EndGameScreens(game));

        Assert.Equal(GameStates.END, game.Model.GameState);
        Assert.Contains("Amelia crossed the border. Francisco had to stay behind.", game.Run("screen"));
        // The achievement name matches MEDIUM, the stored difficulty in these tests.
        Steamworks.SteamUserStats.GetAchievement("FINISH_ON_MEDIUM", out bool won);
        Assert.True(won);

        string menu = game.Run("click ButtonEndTheEnd", "wait 2", "screen");
        Assert.Equal(GameStates.MAINMENU, game.Model.GameState);
        Assert.DoesNotContain("button " + Canvas + "MainMenu/MainPanel/ButtonContinue", menu);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AnIncompleteGliderIsTurnedBackAtTheBorderUnlessThePatrolGloveGetsThemPast()
    {
        using (var game = new GameSession())
        {
            game.StartNewGame(4242);
            game.Model.StatsManager.InventoryManager.GliderWingInventory.deleteAllItems();
            game.Run("key F 0.1", "wait 1");
            // Without wings the glider is incomplete, and F leads through panels 0 and 6 only.
            Assert.Equal(new[] { 0, 6 }, EndGameScreens(game));
            Assert.Contains("We were turned back at the border.", game.Run("screen"));
        }
        using (var game = new GameSession())
        {
            game.StartNewGame(4242);
            game.Model.StatsManager.InventoryManager.GliderWingInventory.deleteAllItems();
            // Item 47 in the main inventory changes the same run to panels 0, 10 and 7.
            game.Model.StatsManager.InventoryManager.MainInventory.addItemToInventory(47);
            game.Run("key F 0.1", "wait 1");
            Assert.Equal(new[] { 0, 10, 7 }, EndGameScreens(game));
        }
    }

    [Fact]
    public void TomasFriendshipLiftsAmeliaAndPapersWithAPassportTakeFranciscoAcross()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        StatsManager stats = game.Model.StatsManager;
        // Fractured and carrying nothing, Amelia needs the soldier's bonus: 10 - 5 + 5.
        stats.HealthAmelia.SetFracture(true);
        // Quest 110 goes into the quest log, with both flags true.
        game.Model.QuestLog.AddQuest(true, true, 110, 110);
        stats.InventoryManager.MainInventory.addItemToInventory(48);
        stats.InventoryManager.MainInventory.addItemToInventory(50);
        game.Run("key F 0.1", "wait 1");

        // Five panels in this order, from the changed health, quest and items 48 and 50.
        Assert.Equal(new[] { 1, 9, 3, 11, 8 }, EndGameScreens(game));
        Assert.Contains("We all crossed the border together.", game.Run("screen"));
        Steamworks.SteamUserStats.GetAchievement("WON_WITH_FIREWORKS", out bool fireworks);
        Assert.True(fireworks);
    }
}
