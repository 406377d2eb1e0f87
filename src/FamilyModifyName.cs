/*
 * Runs the family rename dialog. OK ignores an empty name, requires the leader, and requires at
 * least 100 family money before it opens a confirm dialog. That dialog's callback sends a
 * "familylist" message with code "16" and the Base64-encoded name. ShowTipDlg applies the result
 * locally: it takes 100 from the family money, stores the new name, shows a notice and returns to
 * the main page.
 */
using UnityEngine;

public class FamilyModifyName : MonoBehaviour {
	private static FamilyModifyName _i;
	//标题
	public TextMesh txt_title;
	//ID
	public TextMesh txt_tishi;
	public TextMesh txt_tips;
	public TextMesh txt_ok;
	public Transform btn_ok;
	public Transform btn_close;
	public YxInput yx_input;
	
	public static FamilyModifyName i{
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
		// Clears the input only on the first Start, so text typed earlier stays when SetAwake
		// reopens the dialog.
		yx_input.text = string.Empty;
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
		txt_tishi.text = LocalLang.FAMILY_NEW_NAME;
		
		txt_tips.font = Global.i.nFont;
		txt_tips.renderer.material = Global.i.nFontMat;
		txt_tips.text = LocalLang.FAMILY_MODIFY_TIPS;
		
		txt_title.font = Global.i.btnFont;
		txt_title.renderer.material = Global.i.btnMat;
		txt_title.text = LocalLang.FAMILY_NAME_INFO; 
		
		yx_input.label.font = Global.i.nFont;
		yx_input.label.renderer.material = Global.i.nFontMat;
	}
	
	void ClickButton(GameObject obj){
		Transform tempObj = obj.transform;
		if(tempObj == btn_ok){
			if(string.IsNullOrEmpty(yx_input.text)){
				return;
			}
			if(FamilyMgr.i.self_familyInfo.f_leaderId != DataFactory.MyUserId){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_AUTHORY, LocalLang.OK);
				return;
			}
			// The 100 threshold matches the 100 that ShowTipDlg deducts, so a family with 99 money
			// gets FAMILY_NO_MONEY.
			if(FamilyMgr.i.self_familyInfo.f_money < 100){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_NO_MONEY, LocalLang.OK);
				return;
			}
			TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MODIFY_INS, LocalLang.OK,LocalLang.UITxtConst.BTNCANCEL, ModifyFamilyNameCallBack);
		}else if(tempObj == btn_close){
			SetAwake(false);
			FamilyMgrUI.OpenUI();
		}
	}
	
	public void ModifyFamilyNameCallBack(object param){
		// The name is Base64-encoded before it is sent, and it is read from the field when the
		// confirmation fires.
		GameUtils.SendMsg("familylist", "16", new object[]{"id", FamilyMgr.i.self_familyInfo.f_id, "name",CommonUtils.Base64Encode(yx_input.text)});
	}
	
	/// <summary>
	/// Updates the local family copy instead of refetching it, using the current input text as the
	/// new name. It then closes this dialog and the management menu and opens the main page.
	/// </summary>
	public void ShowTipDlg(string text){
		FamilyMgr.i.self_familyInfo.f_money -= 100;
		FamilyMgr.i.self_familyInfo.f_name = yx_input.text;
		NoticeUi.iNote(text);
		SetAwake(false);
		FamilyMgrUI.i.SetAwake(false);
		FMainPageUI.OpenUI();
	}
}
