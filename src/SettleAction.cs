/// <summary>
/// Replies of module "st" (the tea party on a chair: 1 start, 3 collect, 4 a visited player's parties, 6 done at
/// once), handled by MoneyManager, which keeps the coin spots.
/// </summary>
public class SettleAction : AbstractBaseAction
{
	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		MoneyManager.Instance.RetSuccess(json);
	}

	public override void DoFail(JSONObject json)
	{
		base.DoFail(json);
		MoneyManager.Instance.RetFail(json);
	}
}
