/*
 * Lets the player give bones to their family. The window shows the family's funds and the player's
 * own donation total from FamilyMgr. It reads an amount, checks it against the player's paid money
 * and sends familylist/8. Awake stores the instance that OpenUI uses, so OpenUI works only once
 * this object has awoken. Closing the window goes back to the family main page.
 */
using UnityEngine;

/**********
*功能：骨头捐献: the player gives bones to the family's funds (familylist/8 {id, money}).
***********/
public class FJuanXianUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read by OpenUI.
	/// </summary>
	private static FJuanXianUI _i;
	//标题
	public TextMesh txt_title;
	//说明
	public TextMesh txt_ins;
	//家族资金
	public TextMesh txt_money;
	//我的捐献
	public TextMesh txt_self;
	public TextMesh txt_ok;
	public Transform btn_ok;
	public Transform btn_close;
	public YxInput yx_input;

	public static FJuanXianUI i{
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
		txt_title.text = LocalLang.FAMILY_BONE_JUANXIAN;
		txt_ins.text = LocalLang.FAMILY_JUANXIAN_INS;
		txt_ok.text = LocalLang.FAMILY_JUANXIAN_TAG;
		yx_input.text = string.Empty;
		FreshUI();
	}

	/// <summary>
	/// 是否显示
	/// </summary>
	public void SetAwake( bool isShow ){
		NGUITools.SetActive(gameObject,isShow);
		// Each opening clears the last amount typed and reloads both totals.
		if( isShow ){
			yx_input.text = string.Empty;
			FreshUI();
		}
	}

	public void FreshUI(){
		if(FamilyMgr.i.self_familyInfo != null){
			txt_money.text = FamilyMgr.i.self_familyInfo.f_money.ToString();
		}
		txt_self.text = LocalLang.FAMILY_SELF_JUANXIAN + (FamilyMgr.i.selfInfo == null ? 0 : FamilyMgr.i.selfInfo.t_juanxian);
	}

	void ClickButton(GameObject obj){
		Transform tempObj = obj.transform;
		if(tempObj == btn_ok){
			int money = CommonUtils.ParseInt(yx_input.text);
			if(money <= 0){
				ShowTipDlg(LocalLang.FAMILY_JUANXIAN_ZERO);
				return;
			}
			// The bones come from the paid ones: the reply takes the amount from rmbMoney.
			if(DataFactory.MyUserData.rmbMoney < money){
				// Too few paid bones: AlertMoney is shown and nothing is sent.
				GameUtils.AlertMoney();
				return;
			}
			GameUtils.SendMsg("familylist", "8", new object[]{"id", FamilyMgr.i.self_familyInfo.f_id, "money", money});
		}else if(tempObj == btn_close){
			SetAwake(false);
			FMainPageUI.OpenUI();
		}
	}

	public void ShowTipDlg(string text){
		TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, text, LocalLang.OK);
	}
}
