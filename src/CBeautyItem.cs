/*
 * Keeps the GUI elements of one list row in step as the row is filled, laid out and scrolled.
 * SetMsg fills the texts from a BeautyPHBItem or blanks them, and discards any earlier msgNext or
 * click marker. SetPos places each element from a left edge and a top, while SetPosY and DragY
 * change only the vertical values. topY records the current top so that markers added later line
 * up, and Clicked tells whether a touched element belongs to a filled row.
 */
using UnityEngine;
public class CBeautyItem
{
    /// <summary> ItemIdx </summary>
    public int itemIdx;
    /// <summary> 联系人Id </summary>
    public string fromUserId;
    /// <summary> 消息索引 </summary>
    public int msgIdx;
    /// <summary>
    /// Set by SetPos and SetPosY and shifted by DragY. SetMsgNext and the ClickTexture setter read
    /// it, so they should run after the row is placed.
    /// </summary>
    public float topY;
    public const int BTN_LEFT_ADD_X = 120;
    public const int BTN_RIGHT_ADD_X = 145;
    private GUITexture clickTexture;
    public GUITexture ClickTexture
    {
        get
        {
            return clickTexture;
        }

        set
        {
            // Depth 10620 is numerically above the 10600 used by the row and the 10610 used by
            // msgNext.
            clickTexture = value;
            Tool.GuiEV(clickTexture, topY);
            Tool.DepthComp(10620, clickTexture);
        }
    }
    public GUITexture bgTexture, headTt, visitTt, guiSend;
    public GUIText m_btnVisitText, m_btnSendText, msgOrderText, msgNOText, msgNameText, msgValue, msgNext;
    public int interCode;
    public BeautyPHBItem msgItem;

    public void SetMsgNext(float initX)
    {
        // msgNext must be assigned before this call, because SetMsg destroys it and nulls the
        // field.
        Tool.GuiEHV(msgNext, initX + 300, topY + 40);
        Tool.DepthComp(10610, msgNext);
    }
    public void SetMsg(BeautyPHBItem item)
    {
        msgItem = item;
        Tool.ActComp(false, visitTt, m_btnVisitText, guiSend, m_btnSendText);
        // A null item leaves fromUserId empty, which makes Clicked return false for this row.
        if (msgItem == null)
        {
            fromUserId = string.Empty;
            msgNameText.text = string.Empty;
            msgValue.text = string.Empty;
            msgOrderText.text = string.Empty;
            msgNOText.text = string.Empty;
        }
        else
        {
            fromUserId = msgItem.m_strUserID;
            msgNOText.text = msgItem.m_nApplyID.ToString();
            msgOrderText.text = msgItem.m_nUserOrder.ToString();
            msgNameText.text = msgItem.m_strUserNickName;
            msgValue.text = msgItem.m_nTicketCount.ToString();
        }
        // Leftover markers are destroyed so that a reused row does not carry them over to the new
        // item.
        if (msgNext != null)
        {
            Tool.Destroy(msgNext);
            msgNext = null;
        }
        if (clickTexture != null)
        {
            Tool.Destroy(clickTexture);
            clickTexture = null;
        }
    }
    public void SetPos(float posX, float posY)
    {
        topY = posY;
        Tool.GuiEHV(visitTt, posX + 60, posY);
        Tool.GuiEHV(guiSend, posX + 450, posY);
        ResInfo ri = ResInfoMgr.i.GetPic("Lang/visit01");
        // Button labels add half the size of the Lang/visit01 picture. For example, with that
        // picture 100 by 40 and the row at (0, 0), the visit label goes to (110, 30).
        Tool.GuiEHV(m_btnVisitText, posX + 60 + ri.h / 2, posY + ri.v / 2 + 10);
        Tool.GuiEHV(m_btnSendText, posX + 450 + ri.h / 2 + 10, posY + ri.v / 2 - 10);

        Tool.GuiEHV(msgOrderText, posX + 60, posY + 48);
        Tool.GuiEHV(msgNOText, posX + 200, posY + 48);
        Tool.GuiEHV(msgNameText, posX + 365, posY + 48);
        Tool.GuiEHV(msgValue, posX + 510, posY + 48);
        Tool.GuiEHV(bgTexture, posX + 34, posY);
        Tool.DepthComp(10600, bgTexture, msgOrderText, msgNOText, msgNameText, msgValue, visitTt, m_btnVisitText, guiSend, m_btnSendText);
    }
    public void SetPosY(float posY)
    {
        topY = posY;
        Tool.GuiEV(visitTt, posY);
        Tool.GuiEV(guiSend, posY);
        ResInfo ri = ResInfoMgr.i.GetPic("Lang/visit01");
        Tool.GuiEV(m_btnVisitText, posY + ri.v / 2 + 10);
        Tool.GuiEV(m_btnSendText, posY + ri.v / 2 - 10);
        Tool.GuiEV(msgOrderText, posY + 48);
        Tool.GuiEV(msgNOText, posY + 48);
        Tool.GuiEV(msgNameText, posY + 48);
        Tool.GuiEV(msgValue, posY + 48);
        Tool.GuiEV(bgTexture, posY);
    }
    public void DragY(float lerp)
    {
        // Moves by lerp rather than to an absolute value, so repeated drags add up in topY. The
        // optional markers move only when they are present.
        topY += lerp;
        Tool.GuiEDeltaV(visitTt, lerp);
        Tool.GuiEDeltaV(guiSend, lerp);
        Tool.GuiEDeltaV(m_btnVisitText, lerp);
        Tool.GuiEDeltaV(m_btnSendText, lerp);
        Tool.GuiEDeltaV(msgOrderText, lerp);
        Tool.GuiEDeltaV(msgNOText, lerp);
        Tool.GuiEDeltaV(msgNameText, lerp);
        Tool.GuiEDeltaV(msgValue, lerp);
        Tool.GuiEDeltaV(bgTexture, lerp);
        if (msgNext != null)
        {
            Tool.GuiEDeltaV(msgNext, lerp);
        }
        if (clickTexture != null)
        {
            Tool.GuiEDeltaV(clickTexture, lerp);
        }
    }
    public bool Clicked(GUIElement guiE)
    {
        // Empty rows never count as clicked.
        if (CommonUtils.IsEmpty(fromUserId))
        {
            return false;
        }
        if (guiE == visitTt || guiE == guiSend || guiE == m_btnVisitText || guiE == m_btnSendText || guiE == bgTexture || guiE == msgOrderText || guiE == msgNOText || guiE == msgNameText || guiE == msgValue || guiE == msgNext)
        {
            return true;
        }
        return false;
    }
}
