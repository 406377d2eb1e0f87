/*
 * Handles replies to payment requests, and PayOK sends a notify request. DoSuccess sets
 * DarkUi.i.isAct to false, then the sent "cmd" picks the channel. Some channels hand order data to
 * native code; others update money or VIP values or drop a locally saved pending payment keyed by
 * the sent json_str. Afterwards any "md" money table and ChkVIP are applied. DoFail alerts or
 * drops the saved record depending on the reply's "rs", and IsBone, IsPayItem and IsBoneToMoney
 * classify items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PayAction: AbstractBaseAction {
	public PayAction ()
	{
	}

    public static void PayOK(object param) { 
        JSONObject json = new JSONObject ();

		json.Add ("m", "am");
		json.Add ("cmd", "1");//提示通知支付

		GameUtils.SendMsg (json);
    }
	
	public override void DoSuccess (JSONObject json)
	{
        DarkUi.i.isAct = false;
		base.DoSuccess (json);

		string cmd = null;
		if (json.SendHasKey ("cmd")) {
			cmd = json.GetSend<string> ("cmd");
		}

		// A request without a cmd, or with an empty one, skips every step below, including the
		// money and VIP updates.
		if (CommonUtils.IsEmpty (cmd)) {
			return;
		}

        string rs = null;
        string jsonStr = null;
        if (json.RecdHasKey("rs")) {
			rs = json.GetRecd<string>("rs");
		}
		
		switch (cmd) {
            case "4":
                ShopItem shopItem = json.GetSend<ShopItem>("ShopItem");

                var payData = json.GetRecd<string>("ylprd");
                payData = CommonUtils.URLDecode(payData);

                var orderId = json.GetRecd<string>("ymoi");
                var orderTime = json.GetRecd<string>("ymot");

                // The order id and time stay in the static fields until the next cmd 4 reply
                // replaces them; the return skips the money and VIP updates.
                nowOrderId = orderId;
                nowOrderTime = orderTime;

                Debug.Log("data = " + payData);
                Debug.Log("orderId = " + orderId);
                Debug.Log("orderTime = " + orderTime);

                Native.i.CallNative("pay", payData, orderId, orderTime);
				return;
			case "yl"://银联
				if (json.RecdHasKey("upda")) {
					var updaTt = json.GetRecd<Hashtable>("upda");
					DataFactory.MyUserData.vipVal = CommonUtils.GetVal <int>(updaTt, "vipv");	
					DataFactory.MyUserData.maxPower = CommonUtils.GetVal <int>(updaTt, "mp");
				}
				break;
		case "facebook":
		case "17vee":
			DataFactory.MyUserData.rmbMoney = CommonUtils.ParseInt(json.GetRecd<string>("rmb"));
			DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt(json.GetRecd<string>("gm"));
			NoticeUi.iNote(MsgManager.GetMsgContent("10034"));
			break;
		case "5":
			ShopItem shopItemOppo = json.GetSend<ShopItem>("ShopItem");
			var orderIdOppo = json.GetRecd<string>("order_id");
			var urlOppo = UrlMgr.server + "oppo/oppopay.php";
			var prductDesOppo = shopItemOppo.std.des;
			var prductMamOppo = shopItemOppo.std.name;
			var amountOppo = shopItemOppo.std.amount;

			Debug.Log("orderID &&&&&&&& " + orderIdOppo);
			Debug.Log("url &&&&&&&& " + urlOppo);
			Debug.Log("prduce &&&&&&&& " + prductDesOppo);
			Debug.Log("name &&&&&&&& " + prductMamOppo);
			Debug.Log("amount &&&&&&&& " + amountOppo);
			 

			Native.i.DoOppoBuy(amountOppo, urlOppo, orderIdOppo, prductDesOppo, prductMamOppo, "1", "1");
			break;

		case "1":
			// Only rs "2" acts: it alerts with the item's name and checks VIP. It removes the
			// saved record only when the request carried pay_plat, as RemovePayRecode does.
			switch (rs) { 
				case "2"://金币
					var sid = json.GetRecd<string>("i");
					var item = ItemMgr.i[sid];
					MsgConfirmUI.i.Alert ("10028", new string[] {item.name});
                        MoneyAction.ChkVIP(json);
                        if (json.SendHasKey("pay_plat"))
                        {
                            jsonStr = json.GetSend<string>("json_str");
                            PayFileOpt.i.Remove("iPhone", jsonStr);
                            PayFileOpt.i.SaveFileOpt();
                        }
					break;
			}
			break;
		case "gg":
			Debug.Log("gg pay add bone success : " + json.ToString());
                jsonStr = json.GetSend<string>("json_str");

				PayFileOpt.i.Remove("android", jsonStr);
				PayFileOpt.i.SaveGGOpt();

				Native.i.CallNative("PaySuccess", new string[]{json.GetSend<string>("pm")});
			break;
		case "kr":
			jsonStr = json.GetSend<string>("json_str");
			PayFileOpt.i.Remove("kr", jsonStr);
			PayFileOpt.i.SaveKROpt();
			break;
		case "qq":
			var req_type = json.GetSend<string>("req_type");
			switch (req_type) {
			case "1":
				NoticeUi.iNote(LocalLang.Market.SUCC_BUY);
				break;
			}
			break;
		}

		// "md" is read only when present; ChkVIP then runs for every cmd that reached this point.
		if (json.RecdHasKey ("md")) {
			var moneyTable = json.GetRecd<Hashtable> ("md");
            DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(moneyTable, "rmb");
            DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt(json.GetRecd<string>("gm"));
		}

		MoneyAction.ChkVIP (json);
	}

    private void RemovePayRecode(JSONObject json)
    {
        if (json.SendHasKey("pay_plat"))
        {
            var jsonStr = json.GetSend<string>("json_str");
            PayFileOpt.i.Remove("iPhone", jsonStr);
            PayFileOpt.i.SaveFileOpt();
        }
    }

  
	public override void DoFail (JSONObject json)
	{
        DarkUi.i.isAct = false;
		base.DoFail (json);

		string rs = json.GetRecd<string> ("rs");

		// Codes 3 to 6 show the same alert; 3 and 7 also drop the saved record, so 7 fails
		// silently and any other code does nothing.
		switch (rs) {
		
			case "3":
					MsgConfirmUI.i.Alert ("10029");
                    RemovePayRecode(json);
					break;
			case "5":
					MsgConfirmUI.i.Alert ("10029");
					break;
			case "6":
					MsgConfirmUI.i.Alert ("10029");
					break;
			case "4":
					MsgConfirmUI.i.Alert ("10029");
					break;
            case "7":
                RemovePayRecode(json);
                break;
				
		}
	}

    public static string nowOrderId = null;
    public static string nowOrderTime = null;
	//购买宝逗钱
	public static bool IsPayItem (BaseItem item)
	{
		// IsBone requires the card type and excludes the tool and tool-bag subtypes. The masked id
		// then splits bones: equal to CAT means IsBoneToMoney and anything else means IsPayItem,
		// so every bone is exactly one of the two.
		return IsBone (item) && (item.nId & StdItem.CARD_SUB) != StdItem.CAT;
	}
	
	public static bool IsBoneToMoney (BaseItem item)
	{
		return IsBone (item) && (item.nId & StdItem.CARD_SUB) == StdItem.CAT;
	}
	
	public static bool IsBone (BaseItem item)
	{
		return item.type == StdItem.CARD_TYPE && item.sub != StdItem.TOOL && item.sub != StdItem.TOOL_BAG;
	}
}
