/*
 * Shows the preview window for one auction slot and carries out the actions on it. SetData stores
 * the slot in a static field and shows the window. InitData then fills the labels for an item
 * (type 1) or a pet (type 2) and chooses which groups are visible to the owner, the current top
 * bidder or anyone else. The right button withdraws, closes, bids or buys, depending on the same
 * roles and the checkbox. Bids and purchases subtract from the local balance before the request,
 * and the callbacks refresh AuctionHouseScene and close the window, which clears the stored slot.
 */
using System;
using System.Collections;
using UnityEngine;

public class AuctionHousePreviewUI : MonoBehaviour
{

    public GameObject m_objBuyerCantSee;//买家不能看到的
    public GameObject m_objSellerCantSee;//卖家不能看到的
    public GameObject m_objTopPriceBuyerCantSee;//最高价买家不能看到的

    public UICheckbox m_CheckAuction;
    public UITexture m_Icon;//物品Icon
    public TextMesh m_lblEndTime;//剩余时间

    public TextMesh m_lblCurrentPriceName;
    public TextMesh m_lblCurrentPrice;//当前物品价格

    public TextMesh m_lblFixedPriceName;
    public TextMesh m_lblFixedPrice;//一口价

    public TextMesh m_lblTopPriceName;
    public TextMesh m_lblTopPriceUserName;

    public TextMesh m_lblDes;//描述

    public TextMesh m_lblName;//名称
    public TextMesh m_lblLeftBtnName;//左边按钮名称
    public TextMesh m_lblRightBtnName;//右边按钮名称
    public TextMesh m_lblVisitBtnName;//访问按钮名称
    public TextMesh m_lblURTopPricePerson;//你是最高竞价人
    public TextMesh m_lblCheckBoxAuctionName;//竞价
    public TextMesh m_lblCheckBoxFixedPriceName;//一口价

    public YxInput m_inputAuctionPrice;

    public UISprite slideBarSprite;

    //--------------------
    public GameObject m_btnSee;

    public UISprite m_spMoneyType;

    /// <summary>
    /// Static so that SetData can store the slot before an instance exists. OnClickCloseBtn clears
    /// it, and the null checks in InitData, OnClickLeftBtn and BuyCallBack guard against that.
    /// </summary>
    private static AuctionHouseItemData m_data;
    private static AuctionHousePreviewUI _ins;
    public static AuctionHousePreviewUI i
    {
        get { return _ins; }
    }

    /// <summary>
    /// Full x width of the progress bar when per is 1.0.
    /// </summary>
    private int m_nLength = 175;
    

    void Awake()
    {
        _ins = this;
        // Starts hidden; SetData shows it.
        gameObject.SetActive(false);
    }

    void Start()
    {
        InitData();
    }

    public static void SetData(AuctionHouseItemData data)
    {
        if (data == null) return;

        m_data = data;
        // With no instance yet, activating the preview transform held by AuctionHouseUI lets this
        // component's Awake run and register itself. m_data is already stored for InitData.
        if (null == _ins)
        {
            AuctionHouseUI.i.m_tranPreviewUI.gameObject.SetActive(true);
            return;
        }

        if (!_ins.gameObject.activeSelf)
        {
            _ins.gameObject.SetActive(true);
        }

        _ins.InitData();
    }

