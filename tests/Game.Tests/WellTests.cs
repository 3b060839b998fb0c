/*
 * Walks to a well in the first and then the second desert of seed 4242 and presses its activator
 * button. The first well is dry and offers no GetWater option. The second gives between 19 and 20
 * water once, and after that its button is gone. PressWell uses FindObjectOfType, so it goes to
 * the first WellController found in the current scene.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class WellTests
{
    const string Button = "WellEventActivatorButton";

    static string TapAt(Vector3 at) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.z);

    static float Water(GameSession game) => game.Model.StatsManager.WaterManager.CurrentWater;

    /// <summary>Walks to the first well of the desert and presses its button.</summary>
    static string PressWell(GameSession game) =>
        game.Run(TapAt(Object.FindObjectOfType<WellController>().transform.position), "wait 15", "click " + Button, "wait 1", "screen");

    [Fact]
    public void TakingWaterAtAWellRaisesTheWaterOnceAndReturnsToTheMap()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        // Seed 4242 puts a well on the first plates of the first two deserts; the first is still
        // being built.
        string screen = PressWell(game);
        Assert.Equal(GameMasterModel.GameStates.DONATION, game.Model.GameState);
        Assert.Contains("DryWellText: The well of the first desert is dry.", screen);
        Assert.DoesNotContain("GetWater(20)", screen);
        game.Run("click HideDonation", "wait 1");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);

        // With the faster walk, goes to x 340 into the city, takes the first desert exit and waits
        // for desert two.
        game.Run("click walkFaster(true)", "tap 340 75", "wait 40", "click ButtonCityExits", "wait 1", "click ButtonDesert(0)", "wait 3");
        Assert.Equal(2, game.Model.GeneratManager.CurrentDesertNumber);
        Assert.Contains("GetWater(20)", PressWell(game));
        float before = Water(game);
        game.Run("click GetWater(20)", "wait 1");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // The lower bound allows for the water that drains during the wait.
        Assert.InRange(Water(game) - before, 19, 20);

        before = Water(game);
        // A second press finds no button: the output reports "not found", the state stays MAP and
        // the water only falls.
        Assert.Contains("not found: " + Button, game.Run("click " + Button, "wait 1"));
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        Assert.True(Water(game) < before);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
