/*
 * Drives the market screen. Static OpenUI loads the "MarketUI" level, and the new instance
 * registers itself as i, fills in localized labels and asks MarketMgr to open a tab. The requested
 * tab is carried from OpenUI to Start in the static m_nTabToOpen. FreshList, InstMoreItem, SetPage
 * and ShowTab fill the list, the page indicator and the tab look. Button clicks go through
 * OnBtnClick to MarketMgr or MarketAuctionUI, and GC tears down the screen and MarketMgr together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/**
 * 商城UI
 */
public class MarketUI : MonoBehaviour
{
	
	public GameObject m_btnClose;
	public GameObject m_btnLeft;
	public GameObject m_btnRight;
	public GameObject m_btnAdd;
	public GameObject m_btnAddObj;
	public GameObject m_btnAddPet;
	public GameObject m_gAddBg;
	public GameObject m_gAddWindow;
	public GameObject m_gLockBone;
	public GameObject m_gLockTip;
	
	public TextMesh  m_txtUserGold;
	public TextMesh m_txtUserBone;
    public TextMesh m_txtUserBoneLock;
	public TextMesh m_txtPage;
	public GameObject m_listItemPrefab;
	public GameObject m_getMoreItemPrefab;
	public Transform m_listViewChild;
	//拖动灰椅相关
	public UIDraggableCamera m_draggableCamera;
	
	/// <summary>
	/// Whether the add window is open, so the add button can toggle it.
	/// </summary>
	private bool m_bShowAddBtns;
	
	public GameObject[] m_tabs = new GameObject[4];
	
	private const int TIP_WIDTH = 22;
	
	private static MarketUI _i;
	public static MarketUI i {get {return _i;}}
	
	/// <summary>
	/// Tab that the next Start should open. -1 means no request, and Start then falls back to
	/// MarketType.Item.
	/// </summary>
	private static int m_nTabToOpen = -1;
	
	/// <summary>
	/// The row that is currently highlighted, so selecting another row can unhighlight it first.
	/// </summary>
	private MarketListItemAttr m_lastSel;
	
	/// <summary>
	/// Local position the drag camera returns to whenever the list is cleared or rebuilt, so each
	/// new list starts from the same scroll position.
	/// </summary>
	private Vector3 vCamPos0 = new Vector3(0, -88, 0);
	
	public static void OpenUI() 
	{
		Debug.Log("[MarketUI.OpenUI]");
		GC();
		Native.i.LoadLv("MarketUI");
	}
	
	public static void OpenUI(int tab) 
	{
		Debug.Log("[MarketUI.OpenUI] tab : " + tab);
		// GC runs first because it resets m_nTabToOpen to -1. Setting the tab afterwards keeps it
		// for the Start of the new instance.
		GC();
		Native.i.LoadLv("MarketUI");
		m_nTabToOpen = tab;
		
	}
	
	public static void GC() {
		// Acts only when an instance exists, so with no screen open m_nTabToOpen is left
		// untouched.
		if (i != null) {
			m_nTabToOpen = -1;
			Destroy(i.gameObject);
			MarketMgr.GC();
		}
	}
	
	public static void iUpdMoney()
	{
		// Returns without effect while no market screen is open.
		if (i == null) {
			return;
		}
		i.UpdMoney();
	}
	
	private void UpdMoney() {
		m_txtUserGold.text = DataFactory.MyUserData.sGameMoney;
        m_txtUserBone.text = DataFactory.MyUserData.sRMBMoney;
        // bindRMB is numeric and converted here, unlike the two string fields above.
        m_txtUserBoneLock.text = DataFactory.MyUserData.bindRMB.ToString();
	}

	void Awake () {
		_i = this;
		
		// When a Global object exists, the UI is parented under it. Otherwise the map is
		// initialized and the item, item-description and shop XML are loaded from Store into their
		// managers.
		if (Global.i != null) {
			transform.parent = Global.i.transform;
		} else {
			Global.InitMap();
			ItemMgr.i.coreXml = Store.i.GetRes<string>("xml/item");
			ItemMgr.i.desXml = Store.i.GetRes<string>("xml/lang/item_des");
			ShopMgr.i.xml = Store.i.GetRes<string>("xml/shop");
		}
	}
	
