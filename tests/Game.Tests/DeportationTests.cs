/*
 * Tests the border patrol's contact with the travellers in the second desert, reached by the C key
 * and a city exit. The first test deports the travellers while a map harvester is draining a
 * cloud, then checks that the saved city comes back and that the same desert type starts again
 * with new clouds, the harvester moving on to one of them. The second checks that contact while
 * the inventory is open is ignored and that the fourth deportation counted in PlayerPrefs unlocks
 * GET_DEPORTED_4_TIMES.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DeportationTests
{
    /// <summary>
    /// Includes inactive objects, so the city view is found even while it is hidden.
    /// </summary>
    static CityView City => GameObject.Find("UIs").GetComponentInChildren<CityView>(true);

    [Fact]
    public void CaughtByThePatrolTheTravellersAreDeportedToTheCityAndStartTheSameDesertAgain()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        // In the first city the bandage is bought, so the trader keeps seven items.
        game.Run("key C 0.1", "wait 2", "click ButtonShowShop", "drag ShopInventory/Slots/Slot7/Item24 ShopExchangeInventory/Slots/Slot0",
            "click ButtonExchangeGoods", "click ButtonHideShop", "click ButtonCityExits", "click ButtonDesert(0)", "wait 3");
        Assert.Equal(2, game.Model.GeneratManager.CurrentDesertNumber);
        GenerationManager.DesertType type = game.Model.GeneratManager.CurrentDesertType;
        GameObject[] clouds = GameObject.FindGameObjectsWithTag("Cloud");
        // Harvesters are collected once and followed by reference across the deportation.
        MapHarverserDrone[] harvesters = (MapHarverserDrone[])Object.FindObjectsOfType(typeof(MapHarverserDrone));

        // The patrol steps onto the travellers just as a map harvester begins to drain a cloud.
        for (int i = 0; i < 300 && !harvesters.Any(h => h.myState == ScoutDrone.HarvestDroneState.HARVESTING); i++) game.Run("wait 0.1");
        MapHarverserDrone drainer = harvesters.First(h => h.myState == ScoutDrone.HarvestDroneState.HARVESTING);
        Object.FindObjectOfType<BorderPatrolView>().transform.position = GameObject.FindWithTag("Player").transform.position;
        game.Run("wait 1");
        Assert.Equal(GameMasterModel.GameStates.DEPORTATION, game.Model.GameState);
        Assert.Equal(ScoutDrone.HarvestDroneState.HARVESTING, drainer.myState);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentDeportationsNumber"));
        Assert.Contains("DeportationScreen/ButtonDeportation", game.Run("screen"));
        // The background's name ends in the desert type cast to int.
        Assert.True(GameObject.Find("DeportationScreen/Background" + (int)type) != null);

        // The city comes back with the trader's stock as it was left.
        game.Run("click ButtonDeportation", "wait 2");
        Assert.Equal(GameMasterModel.GameStates.CITY, game.Model.GameState);
        // Seven of the eight base items remain after the bandage was bought, and the saved stock
        // must match the shop's item IDs in order.
        Assert.Equal(7, SaveFile.current.TraderInventory.Count);
        Assert.Equal(SaveFile.current.TraderInventory.Select(p => p.Value),
            City.shopInventory.ItemsInInventory.Select(item => item.itemID));

        string exits = game.Run("click ButtonCityExits", "screen");
        Assert.Contains("ButtonDesert(0)", exits);
        // Only exit 0 is offered, leading back into the same desert.
        Assert.DoesNotContain("ButtonDesert(1)", exits);
        game.Run("click ButtonDesert(0)", "wait 3");
        Assert.Equal(GameMasterModel.GameStates.MAP, game.Model.GameState);
        Assert.Equal(2, game.Model.GeneratManager.CurrentDesertNumber);
        Assert.Equal(type, game.Model.GeneratManager.CurrentDesertType);
        // The clouds are made anew.
        Assert.All(clouds, cloud => Assert.True(cloud == null));
        // Each old cloud compares equal to null, and the same number of clouds exists again.
        Assert.Equal(clouds.Length, GameObject.FindGameObjectsWithTag("Cloud").Length);
        Vector3 player = GameObject.FindWithTag("Player").transform.position;
        // The player is back at the start position, to one decimal place on x and z.
        Assert.Equal(ValueSettings.PLAYER_START_POSITION.x, player.x, 1);
        Assert.Equal(ValueSettings.PLAYER_START_POSITION.z, player.z, 1);
        // The harvester whose cloud is gone goes on to drain a new one.
        for (int i = 0; i < 30 && drainer.myState != ScoutDrone.HarvestDroneState.HARVESTING; i++) game.Run("wait 1");
        Assert.Equal(ScoutDrone.HarvestDroneState.HARVESTING, drainer.myState);
        Assert.DoesNotContain(drainer.targetCloud.transform.parent.gameObject, clouds);
        Assert.True(drainer.targetCloud.GetComponentInParent<CloudMovement>().OccupiedByHarvester);
        game.Run("wait 5");
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void ContactOutsideTheMapIsIgnoredAndTheFourthDeportationOfARunWinsItsAchievement()
    {
        using var game = new GameSession();
        game.StartNewGame(4242);
        game.Run("key C 0.1", "wait 2", "click ButtonCityExits", "click ButtonDesert(0)", "wait 3");
        // Three deportations are already counted, so the next one is the fourth.
        PlayerPrefs.SetInt("CurrentDeportationsNumber", 3);
        Transform patrol = Object.FindObjectOfType<BorderPatrolView>().transform;
        Transform player = GameObject.FindWithTag("Player").transform;

        // With the inventory open the patrol passes by.
        game.Run("click Inventory", "wait 1");
        patrol.position = player.position;
        game.Run("wait 1");
        Assert.Equal(GameMasterModel.GameStates.INVENTORY, game.Model.GameState);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentDeportationsNumber"));

        game.Run("click HideInventory", "wait 1");
        // Moved off for half a second and back, so the patrol touches the player anew once the
        // inventory is closed.
        patrol.position = player.position + new Vector3(100, 0, 0);
        game.Run("wait 0.5");
        patrol.position = player.position;
        game.Run("wait 2");
        Assert.Equal(GameMasterModel.GameStates.DEPORTATION, game.Model.GameState);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentDeportationsNumber"));
        Steamworks.SteamUserStats.GetAchievement("GET_DEPORTED_4_TIMES", out bool achieved);
        Assert.True(achieved);
    }
}
