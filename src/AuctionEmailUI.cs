/*
 * Shows the auction mail window: a scrollable list of mail entries on the left and, once an entry
 * is picked, that mail's details on the right. Start fills the fixed labels and builds one list
 * item per non-null mail in AuctionEmailMgr. Each item passes its mail back through SetRightData,
 * which remembers both the mail and the item. SendReadMsg and FreshUI act on that remembered pair,
 * and closing the right panel clears it, so both calls depend on a mail being shown.
 */
using UnityEngine;
using System;

public class AuctionEmailUI : MonoBehaviour
{
    public GameObject m_objRightPanel;                  // 右侧邮件内容面板
    public GameObject m_objLeftPanel;                   // 左侧邮件列表面板

    public UIDraggableCamera m_camDragble;
    public GameObject m_objEmailItemRes;

    public UIGrid grid;

    public TextMesh m_lblClearBtn;
    public TextMesh m_lblLeftTitle;

    public TextMesh m_lblRightTitle;
    public TextMesh m_lblContent;
    public TextMesh m_lblConfirmBtnName;
    public TextMesh m_lblGoodsNameTitle;
    public TextMesh m_lblGoodsName;

    public UITexture itemIcon;

    private AuctionEmailData m_emailData;
    private EmailItemUI m_emailItemUI;

    private static AuctionEmailUI _ins;
    public static AuctionEmailUI i
    {
        get { return _ins; }
    }

    /// <summary>
    /// Loads the window's level only when no instance exists. Awake on the loaded object then sets
    /// the instance, so repeated calls while the window is open do nothing.
    /// </summary>
    public static void OpenUI()
    {
        if (null == _ins)
        {
            Native.i.LoadLv("AuctionEmailUI");
        }
    }

    #region Mono

    void Awake()
    {
        _ins = this;

        m_objRightPanel.SetActive(false);
    }
    void Start()
    {
        InitTxt();
        InitLeftData();
    }

    #endregion

    public void InitLeftData()
    {
        // Old entries are removed first so a refresh does not duplicate the list.
        ClearAllEmail();

        int nCnt = AuctionEmailMgr.i.auctionEmailLt.Count;
        for (int i = 0; i < nCnt; i++)
        {
            if (null == AuctionEmailMgr.i.auctionEmailLt[i])
            {
                continue;
            }

            GameObject go = Instantiate(m_objEmailItemRes) as GameObject;

            if (null != go)
            {
                go.transform.parent = grid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localPosition = Vector3.zero;
            }

            EmailItemUI itemUI = go.GetComponent<EmailItemUI>();
            if (null != itemUI)
            {
                itemUI.SetData(AuctionEmailMgr.i.auctionEmailLt[i]);
            }
        }

        // Asks the grid to lay out the new children. The camera's y and z are then reset to 0 so
        // the list shows from its top.
        grid.repositionNow = true;

        m_camDragble.transform.localPosition = new Vector3(m_camDragble.transform.localPosition.x, 0, 0);
    }

    #region 私有方法

