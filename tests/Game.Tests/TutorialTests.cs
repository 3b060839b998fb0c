/*
 * Plays the tutorial step by step. Panel names the active child of TutorialScreen. The first test
 * records it after each stage: take-off, water gathering, the bird scan and an event, the
 * inventory steps, and the walk into the intro. GatherWater steers the glider with the arrow keys.
 * TakeOff runs the fixed walk, camera swipe and cloud button. The second test leaves mid-tutorial
 * and checks that a fresh start does not carry over the old step.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Null when there is no TutorialScreen or none of its direct children is active. Cast walks
    /// those children in order.
    /// </summary>
    static string Panel() => GameObject.Find("TutorialScreen")?.transform.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name;

    /// <summary>Flies at the nearest cloud that has water left, turning toward it, until the tutorial's panel moves on.</summary>
    static void GatherWater(GameSession game)
    {
        // Stops as soon as the panel moves on from TutorialPanel4, or after 1000 steps of 0.1 s.
        for (int i = 0; i < 1000 && Panel() == "TutorialPanel4"; i++)
        {
            Transform glider = GameObject.FindWithTag("Player").transform;
            // The nearest cloud with particles left, as an offset from the glider. First throws if
            // every cloud is empty.
            Vector3 cloud = ((CloudHarvest[])Object.FindObjectsOfType(typeof(CloudHarvest))).Where(c => c.CloudParticles.Count > 0)
                .Select(c => c.transform.position).OrderBy(p => (p - glider.position).sqrMagnitude).First() - glider.position;
            // The y of this cross product tells the cloud's side. With forward (0,0,1) and the
            // cloud along +x it is 1*1 - 0*0 = 1, so the glider steers Right. Near 0 the cloud is
            // straight ahead.
            float side = Vector3.Cross(glider.forward, new Vector3(cloud.x, 0, cloud.z).normalized).y;
            // Close by it flies on straight through, or it would circle the cloud.
            game.Run(cloud.magnitude < 30 || Mathf.Abs(side) < 0.1f ? "wait 0.1" : side > 0 ? "key Right 0.1" : "key Left 0.1");
        }
    }

    /// <summary>Walks to the target, drags the camera and takes off from the cloud: the tutorial's glider flight.</summary>
    static void TakeOff(GameSession game) =>
        game.Run("tap 40 75", "wait 8", "swipe 60 75 0 75", "wait 1", "tap 90 105", "wait 14", "click CloudActivatorButton", "wait 2");

    [Fact]
    public void ANewGameBeginsWithTheTutorialWhoseStepsLeadIntoTheIntro()
    {
        // With tutorialDone false, ButtonRequestStart leads into TUTORIAL and sets the "Tutorial"
        // preference.
        using var game = new GameSession(tutorialDone: false);
        game.Run("wait 3", "click ButtonRequestStart", "wait 2");
        Assert.Equal(GameMasterModel.GameStates.TUTORIAL, game.Model.GameState);
        Assert.Equal("true", PlayerPrefs.GetString("Tutorial"));
        var panels = new[] { Panel() }.ToList();
        TakeOff(game);
        panels.Add(Panel());
        GatherWater(game);
        panels.Add(Panel());
        game.Run("key Space 0.1", "wait 4");
        // Back on the map, the event is there and walking has stopped.
        Vector3 landed = GameObject.Find("Player").transform.position;
        game.Run("tap 100 75", "wait 3");
        Assert.Equal(landed, GameObject.Find("Player").transform.position);
        Assert.NotNull(GameObject.Find("Tutorial(Clone)/Event2(Clone)"));
        panels.Add(Panel());
        game.Run("click ButtonBird", "wait 9", "tap 145 75", "wait 14");
        Assert.Equal(GameMasterModel.GameStates.EVENT, game.Model.GameState);
        game.Run("click Option", "wait 1", "click HideEvent", "wait 2", "click Inventory", "wait 1");
        // The event leaves items 21 and 20 in the main inventory, in that order.
        Assert.Equal(new[] { 21, 20 }, game.Model.StatsManager.InventoryManager.MainInventory.ItemsInInventory.Select(i => i.itemID));
        panels.Add(Panel());
        // Only the repair kit ends the repair step.
        game.Run("drag Item21 FranciscoInventory/Slots/Slot0");
        // Item 7 is added by hand so there is something to give Amelia. Dropping it on AMELIASlot
        // uses it up.
        game.Model.StatsManager.InventoryManager.MainInventory.addItemToInventory(7);
        game.Run("wait 1", "drag Item7 AMELIASlot", "wait 1");
        Assert.False(game.Model.StatsManager.InventoryManager.MainInventory.ContainsItem(7));
        panels.Add(Panel());
        game.Run("drag Item20 GLIDERSlot", "wait 1");
        Assert.Equal(GameMasterModel.GameStates.TUTORIAL, game.Model.GameState);
        panels.Add(Panel());
        // Panels 2, 3, 7 and 8 come and go between the sampled points, so only these seven are
        // recorded.
        Assert.Equal(new[] { 1, 4, 5, 6, 9, 10, 11 }.Select(i => "TutorialPanel" + i), panels);

        // The final walk unlocks FINISH_TUTORIAL and moves to INTRO. The tutorial object is
        // removed and no save file is written.
        string log = game.Run("tap 210 75", "wait 12");
        Assert.Contains("Achievement 'FINISH_TUTORIAL' unlocked!", log);
        Assert.Equal(GameMasterModel.GameStates.INTRO, game.Model.GameState);
        Assert.Null(GameObject.Find("Tutorial(Clone)"));
        Assert.False(File.Exists(Path.Combine(game.DataDir, "saveGame.gd")));
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void LeftThroughThePauseMenuTheTutorialStartsAfreshWithNoStepOfTheOldOne()
    {
        using var game = new GameSession();
        // ButtonStartTutorial starts the tutorial from the menu even in a session where it counts
        // as done.
        game.Run("wait 3", "click ButtonStartTutorial", "wait 2");
        TakeOff(game);
        GatherWater(game);
        game.Run("key Space 0.1", "wait 4", "click Pause", "wait 1", "click GoToMainMenu", "wait 2");
        Assert.Equal(GameMasterModel.GameStates.MAINMENU, game.Model.GameState);
        Assert.Null(GameObject.Find("Tutorial(Clone)"));

        // The old tutorial waited for the bird button; the new one waits for the first walk.
        game.Run("click ButtonStartTutorial", "wait 2", "click ButtonBird", "wait 9");
        // The bird click does nothing for the new tutorial, which is still on its first panel
        // until the walk.
        Assert.Equal("TutorialPanel1", Panel());
        game.Run("tap 40 75", "wait 8");
        Assert.Equal("TutorialPanel2", Panel());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
