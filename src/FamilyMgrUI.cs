/*
 * Runs the family management menu and routes each button to a sub-panel. Declaration, notice and
 * upgrade test a permission bit of the user's post in FamilyPostMgr.i.postAuthoryDic. Transfer,
 * post management, dismissal and renaming need the user to be the family leader. After a check
 * passes, the menu hides itself and shows the target panel. If that panel's static i is still
 * null, it activates the panel's GameObject from the linked Transform; otherwise it calls the
 * panel's OpenUI. Each sub-panel returns here by calling FamilyMgrUI.OpenUI.
 */
using UnityEngine;
using System;

public class FamilyMgrUI : MonoBehaviour {
	
	public Transform t_UpGradeUI;
	public Transform t_DelcareUI;
	public Transform t_PostMgrUI;
	public Transform t_AssignUI;
	public Transform t_ModifyUI;
	
	/// <summary>
	/// Static, so the post refresh throttle is shared across openings. It starts at the time the
	/// class is first used.
	/// </summary>
	public static DateTime preGuildFreshTime = DateTime.Now;
	private static FamilyMgrUI _i;
	//标题
	public TextMesh txt_title;
	//宣言按钮
	public Transform btn_xuanyan;
	public TextMesh txt_xuanyan;
	//公告按钮
	public Transform btn_gonggao;
	public TextMesh txt_gonggao;
	//升级按钮
	public Transform btn_upgrade;
	public TextMesh txt_upgrade;
	//职务管理按钮
	public Transform btn_promgr;
	public TextMesh txt_promgr;
	//转让按钮
	public Transform btn_zhuanrang;
	public TextMesh txt_zhuanrang;
	//解散按钮
	public Transform btn_dismiss;
	public TextMesh txt_dismiss;
	//更改名字
	public Transform btn_modify;
	public TextMesh txt_modify;
	
	public static FamilyMgrUI i{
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
		get{return gameObject.active;}
	}
	
	public void SetAwake( bool isShow ){	
		NGUITools.SetActive(gameObject,isShow);
	}
	
	void Awake(){
		_i = this;	
	}
	void Start(){
		InitFont();
	}
	
	void InitFont(){
		txt_dismiss.font = Global.i.btnFont;
		txt_dismiss.renderer.material = Global.i.btnMat;
		txt_dismiss.text = LocalLang.FAMILY_DISMISS;
		
		txt_gonggao.font = Global.i.btnFont;
		txt_gonggao.renderer.material = Global.i.btnMat;
		txt_gonggao.text = LocalLang.FAMILY_GONGGAO;
		
		txt_promgr.font = Global.i.btnFont;
		txt_promgr.renderer.material = Global.i.btnMat;
		txt_promgr.text = LocalLang.FAMILY_POST_MGR;
		
		txt_title.font = Global.i.btnFont;
		txt_title.renderer.material = Global.i.btnMat;
		txt_title.text = LocalLang.FAMILY_MGR;
		
		txt_upgrade.font = Global.i.btnFont;
		txt_upgrade.renderer.material = Global.i.btnMat;
		txt_upgrade.text = LocalLang.FAMILY_UPLVL_TAG;
		
		txt_xuanyan.font = Global.i.btnFont;
		txt_xuanyan.renderer.material = Global.i.btnMat;
		txt_xuanyan.text = LocalLang.FAMILY_DECLARATION;
		
		txt_zhuanrang.font = Global.i.btnFont;
		txt_zhuanrang.renderer.material = Global.i.btnMat;
		txt_zhuanrang.text = LocalLang.FAMILY_ZHUANGRANG;		
		
		txt_modify.font = Global.i.btnFont;
		txt_modify.renderer.material = Global.i.btnMat;
		txt_modify.text = LocalLang.FAMILY_NAME_INFO; 
	}
	
