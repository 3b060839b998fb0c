/*
 * Groups the six inventories the game uses so that item lookups and deletions search all of them,
 * and sizes the main inventory. PrepareForGame lists the six in a fixed order and adds the base
 * rows to the main inventory. Reset empties every listed inventory and clears the list, so
 * PrepareForGame must run again before any lookup can find something.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryManager
{
	public Inventory GliderWingInventory { get; set;}

	
	public Inventory GliderBodyInventory { get; set;}

	public Inventory GliderNetInventory { get; set;}


	public Inventory MainInventory { get; set;}


	public Inventory AmeliaInventory { get; set;}
	
	public Inventory FranicscoInventory { get; set;}


	private int inventoryRows;
    
	
	private List<Inventory> inventoryList = new List<Inventory>();


	public void PrepareForGame()
	{
		InventorysIntoList ();
		SetMainInventoryRows (ValueSettings.BASE_ROWS_MAININVENTORY);
	}



	public void Reset()
	{
		foreach (Inventory inv in inventoryList)
		{
			inv.deleteAllItems();
		}
		inventoryList.Clear ();
	}

	public bool HasItem (Item askedItem){		
		foreach (Inventory inv in inventoryList) {
			if(inv.ContainsItem (askedItem)){
				return true;			
			}		
		}
		return false;
	}

	public bool HasItem (int askedID){		
		return HasItem (GetScripts.GetGameMasterModel ().ItemDataBase.getItemByID (askedID));
	}

	public void DeleteItem(int askedID){
		DeleteItem(GetScripts.GetGameMasterModel().ItemDataBase.getItemByID(askedID));	
	}

	/// <summary>
	/// Only the first inventory in list order that holds the item has DeleteItemOfType called, so
	/// the main inventory is searched first.
	/// </summary>
	public void DeleteItem(Item askedItem){
		foreach(Inventory inv in inventoryList){
			if(inv.ContainsItem(askedItem)){
				inv.DeleteItemOfType(askedItem);
				break;
			}		
		}
	}

	#region inventory sizes

	public void SetMainInventoryRows(int rows){
		// Rows are added, not set; the inventory shows at most MAX_ROWS_MAININVENTORY of them.
		inventoryRows += rows;
		updateInventorySize();
	}

	public void updateInventorySize(){
		// Rows are capped at MAX_ROWS_MAININVENTORY, four columns each: base rows 2 plus 3 more
		// gives 5 rows, which show as 4.
		MainInventory.SetHeightWidth(Mathf.Min(ValueSettings.MAX_ROWS_MAININVENTORY, inventoryRows), 4);
		MainInventory.setImportantVariables();

		MainInventory.updateSlotAmount();

		MainInventory.adjustInventorySize();
		MainInventory.updatePadding();
		MainInventory.updateSlotSizeRuntime();
	}


	#endregion

	private void InventorysIntoList(){
		inventoryList.Add (MainInventory);
		inventoryList.Add (AmeliaInventory);
		inventoryList.Add (FranicscoInventory);
		inventoryList.Add (GliderWingInventory);
		inventoryList.Add (GliderBodyInventory);
		inventoryList.Add (GliderNetInventory);
	}
}
