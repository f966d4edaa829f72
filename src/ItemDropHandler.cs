/*
 * Removes the dragged icon's item from the inventory and calls that item's OnDrop when the drop
 * lands outside this panel's rectangle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDropHandler : MonoBehaviour, IDropHandler
{
    public Inventory _Inventory;
    public void OnDrop(PointerEventData eventData)
    {
        // A drop released inside this RectTransform does nothing.
        if (!RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, Input.mousePosition))
        {
            InventoryItemBase item = eventData.pointerDrag.gameObject.GetComponent<ItemDragHandler>().Item;
            // A dragged icon with no item assigned is skipped.
            if (item != null)
            {
                _Inventory.RemoveItem(item);
                item.OnDrop();
            }
        }
    }
}
