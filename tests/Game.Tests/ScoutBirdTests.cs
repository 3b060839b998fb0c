/*
 * Covers the scout bird and the map harvester drone. The bird test picks the event fader just
 * ahead of the player and checks its alpha before, during and after a scan. It also checks that
 * taps do not move the player while the scan runs. The harvester tests check that a seed fixes the
 * drone's position, and that a harvesting drone holds its cloud still, empties it and then lets it
 * move on refilled. Player and Alpha read the live scene each time they are used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoutBirdTests
{
    const string BirdButton = "button UIs/UITabletDesktop/DesertUI/ButtonBird";

    static Vector3 Player => GameObject.FindWithTag("Player").transform.position;

    /// <summary>
    /// Alpha of the material on the first MeshRenderer under the fader: 0 is hidden, 1 fully shown.
    /// </summary>
    static float Alpha(DistanceFader fader) => fader.GetComponentInChildren<MeshRenderer>().material.color.a;

    [Fact]
    public void TheBirdsScanPausesWalkingAndRevealsWhatItTouches()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        // The event ahead of Francisco, at the edge of his sight; the others are out of it.
        DistanceFader[] faders = Object.FindObjectOfType<GenerateDesertView>().GetComponentsInChildren<DistanceFader>();
        // The first fader up to 60 units ahead in x and within 30 in z. First throws if the seed
        // places none there.
        DistanceFader ahead = faders.First(f => f.transform.position.x > Player.x && f.transform.position.x < Player.x + 60
            && Mathf.Abs(f.transform.position.z - Player.z) < 30);
        float seen = Alpha(ahead);
        // Partly visible before the scan, with alpha between 0.01 and 0.5.
        Assert.InRange(seen, 0.01f, 0.5f);
        Assert.Contains(BirdButton, game.Run("screen"));

        // Clicking the bird removes its button until the scan is over.
        Assert.DoesNotContain(BirdButton, game.Run("click ButtonBird", "screen"));
        Vector3 standing = Player;
        game.Run("tap 60 75", "wait 3");
        // During the scan a tap neither moves the player nor shows the target marker.
        Assert.Equal(standing, Player);
        Assert.False(GameObject.Find("TargetMarker").GetComponent<Renderer>().enabled);
        float revealed = 0;
        // Samples alpha every half second for five seconds and keeps the highest value, so a
        // reveal that fades again is still caught.
        for (int i = 0; i < 10; i++)
        {
            game.Run("wait 0.5");
            revealed = Mathf.Max(revealed, Alpha(ahead));
        }
        // A precision of 2 means 1 within 0.005.
        Assert.Equal(1, revealed, 2);
        Assert.All(faders.Where(f => f != ahead), f => Assert.Equal(0, Alpha(f)));

        game.Run("wait 5");
        Assert.Contains(BirdButton, game.Run("screen"));
        // Once the button is back, the fader returns to its alpha from before the scan, and a tap
        // walks again.
        Assert.Equal(seen, Alpha(ahead), 2);
        game.Run("tap 60 75", "wait 3");
        Assert.True(Player.x > standing.x + 10);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void TheSameSeedPlacesTheMapHarvesterAlike()
    {
        Vector3 Placed()
        {
            using var game = new GameSession();
            game.Run("wait 3");
            game.Model.GeneratManager.GameSeed = 4242;
            // Sets GameSeed directly and starts through the menu and the three intro pages, rather
            // than through StartNewGame.
            game.Run("click ButtonRequestStart", "wait 1", "click NextButton", "click NextButton", "click NextButton", "wait 1");
            return Object.FindObjectOfType<MapHarverserDrone>().transform.position;
        }
        Assert.Equal(Placed(), Placed());
    }

    [Fact]
    public void AMapHarvesterOccupiesTheNearestFreeCloudEmptiesItAndMovesItAway()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        MapHarverserDrone drone = Object.FindObjectOfType<MapHarverserDrone>();
        // Waits in one-second steps, at most 100, for the drone to reach HARVESTING.
        for (int i = 0; i < 100 && drone.myState != ScoutDrone.HarvestDroneState.HARVESTING; i++) game.Run("wait 1");
        Assert.Equal(ScoutDrone.HarvestDroneState.HARVESTING, drone.myState);
        CloudMovement cloud = drone.targetCloud.GetComponentInParent<CloudMovement>();
        CloudHarvest harvest = cloud.GetComponentInChildren<CloudHarvest>();
        int full = drone.targetCloud.ParticleCount, least = full;
        Vector3 drained = cloud.transform.position;
        Assert.True(cloud.OccupiedByHarvester);

        // Steps 0.05 s at a time while harvesting, tracking the lowest particle count and checking
        // that the cloud does not move.
        for (game.Run("wait 0.05"); drone.myState == ScoutDrone.HarvestDroneState.HARVESTING; game.Run("wait 0.05"))
        {
            least = Mathf.Min(least, harvest.CloudParticles.Count);
            Assert.Equal(drained, cloud.transform.position);
        }
        Assert.Equal(0, least);
        Assert.False(cloud.OccupiedByHarvester);
        // After the drone leaves, the cloud is no longer occupied, its particle count is back to
        // full, and it has moved more than 10 units.
        Assert.Equal(full, harvest.CloudParticles.Count);
        Assert.True(Vector3.Distance(drained, cloud.transform.position) > 10);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
