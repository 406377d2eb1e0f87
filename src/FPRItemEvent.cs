/*
 * A checkbox row in the permission list. It shows one FamilyAuthory and sets or clears that
 * permission's bit in the selected post's authory mask.
 */
using UnityEngine;

public class FPRItemEvent : MonoBehaviour
{
	[HideInInspector]
	public bool isChecked;
	public TextMesh txt_typeName;
	public UICheckbox checkBox;
	public Transform t_cannotClick;
	
	public FamilyAuthory data;
	
	// Use this for initialization
	void Start ()
	{
		InitFont();
	}
	private void InitFont()
	{
		txt_typeName.font 				= Global.i.nFont;
		txt_typeName.renderer.material 	= Global.i.nFontMat;
	}
	
	public void SetBoxActive(bool isActive)
	{
		NGUITools.SetActive(t_cannotClick.gameObject,isActive);
	}
	
	/// <summary>
	/// Mirrors data.isHave, which FPostMgrUI.FreshRightUI sets from the selected post's mask.
	/// </summary>
	public void InitUI()
	{
		txt_typeName.text = data.name;
		if(data.isHave)
		{
			checkBox.isChecked = true;
			isChecked = true;
		}
		else
		{
			checkBox.isChecked = false;
			isChecked = false;
		}
	}
	/// <summary>
	/// Receives the checkbox's new state and writes it into the mask right away.
	/// </summary>
	void OnActivate (bool isCheck)
	{
		isChecked = isCheck;
		AddPostAuthory(isChecked);
	}
	
	/// <summary>
	/// Does nothing when no left-hand post is selected.
	/// </summary>
	private void AddPostAuthory(bool isAdd)
	{
		if(FPostMgrUI.i != null && FPostMgrUI.i.selectedObj == null)
		{
			return;
		}

		FPLItemEvent leftEvnent = FPostMgrUI.i.selectedObj.GetComponent<FPLItemEvent>();
		
		if(FamilyPostMgr.i.postAuthoryDic.ContainsKey(leftEvnent.data.postId))
		{
			// Each change is guarded by a bit test, so the bit is added or removed only once. For
			// a mask of 5, adding id 4 leaves it at 5 and adding id 2 makes it 7. Removing 2 from
			// 7 gives 5.
			if(isAdd)
			{
				if((FamilyPostMgr.i.postAuthoryDic[leftEvnent.data.postId].authory & data.id) == 0)
				{
					FamilyPostMgr.i.postAuthoryDic[leftEvnent.data.postId].authory += data.id;
				}
			}
			else
			{
				if((FamilyPostMgr.i.postAuthoryDic[leftEvnent.data.postId].authory & data.id) != 0)
				{
					FamilyPostMgr.i.postAuthoryDic[leftEvnent.data.postId].authory -= data.id;
				}
			}
		}
	}
}
