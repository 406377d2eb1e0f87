/*
 * Stores family member data from server replies in FamilyMembersMgr and on the local user,
 * choosing by the sent "cmd". Member list replies go to ParseList under key 105 or 106, which
 * merges them into a map by user id and rebuilds the matching list used by open member screens. A
 * reply about the player's own record replaces FamilyMgr.selfInfo, and a successful application
 * records the family id with post 106.
 */
using System.Collections;
using System.Collections.Generic;

public class FamilyPeopleAction : AbstractBaseAction {
	
	/// <summary>
	/// 交互成功
	/// </summary>
	/// <param name="json">Resp data.</param>
	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		string cmd = json.GetSend<string>("cmd");
		string userId = json.GetSend<string>("t_user_id");
		switch (cmd) {
            case  "1":
				// Only a reply for the player's own id replaces selfInfo; a record for any other
				// user is dropped here.
				if (!string.IsNullOrEmpty(userId) && userId == DataFactory.MyUserId){
					Hashtable table = json.GetRecd<Hashtable>("familyPeopleData");
					FamilyMgr.i.selfInfo = ParseTable(table);
					if (FMainPageUI.i.isAct) {
						FMainPageUI.i.FreshSelfJuanXian();
					}
				}
				break;
			
            case  "4":
				System.Collections.ArrayList list = json.GetRecd<System.Collections.ArrayList>("familyPeopleData");
				// A missing or empty list returns early, so the stored members and screens stay as
				// they were.
				if (list == null || list.Count == 0){
					return;
				}
                
				ParseList(105, list);
				break;
			
            case  "7":
				System.Collections.ArrayList list2 = json.GetRecd<System.Collections.ArrayList>("familyPeopleData");
				if (list2 == null || list2.Count == 0){
					return;
				}
                
				ParseList(106, list2);
				break;
			
            case  "2":
				int familyId = json.GetSend<int>("id");
				DataFactory.MyUserData.family_id = familyId;
				DataFactory.MyUserData.family_post = 106;
				if (HomePageUI.i.isAct) {
					HomePageUI.i.ShowTiShi(LocalLang.FAMILY_APPLY_SUC);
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
		string cmd = json.GetSend<string>("cmd");
		switch (cmd) {
            case  "2":
				if (HomePageUI.i.isAct) {
					HomePageUI.i.ShowTiShi(LocalLang.FAMILY_APPLY_FAILED);
				}
				break;
		}
	}
	
	public static void ParseList(int type, System.Collections.ArrayList list)
	{
		// Members are upserted by user id, so a repeated id replaces the older record and no one
		// is removed. Any type other than 106 is stored under 105.
		foreach (Hashtable table in list)
		{
			FamilyPerson info = ParseTable(table);
			if (type == 106){
				FamilyMembersMgr.i.fmembersDic[106][info.t_userid] = info;
			}else{
				FamilyMembersMgr.i.fmembersDic[105][info.t_userid] = info;
			}
		}
		
		// The list is rebuilt from the whole map, not just this batch, in the map's enumeration
		// order.
		if (type == 106){
			FamilyMembersMgr.i.currentListDic[106].Clear();
			foreach (System.Collections.Generic.KeyValuePair<string, FamilyPerson> pair in FamilyMembersMgr.i.fmembersDic[106]){
				FamilyMembersMgr.i.currentListDic[106].Add(pair.Value);
			}
		}else{
			FamilyMembersMgr.i.currentListDic[105].Clear();
			foreach (System.Collections.Generic.KeyValuePair<string, FamilyPerson> pair in FamilyMembersMgr.i.fmembersDic[105]){
				FamilyMembersMgr.i.currentListDic[105].Add(pair.Value);
			}
		}
		
		if (FMembermgrUI.i != null && FMembermgrUI.i.isAct){
			FMembermgrUI.i.FreshUI();
		}
		if (FMemberLookUI.i != null && FMemberLookUI.i.isAct){
			FMemberLookUI.i.FreshUI();
		}
	}
	
	public static FamilyPerson ParseTable(Hashtable table)
	{
		FamilyPerson info = new FamilyPerson ();
		
		info.f_id = CommonUtils.GetVal<int>(table, "id");
		info.f_name = CommonUtils.GetVal<string>(table, "name");
		info.f_name = CommonUtils.Base64Decode(info.f_name);
		
		info.t_juanxian = CommonUtils.GetVal<int>(table, "contribution");
		info.t_lv = CommonUtils.GetVal<int>(table, "level");
		info.t_lineState = CommonUtils.GetVal<bool>(table, "lineState");
		info.t_userid = CommonUtils.GetVal<string>(table, "user_id");
		info.t_post = CommonUtils.GetVal<int>(table, "post");
		// The display name is read from the "nikename" key and Base64 decoded, like the family
		// name.
		info.t_name = CommonUtils.GetVal<string>(table, "nikename");
		info.t_name = CommonUtils.Base64Decode(info.t_name);
		
		return info;
	}
}
