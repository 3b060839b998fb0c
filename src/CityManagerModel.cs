/*
 * Prepares a city between deserts: two exit desert types come from a hash seeded with 149 plus the
 * desert number, and the shop is filled either through the view or from the saved trader
 * inventory. LoadCity hashes the number minus one where PrepareCity uses it as given, so loading
 * reproduces exits prepared one number earlier.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityManagerModel
{
    private IGameMasterModel gmm;
    private CityView view;
    public GenerationManager.DesertType[] desertExits { get; private set; }
    public List<int> RandomShopItems { get; private set; }

    public CityManagerModel(IGameMasterModel gmm, CityView cv)
    {
        this.gmm = gmm;
        view = cv;
    }

    public void PrepareCity(int desertNumber)
    {
        GenerateExits(GetHash(desertNumber));
        GenerateShopItems(desertNumber);
    }

    public void LoadCity(int desertNumber)
    {
        GenerateExits(GetHash(desertNumber - 1));
        LoadShop(desertNumber);
    }

    public void GenerateExits(uint hash)
    {
        // Example: with five desert types and hash 1234, hash % 100 is 34, and 4 / 100 * 34 = 1.36
        // rounds to index 1.
        int desert = Mathf.RoundToInt((System.Enum.GetValues(typeof(GenerationManager.DesertType)).Length - 1) / 100f * (hash % 100));
        int desert2 = desert + 1;
        // The second exit is the next type, wrapping to the first after the last.
        if (desert2 >= System.Enum.GetValues(typeof(GenerationManager.DesertType)).Length) desert2 = 0;
        desertExits = new GenerationManager.DesertType[2];
        desertExits[0] = (GenerationManager.DesertType)desert;
        desertExits[1] = (GenerationManager.DesertType)desert2;
    }

    public void GenerateShopItems(int desertNumber)
    {
        RandomShopItems = view.GenerateShopItems(desertNumber);
    }

    public uint GetHash(int desertNumber)
    {        
        return gmm.GeneratManager.ReturnHash(149 + desertNumber);
    }

    void LoadShop(int desertNumber)
    {
        List<KeyValuePair<int, int>> traderInventory = SaveFile.current.TraderInventory;
        if (traderInventory != null)
        {
            view.LoadShop(traderInventory);
        }
        else GenerateShopItems(desertNumber);
    }
    
}
