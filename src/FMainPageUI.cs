using UnityEngine;
using System.Collections.Generic;
using System.Text;

/**********
*功能：家族主页: the family's info, my donation, the message board (FMainPageMgr) and the ways into the family
*screens. The screens not shown yet are switched on through their objects, as FamilyMgrUI does.
***********/
public class FMainPageUI : MonoBehaviour {
	/// <summary>Messages shown at once.</summary>
	public const int PAGE_SIZE = 6;

	private static FMainPageUI _i;
	//家族信息
	public TextMesh txt_name;
	public TextMesh txt_level;
	public TextMesh txt_money;
	public TextMesh txt_leader;
	public TextMesh txt_num;
	public TextMesh txt_bulletin;
	public TextMesh txt_juanxian;
	//留言板
	public TextMesh txt_msgs;
	public YxInput yx_input;
	public Transform btn_send;
	public Transform btn_more;
	public Transform tab_chat;
	public Transform tab_news;
	//按钮
	public Transform btn_juanxian;
	public Transform btn_look;
	public Transform btn_member;
	public Transform btn_device;
	public Transform btn_storage;
	public Transform btn_mgr;
	public Transform btn_close;
	//子界面
	public Transform t_JuanXianUI;
	public Transform t_MemberLookUI;
	public Transform t_MembermgrUI;
	public Transform t_DeviceMgrUI;
	public Transform t_StorageUI;
	public Transform t_FamilyMgrUI;

	/// <summary>Index of the first message shown.</summary>
	private int showIdx = 0;

	public static FMainPageUI i{
		get{return _i;}
	}

	public static void OpenUI(){
		if(!i.isAct){
			i.SetAwake(true);
		}
	}

	/// <summary>
	/// 是否激活
	/// </summary>
	[HideInInspector]
	public bool isAct{
		get{return Tool.IsObjActive(gameObject);}
	}

	void Awake(){
		_i = this;
	}

	void Start(){
		FreshUI();
	}

	void OnDestroy(){
		_i = null;
	}

	/// <summary>
	/// 是否显示
	/// </summary>
	public void SetAwake( bool isShow ){
		NGUITools.SetActive(gameObject,isShow);
		if( isShow ){
			FreshUI();
		}
	}

	/// <summary>Fills the page and looks for messages that came since the last look.</summary>
	void FreshUI(){
		FreshFamilyUI();
		FreshSelfJuanXian();
		showIdx = 0;
		FreshPageUI(FMainPageMgr.i.type);
		FMainPageMgr.i.SendGetNew(FMainPageMgr.i.type);
	}

	public void FreshFamilyUI(){
		FamilyInfo info = FamilyMgr.i.self_familyInfo;
		if(info == null){
			return;
		}
		txt_name.text = info.f_name;
		txt_level.text = "Lv" + info.f_level;
		txt_money.text = info.f_money.ToString();
		txt_leader.text = info.f_leaderName;
		txt_num.text = info.f_num.ToString();
		txt_bulletin.text = string.IsNullOrEmpty(info.f_bulletin) ? LocalLang.FAMILY_NO_BULLETIN : info.f_bulletin;
	}

	public void FreshSelfJuanXian(){
		int juanxian = FamilyMgr.i.selfInfo == null ? 0 : FamilyMgr.i.selfInfo.t_juanxian;
		txt_juanxian.text = LocalLang.FAMILY_SELF_JUANXIAN + juanxian;
	}

	/// <summary>Shows the messages of the type from showIdx on, when that type is the one on the page.</summary>
	public void FreshPageUI(int type){
		if(type != FMainPageMgr.i.type){
			return;
		}
		List<FMsgInfo> list = FMainPageMgr.i.dataDic[type];
		StringBuilder sb = new StringBuilder();
		for(int n = showIdx; n < list.Count && n < showIdx + PAGE_SIZE; n++){
			FMsgInfo info = list[n];
			if(info.type == 2){
				sb.AppendLine(info.content);
			}else{
				sb.AppendLine(info.name + ": " + info.content);
			}
		}
		txt_msgs.text = sb.ToString();
	}

	/// <summary>After my message went out: fetch what came since, mine included.</summary>
	public void GetNewMsgNow(){
		FMainPageMgr.i.SendGetNew(FMainPageMgr.i.type);
	}

	/// <summary>Reply to d/20 {store 200}: the dogs in the family storage join mine, then the storage screen opens.</summary>
	public void ParseGetStore(JSONObject json){
		System.Collections.Hashtable dds = json.GetRecd<System.Collections.Hashtable>("dd");
		if(dds != null){
			foreach(System.Collections.Hashtable dogData in dds.Values){
				UserDataAction.AddDogData(DataFactory.MyUserData, dogData);
			}
		}
		StorageMgr.i.Init();
		OpenSub(t_StorageUI, FStorageUI.i == null ? null : FStorageUI.OpenUI);
	}

	/// <summary>Opens a family screen: through its object the first time, its OpenUI later.</summary>
	void OpenSub(Transform t, System.Action open){
		SetAwake(false);
		if(open == null){
			NGUITools.SetActive(t.gameObject, true);
		}else{
			open();
		}
	}

	void ClickButtons(GameObject obj){
		Transform tempObj = obj.transform;
		if(tempObj == btn_juanxian){
			OpenSub(t_JuanXianUI, FJuanXianUI.i == null ? null : FJuanXianUI.OpenUI);
		}else if(tempObj == btn_look){
			if(FamilyMembersMgr.i.currentListDic[105].Count == 0){
				GameUtils.SendMsg("familypeople", "4", new object[] { "id", DataFactory.MyUserData.family_id });
			}
			OpenSub(t_MemberLookUI, FMemberLookUI.i == null ? null : FMemberLookUI.OpenUI);
		}else if(tempObj == btn_member){
			OpenSub(t_MembermgrUI, FMembermgrUI.i == null ? null : FMembermgrUI.OpenUI);
		}else if(tempObj == btn_device){
			OpenSub(t_DeviceMgrUI, FDeviceMgrUI.i == null ? null : FDeviceMgrUI.OpenUI);
		}else if(tempObj == btn_storage){
			GameUtils.SendMsg("d", "20", new object[] { "store", 200, "client_flag", "200" });
		}else if(tempObj == btn_mgr){
			OpenSub(t_FamilyMgrUI, FamilyMgrUI.i == null ? null : FamilyMgrUI.OpenUI);
		}else if(tempObj == btn_close){
			FamilyUI.i.GC();
		}else if(tempObj == btn_send){
			if(string.IsNullOrEmpty(yx_input.text)){
				return;
			}
			FMainPageMgr.i.SendTalk(yx_input.text);
			yx_input.text = string.Empty;
		}else if(tempObj == btn_more){
			// The next messages held are shown first; past them an older page is asked for.
			int type = FMainPageMgr.i.type;
			if(showIdx + PAGE_SIZE < FMainPageMgr.i.dataDic[type].Count){
				showIdx += PAGE_SIZE;
				FreshPageUI(type);
			}else if(!FMainPageMgr.i.endDic[type]){
				showIdx = FMainPageMgr.i.dataDic[type].Count;
				FMainPageMgr.i.SendGetOld(type);
			}
		}else if(tempObj == tab_chat || tempObj == tab_news){
			FMainPageMgr.i.type = tempObj == tab_chat ? FMainPageMgr.TYPE_CHAT : FMainPageMgr.TYPE_NEWS;
			showIdx = 0;
			FreshPageUI(FMainPageMgr.i.type);
			FMainPageMgr.i.SendGetNew(FMainPageMgr.i.type);
		}
	}
}