	// Use this for initialization
	void Start () {
		InitUI();
		
		// The stored tab number is cast straight to MarketType.
		if (m_nTabToOpen != -1) {
			MarketMgr.i.OpenTab((MarketType)m_nTabToOpen);
		} else {
			MarketMgr.i.OpenTab (MarketType.Item);
		}
	}
	
	private void InitUI () {
		Tool.GetBtnText(m_tabs[0]).text = LocalLang.Market.ITEM;
		Tool.GetBtnText(m_tabs[1]).text = LocalLang.Market.PET;
		Tool.GetBtnText(m_tabs[2]).text = LocalLang.Market.MYADD;
		Tool.GetBtnText(m_tabs[3]).text = LocalLang.Market.MYREMOVE;
		
		Tool.GetBtnText(m_btnAdd).text = LocalLang.Market.ADD;
		Tool.GetBtnText(m_btnAddObj).text = LocalLang.Market.ITEM;
		Tool.GetBtnText(m_btnAddPet).text = LocalLang.Market.PET;
		
		// Tool.BreakLine wraps the lock tip text at TIP_WIDTH (22).
		Tool.GetBtnText(m_gLockTip).text = Tool.BreakLine(LocalLang.Market.LOCKTIP, TIP_WIDTH);
		
		i.UpdMoney();
		// Starts with a "0/0" page label, the add window closed and the lock tip hidden.
		SetPage(0, 0);
		ShowAddBtns(false);
		SetShowLockTip(false);
	}
	
	public void SetPage(int curr, int max) {
		m_txtPage.text = curr.ToString() + "/" + max.ToString();
	}
	
	/// <summary>
	/// Shows or hides the add window and swaps the add button caption between the cancel and add
	/// texts. m_bShowAddBtns keeps the state for the toggle in OnBtnClick.
	/// </summary>
	public void ShowAddBtns(bool bShow) {
		m_bShowAddBtns = bShow;
		Tool.NGUIActive(bShow, m_gAddWindow);
		
		if (bShow) {
			Tool.GetBtnText(m_btnAdd).text = LocalLang.Market.CANCLEADD;
		} else {
			Tool.GetBtnText(m_btnAdd).text = LocalLang.Market.WILLADD;
		}
	}
	
	/// <summary>
	/// Resets all four tabs to the "label" sprite at depth 1, then gives the chosen tab "labelOn"
	/// at depth 3 so it draws above the others. index must be 0–3.
	/// </summary>
	public void ShowTab(int index) {
		for (int i = 0; i < 4; i++) {
			UISprite bg = Tool.GetBtnSprite(m_tabs[i]);
			
			bg.spriteName = "label";
			bg.MakePixelPerfect();
			bg.depth = 1;
		}
		
		UISprite bg1 = Tool.GetBtnSprite(m_tabs[index]);
		
		bg1.spriteName = "labelOn";
		bg1.MakePixelPerfect();
		bg1.depth = 3;
	}
	
	public static void iClearList() {
		if (i != null) {
			Debug.Log("...........Clear");
            Tool.DestroyAllChild(i.m_listViewChild);
            
            i.ResetDragCamera();
		}
	}
	
	public void Reposition() {
		// repositionNow makes the UIGrid lay out its children again, picking up rows that were
		// just added or removed.
		UIGrid grid = m_listViewChild.GetComponent<UIGrid>();
        grid.repositionNow = true;
        
        ResetDragCamera();
	}
	
	/// <summary>
	/// Clears the old rows and returns early on a null or empty list. Otherwise it sorts with
	/// MarketMgr.SortByUUID, adds one row per entry and re-lays the grid.
	/// </summary>
	public void FreshList(List<MarketListItemData> list, int type)
	{
		Debug.Log("...........FreshList");
		Tool.DestroyAllChild(m_listViewChild);
		Reposition();
		
		ResetDragCamera();
		
		if (list == null || list.Count == 0) {
			return;
		}
        // The sort works in place, so the caller's list is reordered too.
        list.Sort(MarketMgr.SortByUUID);
		int count = 0;
		foreach (MarketListItemData listItem in list) {
			InstItem(listItem, count, type);
			count++;
		}
		Reposition();
	}
	
