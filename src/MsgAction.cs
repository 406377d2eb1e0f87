/*
 * Only replies whose "rm" is "0" are handled. The sent "gt" adds one step before the reply goes to
 * MsgManager: 1 notifies the achievement manager about the sent uid, and 2 updates gifts.
 */
using UnityEngine;

public class MsgAction : AbstractBaseAction
{

	public MsgAction ()
	{
	}

	public override void DoProcess (JSONObject respData)
	{
		var op = respData.GetRecd <string>("rm");
		switch (op) { 
		case "0":
			this.MsgSuccess (respData);
			break;
	    default:
            break;
		}
	}
 
	/// <summary>
	/// success
	/// </summary>
	private void MsgSuccess (JSONObject respData)
	{
		var getType = respData.GetSend <string>("gt");
		var sendUid = respData.GetSend <string>("u");

		switch (getType) {
		case "1":
			AchieveManager.SendGetMsg(sendUid);
			break;
		case "2":
			GiftManager.i.UpdatePerMin();
			break;
		}

		MsgManager.Instance.DoProcess(respData);
	}

}
