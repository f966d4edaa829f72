/*
 * An inventory item that carries a heal amount and destroys its own object when used.
 */
using UnityEngine;

public class FirstAid : InventoryItemBase
{
    public int HealthPoints = 20;

    public override void OnUse()
    {
        Destroy(gameObject);
    }
}
