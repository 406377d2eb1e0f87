/*
 * Runs the three-tab upgrade panel for family level, storage level and shop. The tab field picks
 * which Init method SwitchUI runs, and each Init method marks its tab sprite as selected and fills
 * the hint text. Upgrade costs come from FUpgradeMgr.i.updateMsgDic, with key 0 for the family and
 * key 2 for storage, each indexed by the target level. UpGrage checks the cap, the level order and
 * the money before it shows a confirm dialog. That dialog's UpdateCallback sends a "familylist"
 * message, code "9" for the family or "10" for storage.
 */
using UnityEngine;

/**********
*功能：升级界面
***********/
public class FUpgradeUI : MonoBehaviour {
	/// <summary>
	/// Passed to Tool.BreakLine along with every formatted upgrade hint.
	/// </summary>
	public const int LINENUM = 28;
	
	private static FUpgradeUI _i;
	//家族升级
	public Transform t_familyTab;
	public TextMesh txt_family;
	//仓库升级
	public Transform t_storageTab;
	public TextMesh txt_storage;
	//商店
	public Transform t_shopTab;
	public TextMesh txt_shop;
	//升级按钮
	public Transform t_ok;
	public TextMesh txt_ok;
	//升级提示
	public TextMesh txt_content;
	public Transform t_familyTag;
	/// <summary>
	/// Selects the tab: 0 is family, 1 is storage and 2 is shop. SwitchUI, UpGrage and
	/// UpdateCallback all branch on it, and any other value makes SwitchUI draw nothing.
	/// </summary>
	private int tab = 0;
	
	void Awake(){
		_i = this;	
	}
	void Start(){
		InitFont ();
		FreshUI ();
	}
	
	public static FUpgradeUI i{
		get{return _i;}
	}
	
