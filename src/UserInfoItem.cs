/*
 * Runs the user profile panel in two modes, a read-only view and an editor. InitTexts creates the
 * text labels and places every element, input rectangle and depth band. UpdateData copies a
 * UserData record into both the labels and a set of private edit buffers. IptGui lets native text
 * fields edit those buffers, and CommitInfo writes them back into the local user's data and the
 * park's user entries. The Visible setter and SetEditor decide which elements show, based on mode,
 * own room or visit, VIP level and friendship.
 */
using System;
using UnityEngine;
using ProtocolConstants;

public class UserInfoItem
{
    public GUITexture guiVIP;
    public GUITexture bgView;
    public GUITexture bgViewBk;
    public GUITexture guiBtnAddFriend;
    public GUITexture bgHead;
    public GUITexture picHead;
    public GUITexture btnHead;
    public string headURL;
    public GUITexture bgSex;
    public GUITexture bgLvl;
    private GUIText txtLvl;
    private GUIText txtExp;
    private GUIText txtMoney;
    public GUITexture bgPlate;
    private GUIText txtPlate;
    public GUITexture btnModify;
    public GUITexture btnComplete;
    private GUIText txtNickName;
    private GUIText txtSign;
    private GUIText txtRealName;
    private GUIText txtBirthDay;
    private GUIText txtConstellation;
    private GUIText txtAddress;
    public GUIText m_btnChangeText;
    public GUIText m_btnCompleteText;
    public GUIText m_btnAddFriendText;
    public GUIText m_btnHeadChgText;
    public GUIText m_textRealName;
    public GUIText m_textBrithday;
    public GUIText m_textAddress;
    public GUIText m_textConstellation;
    public GUIText m_textPlate;
    //gui
    public GUITexture guiNickName;
    public GUITexture guiLblPlate;
    public GUITexture guiTxtSign;
    public GUITexture guiTxtName;
    public GUITexture guiTxtBirthday;
    public GUITexture guiTxtCon;
    public GUITexture guiTxtAddress;
    public GUITexture guiBoy;
    public GUITexture guiGirl;
    public GUITexture guiFamily;
    private GUIText txtFamily;

    public UserData userData;

    private bool visible;
    public bool Visible
    {
        // Setting this always puts the panel in view mode: edit-only controls, the enlarged head
        // view and the gender pickers are hidden whatever value is set, so SetEditor has to run
        // afterwards to open the editor.
        set
        {
            visible = value;
            Tool.ActComp(visible, guiTxtSign, guiBtnAddFriend, m_btnAddFriendText);
            Tool.ActComp(visible, guiLblPlate);
            Tool.ActComp(visible, m_textRealName, m_textBrithday, m_textConstellation, m_textAddress, m_textPlate);
            Tool.ActComp(visible, bgHead, picHead, bgPlate, bgLvl, bgSex);
            Tool.ActComp(visible, txtNickName, txtLvl, txtExp, txtMoney, txtSign, txtRealName, txtBirthDay, txtConstellation, txtAddress, txtPlate, guiFamily, txtFamily);
            Tool.ActComp(false, btnModify, m_btnChangeText, btnComplete, m_btnCompleteText, btnHead, m_btnHeadChgText, bgViewBk, bgView, guiBoy, guiGirl, guiNickName, guiTxtName, guiTxtBirthday, guiTxtCon, guiTxtAddress);
            // The VIP badge uses the owner's level in their own room and the visited user's level
            // elsewhere. It shows only when the panel is visible and that level is above zero; for
            // example, level 2 loads ResRef.i.vipLvs(2).
            if (Global.i.IsMyRoom)
            {
                bool vipVisible = visible && DataFactory.MyUserData.vipLvl > 0;
                Tool.ActComp(vipVisible, guiVIP);
                if (vipVisible)
                {
                    guiVIP.texture = ResRef.i.vipLvs(DataFactory.MyUserData.vipLvl);
                }
                // In the owner's own room the add-friend button stays hidden even when visible is
                // true.
                Tool.ActComp(false, guiBtnAddFriend, m_btnAddFriendText);
            }
            else
            {
                bool vipVisible = visible && DataFactory.OUserData.vipLvl > 0;
                Tool.ActComp(vipVisible, guiVIP);
                if (vipVisible)
                {
                    guiVIP.texture = ResRef.i.vipLvs(DataFactory.OUserData.vipLvl);
                }
            }
        }
    }

