/*
 * Fills the per-type family message lists in FMainPageMgr from server replies and refreshes the
 * page when it is showing that type. cmd "1" appends an older page, cmd "4" puts new messages at
 * the front, and cmd "2" asks the page to fetch new messages at once. ParseTable builds one
 * FMsgInfo and turns type 2 messages, which carry a template id plus arguments, into text.
 */
using System;
using System.Collections;

public class FamilyMsgAction : AbstractBaseAction {
	
	/// <summary>
	/// 交互成功
	/// </summary>
	/// <param name="json">Resp data.</param>
	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		string cmd = json.GetSend<string>("cmd");
		int type = json.GetSend<int>("type");
		switch (cmd) {
            case  "1":
				System.Collections.ArrayList list = json.GetRecd<System.Collections.ArrayList>("familyMsgData");
                
				string gm_c = json.GetRecd<string>("g_c");
				// The reply's "g_c" is kept as the old marker for this type. gmtCreateDic is set
				// only while it is still empty, using the first parsed message's time.
				FMainPageMgr.i.oldGmtCreateDic[type] = gm_c;
				foreach (Hashtable table in list)
				{
					FMsgInfo info = ParseTable(table);
					FMainPageMgr.i.dataDic[type].Add(info);
					if (string.IsNullOrEmpty(FMainPageMgr.i.gmtCreateDic[type])){
						FMainPageMgr.i.gmtCreateDic[type] = info.time;
					}
				}
				// Checks this page's size, so the list ends when a page brings fewer than 20.
				if (list.Count < 20){
					FMainPageMgr.i.endDic[type] = true;
				}
				if (FMainPageUI.i.isAct && type == FMainPageMgr.i.type){
					FMainPageUI.i.FreshPageUI(type);
				}
				break;
			
            case "4":
				System.Collections.ArrayList list4 = json.GetRecd<System.Collections.ArrayList>("familyMsgData");
				foreach (Hashtable table in list4)
				{
					FMsgInfo info = ParseTable(table);
					// Each message is inserted at index 0, so the last one in the reply ends up
					// first, and its time becomes the stored gmtCreateDic value.
					FMainPageMgr.i.dataDic[type].Insert(0, info);
					FMainPageMgr.i.gmtCreateDic[type] = info.time;
				}
				if (FMainPageUI.i.isAct && type == FMainPageMgr.i.type){
					FMainPageUI.i.FreshPageUI(type);
				}
				break;
			
            case "2":
				if (FMainPageUI.i != null) {
					FMainPageUI.i.GetNewMsgNow();
				}
				break;
		}
	}
	
	/// <summary>
	/// 交互失败
	/// </summary>
	/// <param name="json">Resp data.</param>
	public override void DoFail(JSONObject json)
	{
		base.DoFail(json);
	}
	
	
	public static FMsgInfo ParseTable(Hashtable table)
	{
		FMsgInfo info = new FMsgInfo ();
		
		info.userId = CommonUtils.GetVal<string>(table, "user_id");
		info.name = CommonUtils.GetVal<string>(table, "nick_name");
		info.name = CommonUtils.Base64Decode(info.name);
		info.time = CommonUtils.GetVal<string>(table, "g_c");
		info.content = CommonUtils.GetVal<string>(table, "content");
		info.content = CommonUtils.Base64Decode(info.content);
		info.headURL = "img/" + info.userId + ".jpg";
		// img_ver is optional; without it, imgVer keeps its default.
		if (table.ContainsKey("img_ver")) {
			info.imgVer = CommonUtils.GetVal<int>(table, "img_ver");
		}
		info.type = CommonUtils.GetVal<int>(table, "type");
		// Type 2 content has the form "id|arg1&arg2": the part before "|" picks a template from
		// MsgManager, and the parts after it, split on "&", fill its placeholders. For example,
		// "m|a&b" gives the template for m formatted with a and b.
		if (info.type == 2) {
			string[] strs = info.content.Split('|');
			string msgId = strs[0];
			string[] args = strs[1].Split('&');
			info.content = string.Format(MsgManager.GetMsgContent(msgId), args);
		}
		
		return info;
	}
}
