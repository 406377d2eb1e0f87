/*
 * For cmd 1, the received reward id is looked up in RwdMng, and its type picks what to apply: 1
 * and 2 set money from "md", 3 sets experience plus a level-up when the level changed, and 4 adds
 * a bag item. RwdUI refreshes afterwards if it is open.
 */
using System.Collections;

public class RwdAction : AbstractBaseAction {
	public RwdAction ()
	{
	}
	
	public override void DoProcess (JSONObject jo)
	{
		base.DoProcess(jo);
		string cmd = jo.GetSend<string>("cmd");
		switch (cmd) { 
		case "1":
			var recvedRwdId = CommonUtils.ParseInt(jo.GetRecd<string>("r_i"));
			RwdXMLData recvedRwd = RwdMng.GetData(recvedRwdId);
			switch (recvedRwd.type) { 
			case 1:
			case 2:
				var moneyTable = jo.GetRecd<Hashtable>("md");
				// The "md" values are cast to string before parsing.
				DataFactory.MyUserData.rmbMoney = CommonUtils.ParseInt((string)moneyTable["rmb"]);
				DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt((string)moneyTable["gm"]);
				break;
			case 3:
				DataFactory.MyUserData.exp = CommonUtils.ParseInt (jo.GetRecd<string>("exp"));
				
				// level
				int currLvl = CommonUtils.ParseInt(jo.GetRecd<string>("lvl"));
				if (currLvl != DataFactory.MyUserData.level) {
					ExpAction.LevelUp (currLvl, 0);
				}
				break;
			case 4:
				var sid = jo.GetRecd<string>("i");
				var bagIdx = jo.GetRecd<string>("idx");
				BagMgr.i.AddItem (sid, bagIdx);
				break;
			}
			if (RwdUI.IsOpen) {
				RwdUI.i.FreshItem (jo);
			}
			break;
		}
	}
}
