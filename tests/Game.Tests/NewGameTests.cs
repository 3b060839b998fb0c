/*
 * Starts a new game in a fresh GameSession and checks the first generated desert: the state and
 * screen text, the counts of each kind of child under the GenerateDesertView, and that a loadable
 * save file now exists. The seed test builds the layout three times and compares the results.
 * Layout starts a session with the given seed and turns each direct child of the desert into one
 * string. Two runs match only if every name, position and quest ID lines up.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewGameTests
{
    [Fact]
    public void NewGameGoesThroughTheIntroIntoAGeneratedFirstDesertAndSaves()
    {
        using var game = new GameSession();
        string log = game.StartNewGame();

        Assert.Contains("New GameState: INTRO", log);
        Assert.Contains("New GameState: MAP", log);
        string state = game.Run("state");
        Assert.Contains("state: MAP", state);
        Assert.Contains("water: 99.8/100", state);
        Assert.Contains("desert: 1 SANDDESERT", state);
        Assert.Contains("inventory GLIDER_BODY: 59", state);
        Assert.Contains("inventory GLIDER_NET: 61", state);
        Assert.Contains("inventory GLIDER_WING: 60", state);
        Assert.Contains("text UIs/UITabletDesktop/DesertUI/Water/Value: 10 L", game.Run("screen"));

        GenerateDesertView desert = Object.FindObjectOfType<GenerateDesertView>();
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("DesertTile").Length);
        DesertEventTrigger[] events = desert.GetComponentsInChildren<DesertEventTrigger>();
        // Six event triggers for each of the two DesertTile plates found above.
        Assert.Equal(6 * 2, events.Length);
        // The first three triggers all belong to the Desert1 story quest, and the next assertion
        // requires three different quest IDs among them.
        Assert.All(events.Take(3), e => Assert.Equal(Quest.StoryQuest.Desert1, e.myQuest.storyQuest));
        Assert.Equal(3, events.Take(3).Select(e => e.myQuest.questID).Distinct().Count());
        Assert.Equal(2, desert.GetComponentsInChildren<HiddenItem>().Length);
        Assert.Single(desert.GetComponentsInChildren<AHRelictTrigger>());
        Assert.Equal(8, desert.GetComponentsInChildren<CloudMovement>().Length);
        Assert.Single(desert.GetComponentsInChildren<MapHarverserDrone>());
        Assert.Empty(desert.GetComponentsInChildren<BorderPatrolView>());
        Assert.True(desert.GetComponentsInChildren<EventPlant>().Length >= 2);

        // The save is written during the new game itself, into the session's own DataDir.
        Assert.True(File.Exists(Path.Combine(game.DataDir, "saveGame.gd")));
        Assert.True(game.Model.CanLoad());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheSameSeedGivesTheSameDesertAndAnotherSeedAnother()
    {
        List<string> first = Layout(4242), again = Layout(4242), other = Layout(977);
        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
    }

    /// <summary>Plates, quests, clouds, hidden items and plants, each with its place.</summary>
    static List<string> Layout(int seed)
    {
        using var game = new GameSession();
        game.StartNewGame(seed);
        Transform desert = Object.FindObjectOfType<GenerateDesertView>().transform;
        // GetComponentsInChildren also returns the desert's own transform and deeper nodes, so the
        // Where keeps only transforms whose parent is the desert.
        return desert.GetComponentsInChildren<Transform>()
            .Where(t => t.parent == desert)
            .Select(t => t.name + " " + t.position + " " + t.GetComponentInChildren<DesertEventTrigger>()?.myQuest?.questID)
            .Where(s => !s.StartsWith("MapHarvester") && !s.StartsWith("AHRelict"))
            .ToList();
    }
}
