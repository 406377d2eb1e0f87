/*
 * Drives one row of the market list. SetData fills the row's texts, price icon and picture from a
 * MarketListItemData for a given list type, then leaves the row deselected. Selecting the row
 * decides which action buttons show, based on the list type and, for bag items, the item's
 * category. Button clicks go to MarketMgr requests (each opens a confirmation dialog), to
 * MarketDetailUI, or to MarketUI for selection.
 */
using UnityEngine;
using System.Text;

public class MarketListItemAttr : BaseDragItem
{
    const int DES_WIDTH = 14; // 每行字数宽度

	public UITexture m_textIcon;
	public UISprite m_spPrice;
	public UISprite m_spUse;
	public UISprite m_spSex; 

	public TextMesh m_txtName;
	public TextMesh m_txtDes;
	public TextMesh m_txtLimit;
	public TextMesh m_txtSellerName;
	public TextMesh m_txtPrice;

	public GameObject m_btnSee;
	public GameObject m_btnBuy;
	public GameObject m_btnRemove;
    public GameObject m_btnContinue;
    public GameObject m_gUse;

    /// <summary>
    /// Stored by SetData for later clicks and selection; Selected and OnBtnClick read these two
    /// fields.
    /// </summary>
    MarketListItemData m_data;
	MarketType m_Type; // 列表类型

	public void SetData(MarketListItemData data, int type) {
		m_data = data;
		m_Type = (MarketType)type;

		// Button captions are set again on every SetData call.
		Tool.GetBtnText (m_btnSee).text = LocalLang.Market.SEE;
		Tool.GetBtnText (m_btnBuy).text = LocalLang.Market.BUY;
		Tool.GetBtnText (m_btnRemove).text = LocalLang.Market.REMOVE;
        Tool.GetBtnText(m_btnContinue).text = LocalLang.Market.CONTINUE;

        StringBuilder sb = new StringBuilder();
		// Expired rows show the listing's limit in hours. Other rows show the time left until
		// m_endTime, measured from local time. TimeSpan.Hours is only the hour part (0 to 23), so
		// 26 hours 30 minutes left prints as 2 hours 30 minutes.
		if(type == (int)MarketType.MyExpire) { // 过期
			sb.Append(m_data.m_tradeData.m_nLimitTime);
			sb.Append(LocalLang.UITxtConst.HOUR);
		} else { // (int)MarketType.Item, (int)MarketType.Pet, (MarketType.MyAdd)
			System.TimeSpan ts = m_data.m_tradeData.m_endTime.Subtract(System.DateTime.Now);
			sb.Append(LocalLang.Market.LEFT);
			sb.Append(":");
			sb.Append(ts.Hours);
			sb.Append(LocalLang.UITxtConst.HOUR);
			sb.Append(ts.Minutes);
			sb.Append(LocalLang.UITxtConst.MINUTE);
		}

		m_txtLimit.text = Tool.BreakLine(sb.ToString(), DES_WIDTH);

		sb = new StringBuilder();
		sb.Append(m_data.m_tradeData.m_strSellerName);
		sb.Append("\n");
		sb.Append("(");
		sb.Append(LocalLang.UITxtConst.BTNDOORID);
		sb.Append(":");
		sb.Append(m_data.m_tradeData.m_strSellerID);
		sb.Append(")");

		m_txtSellerName.text = Tool.BreakLine(sb.ToString(), DES_WIDTH);
		m_txtPrice.text = (m_data.m_tradeData.m_nPrice).ToString();
		// Gold prices get the gold sprite, and all other prices get the bone sprite.
		m_spPrice.spriteName = m_data.m_tradeData.m_bGold ? "gold" : "bone";

		// Item data takes precedence when both are set. A row with neither keeps whatever name,
		// description and icon it showed before.
		if(m_data.m_bagItem != null) {
			SetItemData(m_data);
		} else if(m_data.m_dogData != null) {
			SetDogData(m_data);
		}

		Selected(false);
	}

