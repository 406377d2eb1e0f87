/*
 * Auction house toolbar that opens the store settings, returns to the street and refreshes slot
 * data with a throttle. Start shows the settings button only for the store's own family, and only
 * to its leader when family info is loaded.
 */
using System;
using UnityEngine;

public class AuctionHouseUI : MonoBehaviour
{

    public Transform m_tranPreviewUI;//预览窗口
    public GameObject m_objSettingBtn;//设置按钮

    private static AuctionHouseUI _ins;

    public static AuctionHouseUI i
    {
        get { return _ins; }
    }



    /// <summary>
    /// 设置
    /// </summary>
    public void OnClickSettingUI()
    {
        AuctionHouseSettingUI.i.SetData(AuctionHouseMgr.i.m_CurrentStoredata);
    }

    public void OnClickExitHouse()
    {
        AuctionStreetScene.LoadStreet(Locale.AuctionStreet);//换回拍卖行街道的本地化 
    }

    public void OnClickRefreshBtn()
    {
        if(!AuctionHouseMgr.i.IsCanFresh)
        {
            NoticeUi.iNote(LocalLang.FRESH_IS_TOO_BUSY);
            return;
        }
        
        // The time is stamped before the request is sent, so repeated clicks are refused until
        // IsCanFresh allows them again.
        AuctionHouseMgr.i.m_lastFreshTime=DateTime.Now;
        AuctionHouseLogic.SendGetAuctionHouseData(AuctionHouseMgr.i.m_CurrentStoredata, Fresh);
    }

    public void Fresh(object param)
    {
        if(null == AuctionHouseScene.i)
        {
            return;
        }
        AuctionHouseScene.i.Fresh();
    }

	void Awake ()
	{
	    // Requires AuctionHouseScene.i to exist already, because the UI is parented under it.
	    transform.parent = AuctionHouseScene.i.transform;
	    _ins = this;
	}

    void Start()
    {
        // Hidden when the family differs, or when it matches, family info is loaded and the user
        // is not the leader; otherwise shown.
        if (AuctionHouseMgr.i.m_CurrentStoredata.nFamilyId != DataFactory.MyUserData.family_id 
            ||(AuctionHouseMgr.i.m_CurrentStoredata.nFamilyId == DataFactory.MyUserData.family_id
             && FamilyMgr.i.self_familyInfo!=null
             && DataFactory.MyUserId != FamilyMgr.i.self_familyInfo.f_leaderId)
            )
        {
            if (null != m_objSettingBtn)
            {
                m_objSettingBtn.SetActive(false);
            }
        }
        else
        {
            m_objSettingBtn.SetActive(true);
        }
    }
}
