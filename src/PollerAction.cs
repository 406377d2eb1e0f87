/// <summary>
/// When a poll reply carries "cd", its date is parsed; if its day of month differs from
/// LoginTime's, it is stored as LoginTime and Global.i.ChgDay runs.
/// </summary>
public class PollerAction : AbstractBaseAction
{
	public PollerAction ()
	{
	}
	
	public override void DoSuccess (JSONObject json)
	{
		base.DoSuccess (json);
		if (json.RecdHasKey ("cd")) {
			var cd = json.GetRecd<string> ("cd");
			var time = CommonUtils.DateParse (cd);
			if (time.Day != DataFactory.MyUserData.LoginTime.Day) {
				DataFactory.MyUserData.LoginTime = time;
				Global.i.ChgDay();
			}
		}
	}
}
