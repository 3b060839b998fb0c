/*
 * Finds the single relic of a seed-4242 desert by walking past it and back, then checks the
 * collection. A first find sets the relic's bit in the "Collection" int in PlayerPrefs and marks
 * it new in the main menu. A relic whose bit is already set still reaches NEW_COLLECTION_ITEM, but
 * without the "New" text. The relic ID is a bit position, so for id 3 the stored value is 1 << 3 =
 * 8.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class RelictTests
{
    /// <summary>
    /// Invariant culture keeps the decimal separator a dot on any machine locale, so the tap
    /// command is formatted the same everywhere.
    /// </summary>
    static string TapAt(Vector3 at) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.z);

    /// <summary>Walks over the relic and back: the first touch makes it fall, the second finds it.</summary>
    static string FindRelict(GameSession game, AHRelictTrigger relict)
    {
        // Two points 10 units before and after the relic along x, at its height.
        Vector3 before = relict.transform.position - new Vector3(10, 0, 0), after = relict.transform.position + new Vector3(10, 0, 0);
        // The first pass only makes fallingObject active and leaves the game on MAP. The find
        // comes with the walk back to before.
        game.Run(TapAt(before), "wait 40", TapAt(after), "wait 5");
        Assert.True(relict.fallingObject.activeSelf);
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        return game.Run(TapAt(before), "wait 5", "screen");
    }

    [Fact]
    public void AFoundRelictIsShownAsCollectedInTheCollectionWithItsDescription()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        AHRelictTrigger relict = Object.FindObjectOfType<AHRelictTrigger>();
        // other is the next id, with 19 wrapping to 0, so it names a relic other than the one
        // found.
        int id = relict.myID, other = (id + 1) % 20;

        string screen = FindRelict(game, relict);
        Assert.Equal(GameMasterModel.GameStates.NEW_COLLECTION_ITEM, game.Model.GameState);
        Assert.Contains("NewCollectionItem/NewRelict: New in your collection!", screen);
        game.Run("click HideNewCollectionItem", "wait 1");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        Assert.Equal(1 << id, PlayerPrefs.GetInt("Collection"));

        screen = game.Run("click Pause", "wait 1", "click GoToMainMenu", "wait 2", "screen");
        Assert.Contains("ButtonCollection/NewItemsIndicator/Number: 1", screen);
        screen = game.Run("click ButtonCollection", "click Relict" + other, "screen");
        // Clicking a relic that was not found shows no description.
        Assert.DoesNotContain("CollectionPanel/Description", screen);
        Assert.Contains("CollectionPanel/Description: " + LocalizationManager.GetText("RELICT_DESC_" + id),
            game.Run("click Relict" + id, "screen"));
        Assert.DoesNotContain("NewItemsIndicator", game.Run("click ButtonBack", "wait 1", "screen"));
    }

    [Fact]
    public void ARelictFoundBeforeIsShownButNotCountedAsNew()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        AHRelictTrigger relict = Object.FindObjectOfType<AHRelictTrigger>();
        // Setting the bit before the find makes this relic count as already collected.
        PlayerPrefs.SetInt("Collection", 1 << relict.myID);

        Assert.DoesNotContain("NewRelict", FindRelict(game, relict));
        Assert.Equal(GameMasterModel.GameStates.NEW_COLLECTION_ITEM, game.Model.GameState);
        // NewCollectionItem stays 0, and the Collection value is left unchanged.
        Assert.Equal(0, PlayerPrefs.GetInt("NewCollectionItem"));
        Assert.Equal(1 << relict.myID, PlayerPrefs.GetInt("Collection"));
    }
}
