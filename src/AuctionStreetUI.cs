using UnityEngine;

/// <summary>
/// HUD of the auction street: the info panel of the plate in the middle, the auction mail button and the button that
/// opens a store for the player's family.
/// </summary>
public class AuctionStreetUI : MonoBehaviour
{
    public GameObject m_btnEmail;
    public GameObject m_btnOpenStore;
    public TextMesh m_lblEmail;
    public TextMesh m_lblOpenStore;
    public AuctionStoreItemDetailUI m_storeDetailUI;

    private static AuctionStreetUI _ins;
    public static AuctionStreetUI i
    {
        get { return _ins; }
    }

    void Awake()
    {
        _ins = this;
        if (AuctionStreetScene.i != null)
        {
            transform.parent = AuctionStreetScene.i.transform;
        }
    }

    void Start()
    {
        m_lblEmail.text = LocalLang.AUCTION_EMAIL;
        m_lblOpenStore.text = LocalLang.IWANT_OPEN_STORE;
    }

    /// <summary>Makes plate nIdx the current one and shows its store at screen x offsetX, or the empty-plate notice.</summary>
    public void ShowHomeInfo(int nIdx, AuctionStoreData data, float offsetX, float y)
    {
        AuctionStreetMgr.i.m_nCurrIndx = nIdx;
        if (AuctionHomeInfoUI.i == null) return;
        AuctionHomeInfoUI.i.transform.localPosition = new Vector3(offsetX - Screen.width / 2f, y, 0f);
        if (data != null)
        {
            AuctionHomeInfoUI.i.ShowInfo(data);
        }
        else
        {
            AuctionHomeInfoUI.i.ShowEmpty();
        }
    }

    public void HideHomeInfo()
    {
        if (AuctionHomeInfoUI.i != null) AuctionHomeInfoUI.i.HideAllInfo();
    }

    void OnBtnClick(GameObject obj)
    {
        if (obj == m_btnEmail)
        {
            AuctionEmailLogic.SendGetEmailList(null);
        }
        else if (obj == m_btnOpenStore)
        {
            // Only a family's leader opens its stores, with the street's first store template.
            if (!DataFactory.MyUserData.isInFamily || FamilyMgr.i.self_familyInfo == null || DataFactory.MyUserId != FamilyMgr.i.self_familyInfo.f_leaderId)
            {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ONLY_LEADER_CAN_OPEN_STORE, LocalLang.OK);
                return;
            }
            if (AuctionStreetMgr.i.m_storeStdLt.Count == 0) return;
            m_storeDetailUI.SetData(AuctionStreetMgr.i.m_storeStdLt[0]);
        }
    }
}
