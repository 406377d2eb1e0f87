/// <summary>
/// Task target kinds that are not counters: ITEM is met by having the item in the bag.
/// </summary>
public enum TargetType
{
    ITEM = 36,
}
