using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GliderTests
{
    /// <summary>Walks to the nearest drifting cloud, tapping where it is now, until its glider button shows; then clicks it.</summary>
    static void TakeOffFromACloud(GameSession game)
    {
        Vector3 start = GameObject.FindWithTag("Player").transform.position;
        Transform cloud = GameObject.FindGameObjectsWithTag("Cloud").OrderBy(c => (c.transform.position - start).sqrMagnitude).First().transform;
        for (int i = 0; i < 60 && GameObject.Find("CloudActivatorButton") == null; i++)
            game.Run(FormattableString.Invariant($"tap {cloud.position.x} {cloud.position.z}"), "wait 1");
        game.Run("click CloudActivatorButton", "wait 2");
    }

    [Fact]
    public void AFlightThroughACloudCollectsWaterAndTheLandingReturnsToTheMap()
    {
        using var game = new GameSession();
        game.StartNewGame(3);
        TakeOffFromACloud(game);
        Assert.Equal(GameMasterModel.GameStates.GLIDER, game.Model.GameState);
        Assert.Contains("button UIs/UITabletDesktop/GliderUIScreen/ButtonHide", game.Run("screen"));
        float before = game.Model.StatsManager.WaterManager.CurrentWater;

        game.Run("key Up 3");
        float after = game.Model.StatsManager.WaterManager.CurrentWater;
        Assert.True(after > before + 1, before + " -> " + after);

        string log = game.Run("key Space 0.1", "wait 4");
        Assert.Contains("New GameState: MAP", log);
        Assert.Contains("Saved game", log);
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        Assert.Null(GameObject.Find("GliderGame(Clone)"));
        Assert.True(game.Model.StatsManager.WaterManager.CurrentWater > before);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ABorderZoneWarnsAndTurnsTheGliderBackIntoTheMap()
    {
        using var game = new GameSession();
        game.StartNewGame(3);
        TakeOffFromACloud(game);
        Transform glider = GameObject.FindWithTag("Player").transform;

        game.Run("wait 6");
        Assert.True(glider.position.z > 130, glider.position.ToString());
        Assert.NotNull(GameObject.Find("BorderWarning"));

        game.Run("wait 4");
        Assert.True(glider.forward.z < 0 && glider.position.z < 180, glider.position + " " + glider.forward);
        Assert.Null(GameObject.Find("BorderWarning"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
