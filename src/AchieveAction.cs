/// <summary>
/// 操作服务器通知 - 成就
/// </summary>
public class AchieveAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        // Base success handling runs first, then AchieveManager receives the same JSON.
        base.DoSuccess(json);
        AchieveManager.DoProccess(json);
    }
}
