/// <summary>
/// For cmd 1, a reply with is_dirty "1" only shows an alert; otherwise msgtype picks which pending
/// UI action completes: adoption, gift email, name change or profile commit. For cmd 2, the reply's
/// url_params and itemid go to a native JS call. A failure shows an alert for cmd 1 and only logs
/// for cmd 2.
/// </summary>
public class QQAction : AbstractBaseAction
{
	public QQAction ()
	{
	}

	public override void DoSuccess (JSONObject json)
	{
		base.DoSuccess (json);
		string cmd = json.GetSend<string>("cmd");

		switch (cmd) {
			case "1":
				string msgtype = json.GetRecd<string>("msgtype");
				string isDirty = json.GetRecd<string>("is_dirty");
			
				if(isDirty == "1"){
					MsgConfirmUI.i.Alert("10289");

					return;
				}

				switch(msgtype){
					case "adoptmsg":
						Adopt.i.MakeSure(ConfirmUi.i.buyData.sId, ConfirmUi.i.boy.texture == ConfirmUi.i.boyOnTt, ConfirmUi.nickStr);
						break;
					case "sendemail":
						GiftUI.i.SendEmailMsg(GiftUI.i.giftData);
						break;					
					case "changename":
						InfoUi.i.changeName();
						break;
					case "allinfo":
						CenterUI.i.CommitInfo(true);
						break;
				}
				break;
			case "2":
				UnityEngine.Debug.Log("buygooods ok");
				Native.i.JSCall("buyitem", json.GetRecd<string>("url_params"), json.GetRecd<string>("itemid"));
			break;
		}

	}

	public override void DoFail (JSONObject json)
	{
		base.DoFail (json);
		string cmd = json.GetSend<string>("cmd");
		
		switch (cmd) {
		case "1":
			MsgConfirmUI.i.Alert(LocalLang.OPENQQ.SEN_WORD);
			break;
		case "2":
			UnityEngine.Debug.Log("buygooods fail");
			break;
		}
	}
}
