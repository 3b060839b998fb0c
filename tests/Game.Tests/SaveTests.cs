/*
 * Checks that a new game's save holds the run's seed, desert, inventories, quests, clouds, hidden
 * items and player position. It also checks that a later session on the same data directory offers
 * Continue. A corrupt save file is neither offered nor kept. GameSession(dir) reuses a data
 * directory, which is how the restart and the corrupt file reach the menu.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    const string Continue = "button UIs/UITabletDesktop/MainMenu/MainPanel/ButtonContinue";

    [Fact]
    public void TheSaveRoundTripsThroughSaveLoadAndTheMenuThenOffersToContinue()
    {
        string dir;
        using (var game = new GameSession())
        {
            dir = game.DataDir;
            game.StartNewGame(31337);
            GenerateDesertView desert = Object.FindObjectOfType<GenerateDesertView>();
            int[] quests = desert.GetComponentsInChildren<DesertEventTrigger>().Select(e => e.myQuest.questID).ToArray();
            HiddenItem[] hidden = desert.GetComponentsInChildren<HiddenItem>();

            // Clearing SaveFile.current before SaveLoad.Load means the assertions read what was
            // loaded from disk, not the object still in memory.
            SaveFile.current = null;
            SaveLoad.Load();
            SaveFile save = SaveFile.current;
            Assert.True(save.canLoad);
            Assert.Equal(31337, save.seed);
            Assert.Equal(1, save.CurrentDesertNumber);
            Assert.Equal(GenerationManager.DesertType.SANDDESERT, save.CurrentDesertType);
            // The glider body inventory is stored as item id 1 with count 59, the same 59 the
            // new-game state shows.
            Assert.Equal(new[] { new KeyValuePair<int, int>(1, 59) }, save.GliderBodyInventory);
            Assert.Empty(save.MainInventory);
            Assert.Equal(100, save.CurrentWater);
            Assert.Equal(15, save.HealthFrancisco);
            // QuestList keeps the order of the desert's triggers.
            Assert.Equal(quests, save.QuestList.Select(q => q.Key));
            // UsedQuests is compared after sorting, so there only the set of IDs matters.
            Assert.Equal(quests.OrderBy(q => q), save.UsedQuests.OrderBy(q => q));
            Assert.Equal(8, save.CloudList.Count);
            Assert.Equal(hidden.Select(h => h.items), save.HiddenItemsList.Select(h => h.Key));
            Assert.Equal(desert.playerTransform.position, save.playerPosRot.Key.Vector3);
            Assert.Null(save.TraderInventory);
        }

        using (var restarted = new GameSession(dir))
        {
            // The restarted session shows ButtonContinue because the file from the first session
            // is still in dir.
            Assert.Contains(Continue, restarted.Run("wait 3", "screen"));
        }
    }

    [Fact]
    public void ACorruptOrMissingSaveIsNotOfferedAndTheCorruptFileGoes()
    {
        // A fresh GUID-named temp directory keeps this test's file apart from every other session.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-corrupt-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "saveGame.gd");
        File.WriteAllText(file, "not a saved journey");

        using var game = new GameSession(dir);
        // The corrupt file is not offered, and by the time the menu shows it has been deleted.
        Assert.DoesNotContain(Continue, game.Run("wait 3", "screen"));
        Assert.False(File.Exists(file));

        // Without a file the model still answers, and DeleteSave leaves a save that can't be loaded.
        Assert.False(game.Model.CanLoad());
        game.Model.DeleteSave();
        Assert.False(game.Model.CanLoad());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