    //事件
    private bool isEditor;
    /// <summary>
    /// Plain accessor over the flag; unlike SetEditor, setting it shows or hides no element.
    /// </summary>
    public bool IsEditor
    {
        get
        {
            return isEditor;
        }
        set
        {
            isEditor = value;
        }
    }
    /// <summary>
    /// Swaps the display labels for the edit controls when editor is true, and back when it is
    /// false. The enlarged view and add-friend button are hidden first. When visiting, the modify
    /// button is hidden and add-friend is shown only if ParkMgr has no friend entry for the visited
    /// user.
    /// </summary>
    public void SetEditor(bool editor)
    {
        this.isEditor = editor;
        Tool.ActComp(!editor, btnModify, m_btnChangeText, txtBirthDay, txtSign, txtRealName, txtBirthDay, txtConstellation, txtAddress, bgLvl, txtNickName, txtLvl, txtMoney, txtExp, bgSex);
        Tool.ActComp(editor, btnComplete, m_btnCompleteText, btnHead, m_btnHeadChgText);
        Tool.ActComp(editor, guiTxtName, guiTxtBirthday, guiTxtCon, guiTxtAddress, guiBoy, guiGirl, guiNickName);
        Tool.ActComp(false, bgViewBk, bgView, guiBtnAddFriend, m_btnAddFriendText);
        if (!Global.i.IsMyRoom)
        {
            Tool.ActComp(false, btnModify, m_btnChangeText);
            if (!ParkMgr.i.HasFrdByYxId(DataFactory.VisitUserId))
            {
                Tool.ActComp(true, guiBtnAddFriend, m_btnAddFriendText);
            }
        }
    }

    //控件输入
    public string sltSex = "1";
    /// <summary>
    /// Used for the birthday fields: when type is 1 and a non-empty value fails
    /// CommonUtils.IsNumeric, the last character is dropped, so "19a" becomes "19". Other types and
    /// empty values pass through unchanged, and only one character goes per call.
    /// </summary>
    private string GetStrByType(string val, int type)
    {
        if (type == 1 && !CommonUtils.IsEmpty(val) && !CommonUtils.IsNumeric(val))
        {
            val = val.Substring(0, val.Length - 1);
        }
        return val;
    }
    private Rect txtNickRect;
    private Rect txtSignRect;
    private Rect txtRealNameRect;
    private Rect txtYearRect;
    private Rect txtMonthRect;
    private Rect txtDayRect;
    private Rect txtAddressRect;
    private Rect txtConstellationRect;
    /// <summary>
    /// Edit buffers: UpdateData seeds them from the shown record, IptGui updates them from the
    /// native fields, and CommitInfo copies them into the user's data.
    /// </summary>
    private string tmpTxtSign = string.Empty;
    private string tmpTxtRealName = string.Empty;
    private string tmpTxtYear = string.Empty;
    private string tmpTxtMonth = string.Empty;
    private string tmpTxtDay = string.Empty;
    private string tmpTxtAddress = string.Empty;
    private string tmpTxtConstellation = string.Empty;
    private string tmpNickName = string.Empty;
    /// <summary>
    /// Each call draws every native text field at its rectangle from InitTexts and stores the
    /// returned text back in its buffer. The length limits cap each field, for example 4 characters
    /// for the year and 2 for month and day. The birthday parts pass through GetStrByType first.
    /// </summary>
    public void IptGui()
    {
        tmpNickName = Native.i.NameField("cent.nike", txtNickRect, tmpNickName, false, 28);
        tmpTxtSign = Native.i.NameField("cent.sign", txtSignRect, tmpTxtSign, false, 100);
        tmpTxtRealName = Native.i.NameField("cent.realName", txtRealNameRect, tmpTxtRealName, false, 20);
        tmpTxtYear = GetStrByType(tmpTxtYear, 1);
        tmpTxtYear = Native.i.NameField("cent.year", txtYearRect, tmpTxtYear, true, 4);
        tmpTxtMonth = GetStrByType(tmpTxtMonth, 1);
        tmpTxtMonth = Native.i.NameField("cent.month", txtMonthRect, tmpTxtMonth, true, 2);
        tmpTxtDay = GetStrByType(tmpTxtDay, 1);
        tmpTxtDay = Native.i.NameField("cent.day", txtDayRect, tmpTxtDay, true, 2);
        tmpTxtConstellation = Native.i.NameField("cent.constel", txtConstellationRect, tmpTxtConstellation, true, 20);
        tmpTxtAddress = Native.i.NameField("cent.addr", txtAddressRect, tmpTxtAddress, true, 100);
    }

