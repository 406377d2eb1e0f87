/*
 * Drives one slot of the shop or bag grid. InitUI stores the item and a slot kind, renames the
 * GameObject after the bag key or shop id, and shows either the page label or the item view. For
 * items, InitItemUI fills the price, lock, VIP badge and icon for a ShopItem, or the used mark and
 * progress bar for a BagItem. Press, drag and scroll events go on to a UIDraggableCamera, so a
 * gesture that starts on a slot still scrolls the list. NShopUI later uses the slot's name to find
 * it by bag key.
 */
using UnityEngine;

public class GoodsItemAttr : IgnoreTimeScale {
	
	public const string SPRITE_NAME_BONES = "bone";
	public const string SPRITE_NAME_COIN = "coin";
	public const string SPRITE_NAME_RMB = "money";
	
	public bool isDraggled = false;
	public int type ;
	public Transform t_itemParent;
	public Transform tfMoney;
	public Transform t_pageParent;
	public Transform t_selectedbg ;
	public Transform t_bg ;
	// 说明 text
	public TextMesh txt_page ;
	public TextMesh txt_money ;
	public UISprite spriteTag;
	public Transform btnBack;
	public Transform tfLock;
	public Transform tfUsed;
	public UITexture uiVIP;
	public YxProgress yxProgress;
	public Transform bag;
	public Transform tfCreateBone;
	public UITexture goodsTexture;
	
	public BaseItem data;
	public Material mat;
	public UIDraggableCamera draggableCamera;
	/// <summary>
	/// Hidden serialized reference that Awake reads once to set up draggableCamera and then clears.
	/// </summary>
	[SerializeField][HideInInspector] private Component target = null;
	
    /// <summary>
    /// A draggableCamera already assigned is kept. Otherwise it comes from the serialized target,
    /// getting or adding the component there, or else from the nearest parent. The two material
    /// copies give this slot its own materials, so setting mainTexture on the icon or the VIP badge
    /// does not change every other renderer that shares mat.
    /// </summary>
    private void Awake()
    {
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIDraggableCamera>();

				if (draggableCamera == null)
				{
					draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
				}
			}

