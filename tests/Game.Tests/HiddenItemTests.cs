/*
 * Checks finds that fill the main inventory. A plant found on the map is taken and removed from
 * both the desert and the save. The items of a hidden spot, found by the scout bird, are taken
 * into the main inventory. A full inventory shows a find without a take button and keeps its
 * contents, for hidden items and for a star cactus alike.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HiddenItemTests
{
    const string Special = "UIs/UITabletDesktop/EventScreen/SpecialEvent/";

    /// <summary>
    /// Looked up again on each access, so it reflects the desert as it is now.
    /// </summary>
    static GenerateDesertView Desert => Object.FindObjectOfType<GenerateDesertView>();

    /// <summary>
    /// Picks the main-inventory line of a state dump, with "\r" removed. First throws if no such
    /// line exists.
    /// </summary>
    static string Main(string state) => state.Replace("\r", "").Split('\n').First(l => l.StartsWith("inventory MAIN:"));

    [Fact]
    public void APlantFoundOnTheMapGoesIntoTheMainInventory()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        // Seed 4242's first plant is an agave, which gives item 2.
        Assert.Equal((int)Plant.PlantTypes.AGAVE, Desert.GetComponentsInChildren<EventPlant>()[0].myPlantType);
        Assert.Contains("button UIs/UITabletDesktop/04_MapUIPanel/EventsButtonsPanel/PlantEventActivatorButtonPanel(Clone)/PlantEventActivatorButton",
            game.Run("tap 25 125", "wait 14", "screen"));

        string screen = game.Run("click PlantEventActivatorButton", "wait 1", "state", "screen");
        Assert.Contains("state: EVENT", screen);
        Assert.Contains(Special + "Scroll/Container/Text: You found a useful plant.", screen);
        Assert.Contains(Special + "EventInventory/Slots/Slot0/Item2", screen);
        Assert.Contains("button " + Special + "Buttons/ButtonTakeItems", screen);

        string state = game.Run("click ButtonTakeItems", "wait 1", "state");
        Assert.Contains("state: MAP", state);
        Assert.Equal("inventory MAIN: 2", Main(state));
        // Of the plants, only one remains in the desert and in the save's plant list.
        Assert.Single(Desert.GetComponentsInChildren<EventPlant>());
        Assert.Single(SaveFile.current.PlantsList);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void AHiddenItemsFindFillsTheMainInventoryAndAFullInventoryRefusesFinds()
    {
        using var game = new GameSession();
        game.StartNewGame(1007);
        HiddenItem[] hidden = Desert.GetComponentsInChildren<HiddenItem>();
        // The items of both hidden spots are read before play, for comparing with the screen
        // later.
        int[] first = hidden[0].items, second = hidden[1].items;
        // The scout bird, sent out at the start, finds the first; the second lies beyond its loop.
        string screen = game.Run("click ButtonBird", "wait 10", "tap 58 81.6", "wait 14", "state", "screen");
        Assert.Contains("state: EVENT", screen);
        Assert.Contains(Special + "Scroll/Container/Text: The bird found something hidden in the sand.", screen);
        Assert.Contains(Special + "EventInventory/Slots/Slot0/Item" + first[0], screen);
        // The main-inventory line lists the first spot's item ids, separated by spaces, in order.
        Assert.Equal("inventory MAIN: " + string.Join(" ", first), Main(game.Run("click ButtonTakeItems", "wait 1", "state")));

        Inventory main = game.Model.StatsManager.InventoryManager.MainInventory;
        while (main.HasFreeSpace()) main.addItemToInventory(1);
        // The full line is kept, to show that the refused find leaves it unchanged.
        string full = Main(game.Run("state"));
        screen = game.Run("tap 70 100", "wait 10", "click ButtonBird", "wait 10", "tap 86.2 103.6", "wait 8", "state", "screen");
        Assert.Contains("state: EVENT", screen);
        // The last of the second spot's items still shows in its slot.
        Assert.Contains(Special + "EventInventory/Slots/Slot" + (second.Length - 1) + "/Item" + second[second.Length - 1], screen);
        Assert.DoesNotContain("ButtonTakeItems", screen);
        Assert.Equal(full, Main(game.Run("click HideEvent", "wait 1", "state")));

        // A star cactus gives its own item, which a full inventory refuses too.
        EventPlant plant = Desert.GetComponentsInChildren<EventPlant>().First(p => p.transform.position.x < 50);
        plant.myPlantType = (int)Plant.PlantTypes.STAR_CACTUS;
        screen = game.Run("tap 25 125", "wait 14", "click PlantEventActivatorButton", "wait 1", "state", "screen");
        Assert.Contains("state: EVENT", screen);
        // A star cactus gives item 42.
        Assert.Contains(Special + "EventInventory/Slots/Slot0/Item42", screen);
        Assert.DoesNotContain("ButtonTakeItems", screen);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }
}
