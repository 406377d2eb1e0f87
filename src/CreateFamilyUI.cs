/*
 * Runs the family-creation panel as a static singleton set in Awake, which other screens show
 * through OpenUI; every show clears the name input. CreateFamily checks the entered name, level
 * 35, 5000 game money and 100 allRMB in that order. It shows the alert for the first failing check
 * and stops, and only when all pass does it send the creation request with the user id and the
 * Base64-encoded nickname and family name. Close hides the panel and reopens the home page.
 */
using UnityEngine;

public class CreateFamilyUI : MonoBehaviour
{
	private static CreateFamilyUI _i;
	public TextMesh txt_createTag;
	// 创建家族标签
	public TextMesh txt_inputTag;
	// 请输入家族名标签
	public TextMesh txt_createConditionTag;
	// 创建条件标签
	public TextMesh txt_createCondition;
	// 创建条件文本
	public YxInput yx_inputName; // 输入家族名
	public Transform t_createButton;
	// 创建按钮
	public TextMesh txt_cbutton;
	// 创建按钮文本
	[HideInInspector]
	public bool
		isAct = false;

	public static CreateFamilyUI i {
		get { return _i;}
	}

	public static void OpenUI ()
	{
		// OpenUI reads i without a null check, so the panel's Awake must already have run before
		// any caller uses it.
		if (!i.isAct) {
			i.SetAwake (true);
		}
	}

	public void SetAwake (bool awake)
	{
		isAct = awake;
		NGUITools.SetActive (gameObject, isAct);
		if (isAct) {
			// Both the stored text and the visible label are cleared, so a reopened panel shows no
			// earlier name.
			yx_inputName.text = string.Empty;
			yx_inputName.label.text = string.Empty;
		}
	}

	void Awake ()
	{
		_i = this;
		// isAct starts true because Awake runs only once the object is active; SetAwake keeps it
		// in step afterwards.
		isAct = true;
	}

	void Start ()
	{
		InitFont ();
	}

	private void InitFont ()
	{
		txt_createTag.font = Global.i.nFont;
		txt_createTag.renderer.material = Global.i.nFontMat;
		txt_createTag.text = LocalLang.FAMILY_CREATE;
		
		txt_inputTag.font = Global.i.nFont;
		txt_inputTag.renderer.material = Global.i.nFontMat;
		txt_inputTag.text = LocalLang.FAMILY_INPUT_NAME_TAG;
		
		// 创建家族条件
		txt_createConditionTag.font = Global.i.nFont;
		txt_createConditionTag.renderer.material = Global.i.nFontMat;
		txt_createConditionTag.text = LocalLang.FAMILY_CREATE_CONDITION_TAG;
		txt_createCondition.font = Global.i.nFont;
		txt_createCondition.renderer.material = Global.i.nFontMat;
		// The three numbers filled into the condition text match the level, money and allRMB
		// limits that CreateFamily checks.
		txt_createCondition.text = string.Format (LocalLang.FAMILY_CREATE_CONDITION,
			35, 5000, 100);
		// 创建按钮
		txt_cbutton.font = Global.i.btnFont;
		txt_cbutton.renderer.material = Global.i.btnMat;
		txt_cbutton.text = LocalLang.OK;
		// 家族名输入框
		yx_inputName.label.font = Global.i.nFont;
		yx_inputName.label.renderer.material = Global.i.nFontMat;
		yx_inputName.label.text = string.Empty;
	}
	
	private void CreateFamily ()
	{
		string familyName = yx_inputName.text;
		if (string.IsNullOrEmpty (familyName)) {
			TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_CREATE_NAME_NOT_NULL, LocalLang.OK);
			return;
		} else if (DataFactory.MyUserData.level < 35) {
			TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, string.Format (LocalLang.FAMILY_APPLY_LVL, 35), LocalLang.OK);
			return;
		} else if (DataFactory.MyUserData.gameMoney < 5000) {
			TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_CREATE_MONEY_LIMIT, LocalLang.OK);
			return;
		} else if (DataFactory.MyUserData.allRMB < 100) {
			TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_CREATE_BONE_LIMIT, LocalLang.OK);
			return;
		}
		// 创建
		SendMsg ();
	}
	
	private void Close ()
	{
		SetAwake (false);
		HomePageUI.OpenUI ();
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////
	private void SendMsg ()
	{
		GameUtils.SendMsg ("familylist", "2",
			"user_id", DataFactory.MyUserId,
			"nick_name", CommonUtils.Base64Encode (DataFactory.MyUserData.NickName),
			"name", CommonUtils.Base64Encode (yx_inputName.text)
		);
	}
	
	
	//显示提示框
	public void ShowTipDlg (string text)
	{
		TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, text, LocalLang.OK);
	}
}
