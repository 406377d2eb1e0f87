//浇水动作
public class WateringAction : AbstractBaseAction
{
	public WateringAction()
	{
	}

	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
	}

	public override void DoFail(JSONObject json)
	{
		base.DoSuccess(json);
		// An "rt" code of 3, 4 or 5 shows its own alert message ID. Any other code, or a missing
		// key, shows nothing.
		if (json.RecdHasKey("rt"))
		{
			string a = json.GetRecd<string>("rt");
			if (a != null)
			{
				if (!(a == "3"))
				{
					if (!(a == "4"))
					{
						if (a == "5")
						{
							MsgConfirmUI.i.Alert("10238", new string[0]);
						}
					}
					else
					{
						MsgConfirmUI.i.Alert("10239", new string[0]);
					}
				}
				else
				{
					MsgConfirmUI.i.Alert("10240", new string[0]);
				}
			}
		}
	}
}
