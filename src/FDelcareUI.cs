/*
 * Shows and edits the family declaration or bulletin in one panel. OpenUI sets the static type and
 * shows the panel, and FreshUI then builds the title and text from FamilyMgr's own family info.
 * When the button is clicked, the typed text is Base64-encoded and sent as a "familylist" message
 * for the chosen type. Close hides the panel and opens FamilyMgrUI.
 */
using UnityEngine;

public class FDelcareUI : MonoBehaviour
{
	/// <summary>
	/// Line width passed to Tool.BreakLine when the saved text is wrapped for display.
	/// </summary>
	public	const int LINENUM = 30;
	private static FDelcareUI _i;
	public static FDelcareUI i
	{
		get{
			return _i;
		}
	}

	public Transform btn_ok;
	public TextMesh txt_btn;
	public TextMesh txt_content;
	
	public TextMesh txt_title;
	
	public	YxInput yx_input;
	
	/// <summary>
	/// Static, so it is shared by every instance: 0 selects the declaration and 1 the bulletin. Any
	/// other value leaves the title and content unchanged in FreshUI.
	/// </summary>
	public	static int type;
	
	private bool state;
	[HideInInspector]
	public string newContent = string.Empty;

	public static void OpenUI(int type)
	{
		// The type is stored before SetAwake so that FreshUI reads the new value. If the panel is
		// already active, the type changes but nothing is redrawn until the next FreshUI.
		FDelcareUI.type = type;
		if(!i.isAct)
		{
			i.SetAwake(true);
		}
	}
	
	[HideInInspector]
	public bool isAct{
		get {
			return Tool.IsObjActive(gameObject);
		}
	}
	
	
	void Awake()
	{
		_i = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		FreshUI();
		InitFont();
	}
	
	private void InitFont()
	{
		txt_title.font 				 = Global.i.btnFont;
		txt_title.renderer.material	 = Global.i.btnMat;
		
		txt_btn.font 				 = Global.i.btnFont;
		txt_btn.renderer.material 	 = Global.i.btnMat;

		
		txt_content.font 			 = Global.i.nFont;
		txt_content.renderer.material = Global.i.nFontMat;
	}
	
	public	void SetAwake(bool isShow)
	{
		NGUITools.SetActive(this.gameObject,isShow);
		if(isShow)
		{
			FreshUI ();
		}
	}

	/// <summary>
	/// Each refresh sets the button back to the publish label and clears the button state, then
	/// fills the title and content from the shared family info for the current type.
	/// </summary>
	public	void FreshUI()
	{
		state = false;
		txt_btn.text = LocalLang.PUBLISH;
		// What was typed before, for the other type or left unpublished, is cleared; the input
		// shows the wrapped saved text only when there is some.
		yx_input.text = string.Empty;
		if(type == 0)
		{
			txt_title.text = LocalLang.FAMILY_DECLARATION;
			if(string.IsNullOrEmpty(FamilyMgr.i.self_familyInfo.f_declare))
			{
				txt_content.text = LocalLang.FAMILY_NO_DECLARTION;
			}
			else
			{
				// The saved text is wrapped at LINENUM, and the same wrapped string becomes the
				// input's label. An empty default text keeps a placeholder from showing over it.
				txt_content.text = Tool.BreakLine(FamilyMgr.i.self_familyInfo.f_declare,LINENUM);
				
				yx_input.mDefaultText = string.Empty;
				yx_input.labelText = txt_content.text;
			}
		}
		else if(type == 1)
		{
			txt_title.text = LocalLang.FAMILY_GONGGAO;
			if(string.IsNullOrEmpty(FamilyMgr.i.self_familyInfo.f_bulletin))
			{
				txt_content.text = LocalLang.FAMILY_NO_BULLETIN;
			}
			else
			{
				txt_content.text = Tool.BreakLine(FamilyMgr.i.self_familyInfo.f_bulletin,LINENUM);
				
				yx_input.mDefaultText = string.Empty;
				yx_input.labelText = txt_content.text;
			}
		}
	}
	
	/// <summary>
	/// Picks the button label from state: OK while state is false, publish once it is true.
	/// </summary>
	private void SetBtnText()
	{
		if(!state)
		{
			txt_btn.text = LocalLang.OK;
		}
		else if(state)
		{
			txt_btn.text = LocalLang.PUBLISH;
		}
	}

	private void ClickBtn()
	{
		// Both branches keep the raw typed text in newContent and send only its Base64 form, with
		// command "6" for the declaration or "7" for the bulletin. The local family info is not
		// updated here.
		if(type == 0)
		{
			newContent = yx_input.text;
			GameUtils.SendMsg("familylist", "6","id",FamilyMgr.i.self_familyInfo.f_id,"declaration",CommonUtils.Base64Encode(newContent));
		}
		else if(type == 1)
		{
			newContent = yx_input.text;
			GameUtils.SendMsg("familylist", "7","id",FamilyMgr.i.self_familyInfo.f_id,"bulletin",CommonUtils.Base64Encode(newContent));
		}
	}

	private void Close()
	{
		SetAwake(false);
		FamilyMgrUI.OpenUI();
	}

	public void ShowTiShi(string text)
	{
		TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT,text,LocalLang.OK);
	}
}
