/// <summary>Delays, in seconds, before a task counts as done (TaskManager.CompleteTask's first argument).</summary>
public static class TASK_CONDITION
{
    public const int TASK_CONDITION_2 = 2;
}
