/// <summary>
/// After the base handling, a sent cmd of "1" passes the JSON to WorldMsgMng for parsing.
/// </summary>
public class WorldMsgAction : AbstractBaseAction
{
	public WorldMsgAction()
	{
	}

	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		string a = json.GetSend<string>("cmd");
		if (a != null)
		{
			if (a == "1")
			{
				WorldMsgMng.i.ParseData(json);
			}
		}
	}
}
