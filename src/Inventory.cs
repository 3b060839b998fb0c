using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An inventory panel: a grid of slots (tagged "FakeTag") under its "Slots" child, each holding at
/// most one item object (tagged "Item"). The player's six inventories register themselves with the
/// StatsManager, and every item they gain or lose changes the stats through
/// StatsManager.CalculateInventoryImpact. InventoryChanged is raised after every change.
/// </summary>
public class Inventory : MonoBehaviour
{
    #region Attributes

    public enum InventoryType
    {
        MAIN,
        GLIDER_BODY,
        GLIDER_NET,
        GLIDER_WING,
        AMELIA,
        FRANCISCO,
        SHOP
    }

    /// <summary>
    /// The glider's build, from the number at the end of its parts' names: all "_2" parts make an MK2.
    /// </summary>
    public enum GliderType
    {
        MK1,
        MK2,
        MK3
    }

    public InventoryType inventoryType;
    public int height = 1;
    public int width = 4;
    public float slotSize = 60f;
    public float slotSpacing = 5f;
    public int padding = 10;
    public AudioClip pickupSound;
    public AudioClip dropSound;

    public List<Item> ItemsInInventory = new List<Item>();

    public event Action InventoryChanged;

    private RectTransform slotContainer;
    private GridLayoutGroup slotGrid;
    private List<GameObject> slots = new List<GameObject>();

    #endregion

    #region Monobehaviour

    void Awake()
    {
        setImportantVariables();
        updateSlotAmount();
        RegisterInStats();
    }

    /// <summary>
    /// The first inventory of each of the player's types becomes the StatsManager's, so the scene's
    /// player inventories must come before exchange or event inventories of the same type.
    /// </summary>
    private void RegisterInStats()
    {
        StatsManager stats = GetScripts.GetGameMasterModel().StatsManager;
        switch (inventoryType)
        {
            case InventoryType.MAIN:
                if (stats.TempMainInv == null) stats.TempMainInv = this;
                break;
            case InventoryType.AMELIA:
                if (stats.TempAmeliaInv == null) stats.TempAmeliaInv = this;
                break;
            case InventoryType.FRANCISCO:
                if (stats.TempFranciscoInv == null) stats.TempFranciscoInv = this;
                break;
            case InventoryType.GLIDER_WING:
                if (stats.TempGliderWingInv == null) stats.TempGliderWingInv = this;
                break;
            case InventoryType.GLIDER_BODY:
                if (stats.TempGliderBodyInv == null) stats.TempGliderBodyInv = this;
                break;
            case InventoryType.GLIDER_NET:
                if (stats.TempGliderNetInv == null) stats.TempGliderNetInv = this;
                break;
        }
    }

    /// <summary>
    /// Only the player's registered inventories count for the stats.
    /// </summary>
    private bool CountsForStats(StatsManager stats)
    {
        return this == stats.TempMainInv || this == stats.TempAmeliaInv || this == stats.TempFranciscoInv
            || this == stats.TempGliderWingInv || this == stats.TempGliderBodyInv || this == stats.TempGliderNetInv;
    }

    #endregion

    #region Adding and deleting

    public void addItemToInventory(int id)
    {
        addItemToInventory(id, 1);
    }

    /// <summary>
    /// Puts a copy of the database item, with the given value, into the first free slot. Does
    /// nothing when the inventory is full.
    /// </summary>
    public void addItemToInventory(int id, int value)
    {
        GameObject slot = slots.Find(s => s.transform.childCount == 0);
        Item item = GetScripts.GetGameMasterModel().ItemDataBase.getItemByID(id);
        if (slot == null || item == null)
        {
            return;
        }
        item = item.getCopy();
        item.itemValue = value;
        CreateItemObject(item, slot);
        addItem(item, slot);
    }

    private void CreateItemObject(Item item, GameObject slot)
    {
        GameObject itemObject = new GameObject("Item" + item.itemID, typeof(RectTransform));
        itemObject.tag = "Item";
        itemObject.transform.SetParent(slot.transform, false);
        itemObject.AddComponent<Image>();
        itemObject.AddComponent<CanvasGroup>();
        GameObject valueText = new GameObject("Text", typeof(Text));
        valueText.transform.SetParent(itemObject.transform, false);
        itemObject.AddComponent<ItemOnObject>().item = item;
        itemObject.AddComponent<ShowTooltip>();
        DragItem drag = itemObject.AddComponent<DragItem>();
        drag.pickupSound = pickupSound;
        drag.dropSound = dropSound;
    }

    /// <summary>
    /// Records an item whose object already sits in the slot.
    /// </summary>
    public void addItem(Item item, GameObject slot)
    {
        ItemsInInventory.Add(item);
        ApplyImpact(item, true);
        if (inventoryType == InventoryType.GLIDER_BODY || inventoryType == InventoryType.GLIDER_NET || inventoryType == InventoryType.GLIDER_WING)
        {
            CheckGliderCompleted();
        }
        OnChanged();
    }

    /// <summary>
    /// Forgets an item whose object has already left the slot or been destroyed.
    /// </summary>
    public void deleteItem(Item item, GameObject slot)
    {
        if (ItemsInInventory.Remove(item))
        {
            ApplyImpact(item, false);
            OnChanged();
        }
    }

    public void deleteAllItems()
    {
        foreach (GameObject slot in slots)
        {
            foreach (Transform itemObject in slot.transform)
            {
                DestroyImmediate(itemObject.gameObject);
            }
        }
        if (ItemsInInventory.Count == 0)
        {
            return;
        }
        List<Item> removed = new List<Item>(ItemsInInventory);
        ItemsInInventory.Clear();
        foreach (Item item in removed)
        {
            ApplyImpact(item, false);
        }
        OnChanged();
    }

