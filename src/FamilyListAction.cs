/*
 * Applies the results of family requests to FamilyMgr, StorageMgr and the local user, choosing by
 * the sent "cmd", and refreshes whichever family screens are active. Creating a family builds both
 * the family record and the player's own member record locally. List replies either replace the
 * player's own family record or append a page of families under the current key s_index. Upgrade
 * and donation replies copy the new family money from the reply. ParseFamilyTable turns one reply
 * table into a FamilyInfo, and PareseFamilyData batches those into familiesDic; failures only pick
 * a message for the open dialog.
 */
using System;
using System.Collections;

public class FamilyListAction : AbstractBaseAction {
	
	/// <summary>
	/// 交互成功
	/// </summary>
	/// <param name="json">Resp data.</param>
	public override void DoSuccess(JSONObject json)
	{
		base.DoSuccess(json);
		string cmd = json.GetSend<string>("cmd");
        // id is read from the request for every cmd, but only case "1" uses it.
        int id = json.GetSend<int>("id");
		switch (cmd){
            case  "2":
                // The reply holds only the new family's table, so the leader name, the member
                // count of 1 and the player's own FamilyPerson are filled in locally. The creator
                // gets post 100, the same value case "15" assigns to the transfer target.
                Hashtable table = json.GetRecd<Hashtable>("familyListData");
                FamilyMgr.i.self_familyInfo = ParseFamilyTable(table);
				FamilyMgr.i.self_familyInfo.f_leaderName = DataFactory.MyUserData.NickName;
                FamilyMgr.i.self_familyInfo.f_num = 1;

                DataFactory.MyUserData.family_id = FamilyMgr.i.self_familyInfo.f_id;
                DataFactory.MyUserData.family_post = 100;
				// The capacity under storage key 200 follows the family's storage level through
				// fStorageMaxDogs, so it is recomputed here, on refresh and when the storage level
				// rises.
				StorageMgr.i.storageMaxDogs[200] = 
                    StorageMgr.i.fStorageMaxDogs[FamilyMgr.i.self_familyInfo.f_storage_lv];

				FamilyMgr.i.selfInfo = new FamilyPerson();
				FamilyMgr.i.selfInfo.f_id = FamilyMgr.i.self_familyInfo.f_id;
				FamilyMgr.i.selfInfo.f_name = FamilyMgr.i.self_familyInfo.f_name;
				FamilyMgr.i.selfInfo.t_lv = DataFactory.MyUserData.level;
				FamilyMgr.i.selfInfo.t_juanxian = 0;
				FamilyMgr.i.selfInfo.t_post = 100;
				FamilyMgr.i.selfInfo.t_name = DataFactory.MyUserData.NickName;
				FamilyMgr.i.selfInfo.t_userid = DataFactory.MyUserId;

				FamilyHomePageUI.i.GC();
				FamilyUI.OpenUI();
				break;
			
            case  "1":
				System.Collections.ArrayList list6 = json.GetRecd<System.Collections.ArrayList>("familyListData");
				// An empty page marks the list under the current s_index as ended and makes sure
				// an empty list exists for that key before the screen refreshes.
				if (list6.Count == 0){
					FamilyMgr.i.familiesEndDic[FamilyMgr.i.s_index] = true;
					if (!FamilyMgr.i.familiesDic.ContainsKey(FamilyMgr.i.s_index)){
						FamilyMgr.i.familiesDic[FamilyMgr.i.s_index] = new System.Collections.Generic.List<FamilyInfo>();
					}
					if (HomePageUI.i != null && HomePageUI.i.isAct) {
                        HomePageUI.i.FreshUI();
					}
					
					return;
				}
                
				// A reply whose id matches the player's own family refreshes that family, and only
				// its first table is used. The device screen's data is rebuilt with GC and Init
				// before that screen redraws.
				if (id != 0 && id == DataFactory.MyUserData.family_id){
					FamilyMgr.i.self_familyInfo = ParseFamilyTable(list6[0] as System.Collections.Hashtable);
					StorageMgr.i.storageMaxDogs[200] = 
                        StorageMgr.i.fStorageMaxDogs[FamilyMgr.i.self_familyInfo.f_storage_lv];
					if (FMainPageUI.i != null && FMainPageUI.i.isAct) {
						FMainPageUI.i.FreshFamilyUI();
					}
					if (FJuanXianUI.i != null && FJuanXianUI.i.isAct) {
						FJuanXianUI.i.FreshUI();
					}
					if (FDeviceMgrUI.i != null && FDeviceMgrUI.i.isAct) {
						FDeviceMgrMsg.GC();
						FDeviceMgrMsg.i.Init();
						FDeviceMgrUI.i.FreshUI();
					}
                    
				} else {
					// Other replies are appended as a page. The returned index is the count before
					// appending (20 families already cached gives 20), and it is passed to
					// FreshUI.
					int currentIndex = PareseFamilyData(list6);
					if (HomePageUI.i.isAct) {
						HomePageUI.i.FreshUI(currentIndex);
					}
				}
				break;
			
            case "12":
				System.Collections.ArrayList list = json.GetRecd<System.Collections.ArrayList>("familyListData");
				PareseFamilyData(list);
				if (HomePageUI.i.isAct) {
					HomePageUI.i.FreshUI();
				}
				break;
			
            case  "3":
				// The dissolved family is cleared from the user by zeroing both the family id and
				// the post.
				DataFactory.MyUserData.family_id = 0;
				DataFactory.MyUserData.family_post = 0;
				FamilyUI.i.GC();
				NoticeUi.iNote(LocalLang.FAMILY_DISMISS_SUC);
				break;
			
            case  "6":
				if (FDelcareUI.i.isAct) {
					// The new text is taken from the dialog, not the reply, and only while the
					// dialog is active; if the dialog has closed, the local record keeps the old
					// text.
					FamilyMgr.i.self_familyInfo.f_declare = FDelcareUI.i.newContent;
					FDelcareUI.i.ShowTiShi(LocalLang.FAMILY_DEL_MODIFY_SUC);
				}
				break;
			
            case  "7":
				if (FDelcareUI.i.isAct) {
					FamilyMgr.i.self_familyInfo.f_bulletin = FDelcareUI.i.newContent;
					FDelcareUI.i.ShowTiShi(LocalLang.FAMILY_BUL_MODIFY_SUC);
				}
				break;
			
            case "8":
				System.Collections.Hashtable hashtable8 = json.GetRecd<System.Collections.Hashtable>("familyListData");
				// The family total comes from the reply, while the player's own contribution and
				// currency are adjusted by the sent amount: donating 30 adds 30 to t_juanxian and
				// takes 30 from rmbMoney.
				int money8 = CommonUtils.GetVal<int>(hashtable8, "money");
				int famsub = json.GetSend<int>("money");
				
				FamilyMgr.i.self_familyInfo.expire_time = CommonUtils.GetVal<string>(hashtable8, "expire_time");
                FamilyMgr.i.selfInfo.t_juanxian += famsub;
				FamilyMgr.i.self_familyInfo.f_money = money8;   		
				DataFactory.MyUserData.rmbMoney -= famsub;
				if (FJuanXianUI.i.isAct) {
					FJuanXianUI.i.ShowTipDlg(LocalLang.FAMILY_JUANXIAN_SUC + "," + LocalLang.FAMILY_SELF_JUANXIAN +
						FamilyMgr.i.selfInfo.t_juanxian);
					FJuanXianUI.i.FreshUI();
				}
				if (FMainPageUI.i.isAct) {
					FMainPageUI.i.FreshFamilyUI();
				}
				break;
			
            case  "9":
				// The level is raised locally and only the new money is read from the reply; cases
				// "10" and "11" follow the same pattern for the storage and shop levels.
				FamilyMgr.i.self_familyInfo.f_level++;
				System.Collections.Hashtable hashtable9 = json.GetRecd<System.Collections.Hashtable>("familyListData");
				int money9 = CommonUtils.GetVal<int>(hashtable9, "money");
				FamilyMgr.i.self_familyInfo.f_money = money9;
				
				if (FUpgradeUI.i.isAct) {
					FUpgradeUI.i.ShowTipDlg(LocalLang.FAMILY_UPLVL_SUC);
					FUpgradeUI.i.FreshUI();
				}
				break;
			case "10":
				// The store capacity under key 200 is recomputed from the new storage level.
				FamilyMgr.i.self_familyInfo.f_storage_lv++;
				StorageMgr.i.storageMaxDogs[200] = 
                    StorageMgr.i.fStorageMaxDogs[FamilyMgr.i.self_familyInfo.f_storage_lv];
				System.Collections.Hashtable hashtable10 = json.GetRecd<System.Collections.Hashtable>("familyListData");
				int money10 = CommonUtils.GetVal<int>(hashtable10, "money");
				FamilyMgr.i.self_familyInfo.f_money = money10;
				
				if (FUpgradeUI.i.isAct) {
					FUpgradeUI.i.ShowTipDlg(LocalLang.FAMILY_UPLVL_SUC);
					FUpgradeUI.i.FreshUI();
				}
				break;
			case "11":
				FamilyMgr.i.self_familyInfo.f_shop_lv++;
				System.Collections.Hashtable hashtable11 = json.GetRecd<System.Collections.Hashtable>("familyListData");
				int money11 = CommonUtils.GetVal<int>(hashtable11, "money");
				FamilyMgr.i.self_familyInfo.f_money = money11;
				
				if (FUpgradeUI.i.isAct) {
					FUpgradeUI.i.ShowTipDlg(LocalLang.FAMILY_UPLVL_SUC);
					FUpgradeUI.i.FreshUI();
				}
				break;
			case "15":
				string userId = json.GetSend<string>("t_user_id");
				string name = json.GetRecd<string>("nick_name");
                // The target's id and decoded name become the family's leader fields, and the
                // player's post becomes 105. When the 105 member map is non-empty, the target's
                // entry is set to 100 and the player's own entry to 105.
                FamilyMgr.i.self_familyInfo.f_leaderName = CommonUtils.Base64Decode(name);
				FamilyMgr.i.self_familyInfo.f_leaderId = userId;
				FamilyMgr.i.selfInfo.t_post = 105;
				if (FamilyMembersMgr.i.fmembersDic[105].Count != 0) {
					if (FamilyMembersMgr.i.fmembersDic[105].ContainsKey(userId)) {
						FamilyMembersMgr.i.fmembersDic[105][userId].t_post = 100;
					}
					if (FamilyMembersMgr.i.fmembersDic[105].ContainsKey(FamilyMgr.i.selfInfo.t_userid)) {
						FamilyMembersMgr.i.fmembersDic[105][FamilyMgr.i.selfInfo.t_userid].t_post = 105;
					}
				}
				
				FamilyAssignUI.i.ShowTipDlg(LocalLang.FAMILY_ZR_SUC);
				break;
            case "16":
                FamilyModifyName.i.ShowTipDlg(LocalLang.FAMILY_NAME_MODIFY_SUC);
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
				// A failed create drops the family record. A ret_type of "2" gives the name-exists
				// message, and every other value gives the generic failure text.
				FamilyMgr.i.self_familyInfo = null;
				string d = string.Empty;
				string s = json.GetRecd<string>("ret_type");
				switch (s)
				{
					case "2":
						d = LocalLang.FAMILY_NAME_EXITS;
						break;
				}
				
				if (string.IsNullOrEmpty(d)) {
					d = LocalLang.CONTROL_FAILED;
				}
				CreateFamilyUI.i.ShowTipDlg(d);
				break;
			
            case  "6":
				if (FDelcareUI.i.isAct){
					FDelcareUI.i.ShowTiShi(LocalLang.FAMILY_DEL_MODIFY_FAILED);
				}
				break;
			
            case  "7":
				if (FDelcareUI.i.isAct){
					FDelcareUI.i.ShowTiShi(LocalLang.FAMILY_BUL_MODIFY_FAILED);
				}
				break;
			
            case  "8":
				if (FJuanXianUI.i.isAct) {
					FJuanXianUI.i.ShowTipDlg(LocalLang.FAMILY_JUANXIAN_FAILED);
				}
				break;
			
            case  "9":
            case "10":
			case "11":
				if (FUpgradeUI.i.isAct) {
					FUpgradeUI.i.ShowTipDlg(LocalLang.FAMILY_UPLVL_FAILED);
				}
				break;
			case "15":
				string e = string.Empty;
				string w = json.GetRecd<string>("ret_type");
				switch (w) {
					case "7":
						e = LocalLang.FAMILY_NOT_HAVE_MEM;
						break;
				}
				if (string.IsNullOrEmpty(e)) {
					e = LocalLang.CONTROL_FAILED;
				}
				FamilyAssignUI.i.ShowTipDlg(e);
				break;
		}
	}
	
