/*
 * An inventory item that carries a food amount and destroys its own object when used.
 */
using UnityEngine;

public class Food : InventoryItemBase
{

    public int FoodPoints = 20;

    public override void OnUse()
    {
        Destroy(gameObject);
    }
}