	void SetItemData(MarketListItemData data) {
		BagItem bagItem = data.m_bagItem;

        // Item rows show the usage bar and hide the sex icon; dog rows do the opposite.
        Tool.NGUIActive(true, m_gUse);
        Tool.NGUIActive(false, m_spSex.gameObject);

		m_txtName.text = bagItem.std.name;

        string desStr = m_data.m_tradeData.m_strSellerDes; // 卖家描述
        if(CommonUtils.IsEmpty(desStr)) {
            Debug.Log("玩家描述为空");
            desStr = bagItem.std.des; // 使用默认描述
        }
        // Descriptions of 24 or more characters are cut to 23 characters plus an ellipsis, so 30
        // characters become 26, while 23 stay whole.
        if(desStr.Length >= 24) {
            desStr = desStr.Substring(0, 23) + "...";
        }
		m_txtDes.text = Tool.BreakLine(desStr, DES_WIDTH);

		// The bar's width scales with per, so per 0.5 gives 56. Zero gets width 1 rather than 0.
		float per = bagItem.per;
		if(per == 0) { // 修复原来是方块
			m_spUse.transform.localScale = new Vector3(1, 12, 1);
		} else {
			m_spUse.transform.localScale = new Vector3(112 * per, 12, 1);
		}

        m_textIcon.mainTexture = Store.i.GetIconTt(ItemMgr.i[bagItem.sId].iconId);
	}

	void SetDogData(MarketListItemData data) {
		GameData dogData = data.m_dogData;
        Tool.NGUIActive(false, m_gUse);
        Tool.NGUIActive(true, m_spSex.gameObject);


		m_txtName.text = dogData.Name;

		// Without a seller text, a description is built from the level, hunxue, dx and a final
		// line. This text is not truncated the way the item description is.
		string desStr = m_data.m_tradeData.m_strSellerDes;
        if(CommonUtils.IsEmpty(desStr)) {
            Debug.Log("玩家描述为空");
            StringBuilder sb = new StringBuilder();
            sb.Append("LV.");
            sb.Append(dogData.Level);
            sb.Append("\n");
            sb.Append(LocalLang.BabyConst.SLT_HUNXUE_DES);
            sb.Append(dogData.hunxue);
            sb.Append("\n");
            sb.Append(LocalLang.DogInfoConst.ARR_1);
            sb.Append(dogData.dx);
            sb.Append("\n");


            // An xt at or below 50 gives a fixed string. Above 50, the line is the dog name at
            // index type minus 1 with xt as a percentage: type 2 and xt 70 give DOG_NAMES[1]
            // followed by (70%).
            string ts = dogData.xt <= 50 ? LocalLang.DogInfoConst.STR_FCZ : Constants.DOG_NAMES[dogData.type - 1] + "(" + dogData.xt + "%)";
            sb.Append(ts);

            desStr = sb.ToString();
        }
        m_txtDes.text = Tool.BreakLine(desStr, DES_WIDTH);

        m_spSex.spriteName = dogData.IsBoy ? "sex_b" : "sex_g";
		m_textIcon.mainTexture = ResRef.i.dogPics(dogData.type);
	}
	
	/// <summary>
	/// Acts on whichever object was clicked: the row itself selects through MarketUI, See opens the
	/// details, and Buy, Remove and Continue go to MarketMgr, where each request waits for
	/// confirmation.
	/// </summary>
	void OnBtnClick(GameObject obj) {
		if(obj == this.gameObject) {
			MarketUI.i.SetSelected(this);
		} else if(obj == m_btnSee) {
			if(m_data.m_bagItem != null) {
				MarketDetailUI.OpenUI(m_data.m_bagItem);
			} else if(m_data.m_dogData != null) {
				MarketDetailUI.OpenUI(m_data.m_dogData);
			}
		} else if(obj == m_btnBuy) {
			MarketMgr.i.SendBuyRQ(m_data); // 使用data可以判别钱是否不够
		} else if(obj == m_btnRemove) {
			MarketMgr.i.SendRemoveRQ(m_data);
		} else if(obj == m_btnContinue) {
            MarketMgr.i.SendContinueAddRQ(m_data);
        }
    }
	
