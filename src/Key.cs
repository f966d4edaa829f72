/*
 * An inventory item type with no behavior beyond the base.
 */
using UnityEngine;

public class Key : InventoryItemBase
{
}