    void InitData()
    {
        Debug.LogError("  InitData =====================  " + m_data);
        if (m_data == null) return;
        // Type 1 is resolved through ItemMgr by strItemId and type 2 uses m_petData. Any other
        // type leaves the labels unchanged.
        if (m_data.itemType == 1)
        {
            InitStaticText();

            StdItem item = null;
            if (!CommonUtils.IsEmpty(m_data.strItemId))
            {
                item = ItemMgr.i[m_data.strItemId.ToString()];
            }

            // InitBtn returns early for a null item, so the see button then keeps whatever state
            // it had.
            InitBtn(item);

            m_lblCurrentPrice.text = m_data.nCurrentPrice.ToString();
            m_lblFixedPrice.text = m_data.nFixedPrice.ToString();
            m_lblTopPriceUserName.text = m_data.strTopPriceUserName;
            m_lblDes.text = Tool.BreakLine(m_data.strItemDes, 20);

            m_lblLeftBtnName.text = LocalLang.UITxtConst.BTNPREVIEW;
            m_lblRightBtnName.text = LocalLang.UITxtConst.BTNOK;
            m_lblURTopPricePerson.text = LocalLang.U_R_TOP_PRICE;
            m_lblCheckBoxAuctionName.text = LocalLang.AUCTION_PRICE;
            m_lblCheckBoxFixedPriceName.text = LocalLang.FIXED_PRICE;

            // Hours are the whole total and minutes the remainder, with no zero padding. With 2
            // hours 5 minutes left it shows "2:5"; with 26 hours 30 minutes it shows "26:30".
            // After the end time the parts can turn negative.
            TimeSpan timeSpan = m_data.endTime.Subtract(BaseData.nowServerDateTime);
            m_lblEndTime.text = ((int)timeSpan.TotalHours + ":" + (int)(timeSpan.TotalMinutes % 60));//剩余时间


            string spriteName = m_data.moneyType == 2 ? "money" : "bones";
            m_spMoneyType.spriteName = spriteName;

            // per scales the bar from 0 to m_nLength, and 0 falls back to width 1. Example: per
            // 0.4 gives a width of 70.
            float per = m_data.bagItem.per;
            if (per == 0.0f)
            {
                slideBarSprite.transform.localScale = new Vector3(1, 12, 1);
            }
            else
            {
                slideBarSprite.transform.localScale = new Vector3(m_nLength * per, 12, 1);
            }
            if (item != null)
            {
                //锻造完成的武器装备属于同一种类型
                m_lblName.text = item.name;
                m_Icon.mainTexture = Store.i.GetIconTt(item.iconId);
            }

            // The owner sees the top-bid group and a cancel-auction right button. The current top
            // bidder sees the buyer and seller groups but not the top-bid group. Anyone else sees
            // the top-bid and seller groups.
            if (m_data.strOwnerUserId == DataFactory.MyUserId)
            {
                m_objTopPriceBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(false);
                m_objBuyerCantSee.SetActive(false);
                m_lblRightBtnName.text = LocalLang.CANCEL_AUCTION;
            }
            else if (m_data.nTopPriceUserId == DataFactory.MyUserNId)
            {
                m_objTopPriceBuyerCantSee.SetActive(false);
                m_objBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(true);
            }
            else
            {
                m_objBuyerCantSee.SetActive(false);
                m_objTopPriceBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(true);
            }
        }
        else if (m_data.itemType == 2)
        {
            // The pet branch always draws the bar at its full length of m_nLength.
            slideBarSprite.transform.localScale = new Vector3(m_nLength, 12, 1);
            InitStaticText();
            m_lblCurrentPrice.text = m_data.nCurrentPrice.ToString();
            m_lblFixedPrice.text = m_data.nFixedPrice.ToString();
            m_lblTopPriceUserName.text = m_data.strTopPriceUserName;
            m_lblDes.text = Tool.BreakLine(m_data.strItemDes, 20);

            m_lblLeftBtnName.text = LocalLang.UITxtConst.BTNPREVIEW;
            m_lblRightBtnName.text = LocalLang.UITxtConst.BTNOK;
            m_lblURTopPricePerson.text = LocalLang.U_R_TOP_PRICE;
            m_lblCheckBoxAuctionName.text = LocalLang.AUCTION_PRICE;
            m_lblCheckBoxFixedPriceName.text = LocalLang.FIXED_PRICE;

            TimeSpan timeSpan = m_data.endTime.Subtract(BaseData.nowServerDateTime);
            m_lblEndTime.text = ((int)timeSpan.TotalHours + ":" + (int)(timeSpan.TotalMinutes % 60));//剩余时间

            string spriteName = m_data.moneyType == 2 ? "money" : "bones";
            m_spMoneyType.spriteName = spriteName;

            // Without pet data only the icon is cleared, and the name label keeps its previous
            // text.
            if (m_data.m_petData != null)
            {
                m_lblName.text = AuctionEmailMgr.GetPetTypeNameByData(m_data);
                m_Icon.mainTexture = ResRef.i.dogPics(m_data.m_petData.type);
            }
            else
            {
                m_Icon.mainTexture = null;
            }

            // Same three-way visibility as the item branch.
            if (m_data.strOwnerUserId == DataFactory.MyUserId)
            {
                m_objTopPriceBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(false);
                m_objBuyerCantSee.SetActive(false);
                m_lblRightBtnName.text = LocalLang.CANCEL_AUCTION;
            }
            else if (m_data.nTopPriceUserId == DataFactory.MyUserNId)
            {
                m_objTopPriceBuyerCantSee.SetActive(false);
                m_objBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(true);
            }
            else
            {
                m_objBuyerCantSee.SetActive(false);
                m_objTopPriceBuyerCantSee.SetActive(true);
                m_objSellerCantSee.SetActive(true);
            }
        }
    }

