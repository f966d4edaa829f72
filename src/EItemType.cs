/// <summary>
/// The kinds of item: consumables are used up, equipment is held.
/// </summary>
public enum EItemType
{
    Default,
    Consumable,
    Equipment
}
