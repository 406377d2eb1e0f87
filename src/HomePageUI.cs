/*
 * Drives the family home page: a scrollable list of families from FamilyMgr keyed by search text,
 * the selected family's declaration, and buttons to create, join, search and load more. FreshUI
 * rebuilds the list from the entry for FamilyMgr.i.s_index, selects the first row and decides
 * whether the load-more button shows. A single space is the key for the unfiltered list. Entering
 * an existing family requests any missing family data, opens FamilyUI and destroys the screen root
 * through BgClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomePageUI : MonoBehaviour
{
	/// <summary>
	/// LINENUM serves as both the join level limit and the declaration wrap width, so changing it
	/// changes both.
	/// </summary>
	public const int LINENUM = 20;
	
	public Transform t_CreateFamilyUI;
	//  创建公会UI
	public Transform t_listViewRoot;
	// ScrollView根目录
	public Transform t_listView;
	// 内容根目录
	private static HomePageUI _i;
	public TextMesh txt_familyTag;
	// 家族标签
	public YxInput yx_search;
	// 搜索条
	public Transform t_search;
	// 搜索按钮
	public TextMesh txt_declarationTag;
	// 公告标签
	public TextMesh txt_declaration;
	// 公告内容
	public TextMesh txt_join;
	// 加入按钮文本
	public TextMesh txt_create;
	// 创建按钮文本
	public Transform t_join;
	// 加入按钮
	public Transform t_create;
	// 创建按钮
	public GameObject prefab;
	public UIDraggableCamera moveCamera;
	// 拖曳脚本
	public Transform t_more;
	// 加载更多
	public TextMesh txt_more;
	// 加载更多文本
	
	private GameObject selected;
	// 当前所选择的
	public BgClose bgClose;

	private System.DateTime preFreshFamilyTime = System.DateTime.Now;
	public static HomePageUI i {
		get { return _i;}
	}
	
	public static void OpenUI ()
	{
		// Unlike CreateFamilyUI.OpenUI, this tolerates a missing instance and simply does nothing.
		if (i != null && !i.isAct) {
			i.SetAwake (true);
		}
	}
	
	[HideInInspector]
	public bool isAct{
		get{ return gameObject.active; }
	}
	
	public void SetAwake (bool isAwake)
	{
		NGUITools.SetActive (gameObject, isAwake);
		NGUITools.SetActive (t_listViewRoot.gameObject, isAwake);
		if (isAwake) {	// 更新页面
			FreshUI ();
		}
	}
	
	void Awake ()
	{
		_i = this;
	}
	
	void Start ()
	{
		InitFont ();
		NGUITools.SetActive (t_listViewRoot.gameObject, isAct);
		FreshUI ();
	}
	
	public void FreshUI ()
	{
		FreshUI (0);
	}
	
	public void FreshUI (int preCnt)
	{
		// With no cached lists, only the load-more button is hidden; existing rows stay as they
		// are.
		if (FamilyMgr.i.familiesDic.Count == 0) {
			NGUITools.SetActive (t_more.gameObject, false);
			return;
		}
		// The current s_index key must already be present in familiesDic here.
		InitPanelList (FamilyMgr.i.familiesDic [FamilyMgr.i.s_index], t_listView, preCnt);
		if (FamilyMgr.i.familiesDic [FamilyMgr.i.s_index].Count > 0) {
			// 选中第一个
			Transform tran = t_listView.GetChild (0);
			HFamilyItem fitem = tran.GetComponent<HFamilyItem> ();
			fitem.Select (true);
			selected = tran.gameObject;
			// 显示公告
			SetDelcare (selected.GetComponent<HFamilyItem> ().data.f_declare);
		}
		
		if (FamilyMgr.i.s_index != " ") {	// 搜索不显示下载更多按钮
			NGUITools.SetActive (t_more.gameObject, false);
		} else {
			// For the unfiltered list, familiesEndDic marks that no further pages remain.
			if (FamilyMgr.i.familiesEndDic [FamilyMgr.i.s_index]) {
				NGUITools.SetActive (t_more.gameObject, false);
			} else {
				NGUITools.SetActive (t_more.gameObject, true);
			}
		}
	}
	
	private void InitFont ()
	{
		// 创建
		txt_create.font = Global.i.btnFont;
		txt_create.renderer.material = Global.i.btnMat;
		txt_create.text = LocalLang.FAMILY_CREATE;
		// 加入
		txt_join.font = Global.i.btnFont;
		txt_join.renderer.material = Global.i.btnMat;
		txt_join.text = LocalLang.FAMILY_JOININ;
		
		// For members the create button is relabelled and ClickButtons routes it to InFamily,
		// while the join button is hidden.
		if (DataFactory.MyUserData.isInFamily) {
			txt_create.text = LocalLang.FAMILY_IN;
			NGUITools.SetActive (t_join.gameObject, false);
		}
		// 家族
		txt_familyTag.font = Global.i.nFont;
		txt_familyTag.renderer.material = Global.i.nFontMat;
		txt_familyTag.text = LocalLang.FAMILY_CLUB;
		// 公告
		txt_declaration.font = Global.i.nFont;
		txt_declaration.renderer.material = Global.i.nFontMat;
		txt_declaration.text = string.Empty;
		
		txt_declarationTag.font = Global.i.nFont;
		txt_declarationTag.renderer.material = Global.i.nFontMat;
		txt_declarationTag.text = LocalLang.FAMILY_DECLARATION;
		// 搜索框
		yx_search.label.font = Global.i.nFont;
		yx_search.label.renderer.material = Global.i.nFontMat;
		yx_search.label.text = string.Empty;
		// 加载更多
		txt_more.font = Global.i.nFont;
		txt_more.renderer.material = Global.i.nFontMat;
		txt_more.text = LocalLang.GET_MORE;
	}
	
	#region 静态方法集
	private void InFamily ()
	{
		// Each request is sent only for data FamilyMgr does not yet hold, so reopening does not
		// repeat those queries.
		if (FamilyMgr.i.selfInfo == null) {
			GameUtils.SendMsg ("familypeople", "1",
				"id", DataFactory.MyUserData.family_id,
				"t_user_id", DataFactory.MyUserId
			);
		}
		if (FamilyMgr.i.self_familyInfo == null) {
			GameUtils.SendMsg ("familylist", "1", "id", DataFactory.MyUserData.family_id);
		}
		if (DataFactory.MyUserData.family_id > 0) {
			GameUtils.SendMsg ("up", "8",
				"fresh_type", "1",
				"u", DataFactory.MyUserId
			);
		}
		
		// FamilyUI opens first; then bgClose.Close destroys the object last passed to
		// BgClose.SetTarget, which FamilyHomePageUI sets to its own root.
		FamilyUI.OpenUI ();
		// 打开主界面
		// 关闭
		bgClose.Close ();
	}
	
	private void ClickButtons (GameObject gameObject)
	{
		Transform t = gameObject.transform;
		if (t == t_create) {
			if (DataFactory.MyUserData.isInFamily) {
				InFamily ();
			} else {
				i.SetAwake (false);
				// If the creation panel has never woken, activating its object runs its Awake;
				// after that, OpenUI reuses the instance.
				if (CreateFamilyUI.i == null) {
					NGUITools.SetActive (t_CreateFamilyUI.gameObject, true);
				} else {
					CreateFamilyUI.OpenUI ();
				}
			}
		} else if (t == t_join) {
			if (selected == null) {
				TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, LocalLang.FAMILY_CHOOSE_ONE, LocalLang.OK);
			} else if (DataFactory.MyUserData.level < HomePageUI.LINENUM) {
				TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, string.Format (LocalLang.FAMILY_APPLY_LVL, HomePageUI.LINENUM), LocalLang.OK);
			} else {
				HFamilyItem item = selected.GetComponent<HFamilyItem> ();
				int id = item.data.f_id;
				GameUtils.SendMsg ("familypeople", "2", "id", id);
			}
		} else if (t == t_search) {
			if (string.IsNullOrEmpty (yx_search.text)) {
				FamilyMgr.i.s_index = " ";
				// Clearing the search returns to the unfiltered list, but refreshes only when that
				// list was already loaded.
				if (!FamilyMgr.i.familiesDic.ContainsKey (FamilyMgr.i.s_index)) {
					return;
				}
				FreshUI ();
			} else {
				string text = yx_search.text;
				if (FamilyMgr.i.familiesDic.ContainsKey (text)) {
					FamilyMgr.i.s_index = text;
					FreshUI ();
				} else {
					FamilyMgr.i.s_index = yx_search.text;
					GameUtils.SendMsg ("familylist", "12", "name", CommonUtils.Base64Encode(text));
					FamilyMgr.i.s_index = text;
				}
			}
		}
	}
	
	public void GetMore ()
	{
		GameUtils.SendMsg ("familylist", "1",
			"idx", FamilyMgr.i.familiesCountDic [" "]++
		);
		if (FamilyMgr.i.familiesCountDic [" "] >= 3) {	// 超过三次不显示
			NGUITools.SetActive (t_more.gameObject, false);
		}
	}
	
	public void NextOne ()
	{
		moveCamera.Press (true);
		// Paging simulates a press, drag and release on the draggable camera, using 50 units per
		// row step and 150 per page.
		moveCamera.Drag (new Vector2 (0f, 50f));
		moveCamera.Press (false);
	}
	
	public void LastOne ()
	{
		moveCamera.Press (true);
		moveCamera.Drag (new Vector2 (0f, -50f));
		moveCamera.Press (false);
	}
	
	public void NextPage ()
	{
		moveCamera.Press (true);
		moveCamera.Drag (new Vector2 (0f, 150f));
		moveCamera.Press (false);
	}
	
	public void LastPage ()
	{
		moveCamera.Press (true);
		moveCamera.Drag (new Vector2 (0f, -150f));
		moveCamera.Press (false);
	}
	
	public void SetDelcare (string delcare)
	{
		txt_declaration.text = Tool.BreakLine(delcare, LINENUM);
	}
	
	private void ClickItem (GameObject obj)
	{
		// 取消之前选中的
		if (selected != null) {
			selected.GetComponent<HFamilyItem> ().Select (false);
		}
		// 选中当前选择的
		obj.GetComponent<HFamilyItem> ().Select (true);
		selected = obj;
		// 显示公告
		SetDelcare (obj.GetComponent<HFamilyItem> ().data.f_declare);
	}
	
	public void ShowTiShi (string text)
	{
		TipDlg.i.AlertMsg (LocalLang.CommConst.STR_PROMPT, text, LocalLang.OK);
	}
	#endregion
	
	#region 列表
	private void InitPanelList (List<FamilyInfo> s, Transform listviewParent, int preCnt=0)
	{
		if (s == null || s.Count == 0) {
			// With no data, every pooled row is hidden and reset rather than destroyed, so later
			// lists can reuse it.
			for (int i = 0; i < listviewParent.GetChildCount(); i++) {
				NGUITools.SetActive (listviewParent.GetChild (i).gameObject, false);
				listviewParent.GetChild(i).localPosition = Vector3.zero;
			}
			return;
		}
		int prefabCnt = listviewParent.GetChildCount ();
		// 激活所有panel
		for (int i = 0; i < prefabCnt; i++) {
			NGUITools.SetActive (listviewParent.GetChild (i).gameObject, true);
			listviewParent.GetChild(i).localPosition = Vector3.zero;
		}
		int cnt = s.Count;
		for (int i = 0; i < cnt; i++) {
			Transform t = null;
			// Rows beyond the pool are instantiated from prefab, and existing children are reused
			// by index.
			if (i >= prefabCnt) {
				t = null;
				AddPanelListItem (null, s [i], listviewParent, i);
			} else {
				t = listviewParent.GetChild (i);
				AddPanelListItem (t.gameObject, s [i], listviewParent, i);
			}
		}
		// 去除多余的panel
		for (int i = cnt; i < prefabCnt; i++) {
			NGUITools.SetActive (listviewParent.GetChild (i).gameObject, false);
		}
		
		listviewParent.GetComponent<UIGrid> ().Reposition ();
		SpringPosition sp = moveCamera.GetComponent<SpringPosition>();
		if(sp != null){
			// The spring is disabled so it does not pull the camera away from the position set
			// below.
			sp.enabled = false;
		}
		// 重置panellist位置
		if(preCnt==0){
			moveCamera.transform.localPosition = Vector3.zero;
		}else{
			// For example, a preCnt of 10 moves the camera down by 140*(10-2) = 1120 units.
			moveCamera.transform.localPosition = -Vector3.up * (140*(preCnt-2));
		}
	}
	
	//加载一个家族条目
	//如果GO==null，则初始化一个新的
	//否则简单重置数据
	private void AddPanelListItem (GameObject item, FamilyInfo data, Transform t, int i)
	{
		if (item == null) {
			item = Object.Instantiate (prefab) as GameObject;
			item.layer = t.gameObject.layer;
			// New rows take the list's layer and parent, with a reset transform so that
			// UIGrid.Reposition can place them.
			item.transform.parent = t;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
		}
		item.transform.localScale = Vector3.one;
		item.GetComponent<UIDragCamera> ().draggableCamera = moveCamera;
		// Row click messages go to this HomePageUI object.
		item.GetComponent<UIButtonMessage> ().target = gameObject;
		HFamilyItem hfi = item.GetComponent<HFamilyItem> ();
		hfi.data = data;
		hfi.InitUI (i);
	}
	
	#endregion
}
