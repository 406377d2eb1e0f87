/// <summary>
/// Replies of the activities of ActivityMgr: module "register" (1 state, 2 claim a reward, 3 sign in) and
/// "rechargeaward" (1 state, 2 claim a reward).
/// </summary>
public class ActivityAction : AbstractBaseAction
{
	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		string cmd = json.GetSend<string>("cmd");
		if (json.GetSend<string>("m") == "register")
		{
			switch (cmd)
			{
				case "1": ActivityMgr.i.ParseRegisterRefrashData(json); break;
				case "2": ActivityMgr.i.ParseRegisterAwardData(json); break;
				case "3": ActivityMgr.i.ParseRegisterData(json); break;
			}
		}
		else
		{
			switch (cmd)
			{
				case "1": ActivityMgr.i.ParseRechargeRefrashData(json); break;
				case "2": ActivityMgr.i.ParseRechargeAwardData(json); break;
			}
		}
	}
}
