/*
 * Shows the family device panel, which has a storage tab and a shop tab, each listing DeviceInfo
 * rows from FDeviceMgrMsg. A second click mode lets a member whose post has the right permission
 * bit type a value per level. Those values are then joined into a pipe-separated string, stored on
 * the family info and sent to the server. The list items are pooled children of t_listView that
 * are reused, created or hidden to match the data.
 */
using UnityEngine;
using System.Collections.Generic;

public class FDeviceMgrUI : MonoBehaviour
{
	private static FDeviceMgrUI _i;
	public static FDeviceMgrUI i
	{
		get{
			return _i;
		}
	}
	
	/// <summary>
	/// 0 shows the storage list (key 0 of fdeviceMsgDic) and 1 shows the shop list (key 1).
	/// </summary>
	private int tab;
	
	/*tabBtn start*/
	public Transform t_tabStorage;
	public TextMesh txt_tabStroage;
	
	public Transform t_tabShop;
	public TextMesh txt_tabShop;
	
	public Transform t_modifyOk;
	public TextMesh txt_modifyOk;
	/*tabBtn end*/
	
	public Transform t_listView;
	public Transform t_listViewRoot;
	public UIDraggableCamera moveCamera;
	public GameObject prefab;
	
	public TextMesh txt_ins;
	
	/// <summary>
	/// Unlike the other panels, this flag is kept by hand. Awake sets it to true, and SetAwake
	/// keeps it in step with the panel's active state.
	/// </summary>
	[HideInInspector]
	public bool isAct;
	/// <summary>
	/// -1 means the rows are only shown; 1 means the rows are open for editing. Every tab switch
	/// resets it to -1.
	/// </summary>
	private int state = -1;

	public static void OpenUI()
	{
		if(!i.isAct)
		{
			i.SetAwake(true);
		}
	}

	private void Awake()
	{
		_i = this;
		isAct = true;
	}

	// Use this for initialization
	void Start ()
	{
		// The list root is a separate object, so it is switched along with the panel here and in
		// SetAwake.
		NGUITools.SetActive(t_listViewRoot.gameObject,isAct);
		InitFont();
		FreshUI();
	}
	
	private void InitFont()
	{
		txt_tabShop.font 			= Global.i.btnFont;
		txt_tabShop.renderer.material	= Global.i.btnMat;
		txt_tabShop.text			= LocalLang.FAMILY_SHOP;
		
		txt_tabStroage.font 		= Global.i.btnFont;
		txt_tabStroage.renderer.material= Global.i.btnMat;
		txt_tabStroage.text			= LocalLang.FAMILY_STORAGE;
		
		txt_modifyOk.font 			= Global.i.btnFont;
		txt_modifyOk.renderer.material = Global.i.btnMat;
		
		txt_ins.font 				= Global.i.nFont;
		txt_ins.renderer.material 	= Global.i.nFontMat;
		txt_ins.text				= LocalLang.FAMILY_DEVICE_INS;
	}

	public	void SetAwake(bool isShow)
	{
		isAct = isShow;
		NGUITools.SetActive(this.gameObject,isAct);
		NGUITools.SetActive(t_listViewRoot.gameObject,isAct);
		if(isAct)
		{
			FreshUI ();
		}
	}

	public	void FreshUI()
	{
		tab = 0;
		SwitchUI ();
	}

	/// <summary>
	/// Switching tabs always leaves edit mode and puts the button back to its modify label, so
	/// typed values that were never confirmed are not applied.
	/// </summary>
	private void SwitchUI()
	{
		state = -1;
		txt_modifyOk.text = LocalLang.MODIFY;
		switch (tab)
		{
			case 0:
				InitStorageUI ();
			break;
			case 1:
				InitShopUI ();
			break;
		}
	}

	private void InitShopUI()
	{
		t_tabShop.GetComponentInChildren<UISlicedSprite> ().spriteName = "upselected";
		t_tabStorage.GetComponentInChildren<UISlicedSprite> ().spriteName = "unupselect";
		
		InitPanelList(FDeviceMgrMsg.i.fdeviceMsgDic[1],t_listView);
	}

	private void InitStorageUI()
	{
		t_tabShop.GetComponentInChildren<UISlicedSprite> ().spriteName = "unupselect";
		t_tabStorage.GetComponentInChildren<UISlicedSprite> ().spriteName = "upselected";
		
		InitPanelList(FDeviceMgrMsg.i.fdeviceMsgDic[0],t_listView);
	}
	
	private void Close()
	{
		SetAwake(false);
		FMainPageUI.OpenUI();
	}

	private void ClickTabBtn(GameObject obj)
	{			
		Transform curBtn = obj.transform;
		if(curBtn == t_tabShop)
		{
			tab = 1;
		}
		else if(curBtn == t_tabStorage)
		{
			tab = 0;
		}
		SwitchUI ();
	}

