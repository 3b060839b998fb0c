/*
 * Checks that each sound played through AudioManagerModel gets its own child object holding an
 * AudioSource, and that the object is destroyed once its clip has played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void EachSoundHasItsOwnObjectUntilItsClipHasPlayed()
    {
        using var game = new GameSession();
        game.StartNewGame();
        game.Run("click Inventory", "wait 1");

        // Picking up and dropping an item plays a sound each (clips of half a second).
        game.Run("drag GliderWingInventory/Slots/Slot0/Item60 MainInventory/Slots/Slot0");
        // The manager's own object is left out, so only the per-sound children are counted.
        AudioSource[] sounds = AudioManagerModel.Current.GetComponentsInChildren<AudioSource>()
            .Where(s => s.gameObject != AudioManagerModel.Current.gameObject).ToArray();
        Assert.Equal(new[] { "Pickup", "Drop" }, sounds.Select(s => s.clip.name));
        Assert.Equal(2, sounds.Select(s => s.gameObject).Distinct().Count());
        Assert.All(sounds, s => Assert.True(s.isPlaying));

        game.Run("wait 0.6");
        Assert.All(sounds, s => Assert.True(s == null));
    }
}
