/// <summary>
/// Forwards care-machine server replies, after the base handling, to CareRobotMgr's success or
/// failure handler.
/// </summary>
public class CareMachineAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        CareRobotMgr.i.DealGameRS(json);
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        CareRobotMgr.i.DealFailRS(json);
    }
}
