/*
 * Tests the city's trader, healer and glider repair through UI commands of a GameSession, reading
 * the water from the WaterManager before and after each step. A test reaches a city either by
 * walking from the start of the seed-4242 desert or by calling StartCity directly after setting up
 * stats and inventory. Items move between the player's, the shop's and the two exchange
 * inventories by drag commands, and the water difference is settled only when ButtonExchangeGoods
 * is clicked and there is enough water.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class CityTests
{
    /// <summary>
    /// Prefix of the trader's slot paths; a drag names an item by its slot path followed by Item
    /// and its ID.
    /// </summary>
    const string Shop = "ShopInventory/Slots/";

    static CityView City => GameObject.Find("UIs").GetComponentInChildren<CityView>(true);

    static float Water(GameSession game) => game.Model.StatsManager.WaterManager.CurrentWater;

    [Fact]
    public void ATradeSettlesTheWaterBalanceAndAnExitStartsTheNextDesertOfItsType()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        for (int i = 0; i < 10 && game.Model.GameState != GameMasterModel.GameStates.CITY; i++)
        {
            // A random encounter on the way is answered and closed.
            if (game.Model.GameState == GameMasterModel.GameStates.EVENT) game.Run("click Option(Clone)", "wait 1", "click HideEvent", "wait 2");
            float x = GameObject.FindWithTag("Player").transform.position.x + 80;
            game.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} 75", x), "wait 15");
        }
        Assert.Equal(GameMasterModel.GameStates.CITY, game.Model.GameState);

        // Buy the bandage (worth 10) from the trader's base items.
        float water = Water(game);
        game.Run("click ButtonShowShop", "drag " + Shop + "Slot7/Item24 ShopExchangeInventory/Slots/Slot0");
        Assert.True(City.tradeMinusGameObject.activeSelf);
        Assert.Equal(water, Water(game));
        game.Run("click ButtonExchangeGoods");
        // The bandage's worth of 10 is paid only now, compared to three decimal places, and it
        // becomes the only item in the main inventory.
        Assert.Equal(water - 10, Water(game), 3);
        Assert.Equal(new[] { 24 }, game.Model.StatsManager.InventoryManager.MainInventory.ItemsInInventory.Select(i => i.itemID));

        // Read before leaving, so the new desert's type can be checked against the type of exit 1.
        GenerationManager.DesertType exit = City.CityManager.desertExits[1];
        game.Run("click ButtonHideShop", "click ButtonCityExits", "click ButtonDesert(1)", "wait 3");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        // Leaving the first city starts desert number 2.
        Assert.Equal(2, game.Model.GeneratManager.CurrentDesertNumber);
        Assert.Equal(exit, game.Model.GeneratManager.CurrentDesertType);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ATradeTooDearIsRefusedAndDeclineGivesEverythingBack()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        Inventory main = game.Model.StatsManager.InventoryManager.MainInventory;
        main.addItemToInventory(1);
        // With 50 less water the base items become too dear for what is left.
        game.Model.StatsManager.WaterManager.ChangeCurrentWater(-50);
        game.Model.StartCity();
        float water = Water(game);

        // The base items cost 80, the rope brings 10: more than the water left.
        game.Run("click ButtonShowShop", "drag MainInventory/Slots/Slot0/Item1 PlayerExchangeInventory/Slots/Slot0");
        // Slots 4 to 7 hold the trader's base items in SHOP_BASE_ITEMS order; each is dragged to
        // exchange slots 0 to 3.
        for (int i = 4; i < 8; i++) game.Run("drag " + Shop + "Slot" + i + "/Item" + ValueSettings.SHOP_BASE_ITEMS[i - 4] + " ShopExchangeInventory/Slots/Slot" + (i - 4));
        Assert.Empty(main.ItemsInInventory);
        game.Run("click ButtonExchangeGoods");
        // The refused trade keeps the water and leaves all four items waiting in the exchange.
        Assert.Equal(water, Water(game));
        Assert.Equal(4, City.shopExchangeInventory.ItemsInInventory.Count);

        // Declining sends the rope back to the main inventory and the four items back to the shop,
        // which holds eight again.
        game.Run("click ButtonDeclineShop");
        Assert.Equal(new[] { 1 }, main.ItemsInInventory.Select(i => i.itemID));
        Assert.Equal(8, City.shopInventory.ItemsInInventory.Count);
        Assert.Empty(City.shopExchangeInventory.ItemsInInventory);
        Assert.Equal(water, Water(game));
    }

    [Fact]
    public void HealerAndRepairCostWaterAndAreRefusedWithoutEnough()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        StatsManager stats = game.Model.StatsManager;
        stats.HealthFrancisco.SetSickness(true);
        stats.HealthFrancisco.SetFracture(true);
        stats.HealthAmelia.ChangeCurrentHealth(-6);
        stats.HealthGlider.ChangeCurrentHealth(-15);
        // Starting from 95, the three treatments below leave 35, so together they cost 60.
        stats.WaterManager.CurrentWater = 95;
        game.Model.StartCity();

        game.Run("click ButtonShowHealer", "click ButtonAntibiotica(0)", "click ButtonSurgery(0)", "click ButtonSalve(1)");
        Assert.False(stats.HealthFrancisco.IsSick);
        Assert.False(stats.HealthFrancisco.HasFracture);
        Assert.Equal(5, stats.HealthAmelia.CurrentHealth);
        Assert.Equal(35, Water(game), 3);
        // A transfusion costs 60, more than is left.
        game.Run("click ButtonTransfusion(1)");
        Assert.Equal(5, stats.HealthAmelia.CurrentHealth);

        // Each repair costs 10 for 3 glider health, until the water would run out.
        game.Run("click ButtonHideHealer");
        for (int i = 0; i < 5; i++) game.Run("click ButtonRepairGlider");
        // From 35 the repairs go to 25, 15 and 5; the fourth and fifth are refused, so the glider
        // gains three times 3 health.
        Assert.Equal(5 + 3 * 3, stats.HealthGlider.CurrentHealth);
        Assert.Equal(5, Water(game), 3);
    }
}
