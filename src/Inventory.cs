using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fixed number of slots. An item stacks onto the slot whose top item has its Name, else it takes
/// the first empty slot.
/// </summary>
public class Inventory : MonoBehaviour
{
    [SerializeField] private int _slotCount = 9;

    private List<InventorySlot> mSlots = new List<InventorySlot>();

    public event EventHandler<InventoryEventArgs> ItemAdded;
    public event EventHandler<InventoryEventArgs> ItemRemoved;

    void Awake()
    {
        for (int i = 0; i < _slotCount; i++)
        {
            mSlots.Add(new InventorySlot(i));
        }
    }

    private InventorySlot FindSlot(InventoryItemBase item)
    {
        InventorySlot slot = mSlots.Find(s => s.IsStackable(item));

        return slot ?? mSlots.Find(s => s.IsEmpty);
    }

    public void AddItem(InventoryItemBase item)
    {
        InventorySlot slot = FindSlot(item);

        // A full inventory leaves the item where it is.
        if (slot == null)
        {
            return;
        }

        slot.AddItem(item);
        item.gameObject.SetActive(false);

        ItemAdded?.Invoke(this, new InventoryEventArgs(item));
    }

    public void RemoveItem(InventoryItemBase item)
    {
        if (item.Slot != null && item.Slot.Remove(item))
        {
            ItemRemoved?.Invoke(this, new InventoryEventArgs(item));
        }
    }
}
