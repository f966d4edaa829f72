/*
 * An inventory item whose use passes straight through to the base OnUse behavior.
 */
using UnityEngine;

public class Gem : InventoryItemBase
{
    public override void OnUse()
    {
        base.OnUse();
    }
}
