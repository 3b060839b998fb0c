/*
 * Saves a game by playing one event, then opens a second GameSession on the same data folder and
 * checks that Continue brings back what was saved. The first session sets inventory, water and
 * health, taps the nearest event, answers it, and records the map, the saved water and play time
 * and the host's state dump. The second session clicks Continue and compares its own stats, state
 * dump, map and play time against them.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ContinueTests
{
    /// <summary>What is on the map: each quest left and each other object, with its place where it stays put.</summary>
    static string[] Map()
    {
        Transform desert = Object.FindObjectOfType<GenerateDesertView>().transform;
        // Only direct children of the desert whose names end in (Clone) count; clouds and
        // harvesters leave out their positions, so the two lists can match.
        return desert.GetComponentsInChildren<Transform>().Where(t => t.parent == desert && t.name.EndsWith("(Clone)"))
            .Select(t => t.name + " " + t.GetComponent<DesertEventTrigger>()?.myQuest.questID
                + (t.CompareTag("Cloud") || t.CompareTag("Harvester") ? "" : " " + t.position))
            .OrderBy(s => s).ToArray();
    }

    [Fact]
    public void ContinueRestoresTheStatsTheInventoriesAndTheQuestsLeftOfTheSavedDesert()
    {
        string dir, state;
        string[] map;
        float water, played;
        using (var game = new GameSession())
        {
            dir = game.DataDir;
            game.StartNewGame(4242);
            StatsManager stats = game.Model.StatsManager;
            stats.InventoryManager.MainInventory.addItemToInventory(6);
            stats.InventoryManager.MainInventory.addItemToInventory(1);
            stats.WaterManager.CurrentWater = 118;
            stats.HealthFrancisco.SetFracture(true);
            stats.HealthFrancisco.NowImmune();
            stats.HealthAmelia.SetSickness(true);

            // Playing the nearest event saves the game when it ends.
            Vector3 player = GameObject.FindWithTag("Player").transform.position;
            // Squared distance is enough to find the event nearest the player.
            Vector3 at = Object.FindObjectOfType<GenerateDesertView>().GetComponentsInChildren<DesertEventTrigger>()
                .Select(e => e.transform.position).OrderBy(p => (p - player).sqrMagnitude).First();
            game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.z), "wait 25",
                "click EventActivatorButton", "wait 2", "click Option", "wait 2", "click HideEvent", "wait 1");
            Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
            map = Map();
            // Eleven events remain of twelve, the one just played being gone.
            Assert.Equal(6 * 2 - 1, map.Count(m => m.StartsWith("Event")));
            water = SaveFile.current.CurrentWater;
            played = SaveFile.current.CurrentPlayTime;
            Assert.True(played > 25);
            state = game.Run("state");
        }

        using (var again = new GameSession(dir))
        {
            again.Run("wait 3", "click ButtonContinue", "wait 0.6");
            Assert.Equal(GameMasterModel.GameStates.MAP, again.Model.GameState);
            StatsManager stats = again.Model.StatsManager;
            // Water is compared within 0.2 and its line is left out of the state dump comparison
            // below.
            Assert.Equal(water, stats.WaterManager.CurrentWater, 0.2f);
            Assert.Equal(120, stats.WaterManager.MaxWater);
            Assert.True(stats.HealthFrancisco.HasFracture && stats.HealthFrancisco.IsImmune && stats.HealthAmelia.IsSick);
            string restored = again.Run("state");
            foreach (string line in state.Split('\n').Where(l => !l.StartsWith("water")))
                Assert.Contains(line, restored);
            Assert.Equal(map, Map());
            // Play time goes on from the saved one, without the time spent in the menu.
            Assert.Equal(played, again.Model.PlaythroughTime);
            again.Run("wait 1");
            again.Model.SaveGame(true);
            // One second of play after continuing is added on saving, so the total lies between
            // played + 1 and played + 1.5.
            Assert.InRange(again.Model.PlaythroughTime, played + 1, played + 1.5f);
            Assert.True(GameObject.Find("UIs/UITabletDesktop/DesertUI/FractureFrancisco").activeSelf);
            Assert.Equal(0, EngineHost.ExceptionCount);
        }
    }
}
