/*
 * Keeps one list row's GUI elements in step for a PhbItem. SetMsg writes the item's order, number,
 * nickname and current value into the texts, or blanks them, and discards leftover msgNext and
 * click markers. SetPos lays every element out from a left edge and a top, SetPosY and DragY then
 * change only the vertical values, and topY keeps the current top for markers added later. Clicked
 * accepts any listed row element, but only while the row has a user.
 */
using UnityEngine;
public class CPhbItem
{
    /// <summary> ItemIdx </summary>
    public int itemIdx;
    /// <summary> 联系人Id </summary>
    public string fromUserId;
    /// <summary> 消息索引 </summary>
    public int msgIdx;
    /// <summary>
    /// Current top of the row. The ClickTexture setter and SetMsgNext position from it, so assign
    /// them after SetPos or SetPosY.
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
            clickTexture = value;
            Tool.GuiEV(clickTexture, topY);
            // Depth 10620 keeps the marker numerically above the row's 10600 and msgNext's 10610.
            Tool.DepthComp(10620, clickTexture);
        }
    }
    public GUITexture bgTexture, headTt, visitTt, guiSend;
    public GUIText m_btnVisitText, m_btnSendText, msgOrderText, msgNOText, msgNameText, msgValue, msgNext;
    public int interCode;
    public PhbItem msgItem;

    public void SetMsgNext(float initX)
    {
        // Assign msgNext before calling this, because SetMsg destroys it and leaves the field
        // null.
        Tool.GuiEHV(msgNext, initX + 300, topY + 40);
        Tool.DepthComp(10610, msgNext);
    }
    public void SetMsg(PhbItem item)
    {
        msgItem = item;
        Tool.ActComp(false, visitTt, m_btnVisitText, guiSend, m_btnSendText);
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
            fromUserId = msgItem.userId;
            // Type 4 items show fname in the number column; any other type shows platNum.
            if (msgItem.type == 4)
            {
                msgNOText.text = msgItem.fname;
            }
            else
            {
                msgNOText.text = msgItem.platNum;
            }
            msgOrderText.text = msgItem.nUserOrderIndex.ToString();
            msgNameText.text = msgItem.userNickname;
            msgValue.text = msgItem.nUserCurValue.ToString();
        }
        // Markers from the previous item are destroyed so that a reused row starts without them.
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
        // Label positions add half the Lang/visit01 picture size to the button position. For
        // example, a 100 by 40 picture with the row at (0, 0) puts the send label at (520, 10).
        Tool.GuiEHV(m_btnVisitText, posX + 60 + ri.h / 2, posY + ri.v / 2 + 10);
        Tool.GuiEHV(m_btnSendText, posX + 450 + ri.h / 2 + 20, posY + ri.v / 2 - 10);

        Tool.GuiEHV(msgOrderText, posX + 60, posY + 48);
        Tool.GuiEHV(msgNOText, posX + 200, posY + 48);
        Tool.GuiEHV(msgNameText, posX + 365, posY + 48);
        Tool.GuiEHV(msgValue, posX + 510, posY + 48);
        Tool.GuiEHV(bgTexture, posX + 34, posY);
        Tool.DepthComp(10600, bgTexture, msgOrderText, msgNOText, msgNameText, msgValue, visitTt, m_btnVisitText, guiSend, m_btnSendText);
    }
    public void SetPosY(float posY)
    {
        ResInfo ri = ResInfoMgr.i.GetPic("Lang/visit01");
        topY = posY;
        Tool.GuiEV(visitTt, posY);
        Tool.GuiEV(guiSend, posY);
        Tool.GuiEV(m_btnVisitText, posY + ri.v / 2);
        Tool.GuiEV(m_btnSendText, posY + ri.v / 2 - 10);
        Tool.GuiEV(msgOrderText, posY + 48);
        Tool.GuiEV(msgNOText, posY + 48);
        Tool.GuiEV(msgNameText, posY + 48);
        Tool.GuiEV(msgValue, posY + 48);
        Tool.GuiEV(bgTexture, posY);
    }
    public void DragY(float lerp)
    {
        // Shifts rather than sets, so successive drags add up in topY. msgNext and the click
        // marker follow only when they exist.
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
        // A row without a user, as after SetMsg(null), never reports a click.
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
