/*
 * Uses the inventory screen by dragging items. Consumables dropped on a character or stat slot
 * change that stat and disappear, while forbidden drops snap back to their slot. The delete slot
 * removes items, and the screen hands over to the map or to pause. Bags set the main inventory's
 * rows, and worn equipment raises max health.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryScreenTests
{
    [Fact]
    public void ConsumedItemsChangeTheirStatAndLeaveAndForbiddenDropsSnapBack()
    {
        using var game = new GameSession();
        game.StartNewGame();
        StatsManager stats = game.Model.StatsManager;
        Inventory main = stats.InventoryManager.MainInventory;
        foreach (int id in new[] { 7, 24, 20 }) main.addItemToInventory(id);
        // Health and water are lowered first, so the items that restore them have room to show an
        // effect.
        stats.HealthFrancisco.ChangeCurrentHealth(-5);
        stats.WaterManager.ChangeCurrentWater(-50);

        game.Run("click Inventory", "wait 1");
        Assert.Equal(GameMasterModel.GameStates.INVENTORY, game.Model.GameState);
        float water = stats.WaterManager.CurrentWater;
        // Water for a human, a bandage on Francisco; the glider's repair kit is refused by him and
        // by Amelia's equipment slot.
        game.Run("drag Item7 AMELIASlot", "drag Item24 FRANCISCOSlot", "drag Item20 FRANCISCOSlot",
            "drag Item20 AmeliaInventory/Slots/Slot0");
        // Item 7 added 20 water, compared to 3 decimal places.
        Assert.Equal(water + 20, stats.WaterManager.CurrentWater, 3);
        // The bandage brings Francisco's health to 13.
        Assert.Equal(13, stats.HealthFrancisco.CurrentHealth);
        // Both consumables are gone, and the repair kit, item 20, stays after both refusals.
        Assert.Equal(new[] { 20 }, main.ItemsInInventory.Select(i => i.itemID));
        // The refused kit is back in Slot2 of the main inventory.
        Assert.NotNull(GameObject.Find("MainInventory/Slots/Slot2/Item20"));

        game.Run("drag Item20 DELETESlot");
        Assert.Empty(main.ItemsInInventory);
        game.Run("click HideInventory");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // Pause can be opened straight from the inventory.
        game.Run("click Inventory", "wait 1", "click Pause");
        Assert.Equal(GameMasterModel.GameStates.PAUSE, game.Model.GameState);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void BagsAddRowsUpToFourAndEquipmentCountsWhereItIsWorn()
    {
        using var game = new GameSession();
        game.StartNewGame();
        StatsManager stats = game.Model.StatsManager;
        Inventory main = stats.InventoryManager.MainInventory;
        foreach (int id in new[] { 8, 5, 21 }) main.addItemToInventory(id);
        // With both bags, items 8 and 5, the main inventory has 4 rows.
        Assert.Equal(4, main.height);

        game.Run("click Inventory", "wait 1", "drag Item21 AmeliaInventory/Slots/Slot0");
        // Item 21, worn in Amelia's equipment slot, raises her max health to 13.
        Assert.Equal(13, stats.HealthAmelia.MaxHealth);

        // The large backpack alone still fills the four rows.
        game.Run("drag Item5 DELETESlot");
        Assert.Equal(4, main.height);
        game.Run("drag Item8 DELETESlot");
        // Without bags, the main inventory falls back to 2 rows.
        Assert.Equal(2, main.height);
    }
}
