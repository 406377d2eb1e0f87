/*
 * Runs the leadership-transfer dialog. The OK button ignores an empty input, requires the current
 * user to be the family leader, and rejects the user's own id. Only then does it open a confirm
 * dialog, whose AssignFamilyCallBack sends a "familylist" message with code "15", the family id
 * and the typed user id. The close button hides the dialog and reopens FamilyMgrUI.
 */
using UnityEngine;

public class FamilyAssignUI : MonoBehaviour {
	private static FamilyAssignUI _i;
	//标题
	public TextMesh txt_title;
	//ID
	public TextMesh txt_tishi;
	public TextMesh txt_ok;
	public Transform btn_ok;
	public Transform btn_close;
	public YxInput yx_input;
	
	public static FamilyAssignUI i{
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
	public bool isAct{
		get{return Tool.IsObjActive(gameObject);}
	}
	void Awake(){
		_i = this;	
	}
	void Start(){
		InitFont();
	}
	
	/// <summary>
	/// 是否显示
	/// </summary>
	public void SetAwake( bool isShow ){	
		NGUITools.SetActive(gameObject,isShow);
	}
	
	void InitFont(){
		txt_ok.font = Global.i.btnFont;
		txt_ok.renderer.material = Global.i.btnMat;
		txt_ok.text = LocalLang.OK;
		
		txt_tishi.font = Global.i.nFont;
		txt_tishi.renderer.material = Global.i.nFontMat;
		txt_tishi.text = LocalLang.FAMILY_ZR_ID;
		
		txt_title.font = Global.i.btnFont;
		txt_title.renderer.material = Global.i.btnMat;
		txt_title.text =LocalLang.FAMILY_ZHUANGRANG;
		
		yx_input.label.font = Global.i.nFont;
		yx_input.label.renderer.material = Global.i.nFontMat;
	}
	
	void ClickButton(GameObject obj){
		Transform tempObj = obj.transform;
		if(tempObj == btn_ok){
			if(string.IsNullOrEmpty(yx_input.text)){
				return;
			}
			// Checks the leader again here because family data may change while the dialog is
			// open.
			if(FamilyMgr.i.self_familyInfo.f_leaderId != DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			// Compares the raw input with the user's own id, and a self-transfer gets the same
			// no-permission message.
			if(yx_input.text == DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_ZR_INS, LocalLang.OK,LocalLang.UITxtConst.BTNCANCEL, AssignFamilyCallBack);
		}else if(tempObj == btn_close){
			SetAwake(false);
			FamilyMgrUI.OpenUI();
		}
	}
	
	public void AssignFamilyCallBack( object param){
		// Reads yx_input.text when the confirmation fires, so the id sent is whatever the field
		// holds at that moment.
		GameUtils.SendMsg("familylist", "15", new object[]{"id", FamilyMgr.i.self_familyInfo.f_id, "t_user_id",yx_input.text});
	}
	
	public void ShowTipDlg(string text){
		TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, text, LocalLang.OK);
	}
}
