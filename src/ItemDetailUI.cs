/*
 * Shows the detail panel for a shop item and handles its buy, close and get-bones buttons.
 * ShowItemDetail fills the icon, price, name and description. It then checks the player's funds,
 * VIP level and level in that order, and the first check that fails writes its tip and hides the
 * buy button. Buying goes through a TipDlg call whose callback, BuyItem, hands the item's sId to
 * ShopMgr.i.BuyItem.
 */
using UnityEngine;

public class ItemDetailUI : MonoBehaviour {
	
	public const string SPRITE_NAME_BONES = "bone";
	public const string SPRITE_NAME_COIN = "coin";
	public const string SPRITE_NAME_RMB = "money";
	
	public const int DES_WIDTH = 18 ;
	
	public UITexture detailPic;
	public Transform detailMoney;
	
	public UISprite detailMoneyTag;
	public TextMesh detailMoneyTxt;
	public TextMesh detailNameTxt;
	public TextMesh detailDesTxt;
	public TextMesh detailConTxt;
	public TextMesh detailBuyTxt;
	public TextMesh detailGetBoneTxt;
	public Transform btnBuy;
	public Transform btnClose;
	public Transform btnGetBone;
	
	private BaseItem item;
	
	public Material mat;
	
	public void Awake()
	{
		// The panel's own material copy, so setting the icon texture leaves the shared mat
		// untouched.
		detailPic.material = Instantiate( mat ) as Material;
		detailBuyTxt.text = LocalLang.UITxtConst.BTNBUY;
		detailGetBoneTxt.text = LocalLang.CommConst.STR_BONE;
	}
	
	public void ShowItemDetail(BaseItem item)
	{
		this.item = item;
		Tool.NGUIActive(gameObject,true);
		// Only ShopItem data fills the panel. Any other item just makes the panel visible with its
		// previous contents.
		if( item as ShopItem != null ) {
			ShopItem shItem = item as ShopItem;
			
			Debug.Log ( "ShowItemDetail:"+ shItem.sId);
			
			detailPic.material.mainTexture = Store.i.GetIconTt( shItem.sId );

			if( PayAction.IsPayItem(shItem) )
			{
		        detailMoneyTag.spriteName = SPRITE_NAME_RMB;
				detailMoneyTxt.text = shItem.std.prodPrice;
			}
			else if(shItem.isCash == true)
			{
		        detailMoneyTag.spriteName = SPRITE_NAME_BONES;
				detailMoneyTxt.text = shItem.rmb.ToString();
			}
			else
			{
		        detailMoneyTag.spriteName = SPRITE_NAME_COIN;
				detailMoneyTxt.text = shItem.money.ToString();
			}
			
			detailNameTxt.text = shItem.std.name;
			// An empty description leaves the previous item's text in place.
			if (!string.IsNullOrEmpty(shItem.std.des))
			{
				detailDesTxt.text = Tool.BreakLine(shItem.std.des, DES_WIDTH );
			}
			
			detailConTxt.text = string.Empty ;
			
			Tool.NGUIActive(btnBuy,true);
			Tool.NGUIActive(btnGetBone,false);
			// Without player data no check runs and the buy button stays visible.
			if( DataFactory.MyUserData != null )
			{
				bool actOK = true; //能点击
				if( shItem.isCash )
				{
					// The discounted price is floor(rmb * saleOff), raised to at least 1. For
					// example, rmb 10 at saleOff 0.5 needs 5, while rmb 1 at 0.5 floors to 0 and
					// becomes 1. Running short here swaps the buy button for the get-bones button.
					int cash = Mathf.FloorToInt( shItem.rmb * ShopMgr.i.saleOff );
					if ( cash <= 0 ) cash = 1;
					if( DataFactory.MyUserData.allRMB < cash ) {
						detailConTxt.text = LocalLang.ConfirmUi.rmbTip;
						Tool.NGUIActive(btnBuy,false);
						Tool.NGUIActive(btnGetBone,true);
						actOK = false ;//表示不能使用骨头，改成禁止点击查看状态
					}
				}
				else
				{
					int money = Mathf.FloorToInt( shItem.money * ShopMgr.i.saleOff );
					if ( money <= 0 ) money = 1;
					// Unlike the cash case, lacking game money shows no alternative button.
					if( DataFactory.MyUserData.gameMoney < money )
					{
						detailConTxt.text = LocalLang.ConfirmUi.payTip;
						Tool.NGUIActive(btnBuy,false);
						Tool.NGUIActive(btnGetBone,false);
						actOK = false ;
					}
				}
				// The VIP check runs only when funds passed, and the level check only when the VIP
				// check also passed, so at most one tip is shown.
				if( actOK && DataFactory.MyUserData.vipLvl < shItem.std.vip )
				{
					detailConTxt.text =  string.Format( LocalLang.ConfirmUi.vipTip , shItem.std.vip);
					Tool.NGUIActive(btnBuy,false);
					Tool.NGUIActive(btnGetBone,false);
					actOK = false ;
				}
				else if( actOK && DataFactory.MyUserData.level < shItem.std.lvl )
				{
					detailConTxt.text = Tool.BreakLine( 
						string.Format( LocalLang.ConfirmUi.lvTip , shItem.std.std.lvl , DataFactory.MyUserData.level) , 22 );
					Tool.NGUIActive(btnBuy,false);
					Tool.NGUIActive(btnGetBone,false);
					actOK = false ;
				}
			}

		}
	}
	
	public void ClickFunc(GameObject obj)
	{
		Transform tf = obj.transform;
		if( tf == btnBuy ) {
			// Passes BuyItem and item to TipDlg.i.AlertMsg. BuyItem later receives that object as
			// its parameter and casts it back to ShopItem.
			TipDlg.i.AlertMsg(2,"10279", BuyItem , item , item.std.name );
		}
		else if(tf == btnClose)
		{
			Tool.NGUIActive(gameObject,false);
		}
		else if (tf == btnGetBone)
		{
			// Opens NShopUI through OpenUIBone.
			NShopUI.OpenUIBone(null);
		}
	}
	
	private void BuyItem(object param)
	{
		ShopItem sItem = param as ShopItem ;
		
		ShopMgr.i.BuyItem( sItem.sId );
	}
	
}