	private void ClickOk()
	{
		// Continues only if the caller's post has the bit with value 128 set in its authory mask.
		// Otherwise it shows a prompt and returns without changing state.
		if((FamilyPostMgr.i.postAuthoryDic[FamilyMgr.i.selfInfo.t_post].authory & 128) == 0)
		{
			TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT,LocalLang.FAMILY_NO_AUTHORY,LocalLang.OK);
			return;
		}
		switch (state)
		{
		case -1:
			state = 1;
			ShowModifyStateUI(true);
			txt_modifyOk.text = LocalLang.OK;
			break;
		case 1:
			state = -1;
			ShowModifyStateUI(false);
			txt_modifyOk.text = LocalLang.MODIFY;
			// Copies every row's typed text into its DeviceInfo.juanxian before the values are
			// gathered by level.
			for (int i = 0; i<t_listView.GetChildCount(); i++)
			{
				Transform child = t_listView.GetChild(i);
				FDItemEvent self = child.GetComponent<FDItemEvent>();
				self.data.juanxian = CommonUtils.ParseInt(self.yx_input.text);
			}
			if(tab == 0)
			{
				// Has one slot per level, indexed by lv minus 1, so lv must be between 1 and 5. A
				// level with no entry stays 0. For example, levels 1 to 5 with values 10, 20, 0, 5
				// and 7 give "10|20|0|5|7".
				int[] arry = new int[5];
				foreach (DeviceInfo mdata in FDeviceMgrMsg.i.fdeviceMsgDic[0])
				{
					arry[mdata.lv - 1] = mdata.juanxian;
				}
				string str = string.Empty;
				for (int i = 0; i <arry.Length; i++)
				{
					if(i == 0)
					{
						str += arry[i];
					}
					else
					{
						str = str + "|" + arry[i];
					}
				}
				// The local copy is updated before sending, so the next read of device_store shows
				// the new values without waiting for a reply.
				FamilyMgr.i.self_familyInfo.device_store = str;
				GameUtils.SendMsg("familylist", "13","id",FamilyMgr.i.self_familyInfo.f_id,"store_vals",str);
			}
			else if(tab == 1)
			{
				// Builds the same five-slot string as the storage branch, here from the shop list,
				// and sends it with command "14".
				int[] arry = new int[5];
				foreach (DeviceInfo mdata in FDeviceMgrMsg.i.fdeviceMsgDic[1])
				{
					arry[mdata.lv - 1] = mdata.juanxian;
				}
				string str = string.Empty;
				for (int i = 0; i <arry.Length; i++)
				{
					if(i == 0)
					{
						str += arry[i];
					}
					else
					{
						str = str + "|" + arry[i];
					}
				}
				FamilyMgr.i.self_familyInfo.device_shop = str;
				GameUtils.SendMsg("familylist", "14","id",FamilyMgr.i.self_familyInfo.f_id,"shop_vals",str);
			}
		break;
		}
	}

	/// <summary>
	/// Changes only the active rows, because rows beyond the current list are kept hidden in the
	/// pool.
	/// </summary>
	public void ShowModifyStateUI(bool isShow)
	{
		int listCount;
		listCount = t_listView.GetChildCount();
		for (int i = 0; i<listCount; i++)
		{
			Transform child = t_listView.GetChild(i);
			if(Tool.IsObjActive(child.gameObject))
			{
				FDItemEvent self = child.GetComponent<FDItemEvent>();
				self.Selected(isShow);
			}
		}
	}


	/// <summary>
	/// Reuses existing children in order, creates the missing ones and hides the extra ones. With 3
	/// children and 5 items, 3 are reused and 2 are created. With 5 children and 3 items, the last
	/// 2 are hidden. An empty or null list hides all children.
	/// </summary>
	private void InitPanelList(List<DeviceInfo> s,Transform listviewParent)
	{
		if (s == null || s.Count == 0)
		{
			for(int i = 0;i<listviewParent.GetChildCount();i++)
			{
				NGUITools.SetActive(listviewParent.GetChild(i).gameObject,false);
				listviewParent.GetChild(i).localPosition = Vector3.zero;
			}
			return;
		}
		
		int curListNum = listviewParent.GetChildCount();
		for (int j = 0;j<curListNum;j++)
		{
			NGUITools.SetActive(listviewParent.GetChild(j).gameObject,true);
			listviewParent.GetChild(j).localPosition = Vector3.zero;
		}
		
		int myListNum = s.Count;
		for (int i = 0;i<myListNum;i++)
		{
			Transform obj = null;
			if(i >= curListNum)
			{
				obj = null;
				AddPanelListItem(null,s[i],i,listviewParent);
			}
			else
			{
				obj = listviewParent.GetChild(i);
				AddPanelListItem(obj.gameObject,s[i],i,listviewParent);
			}
		}
		for (int j = myListNum; j<curListNum;j++)
		{
			NGUITools.SetActive(listviewParent.GetChild(j).gameObject,false);
		}
		// Lays out the rows again, stops any running spring on the grid and moves the drag camera
		// back to the origin, so the new list starts scrolled to the top.
		listviewParent.GetComponent<UIGrid>().Reposition();
		
		SpringPosition spring = listviewParent.GetComponent<SpringPosition>();
		if(spring != null)
		{
			spring.enabled = false;
		}
		moveCamera.transform.localPosition = Vector3.zero;
	}
	
	
	private void AddPanelListItem(GameObject item,DeviceInfo data,int index,Transform t)
	{
		if(item == null)
		{
			item = Instantiate(prefab) as GameObject;
			item.layer = t.gameObject.layer;
			item.transform.parent = t;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
		}
		item.transform.localScale = Vector3.one;
		// Each row drives the shared drag camera, so dragging any row scrolls the whole list.
		item.GetComponent<UIDragCamera>().draggableCamera = moveCamera;
		
		FDItemEvent self = item.GetComponent<FDItemEvent>();
		self.data = data;
		// Gives each row 0 or 1 by its position, so even and odd rows alternate.
		self.index = index % 2;
		self.InitUI();
	}
}
