/*
 * Shows a reward panel with three day markers, the current one picked by loginDays, and a
 * three-by-three grid of boxes the player opens while rwdTimes stays positive. Clicking a box
 * marks it, sends an "rwd" message with its index and decrements rwdTimes locally. FreshItem later
 * shows the reward named in the reply, and after the last try OpenOther fills the other boxes with
 * random rewards a second later. Awake sets the static instance and GC clears it; closing destroys
 * the panel and then opens the baby view or the pending alerts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RwdUI : BaseUI
{
    public Texture2D picClose;
    public Texture2D picCloseDown;
    private GUIText m_titleText;
    public Texture2D picTop;
    public Texture2D picMid;
    public Texture2D picBtm;

    public Texture2D picDayLine;
    public Texture2D picDayBgSlt;
    public Texture2D picDayBgDisable;
    public Texture2D[] picDayNumArr;
    public Texture2D[] picDayNumSltArr;
    public Texture2D[] picRewards;
    public Texture2D[] picNums;


    public Texture2D picSltBg;
    public Texture2D picClick;

    public Texture2D picItemBg;
    public Texture2D picItem;
    public Texture2D picItemBox;

    /// <summary>
    /// Parallel per-box arrays indexed 0 to 8. clickArr marks boxes already opened, and each
    /// guiItemNumArr entry holds four digit slots.
    /// </summary>
    GUITexture[] guiItemBgArr;
    GUITexture[] guiItemArr;
    GUITexture[] guiItemBoxArr;
    bool[] clickArr;
    GUITexture[][] guiItemNumArr;

    private GUITexture guiClose;

    private GUITexture guiTop;
    private GUITexture guiMid;
    private GUITexture guiBtm;

    private GUITexture guiDayLine;
    GUITexture[] guiDayBgArr;
    GUITexture[] guiDayNumArr;
    GUIText[] guiTxtDayDes;

    private GUITexture guiMidTop;
    private GUITexture guiMidBtm;

    GUIText guiTxtMsg;

    static RwdUI _i;
    public static RwdUI i
    {
        get
        {
            return _i;
        }
    }


    #region 父类方法
    public static void OpenUI(params object[] paramVals)
    {
        Debug.Log("[OpenUI.OpenUI]");
        // With a live instance, this only reactivates it. Otherwise it loads the RWD_UI level and
        // stores paramVals under that key in BaseUI.pVals.
        if (i != null)
        {
            i.IsAct = true;
            return;
        }
        LoadLevel(RWD_UI);
        BaseUI.pVals[RWD_UI] = paramVals;
    }

    bool isAct;
    public bool IsAct
    {
        get { return isAct; }
        set
        {
            isAct = value;
            Tool.ActComp(isAct, this);
            // Activating sets DarkUi.i.darkDepth to 23999 and hides every digit slot until a
            // reward reveals it.
            if (isAct)
            {
                DarkUi.i.darkDepth = 23999;
                Tool.ActComp(false, guiItemNumArr);
            }
            else
            {
                // Closing tears the panel down first, then chains to the next screen: the first
                // baby when the user has one, otherwise the pending alert messages.
                DarkUi.i.Unact();
                GC();
                if (DataFactory.MyUserData.hasBaby)
                {
                    BabyUI.OpenUI((int)PrefabsDefine.i.SHOW_TYPE.HAVE_BABY, DataFactory.MyUserData.babyList[0], false);
                }
                else
                {
                    MsgManager.Instance.alertFlag = true;
                    MsgManager.AlertMsgData();
                }

            }
        }
    }
    public static bool IsOpen
    {
        get { return i != null && i.IsAct; }
    }
    #endregion

    public void Awake()
    {
        _i = this;
        transform.parent = Global.i.transform;
    }



    public void GC()
    {
        // Clearing the static instance makes the next OpenUI build a fresh panel instead of
        // reactivating this one.
        Tool.Destroy(this);
        _i = null;
    }
    ResInfo picBtmInfo;
    float initX;
    public void Start()
    {
        string picLog = "Lang/everyday_login";
        string picTopPath = "Scene/SettleUI/TaskRes/award011";
        string picMidPath = "Scene/SettleUI/TaskRes/award012";
        string picBtmPath = "Scene/SettleUI/TaskRes/award013";
        string picLinePath = "Scene/RwdUI/res/day_count_bg1";
        string picLine1Path = "Scene/RwdUI/res/day_count_bg3";
        string picClosePath = "Scene/ShopRes/Shop/Close";
        ResInfo picLogInfo = ResInfoMgr.i.GetPic(picLog);
        ResInfo picTopInfo = ResInfoMgr.i.GetPic(picTopPath);
        picBtmInfo = ResInfoMgr.i.GetPic(picBtmPath);
        ResInfo picLineInfo = ResInfoMgr.i.GetPic(picLinePath);
        ResInfo picCloseInfo = ResInfoMgr.i.GetPic(picClosePath);

        // initY acts as the horizontal centre: initX, the panel's left edge, lies half the top
        // image's width to the left of it. Vertical positions come from 640 minus image heights.
        float initY = Cons.hGameH;
        initX = initY - picTopInfo.h / 2;
        float TopY = 640 - picTopInfo.v;

        guiClose = Tool.BldGuiTt(picClose, initX + picTopInfo.h - picCloseInfo.h, 640 - picCloseInfo.v, this, picClosePath);

        m_titleText = GameUtils.GetGUITextBtnMat(transform, "m_titleText", TextAnchor.MiddleCenter, initY, 640 - picLogInfo.v, LocalLang.UITxtConst.BTNDAILYBONUS);

        guiTop = Tool.BldGuiTt(picTop, initX, TopY + 15, this, picTopPath);
        guiMid = Tool.BldGuiTt(picMid, initX, picBtmInfo.v - 30, this, picMidPath);
        Tool.GuiTtV(guiMid, 640 - picTopInfo.v - picBtmInfo.v + 47);
        guiBtm = Tool.BldGuiTt(picBtm, initX, -30, this, picBtmPath);

        // Two solid fills made from one-pixel textures, inset 40 from initX and 70 narrower than
        // the top image, cover the middle bands.
        guiMidTop = Tool.BldGuiTt(Tool.Bld1PxTt(255, 200, 97), initX + 40, TopY - 105, this);
        Tool.GuiTtH(guiMidTop, picTopInfo.h - 70);
        Tool.GuiTtV(guiMidTop, 140);
        guiMidBtm = Tool.BldGuiTt(Tool.Bld1PxTt(252, 230, 128), initX + 40, picBtmInfo.v - 40, this);
        Tool.GuiTtH(guiMidBtm, picTopInfo.h - 70);
        Tool.GuiTtV(guiMidBtm, 640 - picTopInfo.v - picBtmInfo.v);

        guiTxtMsg = GameUtils.GetGUITextOrgMat(transform, "txtMsg", TextAnchor.MiddleLeft);
        guiTxtMsg.text = GetTxtMsg();
        Tool.GuiEHV(guiTxtMsg, initX + 40, TopY + 10);

        guiDayBgArr = new GUITexture[3];
        guiDayNumArr = new GUITexture[3];
        guiTxtDayDes = new GUIText[3];
        float picLineW = picLineInfo.h;
        float picLineY = TopY - picLineInfo.v;
        // The line is four line-widths wide and starts two widths left of initY. It therefore
        // spans the markers centred at initY - 2w, initY and initY + 2w for i = 0, 1, 2.
        guiDayLine = Tool.BldGuiTt(picDayLine, initY - picLineW - picLineW, picLineY + 10, this, picLine1Path);
        Tool.GuiTtH(guiDayLine, picLineW * 4);
        for (int i = 0; i < 3; i++)
        {
            guiDayBgArr[i] = Tool.BldGuiTt(picDayBgDisable, initY - picLineW / 2 + picLineW * 2 * (i - 1), picLineY - 10, this, picLinePath);
            guiDayNumArr[i] = Tool.BldGuiTt(picDayNumArr[i], initY - picLineW / 2 + picLineW * 2 * (i - 1), picLineY - 10, this, picLinePath);
            guiTxtDayDes[i] = GameUtils.GetGUITextOrgMat(transform, "txtDes", TextAnchor.MiddleCenter);
            Tool.GuiEHV(guiTxtDayDes[i], initY + picLineW * 2 * (i - 1), picLineY - 25);
            guiTxtDayDes[i].text = string.Format(LocalLang.CommConst.STR_DAY_TEXT, i + 1);
        }

        // loginDays 1 to 3 selects marker 0 to 2. For example, loginDays 2 gives marker 1 the
        // selected background and digit.
        int day = DataFactory.GetData<UserData>(DataFactory.MyUserId).loginDays - 1;
        guiDayBgArr[day].texture = picDayBgSlt;
        guiDayNumArr[day].texture = picDayNumSltArr[day];

        string picPath = "Scene/RwdUI/res/item";

        guiItemBgArr = new GUITexture[9];
        guiItemBoxArr = new GUITexture[9];
        guiItemArr = new GUITexture[9];
        guiItemNumArr = new GUITexture[9][];
        clickArr = new bool[9];
        string numPath = "Scene/RwdUI/res/0";
        // Cells use column i % 3 at 135 spacing and row i / 3 at 125 spacing. For example, box 4
        // sits at initX + 195, picBtmInfo.v + 90, and its four digit slots start 15 further right,
        // 20 apart.
        for (int i = 0; i < 9; i++)
        {
            guiItemBgArr[i] = Tool.BldGuiTt(picItemBg, initX + 60 + 135 * (i % 3), picBtmInfo.v - 35 + 125 * Mathf.FloorToInt(i / 3), this, picPath);
            guiItemBoxArr[i] = Tool.BldGuiTt(picItemBox, initX + 60 + 135 * (i % 3), picBtmInfo.v - 35 + 125 * Mathf.FloorToInt(i / 3), this, picPath);
            guiItemArr[i] = Tool.BldGuiTt(picItemBg, initX + 60 + 135 * (i % 3), picBtmInfo.v - 35 + 125 * Mathf.FloorToInt(i / 3), this, picPath);

            guiItemNumArr[i] = new GUITexture[4];
            for (int j = 0; j < 4; j++)
            {
                guiItemNumArr[i][j] = Tool.BldGuiTt(picNums[0], initX + 75 + 135 * (i % 3) + j * 20, picBtmInfo.v - 35 + 125 * Mathf.FloorToInt(i / 3), this, numPath);
            }
            clickArr[i] = false;
        }

        Tool.DepthComp(Cons.rwdDepth, guiMid, guiTop, guiBtm, guiMidBtm, guiMidTop, m_titleText, guiDayLine, guiDayBgArr, guiDayNumArr, guiTxtDayDes, guiItemBgArr, guiItemArr, guiItemBoxArr, guiItemNumArr, guiTxtMsg, guiClose);
        // Setting IsAct here also hides the digit slots just built.
        IsAct = true;
    }

    private string GetTxtMsg()
    {
        UserData ud = DataFactory.GetData<UserData>(DataFactory.MyUserId);
        return string.Format(LocalLang.CommConst.STR_RWD_TEXT, ud.loginDays, ud.rwdTimes);
    }

    private void GenNum(int sltIdx, int num)
    {
        // Writes num right-aligned into the box's four digit slots, then clears and hides the
        // leading ones. For example, num 25 puts 5 in slot 3 and 2 in slot 2 and hides slots 0 and
        // 1, while num 0 hides all four.
        int len = guiItemNumArr[sltIdx].Length;
        int pos = 1;
        for (int count = num; count > 0; count = Mathf.FloorToInt(count / 10))
        {
            int nu = count % 10;
            guiItemNumArr[sltIdx][len - pos].texture = picNums[nu];
            Tool.ActComp(true, guiItemNumArr[sltIdx][len - pos]);
            pos++;
        }
        while (pos <= len)
        {
            guiItemNumArr[sltIdx][len - pos].texture = DarkUi.i.noneTt;
            Tool.ActComp(false, guiItemNumArr[sltIdx][len - pos]);
            pos++;
        }
    }

    #region 鼠标反馈
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        base.MouseDown(guiE, posi);

        if (guiE == guiClose)
        {
            guiClose.texture = picCloseDown;
        }
        // The sound plays on any press, not only on the close button.
        SoundManager.Instance.PlaySound("openui", false);
    }

    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        base.MouseUp(guiE, posi);

        if (guiE == guiClose)
        {
            guiClose.texture = picClose;
            IsAct = false;
        }
        else
        {
            for (int i = 0; i < guiItemBoxArr.Length; i++)
            {
                if (guiE == guiItemBoxArr[i])
                {
                    // An opened box ignores further clicks; with no tries left, Alert is called
                    // with "10109" instead.
                    if (clickArr[i])
                    {
                        return;
                    }
                    UserData ud = DataFactory.GetData<UserData>(DataFactory.MyUserId);
                    if (ud.rwdTimes <= 0)
                    {
                        MsgConfirmUI.i.Alert("10109");
                        return;
                    }
                    // The box is marked and rwdTimes is decremented before any reply arrives, so
                    // the message text updates at once. The reward itself appears later through
                    // FreshItem.
                    clickArr[i] = true;
                    guiItemBoxArr[i].texture = picClick;
                    guiItemBgArr[i].texture = picSltBg;

                    JSONObject json = GameUtils.GetJSONObject("rwd", "1");
                    json.JustAdd("si", i);
                    GameUtils.SendMsg(json);
                    ud.rwdTimes--;
                    guiTxtMsg.text = GetTxtMsg();
                    return;
                }
            }
        }
    }

    #endregion

    public void FreshItem(JSONObject json)
    {
        // Handles the reply to the "rwd" message. The box index comes from the sent "si" value,
        // and the reward id from the received "r_i" string.
        int index = json.GetSend<int>("si");

        guiItemBgArr[index].texture = picSltBg;
        Tool.ActComp(false, guiItemBoxArr[index]);
        int rwdId = CommonUtils.ParseInt(json.GetRecd<string>("r_i"));
        GenRwdItem(rwdId, index);
        SoundManager.Instance.PlaySound("up_level", false);

        // When this was the last try, the remaining boxes are revealed by OpenOther.
        if (DataFactory.GetData<UserData>(DataFactory.MyUserId).rwdTimes <= 0)
        {
            StartCoroutine(OpenOther());
        }
    }

    private IEnumerator OpenOther()
    {
        // After one second, and only if the panel is still active, each unopened box gets a random
        // reward id and its cover hidden. Opened boxes are skipped.
        yield return new WaitForSeconds(1);
        if (IsAct)
        {
            for (int i = 0; i < clickArr.Length; i++)
            {
                if (clickArr[i])
                {
                    continue;
                }
                clickArr[i] = true;
                int rwdId = RwdMng.RandID;
                GenRwdItem(rwdId, i);
                Tool.ActComp(false, guiItemBoxArr[i]);
            }
        }
    }

    /// <summary>
    /// 某位置 生成相应的 礼品
    /// </summary>
    private void GenRwdItem(int id, int idx)
    {
        RwdXMLData data = RwdMng.GetData(id);
        int size = 64;
        int adjustV = 30;
        // Types 1 to 3 show picRewards[0] to [2] at size 64 with a count from data.val, offset 30
        // right and down from the cell corner. Type 4 shows a store icon at size 120 at the
        // corner, with no count. For example, type 4 in box 0 goes to (initX + 60, picBtmInfo.v -
        // 35), and type 1 in box 0 goes to (initX + 90, picBtmInfo.v - 5).
        switch (data.type)
        {
            case 1:
                guiItemArr[idx].texture = picRewards[0];
                GenNum(idx, CommonUtils.ParseInt(data.val));
                break;
            case 2:
                guiItemArr[idx].texture = picRewards[1];
                GenNum(idx, CommonUtils.ParseInt(data.val));
                break;
            case 3:
                guiItemArr[idx].texture = picRewards[2];
                GenNum(idx, CommonUtils.ParseInt(data.val));
                break;
            case 4:
                guiItemArr[idx].texture = Store.i.GetIconTt(data.val);
                size = 120;
                adjustV = 0;
                break;
        }
        Tool.GuiTtH(guiItemArr[idx], size);
        Tool.GuiTtV(guiItemArr[idx], size);
        Tool.GuiEHV(guiItemArr[idx], initX + 60 + 135 * (idx % 3) + adjustV, picBtmInfo.v - 35 + 125 * Mathf.FloorToInt(idx / 3) + adjustV);
    }
}