			// Cleared after use so the target is read only once.
			target = null;
		}
		else if (draggableCamera == null) 
		{
			draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
		}
		
		goodsTexture.material = Instantiate(mat) as Material;
		uiVIP.material = Instantiate(mat) as Material;
    }

	void InitFont()
	{
		txt_page.font = Global.i.nFont ;
		txt_page.renderer.material = Global.i.nFontMat ;
		txt_money.font = Global.i.nFont ;
		txt_money.renderer.material = Global.i.nFontMat ;
	}
	
	#region 初始化
	// type 0 上一页 1 正式 item 2 下一页
	public void InitUI(BaseItem data,int type)
	{
		// Only BagItem and ShopItem data rename the GameObject. With null data, as passed for
		// page-button slots, the previous name stays. NShopUI.FindItem looks slots up by this
		// name.
		if( data as BagItem != null )
		{
			name = (data as BagItem).key;
		}
		else if(data as ShopItem != null)
		{
			name = (data as ShopItem).sId;
		}
		SetDataAndType(data, type);
		InitUI();
	}
	
	/// <summary>
	/// Reapplies the view for the stored type and always clears the selection highlight. A type
	/// other than 0, 1 or 2 leaves every child as it was.
	/// </summary>
	public void InitUI()
	{
		switch (type)
		{
			case 0 :
				NGUITools.SetActive( t_itemParent.gameObject, false );
				NGUITools.SetActive( t_pageParent.gameObject, true);
				NGUITools.SetActive( t_selectedbg.gameObject, false );
				txt_page.text = LocalLang.PRE_PAGE;
				break;
			case 1 :
				NGUITools.SetActive( t_itemParent.gameObject, true);
				NGUITools.SetActive( t_pageParent.gameObject, false );
				NGUITools.SetActive( t_selectedbg.gameObject, false );
				InitItemUI();
				break;
			case 2 :
				NGUITools.SetActive( t_itemParent.gameObject, false );
				NGUITools.SetActive( t_pageParent.gameObject, true);
				NGUITools.SetActive( t_selectedbg.gameObject, false );
				txt_page.text = LocalLang.NEXT_PAGE;
				break;
		}
	}
	
	public void ShowBtnBack(bool state)
	{
		Tool.NGUIActive(btnBack,state);
	}
	
	/// <summary>
	/// data must be a ShopItem or a BagItem. Anything else reaches the direct BagItem cast, which
	/// throws InvalidCastException.
	/// </summary>
	private void InitItemUI()
	{
		isDraggled = false;
		if(data as ShopItem != null)
		{
			ShopItem shItem = data as ShopItem;
			// The price is chosen in this order: pay items show the product price string with the
			// money sprite, cash items show rmb with the bone sprite, and all others show money
			// with the coin sprite. The prices shown here are not scaled by any discount.
			if(PayAction.IsPayItem(shItem))
			{
				spriteTag.spriteName = SPRITE_NAME_RMB;
				txt_money.text = shItem.std.prodPrice;
			}
			else if(shItem.isCash == true)
			{
		        spriteTag.spriteName = SPRITE_NAME_BONES;
				
				txt_money.text = shItem.rmb.ToString();
			}
			else
			{
		        spriteTag.spriteName = SPRITE_NAME_COIN;
				txt_money.text = shItem.money.ToString();
			}
			
			// The lock shows when either the required level or the required VIP level is higher
			// than the player's. With no player data it stays hidden.
			Tool.NGUIActive(tfLock, data != null && DataFactory.MyUserData!=null &&
				(data.std.lvl > DataFactory.MyUserData.level || data.std.vip > DataFactory.MyUserData.vipLvl) );
			
			if( shItem.std.vip > 0 )
			{
				Tool.NGUIActive(uiVIP.transform, true);
				uiVIP.material.mainTexture = ResRef.i.vipLvs(shItem.std.vip);
			}
			else
			{
				Tool.NGUIActive(uiVIP.transform, false);
			}
			
			// Shop slots never show the used mark or the bag marker.
			Tool.NGUIActive(false, tfUsed, bag);
			
			Tool.NGUIActive(shItem.std.isFarmBone, tfCreateBone);
		}
		else
		{
			Tool.NGUIActive(true,bag);
			BagItem bagItem = (BagItem)data;
			Tool.NGUIActive(false, tfMoney, tfLock, uiVIP.transform);
			Tool.NGUIActive(bagItem.isUse, tfUsed);
			
			// The static item definition, looked up by sId, decides whether this bag item shows a
			// progress bar.
			StdItem stdItem = ItemMgr.i[ bagItem.sId ];
			Tool.NGUIActive(stdItem.isBar, yxProgress.gameObject);
			
			UpdItem( bagItem );
			
			Tool.NGUIActive(false, tfCreateBone);
		}

		// 物品图片
		goodsTexture.material.mainTexture = Store.i.GetIconTt(data.sId);
	}
	
	/// <summary>
	/// Called on the first fill and by NShopUI.UpdItemProgress to refresh one slot. Only bar items
	/// change, through yxProgress using the item's per value.
	/// </summary>
	public void UpdItem ( BagItem data )
	{
		StdItem stdItem = ItemMgr.i[ data.sId ];
		if( stdItem.isBar ) {
			UpdItemBar ( data );
		} else {
			UpdItemNum ( data );
		}
	}
	
	void UpdItemNum ( BagItem data )
	{

	}
	
	void UpdItemBar ( BagItem data )
	{
		yxProgress.UpdProgress ( data.per );
	}
	
	#endregion
	
	#region 点击
	public void Selected(bool isSelected)
	{
		NGUITools.SetActive( t_selectedbg.gameObject, isSelected );
	}
	
	void SetDataAndType(BaseItem data, int type)
	{
		this.data = data;
		this.type = type;
	}
	#endregion
	
	#region 拖动
    /// <summary>
    /// NGUI sends these events to the collider under the pointer, so forwarding them lets the list
    /// camera scroll even when a drag starts on an item. A disabled or inactive slot, or a missing
    /// camera, ignores them.
    /// </summary>
    void OnPress (bool isPressed)
    {
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
    }
    
    void OnDrag (Vector2 delta)
    {
		if (enabled && gameObject.active && draggableCamera != null) 
        	draggableCamera.Drag(delta);
		
    }
    void OnScroll (float delta)
    {
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
    }
	#endregion
	
	/// <summary>
	/// Sell-button handler that passes the bag key to BagMgr.i.SaleItem. NShopUI.OnClickBack
	/// commits the sale when sell mode is turned off.
	/// </summary>
	public void OnClickItemBack(GameObject obj)
	{
		BagItem bag = data as BagItem;
		BagMgr.i.SaleItem(bag.key);
	}
	
	/// <summary>
	/// Write-only toggle of the used mark, set by NShopUI.AddItemHl and DelItemHl.
	/// </summary>
	public bool used
	{
		set
		{
			Tool.NGUIActive(value, tfUsed);
		}
	}
	
}
