/*
 * After base handling, each successful reply goes to NoticeUserMng with false as its flag.
 */
using UnityEngine;

public class NoticeUserAction : AbstractBaseAction
{

	public NoticeUserAction ()
	{
	}

    public override void DoSuccess(JSONObject json)
    {
		base.DoSuccess (json);
		NoticeUserMng.i.MsgExec(json, false);
    }
}