	/// <summary>
	/// The name, leader name, declaration and bulletin are Base64 decoded after reading. The head
	/// image path is built from the id, so id 7 gives "family_img/7.jpg", and f_fix is looked up in
	/// familyFixDic by the parsed level. f_num ends with the "people_cnt" value, since that read
	/// comes last.
	/// </summary>
	public static FamilyInfo ParseFamilyTable(Hashtable table)
	{
		FamilyInfo info = new FamilyInfo ();
		
		info.f_id = CommonUtils.GetVal<int>(table, "id");
		info.headURL = "family_img/" + info.f_id + ".jpg";
		info.imgVer = CommonUtils.GetVal<int>(table, "img_ver");
		info.f_name = CommonUtils.GetVal<string>(table, "name");
		info.f_name = CommonUtils.Base64Decode(info.f_name);
		info.f_level = CommonUtils.GetVal<int>(table, "level");
		info.f_fix = FamilyMgr.i.familyFixDic[info.f_level];
		info.f_money = CommonUtils.GetVal<int>(table, "money");
		info.f_leaderId = CommonUtils.GetVal<string>(table, "user_id");
		info.f_leaderName = CommonUtils.GetVal<string>(table, "nick_name");
		info.f_leaderName = CommonUtils.Base64Decode(info.f_leaderName);
		info.f_declare = CommonUtils.GetVal<string>(table, "declaration");
		info.f_declare = CommonUtils.Base64Decode(info.f_declare);
		info.f_bulletin = CommonUtils.GetVal<string>(table, "bulletin");
		info.f_bulletin = CommonUtils.Base64Decode(info.f_bulletin);
		info.f_num = CommonUtils.GetVal<int>(table, "num");
		info.f_pangming = CommonUtils.GetVal<int>(table, "pming");
		info.f_shop_lv = CommonUtils.GetVal<int>(table, "shop_lvl");
		info.f_storage_lv = CommonUtils.GetVal<int>(table, "store_lvl");
		info.device_store = CommonUtils.GetVal<string>(table, "store_vals");
		info.device_shop = CommonUtils.GetVal<string>(table, "shop_vals");
		info.expire_time = CommonUtils.GetVal<string>(table, "expire_time");
		info.f_num = CommonUtils.GetVal<int>(table, "people_cnt");
		
		return info;
	}
	
	/// <summary>
	/// All tables are parsed first, then appended to the list under s_index or stored as a new
	/// list. The returned index is where the new rows start, which is 0 for a new list. A page of
	/// fewer than 20 rows marks the list as ended only when s_index is a single space.
	/// </summary>
	public static int PareseFamilyData(System.Collections.ArrayList list)
	{
		int index = 0;
		System.Collections.Generic.List<FamilyInfo> tmplist = new System.Collections.Generic.List<FamilyInfo>();
		foreach (Hashtable table in list)
		{
			FamilyInfo info = ParseFamilyTable(table);
			tmplist.Add(info);
		}
		
		if (FamilyMgr.i.familiesDic.ContainsKey(FamilyMgr.i.s_index))
		{
			index = FamilyMgr.i.familiesDic[FamilyMgr.i.s_index].Count;
			FamilyMgr.i.familiesDic[FamilyMgr.i.s_index].AddRange(tmplist);
		} else{
			FamilyMgr.i.familiesDic[FamilyMgr.i.s_index] = tmplist;
		}
		
		if (FamilyMgr.i.s_index == " " && tmplist.Count < 20){
			FamilyMgr.i.familiesEndDic[" "] = true;
		}
		return index;
	}
}
