/// <summary>
/// Shop item kinds (the type bits of an item id) that ConfirmUi treats apart.
/// </summary>
public enum KindType
{
    SERVICE = 0x00000000,
    RING = 0x70000000,
}
