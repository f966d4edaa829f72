using UnityEngine;

/// <summary>
/// An item that can be put into the Inventory, where it is out of the world (hidden).
/// </summary>
public class InventoryItemBase : InteractableItemBase
{
    public InventorySlot Slot { get; set; }

    /// <summary>
    /// The player holds the item, so it is back in view.
    /// </summary>
    public virtual void OnUse()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Dropped out of the inventory, the item is back in the world.
    /// </summary>
    public virtual void OnDrop()
    {
        gameObject.SetActive(true);
    }
}
