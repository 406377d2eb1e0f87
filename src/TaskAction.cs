/// <summary>
/// Replies of the task requests "at": cmd 1 the player's task data at login (TaskManager.TaskDataRec), cmd 3 a
/// completed task's reward (TaskManager.TaskCommit).
/// </summary>
public class TaskAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        switch (json.GetSend<string>("cmd"))
        {
            case "1":
                TaskManager.TaskDataRec(json);
                break;
            case "3":
                TaskManager.TaskCommit(json);
                break;
        }
    }
}
