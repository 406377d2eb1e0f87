using UnityEngine;

/// <summary>
/// One row of the auction mail list: the mail's title and whether its attachment was taken; a tap shows the mail.
/// </summary>
public class EmailItemUI : MonoBehaviour
{
    public TextMesh m_lblTitle;
    public TextMesh m_lblState;

    private AuctionEmailData m_data;

    public void SetData(AuctionEmailData data)
    {
        m_data = data;
        FreshUI();
    }

    public void FreshUI()
    {
        if (m_data == null) return;
        m_lblTitle.text = AuctionEmailMgr.GetTextByState(m_data.nAuctionState);
        m_lblState.text = m_data.nReadState == 2 ? LocalLang.READED : LocalLang.UNREAD;
    }

    void OnBtnClick()
    {
        if (m_data != null && AuctionEmailUI.i != null) AuctionEmailUI.i.SetRightData(m_data, this);
    }
}
