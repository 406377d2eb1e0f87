/// <summary>Task condition types (TaskManager.CompleteTask's second argument, as TaskExecute takes it).</summary>
public static class ID_NUMBER
{
    public const int ID_NUMBER_8 = TaskManager.TARGET_TYPE_DRESS;
}
