/*
 * Shows the glider parts that match the equipped body, wing and net items, and refreshes whenever
 * any of those three inventories changes. In the tutorial, the first part of each set is shown
 * instead.
 */
using UnityEngine;
using System;

public class GliderManagerView : MonoBehaviour
{
	public GameObject[] engineObjects;
	public GameObject[] wingObjects;
	public GameObject[] vesselObjects;

	IGameMasterModel gmm;
	InventoryManager im;

	public void Awake()
	{
		gmm = GetScripts.GetGameMasterModel();
		im = gmm.StatsManager.InventoryManager;
		SetMesh();
	}

	public void OnEnable()
	{
		// These subscriptions are removed again in OnDisable, so a disabled view receives no
		// inventory events.
		im.GliderBodyInventory.InventoryChanged += SetMesh;
		im.GliderNetInventory.InventoryChanged += SetMesh;
		im.GliderWingInventory.InventoryChanged += SetMesh;

		SetMesh();
	}

	public void OnDisable()
	{
		im.GliderBodyInventory.InventoryChanged -= SetMesh;
		im.GliderNetInventory.InventoryChanged -= SetMesh;
		im.GliderWingInventory.InventoryChanged -= SetMesh;
	}

	public void SetMesh()
	{
		if(gmm.IsTutorial)
		{
			SetTutoiralMeshes();
			return;
		}

		//these are manually arranged in an array and removed/added as needed. 
		//Missing objects need to be 'null' in the gliderObjects arrays so they don't fuck up the order.
		if(im.GliderBodyInventory.ItemsInInventory.Count > 0)
		{
			GetRightMesh(im.GliderBodyInventory.ItemsInInventory[0].itemName, engineObjects);
		}

		if(im.GliderWingInventory.ItemsInInventory.Count > 0)
		{
			GetRightMesh(im.GliderWingInventory.ItemsInInventory[0].itemName, wingObjects);
		}

		// The net set can be empty, and then it is skipped.
		if(vesselObjects.Length > 0 && im.GliderNetInventory.ItemsInInventory.Count > 0)
		{
			GetRightMesh(im.GliderNetInventory.ItemsInInventory[0].itemName, vesselObjects);
		}
	}

	void GetRightMesh(string itemName, GameObject[] objectArray)
	{
		// The text after the last underscore is a one-based part number, so "Wing_3" activates
		// index 2; a non-numeric suffix makes int.Parse throw.
		string[] strSplit = itemName.Split('_');

		SetObjectActive(int.Parse(strSplit[strSplit.Length-1]) - 1, objectArray);
	}

	void SetObjectActive(int engineNumber, GameObject[] objectArray)
	{
		foreach(GameObject go in objectArray)
		{
			if(go != null) {go.SetActive(false);}
		}

		// Every non-null entry is switched off first, so exactly one part is visible; the chosen
		// slot must exist and must not be null.
		objectArray[engineNumber].SetActive(true);
	}

	void SetTutoiralMeshes()
	{
		SetObjectActive(0, engineObjects);
		SetObjectActive(0, wingObjects);

		if(vesselObjects.Length > 0) {SetObjectActive(0, vesselObjects);}
	}
}
