/*
 * Lets the player drag an inventory item's UI element with the left mouse button and drop it into
 * an empty slot, onto another item to swap them, or onto a consumable slot to use or delete it.
 * OnPointerDown records the grab offset and the slot the item came from. OnDrag lifts the item
 * into the shared drag container and makes it follow the pointer; on the first drag event it also
 * highlights the consumable slots the item fits. OnEndDrag hides those highlights, sorts the drop
 * target by tag, and either commits the change through the Inventory components or returns the
 * item to its old slot. CheckForDrop holds the placement rules shared by moves and swaps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour, IDragHandler, IPointerDownHandler, IEndDragHandler
{
    private Vector2 pointerOffset;
    private RectTransform rectTransform;
    private RectTransform rectTransformSlot;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Slot the item sat in when the press began; OnPointerDown sets it, and every reset, delete
    /// and swap in OnEndDrag relies on it.
    /// </summary>
    private GameObject oldSlot;
    private Inventory inventory;
    private Transform draggedItemBox;
    private bool isDrag = false;
    public AudioClip pickupSound;
    public AudioClip dropSound;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        // Both this field and draggedItemBox come from the object tagged "DraggingItem": one is
        // the parent while dragging, the other is the space pointer positions are converted into.
        rectTransformSlot = GameObject.FindGameObjectWithTag("DraggingItem").GetComponent<RectTransform>();
        inventory = transform.GetComponentInParent<Inventory>();
        draggedItemBox = GameObject.FindGameObjectWithTag("DraggingItem").transform;
    }

    public void OnDrag(PointerEventData data)
    {
        if (rectTransform == null)
        {
            return;
        }

        if (data.button == PointerEventData.InputButton.Left)
        {
            // isDrag is cleared on each press, so the slot highlighting runs only on the first
            // drag event of a gesture, not every frame.
            if (!isDrag)
            {               
                //if item is consumable, show free consume slots
                Item currentItemOnDrag = rectTransform.GetComponent<ItemOnObject>().item;
                if (currentItemOnDrag.consumeable)
                {
                    GameObject[] itemSlots = GameObject.FindGameObjectsWithTag("ConsumableSlot");

                    if (itemSlots != null)
                    {
                        foreach (GameObject iSlot in itemSlots)
                        {
                            ConsumableSlot cSlot = iSlot.GetComponent<ConsumableSlot>();
                            // Human consumables light the AMELIA and FRANCISCO slots; all others
                            // light only GLIDER slots. DELETE slots are never highlighted.
                            if (currentItemOnDrag.consumeForHumans)
                            {
                                if (cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO || cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA)
                                {
                                    if (cSlot.WhiteBorder != null)
                                        cSlot.WhiteBorder.SetActive(true);
                                }
                            }
                            else
                            {
                                if (!currentItemOnDrag.consumeForHumans && cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.GLIDER)
                                {
                                    if (cSlot.WhiteBorder != null)
                                        cSlot.WhiteBorder.SetActive(true);
                                }
                            }
                            Debug.Log(cSlot.SlotOwner);
                        }
                    }
                }
                //end code
            }

            isDrag = true;

            // Moving the item to the end of its siblings and then under the drag container draws
            // it above the rest of the inventory while it moves.
            rectTransform.SetAsLastSibling();
            transform.SetParent(draggedItemBox.transform);
            // With raycasts off, the pointer's raycast hits whatever lies under the item, which is
            // what OnEndDrag later reads from pointerEnter.
            canvasGroup.blocksRaycasts = false;

            Vector2 pointerPosition;
            // Subtracting the grab offset keeps the grabbed point under the cursor: grabbed at
            // (10, 5) from the pivot with the pointer at (200, 100) in container space, the item
            // goes to (190, 95).
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransformSlot, Input.mousePosition, data.pressEventCamera, out pointerPosition))
            {
                rectTransform.localPosition = pointerPosition - pointerOffset;
            }
        }

    }

    public void OnPointerDown(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {
            isDrag = false;

            // The offset is measured in the item's own rect, relative to its pivot, at the moment
            // of the press.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out pointerOffset);
            oldSlot = transform.parent.gameObject;
            // The pickup sound plays on every left press, even if no drag follows.
            AudioManagerModel.Current.Play(pickupSound, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
        }

    }

    public void OnEndDrag(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {
            //if item is consumable, hide free consume slots
            Item currentItemOnDrag = rectTransform.GetComponent<ItemOnObject>().item;
            if (currentItemOnDrag.consumeable)
            {
                GameObject[] itemSlots = GameObject.FindGameObjectsWithTag("ConsumableSlot");

                if (itemSlots != null)
                {
                    foreach (GameObject iSlot in itemSlots)
                    {
                        ConsumableSlot cSlot = iSlot.GetComponent<ConsumableSlot>();

                        // The DELETE owner is left out, so its border is not turned off here.
                        if (cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.FRANCISCO || cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.AMELIA || cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.GLIDER)
                        {
                            if (cSlot.WhiteBorder != null)
                                cSlot.WhiteBorder.SetActive(false);
                        }
                    }
                }
            }
            //end code

            canvasGroup.blocksRaycasts = true;

            Transform targetSlot = null;
            // If the pointer ended over nothing, pointerEnter is null; the exception is swallowed,
            // targetSlot stays null and the final else sends the item back.
            try
            {
                targetSlot = data.pointerEnter.transform;
            }
            catch
            {
            }

            // An empty slot tagged "FakeTag" takes a plain move, as long as CheckForDrop allows
            // the item there.
            if (targetSlot != null && targetSlot.childCount == 0 && targetSlot.tag == "FakeTag")
            {
                Inventory oldInv = oldSlot.GetComponentInParent<Inventory>();
                Inventory newInv = targetSlot.GetComponentInParent<Inventory>();
                Item myItem = rectTransform.GetComponent<ItemOnObject>().item;

                if (CheckForDrop(myItem, newInv, oldInv, targetSlot))
                {

                    SetToNewSlot(transform, targetSlot, myItem, oldInv, newInv);

                }
                else
                {
                    ResetToOldSlot();
                }


            }
            else if (targetSlot != null && targetSlot.childCount == 0 && targetSlot.tag == "ConsumableSlot")//only works if item is a consumable
            {
                Item myItem = rectTransform.GetComponent<ItemOnObject>().item;
                Inventory oldInv = oldSlot.GetComponentInParent<Inventory>();
                ConsumableSlot cSlot = targetSlot.GetComponent<ConsumableSlot>();
                // Items never leave a shop, so a shop item is neither used nor binned.
                if (oldInv.inventoryType == Inventory.InventoryType.SHOP)
                {
                    ResetToOldSlot();
                }
                else if (cSlot.SlotOwner == ConsumableSlot.ConsumabelSlotOwner.DELETE)
                {
                    //destroy item and reset slot
                    Destroy(this.gameObject);
                    oldInv.deleteItem(myItem, oldSlot);
                }
                else
                {
                    // UseItem gets the slot owner; only a true result consumes the item, otherwise
                    // it goes back to its slot.
                    if (myItem.UseItem(cSlot.SlotOwner))
                    {
                        //destroy item and reset slot
                        Destroy(this.gameObject);
                        oldInv.deleteItem(myItem, oldSlot);
                    }
                    else
                    {
                        ResetToOldSlot();
                    }
                }


            }
            else if (targetSlot != null && targetSlot.tag == "Item")
            {
                Inventory oldInv = oldSlot.GetComponentInParent<Inventory>();
                Inventory newInv = targetSlot.GetComponentInParent<Inventory>();
                Item itemOnDrag = rectTransform.GetComponent<ItemOnObject>().item;
                Item itemOnTarget = targetSlot.GetComponent<ItemOnObject>().item;
                Transform transTargetParent = targetSlot.parent; // == newSlot

                // A swap needs both directions to pass: the dragged item into the target's slot
                // and inventory, and the target item into oldSlot and the original inventory.
                if (CheckForDrop(itemOnDrag, newInv, oldInv, transTargetParent) && CheckForDrop(itemOnTarget, oldInv, newInv, oldSlot.transform))
                {
                    SwitchItems(transform, targetSlot, transTargetParent, oldSlot.transform, itemOnDrag, itemOnTarget, oldInv, newInv);
                }
                else
                {
                    ResetToOldSlot();
                }
            }
            else
            {
                ResetToOldSlot();
            }

            // The drop sound plays for every left-button drop, whether the item moved, was used,
            // or went back.
            AudioManagerModel.Current.Play(dropSound, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
        }

    }

    /// <summary>
    /// Rules run in order and the first failure returns false. Example: an EQUIPMENT_ALL item
    /// dragged from MAIN to AMELIA passes the AMELIA rule and both shop rules, so it returns true.
    /// Any item dragged from SHOP to MAIN fails the last rule.
    /// </summary>
    private bool CheckForDrop(Item itemOnDrag, Inventory targetInv, Inventory originInv, Transform targetSlot)
    {
        if (targetInv == null)
            return false;

        // Items with a nonzero inventoryRows may go into a MAIN inventory only at one of its base
        // slots.
        if (itemOnDrag.inventoryRows != 0)
        {
            if (targetInv.inventoryType == Inventory.InventoryType.MAIN)
            {
                if (!targetInv.IsBaseSlot(targetSlot.gameObject))
                    return false;
            }
        }

        if (targetInv.inventoryType == Inventory.InventoryType.GLIDER_BODY)
        {
            if (itemOnDrag.itemType != ItemType.GLIDER_BODY)
                return false;
        }

        if (targetInv.inventoryType == Inventory.InventoryType.GLIDER_NET)
        {
            if (itemOnDrag.itemType != ItemType.GLIDER_NET)
                return false;
        }

        if (targetInv.inventoryType == Inventory.InventoryType.GLIDER_WING)
        {
            if (itemOnDrag.itemType != ItemType.GLIDER_WING)
                return false;
        }

        if (targetInv.inventoryType == Inventory.InventoryType.AMELIA)
        {
            if (!IsForAmelia(itemOnDrag))
                return false;
        }

        if (targetInv.inventoryType == Inventory.InventoryType.FRANCISCO)
        {
            if (!IsForFrancisco(itemOnDrag))
                return false;
        }

        // Together with the next rule, this lets items move only from shop to shop or between
        // non-shop inventories.
        if (targetInv.inventoryType == Inventory.InventoryType.SHOP && originInv.inventoryType != Inventory.InventoryType.SHOP)
        {
            return false;
        }

        if (targetInv.inventoryType != Inventory.InventoryType.SHOP && originInv.inventoryType == Inventory.InventoryType.SHOP)
        {
            return false;
        }

        return true;
    }

    private bool IsForAmelia(Item item)
    {
        // EQUIPMENT_ALL items are accepted here as well as Amelia's own type; IsForFrancisco
        // follows the same pattern.
        if (item.itemType != ItemType.EQUIPMENT_AMELIA && item.itemType != ItemType.EQUIPMENT_ALL)
        {
            return false;
        }

        return true;
    }

    private bool IsForFrancisco(Item item)
    {
        if (item.itemType != ItemType.EQUIPMENT_FRANIS && item.itemType != ItemType.EQUIPMENT_ALL)
        {
            return false;
        }

        return true;
    }

    private void SetToNewSlot(Transform itemTransform, Transform slot, Item myItem, Inventory oldInv, Inventory newInv)
    {
        SetItemToNewParent(itemTransform, slot);

        // Across inventories, the item is added to the target first and then removed from the
        // source. Within one inventory, MoveItem updates the slot in place.
        if (oldInv != newInv)
        {
            newInv.addItem(myItem, slot.gameObject);
            oldInv.deleteItem(myItem, oldSlot);
        }
        else
        {
            newInv.MoveItem(oldSlot, slot.gameObject);
        }
    }

    /// <summary>
    /// A is the dragged item and goes to targetSlotA, the target item's slot; B is the target item
    /// and goes to targetSlotB, the drag's old slot.
    /// </summary>
    private void SwitchItems(Transform itemTransA, Transform itemTransB, Transform targetSlotA, Transform targetSlotB, Item itemA, Item itemB, Inventory oldInv, Inventory newInv)
    {
        //switch parent
        itemTransB.SetParent(transform);

        // Across inventories, each item is removed from the slot it occupied before it is added to
        // the other one, and the receiving inventory raises its new-item alert.
        if (oldInv != newInv)
        {
            //delete items in inventories
            oldInv.deleteItem(itemA, targetSlotB.gameObject);
            newInv.deleteItem(itemB, targetSlotA.gameObject);
            //add items in inventories
            newInv.addItem(itemA, targetSlotA.gameObject);
            oldInv.addItem(itemB, targetSlotB.gameObject);
            //new item alert
            newInv.newItemAlert();

        }
        else
        {
            newInv.SwitchItems(targetSlotA.gameObject, targetSlotB.gameObject);

        }

        //after switch them, we transform parent
        SetItemToNewParent(itemTransA, targetSlotA);
        SetItemToNewParent(itemTransB, targetSlotB);
    }

    private void SetItemToNewParent(Transform itemTrans, Transform newParent)
    {
        itemTrans.SetParent(newParent);

        RectTransform itemRectTrans = itemTrans.GetComponent<RectTransform>();
        // Zeroing the local position puts the item on the slot's pivot.
        itemRectTrans.localPosition = Vector3.zero;
    }

    private void ResetToOldSlot()
    {
        // Returns the item from the drag container to the slot recorded at the press and recenters
        // it.
        transform.SetParent(oldSlot.transform);
        rectTransform.localPosition = Vector3.zero;
    }




}