    //预览
    public void OnClickLeftBtn()
    {
        // The item id takes priority over pet data; with neither, nothing opens.
        if (m_data == null) return;
        Debug.LogError("预览 =============== strItemId == " + m_data.strItemId);
        if (!CommonUtils.IsEmpty(m_data.strItemId))
        {
            AuctionMarketDetailUI.OpenUI(m_data.strItemId);
        }
        else if (m_data.m_petData != null)
        {
            AuctionMarketDetailUI.OpenUI(m_data.m_petData);
        }
    }

    public void OnClickRightBtn()
    {
        // Roles are checked in the same order as in InitData, so the owner branch wins even if the
        // owner is also recorded as top bidder.
        if (m_data.strOwnerUserId == DataFactory.MyUserId)//下架
        {
            // Withdrawal needs a display name: the item name from ItemMgr or the pet type name. If
            // the lookup data is missing, no request is sent.
            if (m_data.itemType == 1)
            {
                if (CommonUtils.IsEmpty(m_data.strItemId)) return;
                StdItem item = ItemMgr.i[m_data.strItemId.ToString()];

                if (item != null)
                {
                    AuctionHouseLogic.SendOff(m_data.id, item.name, OffCallBack);
                }
            }
            else if (m_data.itemType == 2)
            {
                if (m_data.m_petData == null) return;

                AuctionHouseLogic.SendOff(m_data.id, AuctionEmailMgr.GetPetTypeNameByData(m_data.m_petData), OffCallBack);
            }
        }
        else if (m_data.nTopPriceUserId == DataFactory.MyUserNId)
        {
            // For the current top bidder the right button only closes the window.
            OnClickCloseBtn();
        }
        else if (m_CheckAuction.isChecked)//出价
        {
            // Bid path, taken when the auction checkbox is ticked; the final else is the
            // fixed-price purchase.
            string auctionPrice = m_inputAuctionPrice.text;
            if (CommonUtils.IsEmpty(auctionPrice))
            {
                NoticeUi.iNote(LocalLang.Market.TIP3);
                return;
            }

            int price = CommonUtils.ParseInt(auctionPrice);
            // A bid equal to the current price is accepted. With nCurrentPrice 100, a bid of 100
            // passes and 99 is rejected.
            if (price < m_data.nCurrentPrice)
            {
                NoticeUi.iNote(LocalLang.MONEY_CANT_LESS_THAN_CURRENT_AUCTION_PRICE);
                return;
            }

            // moneyType 1 is checked against rmbMoney and 2 against gameMoney, and the amount is
            // subtracted locally before SendBid. Any other moneyType sends the bid with no balance
            // check.
            if (m_data.moneyType == 1)
            {
                if (price > DataFactory.MyUserData.rmbMoney)
                {
                    NoticeUi.iNote(LocalLang.ConfirmUi.rmbTip);
                    return;
                }
                DataFactory.MyUserData.rmbMoney -= price;
            }
            else if (m_data.moneyType == 2)
            {
                if (price > DataFactory.MyUserData.gameMoney)
                {
                    NoticeUi.iNote(LocalLang.ConfirmUi.payTip);
                    return;
                }
                DataFactory.MyUserData.gameMoney -= price;
            }
            AuctionHouseLogic.SendBid(m_data.id, price, BidCallBack);
        }
        else//购入
        {
            // Same currency split as the bid path, with nFixedPrice as the amount.
            if (m_data.moneyType == 1)
            {
                if (m_data.nFixedPrice > DataFactory.MyUserData.rmbMoney)
                {
                    NoticeUi.iNote(LocalLang.ConfirmUi.rmbTip);
                    return;
                }

                DataFactory.MyUserData.rmbMoney -= m_data.nFixedPrice;
            }
            else if (m_data.moneyType == 2)
            {
                if (m_data.nFixedPrice > DataFactory.MyUserData.gameMoney)
                {
                    NoticeUi.iNote(LocalLang.ConfirmUi.payTip);
                    return;
                }

                DataFactory.MyUserData.gameMoney -= m_data.nFixedPrice;

            }
            AuctionHouseLogic.SendBuy(m_data.id, BuyCallBack);
        }
    }