    /// <summary>
    /// Deletes one item with the same ID, with its object.
    /// </summary>
    public void DeleteItemOfType(Item item)
    {
        foreach (GameObject slot in slots)
        {
            if (slot.transform.childCount == 0)
            {
                continue;
            }
            GameObject itemObject = slot.transform.GetChild(0).gameObject;
            Item held = itemObject.GetComponent<ItemOnObject>().item;
            if (held.itemID == item.itemID)
            {
                DestroyImmediate(itemObject);
                deleteItem(held, slot);
                return;
            }
        }
    }

    public void MoveItem(GameObject from, GameObject to)
    {
        OnChanged();
    }

    public void SwitchItems(GameObject slotA, GameObject slotB)
    {
        OnChanged();
    }

    public void newItemAlert()
    {
        OnChanged();
    }

    public void LoadInventory(List<KeyValuePair<int, int>> items)
    {
        deleteAllItems();
        foreach (KeyValuePair<int, int> pair in items)
        {
            addItemToInventory(pair.Value, pair.Key);
        }
    }

    private void ApplyImpact(Item item, bool added)
    {
        StatsManager stats = GetScripts.GetGameMasterModel().StatsManager;
        if (CountsForStats(stats))
        {
            stats.CalculateInventoryImpact(this, item, added);
        }
    }

    private void OnChanged()
    {
        if (InventoryChanged != null)
        {
            InventoryChanged();
        }
    }

    /// <summary>
    /// When all three glider parts are of build 2 or better, the lowest build is reported.
    /// </summary>
    private void CheckGliderCompleted()
    {
        InventoryManager im = GetScripts.GetGameMasterModel().StatsManager.InventoryManager;
        SteamScript steamScript = GetScripts.GetSteamScript();
        if (im == null || steamScript == null)
        {
            return;
        }
        int build = int.MaxValue;
        foreach (Inventory part in new[] { im.GliderBodyInventory, im.GliderNetInventory, im.GliderWingInventory })
        {
            if (part == null || part.ItemsInInventory.Count == 0)
            {
                return;
            }
            string[] name = part.ItemsInInventory[0].itemName.Split('_');
            build = Mathf.Min(build, int.Parse(name[name.Length - 1]));
        }
        if (build >= 2)
        {
            steamScript.onGliderCompleted((GliderType)Mathf.Min(build - 1, (int)GliderType.MK3));
        }
    }

    #endregion

    #region Questions

    public bool ContainsItem(Item item)
    {
        return item != null && ContainsItem(item.itemID);
    }

    public bool ContainsItem(int id)
    {
        return ItemsInInventory.Exists(i => i.itemID == id);
    }

    public bool HasFreeSpace()
    {
        return HasSpaceFor(1);
    }

    public bool HasSpaceFor(int count)
    {
        return slots.FindAll(s => s.transform.childCount == 0).Count >= count;
    }

    /// <summary>
    /// Base slots are the first BASE_ROWS_MAININVENTORY rows, which never go away.
    /// </summary>
    public bool IsBaseSlot(GameObject slot)
    {
        int index = slots.IndexOf(slot);
        return index >= 0 && index < ValueSettings.BASE_ROWS_MAININVENTORY * width;
    }

    #endregion

    #region Size

    public void SetHeightWidth(int rows, int columns)
    {
        height = rows;
        width = columns;
    }

    public void setImportantVariables()
    {
        if (slotContainer != null)
        {
            return;
        }
        Transform container = transform.Find("Slots");
        if (container == null)
        {
            container = new GameObject("Slots", typeof(RectTransform)).transform;
            container.SetParent(transform, false);
        }
        slotContainer = container.GetComponent<RectTransform>();
        slotGrid = container.GetComponent<GridLayoutGroup>() ?? container.gameObject.AddComponent<GridLayoutGroup>();
        slots.Clear();
        foreach (Transform slot in container)
        {
            slots.Add(slot.gameObject);
        }
    }

    /// <summary>
    /// Adds or removes slots at the end until there are height * width; items in removed slots
    /// are deleted.
    /// </summary>
    public void updateSlotAmount()
    {
        while (slots.Count < height * width)
        {
            GameObject slot = new GameObject("Slot" + slots.Count, typeof(RectTransform), typeof(Image));
            slot.tag = "FakeTag";
            slot.transform.SetParent(slotContainer, false);
            slots.Add(slot);
        }
        while (slots.Count > height * width)
        {
            GameObject slot = slots[slots.Count - 1];
            slots.RemoveAt(slots.Count - 1);
            if (slot.transform.childCount > 0)
            {
                Item item = slot.transform.GetChild(0).GetComponent<ItemOnObject>().item;
                deleteItem(item, slot);
            }
            DestroyImmediate(slot);
        }
    }

    public void adjustInventorySize()
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(
            width * slotSize + (width - 1) * slotSpacing + 2 * padding,
            height * slotSize + (height - 1) * slotSpacing + 2 * padding);
    }

    public void updatePadding()
    {
        slotGrid.padding = new RectOffset { left = padding, right = padding, top = padding, bottom = padding };
        slotGrid.spacing = new Vector2(slotSpacing, slotSpacing);
    }

    public void updateSlotSizeRuntime()
    {
        slotGrid.cellSize = new Vector2(slotSize, slotSize);
        slotGrid.constraintCount = width;
    }

    #endregion
}
