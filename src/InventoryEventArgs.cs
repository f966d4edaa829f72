/*
 * Event data that carries the inventory item an inventory event concerns.
 */
using System;

public class InventoryEventArgs : EventArgs
{
    public InventoryEventArgs(InventoryItemBase item)
    {
        Item = item;
    }

    public InventoryItemBase Item;
}
