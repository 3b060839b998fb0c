/*
 * Plays desert quests through the host's text commands (tap, wait, click, screen, state) and
 * checks the printed screen and state dumps along with the live model. The first test follows a
 * button-started quest from its text through an option, its outcome and the reward, then checks
 * the journey log and an achievement, and ends on a random encounter that starts without a button.
 * The second test reloads a saved game, adds one item straight into the model, and checks that
 * only the outcome whose item is held can be chosen, and where the sequel is placed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DesertEventTests
{
    /// <summary>
    /// Screen dumps print each clickable object as "button " plus its full path, so this prefix
    /// plus an object name gives the exact line to look for.
    /// </summary>
    const string Buttons = "UIs/UITabletDesktop/EventScreen/RegularEvent/Buttons/";

    /// <summary>
    /// Searches the generated desert each time it is called, so it sees only the triggers still
    /// present at that moment.
    /// </summary>
    static DesertEventTrigger[] Events() => Object.FindObjectOfType<GenerateDesertView>().GetComponentsInChildren<DesertEventTrigger>();

    [Fact]
    public void AnEventPlayedThroughTheScreenAppliesItsOutcomeAndGoesIntoTheJourneyLog()
    {
        using var game = new GameSession();
        // The seed fixes what the desert holds, so the tapped coordinates below land on the same
        // quests in every run.
        game.StartNewGame(4242);
        // Quest 2, the farmer, stands at (37.2, 93.0): its button shows when the player is there.
        Assert.Contains("button UIs/UITabletDesktop/04_MapUIPanel/EventsButtonsPanel/EventActivatorButtonPanel(Clone)/EventActivatorButton",
            game.Run("tap 37.2 93", "wait 14", "screen"));

        string screen = game.Run("click EventActivatorButton", "wait 1", "state", "screen");
        Assert.Contains("state: EVENT", screen);
        Assert.Contains("Container/Text: An old farmer sits in front of his shack.", screen);
        // With "\r" stripped, the trailing "\n" makes this match only a line whose path ends
        // exactly at "Option", not a longer path such as "Option(Clone)".
        Assert.Contains("button " + Buttons + "Option\n", screen.Replace("\r", ""));
        Assert.Contains(Buttons + "Option(Clone)/OptionText: Help him fix his roof", screen);

        screen = game.Run("click Option(Clone)", "wait 1", "state", "screen");
        // The outcome's cost shows in Francisco's health line, now 13.0 of 15.
        Assert.Contains("Francisco 13.0/15", screen);
        Assert.Contains("Container/Text: Francisco works for an hour in the sun.", screen);
        // The reward, item 20, waits in the event's own inventory until ButtonTakeItems moves it
        // into the main inventory.
        Assert.Contains("EventInventory/Slots/Slot0/Item20", screen);
        Assert.Contains("button " + Buttons + "ButtonTakeItems", screen);

        string state = game.Run("click ButtonTakeItems", "wait 1", "state");
        Assert.Contains("state: MAP", state);
        // The "\n" anchors the whole line, so the main inventory must hold item 20 and nothing
        // else.
        Assert.Contains("inventory MAIN: 20\n", state.Replace("\r", ""));
        // Once a quest has been played, its trigger is no longer under the desert.
        Assert.DoesNotContain(Events(), e => e.myQuest.questID == 2);
        string story = game.Model.QuestLog.WriteStory();
        Assert.Contains("An old farmer showed us how to catch water from clouds.", story);
        Assert.Contains("Francisco fixed the farmer's roof for a repair kit.", story);
        // getPercentCompleted must report 1 for this achievement after the first played quest.
        Assert.Equal(1, GetScripts.GetAchievementManager().getPercentCompleted("ACHIEVEMENT_31"));

        // The lizard at (74.7, 75.4) is a random encounter: it has no button and starts on its own.
        state = game.Run("tap 74.7 75.4", "wait 10", "state", "screen");
        Assert.Contains("state: EVENT", state);
        Assert.Contains("Container/Text: A small lizard has been following you for an hour.", state);
        // Any exception the engine caught during the run fails the test.
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AfterContinuingAnOutcomeNeedsItsItemUsesItAndPlacesTheSequelAhead()
    {
        string dir;
        using (var first = new GameSession())
        {
            // The data folder outlives the first session, so the second one reads the save written
            // by the new game.
            dir = first.DataDir;
            first.StartNewGame(3007);
        }
        using var game = new GameSession(dir);
        // ButtonContinue loads that save instead of starting anew.
        game.Run("wait 3", "click ButtonContinue", "wait 2");
        // A bandage, but no toolbox: of quest 30's two conditional outcomes only the first is met.
        game.Model.StatsManager.InventoryManager.MainInventory.addItemToInventory(24);

        string screen = game.Run("tap 56.1 46.4", "wait 16", "click EventActivatorButton", "wait 1", "screen");
        Assert.Contains("Container/Text: A wounded man sits next to his broken truck.", screen);
        Assert.Contains("button " + Buttons + "Special(Clone)", screen);
        Assert.Contains(Buttons + "Special(Clone)/OptionText: Give him a bandage", screen);
        Assert.Contains(Buttons + "SpecialInactive(Clone)/OptionText: Fix his truck", screen);
        Assert.Contains(Buttons + "SpecialInactive(Clone)/TipText: Needs: Toolbox", screen);
        // The unmet outcome is shown with its tip but prints no button line, and clicking it
        // anyway leaves the game in EVENT.
        Assert.DoesNotContain("button " + Buttons + "SpecialInactive", screen);
        Assert.Contains("state: EVENT", game.Run("click SpecialInactive(Clone)", "wait 1", "state"));

        string state = game.Run("click Special(Clone)", "wait 1", "click HideEvent", "wait 1", "state");
        Assert.Contains("state: MAP", state);
        // The bandage was used up, so the main-inventory line is left empty.
        Assert.Contains("inventory MAIN: \n", state.Replace("\r", ""));
        DesertEventTrigger sequel = Events().Single(e => e.myQuest.questID == 50);
        // The sequel must not lie behind the point where the quest was played: its x is at least
        // 56.1.
        Assert.True(sequel.transform.position.x >= 56.1f);
        // No sequel is left waiting once this one has been placed.
        Assert.Empty(game.Model.QuestDatabase.StoredSequels);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