    /// <summary>
    /// 访问
    /// </summary>
    public void OnClickVisitBtn()
    {

        // A zero id is skipped; AuctionHouseShowInfo also treats zero as having no top bidder.
        if (m_data.nTopPriceUserId != 0)
        {
            ParkMgr.i.VisitUser(m_data.nTopPriceUserId.ToString());
        }
    }

    public void OnClickCloseBtn()
    {
        // Clearing the static slot makes InitData and BuyCallBack return at once until SetData is
        // called again.
        m_data = null;
        gameObject.SetActive(false);
    }

    //初始化文字
    private void InitStaticText()
    {
        m_lblCurrentPriceName.text = LocalLang.CURRENT_FIXED_PRICE + ":";
        m_lblFixedPriceName.text = LocalLang.FIXED_PRICE + ":";
        m_lblTopPriceName.text = LocalLang.TOP_PRICE + ":";
        m_lblVisitBtnName.text = LocalLang.UITxtConst.BTNVISIT;
    }

    private void OffCallBack(object param)
    {
        // Refreshes every scene slot from the manager's data before closing and confirming.
        AuctionHouseScene.i.Fresh();
        OnClickCloseBtn();
        TipDlg.i.AlertMsg(string.Empty, LocalLang.Market.SUCC_REMOVE, LocalLang.OK);
    }

    //出价回来
    private void BidCallBack(object param)
    {
        if (param != null)
        {
            JSONObject json = param as JSONObject;
            // The reply carries the updated auction under "auction_data". It is copied into the
            // open slot and pushed into the scene cell with the same index. The alert and close
            // still run when the reply is missing.
            Hashtable table = json.GetRecd<Hashtable>("auction_data");
            if (table != null)
            {
                AuctionHouseItemData data = AuctionHouseMgr.Parse(table);
                if (m_data != null) m_data.Copy(data);
                AuctionHouseScene.i.FreshItem(data);
            }
        }

        TipDlg.i.AlertMsg(string.Empty, LocalLang.AUCTION_COMPLETE, LocalLang.OK);

        OnClickCloseBtn();
    }

    //一口价回调
    private void BuyCallBack(object param)
    {
        // If the window was already closed, the slot is not cleared and no alert shows.
        if (m_data == null) return;

        // A completed purchase empties the scene cell by writing generated empty data at the same
        // index.
        AuctionHouseScene.i.FreshItem(AuctionHouseItemData.GenEmptyData(m_data.index));
        TipDlg.i.AlertMsg(string.Empty,LocalLang.BUY_COMPLETE, LocalLang.OK);

        OnClickCloseBtn();
    }

    private void InitBtn(StdItem item)
    {
        if (item == null) return;

        // The see button is hidden first and turned back on only in these cases. For typeIdx 0 it
        // shows except for ids matching the masked pattern or the three listed sub values. For
        // typeIdx 2 it always shows, and for typeIdx 3 only with the four listed sub values.
        Tool.NGUIActive(false, m_btnSee);

        if (item.typeIdx == 0)//武器
        {
            if ((item.nId & 0x301F0000) == 0x30130000)
            {
                Debug.Log("春春丸不显示");
            }
            //拍卖行的查看按钮数据是从个人物品的按钮设置与之保持一致
            else if (item.sub == 0x30400000
                || item.sub == 0x30500000
                || item.sub == 0x30600000)
            {
                //不显示
            }
            else
            {
                Tool.NGUIActive(true, m_btnSee);
            }
        }
        else if (item.typeIdx == 2)
        {
            Tool.NGUIActive(true, m_btnSee);
        }
        else if (item.typeIdx == 3)
        {
            if (item.sub == 0x40100000
                || item.sub == 0x40200000
                || item.sub == 0x40300000
                || item.sub == 0x40500000)
            {
                Tool.NGUIActive(true, m_btnSee);
            }
        }
    }
}