    /// <summary>
    /// Joins nickname, address, constellation, real name and sign, in that order, with no
    /// separator.
    /// </summary>
    public string makeallinfo()
    {
        return tmpNickName + tmpTxtAddress + tmpTxtConstellation + tmpTxtRealName + tmpTxtSign;
    }

    /// <summary>
    /// Writes the buffers into the local user's data rather than into the record last passed to
    /// UpdateData.
    /// </summary>
    public void CommitInfo()
    {
        UserData data = DataFactory.MyUserData;
        data.NickName = tmpNickName;
        data.Sign = tmpTxtSign;
        data.RealName = tmpTxtRealName;
        // Joins the parts as year-month-day; for example, "1990", "5" and "3" give "1990-5-3", the
        // same dash-separated form UpdateData splits back into three buffers.
        data.Birthday = tmpTxtYear + "-" + tmpTxtMonth + "-" + tmpTxtDay;
        data.Address = tmpTxtAddress;
        data.Constellation = tmpTxtConstellation;
        // "1" for boy and "2" for girl, as set by UpdateData.
        data.Sex = sltSex;
        // The local avatar, and its friend-list entry if one exists, get the new nickname and
        // gender; the cookie is only updated on the friend-entry path and only when cookies are
        // enabled.
        if (ParkMgr.i.me != null)
        {
            ParkMgr.i.me.uNick = tmpNickName;
            ParkMgr.i.me.uIsBoy = data.IsBoy;
            User fm = ParkMgr.i.GetFrdByYxId(data.ID);
            if (fm != null)
            {
                fm.uNick = tmpNickName;
                fm.uIsBoy = data.IsBoy;
                if (ProtocolConstants.CookieConst.USE_COOKIE)
                {
                    HTTPBase.SetCookieVal("nick_name", tmpNickName);
                }
            }
        }
    }

