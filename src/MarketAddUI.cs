/*
 * Builds the panel for listing one pet or bag item for sale: it shows the chosen object's name,
 * icon and durability bar, takes a price and an optional description, and lets the player step
 * through listing fees. ShowDogInfo or ShowItemInfo records the object and its type, then opens
 * the panel through SetShow, which always starts at fee id 1. ShowFee keeps m_nCurrFeeId and the
 * arrow buttons in step. Pressing the add button runs a chain of checks on price, listing count
 * and money, sends the request through MarketMgr, and removes the object from the local bag or pet
 * data.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class MarketAddUI : MonoBehaviour
{
	public const int DES_WIDTH = 12;

	public GameObject m_btnAdd;
	
	public GameObject m_btnLeft;
	public GameObject m_btnRight;
	public GameObject m_btnInput;

	public UICheckbox m_CheckGold;
	public YxInput m_input;
	public YxInput m_inputDes;
	public TextMesh m_txtName;
	public TextMesh m_txtDescribe;
	public UITexture m_textIcon;
	public UISprite m_spUse;
	public UISprite m_spSex;
	public UISprite m_spFee;

	public TextMesh m_txtAdd;
	public TextMesh m_txtPrice;
	public TextMesh m_txtTime;
	public TextMesh m_txtAucTime;
	public TextMesh m_txtFee;
	public TextMesh m_txtAucFee;

	public GameObject m_gDog;
	public GameObject m_gItem;

	private MarketObjType m_type;

	private GameData m_dogData;
	private BagItem m_bagItem;

	private bool m_bDesInput;

	#region 费用控件

	/// <summary>
	/// Fee id of the selected listing option; id 0 is never selected here, because it holds the fee
	/// that is charged when the daily free listing applies.
	/// </summary>
	private int m_nCurrFeeId = 1;
	
	/// <summary>
	/// Steps down one fee id, stopping at 1, so the reserved id 0 is never reached.
	/// </summary>
	private void ShowPreFee()
	{
		int id = m_nCurrFeeId - 1;
		if( id <= 0)
		{
			return;
		}
		ShowFee(id);
	}

	private void ShowNextFee()
	{
		int id = m_nCurrFeeId + 1;
		if( !MarketMgr.i.HasFeeId(id))
		{
			return;
		}
		ShowFee(id);
	}

	/// <summary>
	/// The duration label comes from the selected fee data, but the amount and currency icon come
	/// from id 0 when IsFree holds, so the free option still shows its own duration.
	/// </summary>
	private void ShowFee(int id)
	{
		MarketFeeData data = MarketMgr.i.GetDataById(id);
		if( data == null)
		{
			return;
		}

		m_nCurrFeeId = id;

		m_txtAucTime.text = data.m_nTime.ToString() + LocalLang.UITxtConst.HOUR;
		if(IsFree(m_nCurrFeeId))
		{
			data = MarketMgr.i.GetDataById(0);
		}
		
		m_txtAucFee.text = data.m_nCount.ToString();

		// Type 1 is paid in gold; any other type shows the bone sprite, and the add handler checks
		// type 2 against both money balances.
		if( data.m_nType == 1)		//gold
		{
			m_spFee.spriteName = "gold";
		}
		else			//rmb
		{
			m_spFee.spriteName = "bone";
		}

		// The arrows are greyed at the ends of the range: left at id 1, right when MarketMgr has
		// no id one above the current one.
		int left = m_nCurrFeeId - 1;
		if( left <= 0)
		{
			SetBtnActive(false, m_btnLeft);
		}
		else
		{
			SetBtnActive(true, m_btnLeft);
		}


		int right = m_nCurrFeeId + 1;
		if( !MarketMgr.i.HasFeeId(right))
		{
			SetBtnActive(false, m_btnRight);
		}
		else
		{
			SetBtnActive(true, m_btnRight);
		}

	}


	/// <summary>
	/// Turning off the BoxCollider stops clicks; the sprite tint to 0.5 grey only shows that state.
	/// </summary>
	private void SetBtnActive(bool bActive, GameObject btn)
	{
		btn.GetComponent<BoxCollider>().enabled = bActive;
		if( bActive)
		{
			Tool.GetBtnSprite(btn).color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			Tool.GetBtnSprite(btn).color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// 是否是免费的
	/// </summary>
	private bool IsFree(int FeeId)
	{
		// Only fee id 1 can be free, and only if the last listing was not made on the server's
		// current calendar day (year, month and day all compared).
		if( FeeId != 1)
		{
			return false;
		}
		
		System.DateTime lastTime = DataFactory.MyUserData.m_lastAddTime;
		System.DateTime nowTime = BaseData.nowServerDateTime;
		
		Debug.Log("[lastAddTime] " + lastTime.ToString());
		Debug.Log("[nowTime] " + nowTime.ToString());
		
		if( lastTime.Day == nowTime.Day
		   && lastTime.Month == nowTime.Month
		   && lastTime.Year == nowTime.Year)
		{
			//有书写日期，且今天寄卖过了==不是免费的
			return false;
		}
		else
		{
			//没书写日期，或上次寄卖时间day,month,year不为今天==免费
			return true;
		}
	}

	#endregion


	 #region live
	 
	 /// <summary>
	 /// Sets the static labels and clears the fee texts; MarketAuctionUI calls it from Start before
	 /// any object is chosen.
	 /// </summary>
	 public void Init(MarketObjType type)
	 {
	 	m_type = type;
	 	
		m_txtAdd.text = LocalLang.Market.ADD;
		m_txtPrice.text = LocalLang.Market.PRICE;
		m_txtTime.text = LocalLang.Market.LIMIT;
		m_txtAucTime.text = string.Empty;
		m_txtFee.text = LocalLang.Market.FEE;
		m_txtAucFee.text = string.Empty;
	 }

	 public void SetShow(bool bShow)
	 {
		Tool.NGUIActive(gameObject, bShow);

		if( bShow)
		{
			// Hides the group for the other object type; the group for the current type is not
			// activated here.
			if( m_type == MarketObjType.Item)
			{
				Tool.NGUIActive(m_gDog, false);
			}
			else if( m_type == MarketObjType.Pet)
			{
				Tool.NGUIActive(m_gItem, false);
			}
	 		
	 		ShowFee(1);
		}
	 }

	public void ShowDogInfo(GameData dogData)
	{
		Debug.Log("[MarketAddUI.ShowDogInfo]");

		m_dogData = dogData;
		m_type = MarketObjType.Pet;

		m_txtName.text = dogData.Name;
		m_txtDescribe.text = Tool.BreakLine(LocalLang.Market.TIP7, DES_WIDTH);

		m_textIcon.mainTexture = ResRef.i.dogPics(dogData.type);

		m_spSex.spriteName = dogData.IsBoy ? "sex_b" : "sex_g";

		SetShow(true);
		SetShowDesInput(false);
	}

	public void ShowItemInfo(BagItem bagItem)
	{
		Debug.Log("[MarketAddUI.ShowItemInfo]");
		
		m_bagItem = bagItem;
		m_type = MarketObjType.Item;
		
		m_txtName.text = bagItem.key;
		m_txtDescribe.text = Tool.BreakLine(LocalLang.Market.TIP7, DES_WIDTH);
		m_textIcon.mainTexture = Store.i.GetIconTt(ItemMgr.i[m_bagItem.sId].iconId);

		// per scales the usage bar up to 134 units wide, for example 0.5 gives 67; a value of 0
		// still gets width 1.
		float f = m_bagItem.per;
		if( f == 0)
		{
			m_spUse.transform.localScale = new Vector3(1f, 12f, 1f);
		}
		else
		{
			f = 134f * f;
			m_spUse.transform.localScale = new Vector3(f, 12f, 1f);
		}
			
		SetShow(true);
		SetShowDesInput(false);
	}

	#endregion
	
	#region interface
	
	/// <summary>
	/// The add button checks, in order: price present, digits only, price at least 2, fewer than 20
	/// active listings, enough money for the fee, and for pets that the pet is not the main one;
	/// the first check that fails shows its message and stops.
	/// </summary>
	void OnBtnClick(GameObject obj)
	{
		if( obj == m_btnAdd)
		{
			//商品描述
			string des = m_inputDes.text;
			des = CommonUtils.Base64Encode(des);

			//价格
			string strPrice = m_input.text;
			if( CommonUtils.IsEmpty(strPrice))
			{
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP3, LocalLang.OK);
				return;
			}
			else if( !IsNumberOnly(strPrice))
			{
				//含有非法字符
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP1, LocalLang.OK);
				return;
			}
			
			// After IsNumberOnly, strPrice holds only digits, so the parse sees no sign or other
			// characters.
			int nPrice = int.Parse(strPrice);
			if( nPrice <= 0)
			{
				//价格不能小于0
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP2, LocalLang.OK);
				return;
			}
			else if( nPrice < 2)
			{
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP5, LocalLang.OK);
				return;
			}

			//上架总数
			int nTotalCount = MarketMgr.i.GetTypeDict(3).m_nTotalCount;
			Debug.Log("已经上架（且未过期）的物品总数 : " + nTotalCount);
			if( nTotalCount >= 20)
			{
				string strMsg = string.Format(LocalLang.Market.TIP6, 20);
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, strMsg, LocalLang.OK);
				return;
			}

			//寄卖费用
			MarketFeeData data = MarketMgr.i.GetDataById(m_nCurrFeeId);
			if( IsFree(m_nCurrFeeId))
			{
				data = MarketMgr.i.GetDataById(0);
			}

			if( data.m_nType == 1 && data.m_nCount > DataFactory.MyUserData.gameMoney)
			{
				//金币不够
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ConfirmUi.payTip, LocalLang.OK);
				return;
			}
			
			// Type 2 fees may be paid from the sum of both money balances, for example 30 + 20
			// covers a fee of 50.
			if( data.m_nType == 2 
			   && data.m_nCount > (DataFactory.MyUserData.rmbMoney + DataFactory.MyUserData.bindRMB))
			{
				//人民币不够
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ConfirmUi.rmbTip, LocalLang.OK);
				return;
			}


			//物品还是宠物
			if( m_type == MarketObjType.Item)
			{
				MarketMgr.i.SendAddItemRQ(m_bagItem.sId, m_bagItem.idx, nPrice, 
				                          m_CheckGold.isChecked, m_nCurrFeeId, m_bagItem.std.name, des);
				//客户端缓存--上架
				BagMgr.i.DelAddItem(m_bagItem);
			}
			else if( m_type == MarketObjType.Pet)
			{
				//主宠物不能寄卖
				if( m_dogData.dogId == DataFactory.MyUserData.mainDog)
				{
					TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.Market.TIP4, LocalLang.OK);
					return;
				}


				MarketMgr.i.SendAddPetRQ(m_dogData.dogId, nPrice, m_CheckGold.isChecked, 
				                         m_nCurrFeeId, m_dogData.Name, des);
	            // The dog's scene object is released by its key before its data is deleted,
	            // because the lookup by dogId needs the data still present.
	            DogMgr.i.GcDog(DataFactory.MyUserData.GetGameData(m_dogData.dogId).key);
				DataFactory.MyUserData.DelGameData(m_dogData);
			}
			
		}
		else
		if( obj == m_btnLeft)
		{
			ShowPreFee();
		}
		else
		if( obj == m_btnRight)
		{
			ShowNextFee();
		}
		else
		if( obj == m_btnInput)
		{
			// The description field is only opened here; nothing in this handler closes it again.
			if( !m_bDesInput)
			{
				SetShowDesInput(true);
			}
		}
	}

	#endregion

	#region 特殊处理

	private bool IsNumberOnly(string toVerified)
	{
		// The pattern also matches an empty string, which is why the caller checks for empty text
		// first.
		Regex re = new Regex(@"^[0-9]*$");
		return re.IsMatch(toVerified);
	}

	/// <summary>
	/// Showing the input clears the hint text under it; hiding it leaves that text as it is.
	/// </summary>
	private void SetShowDesInput(bool bShow)
	{
		m_bDesInput = bShow;
		Tool.NGUIActive(m_bDesInput, m_inputDes.gameObject);
		if( bShow)
		{
			m_txtDescribe.text = string.Empty;
		}
	}

	#endregion
	

}
