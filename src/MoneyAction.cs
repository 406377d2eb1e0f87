/*
 * Keeps the player's money and VIP data in step with server replies and pages through VIP
 * description messages. DoSuccess overwrites both balances from string fields, then calls ChkVIP.
 * ChkVIP, which PayAction also calls, copies VIP values from "upda" and raises an alert when the
 * VIP level changes. ShowVIPDes, DownVIP and PreVIP share the static index nowVIPDes into
 * vipDesMsgArr: forward adds one, back subtracts one, and each redisplays.
 */
using System.Collections;
using UnityEngine;

public class MoneyAction : AbstractBaseAction
{
	public MoneyAction ()
	{
	}

	public static int nowVIPDes = 0;

	public override void DoSuccess (JSONObject json)
	{
        DataFactory.MyUserData.rmbMoney = CommonUtils.ParseInt(json.GetRecd<string>("rmb"));
        DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt(json.GetRecd<string>("gm"));
        ChkVIP(json);
	}

	public static void ChkVIP (JSONObject json)
	{
		if (json.RecdHasKey ("upda")) {
			var updaTt = json.GetRecd<Hashtable> ("upda");
			
			// The level is read before and after the three writes, so only a write that changes
			// vipLvl raises the alert.
			var oldVip = DataFactory.MyUserData.vipLvl;
			
			DataFactory.MyUserData.vipVal = CommonUtils.GetVal<int> (updaTt, "vipv");	
			DataFactory.MyUserData.vipTestLvl = CommonUtils.GetVal<int> (updaTt, "viptl");	
			DataFactory.MyUserData.vipTestExpire = CommonUtils.GetVal<string> (updaTt, "vipte");	
			
			var newVip = DataFactory.MyUserData.vipLvl;

            if (newVip != oldVip)
            {
                MsgConfirmUI.i.Alert(
                    MsgConfirmUI.DOUBLE_BTN,
                    new OkFunction(ShowVIPDes),
                    newVip,
                    null,
                    null,
                    "10178",
                    new string[] { newVip.ToString(), MsgManager.GetMsgContent(vipDesMsgArr[newVip]) });
            }
            ParkMgr.i.UpdIVipLv();
            ShopUi.iUpdVipLv();
			// The key is checked and read on "upda".
			if (updaTt != null && updaTt.ContainsKey ("mp")) {
                DataFactory.MyUserData.maxPower = CommonUtils.GetVal<int>(updaTt, "mp");
			}
		}
	}

    private static string[] vipDesMsgArr = new string[] { "10179", "10172", "10173", "10174", "10175", "10176", "10177" };

    public static void DownVIP(object param) {
        nowVIPDes++;
        ShowVIPDes(nowVIPDes);
    }

	public static void ShowVIPDes (object param)
	{
        nowVIPDes = (int)param;
        
        // The last index, 6, shows a single confirm with back only; 2 to 5 offer forward and back;
        // 0 and 1 offer forward only. From 1, forward moves to 2, which gains a back button.
        if (nowVIPDes >= vipDesMsgArr.Length-1)
        {
            MsgConfirmUI.i.Alert(
                MsgConfirmUI.GOT_PACK,//确认 
                null,
                new CancelFunction(PreVIP),
                vipDesMsgArr[nowVIPDes]
                );
        }
        else if (nowVIPDes > 1)
        {
            MsgConfirmUI.i.Alert(
                MsgConfirmUI.DOUBLE_BTN,
                new OkFunction(DownVIP),
                new CancelFunction(PreVIP),
                vipDesMsgArr[nowVIPDes]
                );
        }
        else
        {
            MsgConfirmUI.i.Alert(
                MsgConfirmUI.OUBTN,
                new OkFunction(DownVIP),
                null,
                vipDesMsgArr[nowVIPDes]
                );
        }
	}

	public static void PreVIP (object param)
	{
        nowVIPDes--;
        ShowVIPDes(nowVIPDes);
	}
}