    public void InitTexts(Transform parent)
    {
        // fixSign adds 20 to every vertical position and fixMoveRight shifts the right-hand column
        // by 80; for example, the real name label lands at (597, 442).
        float fixSign = 20;
        float fixMoveRight = 80;
        txtNickName = GameUtils.GetGUITextOrgMat(parent, "txtNickName", TextAnchor.MiddleCenter, 208, 425 + fixSign);
        txtLvl = GameUtils.GetGUITextOrgMat(parent, "txtLvl", TextAnchor.MiddleCenter, 190, 390 + fixSign);
        txtExp = GameUtils.GetGUITextOrgMat(parent, "txtExp", TextAnchor.MiddleLeft, 136, 340 + fixSign);
        txtMoney = GameUtils.GetGUITextOrgMat(parent, "txtMoney", TextAnchor.MiddleLeft, 196, 290 + fixSign);
        txtSign = GameUtils.GetGUITextOrgMat(parent, "txtSign", TextAnchor.MiddleCenter, 480 + fixMoveRight, 518 + fixSign);
        txtRealName = GameUtils.GetGUITextOrgMat(parent, "txtRealName", TextAnchor.MiddleLeft, 517 + fixMoveRight, 422 + fixSign);
        txtBirthDay = GameUtils.GetGUITextOrgMat(parent, "txtBirthDay", TextAnchor.MiddleLeft, 470 + fixMoveRight, 354 + fixSign);
        txtConstellation = GameUtils.GetGUITextOrgMat(parent, "txtConstellation", TextAnchor.MiddleLeft, 470 + fixMoveRight, 285 + fixSign);
        txtAddress = GameUtils.GetGUITextOrgMat(parent, "txtAddress", TextAnchor.MiddleLeft, 470 + fixMoveRight, 217 + fixSign);
        txtPlate = GameUtils.GetGUITextOrgMat(parent, "txtPlate", TextAnchor.MiddleCenter, 350, 69 + fixSign);
        txtFamily = GameUtils.GetGUITextOrgMat(parent, "txtFamily", TextAnchor.MiddleLeft, 200, 220 + fixSign);
        Tool.GuiEHV(guiLblPlate, 70 + fixMoveRight, 40 + fixSign);
        Tool.GuiEHV(guiNickName, 30 + fixMoveRight, 390 + fixSign);
        Tool.GuiEHV(guiTxtSign, 180 + fixMoveRight, 450 + fixSign);
        Tool.GuiEHV(guiTxtName, 460 + fixMoveRight, 390 + fixSign);
        Tool.GuiEHV(guiTxtBirthday, 460 + fixMoveRight, 320 + fixSign);
        Tool.GuiEHV(guiTxtCon, 460 + fixMoveRight, 250 + fixSign);
        Tool.GuiEHV(guiTxtAddress, 460 + fixMoveRight, 115 + fixSign);
        Tool.GuiEHV(m_textPlate, 85 + fixMoveRight, 95 + fixSign);
        Tool.GuiEHV(m_textRealName, 385 + fixMoveRight, 425 + fixSign);
        Tool.GuiEHV(m_textBrithday, 420 + fixMoveRight, 355 + fixSign);
        Tool.GuiEHV(m_textConstellation, 420 + fixMoveRight, 285 + fixSign);
        Tool.GuiEHV(m_textAddress, 400 + fixMoveRight, 215 + fixSign);
        Tool.GuiEHV(guiBoy, 138, 330 + fixSign);
        Tool.GuiEHV(guiGirl, 238, 330 + fixSign);
        // Input rectangles are built with Tool.PxRect, separately from the element positions
        // above, with suffixy as a shared vertical offset set to zero.
        float suffixy = 0;
        txtNickRect = Tool.PxRect(50 + fixMoveRight, 160 + suffixy, 220, 62);
        txtSignRect = Tool.PxRect(270 + fixMoveRight, 50 + suffixy, 400, 100);
        txtRealNameRect = Tool.PxRect(450 + fixMoveRight, 168 + suffixy, 255, 62);
        txtYearRect = Tool.PxRect(460 + fixMoveRight, 245 + suffixy, 128, 50);
        txtMonthRect = Tool.PxRect(560 + fixMoveRight, 245 + suffixy, 85, 50);
        txtDayRect = Tool.PxRect(630 + fixMoveRight, 245 + suffixy, 85, 50);
        txtConstellationRect = Tool.PxRect(500 + fixMoveRight, 310 + suffixy, 200, 50);
        txtAddressRect = Tool.PxRect(460 + fixMoveRight, 370 + suffixy, 250, 130);

        // Depth bands rise from Cons.DPT_ALRT: the plate label, then field labels, then head and
        // badges, then text and buttons. The edit inputs, gender pickers, VIP and family badges
        // and the enlarged head view sit 390 above, in the highest band.
        Tool.DepthComp(Cons.DPT_ALRT, guiLblPlate);
        Tool.DepthComp(Cons.DPT_ALRT + 10, guiTxtSign, guiTxtName, m_textRealName, guiTxtBirthday, m_textBrithday, guiTxtCon, m_textConstellation, guiTxtAddress, m_textAddress);
        Tool.DepthComp(Cons.DPT_ALRT + 15, bgHead, picHead, bgPlate, bgLvl, bgSex);
        Tool.DepthComp(Cons.DPT_ALRT + 20, txtNickName, txtLvl, txtExp, txtMoney, txtSign, txtRealName, m_textRealName, txtBirthDay, m_textBrithday, txtConstellation, m_textConstellation, txtAddress, m_textAddress, txtPlate, m_textPlate, btnComplete, m_btnCompleteText, btnModify, m_btnChangeText, btnHead, m_btnHeadChgText, guiBtnAddFriend, m_btnAddFriendText);
        Tool.DepthComp(Cons.DPT_ALRT + 390, guiNickName, guiBoy, guiGirl, guiVIP, guiFamily, txtFamily, bgViewBk, bgView);
        Tool.GuiTtPxHV(bgView, Cons.hScrnH, Cons.hScrnV);
    }