	public void Selected(bool bSel) {
		if(bSel) {
			ShowOptions(m_Type);
			
			// For bag items, See is hidden again after ShowOptions and shown again only for
			// allowed categories. These are consumables, unless their nId matches the masked
			// pattern or their sub type is one of the three listed; all equipment; and props of
			// the four listed sub types. Dog rows keep the choice ShowOptions made.
			BagItem bagItem = m_data.m_bagItem;
			if(bagItem != null) {
                Debug.Log("****************************");
				Tool.NGUIActive(false, m_btnSee);
				if(bagItem.typeIdx == (int)BagItem.Type._consume) {
                    if((bagItem.nId & 0x301F0000) == 0x30130000) { // 不显示春春丸
                        Debug.Log("春春丸不显示");
                    } else {
                        switch((Constants.CMD_ITEM_TYPE)bagItem.sub) {
                        case Constants.CMD_ITEM_TYPE.T_4_XIAOXINGYANGGOU:
                        case Constants.CMD_ITEM_TYPE.T_4_WUTONGYANGGOU:
                        case Constants.CMD_ITEM_TYPE.T_4_CHANGCHANGYANGGOU:
                            break;
                        default:
                            Tool.NGUIActive(true, m_btnSee);
                            break;
                        }
                    }

				}
                else if(bagItem.typeIdx == (int)BagItem.Type._equip) { // 装饰
					Tool.NGUIActive(true, m_btnSee);
				} else if(bagItem.typeIdx == (int)BagItem.Type._props) { // 道具
					switch((Constants.CMD_MAGIC_ITEM_TYPE)bagItem.sub) {
					case Constants.CMD_MAGIC_ITEM_TYPE.MICP:
					case Constants.CMD_MAGIC_ITEM_TYPE.MCCP:
					case Constants.CMD_MAGIC_ITEM_TYPE.RAIN:
					case Constants.CMD_MAGIC_ITEM_TYPE.MTS:
						Tool.NGUIActive(true, m_btnSee);
						break;
					}
				}
			}
		} else {
			ShowOptions(MarketType.None);
		}
	}

	/// <summary>
	/// None hides all four buttons. Item and Pet show Buy and See, MyAdd shows Remove and See, and
	/// MyExpire also shows Continue. Any other value changes nothing.
	/// </summary>
	void ShowOptions(MarketType type) { // 0代表无选择
		switch(type) {
		case MarketType.None: // 无
			Tool.NGUIActive(false, m_btnBuy);
			Tool.NGUIActive(false, m_btnRemove);
			Tool.NGUIActive(false, m_btnSee);
			Tool.NGUIActive(false, m_btnContinue);
			break;
		case MarketType.Item:
		case MarketType.Pet: // 购买 查看
			Tool.NGUIActive(true, m_btnBuy);
			Tool.NGUIActive(false, m_btnRemove);
			Tool.NGUIActive(true, m_btnSee);
			Tool.NGUIActive(false, m_btnContinue);
			break;
		case MarketType.MyAdd:
			Tool.NGUIActive(false,m_btnBuy);
			Tool.NGUIActive(true, m_btnRemove);
			Tool.NGUIActive(true, m_btnSee);
			Tool.NGUIActive(false, m_btnContinue);
			break;
		case MarketType.MyExpire:
			Tool.NGUIActive(false, m_btnBuy);
			Tool.NGUIActive(true, m_btnRemove);
			Tool.NGUIActive(true, m_btnSee);
            Tool.NGUIActive(true, m_btnContinue);
            break;
		}
	}
}
