/*
 * Moves a dragged inventory icon with the mouse and snaps it back to its parent's origin when the
 * drag ends. Drop handlers read the item it carries from Item.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public InventoryItemBase Item { get; set; }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.localPosition = new Vector3(0, 0, 0);
    }
}