    public void SetRightData(AuctionEmailData data, EmailItemUI itemUI)
    {
        if (null == data || null == itemUI)
        {
            return;
        }

        if (!m_objRightPanel.activeSelf)
        {
            m_objRightPanel.SetActive(true);
        }

        m_emailData = data;
        m_emailItemUI = itemUI;

        if (null != m_emailData.data)
        {
            // Refund-type states show a money amount instead of goods. moneyType 1 uses the bones
            // label and icon and 2 uses the money label; any other type leaves the previous labels
            // in place.
            if (AuctionEmailMgr.IsGiveBackMoney(m_emailData.nAuctionState))
            {
                if (m_emailData.data.moneyType == 1)
                {
                    m_lblGoodsNameTitle.text = LocalLang.CommConst.STR_BONE + ":";
                    itemIcon.mainTexture = Store.i.GetIconTt("bones");
                    m_lblGoodsName.text = AuctionEmailMgr.i.GetMoneyByStateAndData(m_emailData.nAuctionState, data.data).ToString();
                }
                if (m_emailData.data.moneyType == 2)
                {
                    m_lblGoodsNameTitle.text = LocalLang.CommConst.STR_MONEY + ":";
                    itemIcon.mainTexture = Store.i.GetIconTt("50110001");
                    m_lblGoodsName.text = AuctionEmailMgr.i.GetMoneyByStateAndData(m_emailData.nAuctionState, data.data).ToString();
                }
            }
            else
            {
                // Otherwise the goods are shown. itemType 1 is looked up as a standard item by id;
                // itemType 2 needs pet data and shows its type name and picture.
                m_lblGoodsNameTitle.text = LocalLang.Market.WUPIN + ":";

                if (data.data.itemType == 1)
                {
                    StdItem item = ItemMgr.i[m_emailData.data.strItemId];
                    if (null != item)
                    {
                        m_lblGoodsName.text = item.name;
                        itemIcon.mainTexture = Store.i.GetIconTt(item.iconId);
                    }
                }

                if (data.data.itemType == 2 && null != data.data.m_petData)
                {
                    m_lblGoodsName.text = AuctionEmailMgr.GetPetTypeNameByData(data.data);
                    itemIcon.mainTexture = ResRef.i.dogPics(data.data.m_petData.type);
                }
            }
        }

        // These two labels are set even when data.data is null, in which case the goods labels
        // keep whatever the previously shown mail put there.
        m_lblContent.text = Tool.BreakLine(AuctionEmailMgr.GetContentByStataAndData(data.nAuctionState, data.data), 30);
        m_lblRightTitle.text = AuctionEmailMgr.GetTextByState(m_emailData.nAuctionState);
    }

    #endregion


    #region 公共调用API

    // 关闭邮件UI
    public void OnClickCloseBtn()
    {
        Destroy(this.gameObject);
    }

    // 全部删除
    public void OnClickClearBtn()
    {
        // An empty list only shows a notice; otherwise a clear is requested with no callback.
        if (AuctionEmailMgr.i.auctionEmailLt.Count <= 0)
        {
            NoticeUi.iNote(LocalLang.NO_EMAIL_EXIST);
            return;
        }

        AuctionEmailLogic.ClearEmailList(null);
    }

    // 右侧邮件关闭按钮
    public void OnClickRightCloseBtn()
    {
        m_objRightPanel.SetActive(false);

        m_emailData = null;
        m_emailItemUI = null;
    }

    public void SendReadMsg()
    {
        // A read state of 2 counts as already collected and only shows a notice. This needs a mail
        // selected through SetRightData first.
        if (m_emailData.nReadState == 2)
        {
            NoticeUi.iNote(LocalLang.HAVE_GOT_AREADY);
            return;
        }
        AuctionEmailLogic.SendOpen(m_emailData.nEmailId, null);
    }

    // 删除列表
    public void ClearAllEmail()
    {
        if (null == grid)
        {
            return;
        }

        // Destroy only takes effect at frame end, so the child count stays fixed during this loop.
        // DetachChildren then unparents the children at once, so the grid no longer counts them
        // when new items are added.
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            if (null == grid.transform.GetChild(i))
            {
                continue;
            }
            Destroy(grid.transform.GetChild(i).gameObject);
        }

        grid.transform.DetachChildren();
    }

    public void FreshUI()
    {
        // Only the list item of the selected mail is refreshed; without a selection nothing
        // happens.
        if (null == m_emailItemUI)
        {
            return;
        }
        m_emailItemUI.FreshUI();
    }

    #endregion

    #region 语言包初始化
    void InitTxt()
    {
        m_lblClearBtn.text = LocalLang.UITxtConst.BTNCLEAR;
        m_lblLeftTitle.text = LocalLang.AUCTION_EMAIL;
        m_lblConfirmBtnName.text = LocalLang.UITxtConst.BTNOK;
    }
    #endregion
}
