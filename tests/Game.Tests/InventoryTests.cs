/*
 * Checks the model side of inventories. Stat items such as the canteen count only while in the
 * player's inventories, and bags change how many slots are free. Bags are kept to the base rows,
 * and a full inventory takes nothing more. A full set of second-build glider parts raises glider
 * health and unlocks the MK2 achievement but not MK3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
    const string Main = "MainInventory/Slots/";

    [Fact]
    public void ItemsChangeTheStatsOnlyWhileInThePlayersInventories()
    {
        using var game = new GameSession();
        game.StartNewGame();
        StatsManager stats = game.Model.StatsManager;
        Inventory main = stats.InventoryManager.MainInventory;
        Item canteen = game.Model.ItemDataBase.getItemByID(6);

        main.addItemToInventory(6);
        // With the canteen, item 6, max water is 120; without it, 100.
        Assert.Equal(120, stats.WaterManager.MaxWater);
        main.addItemToInventory(5);
        // With the canteen and bag 5 held, there is room for 10 more items but not 11.
        Assert.True(main.HasSpaceFor(10));
        Assert.False(main.HasSpaceFor(11));

        main.DeleteItemOfType(canteen);
        Assert.Equal(100, stats.WaterManager.MaxWater);
        main.DeleteItemOfType(game.Model.ItemDataBase.getItemByID(5));
        // After both are removed, there is room for 8 but not 9.
        Assert.True(main.HasSpaceFor(8));
        Assert.False(main.HasSpaceFor(9));

        // What the player offers a trader is no longer the player's: it changes nothing.
        Inventory offered = GameObject.Find("UIs").GetComponentInChildren<CityView>(true).playerExchangeInventory;
        offered.addItemToInventory(6);
        Assert.Equal(100, stats.WaterManager.MaxWater);
    }

    [Fact]
    public void BagsStayInTheBaseRowsAndAFullInventoryTakesNoMore()
    {
        using var game = new GameSession();
        game.StartNewGame();
        Inventory main = game.Model.StatsManager.InventoryManager.MainInventory;
        main.addItemToInventory(8);
        main.addItemToInventory(5);
        game.Run("click Inventory", "wait 1");

        // A bag dropped in Slot12 snaps back to Slot1, while Slot7 takes it.
        game.Run("drag " + Main + "Slot1/Item5 " + Main + "Slot12");
        Assert.NotNull(GameObject.Find(Main + "Slot1/Item5"));
        game.Run("drag " + Main + "Slot1/Item5 " + Main + "Slot7");
        Assert.NotNull(GameObject.Find(Main + "Slot7/Item5"));
        // Moving the bag does not change the order of items in the model.
        Assert.Equal(new[] { 8, 5 }, main.ItemsInInventory.Select(i => i.itemID));

        // Of the 20 additions, only as many fit as there are slots, for 16 items in all.
        for (int i = 0; i < 20; i++) main.addItemToInventory(1);
        Assert.Equal(16, main.ItemsInInventory.Count);
        Assert.False(main.HasFreeSpace());
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void GliderPartsOfTheSecondBuildMakeAnMK2()
    {
        using var game = new GameSession();
        game.StartNewGame();
        InventoryManager im = game.Model.StatsManager.InventoryManager;
        foreach (var (inventory, part) in new[] { (im.GliderBodyInventory, 45), (im.GliderNetInventory, 49), (im.GliderWingInventory, 46) })
        {
            // Each glider slot is cleared first, so it ends up holding only the part given here.
            inventory.deleteAllItems();
            inventory.addItemToInventory(part);
        }
        // A short wait lets the game react to the new parts.
        game.Run("wait 0.1");

        Assert.Equal(30, game.Model.StatsManager.HealthGlider.MaxHealth);
        // The achievements are read back through the Steamworks user stats API.
        Steamworks.SteamUserStats.GetAchievement("COMPLETE_MK2", out bool mk2);
        Steamworks.SteamUserStats.GetAchievement("COMPLETE_MK3", out bool mk3);
        Assert.True(mk2);
        Assert.False(mk3);
    }
}
