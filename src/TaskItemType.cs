/// <summary>
/// Task target types reported by bag actions: placing decorations and using power items.
/// </summary>
public class TaskItemType
{
    public const int DEC = TaskManager.TARGET_TYPE_PAINT;
    public const int FEED = TaskManager.TARGET_TYPE_POWER;
}
