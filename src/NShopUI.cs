/*
 * Runs the shop and bag window as a singleton. Static OpenUI records the requested type, tab and
 * index, then either loads the NShopUI level when no instance exists or shows the current one
 * again. Choosing a tab or category reloads the list from BagMgr or ShopMgr and pages it through
 * the GoodsItemAttr slots under t_goodsLVParent, laid out for 20. The first and last slots become
 * previous and next buttons when there are more pages. Clicking a slot turns the page, opens
 * ItemDetailUI for a shop item, or places a bag item in the scene, and static helpers refresh or
 * mark slots by bag key while the window is open.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class NShopUI : MonoBehaviour 
{
    // 类型 - 商店
    public const int TYPE_SHOP = 2;
    // 类型 - 背包
    public const int TYPE_BAG = 1;
    /// <summary>
    /// Local position the list camera is snapped back to after every list refresh.
    /// </summary>
    private Vector3 cameraPos = new Vector3(330, 0, 0);
	private const int FEED_POWER = 4;
	private const int BONE_BONE = 1 ;
	
    // 支持显示 Item 的容量 ... 20 个哦
    public const int ITEM_NUM = 20;

    // 骨头
	public const string SPRITE_NAME_BONES = "bones";
	// 金币
	public const string SPRITE_NAME_COIN = "coin";
	
	/// <summary>
	/// Static so OpenUI can set it before an instance exists. SltBagItem, OnClickReset and
	/// IsTypeAct branch on it.
	/// </summary>
	public static int nowType;
	
	/// <summary>
	/// Written by OpenUI, then overwritten by ClickSubMenu with the selected category's type, or 0
	/// when no category is selected.
	/// </summary>
	private static int nowIdx;
	
	public Transform t_goodsLVParent;
	
	public ItemDetailUI detail;
	
	public UIGrid goodsGrid;
	public UIDraggableCamera moveCamera;

	public Transform tfBag;
	public Transform tfBagSlt;
	public Transform tfShop;
	public Transform tfShopSlt;
	public TextMesh txtBag;
	public TextMesh txtShop;
	public Transform tfBtnBackN;
	
	/// <summary>
	/// The current tab, TYPE_BAG or TYPE_SHOP. SetAwake sets it to TYPE_BAG whenever the window is
	/// shown.
	/// </summary>
	public static int nowSltType = NShopUI.TYPE_SHOP;

    // 序列索引
    public int index;
    // 是否是第一页标识
    private bool isFirstPage;
    // 是否是最后一页标识

    private bool isLastPage;
	
    private int curPageSize;
	
    private GameObject typeSelectedObj;
    private GameObject itemSelectedObj;
    private static NShopUI _i;
    /// <summary>
    /// Set in Awake. After OnClickClose destroys the object, Unity's overloaded equality makes i
    /// compare equal to null, so the next OpenUI loads the level again.
    /// </summary>
    public static NShopUI i
    {
        get { return _i; }
        set { _i = value; }
    }
    private List<ShopItem> shopList;
    private List<BagItem> bagList;

    private int curPage;

	/// <summary>
	/// Tab value 1 is TYPE_BAG, and the index defaults to 0.
	/// </summary>
	public static void OpenUI(int type)
	{
		OpenUI(type, 1);
	}
	
	public static void OpenUIBone(object param)
	{
		OpenUI(5, 2, 1);
	}
	
	public static void ActPowerPage(object param)
	{
		OpenUI(0, 2, FEED_POWER);
	}
	
	/// <summary>
	/// Records the values before loading or reactivating. SetAwake then sets nowSltType to TYPE_BAG
	/// and ClickSubMenu rewrites nowIdx, so nowType is the value the rest of the class reads
	/// afterwards.
	/// </summary>
	public static void OpenUI(int type, int sltType, int idx)
	{
		nowIdx = idx;
		nowType = type;
		nowSltType = sltType;
		if(i == null)
		{
			// No instance yet: loading the level creates one, whose Awake registers it and whose
			// Start shows it.
			Native.i.LoadLv("NShopUI");
		}
		else
		{
			i.SetAwake(true);
		}
	}
	
	public static void OpenUI(int type , int sltType)
	{
		OpenUI(type, sltType, 0);
	}

    /// <summary>
    /// True only while an instance exists and its GameObject is active.
    /// </summary>
    public static bool IsOpen
    {
        get { return i != null && i.IsAct; }
    }

	public static void Unact()
	{
		if(i == null)
		{
			return;
		}
		i.OnClickClose(null);
	}

    public bool IsAct
    {
        get { return gameObject.active; }
    }

    /// <summary>
    /// Registers the singleton first so static calls work at once. With Global present, the window
    /// is attached under Global's transform. Otherwise the global map is initialized and the item,
    /// item-description and shop XML are handed to the managers.
    /// </summary>
    private void Awake()
    {
        _i = this;
		
		if(Global.i != null)
		{
			transform.parent = Global.i.transform;
		}
		else{
			Global.InitMap();
	        // 解析物品 xml
	        ItemMgr.i.coreXml = Store.i.GetRes<string>("xml/item");
	        ItemMgr.i.desXml = Store.i.GetRes<string>("xml/lang/item_des");
	        ShopMgr.i.xml = Store.i.GetRes<string>("xml/shop");
		}
    }

	/// <summary>
	/// Selecting the bag tab when it is already selected does nothing. Otherwise it resets paging
	/// and sell mode, hides the detail panel, and reloads the list for the current category.
	/// </summary>
	public void ClickBag(GameObject obj)
	{
		if(nowSltType == NShopUI.TYPE_BAG)
		{
			return;
		} 
        nowSltType = NShopUI.TYPE_BAG;
		backing = false;
		curPage = 0;
        Tool.NGUIActive(true, tfBagSlt, tfShop);
        Tool.NGUIActive(false, tfBag, tfShopSlt);
		Tool.NGUIActive(false, detail.gameObject);
		
		ClickSubMenu(typeSelectedObj);
	}
	
	/// <summary>
	/// Unlike ClickBag, this reloads even when the shop tab is already selected, and it calls
	/// TaskManager.OptFunc(16) first.
	/// </summary>
	public void ClickShop(GameObject obj)
	{
		TaskManager.OptFunc(16);
		
		nowSltType = NShopUI.TYPE_SHOP;
        Tool.NGUIActive(false, tfBagSlt, tfShop);
		Tool.NGUIActive(true, tfBag, tfShopSlt);
		backing = false;
		curPage = 0;
		
        ClickSubMenu(typeSelectedObj);
	}

    void Start()
    {
        SetAwake(true);
        SwitchDressType();

        TaskManager.OptFunc(12);
    }
	
	private void SwitchDressType()
	{
	}

	bool backing = false;

    /// <summary>
    /// Shows or hides the window and always resets it to the bag tab, first page, sell mode off and
    /// detail hidden. When showing, it also reloads the list and calls RMenuUi.i.Unact.
    /// </summary>
    public void SetAwake(bool isShow)
    {
		
		backing = false;
		curPage = 0;
        NGUITools.SetActive(gameObject, isShow);
        nowSltType = NShopUI.TYPE_BAG;
        Tool.NGUIActive(false, tfBag, tfShopSlt);
        Tool.NGUIActive(true, tfBagSlt, tfShop);
		Tool.NGUIActive(detail.gameObject, false);
		
		txtBag.text = LocalLang.BAG;
		txtShop.text = LocalLang.SHOP;
        if (isShow)
        {
            FreshUI();
			if( RMenuUi.i != null ) {
				RMenuUi.i.Unact();
			}
        }
    }

    /// <summary>
    /// Passes null so ClickSubMenu keeps the current category.
    /// </summary>
    public void FreshUI()
    {
        ClickSubMenu(null);
    }
	
	public void FreshTypeListView(int cnt)
	{
		if (cnt <= 0)
		{
			Debug.LogWarning("[ NShopUI ] : list is null or list count is null");
			return;
		}
	}

    //购买物品
    public void BuyItem(GameObject param)
    {
        if (itemSelectedObj == null)
        {
            return;
        }

        GoodsItemAttr goods = itemSelectedObj.GetComponent<GoodsItemAttr>();
        BaseItem item = goods.data;

		ShopMgr.i.BuyItem( item.sId );
    }

    // 点击物品类型........
    private void ClickGoodsType(GameObject itemObj)
    {

        if (itemObj != typeSelectedObj)
        {
			backing = false;
			curPage = 0;
            ClickSubMenu(itemObj);
        }
		
    }

    //除了前后两个菜单外还包括其他分类菜单的选择处理
    private void ClickSubMenu(GameObject itemObj)
    {
        TypeItemAttr typeAttr = null;
        if (typeSelectedObj != null)
        {
            typeAttr = typeSelectedObj.GetComponent<TypeItemAttr>();
            typeAttr.Selected(false);
        }
        if (itemObj != null)
        {
            typeSelectedObj = itemObj;
            typeAttr = typeSelectedObj.GetComponent<TypeItemAttr>();
            typeAttr.Selected(true);
        }

		index = 0;
		isFirstPage = true;
		isLastPage = false;
		curPageSize = 0;

		curPage = 0;

        // 得到 Type
		nowIdx = typeAttr == null ? 0 : typeAttr.type;

        switch (nowSltType)
        {
            case TYPE_BAG:
				bagList = BagMgr.i.GetData(5);
                FreshListView(1, bagList);
                break;
            case TYPE_SHOP:
			
				shopList = ShopMgr.i[3,ShopMgr.GetFarmSubIdx() + 2];
				
                FreshListView(1, shopList);
                break;
        }
    }

    /// <summary>
    /// Refresh
    /// </summary>
    /// <param name="type"></param>
    /// <param name="mList"></param>
    public void FreshListView(int type, List<ShopItem> mList)
    {
		// A null or empty list hides the whole slot grid and leaves the paging state as it was.
		if (mList == null || mList.Count <= 0)
		{
			Tool.NGUIActive(t_goodsLVParent, false);
			return;
		}
		itemSelectedObj = null;
		Tool.NGUIActive(t_goodsLVParent, true);

        // The first page shows 19 items and a next button in slot 19. Middle pages show a previous
        // button, 18 items and a next button, and the last page shows a previous button and up to
        // 19 items. A list of at most ITEM_NUM items fits on one page with no buttons.
        int listMaxNum = mList.Count;
        int shopInitMaxNum = 19;
        int pageMaxNum = 18;
        // 总页数
		int pageNum = listMaxNum <= ITEM_NUM ? 1 : (listMaxNum - shopInitMaxNum - 2) / pageMaxNum + 2;

        // The page count, traced: 39 items give (39-19-2)/18+2 = 3 pages, with page 0 showing
        // items 0-18, page 1 items 19-36 and page 2 items 37-38. 21 items give 0/18+2 = 2 pages.
        switch ( type )
        {
            case 0:
				// Previous page: curPage drops by one but not below 0, and the start index is
				// (curPage-1)*18+19, so page 2 starts at item 37.
				curPage = curPage <= 0 ? 0 : curPage -= 1;
				isLastPage = false;
                index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + shopInitMaxNum;
				if( pageNum == 1 )
				{
					isFirstPage = true;
					isLastPage = true;
				}
				else if( curPage <= 0 )
				{
	                isFirstPage = true;
				}
                break;
            case 2: // next
				// Next page: curPage is clamped to pageNum-1, the first-page flag is cleared, and
				// the last-page flag is set on reaching the end.
				curPage = curPage >= (pageNum - 1) ? (pageNum - 1) : curPage += 1;
                index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + shopInitMaxNum;
                isFirstPage = false;
				if(curPage >= (pageNum - 1))
				{
                    isLastPage = true;
				}
                break;
			case 1:
                // Refresh: ClickSubMenu resets curPage and the flags before this call, so a
                // one-page list gets both flags.
                index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + shopInitMaxNum;
				if( pageNum <= 1 )
				{
					isFirstPage = true;
					isLastPage = true;
				}
				break;
        }

        curPageSize = 0;
        for (int i = 0; i < t_goodsLVParent.childCount; ++i)
        {
            Transform item = t_goodsLVParent.GetChild(i);
            NGUITools.SetActive(item.gameObject, true);
            GoodsItemAttr goods = item.GetComponent<GoodsItemAttr>();

            // Slot 0 holds an item on the first page and the previous-page button on every other
            // page.
            if (i == 0)
            {
                if (isFirstPage)
                {
                    goods.InitUI(mList[index], 1);
					goods.ShowBtnBack(backing);
                    curPageSize += 1;
                    index++;
                }
                else
                {
                    goods.InitUI(null, 0);
                }
            }
            else if (i == 19)
            {
                if(isLastPage)
                {
					if (index >= listMaxNum)
					{
						NGUITools.SetActive(t_goodsLVParent.GetChild(i).gameObject, false);
					} else {
                        goods.InitUI(mList[index], 1);
						goods.ShowBtnBack(backing);
                        curPageSize += 1;
                        index++;
					}
                }
                else
                {
                    goods.InitUI(null, 2);
                }
            }
			else
			{
                // On a page that is not the last, each middle slot takes the next item. The page
                // count leaves at least 18 items after such a page's start.
                if(isLastPage)
                {
					if (index < listMaxNum)
					{
                        goods.InitUI(mList[index], 1);
						goods.ShowBtnBack(backing);
                        curPageSize += 1;
                        index++;
					} else {
						NGUITools.SetActive(t_goodsLVParent.GetChild(i).gameObject, false);
					}
                }
                else
                {
                    goods.InitUI(mList[index], 1);
					goods.ShowBtnBack(backing);
                    curPageSize += 1;
                    index++;
                }
            }
        }

        // Marks the grid for repositioning and turns off any SpringPosition on the camera, so it
        // no longer moves the camera once it has been set to cameraPos.
        goodsGrid.repositionNow = true;
		
        SpringPosition pos = moveCamera.GetComponent<SpringPosition>();
        if (pos != null)
        {
            pos.enabled = false;
        }
        moveCamera.transform.localPosition = cameraPos;
    }

    /// <summary>
    /// Refresh
    /// </summary>
    /// <param name="type"></param>
    /// <param name="mList"></param>
    public void FreshListView(int type, List<BagItem> mList)
    {
		if (mList == null || mList.Count <= 0)
		{
			Tool.NGUIActive(t_goodsLVParent, false);
			return;
		}

		itemSelectedObj = null;
		Tool.NGUIActive(t_goodsLVParent, true);
		
        int listMaxNum = mList.Count;
        int bagInitMaxNum = 19;
        int pageMaxNum = 18;
        // 总页数
		int pageNum = listMaxNum <= ITEM_NUM ? 1 : (listMaxNum - bagInitMaxNum - 2) / pageMaxNum + 2;

        switch (type)
        {
            case 0:
				curPage = curPage <= 0 ? 0 : curPage -= 1;
				isLastPage = false;
                index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + bagInitMaxNum;
                if (pageNum == 1)
				{
                    isFirstPage = true;
					isLastPage = true;
				}
				else if( curPage <= 0 )
				{
	                isFirstPage = true;
				}
                break;
            case 2: // next
				curPage = curPage >= (pageNum - 1) ? (pageNum - 1) : curPage += 1;
                    index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + bagInitMaxNum;
                isFirstPage = false;
				if(curPage >= (pageNum - 1))
				{
                    isLastPage = true;
				}
                break;
            case 1:
                index = curPage == 0 ? 0 : (curPage - 1) * pageMaxNum + bagInitMaxNum;
                if (pageNum <= 1)
				{
					isFirstPage = true;
					isLastPage = true;
				}
                break;
        }

        curPageSize = 0;
        for (int i = 0; i < t_goodsLVParent.childCount; ++i)
        {
            Transform item = t_goodsLVParent.GetChild(i);
            NGUITools.SetActive(item.gameObject, true);
            GoodsItemAttr goods = item.GetComponent<GoodsItemAttr>();

            if (i == 0)
            {
                if (isFirstPage)
                {
                    goods.InitUI(mList[index], 1);
					goods.ShowBtnBack(backing);
                    curPageSize += 1;
                    index++;
                }
                else
                {
                    goods.InitUI(null, 0);
                }
            }
            else if (i == 19)
            {
                if(isLastPage)
                {
					if (index >= listMaxNum)
					{
						NGUITools.SetActive(t_goodsLVParent.GetChild(i).gameObject, false);
					} else {
                        goods.InitUI(mList[index], 1);
						goods.ShowBtnBack(backing);
                        curPageSize += 1;
                        index++;
					}
                }
                else
                {
                    goods.InitUI(null, 2);
                }
            }
			else
			{
                if(isLastPage)
                {
					if (index < listMaxNum)
					{
                        goods.InitUI(mList[index], 1);
						goods.ShowBtnBack(backing);
                        curPageSize += 1;
                        index++;
					} else {
						NGUITools.SetActive(t_goodsLVParent.GetChild(i).gameObject, false);
					}
                }
                else
                {
                    goods.InitUI(mList[index], 1);
					goods.ShowBtnBack(backing);
                    curPageSize += 1;
                    index++;
                }
            }
        }

        goodsGrid.repositionNow = true;
        SpringPosition pos = moveCamera.GetComponent<SpringPosition>();
        if (pos != null)
        {
            pos.enabled = false;
        }
        moveCamera.transform.localPosition = cameraPos;
    }

    /// <summary>
    /// Highlights the clicked slot, then acts on its kind: 0 pages back, 2 pages forward, and 1
    /// places a bag item or opens a shop item's detail, depending on the tab. Paging rebuilds the
    /// slots and clears itemSelectedObj again.
    /// </summary>
    private void ClickGoodsItem(GameObject itemObj)
    {

        if (itemSelectedObj != null)
        {
            GoodsItemAttr gia = itemSelectedObj.GetComponent<GoodsItemAttr>();
            gia.Selected(false);
        }
        itemSelectedObj = itemObj;
        GoodsItemAttr goodsAttr = itemObj.GetComponent<GoodsItemAttr>();
        goodsAttr.Selected(true);
		
        switch (goodsAttr.type)
        {
            case 0:
                switch (nowSltType)
                {
                    case TYPE_BAG:
                        FreshListView(0, bagList);
                        break;
                    case TYPE_SHOP:
                        FreshListView(0, shopList);
                        break;
                }
                break;
            case 1:
                switch (nowSltType)
                {
                    case TYPE_BAG:
						SltBagItem(goodsAttr.data);
                        break;
                    case TYPE_SHOP:
                        ShowItemDetail(goodsAttr.data);
                        break;
                }
                break;
            case 2:
                switch (nowSltType)
                {
                    case TYPE_BAG:
                        FreshListView(2, bagList);
                        break;
                    case TYPE_SHOP:
                        FreshListView(2, shopList);
                        break;
                }
                break;
        }
    }
	
	/// <summary>
	/// Acts only for nowType 0, 1, 2 and 4, so bag clicks do nothing under other types such as 5
	/// from OpenUIBone. Random.Range(int,int) excludes its maximum, so the x offset from the screen
	/// centre is one of -250 to 200 in steps of 50, and z is -1000.
	/// </summary>
	private void SltBagItem(BaseItem item)
	{
		switch (nowType)
		{
		case 0:
		case 1:
		case 2:
		case 4:
	        Vector3 pos = new Vector3(Screen.width / 2, Screen.height / 2 , -1000);

			pos.x += UnityEngine.Random.Range(-5,5) * 50;
			
	       	BagMgr.i.SwitchItem((BagItem)item, pos ); 
			break;
		}
	}

    /// <summary>
    /// While the window is active, points with y below 80 count as inside. Pack's Vector2 arrives
    /// converted with z 0.
    /// </summary>
    public bool IsInside(Vector3 posi)
    {
        return IsAct && posi.y < 80;
    }
	
	/*
	 * 判断界面是否打开
	 */
	public static bool IsTypeAct(int type)
	{
		// True only when the window is open and was opened with that type.
		return i != null && i.IsAct && nowType == type;
	}

	private void ShowItemDetail (BaseItem item)
	{
		detail.ShowItemDetail( item );
		return;
    }

    /// <summary>
    /// Destroys the window rather than hiding it, then shows FixUi's bar again.
    /// </summary>
    public void OnClickClose(GameObject go)
    {
		NGUITools.Destroy (gameObject);
		FixUi.i.ShowBar (true);
    }
	
	/// <summary>
	/// Toggles sell mode. Each active item slot shows or hides its sell button, and page-button
	/// slots always hide theirs. Turning the mode off calls BagMgr.i.CommitSale, and later page
	/// changes pass backing on to the slots they fill.
	/// </summary>
	public void OnClickBack(GameObject go)
	{
		Debug.Log("[ NShopUI.OnClickBack ] : gameObject.name : " + go.name);
		backing = !backing;
		
		for( int j = 0; j < t_goodsLVParent.childCount ; j++ )
		{
			Transform tx = t_goodsLVParent.GetChild(j);
			if( tx.gameObject.active )
			{
				GoodsItemAttr gia = tx.GetComponent<GoodsItemAttr>();
				if( gia.type == 1 ) {
					gia.ShowBtnBack(backing);
				}
				else
				{
					gia.ShowBtnBack(false);
				}
			}
		}
				
		if (!backing)
		{
			BagMgr.i.CommitSale();
		}
	}

    /// <summary>
    /// Only nowType 2 acts here, calling PaintMgr.i.Gc before BagMgr.i.OnHouse.
    /// </summary>
    public void OnClickReset(GameObject go)
    {
        if (nowType == 1)
        {
            if (DogMgr.i.dressDog == null)
            {
                return;
            }
        }
        else if (nowType == 2)
        {
			//颜料操作
			PaintMgr.i.Gc();
			
			//放回仓库
			BagMgr.i.OnHouse();
        }
    }

    public void OnClickChg(GameObject go)
    {
		DogMgr.i.SwitchDress();
    }

	public void DragSltItem(Texture2D pic , Vector3 pos)
	{
		
	}
	
    /// <summary>
    /// Sets the used mark on the slot named after the bag key. A key with no matching slot is
    /// skipped.
    /// </summary>
    public void AddItemHl(BagItem data)
    {
        GoodsItemAttr item = FindItem(data.key);
        if (item != null)
        {
            item.used = true;
        }
    }

    public void DelItemHl(BagItem data)
    {
        GoodsItemAttr item = FindItem(data.key);
        if (item != null)
        {
            item.used = false;
        }
    }
	
	/// <summary>
	/// Ignored while the window is missing or hidden.
	/// </summary>
	public static void UpdItemProgress(BagItem data)
	{
		if(i == null || !i.IsAct)
        {
			return;
		}
        GoodsItemAttr item = i.FindItem(data.key);
        if (item != null)
        {
            item.UpdItem(data);
        }
	}

    public static void DelItem(BagItem data)
    {
        if(i == null || !i.IsAct)
        {
            return;
        }
        i._DelItem(data);
    }

    /// <summary>
    /// Reloads the current category from its first page instead of removing a single slot.
    /// </summary>
    void _DelItem(BagItem data)
    {
        FreshUI();
    }

	
	/*
	 * 查找对应item
	 * 
	 * */
	private GoodsItemAttr FindItem(string name)
	{
		// Transform.Find with a plain name searches only direct children, which are the slots that
		// GoodsItemAttr.InitUI renames.
		Transform tf = t_goodsLVParent.Find(name);
		if(tf != null)
		{
			GoodsItemAttr gi = tf.gameObject.GetComponent<GoodsItemAttr>() ;
			return gi ;
		}
		return null;
	}
	
	/*物品收回判断*/
	public static bool Pack(Vector2 pos)
    {
        if (i == null)
        {
            return false;
        }
        if (i.IsInside(pos))
        {
            return true;
        }
        return false;
    }
}
