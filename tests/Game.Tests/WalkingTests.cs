/*
 * Checks walking on the map for seed 4242: tap-to-walk round a rock, water drain while walking
 * against standing, Amelia following, the camera drag, the faster walk, and the stop when another
 * state opens. Tap turns a world point into a "tap x z" command on the ground plane. Flat measures
 * distance in x and z only, ignoring height.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class WalkingTests
{
    static string Tap(Vector3 at) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.z);

    static Vector3 Player => GameObject.FindWithTag("Player").transform.position;

    static float Water(GameSession game) => game.Model.StatsManager.WaterManager.CurrentWater;

    static float Flat(Vector3 a, Vector3 b) => Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));

    /// <summary>
    /// The first BoxCollider on layer 10 stands for a rock. Which one comes first follows
    /// FindObjectsOfType.
    /// </summary>
    static Vector3 FirstRock() => ((BoxCollider[])Object.FindObjectsOfType(typeof(BoxCollider)))
        .First(c => c.gameObject.layer == 10).transform.position;

    [Fact]
    public void ATapWalksAroundARockToTheTargetWithAmeliaAndDrainsMoreWaterThanStanding()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        float before = Water(game);
        game.Run("wait 4");
        // The drain over four seconds of standing still.
        float standing = before - Water(game);

        Vector3 rock = FirstRock(), target = rock + new Vector3(20, 0, 0);
        // Walks to 20 units before the rock in x and waits there, so the next walk, to 20 beyond
        // it, has the rock in its way.
        game.Run(Tap(rock - new Vector3(20, 0, 0)), "wait 30");
        before = Water(game);
        game.Run(Tap(target), "wait 4");
        float walking = before - Water(game);
        // Over the same four seconds, walking must drain more than standing by over one unit. The
        // message gives both values.
        Assert.True(standing > 0 && walking > standing + 1, walking + " walking, " + standing + " standing");

        game.Run("wait 6");
        Assert.True(Flat(Player, target) < 5, "player at " + Player);
        GameObject marker = GameObject.Find("TargetMarker");
        // The target marker stays shown, right on the tapped point.
        Assert.True(marker.GetComponent<Renderer>().enabled && Flat(marker.transform.position, target) < 0.1f);
        Assert.True(Flat(GameObject.Find("Amelia").transform.position, Player) < 8);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void FranciscoWalksBackPastAmeliaWhoFollowsHim()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        game.Run("tap 60 75", "wait 15", "tap 30 75", "wait 8");
        Assert.True(Flat(Player, new Vector3(30, 0, 75)) < 5, "player at " + Player);
        Assert.True(Flat(GameObject.Find("Amelia").transform.position, Player) < 8);
    }

    [Fact]
    public void ADragMovesTheCameraInsteadOfWalking()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        Vector3 player = Player;
        Transform camera = GameObject.Find("CameraTarget").transform;
        float x = camera.position.x;

        // A swipe from x 20 to x -20 moves the camera target more than 5 units toward +x, and the
        // player stays where he is.
        game.Run("swipe 20 60 -20 60", "wait 2");
        Assert.True(camera.position.x > x + 5, "camera at " + camera.position.x);
        Assert.Equal(player, Player);
    }

    [Fact]
    public void WalkingFasterGoesFartherAndAnotherStateStopsTheWalk()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        Vector3 start = Player;
        game.Run("tap 140 75", "wait 3");
        // The distance covered in three seconds at normal speed is the one to beat.
        float normal = Flat(Player, start);

        // Turns on the faster walk, walks back to x -10, then sets off toward 140 once more before
        // the measured three seconds.
        game.Run("click walkFaster(true)", "tap -10 75", "wait 4", "tap 140 75", "wait 3");
        Vector3 fastStart = Player;
        game.Run("tap 140 75", "wait 3");
        // At least 1.3 times the normal distance.
        Assert.True(Flat(Player, fastStart) > normal * 1.3f, Flat(Player, fastStart) + " fast, " + normal + " normal");

        game.Run("click Inventory", "wait 1");
        Vector3 stopped = Player;
        game.Run("wait 3");
        Assert.Equal("INVENTORY", game.Model.GameState.ToString());
        // Opening the inventory stops the walk where it was, even with the tap target not reached.
        Assert.Equal(stopped, Player);
    }
}
