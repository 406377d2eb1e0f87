/*
 * Shows the family post manager. A fixed list of post rows sits on the left, and the right side
 * lists permissions for whichever post is selected. FreshLeftUI binds the post rows to postIds
 * from 100 upward and selects the first one. FreshRightUI marks each FamilyAuthory from the post's
 * bit mask and rebuilds the pooled checkbox rows. The row scripts edit
 * FamilyPostMgr.postAuthoryDic directly, and those changes are only sent to the server when the
 * panel closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPostMgrUI : MonoBehaviour
{
	private static FPostMgrUI _i;
	public static FPostMgrUI i
	{
		get{
			return _i;
		}
	}
	
	public Transform t_authoryListView;
	public Transform t_authoryListViewRoot;
	public UIDraggableCamera moveCamera;
	public Transform t_leftListView;
	public GameObject rightPrefab;

	
	public TextMesh txt_postTag;
	public TextMesh txt_authoryTag;
	
	[HideInInspector]
	public GameObject selectedObj;

	public static void OpenUI()
	{
		if(!i.isAct)
		{
			i.SetAwake(true);
		}
	}
	
	public	void SetAwake(bool isShow)
	{
		NGUITools.SetActive(this.gameObject,isShow);
		NGUITools.SetActive(t_authoryListViewRoot.gameObject,isShow);
		if(isShow)
		{
			FreshUI ();
		}
	}
	
	[HideInInspector]
	public bool isAct{
		get {
			return Tool.IsObjActive(this.gameObject);
		}
	}
	
	private void Awake()
	{
		_i = this;
	}
	// Use this for initialization
	void Start ()
	{
		// Forces the permission list root on at start, and SetAwake toggles it with the panel
		// afterwards.
		NGUITools.SetActive(t_authoryListViewRoot.gameObject,true);
		InitFont();
		FreshUI();
	}
	
	private void InitFont()
	{
		txt_postTag.font = Global.i.nFont;
		txt_postTag.renderer.material = Global.i.nFontMat;
		txt_postTag.text = LocalLang.FAMILY_POST;
		
		txt_authoryTag.font = Global.i.nFont;
		txt_authoryTag.renderer.material = Global.i.nFontMat;
		txt_authoryTag.text = LocalLang.FAMILY_AUTHORY;

	}

	public	void FreshUI()
	{
		FreshLeftUI();
	}
	
	/// <summary>
	/// Child i is bound to postId i + 100, so 3 children use keys 100, 101 and 102. Each of those
	/// keys must exist in postAuthoryDic. Only the first child is selected, and it fills the
	/// right-hand list.
	/// </summary>
	public	void FreshLeftUI()
	{
		for (int i = 0; i < t_leftListView.GetChildCount(); i++)
		{
			Transform trans = t_leftListView.GetChild(i);
			FPLItemEvent self = trans.GetComponent<FPLItemEvent>();
			self.InitUI(FamilyPostMgr.i.postAuthoryDic[i + 100]);
			if(i == 0)
			{
				self.Selected(true);
				selectedObj = trans.gameObject;
				FreshRightUI(self.data.postId);
			}
			else
			{
				self.Selected(false);
			}
		}
	}
	
	/// <summary>
	/// Sets isHave on the shared FamilyAuthory objects from the post's mask. Because the objects
	/// are shared, their flags always describe the post that was shown last. For example, a mask of
	/// 6 marks ids 2 and 4 and clears id 1.
	/// </summary>
	public void FreshRightUI(int postId)
	{
		FamilyPostAuthory postAuthory = FamilyPostMgr.i.postAuthoryDic[postId];
		int hasAuthory = postAuthory.authory;
		for (int i = 0; i < FamilyPostMgr.i.familyAuthoryList.Count; i++) 
		{
			FamilyAuthory authory2 = FamilyPostMgr.i.familyAuthoryList[i];
			if((authory2.id & hasAuthory) != 0)
			{
				authory2.isHave = true;
			}
			else
			{
				authory2.isHave = false;
			}
		}
		InitRPanelList(FamilyPostMgr.i.familyAuthoryList,t_authoryListView);
	}
	
	/// <summary>
	/// Ignores clicks while the current row is being renamed. Otherwise it deselects the old row,
	/// selects the clicked one and shows its permissions.
	/// </summary>
	private void ClickLeftItem(GameObject obj)
	{
		FPLItemEvent fevent = null;
		if(selectedObj != null)
		{
			fevent = selectedObj.GetComponent<FPLItemEvent>();
			if(fevent.isEdit())
			{
				return;
			}
			fevent.Selected(false);
		}
		fevent = obj.GetComponent<FPLItemEvent>();
		fevent.Selected(true);
		selectedObj = obj;
		FreshRightUI(fevent.data.postId);
	}
	
	
	/// <summary>
	/// Uses the same pooling as the device list: it reuses children in order, creates the missing
	/// ones from rightPrefab and hides the extra ones, then repositions the grid and resets the
	/// scroll.
	/// </summary>
	private void InitRPanelList(List<FamilyAuthory> s,Transform listviewParent)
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
				AddPanelListItem(null,s[i],listviewParent);
			}
			else
			{
				obj = listviewParent.GetChild(i);
				AddPanelListItem(obj.gameObject,s[i],listviewParent);
			}
		}
		for (int j = myListNum; j<curListNum;j++)
		{
			NGUITools.SetActive(listviewParent.GetChild(j).gameObject,false);
		}
		listviewParent.GetComponent<UIGrid>().Reposition();
		
		SpringPosition spring = listviewParent.GetComponent<SpringPosition>();
		if(spring != null)
		{
			spring.enabled = false;
		}
		moveCamera.transform.localPosition = Vector3.zero;
	}
	
	private void AddPanelListItem(GameObject item,FamilyAuthory data,Transform t)
	{
		if(item == null)
		{
			item = Instantiate(rightPrefab) as GameObject;
			item.layer = t.gameObject.layer;
			item.transform.parent = t;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
		}
		item.transform.localScale = Vector3.one;
		item.GetComponent<UIDragCamera>().draggableCamera = moveCamera;
		
		FPRItemEvent self= item.GetComponent<FPRItemEvent>();
		self.data = data;
		self.InitUI();
	}
	

	
	/// <summary>
	/// Sends every post in the dictionary as an entry in familyPostData, with its id, its
	/// Base64-encoded name and its permission mask. The payload is sent as a JSON string before the
	/// panel is hidden and FamilyMgrUI is opened.
	/// </summary>
	private void Close()
	{
		ArrayList list = new ArrayList();
		foreach(KeyValuePair<int, FamilyPostAuthory> kv in FamilyPostMgr.i.postAuthoryDic)
		{
			Hashtable table = new Hashtable();
			table.Add("post", kv.Value.postId);
			table.Add("post_name", CommonUtils.Base64Encode(kv.Value.postName));
			table.Add("post_limit", kv.Value.authory);
			list.Add(table);
		}
		
		Hashtable table2 = new Hashtable();
		table2.Add("familyPostData",list);
		
		GameUtils.SendMsg("familypost", "4","id",DataFactory.MyUserData.family_id,"name",FamilyMgr.i.self_familyInfo.f_name,"familyPostData",JSONObject.ToString(table2));
		
		SetAwake(false);
		FamilyMgrUI.OpenUI();
	}
	
	/// <summary>
	/// Passes the flag on to every child's SetBoxActive, including hidden pooled rows.
	/// </summary>
	public void FreshRightClick(bool isActive)
	{
		int childCount = t_authoryListView.childCount;
		for(int i = 0; i<childCount ; i++)
		{
			Transform child = t_authoryListView.GetChild(i);
			FPRItemEvent childEvent = child.GetComponent<FPRItemEvent>();
			childEvent.SetBoxActive(isActive);
		}
	}
}