	private void ResetDragCamera() {
		if (m_draggableCamera != null) {
			m_draggableCamera.transform.localPosition = vCamPos0;
		}
	}
	
	/// <summary>
	/// Instantiates one row under the grid with an identity local transform and names it "_item_"
	/// plus its position (for example "_item_0", "_item_1"). It then gives the row its data, its
	/// type and the shared drag camera.
	/// </summary>
	private void InstItem (MarketListItemData listItem, int count, int type) {
		GameObject obj = (GameObject) GameObject.Instantiate(m_listItemPrefab);
        obj.transform.parent = m_listViewChild;
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localPosition = Vector3.zero;
        StringBuilder sb = new StringBuilder();
        sb.Append("_item_");
        sb.Append(count);
        obj.transform.name =  sb.ToString();
        
        MarketListItemAttr itemAttr = obj.GetComponent<MarketListItemAttr>();
		itemAttr.SetData(listItem, type);
		itemAttr.draggableCamera = m_draggableCamera;
		Debug.Log("------------------");
	}
	
	/// <summary>
	/// Appends one "item_GetMore" row that carries type and uuid, set up the same way as the list
	/// rows.
	/// </summary>
	public void InstMoreItem(int type, int uuid) 
	{
		GameObject obj = (GameObject) GameObject.Instantiate(m_getMoreItemPrefab);
        obj.transform.parent = m_listViewChild;
        obj.transform.localScale = Vector3.one;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.name =  "item_GetMore";
        
        GetMoreItemAttr itemAttr = obj.GetComponent<GetMoreItemAttr>();
		itemAttr.SetData(type, uuid);
		itemAttr.draggableCamera = m_draggableCamera;
		Debug.Log("==================");
	}
	
	/// <summary>
	/// Keeps at most one row highlighted: the previous row is switched off and the new one on.
	/// Passing null only clears the highlight.
	/// </summary>
	public void SetSelected(MarketListItemAttr attr) {
		if (m_lastSel != null) {
			m_lastSel.Selected(false);
		}
		
		if (attr != null) {
			attr.Selected(true);
		}
		
		m_lastSel = attr;
	}
    
    /// <summary>
    /// 有按钮按下
    /// </summary>
    /// <param name="obj"></param>
    void OnBtnClick(GameObject obj)
    {
    	// Each button is checked in turn and the first match returns. Clicks that match none of
    	// them fall through to the tab check.
    	if (obj == m_btnClose) {
    		GC();
    		return;
    	}
    	
    	if (obj == m_btnLeft) {
    		MarketMgr.i.ShowPrePage();
    		return;
    	}
    	
    	if (obj == m_btnRight) {
    		MarketMgr.i.ShowNextPage();
    		return;
    	}
    	
    	if (obj == m_btnAdd) {
    		ShowAddBtns(!m_bShowAddBtns);
    		return;
    	}
    	
    	if (obj == m_btnAddObj) {
    		MarketAuctionUI.OpenUI(MarketObjType.Item);
    		return;
    	}
    
    	if (obj == m_btnAddPet) {
    		MarketAuctionUI.OpenUI(MarketObjType.Pet);
    		return;
    	}
    	
    	if (obj == m_gAddBg) {
    		ShowAddBtns(false);
    		return;
    	}
    	
    	// Tab button i opens MarketType value i+1, so m_tabs[0] maps to 1.
    	for (int i = 0; i < 4; i ++) {
    		if (obj == m_tabs[i]) {
    			MarketMgr.i.OpenTab((MarketType)(i+1));
    		}
    	}
    }
    
    /// <summary>
    /// Hovering over the locked-bone icon shows the lock tip, and moving off it (OnMouseOut) hides
    /// the tip again.
    /// </summary>
    void OnMouseOver(GameObject obj) {
    	if (obj == m_gLockBone) {
    		SetShowLockTip(true);
    	}
    }
    
    void OnMouseOut(GameObject obj) {
    	if (obj == m_gLockBone) {
    		SetShowLockTip(false);
    	}
    }
    
    void SetShowLockTip(bool bShow) {
    	Tool.NGUIActive(bShow, m_gLockTip);
    }
}
