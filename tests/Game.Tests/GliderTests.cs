/*
 * Drives the glider mini-game from a cloud take-off. TakeOffFromACloud walks a seeded new game to
 * the nearest cloud and launches. SteerInto turns toward a named object in steps of 0.1 seconds,
 * as a player would. The tests check what a flight can lead to: water collected, a landing that
 * returns to the map and saves, a hidden item found where the glider lands, the border turning the
 * glider back, turret and bump damage wrecking it, and a scout drone that calls a guard, followed
 * by the harvester ending the game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GliderTests
{
    /// <summary>
    /// A new game (a seed with a cloud near the start): walks to the nearest drifting cloud, tapping where it is
    /// now, until its glider button shows; then clicks it and waits for the flight.
    /// </summary>
    internal static GameSession TakeOffFromACloud()
    {
        var game = new GameSession();
        // Seed 3 puts a cloud near the start.
        game.StartNewGame(3);
        Vector3 start = GameObject.FindWithTag("Player").transform.position;
        // The nearest cloud is picked by squared distance, which orders the clouds the same way as
        // true distance.
        Transform cloud = GameObject.FindGameObjectsWithTag("Cloud").OrderBy(c => (c.transform.position - start).sqrMagnitude).First().transform;
        // Tries at most 60 times, each time tapping the cloud's current position because the cloud
        // drifts. Tapping stops once the activator button exists.
        for (int i = 0; i < 60 && GameObject.Find("CloudActivatorButton") == null; i++)
            game.Run(FormattableString.Invariant($"tap {cloud.position.x} {cloud.position.z}"), "wait 1");
        game.Run("click CloudActivatorButton", "wait 2");
        return game;
    }

    /// <summary>Steers with Left and Right toward the named object, as a player watching the screen, until done.</summary>
    static void SteerInto(GameSession game, string target, Func<bool> done, float seconds)
    {
        Transform glider = GameObject.FindWithTag("Player").transform;
        // The done check runs before each 0.1-second step, so steering stops as soon as the goal
        // is met or the time runs out.
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            GameObject goal = GameObject.Find(target);
            // With no target in the scene, the glider's own forward is used, which gives a zero
            // angle and only waiting.
            Vector3 to = goal != null ? goal.transform.position - glider.position : glider.forward;
            // Positive means the target lies counter-clockwise in the x–z plane seen from above,
            // which is to the glider's left.
            float angle = Vector2.SignedAngle(new Vector2(glider.forward.x, glider.forward.z), new Vector2(to.x, to.z));
            // A 10-degree dead zone keeps the glider from swinging back and forth around the
            // target.
            game.Run(angle > 10 ? "key Left 0.1" : angle < -10 ? "key Right 0.1" : "wait 0.1");
        }
    }

    [Fact]
    public void AFlightThroughACloudCollectsWaterAndTheLandingReturnsToTheMap()
    {
        using var game = TakeOffFromACloud();
        Assert.Equal(GameMasterModel.GameStates.GLIDER, game.Model.GameState);
        Assert.Contains("button UIs/UITabletDesktop/GliderUIScreen/ButtonHide", game.Run("screen"));
        float before = game.Model.StatsManager.WaterManager.CurrentWater;

        // Holding Up for three seconds flies through the cloud, which must add more than 1 water.
        game.Run("key Up 3");
        float after = game.Model.StatsManager.WaterManager.CurrentWater;
        Assert.True(after > before + 1, before + " -> " + after);
        Assert.NotEqual(Vector3.zero, GameObject.FindWithTag("Player").GetComponent<PlayerMovement>().ReturnMovement());

        // Space lands the glider, after which the game returns to the map and saves.
        string log = game.Run("key Space 0.1", "wait 4");
        Assert.Contains("New GameState: MAP", log);
        Assert.Contains("Saved game", log);
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // The glider scene object is destroyed on landing.
        Assert.Null(GameObject.Find("GliderGame(Clone)"));
        Assert.True(game.Model.StatsManager.WaterManager.CurrentWater > before);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void LandingAfterFlyingOverTheLandingSpotFindsItsHiddenItem()
    {
        using var game = TakeOffFromACloud();
        var landing = GameObject.FindWithTag("HiddenItemLanding").GetComponent<LandingHiddenItemController>();

        // Flies toward the landing spot for at most 30 seconds, until the spot reports its item
        // collected.
        SteerInto(game, "LandingSpotHiddenItem(Clone)", () => landing.itemCollected, 30);
        game.Run("click ButtonHide", "wait 4");
        Assert.Equal(GameMasterModel.GameStates.EVENT, game.Model.GameState);
        string screen = game.Run("screen");
        Assert.Contains("SpecialEvent/Scroll/Container/Text: You found something where you landed.", screen);
        Assert.Contains("SpecialEvent/EventInventory/Slots/Slot0/Item", screen);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ABorderZoneWarnsAndTurnsTheGliderBackIntoTheMap()
    {
        using var game = TakeOffFromACloud();
        Transform glider = GameObject.FindWithTag("Player").transform;

        // A little to the right, past the turret, toward the north edge.
        game.Run("key Right 0.3", "wait 6");
        // The glider has reached past z 130, where the border warning shows.
        Assert.True(glider.position.z > 130, glider.position.ToString());
        Assert.NotNull(GameObject.Find("BorderWarning"));

        game.Run("wait 4");
        // After the turn, its forward points back toward the map's origin and it never got as far
        // as z 180.
        Assert.True(Vector3.Dot(glider.forward, -glider.position) > 0 && glider.position.z < 180, glider.position + " " + glider.forward);
        Assert.Null(GameObject.Find("BorderWarning"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheTurretsShotsAndTheBumpsWearTheGliderDownUntilItCrashLandsDead()
    {
        using var game = TakeOffFromACloud();
        HealthManagerModel health = game.Model.StatsManager.HealthGlider;
        Transform glider = GameObject.FindWithTag("Player").transform;

        // Straight on toward the turret, which faces the start: its shots hit before the glider gets
        // there, and its aim line goes out with each shot.
        game.Run("wait 4.5");
        // The turret's hits have taken health below 20 before the glider passes z 118.
        Assert.True(health.CurrentHealth < 20 && glider.position.z < 118, health.CurrentHealth + " at " + glider.position);
        // The aim line is off between shots.
        Assert.False(UnityEngine.Object.FindObjectOfType<GuardTurret>().GetComponent<LineRenderer>().enabled);

        // Pressed against the turret, the glider is bumped and shot until it breaks.
        string log = game.Run("wait 7");
        Assert.Contains("Instantiated Glider broken effect", log);
        Assert.Contains("New GameState: MAP", log);
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // The broken glider is recorded on the model and its health shows 0 on the map UI.
        Assert.True(game.Model.IsGliderDead);
        Assert.Contains("text UIs/UITabletDesktop/DesertUI/GliderHealth/Value: 0", game.Run("screen"));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AScoutTakesACloudAndCallsAGuardWhenBumpedAndTouchingTheHarvesterEndsTheGame()
    {
        using var game = TakeOffFromACloud();
        HealthManagerModel health = game.Model.StatsManager.HealthGlider;
        // Guards are counted first, so exactly one new guard can be detected later.
        int guards = UnityEngine.Object.FindObjectsOfType(typeof(GuardDrone)).Length;

        // Flies at the scout until the first loss of health, which is the bump.
        SteerInto(game, "ScoutDrone(Clone)", () => health.CurrentHealth < 20, 20);
        ScoutDrone scout = GameObject.Find("ScoutDrone(Clone)").GetComponent<ScoutDrone>();
        // The scout is harvesting its target cloud, which the glider game no longer counts among
        // its clouds.
        Assert.Equal(ScoutDrone.HarvestDroneState.HARVESTING, scout.myState);
        Assert.False(GetScripts.GetGliderGameManagerModel().HasCloud(scout.targetCloud));
        // One bump costs exactly one point: health drops from 20 to 19.
        Assert.Equal(19, health.CurrentHealth);
        Transform glider = GameObject.FindWithTag("Player").transform;
        // Velocity against the glider's forward means it bounced back.
        Assert.True(Vector3.Dot(glider.GetComponent<Rigidbody>().velocity, glider.forward) < 0, "bounced back");
        Assert.Equal(guards + 1, UnityEngine.Object.FindObjectsOfType(typeof(GuardDrone)).Length);

        // Steers for up to 60 seconds, until the glider state ends.
        SteerInto(game, "Harvester(Clone)", () => game.Model.GameState != GameMasterModel.GameStates.GLIDER, 60);
        Assert.Equal(GameMasterModel.GameStates.GAMEOVER, game.Model.GameState);
        // Touching the harvester ends the game with AMELIA as the cause.
        Assert.Equal(GameMasterModel.GameOverReason.AMELIA, game.Model.GameOverCause);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
