/*
 * Shows one auction store's information in two panels, one with store details and one with a "not
 * rated" message, and lets the player visit the store. ShowInfo and ShowEmpty each turn their own
 * panel on and the other off, HideAllInfo turns both off, and bIsShowing reports whether either
 * panel is visible. Visit works on the store last passed to ShowInfo.
 */
using UnityEngine;

public class AuctionHomeInfoUI : MonoBehaviour
{
    public TextMesh label_EmptyHome;

    public UITexture familyIcon;
    public TextMesh familyName;
    public TextMesh familyLv;
    public TextMesh shopName;
    public TextMesh ownerMsg;
    public GameObject homeInfoPanel;
    public GameObject emptyInfoPanel;

    AuctionStoreData m_data;

    private static AuctionHomeInfoUI _ins;
    public static AuctionHomeInfoUI i
    {
        get { return _ins; }
    }

    public bool bIsShowing
    {
        get 
        {
            // True when either panel is visible. The street scene uses this to decide whether a
            // tap closes the info instead of opening it.
            if (homeInfoPanel.activeSelf || emptyInfoPanel.activeSelf)
            {
                return true;
            }
            else if (!homeInfoPanel.activeSelf&&!emptyInfoPanel.activeSelf)
            {
                return false;
            }
            return false;
        }
    }

    #region Mono
    void Awake()
    {
        _ins = this;
        HideAllInfo();
    }

    void Start()
    {

    }
    #endregion

    #region 公共调用API
    public void FreshUIInfo(AuctionStoreData data)
    {

    }

    public void ShowEmpty(bool bIsShow = true)
    {
        if (bIsShow)
        {
            emptyInfoPanel.SetActive(true);
            if (homeInfoPanel.activeSelf)
            {
                homeInfoPanel.SetActive(false);
            }
            InitEmptyInfo();
        }
        else
        {
            emptyInfoPanel.SetActive(false);
        }
    }

    public void HideAllInfo()
    {
        homeInfoPanel.SetActive(false);
        emptyInfoPanel.SetActive(false);
    }

    public void HideHomeInfo()
    {
        homeInfoPanel.SetActive(false);
    }

    public void ShowInfo(AuctionStoreData data, bool bIsShow = true)
    {
        m_data = data;

        // The store is published to AuctionHouseMgr before the show check. It therefore stays set
        // there even when this call hides the panel and clears m_data.
        AuctionHouseMgr.i.m_CurrentStoredata = m_data;
        if (bIsShow)
        {
            homeInfoPanel.SetActive(true);
            if (emptyInfoPanel.activeSelf)
            {
                emptyInfoPanel.SetActive(false);
            }
            InitHomeInfo();
        }
        else
        {
            homeInfoPanel.SetActive(false);
            m_data = null;
        }
    }
    #endregion

    #region 私有调用API
    void InitHomeInfo()
    {
        if (null == m_data)
        {
            return;
        }

        familyName.text = LocalLang.FAMILY_NAME_INFO + ":" + m_data.strFamilyName;
        familyLv.text = "Lv" + m_data.strFamilyLv;
        // The declaration line is passed through Tool.BreakLine with 20, while the other labels
        // are plain concatenations.
        ownerMsg.text = Tool.BreakLine(LocalLang.STORE_DECLARE + ":" + m_data.strAuctionDeclare, 20);
        shopName.text = LocalLang.STORE_NAME + ":" + m_data.strName;
    }

    void InitEmptyInfo()
    {
        label_EmptyHome.text = LocalLang.THIS_SHOP_NOT_RATED_YET;
    }
    #endregion

    public void Visit()
    {
        // Needs m_data from ShowInfo. A store no longer found by id in AuctionStreetMgr, or one
        // marked overdue, only produces an alert. Otherwise the dark overlay is switched on and
        // the auction house scene is loaded.
        if (null == AuctionStreetMgr.i.GetDataById(m_data.nId) || m_data.bIsOverDue)
        {
            TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.STORE_IS_OVER_DUE, LocalLang.UITxtConst.BTNOK, LocalLang.UITxtConst.BTNCANCEL);
            return;
        }
        NewDarkUI.i.isAct = true;
        AuctionHouseScene.LoadAuctionHouse(Locale.AuctionHouse);
    }
}
