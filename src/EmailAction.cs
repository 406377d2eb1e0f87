/// <summary>
/// 邮件
/// </summary>
public class EmailAction : AbstractBaseAction
{
    #region 公共
    public EmailAction()
    { }

    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        // Every successful mail reply is passed unchanged to EmailMng.MsgExec.
        EmailMng.i.MsgExec(json);
    }

    public override void DoFail(JSONObject json)
    {
		// Only a failed cmd "2" with "rt" equal to "1" is handled: the alert shows the visited
		// user's nickname, and the reply still goes through MsgExec. Other failures do nothing
		// here, and base.DoFail is not called.
		string sendCmd = json.GetSend<string>("cmd");
        switch (sendCmd) {
            case "2":
                string resultType = json.GetRecd<string>("rt");
                switch (resultType) {
                    case "1":  // 对方发送邮件数已超过20封
                        MsgConfirmUI.i.Alert("10092", DataFactory.GetData<UserData>(DataFactory.VisitUserId).NickName);
                        EmailMng.i.MsgExec(json);
                        break;
                }
				break;
		}
	}
    #endregion
}
