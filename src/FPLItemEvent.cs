using UnityEngine;

public class FPLItemEvent : MonoBehaviour 
{
	public Transform bg;
	public YxInput yx_input;
	public TextMesh txt_name;
	public Transform btn_right;
	public TextMesh txt_ok;
	/// <summary>
	/// True while the name input is open; ClickRight toggles it and Selected clears it.
	/// </summary>
	public bool state;
	
	public FamilyPostAuthory data;
	
	// Use this for initialization
	void Start () 
	{
		InitFont();
	}

	private void InitFont()
	{
		yx_input.label.font 			= Global.i.nFont;
		yx_input.label.renderer.material= Global.i.nFontMat;
		
		txt_name.font 					= Global.i.nFont;
		txt_name.renderer.material 		= Global.i.nFontMat;
		
		txt_ok.font 					= Global.i.nFont;
		txt_ok.renderer.material 		= Global.i.nFontMat;
	}


	public void InitUI(FamilyPostAuthory data)
	{
		// Keeps the reference that ClickRight uses to look up postId and to restore postName.
		this.data = data;
		txt_name.text = data.postName;
	}
	
	public void Selected(bool isSelected)
	{
		if(isSelected)
		{
			// Selecting always returns the item to its non-editing form: input hidden, button
			// label MODIFY.
			state = false;
			NGUITools.SetActive(bg.gameObject,true);
			NGUITools.SetActive(btn_right.gameObject,true);
			txt_ok.text = LocalLang.MODIFY;
			NGUITools.SetActive(yx_input.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(bg.gameObject,false);
			NGUITools.SetActive(btn_right.gameObject,false);
			// Deselecting hides the controls but leaves state and the button label as they are.
			NGUITools.SetActive(yx_input.gameObject, false);
		}
	}

//设置名字进入编辑状态
	private void ClickRight()
	{
		Debug.LogWarning("clickRight ......");
		if(state)
		{
			// An empty entry is not saved; the input is refilled with the current name.
			if(string.IsNullOrEmpty(yx_input.text))
			{
				yx_input.text = data.postName;
			}
			else
			{
				// The new name is stored in FamilyPostMgr's shared entry for this postId, then
				// shown.
				FamilyPostMgr.i.postAuthoryDic[data.postId].postName = yx_input.text;
				txt_name.text = yx_input.text;
			}
		}
		
		state = !state;
		if(state)
		{
			NGUITools.SetActive(yx_input.gameObject, true);
			txt_ok.text = LocalLang.OK;
			// While the rank is being modified, the cover over the permission checkboxes is lifted,
			// so its permissions change only then; confirming puts the cover back.
			FPostMgrUI.i.FreshRightClick(false);
		}
		else
		{
			NGUITools.SetActive(yx_input.gameObject, false);
			txt_ok.text = LocalLang.MODIFY;
			FPostMgrUI.i.FreshRightClick(true);
		}
	}
	
	public bool isEdit()
	{
		// Editing is judged by whether the input object is active, not by state.
		return Tool.IsObjActive(yx_input.gameObject);
	}
}