	void ClickButtons(GameObject obj){
		Transform tempObj = obj.transform;
		//发布宣言
		if(tempObj == btn_xuanyan){
			
			// Permission is a bit test on the post's authory value. If a post holds only the
			// NOTICE bit, the AND with DECLARATION gives 0 and the alert is shown.
			if( (FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & (int)FamilyPostType.DECLARATION) == 0 ){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			SetAwake(false);
			// A null FDelcareUI.i means the declaration panel has never woken up, so it is
			// activated directly. Its mode goes into the static type field instead of through
			// OpenUI, with 0 for declaration and 1 for notice.
			if(FDelcareUI.i == null){
				NGUITools.SetActive(t_DelcareUI.gameObject, true);
				FDelcareUI.type = 0;
			}else{
				FDelcareUI.OpenUI(0);
			}
		}else if(tempObj == btn_gonggao){
			//发布公告
			if( (FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & (int)FamilyPostType.NOTICE) == 0 ){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			SetAwake(false);
			if(FDelcareUI.i == null){
				NGUITools.SetActive(t_DelcareUI.gameObject, true);
				FDelcareUI.type = 1;
			}else{
				FDelcareUI.OpenUI(1);
			}
		}else if(tempObj == btn_upgrade){
			//升级厅
			if( (FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & (int)FamilyPostType.LVUP) == 0 ){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			SetAwake(false);
			if(FUpgradeUI.i == null){
				NGUITools.SetActive(t_UpGradeUI.gameObject, true);
			}else{
				FUpgradeUI.OpenUI();
			}
		}else if(tempObj == btn_zhuanrang){
			//族长转让
			if(FamilyMgr.i.self_familyInfo.f_leaderId!=DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT,LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			SetAwake(false);
			if(FamilyAssignUI.i == null){
				NGUITools.SetActive(t_AssignUI.gameObject, true);
			}else{
				FamilyAssignUI.OpenUI();
			}
		}else if(tempObj == btn_promgr){
			//职务管理
			if(FamilyMgr.i.self_familyInfo.f_leaderId != DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			// Requests post data when none has come from the network yet, or when the last request
			// is more than a minute old. A click 50 seconds later gives 0.83 minutes, so no
			// request is sent unless the data is still missing.
			if(!FamilyPostMgr.i.isGetFromNet || DateTime.Now.Subtract(preGuildFreshTime).TotalMinutes > 1){
				preGuildFreshTime = DateTime.Now;
				GameUtils.SendMsg("familypost", "1", new object[]{"id",DataFactory.MyUserData.family_id});
			}
			// The post panel opens at once, without waiting for the reply to the request above.
			SetAwake(false);
			if(FPostMgrUI.i == null){
				NGUITools.SetActive(t_PostMgrUI.gameObject, true);
			}else{
				FPostMgrUI.OpenUI();
			}
		}else if(tempObj == btn_dismiss){
			//家族解散
			if(FamilyMgr.i.self_familyInfo.f_leaderId != DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			// Dismissal needs the leader to be the last member, so f_num 2 shows
			// FAMILY_NO_DELETE_ALL_MEMBER.
			if(FamilyMgr.i.self_familyInfo.f_num > 1){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_DELETE_ALL_MEMBER, LocalLang.OK);
				return;
			}
			// Unlike the other buttons, this one keeps the menu visible and opens only a confirm
			// dialog.
			TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_DISMISS_INS,LocalLang.OK,LocalLang.UITxtConst.BTNCANCEL, DismissFamilyCallBack);
		}else if(tempObj == btn_modify){
			//修改名称
			if(FamilyMgr.i.self_familyInfo.f_leaderId != DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			SetAwake(false);
			if(FamilyModifyName.i == null){
				NGUITools.SetActive(t_ModifyUI.gameObject, true);
			}else{
				FamilyModifyName.OpenUI();
			}
		}
	}
	
	void Close(){
		SetAwake(false);
		// Leaves the menu for the family main page.
		FMainPageUI.OpenUI();
	}
	//解散家族
	public void DismissFamilyCallBack(object param){
		// Sends the dismiss request with code "3" and the family id.
		GameUtils.SendMsg("familylist", "3", new object[]{"id",FamilyMgr.i.self_familyInfo.f_id});
	}
}
