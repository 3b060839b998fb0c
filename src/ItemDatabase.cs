/*
 * Loads every item from JSON/items.json under StreamingAssets with Json.NET when constructed and
 * answers lookups on that list. SaveItem writes two sample items to items.json under the
 * persistent data path, and IsAPlant checks an ID against a fixed set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

// Load up all my Items for use
//     Sets database to contain all Item File
public class ItemDatabase  {
    public ItemDatabase()
    {
        LoadItems();
    }

	private List<Item> _itemList = new List<Item>();

    /// <summary>
    /// Linear scan returning the first match; the returned Item is the shared instance, so use
    /// getCopy for per-owner state. Missing IDs log a warning and return null.
    /// </summary>
    public  Item getItemByID(int ID){
	
		foreach(Item i in _itemList){
			if (i.itemID == ID) {
				return i;
			}
		}

		Debug.LogWarning ("No item with ID: " + ID);
		return null;
	}

	public List<Item> ItemList
	{
		get { return _itemList; }
	}

	public List<Item> ItemsByValue(float waterWorth)
	{
        List<Item> returnValue = new List<Item>();
        foreach(Item itemX in _itemList)
		{
			// The argument is scaled by ten, so ItemsByValue(0.5f) returns items whose waterWorth
			// is 5.
			if(itemX.waterWorth == waterWorth * 10)
			{
				returnValue.Add(itemX);
			}
		}
		return returnValue;
	}

    //SAVE A JSON FILE
    void SaveItem()
	{
		// The sample items are appended to the loaded list, and the whole list is then written.
		for (int i = 0; i < 2; i++)
		{
			Item item = new Item();
			item.itemID = 1;
			item.itemName = "Item name";
			item.itemDesc = "Item description";
			item.waterWorth = 1.0f;
			item.consumeable = false;
			item.inventoryItem = false;
			item.consumeHealth = new SerialKeyValuePair<float, int>(1.0f, 50);
			item.consumeWater = new SerialKeyValuePair<float, int>(1.0f, 50);

			item.immunity = new SerialKeyValuePair<bool, int>(false, 0);
			item.getRemoveSickness = new SerialKeyValuePair<bool, int>(false, 0);
			item.itemType = ItemType.NO_INVENTORY;

			// statsimpact
			item.waterWastage = 1.0f;
			item.speedImpact = 1.0f;
			item.maxHealth = 1.0f;
			item.waterStorage = 1.0f;
			item.inventoryRows = 0;

			item.gliderSpeed = 1.0f;
			item.gliderNet = 1.0f;

			_itemList.Add(item);
		}

		string path = Application.persistentDataPath + "/items.json";
		string jsonString = JsonConvert.SerializeObject(_itemList);

		File.WriteAllText(path, jsonString);
		Debug.Log("Items saved");

	}

    //LOAD A JSON FILE
    public void LoadItems()
    {
		string folderPath = Path.Combine(Application.streamingAssetsPath, "JSON/items.json");
		string dataAsJson = string.Empty;

		dataAsJson = File.ReadAllText (folderPath);

		// Appends rather than replaces, so each further call adds the items again.
		_itemList.AddRange(JsonConvert.DeserializeObject<Item[]>(dataAsJson));
    }

	public static bool IsAPlant(Item i){
		List<int> plants_ID = new List<int>(){2, 14, 38, 39, 40, 41, 42, 43, 44};
		return plants_ID.Contains (i.itemID);
	}

}