	public static void OpenUI(){
		// Needs _i, which Awake sets, so it only works after the panel has been activated once.
		// FamilyMgrUI checks for a null i and activates the object directly in that case.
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
	
	/// <summary>
	/// 是否显示
	/// </summary>
	public void SetAwake( bool isShow ){
		NGUITools.SetActive(gameObject,isShow);
		if( isShow ){
			// Reopening the panel always lands on the family tab, whatever tab was shown last.
			tab = 0;
			FreshUI();
		}
	}
	
	void InitFont(){
		txt_ok.font = Global.i.btnFont;
		txt_ok.renderer.material = Global.i.btnMat;
		txt_ok.text = LocalLang.UPD_LVL;
		
		txt_shop.font = Global.i.btnFont;
		txt_shop.renderer.material = Global.i.btnMat;
		txt_shop.text = LocalLang.SHOP;
		
		txt_storage.font = Global.i.btnFont;
		txt_storage.renderer.material = Global.i.btnMat;
		txt_storage.text = LocalLang.FixUi.tip_storage;
		
		txt_family.font = Global.i.btnFont;
		txt_family.renderer.material = Global.i.btnMat;
		txt_family.text = LocalLang.FixUi.tip_guild;
		
		txt_content.font = Global.i.nFont;
		txt_content.renderer.material = Global.i.nFontMat;
	}
	
	public void FreshUI(){
		SwitchUI();
	}
	
	void SwitchUI(){
		switch(tab){
			case 0:
				InitFamilyUI();
			break;
			
			case 1:
				InitStroageUI();
			break;
			
			case 2:
				InitShopUI();
			break;
		}
	}
	
	void InitFamilyUI(){
		t_familyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
		t_shopTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		t_storageTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		NGUITools.SetActive(t_familyTag.gameObject, true);
		// The badge sprite name is built from the level, so level 3 gives "family_lv3".
		t_familyTag.GetComponent<UISprite>().spriteName = "family_lv"+FamilyMgr.i.self_familyInfo.f_level;
		// Level 5 is treated as the cap. Below it, the hint formats the current level, the next
		// level, and that next entry's money and numLimit. For example, level 3 formats 3, 4 and
		// entry 4's values.
		if(FamilyMgr.i.self_familyInfo.f_level == 5){
			txt_content.text = LocalLang.LVL_TOP;
		}else{
			txt_content.text = Tool.BreakLine( string.Format(LocalLang.FAMILY_UPDATE_INS, FamilyMgr.i.self_familyInfo.f_level, 
			                             FamilyMgr.i.self_familyInfo.f_level+1, 
			                             FUpgradeMgr.i.updateMsgDic[0][FamilyMgr.i.self_familyInfo.f_level+1].money,
			                             FUpgradeMgr.i.updateMsgDic[0][FamilyMgr.i.self_familyInfo.f_level+1].numLimit), LINENUM);
		}
	}
	
	void InitStroageUI(){
		t_familyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		t_shopTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		t_storageTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
		NGUITools.SetActive(t_familyTag.gameObject, false);
		// Storage also caps at 5. It reads its cost from updateMsgDic[2] and its capacity from
		// StorageMgr.i.fStorageMaxDogs, both at storage level + 1, and passes that level to the
		// format twice.
		if(FamilyMgr.i.self_familyInfo.f_storage_lv == 5){
			txt_content.text = LocalLang.LVL_TOP;
		}else{
			txt_content.text = Tool.BreakLine( string.Format(LocalLang.FAMILY_STORAGE_UPDATE_INS, FamilyMgr.i.self_familyInfo.f_storage_lv,
			                             FamilyMgr.i.self_familyInfo.f_storage_lv+1,
			                             FamilyMgr.i.self_familyInfo.f_storage_lv+1, 
			                             FUpgradeMgr.i.updateMsgDic[2][FamilyMgr.i.self_familyInfo.f_storage_lv+1].money, 
			                             StorageMgr.i.fStorageMaxDogs[FamilyMgr.i.self_familyInfo.f_storage_lv+1]),LINENUM);
		}
	}
	
	void InitShopUI(){
		t_familyTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		t_shopTab.GetComponentInChildren<UISlicedSprite>().spriteName = "upselected";
		t_storageTab.GetComponentInChildren<UISlicedSprite>().spriteName = "unupselect";
		NGUITools.SetActive(t_familyTag.gameObject, false);
		txt_content.text = LocalLang.FAMILY_SHOP_NOT_OPEN;
	}
	
	//升级
	void UpGrage(){
		// Checks per tab before the confirm dialog opens. At family level 5 it returns with no
		// message, while the storage tab shows LVL_TOP.
		switch(tab){
			case 0:
				if(FamilyMgr.i.self_familyInfo.f_level == 5){
					return;
				}else if(FamilyMgr.i.self_familyInfo.f_money < FUpgradeMgr.i.updateMsgDic[0][FamilyMgr.i.self_familyInfo.f_level+1].money){
					TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MONEY_LIMIT, LocalLang.OK);
					return;
				}
			break;
			
			case 1:
				if(FamilyMgr.i.self_familyInfo.f_storage_lv == 5){
					TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.LVL_TOP, LocalLang.OK);
					return;
				}else if(FamilyMgr.i.self_familyInfo.f_storage_lv+1 > FamilyMgr.i.self_familyInfo.f_level){
					TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_LVL_LIMIT, LocalLang.OK);
					return;
				}else if(FamilyMgr.i.self_familyInfo.f_money < FUpgradeMgr.i.updateMsgDic[2][FamilyMgr.i.self_familyInfo.f_storage_lv+1].money){
					TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_MONEY_LIMIT, LocalLang.OK);
					return;
				}
			break;
			
			// The shop tab passes with no checks and still opens the confirm dialog, but
			// UpdateCallback sends nothing for tab 2.
			case 2:
			break;
		}
		TipDlg.i.AlertMsg( LocalLang.CommConst.STR_PROMPT, LocalLang.OK_UPDATE, LocalLang.OK,LocalLang.UITxtConst.BTNCANCEL , UpdateCallback);
	}
	
	public void UpdateCallback(object param){
		// Reads tab when the dialog confirms, so the message matches the tab shown at that moment.
		switch(tab){
			//家族
			case 0:
				GameUtils.SendMsg("familylist", "9", new object[]{"id", FamilyMgr.i.self_familyInfo.f_id});
			break;
			
			//仓库
			case 1:
				GameUtils.SendMsg("familylist", "10", new object[]{"id", FamilyMgr.i.self_familyInfo.f_id});
			break;
			
			//商店
			case 2:
			break;
		}
	}
	
	void ClickTabBtn(GameObject obj){
		Transform tempObj = obj.transform;
		// Matches the clicked object's transform against the three tab transforms. An unmatched
		// object keeps the old tab, though SwitchUI still redraws it.
		if(tempObj == t_familyTab){
			tab = 0;
		}else if(tempObj == t_storageTab){
			tab = 1;
		}else if(tempObj == t_shopTab){
			tab = 2;
		}
		SwitchUI();
	}
	
	void Close(){
		SetAwake(false);
		// Hands control back to the management menu.
		FamilyMgrUI.OpenUI();
	}
	
	public void ShowTipDlg(string text){
		TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, text, LocalLang.OK);
	}
}