    public void UpdateData(UserData userData)
    {
        this.userData = userData;
        // Gender also sets the default head icon, the selected gender picker and sltSex, so a
        // commit without touching the picker keeps the same gender.
        if (userData.IsBoy)
        {
            picHead.texture = ResRef.i.boyIcon;
            bgSex.texture = ResRef.i.boySex;
            guiBoy.texture = CenterUI.i.picBoySlt;
            guiGirl.texture = CenterUI.i.picGirl;
            sltSex = "1";
        }
        else
        {
            picHead.texture = ResRef.i.girlIcon;
            bgSex.texture = ResRef.i.girlSex;
            guiBoy.texture = CenterUI.i.picBoy;
            guiGirl.texture = CenterUI.i.picGirlSlt;
            sltSex = "2";
        }

        // An empty nickname is normalised to string.Empty on the record itself before it is shown
        // and copied into the buffer.
        if (CommonUtils.IsEmpty(userData.NickName))
        {
            userData.NickName = string.Empty;
        }
        txtNickName.text = userData.NickName;
        tmpNickName = userData.NickName;

        txtLvl.text = userData.level.ToString();
        // Experience and money appear only in the owner's room; visitors see dashes.
        if (Global.i.IsMyRoom)
        {
            txtExp.text = "EXP  " + userData.exp + "/" + userData.levelExp;
            txtMoney.text = userData.sGameMoney;
        }
        else
        {
            txtExp.text = "EXP   --";
            txtMoney.text = "--";
        }
        if (!CommonUtils.IsEmpty(userData.Sign ))
        {
            txtSign.text = Tool.BreakLine(userData.Sign, 30);
            tmpTxtSign = userData.Sign;
        }
        else
        {
            txtSign.text = string.Empty;
            tmpTxtSign = string.Empty;
        }
        txtRealName.text = userData.RealName;
        tmpTxtRealName = userData.RealName;
        // The birthday is read as its first three dash-separated parts, matching what CommitInfo
        // writes; for example, "1990-5-3" fills year, month and day with "1990", "5" and "3".
        if (CommonUtils.IsEmpty(userData.Birthday))
        {
            txtBirthDay.text = string.Empty;
            tmpTxtYear = string.Empty;
            tmpTxtMonth = string.Empty;
            tmpTxtDay = string.Empty;
        }
        else
        {
            txtBirthDay.text = userData.Birthday;
            string[] ymd = userData.Birthday.Split('-');
            tmpTxtYear = ymd[0];
            tmpTxtMonth = ymd[1];
            tmpTxtDay = ymd[2];
        }
        txtConstellation.text = userData.Constellation;
        tmpTxtConstellation = userData.Constellation;
        if (!CommonUtils.IsEmpty(userData.Address))
        {
            txtAddress.text = Tool.BreakLine(userData.Address, 20);
            tmpTxtAddress = userData.Address;
        }
        else
        {
            txtAddress.text = string.Empty;
            tmpTxtAddress = string.Empty;
        }

        txtPlate.text = userData.plate.ToString();
        txtFamily.text = userData.familyName;
        // With no cached head image, the NPC id gets the NPC icon; any other user gets a load
        // request for its key, and the gender icon set above stays on the head and the enlarged
        // view. A cached image is used for both.
        ImgData hdt = HeadImgManager.GetImgData(userData.ID);
        if (hdt.HeadTt == null)
        {
            if (userData.ID == Constants.NPC_SID)
            {
                picHead.texture = ResRef.i.npcIcon;
                FreshBgView(ResRef.i.npcIcon);
            }
            else
            {
                HeadImgManager.LoadHead(hdt.key, HeadImgType.type_friend);
                if (userData.IsBoy)
                {
                    FreshBgView(ResRef.i.boyIcon);
                }
                else
                {
                    FreshBgView(ResRef.i.girlIcon);
                }
            }
        }
        else
        {
            FreshBgView(hdt.HeadTt);
        }

        // Runs last, so UserUi receives the record after the nickname normalisation above.
        UserUi.i.UpdateNameAndHead(userData);
    }

    /// <summary>
    /// Puts the texture on the head and the enlarged view, scaling the view and centring it on a
    /// 960 by 640 area.
    /// </summary>
    public void FreshBgView(Texture2D texture)
    {
        picHead.texture = texture;
        bgView.texture = texture;
        float w = texture.width;
        float suf = 1;
        // Since maxW is 90% of w, any positive width sets suf to 0.9, and the height test then
        // leaves it there because maxH / h is also 0.9. For a 400 by 300 texture the view becomes
        // 360 by 270, placed at (300, 185).
        float maxW = w * 0.9f;
        if (w > maxW)
        {
            suf = maxW / w;
        }
        float h = texture.height;
        float maxH = h * 0.9f;
        if (h > maxH && maxH / h < suf)
        {
            suf = maxH / h;
        }
        Tool.GuiTtHV(bgView, w * suf, h * suf);
        Tool.GuiEHV(bgView, (960 - w * suf) / 2f, (640 - h * suf) / 2f);
    }

    /// <summary>
    /// Builds a GUITexture under parent through Tool.BldGuiTt and gives it the passed name.
    /// </summary>
    private GUITexture GetGUITexture(Transform parent, string name, float x, float y, float w, float h)
    {
        GUITexture t = Tool.BldGuiTt(x, y, w, h, parent);
        t.name = name;
        return t;
    }
    public void GC()
    {
    }
}
