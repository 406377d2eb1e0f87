/// <summary>
/// Item subtypes (type and sub bits of an item id) that ConfirmUi names.
/// </summary>
public enum ItemType
{
    RING_GW = 0x70100000,
}
