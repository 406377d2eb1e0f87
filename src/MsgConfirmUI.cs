/*
 * Shows a queued, one-at-a-time message panel with one or two buttons and a top-right close
 * button, using Unity GUITexture and GUIText elements. Callers go through the Alert and AlertShare
 * overloads, which build a MsgData and put it in msgList. Next takes the oldest entry, looks up
 * its text through MsgManager, and sets button textures and labels by alertType. MouseUp runs the
 * matching callback, hides the panel and calls Next again, so queued messages appear in order.
 * Start must run before anything is queued, since it builds every element and creates msgList.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgConfirmUI : BaseUI {
	
	/// <summary>
	/// Values stored in MsgData.alertType. Next, MouseDown and MouseUp switch on them to pick
	/// button textures and labels. They are separate from MsgData.type, which CacheData sets only
	/// to 2 or 8.
	/// </summary>
	public const int TYPE_ALERT = 1;
	public const int TYPE_CONFIRM = 2;
	public const int TYPE_SHARE_ALERT = 3;
	public const int TYPE_SHARE_CONFIRM = 4;
	public const int TYPE_EXPIRE_CONFIRM = 5;
	public const int TYPE_EXPIRE_ALERT = 6;
	public const int TYPE_BABY_CONFIRM=7;
	
	public const int TYPE_VIP_CONFIRM = 8;
	public const int TYPE_VIP_NEXT = 9;
	public const int TYPE_VIP_NEXT_END = 10;
	public const int TYPE_VIP_PRE_END = 11;
	public const int TYPE_HOME_BACK = 12;
	// The VIP pages: both buttons (next, previous), only previous at the last, only next at the first
	public const int DOUBLE_BTN = TYPE_VIP_NEXT;
	public const int GOT_PACK = TYPE_VIP_NEXT_END;
	public const int OUBTN = TYPE_VIP_PRE_END;
	
	/// <summary>
	/// Backing field for IsAct. It is true while a message is on screen, and PushMsg only calls
	/// Next when it is false.
	/// </summary>
	private bool isAct = false;
	
	/// <summary>
	/// Set in Awake, so the static accessor i returns the most recently awakened instance, and null
	/// before any has awakened.
	/// </summary>
	private static MsgConfirmUI _i = null;
	
	/// <summary>
	/// Panel and button textures are not assigned in this class. Next, MouseDown and MouseUp swap
	/// them onto btnOK, btnCancel and guiBtnTopClose.
	/// </summary>
	public Texture2D picTop;

    public Texture2D picMid;

    public Texture2D picBtm;

    public Texture2D picBtnCancel;

    public Texture2D picBtnCancelDown;
	
	public Texture2D picBtnRefuse;

    public Texture2D picBtnRefuseDown;
	
	public Texture2D picBtnAccept;

    public Texture2D picBtnAcceptDown;

    private GUITexture bgTop;

    private GUITexture bgMid;

    private GUITexture bgBtm;

    private GUIText txtMsg;

    private GUIText txtTitle;

    private GUITexture btnOK;
	
	public Texture2D okTt;

	public Texture2D shareTt;

    private GUITexture btnCancel;
	
	#region ================= @功能按键的文字标题 @ =================
	/// <summary>
	/// Label objects drawn over the OK and Cancel buttons. MouseDown, MouseUp and Next count
	/// presses on a label the same as presses on its button.
	/// </summary>
	private GUIText m_btnOKText;
	private GUIText m_btnCancelText;
	public Texture2D okTtDown;
	
	public Texture2D shareTtDown;
	#endregion
	#region ================= @状态5过期警告做广告回收@ =================
	/// <summary>
	/// 背景返回按钮
	/// </summary>
	public Texture2D picBtnBack;
	
	public Texture2D picBtnBackDown;
	
	/// <summary>
	/// 背景维修按钮
	/// </summary>
	public Texture2D picBtnRepair;

	public Texture2D picBtnRepairDown;
	#endregion
	
	
	#region ================= @右上角关闭@ =================
    public Texture2D btnTopClose;

    public Texture2D btnTopCloseDown;

    private GUITexture guiBtnTopClose;
	#endregion
	
	#region ================= @Vip按钮@ =================
    public Texture2D picBtnVIP;

    public Texture2D picBtnVIPDown;
	
	public Texture2D picBtnVIPNext;
	public Texture2D picBtnVIPNextDown;
	public Texture2D picBtnVIPPre;
	public Texture2D picBtnVIPPreDown;
	
	public Texture2D picBtnGoHome;
	public Texture2D picBtnGoHomeDown;
	#endregion


    /// <summary>
    /// Left edge shared by the panel pieces and buttons. Start sets it to 200, and button x
    /// positions are offsets from it.
    /// </summary>
    private float initX;

    /// <summary>
    /// Pixel height of the middle background piece as built in Start. Posi scales it by line count
    /// to stretch that piece.
    /// </summary>
    private float midV;

    /// <summary>
    /// FIFO queue of pending messages: PushMsg appends and Next removes index 0. It is created in
    /// Start, so queuing before Start runs would hit a null list.
    /// </summary>
    private List<MsgData> msgList;

    /// <summary>
    /// The message now shown. Button handlers read its alertType and callbacks from here; it is
    /// null for panels opened through the public AlertMsg.
    /// </summary>
    private MsgData nowMsgData;

    /// <summary>
    /// Size info from ResInfoMgr. Layout uses h as the horizontal size and v as the vertical size.
    /// </summary>
    private ResInfo bgBtmInfo;

    private ResInfo bgMidInfo;

    private ResInfo bgTopInfo;

    private ResInfo btnTopCloseInfo;

    public static MsgConfirmUI i {
        get {
            return _i;
        }
    }

    /// <summary>
    /// Returns without doing anything while a panel instance is active. Otherwise it loads the
    /// named scene and stores paramVals in pVals under that scene name.
    /// </summary>
    public static void OpenUI(string sence, params object[] paramVals) {
        if (i != null && i.IsAct) return;
        LoadLevel(sence);
        pVals[sence] = paramVals;
    }

    public void Awake() {
        _i = this;
    }

    public bool IsAct {
        get {
            return isAct;
        }
        set {
            // The early return makes repeated assignments of the same value skip SetVisible, so
            // components and the dark overlay are only toggled on a real change.
            if (isAct == value) return;
            isAct = value;
            SetVisible(isAct);
        }
    }

    private void SetVisible(bool visible) {
        if (visible) {
            Tool.ActComp(true, this);
            // Showing the panel also sets the shared DarkUi overlay depth. Hiding it calls
            // DarkUi.i.Unact.
            DarkUi.i.darkDepth = 28999;
        } else {
            _Unact();
            DarkUi.i.Unact();
        }
    }


    public void Start() {
        // Lays out the bottom, middle and top background pieces stacked upward at x 200. The
        // middle piece starts at the bottom piece's height, and the top piece starts at the bottom
        // plus middle heights; Posi moves all three later.
        initX = 200;
        string bgBtmPath = "Scene/SettleUI/MsgRes/tips_panel_03";
        this.bgBtmInfo = ResInfoMgr.i.GetPic(bgBtmPath);
        string bgMidPath = "Scene/SettleUI/MsgRes/tips_panel_02";
        this.bgMidInfo = ResInfoMgr.i.GetPic(bgMidPath);
        string bgTopPath = "Scene/SettleUI/MsgRes/tips_panel_01";
        this.bgTopInfo = ResInfoMgr.i.GetPic(bgTopPath);

        string btnTopClosePath = "Scene/ShopRes/Shop/Close";
        this.btnTopCloseInfo = ResInfoMgr.i.GetPic(btnTopClosePath);
        // The "Lang/Close" picture's size is used as the button size for both buttons when
        // centering their labels.
        string okPath = "Lang/Close";
        ResInfo okInfo = ResInfoMgr.i.GetPic(okPath);
		
        this.bgBtm = Tool.BldGuiTt(this.picBtm, this.initX, 100, this,bgBtmPath);
        this.bgMid = Tool.BldGuiTt(this.picMid, this.initX, this.bgBtmInfo.v, this,bgMidPath);
        this.bgTop = Tool.BldGuiTt(this.picTop, this.initX, this.bgBtmInfo.v + this.bgMidInfo.v, this,bgTopPath);
        this.btnCancel = Tool.BldGuiTt(this.picBtnCancel, this.initX + 80, 140, this,okPath);
        this.btnOK = Tool.BldGuiTt(this.okTt, this.initX + 280, 140, this,"Lang/b_ok");
		#region ================= @功能按键的文字标题 @ =================
		// Each label is anchored MiddleCenter at its button's position plus half the button size.
		// For example, the OK label x is 200 + 280 + okInfo.h/2.
		this.m_btnOKText = GameUtils.GetGUITextBtnMat(transform,"m_btnOKText",TextAnchor.MiddleCenter,this.initX + 280+okInfo.h/2, 140+okInfo.v/2,LocalLang.UITxtConst.BTNOK);
		this.m_btnCancelText = GameUtils.GetGUITextBtnMat(transform,"m_btnCancelText",TextAnchor.MiddleCenter,this.initX + 80+okInfo.h/2, 140+okInfo.v/2,LocalLang.UITxtConst.BTNCANCEL);
		#endregion
		
        // The message text is centered horizontally on the top piece's width. Posi resets its
        // vertical position for every message.
        this.txtMsg = FontTool.GetGUITextTC(this, this.initX + this.bgTopInfo.h / 2, this.bgBtmInfo.v + 10, null);
        this.txtTitle = FontTool.GetGUITextCC(this, this.initX + this.bgTopInfo.h / 2, this.bgBtmInfo.v + this.bgMidInfo.v, null);

        // The close button's right edge is aligned with the right edge of the top piece.
        this.guiBtnTopClose = Tool.BldGuiTt(this.btnTopClose,
            this.initX + this.bgTopInfo.h - this.btnTopCloseInfo.h, 0,
            this,btnTopClosePath);

        // Every element gets the same depth, Cons.msgDepth.
        Tool.DepthComp(Cons.msgDepth, this.bgMid, this.bgBtm, this.bgTop, this.btnCancel, this.m_btnCancelText, this.btnOK,this.m_btnOKText, this.txtMsg, this.txtTitle, 
            this.guiBtnTopClose);
        this.midV = this.bgMid.pixelInset.height;

        this.msgList = new List<MsgData>();

        // The panel starts hidden. isAct stays false, so the first PushMsg shows its message at
        // once.
        this._Unact();
    }

    /// <summary>
    /// Plain one-button alert with no callbacks.
    /// </summary>
    public void Alert(string msgId, params string[] paramValues) {
        this.Alert(false, null, null, msgId, paramValues);
    }

    public void Alert(bool confirm, OkFunction okFunc,
        CancelFunction cancelFunc, string msgId, params string[] paramValues) {
        this.Alert(confirm, okFunc, null, cancelFunc, null, msgId, paramValues);
    }

    /// <summary>
    /// Maps the flag to TYPE_CONFIRM or TYPE_ALERT. It goes through the CacheData overload with a
    /// null close function, so the close button falls back to cancelFunc.
    /// </summary>
    public void Alert(bool confirm, OkFunction okFunc, object okParam, CancelFunction cancelFunc, object cancelParam, string msgId, params string[] paramValues) {
        int type = confirm ? TYPE_CONFIRM : TYPE_ALERT;
        this.CacheData(type, confirm, okFunc, okParam, cancelFunc, cancelParam, msgId, paramValues);
    }

    public void AlertShare(bool confirm, OkFunction okFunc,
        CancelFunction cancelFunc, string msgId, params string[] paramValues) {
        this.AlertShare(confirm, okFunc, null, cancelFunc, null, msgId, paramValues);
    }

    public void AlertShare(bool confirm, OkFunction okFunc,object okParam, CancelFunction cancelFunc,object cancelParam, string msgId, params string[] paramValues) {
        // When SwithPlat.IsShare() is false, the message is shown as an ordinary alert or confirm
        // with the same callbacks.
        if (!SwithPlat.IsShare()) {
            this.Alert(confirm, okFunc,okParam, cancelFunc,cancelParam, msgId, paramValues);
            return;
        }
        int type = confirm ? TYPE_SHARE_CONFIRM : TYPE_SHARE_ALERT;
        this.CacheData(type, confirm, okFunc, okParam, cancelFunc, cancelParam, msgId, paramValues);
    }

    /// <summary>
    /// Overloads taking an explicit type always queue as a confirm, so Posi shows both buttons
    /// whatever the type.
    /// </summary>
    public void Alert(int type,OkFunction okFunc, object okParam, CancelFunction cancelFunc, object cancelParam, CloseFunction closeFunc, object closeParam, string msgId, params string[] paramVals) {
        this.CacheData(type, true, okFunc, okParam, cancelFunc, cancelParam, closeFunc, closeParam, msgId, paramVals);
    }

    public void Alert(int type, OkFunction okFunc, object okParam, CancelFunction cancelFunc, object cancelParam, string msgId, params string[] paramVals) {
        // Passing Tool.Void as the close function means the close button calls Tool.Void instead
        // of falling back to cancelFunc.
        this.Alert(type, okFunc, okParam, cancelFunc, cancelParam, Tool.Void, null, msgId, paramVals);
    }

    public void Alert(int type, OkFunction okFunc,
        CancelFunction cancelFunc, string msgId, params string[] paramVals) {
        this.Alert(type, okFunc, null, cancelFunc,null, Tool.Void, null, msgId, paramVals);
    }

    public void Alert(int type, OkFunction okFunc,
        CancelFunction cancelFunc, MsgData data) {
        // Copies only the id and parameters from data, and wraps them in a new MsgData.
        this.Alert(type, okFunc, null, cancelFunc,null, Tool.Void, null, data.MsgId, data.ParamValues);
    }
    public void Alert(int type, OkFunction okFunc,object okParam,
        CancelFunction cancelFunc, object cancelParam,MsgData data) {
        this.Alert(type, okFunc, okParam, cancelFunc,cancelParam, Tool.Void, null, data.MsgId, data.ParamValues);
    }

    private void CacheData(int type, bool confirm, OkFunction okFunc, object okParam, CancelFunction cancelFunc, object cancelParam, string msgId, params string[] paramValues) {
        this.CacheData(type, confirm, okFunc, okParam, cancelFunc, cancelParam, null, null,
            msgId, paramValues);
    }
    /// <summary>
    /// Builds the MsgData and queues it. type is 2 for a confirm and 8 otherwise; Next treats only
    /// 2 as a two-button panel.
    /// </summary>
    private void CacheData(int type, bool confirm, OkFunction okFunc, object okParam, CancelFunction cancelFunc, object cancelParam, CloseFunction closeFunc, object closeParam, string msgId, params string[] paramValues) {
        MsgData data = new MsgData();
        if (confirm) data.type = 2;
        else data.type = 8;
        data.alertType = type;
        data.MsgId = msgId;
        data.SetParamValues(paramValues);
        data.OkFunc = okFunc;
        data.OkParam = okParam;
        data.CancelFunc = cancelFunc;
        data.cancelParam = cancelParam;
        data.closeFunc = closeFunc;
        data.closeParam = closeParam;
        this.PushMsg(data);
    }

    /// <summary>
    /// Only appends while a panel is shown. MouseUp calls Next after the current one closes, so
    /// messages appear in the order they were pushed.
    /// </summary>
    public void PushMsg(MsgData msgData) {
        this.msgList.Add(msgData);
        if (!this.IsAct) {
            this.Next();
        }
    }

    /// <summary>
    /// Shows title and text at once without going through msgList. It clears nowMsgData, so
    /// pressing a button runs no callback, then Next shows whatever is queued. It always uses the
    /// one-button layout with default textures.
    /// </summary>
    public void AlertMsg(string title, string text) {
        this.nowMsgData = null;
        this.IsAct = true;
		this.btnOK.texture = okTt;
		this.m_btnOKText.text=LocalLang.UITxtConst.BTNOK;
		this.btnCancel.texture = picBtnCancel;
		this.m_btnCancelText.text=LocalLang.UITxtConst.BTNCANCEL;
        this.AlertMsg(title, text, false);
    }

    private void AlertMsg(string title, string text, bool confirm) {
        // Turns literal backslash-n pairs in the text into real line breaks before splitting.
        text = text.Replace("\\n", "\n");
        // The number of lines returned drives the panel height in Posi.
        string[] lines = Tool.BreakLines(text, 32);
        string str = Tool.Concat(lines);
        this.txtMsg.text = str;
        this.txtTitle.text = title;
        this.Posi(title.Length, lines.Length, confirm);
    }

    /// <summary>
    /// Centers the panel vertically on Cons.hGameV and sizes the middle piece by line count. w is
    /// the height factor per line, 28, or 34 for MyLang.US. For example, with w 28, a bgMidInfo.v
    /// of 1 and 3 lines, midImgV is 84. The middle piece then starts 42 below center, the bottom
    /// piece sits right under that, and the top piece starts 42 above center.
    /// </summary>
    private void Posi(int titleLen, int len, bool confirm) {
        string okPath = "Lang/Close";
        ResInfo okInfo = ResInfoMgr.i.GetPic(okPath);
        float w = 28;
        if (LocalLang.myLang == MyLang.US) {
            w = 34;
        }
        float oriCenterV = Cons.hGameV;
        float midImgV = w * this.bgMidInfo.v * len;
        // Caps the middle section so that middle plus top and bottom pieces are at most 640 high.
        float maxMidImgV = 640 - bgBtmInfo.v - bgTopInfo.v;
        if (midImgV > maxMidImgV) {
            midImgV = maxMidImgV;
        }
        Tool.GuiEV(this.bgMid, oriCenterV - midImgV / 2);
        float bgBtmV = oriCenterV - bgBtmInfo.v - midImgV / 2;
        Tool.GuiEV(this.bgBtm, bgBtmV);
        Tool.GuiEV(this.bgTop, oriCenterV + midImgV / 2);

        // The message text is anchored top-center at the top edge of the middle piece, so its
        // lines hang down into the stretched middle area.
        Tool.GuiEV(this.txtMsg, oriCenterV + midImgV / 2);
        Tool.GuiEV(this.txtTitle, oriCenterV + midImgV / 2 + 30);
        Tool.GuiEV(this.guiBtnTopClose, oriCenterV + midImgV / 2
            + bgTopInfo.v - btnTopCloseInfo.v - 10);
        // Buttons sit 40 above the bottom piece's lower edge. Labels are raised by half the button
        // height so they stay centered on their buttons.
        float btnV = 40;
        if (confirm) {
            Tool.SetActiveSelf(this.btnCancel.gameObject, true);
            Tool.SetActiveSelf(this.m_btnCancelText.gameObject, true);
            Tool.GuiEV(this.btnCancel, bgBtmV + btnV);
            Tool.GuiEV(this.m_btnCancelText, bgBtmV + btnV +okInfo.v/2);

            Tool.GuiEV(this.btnOK, bgBtmV + btnV);
            // In the two-button layout, OK is placed back at initX + 280, because the one-button
            // branch may have moved it.
            Tool.GuiEH(this.btnOK, this.initX + 280);
            Tool.GuiEV(this.m_btnOKText, bgBtmV + btnV+okInfo.v/2);
            Tool.GuiEH(this.m_btnOKText, this.initX + 280+okInfo.h/2);
        } else {
            // In the one-button layout, Cancel and its label are hidden and OK moves to initX +
            // 180. With initX 200 that is x 380 instead of 480.
            Tool.SetActiveSelf(this.m_btnCancelText.gameObject, false);
            Tool.SetActiveSelf(this.btnCancel.gameObject, false);
            Tool.GuiEV(this.btnOK, bgBtmV + btnV);
            Tool.GuiEH(this.btnOK, this.initX + 180);
            Tool.GuiEV(this.m_btnOKText, bgBtmV + btnV+okInfo.v/2);
            Tool.GuiEH(this.m_btnOKText, this.initX + 180+okInfo.h/2);
        }
        // Stretches the middle piece to w times its original height times the line count. This
        // uses midV, not the capped midImgV.
        Tool.GuiTtPxV(this.bgMid, w * this.midV * len);
    }

    /// <summary>
    /// Only swaps in the pressed texture and label for the touched button. Actions run in MouseUp.
    /// Pressing a label counts the same as pressing its button.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi) {
        if (guiE == this.btnCancel||guiE==this.m_btnCancelText) {
            // This default pressed look is kept when nowMsgData is null. Otherwise the switch
            // below replaces it by alertType.
            this.btnCancel.texture = this.picBtnCancelDown;
			this.m_btnCancelText.text=LocalLang.UITxtConst.BTNCANCEL;
			if (this.nowMsgData != null) {
                switch (this.nowMsgData.alertType) {
                    case TYPE_EXPIRE_CONFIRM:
                        btnCancel.texture = picBtnRepairDown;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNPREPAIR;
                        break;
                    case TYPE_BABY_CONFIRM:
                        btnCancel.texture = picBtnRefuseDown;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNREFUSE;
                        break;
                    // TYPE_VIP_NEXT is the same value as DOUBLE_BTN, so this covers the two-button
                    // VIP page.
                    case TYPE_VIP_NEXT:
                        btnCancel.texture = picBtnVIPPreDown;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNPRELEVEL;
                        break;
					case TYPE_HOME_BACK:
						btnCancel.texture = picBtnGoHomeDown;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNGOHOME;
						break;
                    default:
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNCANCEL;
                        btnCancel.texture = picBtnCancelDown;
                        break;
                }
            }
        }
		else if (guiE == this.btnOK || guiE == this.m_btnOKText) {
            if (this.nowMsgData != null) {
                switch (this.nowMsgData.alertType) {
                    case TYPE_SHARE_ALERT:
                    case TYPE_SHARE_CONFIRM:
                        btnOK.texture = shareTtDown;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNSHARE;
                        break;
                    case TYPE_EXPIRE_CONFIRM:
                    case TYPE_EXPIRE_ALERT:
                        btnOK.texture = picBtnBackDown;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNBACK;
                        break;
                    case TYPE_BABY_CONFIRM:
                        btnOK.texture = picBtnAcceptDown;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNACCEPT;
                        break;
                    case TYPE_VIP_CONFIRM:
                        btnOK.texture = picBtnVIPDown;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNBECOMEVIP;
                        break;
                    case TYPE_VIP_NEXT:
                        btnOK.texture = picBtnVIPNextDown;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNNEXTLEVEL;
                        break;
                    
                    default:
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNOK;
                        btnOK.texture = okTtDown;
                        break;
                }
            } else {
				this.m_btnOKText.text=LocalLang.UITxtConst.BTNOK;
                btnOK.texture = okTtDown;
            }
        } else if (guiE == this.guiBtnTopClose) {
            this.guiBtnTopClose.texture = btnTopCloseDown;
        }
    }

    /// <summary>
    /// Restores the normal texture, runs the button's callback with its stored parameter, hides the
    /// panel, then shows the next queued message. The callback runs while IsAct is still true, so a
    /// message it pushes is only queued, and Next at the end shows it right away.
    /// </summary>
    public override void MouseUp(GUIElement guiE, Vector3 posi) {
        if (guiE == this.btnCancel||guiE==this.m_btnCancelText) {
            btnCancel.texture = this.picBtnCancelDown;
            if (this.nowMsgData != null) {
                switch (this.nowMsgData.alertType) {
                    case TYPE_EXPIRE_CONFIRM:
                        btnCancel.texture = picBtnRepair;
                        break;
                    case TYPE_BABY_CONFIRM:
                        btnCancel.texture = picBtnRefuse;
                        break;
					case TYPE_HOME_BACK:
						btnCancel.texture = picBtnGoHome;
						break;
					default:
                        btnCancel.texture = this.picBtnCancel;
                        break;
                }
                if (this.nowMsgData.CancelFunc != null) {
                    this.nowMsgData.CancelFunc(this.nowMsgData.cancelParam);
                }
            }
            // Hiding before Next matters: Next sets IsAct to true again. Without the false in
            // between, the setter would skip SetVisible and the overlay depth would not be
            // reapplied.
            this.IsAct = false;
            this.RemoveEvent();
            this.Next();
        } else if (guiE == this.btnOK||guiE==this.m_btnOKText) {
            if (this.nowMsgData != null) {
                switch (this.nowMsgData.alertType) {
                    case TYPE_SHARE_ALERT:
                    case TYPE_SHARE_CONFIRM:
                        btnOK.texture = shareTt;
                        break;
                    case TYPE_EXPIRE_CONFIRM:
                    case TYPE_EXPIRE_ALERT:
                        btnOK.texture = picBtnBack;
                        break;
                    case TYPE_BABY_CONFIRM:
                        btnOK.texture = picBtnAccept;
                        break;
                    case TYPE_VIP_CONFIRM:
                        btnOK.texture = picBtnVIP;
                        break;
                    case TYPE_VIP_NEXT:
                        btnOK.texture = picBtnVIPNext;
                        break;
                    
                    default:
                        btnOK.texture = okTt;
                        break;
                }
                if (this.nowMsgData.OkFunc != null) {
                    this.nowMsgData.OkFunc(this.nowMsgData.OkParam);
                }
            } else {
                btnOK.texture = okTt;
            }
            this.IsAct = false;
            this.RemoveEvent();
            this.Next();
        } else if (guiE == this.guiBtnTopClose) {
            this.guiBtnTopClose.texture = this.btnTopClose;
            // The close button prefers closeFunc. Only when that is null does it run CancelFunc,
            // which happens for messages queued through the overloads without a close function.
            if (this.nowMsgData != null) {
                if (this.nowMsgData.closeFunc != null) {
                    this.nowMsgData.closeFunc(this.nowMsgData.closeParam);
                } else if (this.nowMsgData.CancelFunc != null) {
                    this.nowMsgData.CancelFunc(this.nowMsgData.cancelParam);
                }
            }
            this.IsAct = false;
            this.RemoveEvent();
            this.Next();
        }
    }

    public void RemoveEvent() {
    }

    /// <summary>
    /// Shows the oldest queued message and returns true, or returns false when the queue is empty
    /// and leaves the panel as it is.
    /// </summary>
    private bool Next() {
        if (this.msgList.Count <= 0) return false;

        MsgData data = this.msgList[0];
        this.msgList.RemoveAt(0);

        // Only MsgData.type 2 gets the two-button layout. CacheData's 8 and any other value give
        // one button.
        bool confirm = false;
        switch (data.type) {
            case 2:
                confirm = true;
                break;
        }

        this.IsAct = true;
		
		// Buttons are reset to default textures and labels first, so each message starts clean
		// before its alertType overrides them.
		this.btnOK.texture = okTt;
		this.m_btnOKText.text=LocalLang.UITxtConst.BTNOK;
		this.btnCancel.texture = picBtnCancel;
		this.m_btnCancelText.text=LocalLang.UITxtConst.BTNCANCEL;
            // When MsgManager has no prop for the id, a fixed set of ids map to localized texts.
            // Any other id without a prop calls no AlertMsg, so only the reset above takes effect.
            MsgProp prop = MsgManager.GetMsgProp(data.MsgId);
            if (prop == null) {
                switch (data.MsgId) {
                    case "10500":
                        this.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NetConst.CONNECT_TIMEOUT, confirm);
                        break;
                    case "11500":
                        this.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NetConst.LOGIN_AGAIN, confirm);
                        break;
                    case "10033":
                        this.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NetConst.LOGIN_OTHER, confirm);
                        break;
                    case "10038":
                        this.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NetConst.LOGIN_LONG_TIME, confirm);
                        break;
					case "11001":
						// These ids read ParamValues[0], so their messages must carry at least one
						// parameter.
						this.AlertMsg(LocalLang.CommConst.STR_VER_TITLE, data.ParamValues[0] + LocalLang.CommConst.STR_VER_UPDATE_MUST, confirm);
                        break;
					case "11002":
						this.AlertMsg(LocalLang.CommConst.STR_VER_TITLE, data.ParamValues[0] + LocalLang.CommConst.STR_VER_UPDATE, confirm);
                        break;
					case "10052":
						this.AlertMsg(LocalLang.CommConst.STR_EXIT_TITLE, LocalLang.CommConst.STR_EXIT_MSG, confirm);
                        break;	
					case "11003":
						string p= data.ParamValues[0];
						this.AlertMsg(LocalLang.CommConst.STR_STOP_SERVER_TITLE, p, confirm);
                        break;	
					case "10154":
						this.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.NetConst.JUZI_TY, confirm);
                        break;	
                }
            } else {
                // Messages with a prop get button textures and labels by alertType, then text from
                // prop.GetMsgContent with the stored parameters.
                int alertType = data.alertType;
                switch (alertType) {
                    case TYPE_SHARE_ALERT:
                    case TYPE_SHARE_CONFIRM:
                        btnOK.texture = shareTt;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNSHARE;
                        break;
                    case TYPE_EXPIRE_CONFIRM:
                        btnOK.texture = picBtnBack;
                        btnCancel.texture = picBtnRepair;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNHUISHOU;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNPREPAIR;
                        break;
                    case TYPE_EXPIRE_ALERT:
                        btnOK.texture = picBtnBack;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNHUISHOU;
                        break;
                    case TYPE_BABY_CONFIRM:
                        btnOK.texture = picBtnAccept;
                        btnCancel.texture = picBtnRefuse;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNACCEPT;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNREFUSE;
                        break;
                    case TYPE_VIP_CONFIRM:
                        btnOK.texture = picBtnVIP;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNBECOMEVIP;
                        break;
                    case TYPE_VIP_NEXT: // 升级
                        btnOK.texture = picBtnVIPNext;
                        btnCancel.texture = picBtnVIPPre;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNNEXTLEVEL;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNPRELEVEL;
                        break;
                    case TYPE_VIP_NEXT_END: // 已经满级
                        btnOK.texture = picBtnCancel;
                        btnCancel.texture = picBtnVIPPre;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNCANCEL;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNPRELEVEL;
                        break;
                    // One-button VIP page: only OK is restyled, as a next-level button.
                    case TYPE_VIP_PRE_END: // 已经不能 再降级
                        btnOK.texture = picBtnVIPNext;
						this.m_btnOKText.text=LocalLang.UITxtConst.BTNNEXTLEVEL;
                        break;
					case TYPE_HOME_BACK:
						btnCancel.texture = picBtnGoHome;
						this.m_btnCancelText.text=LocalLang.UITxtConst.BTNGOHOME;
                        break;
                }
                this.AlertMsg(prop.Title, prop.GetMsgContent(data.ParamValues), confirm);
            }
            // Set after the panel is filled, so button handlers act on this message until the next
            // call to Next.
            this.nowMsgData = data;
        return true;
    }

    /// <summary>
    /// Turns off this object's components through Tool.ActComp and then sets the GameObject active
    /// again, so only the components are hidden.
    /// </summary>
    private void _Unact() {
        Tool.ActComp(false, this);
        this.gameObject.active = true;
    }
}
