/*
 * Runs the gift screens as one singleton GUI panel: sending a gift, viewing a received gift or
 * request, writing a thanks reply or a message, and a send-success box. OpenUI either reuses the
 * live instance or loads the level and stores its parameters in BaseUI.pVals, which Start reads
 * once it has loaded picture sizes and built every GUI element. ShowUI passes the first parameter
 * on to ShowSendUI, ShowRecUI or ShowThksUI. Each of these lays out the shared frame again for its
 * page, stores the page id in type and keeps the working GiftData in giftData or recGiftData.
 * MouseDown swaps in pressed textures and MouseUp acts, often through a MsgConfirmUI dialog whose
 * OK callback sends the request, and most of those callbacks then close the panel through IsAct =
 * false. The message text switches between an editable native field drawn in OnGUI and a static
 * GUIText, and ShowTxtMsg and HideTxtMsg do the switching.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GiftUI : BaseUI
{
    /// <summary>
    /// Folder prefix that Start joins to file names to form the resource paths it passes to
    /// ResInfoMgr.i.GetPic and Tool.BldGuiTt.
    /// </summary>
    private const string GIFT_RES_PREFIX = "Scene/GiftUI/res/";

    /// <summary>
    /// Page ids kept in the type field, which OnGUI, UpdateHead, ShowThksUI and MouseUp branch on.
    /// 0 means no page; Start and IsAct = false set it back to 0. ShowUI compares the first
    /// parameter given to OpenUI against these values.
    /// </summary>
    public const int TYPE_SHOW_NONE = 0;
    public const int TYPE_SHOW_SEND_UI = 1;
    public const int TYPE_SHOW_REC_UI = 2;
    public const int TYPE_SHOW_THKS_UI = 3;
    public const int TYPE_SHOW_SEND_SUCCESS_UI = 4;
    public const int TYPE_SHOW_SEND_INTER_UI = 5;
    public const int TYPE_SHOW_EMAIL = 6;
    // The pages as the news screen opens them: 1 send (add friend), 2 see a gift, 3 answer, 5 courtship, 6 message
    public const int TYPE_1_ADD_FRD = TYPE_SHOW_SEND_UI;
    public const int TYPE_2_SEE = TYPE_SHOW_REC_UI;
    public const int TYPE_3_RESPONSE = TYPE_SHOW_THKS_UI;
    public const int TYPE_5_GAO_BAI = TYPE_SHOW_SEND_INTER_UI;
    public const int TYPE_6_LEAVE_MSG = TYPE_SHOW_EMAIL;

    #region Constance of gui button texture in Inspector
    /// <summary>
    /// Textures assigned in the Inspector. Buttons come in normal and Down pairs. For the buttons
    /// it handles, MouseDown puts on the Down texture and MouseUp puts the normal one back.
    /// </summary>
    public Texture2D btnTopClose;
    public Texture2D btnTopCloseDown;
    public Texture2D bgTop;
    public Texture2D bgMid;
    public Texture2D bgBtm;

    // 1st row money
    public Texture2D bgMoney;
    // 2nd row chat
    public Texture2D bgChat;
    // 3rd row gift
    public Texture2D bgGift;

    // 1st coloum game money
    public Texture2D bgGameMoney;
    // 2nd coloum RMB
    public Texture2D bgRMBMoney;
    // close btn background
    public Texture2D bgClose;
    // btn settings
    public Texture2D bgGround1;
    public Texture2D bgGround2;
    public Texture2D bgGround3;
    public Texture2D btnSend;
    // 赠送btn
    public Texture2D btnSendDown;
    public Texture2D picBtnSendGift;
	public Texture2D picBtnSendGiftDown;
    public Texture2D btnThks;
    public Texture2D btnThksDown;
    public Texture2D btnBackSend;
    public Texture2D btnBackSendDown;
	public Texture2D picVisit;
	public Texture2D picVisitDown;
    public Texture2D btnShare;
    public Texture2D btnShareDown;
    public Texture2D btnBack;
    public Texture2D btnBackDown;
    public Texture2D btnFinishClose;
    public Texture2D btnFinishCloseDown;
    public Texture2D picBtnAccept;
    public Texture2D picBtnAcceptDown;
    public Texture2D picBtnRefuse;
    public Texture2D picBtnRefuseDown;

    // bg of friend table
    public Texture2D bgFriend;
    public Texture2D btnAddFriend;
    public Texture2D btnAddFriendDown;
    public Texture2D friendHeadBoy;
    public Texture2D friendHeadGirl;

    // finish sending page
    public Texture2D bgFinishTop;
    public Texture2D bgFinishMid;
    public Texture2D bgFinishBtm;
    public Texture2D bgFinishImg;
    public Texture2D picGBBg;   // 动画背景
    #endregion
	#region GUI object
	/// <summary>
	/// GUI elements built once in Start. After that the Show methods only move them, show them and
	/// hide them.
	/// </summary>
	private GUITexture guiGBBg;     // 动画背景
    private GUIText guiGBTitle; // 动画标题

	private GUITexture guiBgTop;
	private GUITexture guiBgMid;
	private GUITexture guiBgBtm;
	
	private GUITexture guiBgMoney;
	private GUITexture guiBgChat;
	private GUITexture guiBgGift;
	private GUITexture guiGiftImg;

	private GUITexture guiBgGameMoney;
	private GUITexture guiBgRMBMoney;
	private GUITexture guiBgClose;
	private GUITexture guiBgGround1;
	private GUITexture guiBgGround2;
	private GUITexture guiBgGround3;
	private GUITexture guiBgGround4;
	private GUITexture guiBgGround5;
	private GUITexture guiBtnSendClose;
	private GUITexture guiBtnSend;
    private GUITexture guiBgFriend;
    private GUITexture guiBtnThks;
    private GUITexture guiBtnBackSend;
    private GUITexture guiBtnRecClose;
	private GUITexture guiBtnAddFriend;
	private GUITexture guiFriendHead;
	private GUITexture guiBtnVisit;
    private GUITexture guiBtnShare;
    private GUITexture guiBtnBack;
    private GUITexture guiBtnThksSend;
    private GUITexture guiBtnThksClose;
    private GUITexture guiBtnThksTopClose;
    private GUITexture guiBtnSendGift;
    // finish sending page
    private GUIText guiFinishTitle;
    private GUITexture guiBgFinishTop;
    private GUITexture guiBgFinishMid;
    private GUITexture guiBgFinishBtm;
    private GUITexture guiBgFinishImg;
    private GUITexture guiBtnFinishClose;
    // recieve page-》accept page
    private GUITexture guiBtnAccept;
    private GUITexture guiBtnRefuse;

    /// <summary>
    /// Text labels laid over button textures. MouseDown and MouseUp treat a click on a label the
    /// same as a click on its button, so any new button needs both references in those comparisons.
    /// </summary>
    private GUIText m_btnSendText;
    private GUIText m_btnSendGiftText;
    private GUIText m_btnThankText;
    private GUIText m_btnBackSendText;
	private GUIText m_btnVisitText;
    private GUIText m_btnShareText;
    private GUIText m_btnBackText;
    private GUIText m_btnThksSendText;
    private GUIText m_btnCloseText;
    private GUIText m_btnAcceptText;
    private GUIText m_btnRefuseText;
    private GUIText m_btnThksCloseText;

    /// <summary>
    /// txtMsg is the static copy of the message. ShowTxtMsg shows it while the editable field in
    /// OnGUI is off.
    /// </summary>
    private GUIText txtMsg;
    private GUIText txtGameMoney;
    private GUIText txtRMBMoney;

    private GUIText txtFriendName;
    private GUIText txtFriendLevel;
    private GUIText txtRecItemName;
    #endregion

    #region Resource info
    /// <summary>
    /// Picture sizes filled in by Start. In the layout sums, h is used as a width and v as a
    /// height, so the Show methods depend on Start having run.
    /// </summary>
    private ResInfo bgTopResInfo;
    private ResInfo bgBtmResInfo;
    private ResInfo bgMoneyResInfo;
    private ResInfo bgChatResInfo;
    private ResInfo bgGiftResInfo;
    private ResInfo bgGameMoneyResInfo;
    private ResInfo bgRMBMoneyResInfo;
    private ResInfo bgCloseResInfo;
    private ResInfo bgGround3ResInfo;
    private ResInfo btnSendResInfo;
	private ResInfo bgFriendResInfo;
	private ResInfo btnThksResInfo;
    private ResInfo btnBackSendResInfo;
    private ResInfo btnRecCloseResInfo;
	private ResInfo btnAddFriendResInfo;
	private ResInfo friendHeadBoyResInfo;
    private ResInfo btnShareResInfo;
    private ResInfo btnBackResInfo;

    private ResInfo picFinishTitleInfo;
    private ResInfo bgFinishTopResInfo;
    private ResInfo bgFinishBtmResInfo;
    private ResInfo bgFinishImgResInfo;
    private ResInfo btnFinishCloseResInfo;

    // recieve page-》accept page
    private ResInfo picBtnAcceptInfo;
    // 动画背景
    private ResInfo picGBBgInfo;   
    // 动画标题图片
    private ResInfo picGBTitleInfo;  
    #endregion

    /// <summary>
    /// Screen rectangle of the editable message field. ShowBgUI computes it again for each page,
    /// and OnGUI reads it on every call.
    /// </summary>
    private Rect msgRect;

    /// <summary>
    /// Current page id; 0 while closed.
    /// </summary>
    public int type;
    /// <summary>
    /// Working gift for the send, thanks and message pages. OnGUI writes the typed text into its
    /// msg, Choose writes its itemId, and MouseUp hands it to the confirm dialogs.
    /// </summary>
    public GiftData giftData;
    private MsgData msgData;
	/// <summary>
	/// Set only for the courtship send page. SendGift reads and changes its opt, and IsAct = false
	/// clears it.
	/// </summary>
	public InterData interData;

	/// <summary>
	/// When true, OnGUI draws the editable field. ShowTxtMsg clears it and HideTxtMsg sets it, so
	/// the field and txtMsg take turns.
	/// </summary>
	private bool isOnGUI;
	#region Gift scene RW members
	// 锁
	public bool sending;

	// Singleton instance
	private static GiftUI _i;
	/// <summary>
	/// Backing field of IsAct. The Show methods write this field directly and so skip the setter's
	/// side effects. Only OpenUI, Unact, Start and the close paths go through the setter.
	/// </summary>
	private bool isAct;
	/// <summary>
	/// Set when the user first focuses the message field, which clears the default text. SendMsg
	/// sends the typed text only while this is true and sends LocalLang.CommConst.STR_NOTHING
	/// otherwise, so a default message the user never touched is not sent by SendMsg.
	/// </summary>
	public bool firstFocus;

    // 可变动的背景的初期设定
    private float initTopY;
	/// <summary>
	/// Layout anchors that each Show method sets before ShowBgUI runs. initX is the left edge of
	/// the frame, midX its centre line, initTopY its top and initBtmY its bottom. They are measured
	/// upward from the bottom, with 960 used as the right edge and 640 as the top.
	/// </summary>
	private float initX;
	private float midX;
	private float initBtmY;

    /// <summary>
    /// The received gift being viewed. It is kept apart from giftData so the thanks and send-back
    /// pages can work on a clone, and their back buttons can return to this gift with ShowRecUI.
    /// </summary>
    private GiftData recGiftData;
	/// <summary>
	/// Bottom of the friend card. InitFriendGUI sets it, and ShowRecUI reuses it to place the gift
	/// icon, the item name and the Share button.
	/// </summary>
	private float friendY;
    // wordMax length
    public int wordLen = 240;

    #endregion

    

    /// <summary>
    /// Singleton access. It is null until Awake has run, so the static members check it first.
    /// </summary>
    public static GiftUI i
    {
        get
        {
            return _i;
        }
    }

    /// <summary>
    /// Entry point. If the panel already exists, it is switched on and the page is shown at once.
    /// Otherwise the level is loaded and the parameters are stored under GIFT_UI, where Start picks
    /// them up and removes them.
    /// </summary>
    public static void OpenUI(params object[] paramVals)
    {
        Debug.Log("[GiftUI.OpenUI]");

        if (i != null)
        {
            i.IsAct = true;

            i.ShowUI(paramVals);
            return;
        }

        BaseUI.LoadLevel(GIFT_UI);
        BaseUI.pVals[GIFT_UI] = paramVals;
    }

    /// <summary>
    /// Branches on paramVals[0], which must be a boxed int. Page 1 takes a user id and a name as
    /// strings, page 5 takes an InterData, and pages 2, 3 and 6 take a GiftData in paramVals[1].
    /// With a null or empty array, or an id not handled here such as 4, it only resets the lock and
    /// the length limit and shows nothing.
    /// </summary>
    private void ShowUI(params object[] paramVals)
    {
        // Every opening releases the Send lock that SendGift sets, and restores the 240-character
        // limit that the message page lowers to 140.
        sending = false;
        wordLen = 240;

        if (paramVals != null && paramVals.Length > 0)
        {
			int type = (int)paramVals[0];
            GiftData data = null;
            switch (type)
            {
                // A fresh GiftData with state 0, so the close button on the send page closes the
                // panel instead of going back.
                case TYPE_SHOW_SEND_UI:
					this.giftData = new GiftData();
					this.giftData.fromUserId = (string)paramVals[1];
					this.giftData.fromUserName = (string)paramVals[2];
					this.giftData.state = 0;
					this.giftData.msg = LocalLang.CommConst.GIFT_SEND_DFT_MSG;

					this.ShowSendUI(this.giftData, type);
                    break;
				// State 6 also makes the send-page close button close the panel. The target comes
				// from interData, which SendGift later needs for its opt change.
				case TYPE_SHOW_SEND_INTER_UI:
					// 从交互界面送
					interData = (InterData)paramVals[1];

					giftData = new GiftData();
					giftData.fromUserId = interData.targetUserId;
					giftData.fromUserName = interData.tUserName;
					giftData.state = 6;
					giftData.msg = LocalLang.CommConst.GIFT_SEND_INTER_MSG;

					this.ShowSendUI(this.giftData, type);
					break;
                case TYPE_SHOW_REC_UI:
                    data = (GiftData)paramVals[1];
                    ShowRecUI(data);
                    break;
				// Message page: the field is limited to 140 characters for this page only.
				case TYPE_SHOW_EMAIL:
					this.wordLen = 140;
					data = (GiftData)paramVals[1];
					ShowThksUI(data, type);
					break;
				case TYPE_SHOW_THKS_UI:
					data = (GiftData)paramVals[1];
					ShowThksUI(data, type);
					break;
            }
        }
    }

    /// <summary>
    /// Closes the panel through the IsAct setter. Before the instance exists it simply returns.
    /// </summary>
    public static void Unact()
    {
        if (i == null)
        {
            return;
        }

        i.IsAct = false;
    }

    /// <summary>
    /// False until the instance exists. After that it returns the isAct flag, which the Show
    /// methods also set.
    /// </summary>
    public static bool IsOpen
    {
        get
        {
            if (i == null)
            {
                return false;
            }

            return i.IsAct;
        }
    }

    #region Private funcions
    /// <summary>
    /// Setting it true calls InitGiftUI. Setting it false hides every element through _Unact,
    /// resets type so OnGUI draws nothing, drops interData, hides DarkUi and clears firstFocus so
    /// the default text is cleared again on the next first focus.
    /// </summary>
    private bool IsAct
    {
        get
        { 
            return this.isAct;
        }
        set
        {
            this.isAct = value;
            if (value)
            {
                this.InitGiftUI();
            }
            else
            {
                this._Unact();
                type = 0;
                this.interData = null;

                DarkUi.i.Unact();

                this.firstFocus = false;
            }
        }
    }
	#endregion
    #region Initialize
    /// <summary>
    /// Runs before Start. It parents the panel under Global.i and publishes the singleton, so later
    /// OpenUI calls reuse this instance.
    /// </summary>
    public void Awake()
    {
		base.transform.parent = Global.i.transform;
        _i = this;
    }
	// Setting up gui objects
	public void Start()
	{
        // Start loads picture sizes, builds every element, sets draw depths, hides everything, and
        // finally shows the page whose parameters OpenUI stored before loading the level.
        string bgTop = GIFT_RES_PREFIX + "gift_panel_01";
        string bgMid = GIFT_RES_PREFIX + "gift_panel_02";
        string bgBtm = GIFT_RES_PREFIX + "gift_panel_03";

        // 1st row money
        string bgMoney = GIFT_RES_PREFIX + "gift_panel_04"; 
        // 2nd row chat
        string bgChat = GIFT_RES_PREFIX + "chat_frame"; 
        // 3rd row gift
        string bgGift = GIFT_RES_PREFIX + "gift_put_into"; 

        // 1st coloum game money
        string bgGameMoney = "Scene/ShopRes/Item/coins"; 
        // 2nd coloum RMB
        string bgRMBMoney = "Scene/ShopRes/Item/bones"; 
        // close btn background
        string bgClose = GIFT_RES_PREFIX + "gift_close_bg"; 
        // btn settings
        string bgGround1 = GIFT_RES_PREFIX + "gift_bg_01"; 
        string bgGround2 = GIFT_RES_PREFIX + "gift_bg_02"; 
        string bgGround3 = GIFT_RES_PREFIX + "gift_bg_03"; 

        string btnSendGift = "Lang/b_share_gift"; 
        string btnSend = "Lang/gift_b_send01"; 

        // bg of friend table
        string bgFriend = GIFT_RES_PREFIX + "gift_friend_frame"; 

        string btnThksThks = "Lang/3Q"; 
        string btnBackSendBack = "Lang/send_back"; 
        string btnRecClose = "Scene/ShopRes/Shop/Close"; 
        string btnAddFriend = GIFT_RES_PREFIX + "add"; 
        string fbHeadBoy = "Scene/ParkRes/NbInfo/Textures/npc_photo_b"; 
        string btnShare = "Lang/b_share_gift";
        string btnBack = "Lang/b_back"; 

		string picSent = "Lang/slcg";

        string bgFinishTop = "Scene/SettleUI/TaskRes/award011";
        string bgFinishMid = "Scene/SettleUI/TaskRes/award012";
        string bgFinishBtm = "Scene/SettleUI/TaskRes/award013";
        string bgFinishImg = GIFT_RES_PREFIX + "dog_send";
        string btnFinishClose = "Lang/Close";

		// ResInfo sizes for the pictures whose dimensions the layout sums need. The remaining
		// pictures are only built as textures below.
		this.bgTopResInfo = ResInfoMgr.i.GetPic(bgTop);
		this.bgBtmResInfo = ResInfoMgr.i.GetPic(bgBtm);
        this.bgMoneyResInfo = ResInfoMgr.i.GetPic(bgMoney);
        this.bgChatResInfo = ResInfoMgr.i.GetPic(bgChat);
        this.bgGiftResInfo = ResInfoMgr.i.GetPic(bgGift);
		this.bgGameMoneyResInfo = ResInfoMgr.i.GetPic(bgGameMoney);
		this.bgRMBMoneyResInfo = ResInfoMgr.i.GetPic(bgRMBMoney);
		this.bgCloseResInfo = ResInfoMgr.i.GetPic(bgClose);
		this.bgGround3ResInfo = ResInfoMgr.i.GetPic(bgGround3);
       
        this.btnSendResInfo = ResInfoMgr.i.GetPic(btnSend);
		
        this.bgFriendResInfo = ResInfoMgr.i.GetPic(bgFriend);
		this.btnThksResInfo = ResInfoMgr.i.GetPic(btnThksThks);
		this.btnBackSendResInfo = ResInfoMgr.i.GetPic(btnBackSendBack);
		this.btnRecCloseResInfo = ResInfoMgr.i.GetPic(btnRecClose);
		this.btnAddFriendResInfo = ResInfoMgr.i.GetPic(btnAddFriend);
		this.friendHeadBoyResInfo = ResInfoMgr.i.GetPic(fbHeadBoy);
        this.btnShareResInfo = ResInfoMgr.i.GetPic(btnShare);
        this.btnBackResInfo = ResInfoMgr.i.GetPic(btnBack);

        this.picFinishTitleInfo = ResInfoMgr.i.GetPic(picSent);
        this.bgFinishTopResInfo = ResInfoMgr.i.GetPic(bgFinishTop);
        this.bgFinishBtmResInfo = ResInfoMgr.i.GetPic(bgFinishBtm);
        this.bgFinishImgResInfo = ResInfoMgr.i.GetPic(bgFinishImg);
        this.btnFinishCloseResInfo = ResInfoMgr.i.GetPic(btnFinishClose);

        // recieve page-》accept page
        string btnAccept = "Lang/accept_b";
        this.picBtnAcceptInfo = ResInfoMgr.i.GetPic(btnAccept);

        this.guiBgTop = Tool.BldGuiTt(this.bgTop, this, bgTop);
        this.guiBgMid = Tool.BldGuiTt(this.bgMid, this, bgMid);
        this.guiBgBtm = Tool.BldGuiTt(this.bgBtm, this, bgBtm);

        this.guiBgMoney = Tool.BldGuiTt(this.bgMoney, this, bgMoney);
        this.guiBgChat = Tool.BldGuiTt(this.bgChat, this, bgChat);
        this.guiBgGift = Tool.BldGuiTt(this.bgGift, this, bgGift);
		// A 160 by 160 slot for the chosen or received item icon. ShowSendUI centres it by placing
		// it at midX - 80.
		this.guiGiftImg = Tool.BldGuiTt(160, 160, this);
		this.guiGiftImg.texture = DarkUi.i.darkTt;

        this.guiBgGameMoney = Tool.BldGuiTt(this.bgGameMoney, this, bgGameMoney);
        this.guiBgRMBMoney = Tool.BldGuiTt(this.bgRMBMoney, this, bgRMBMoney);
        this.guiBgClose = Tool.BldGuiTt(this.bgClose, this, bgClose);
        this.guiBgGround1 = Tool.BldGuiTt(this.bgGround1, this, bgGround1);
        this.guiBgGround2 = Tool.BldGuiTt(this.bgGround2, this, bgGround2);
        this.guiBgGround3 = Tool.BldGuiTt(this.bgGround3, this, bgGround3);
        // Ground 4 and ground 5 reuse the ground 2 and ground 3 textures, so the right-hand strip
        // has five tiles made from three pictures.
        this.guiBgGround4 = Tool.BldGuiTt(this.bgGround2, this, bgGround2);
        this.guiBgGround5 = Tool.BldGuiTt(this.bgGround3, this, bgGround3);
		// Ground 1 is sized to the whole screen in pixels. The other four are stacked up the right
		// edge at x = 960 minus the tile width: ground 5 at y 0, ground 4 at one tile height,
		// ground 3 at two and ground 2 at three. With a tile height of 160 they sit at 0, 160, 320
		// and 480.
		Tool.GuiEHV(this.guiBgGround1, 0);
		Tool.GuiTtPxHV(this.guiBgGround1, Screen.width, Screen.height);
		Tool.GuiEHV(this.guiBgGround5, 960 - this.bgGround3ResInfo.h, 0);
		Tool.GuiEHV(this.guiBgGround4, 960 - this.bgGround3ResInfo.h, this.bgGround3ResInfo.v);
		Tool.GuiEHV(this.guiBgGround3, 960 - this.bgGround3ResInfo.h, this.bgGround3ResInfo.v*2);
		Tool.GuiEHV(this.guiBgGround2, 960 - this.bgGround3ResInfo.h, this.bgGround3ResInfo.v*3);
        // The send page and the two receive-style pages each use their own close element built
        // from the same textures. MouseUp tells them apart by reference, and each one closes
        // differently.
        this.guiBtnSendClose = Tool.BldGuiTt(btnTopClose, this, btnRecClose);
        this.guiBtnSend = Tool.BldGuiTt(this.btnSend, this, btnSend);
        this.m_btnSendText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnSendText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNSENDGIFT);
        this.guiBtnSendGift = Tool.BldGuiTt(this.picBtnSendGift, this, btnSendGift);
        this.m_btnSendGiftText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnSendGiftText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNSENDGIFT);

        this.guiBgFriend = Tool.BldGuiTt(this.bgFriend, this, bgFriend);
        this.guiBtnThks = Tool.BldGuiTt(this.btnThks, this, btnThksThks);
        this.m_btnThankText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnThankText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNTHANK);
        this.guiBtnBackSend = Tool.BldGuiTt(this.btnBackSend, this, btnBackSendBack);
        this.m_btnBackSendText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnThankText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNHUIZENG);
        this.guiBtnRecClose = Tool.BldGuiTt(btnTopClose, this, btnRecClose);
        this.guiBtnAddFriend = Tool.BldGuiTt(this.btnAddFriend, this, btnAddFriend);
        this.guiFriendHead = Tool.BldGuiTt(this.friendHeadBoy, this, fbHeadBoy);
        this.guiBtnShare = Tool.BldGuiTt(this.btnShare, this, btnShare);
        this.m_btnShareText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnShareText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNSHARE);

		string picVisit = "Lang/visit01";
		this.guiBtnVisit = Tool.BldGuiTt(this.picVisit, this, picVisit);
		this.m_btnVisitText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnVisitText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNVISIT);

        this.guiBtnBack = Tool.BldGuiTt(this.btnBack, this, btnBack);
        this.m_btnBackText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnBackText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNBACK);

        this.guiBtnThksSend = Tool.BldGuiTt(this.btnSend, this, btnSend);
        this.m_btnThksSendText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnThksSendText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNSENDOUT);
        this.guiBtnThksClose = Tool.BldGuiTt(this.btnFinishClose, this, btnFinishClose);
        this.guiBtnThksTopClose = Tool.BldGuiTt(btnTopClose, this, btnRecClose);
        this.m_btnThksCloseText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnThksCloseText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNCLOSE);

        this.guiFinishTitle = GameUtils.GetGUITextBtnMat(base.transform, "guiFinishTitle", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNGIFTSUC);
        this.guiBgFinishTop = Tool.BldGuiTt(this.bgFinishTop, this, bgFinishTop);
        this.guiBgFinishMid = Tool.BldGuiTt(this.bgFinishMid, this, bgFinishMid);
        this.guiBgFinishBtm = Tool.BldGuiTt(this.bgFinishBtm, this, bgFinishBtm);
        this.guiBgFinishImg = Tool.BldGuiTt(this.bgFinishImg, this, bgFinishImg);
        this.guiBtnFinishClose = Tool.BldGuiTt(this.btnFinishClose, this, btnFinishClose);
        this.m_btnCloseText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnCloseText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNCLOSE);

        this.guiBtnAccept = Tool.BldGuiTt(this.picBtnAccept, this, btnAccept);
        this.m_btnAcceptText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnAcceptText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNACCEPT);
        this.guiBtnRefuse = Tool.BldGuiTt(this.picBtnRefuse, this, btnAccept);
        this.m_btnRefuseText = GameUtils.GetGUITextBtnMat(base.transform, "m_btnRefuseText", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNREFUSE);

        string bgGB = GIFT_RES_PREFIX + "gift_love_bg";
        string labelGB = "Lang/lianai_text";

        picGBBgInfo = ResInfoMgr.i.GetPic(bgGB);
        picGBTitleInfo = ResInfoMgr.i.GetPic(labelGB);

        guiGBBg = Tool.BldGuiTt(picGBBg, this, bgGB);

        guiGBTitle = GameUtils.GetGUITextBtnMat(base.transform, "guiGBTitle", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.LABELLOVE);
        
		{
			this.txtMsg = GameUtils.GetGUIText(base.transform, "txtMsg", CustomColor.COLOR_ORG, TextAnchor.MiddleCenter);
			this.txtGameMoney = GameUtils.GetGUIText(base.transform, "txtGameMoney", CustomColor.COLOR_ORG, TextAnchor.MiddleLeft);
			this.txtRMBMoney = GameUtils.GetGUIText(base.transform, "txtRMBMoney", CustomColor.COLOR_ORG, TextAnchor.MiddleLeft);
			this.txtFriendName = GameUtils.GetGUIText(base.transform, "txtFriendName", CustomColor.COLOR_ORG, TextAnchor.MiddleCenter);
			this.txtFriendLevel = GameUtils.GetGUIText(base.transform, "txtFriendLevel", CustomColor.COLOR_ORG, TextAnchor.MiddleCenter);
			this.txtRecItemName = GameUtils.GetGUIText(base.transform, "txtRecItemName", CustomColor.COLOR_ORG, TextAnchor.MiddleCenter);
		}

        // Assigns draw depths from Cons.giftDepth to the panel's elements in list order. A new
        // element must be added to one of these two lists to get a depth.
        Tool.DepthComp(Cons.giftDepth, new GUIElement[]{
            guiBgTop,
            guiBgMid,
            guiBgBtm,
            guiBgMoney, guiBgGameMoney, guiBgRMBMoney,
            txtGameMoney, txtRMBMoney,
            guiBgGift,
            guiBtnSend, m_btnSendText,
            guiBgFriend, txtFriendName, txtFriendLevel, guiFriendHead,
            guiBtnThks, m_btnThankText,
            guiBtnBackSend, m_btnBackSendText,
            txtRecItemName,
            guiBtnAddFriend,
            guiBtnBack,m_btnBackText,
            guiBtnShare,
            m_btnShareText,
            guiGiftImg,
            guiBgChat,txtMsg,
            guiBtnThksSend,m_btnThksSendText,
            guiBtnThksClose,m_btnThksCloseText,
			guiBtnSendGift,m_btnSendGiftText,
			// Finish
            guiBgFinishTop,
            guiBgFinishMid,
            guiBgFinishBtm,
            guiBgFinishImg,
            guiBtnFinishClose,
            m_btnCloseText,
            guiFinishTitle,
            //Give thanks box
            guiBtnAccept,m_btnAcceptText,
            guiBtnRefuse,m_btnRefuseText,
            // 动画背景
            guiGBBg, guiGBTitle,
            guiBtnRecClose,
            guiBtnThksTopClose,
            guiBtnVisit, m_btnVisitText });

        // The full-screen background, the right-hand strip and the send-page close button take
        // their depth from Cons.giftBgDepth instead.
        Tool.DepthComp(Cons.giftBgDepth, new GUIElement[]{
            guiBgGround1, 
            guiBgGround2, 
            guiBgGround3, 
            guiBgGround4, 
            guiBgGround5, 
            guiBgClose, 
            guiBtnSendClose });

        // The panel starts closed. IsAct = false hides everything built above and resets the
        // shared state before ShowUI opens the requested page, if there is one.
        this.type = 0;
        this.isOnGUI = false;

        sending = false;

		IsAct = false;

        // Parameters that OpenUI stored before the level load. They are removed after use so the
        // stored page is shown only once.
        ShowUI(BaseUI.pVals[GIFT_UI]);
        BaseUI.pVals.Remove(GIFT_UI);
	}
	#endregion
	#region Application loop / Event functions
	/// <summary>
	/// Draws the native text field only while isOnGUI is true and the page has a message to edit.
	/// The received-gift page never edits.
	/// </summary>
	public void OnGUI()
	{
		if (!this.isOnGUI) { return; }

		switch (this.type)
		{
		case TYPE_SHOW_SEND_UI:
		case TYPE_SHOW_THKS_UI: 
		case TYPE_SHOW_SEND_INTER_UI:
		case TYPE_SHOW_EMAIL:
			Native.i.GuiTxSetting();
			// The field reads and writes giftData.msg directly under the control name GiftUI.msg,
			// inside msgRect, capped at wordLen characters.
			giftData.msg = Native.i.NameField("GiftUI.msg", this.msgRect, giftData.msg, false, this.wordLen);
			// On the first focus after a page opens, the default text is cleared once and the
			// keyboard buffer is emptied. firstFocus then stays set until ShowSendUI, ShowThksUI
			// or a close resets it. The message page opened with state 2 sets it in advance, so
			// its text is kept.
			if(!firstFocus && Native.i.IsFieldFocus("GiftUI.msg"))
			{
				firstFocus = true;
				giftData.msg = string.Empty;
				Native.i.ClearKb();
			}
			break;
		}
	}
	#endregion
    #region 显示和隐藏
    private void InitGiftUI()
    {
        
    }

    /// <summary>
    /// Lays out the frame that every page shares, using the four anchors. The middle piece is
    /// stretched to fill the gap. For example, with initTopY 640, initBtmY 0, a top piece 100 high
    /// and a bottom piece 80 high, the middle is 640 - 0 - 80 - 100 = 460 high. The chat frame
    /// hangs just under the top piece.
    /// </summary>
    private void ShowBgUI()
    {
		Tool.GuiEHV(this.guiBgTop, this.initX, this.initTopY - this.bgTopResInfo.v);
        
        Tool.GuiEHV(this.guiBgMid, this.initX, this.initBtmY + this.bgBtmResInfo.v);
        Tool.GuiTtV(this.guiBgMid, this.initTopY - this.initBtmY - this.bgBtmResInfo.v - this.bgTopResInfo.v);
        Tool.GuiEHV(this.guiBgBtm, this.initX, this.initBtmY);

		Tool.GuiEHV(this.guiBgChat, this.midX - this.bgChatResInfo.h / 2, this.initTopY - this.bgTopResInfo.v - this.bgChatResInfo.v+10);
		// msgRect is meant for OnGUI, whose y runs downward, so the frame's upward y is subtracted
		// from 640. The insets of 90 and 175 in x and 80 in height keep the field inside the chat
		// frame.
		this.msgRect = Tool.PxRect(this.midX - this.bgChatResInfo.h / 2 + 90, 640 - (this.initTopY - this.bgTopResInfo.v+10)+5, this.bgChatResInfo.h - 175, this.bgChatResInfo.v - 80);
		// txtMsg sits over the middle of the same area the field uses.
		Tool.GuiEHV(this.txtMsg, this.midX + 3, this.initTopY - this.bgTopResInfo.v - (this.bgChatResInfo.v - 80) / 2 - 5+10);

        Tool.ActComp(true, new GUITexture[] {this.guiBgTop,
            this.guiBgMid,
            this.guiBgBtm,
            this.guiBgChat});
    }

    /// <summary>
    /// Send page, laid out from a fixed left edge of -45 with midX at the centre of the top piece.
    /// It hides everything first, then shows the money row at the bottom, the gift slot under the
    /// chat frame, the Send button, and the right-hand strip with its close button. The item stays
    /// empty until Choose is called.
    /// </summary>
    public void ShowSendUI(GiftData giftData, int showType)
    {
        this.giftData = giftData;

        this.initTopY = 640;
		this.initX = -45;
        this.midX = this.initX + this.bgTopResInfo.h / 2;
        this.initBtmY = 0;

        // Hides the previous page's elements. Every Show method except ShowSendSuccessUI starts
        // this way.
        this._Unact();

		this.firstFocus = false;
        
        this.ShowBgUI();

		DarkUi.i.Unact();

		Tool.GuiEHV(this.guiBgMoney, this.initX, this.initBtmY);
        float disOfMDM = 20;
		// The game-money icon is placed from the left edge and the other icon from midX, each an
		// eighth of the money row's width in and centred on that point. The amounts sit a quarter
		// of the row's width on either side of midX. disOfMDM shifts the game-money icon and
		// amount 20 to the right.
		Tool.GuiEHV(this.guiBgGameMoney, this.initX + this.bgMoneyResInfo.h/8 - this.bgGameMoneyResInfo.h / 2 + disOfMDM, this.initBtmY + this.bgMoneyResInfo.v / 2 - this.bgGameMoneyResInfo.v / 2);
		Tool.GuiEHV(this.guiBgRMBMoney, this.midX + this.bgMoneyResInfo.h/8  - this.bgRMBMoneyResInfo.h / 2, this.initBtmY + this.bgMoneyResInfo.v / 2 - this.bgRMBMoneyResInfo.v / 2);
		Tool.GuiEHV(this.txtGameMoney, this.midX - this.bgMoneyResInfo.h / 4 + disOfMDM, this.initBtmY + this.bgMoneyResInfo.v / 2);
		Tool.GuiEHV(this.txtRMBMoney, this.midX + this.bgMoneyResInfo.h/4 , this.initBtmY + this.bgMoneyResInfo.v / 2);

		Tool.GuiEHV(this.guiBgGift, this.midX - this.bgGiftResInfo.h / 2, this.initTopY - this.bgTopResInfo.v - this.bgChatResInfo.v - this.bgGiftResInfo.v + 40);
		Tool.GuiEHV(this.guiGiftImg, this.midX - 80, this.initTopY - this.bgTopResInfo.v - this.bgChatResInfo.v - this.bgGiftResInfo.v + 60);

		Tool.GuiEHV(this.guiBtnSend, this.midX - this.btnSendResInfo.h / 2, this.initBtmY + this.bgMoneyResInfo.v);
		Tool.GuiEHV(this.m_btnSendText, this.midX, this.initBtmY + this.bgMoneyResInfo.v + this.btnSendResInfo.v / 2);

		Tool.GuiEHV(this.guiBgClose, 960 - this.bgCloseResInfo.h -29, this.initTopY - this.bgCloseResInfo.v);
        Tool.GuiEHV(this.guiBtnSendClose, 960 - this.bgGround3ResInfo.h+5, this.initTopY - this.bgCloseResInfo.v/2 - 15);

		// The slot shows an empty texture until Choose sets an icon. MouseUp refuses to send while
		// giftData.itemId is empty.
		this.guiGiftImg.texture = DarkUi.i.noneTt;
        this.txtGameMoney.text = DataFactory.MyUserData.sGameMoney;
        this.txtRMBMoney.text = DataFactory.MyUserData.sRMBMoney;
		Tool.ActComp(true, new object[] {this.guiBgMoney,
			this.guiBgGameMoney,
			this.guiBgRMBMoney,
            this.txtGameMoney, this.txtRMBMoney,
			this.guiBgGift,
			this.guiGiftImg,
			this.guiBtnSend,
			this.m_btnSendText,
			this.guiBgClose,
			this.guiBgGround1,
			this.guiBgGround2,
			this.guiBgGround3,
			this.guiBgGround4,
			this.guiBgGround5,
			this.guiBtnSendClose});

		// Shares the receiver's id with GiftManager.i.tUserId.
		GiftManager.i.tUserId = this.giftData.fromUserId;

		this.type = showType;

		BagUi.i.typeIdx = 4;

		// The page starts in edit mode: HideTxtMsg hides the static copy and lets OnGUI draw the
		// field.
		HideTxtMsg(null);

        ConfirmUi.Act();

		// Writes the flag directly, so the IsAct setter and its InitGiftUI call do not run here.
		isAct = true;
    }

    /// <summary>
    /// Refreshes the money display.
    /// </summary>
    public void FreshMoney()
    {
        // The null checks cover calls made before Start has built the labels.
        if (this.txtGameMoney != null)
        {
            this.txtGameMoney.text = DataFactory.MyUserData.sGameMoney;
        }
        if (this.txtRMBMoney != null)
        {
            this.txtRMBMoney.text = DataFactory.MyUserData.sRMBMoney;
        }
    }

    /// <summary>
    /// Success box centred on Cons.hGameH and Cons.hGameV. Its height is the sum of the top,
    /// bottom, close-button and picture heights, and its top edge sits half of that above the
    /// centre. For example, heights of 60, 40, 50 and 200 give 350, a top at centre + 175, and a
    /// middle piece stretched to 350 - 60 - 40 = 250. It does not call _Unact, so the box appears
    /// over whatever is already shown.
    /// </summary>
    public void ShowSendSuccessUI()
    {
		float midX = Cons.hGameH;
		float midY = Cons.hGameV;

		float finishSendBgTopX = midX - this.bgFinishTopResInfo.h/2;
		float finishSendWidth = this.bgFinishTopResInfo.v + this.bgFinishBtmResInfo.v + this.btnFinishCloseResInfo.v + this.bgFinishImgResInfo.v;
		float finishSendBgTopY = midY + finishSendWidth/2;

		Tool.GuiEHV(this.guiBgFinishTop, finishSendBgTopX, finishSendBgTopY - this.bgFinishTopResInfo.v);
		Tool.GuiEHV(this.guiFinishTitle, finishSendBgTopX + this.bgFinishTopResInfo.h/2, finishSendBgTopY - this.bgFinishTopResInfo.v+5+picFinishTitleInfo.v/2);

		Tool.GuiEHV(this.guiBgFinishMid, finishSendBgTopX, finishSendBgTopY - finishSendWidth + this.bgFinishBtmResInfo.v);
		Tool.GuiTtV(this.guiBgFinishMid, finishSendWidth - bgFinishTopResInfo.v - bgFinishBtmResInfo.v);
		Tool.GuiEHV(this.guiBgFinishBtm, finishSendBgTopX, finishSendBgTopY - finishSendWidth);
		Tool.GuiEHV(this.guiBgFinishImg, finishSendBgTopX, finishSendBgTopY - this.bgFinishTopResInfo.v - this.bgFinishImgResInfo.v);
		Tool.GuiEHV(this.guiBtnFinishClose, midX - this.btnFinishCloseResInfo.h/2, finishSendBgTopY - finishSendWidth + this.bgFinishBtmResInfo.v);
		Tool.GuiEHV(this.m_btnCloseText, midX, finishSendBgTopY - finishSendWidth + this.bgFinishBtmResInfo.v + this.btnFinishCloseResInfo.v/2);

		Tool.ActComp(true, new object[]  {//Finish
			this.guiBgFinishTop,
			this.guiBgFinishMid,
			this.guiBgFinishBtm,
            this.guiBgFinishImg,
            this.guiBtnFinishClose,
            this.m_btnCloseText,
            this.guiFinishTitle});

		// Shows the message as static text, so OnGUI stops drawing the field under the box.
		ShowTxtMsg(this.giftData);

		isAct = true;
    }

	/// <summary>
	/// Takes the chosen item: it stores the id for sending and shows the item's icon in the gift
	/// slot.
	/// </summary>
	public void Choose(string itemId)
	{
		this.giftData.itemId = itemId;

        this.guiGiftImg.texture = Store.i.GetIconTt(itemId);
	}

	/// <summary>
	/// Received-gift page, centred with initX = (960 - top width) / 2 and midX = Cons.hGameH. A
	/// plain gift (isReq false) gets Thanks and Send back buttons. A request gets Accept and
	/// Refuse, a title picked by state, and a chat frame moved 40 lower. The item icon then sits
	/// left of centre and its name right of centre, with a Share button when share is true.
	/// </summary>
	public void ShowRecUI(GiftData giftData)
	{
        recGiftData = giftData;

        this.initTopY = 640;

        this.midX = Cons.hGameH;

        this.initX = (960 - this.bgTopResInfo.h) / 2;
        this.initBtmY = 0;

        this._Unact();

        this.ShowBgUI();

		DarkUi.i.darkDepth = 14999;

		this.InitFriendGUI(recGiftData);

		int disOfTwoBtn = 10;
        if (!recGiftData.isReq) { 

			Tool.GuiEHV(this.guiBtnThks, this.midX - disOfTwoBtn - this.btnThksResInfo.h, this.initBtmY + this.bgBtmResInfo.v-5);
			Tool.GuiEHV(this.m_btnThankText, this.midX - disOfTwoBtn - this.btnThksResInfo.h/2, this.initBtmY + this.bgBtmResInfo.v-5 + this.btnThksResInfo.v/2);

			Tool.GuiEHV(this.guiBtnBackSend, this.midX + disOfTwoBtn, this.initBtmY + this.bgBtmResInfo.v-5);
			Tool.GuiEHV(this.m_btnBackSendText, this.midX + disOfTwoBtn + this.btnSendResInfo.h / 3 * 2, this.initBtmY + this.bgBtmResInfo.v-5 + this.btnSendResInfo.v / 3 * 2);

			Tool.ActComp(true, new GUITexture[] {this.guiBtnThks,
				this.guiBtnBackSend});
			Tool.ActComp(true, new GUIText[] {this.m_btnThankText,
				this.m_btnBackSendText});
            
            Tool.ActComp(false, new GUITexture[] { //Give thanks box
                this.guiBtnAccept, this.guiBtnRefuse });
            Tool.ActComp(false, new object[] { //Give thanks box
                this.m_btnAcceptText, this.m_btnRefuseText,this.guiGBTitle,this.guiGBBg });
        }
        else
        {
            // Only states 10 and 11 set the title. Any other state keeps whatever text the title
            // last had.
            switch (recGiftData.state)
            {
                case 10:
                    this.guiGBTitle.text = LocalLang.UITxtConst.LABELLOVE;
                    break;
                case 11:
                    this.guiGBTitle.text = LocalLang.UITxtConst.BTNQIUHUN;
                    break;
            }
            // Moves the chat frame and txtMsg 40 lower than ShowBgUI placed them, to make room for
            // the title banner above. msgRect stays where ShowBgUI put it, and this page never
            // draws the field.
            float distance = 40;
            Tool.GuiEHV(this.guiBgChat, this.midX - this.bgChatResInfo.h / 2, this.initTopY - this.bgTopResInfo.v - this.bgChatResInfo.v-distance);
            Tool.GuiEHV(this.txtMsg, this.midX + 3, this.initTopY - this.bgTopResInfo.v - (this.bgChatResInfo.v - 80) / 2 - 5 - distance);

            Tool.GuiEHV(this.guiBtnAccept, this.midX - disOfTwoBtn - this.picBtnAcceptInfo.h, this.initBtmY + this.bgBtmResInfo.v - 5);
            Tool.GuiEHV(this.m_btnAcceptText, this.midX - disOfTwoBtn - this.picBtnAcceptInfo.h / 2, this.initBtmY + this.bgBtmResInfo.v - 5 + this.picBtnAcceptInfo.v / 2);

            Tool.GuiEHV(this.guiBtnRefuse, this.midX + disOfTwoBtn, this.initBtmY + this.bgBtmResInfo.v - 5);
            Tool.GuiEHV(this.m_btnRefuseText, this.midX + disOfTwoBtn + this.picBtnAcceptInfo.h/2, this.initBtmY + this.bgBtmResInfo.v - 5 + this.picBtnAcceptInfo.v / 2);

            Tool.GuiEHV(this.guiGBBg, this.midX - this.picGBBgInfo.h / 2, this.initTopY - this.bgTopResInfo.v-30);
            Tool.GuiEHV(this.guiGBTitle, this.midX, this.initTopY - this.bgTopResInfo.v - 30+picGBTitleInfo.v/2);

            Tool.ActComp(false, new GUITexture[] { //Give thanks box
			    this.guiBtnThks,
                this.guiBtnBackSend });
            Tool.ActComp(false, new GUIText[] { //Give thanks box
                this.m_btnThankText,
                this.m_btnBackSendText});

            Tool.ActComp(true, new GUITexture[] { //Give thanks box
                this.guiBtnAccept,this.guiBtnRefuse});

            Tool.ActComp(true, new object[] { //Give thanks box
                this.m_btnAcceptText,this.m_btnRefuseText,this.guiGBTitle,this.guiGBBg });
        }
        Tool.GuiEHV(this.guiBtnRecClose, this.initX + this.bgTopResInfo.h - this.btnRecCloseResInfo.h * 1.5f+5, this.initTopY - this.btnRecCloseResInfo.v + 5);

		// The icon's left edge is 80 + 80 + 10 = 170 left of centre, so the 160-wide icon ends 10
		// short of midX.
		Tool.GuiEHV(this.guiGiftImg, this.midX - 80-80-10, this.friendY - this.bgGiftResInfo.v + 100);

        // With sharing on, the item name moves up to leave room for the Share button below it.
        // Without sharing, the name sits 50 below the card's bottom.
        if (recGiftData.share)
        {
            Tool.GuiEHV(this.txtRecItemName, this.midX + 100, this.friendY - 10);

            Tool.GuiEHV(this.guiBtnShare, this.midX + 100 - this.btnShareResInfo.h/2, this.friendY - 60 - this.btnShareResInfo.v);
            Tool.GuiEHV(this.m_btnShareText, this.midX + 100, this.friendY - 60 - this.btnShareResInfo.v / 2);
        }
        else
        {
            Tool.GuiEHV(this.txtRecItemName, this.midX + 100, this.friendY - 50);
        }

		this.guiGiftImg.texture = Store.i.GetIconTt(recGiftData.itemId);
        this.txtRecItemName.text = Tool.BreakLine(ItemMgr.i[recGiftData.itemId].name, 16);
		Tool.ActComp(true, new object[] {this.guiBgFriend,
            this.txtFriendName, this.txtFriendLevel, this.guiFriendHead,
			this.guiBtnRecClose,
			this.guiGiftImg,
            this.txtRecItemName});

        Tool.ActComp(recGiftData.share, new GUITexture[] { this.guiBtnShare });
        Tool.ActComp(recGiftData.share, new GUIText[] { this.m_btnShareText });

        // In state 3, which SendMsg sets after a thanks reply, Thanks is hidden and Send back is
        // moved to the centre.
        switch (recGiftData.state)
        {
            case 3: // 感谢状态显示“返回”
                Tool.ActComp(false, new GUITexture[] { this.guiBtnThks});
                Tool.ActComp(false, new GUIText[] { this.m_btnThankText});
                Tool.GuiEH(this.guiBtnBackSend, this.midX - this.btnBackSendResInfo.h / 2); Tool.GuiEH(this.m_btnBackSendText, this.midX);
                break;
            default:
                break;
        }

        this.type = TYPE_SHOW_REC_UI;

        // The received message is read-only: ShowTxtMsg switches OnGUI's field off.
        this.ShowTxtMsg(recGiftData);

		isAct = true;
	}

	/// <summary>
	/// Builds the sender's card under the chat frame. If the sender is already a friend, the card
	/// is centred and Add friend is hidden. Otherwise the card shifts left by half the add button's
	/// width, so card and button stay centred together, and the button is shown. The name comes
	/// from the GiftData, the level from DataFactory and the head image from the HeadImgManager
	/// cache.
	/// </summary>
	private void InitFriendGUI(GiftData param)
	{
		float disOfHead = 45;
		this.friendY = this.initTopY - this.bgTopResInfo.v - this.bgChatResInfo.v - this.bgFriendResInfo.v+disOfHead;

		float disOfName = 170;

        if (ParkMgr.i.HasFrdByYxId(param.fromUserId))
        {
		    Tool.GuiEHV(this.guiBgFriend, this.midX - this.bgFriendResInfo.h / 2, this.friendY);
		    Tool.GuiEHV(this.guiBtnAddFriend, this.midX + this.bgFriendResInfo.h / 2, this.friendY);
		    Tool.GuiEHV(this.guiFriendHead, this.midX - this.bgFriendResInfo.h / 2 + 35, this.friendY + this.bgFriendResInfo.v / 2 - this.friendHeadBoyResInfo.v / 2 + disOfHead - 35);
		    Tool.GuiEHV(this.txtFriendName, this.midX - this.bgFriendResInfo.h / 2 + disOfName, this.friendY + 85);
		    Tool.GuiEHV(this.txtFriendLevel, this.midX - this.bgFriendResInfo.h / 2 + disOfName-20, this.friendY + 50);
		    Tool.GuiEHV(this.guiBtnVisit, this.midX - this.bgFriendResInfo.h / 2 + 70, this.friendY + 85);
		    Tool.GuiEHV(this.m_btnVisitText, this.midX - this.bgFriendResInfo.h / 2 + 70+this.btnSendResInfo.h/3, this.friendY + 85 + this.btnSendResInfo.v / 2 + 10);
		    Tool.ActComp(false, this.guiBtnAddFriend);
        }
        else
        {
            float disX = btnAddFriendResInfo.h / 2;
            Tool.GuiEHV(this.guiBgFriend, this.midX - this.bgFriendResInfo.h / 2-disX, this.friendY);
            Tool.GuiEHV(this.guiBtnAddFriend, this.midX + this.bgFriendResInfo.h / 2 - disX, this.friendY);
            Tool.GuiEHV(this.guiFriendHead, this.midX - this.bgFriendResInfo.h / 2 - disX + 35, this.friendY + this.bgFriendResInfo.v / 2 - this.friendHeadBoyResInfo.v / 2 + disOfHead - 35);
            Tool.GuiEHV(this.txtFriendName, this.midX - this.bgFriendResInfo.h / 2 - disX + disOfName, this.friendY + 85);
            Tool.GuiEHV(this.txtFriendLevel, this.midX - this.bgFriendResInfo.h / 2-disX + disOfName - 20, this.friendY + 50);
            Tool.ActComp(true, this.guiBtnAddFriend);

            Tool.GuiEHV(this.guiBtnVisit, this.midX - this.bgFriendResInfo.h / 2 - disX + 70, this.friendY + 85);
            Tool.GuiEHV(this.m_btnVisitText, this.midX - this.bgFriendResInfo.h / 2 - disX + 70 + this.btnSendResInfo.h / 3, this.friendY + 85 + this.btnSendResInfo.v / 2 + 10);
        }

        UserData userData = DataFactory.GetData<UserData>(param.fromUserId);
        this.txtFriendName.text = param.fromUserName;
        this.txtFriendLevel.text = userData.level.ToString();

        ImgData imgData = HeadImgManager.GetImgData(param.fromUserId);
        
        // No cached head image yet. The gender comes from the park user when one exists, otherwise
        // from UserData, and picks the default image. LoadHead then fetches the real one, and
        // UpdateHead swaps it in when it arrives.
        if (imgData.HeadTt == null)
        {
            bool isBoy = false;
            
            User u = ParkMgr.i.GetUser(param.fromUserId);
            if (u != null)
            {
                isBoy = u.uIsBoy;
            }
            else
            {
                isBoy = userData.IsBoy;
            }

            this.guiFriendHead.texture = isBoy ? this.friendHeadBoy : this.friendHeadGirl;
           
            HeadImgManager.LoadHead(param.fromUserId, 4);           
        }
    	else
		{
        	this.guiFriendHead.texture = imgData.HeadTt;
		}

		// Every head image, fetched or default, is sized to the dimensions of the boy default.
		Tool.GuiTtHV(this.guiFriendHead, this.friendHeadBoyResInfo.h, this.friendHeadBoyResInfo.v);

		Tool.ActComp(true, new GUITexture[] { this.guiBgFriend, this.guiFriendHead });
        Tool.ActComp(true, new GUIText[] { this.txtFriendName, this.txtFriendLevel});
        // Visit is placed but hidden. MouseDown shows it when any part of the card is pressed.
        Tool.ActComp(false, new object[] { this.guiBtnVisit, this.m_btnVisitText });
	}

    /// <summary>
    /// Callback for a loaded head image. It applies the image only while the received page or the
    /// thanks page shows this user's card, and only if the cache now holds a texture. Other pages
    /// and other users are ignored.
    /// </summary>
    public void UpdateHead(string userId)
    {
        bool ok = false;

        switch (this.type)
        {
            case TYPE_SHOW_REC_UI:
                if (this.recGiftData != null && userId == this.recGiftData.fromUserId)
                {
                    ok = true;
                }

                break;
            case TYPE_SHOW_THKS_UI:
                if (this.giftData != null && userId == this.giftData.fromUserId)
                {
                    ok = true;
                }
                
                break;
        }

        if (ok)
        {
            ImgData imgData = HeadImgManager.GetImgData(userId);
            if (imgData.HeadTt != null)
            {
                this.guiFriendHead.texture = imgData.HeadTt;
            }
        }
    }

    /// <summary>
    /// Loader callback. On a WWW error nothing is stored. Otherwise the image goes into that user's
    /// cache entry, but it is put on the card only if it belongs to the received gift's sender.
    /// </summary>
    private void AddFriendHeadImg(WWW www, object param)
    {
        if (!CommonUtils.IsEmpty(www.error))
        {
            return;
        }
        
        string uId = (string)param;       
        ImgData imgData = HeadImgManager.GetImgData(uId);
        GameUtils.GetImgToData(imgData, www);
		
		if (uId != this.recGiftData.fromUserId)
		{
            return;
        }

        this.guiFriendHead.texture = imgData.HeadTt;
		Tool.GuiTtHV(this.guiFriendHead, this.friendHeadBoyResInfo.h, this.friendHeadBoyResInfo.v);
    }

    /// <summary>
    /// The thanks and message pages share a frame 500 high centred on Cons.hGameV. type is set
    /// first because the switch below reads it. All action buttons are hidden, then the ones for
    /// this type and giftData.state are placed and shown. Any other combination leaves only the top
    /// close button.
    /// </summary>
    public void ShowThksUI(GiftData giftData, int showType)
    {
        this.type = showType;
        
        this.giftData = giftData;

        // The top is at centre + 250 and the bottom at centre - 250. ShowBgUI stretches the middle
        // piece between them.
        this.initTopY = Cons.hGameV + 250;

		this.midX = Cons.hGameH;
        this.initX = this.midX - this.bgTopResInfo.h / 2;
        this.initBtmY = Cons.hGameV - 250;

        this._Unact();

		this.firstFocus = false;
        
        this.ShowBgUI();

        DarkUi.i.darkDepth = 14999;

        Tool.GuiEHV(this.guiBtnThksTopClose, this.initX + this.bgTopResInfo.h - this.btnRecCloseResInfo.h - 20, this.initTopY - this.btnRecCloseResInfo.v+10);

        this.InitFriendGUI(this.giftData);

		float disOfTwoBtn = 30;
			Tool.ActComp(true, this.guiBtnThksTopClose);
			Tool.ActComp(false, new GUITexture[] { //赠送交互区域
				this.guiBtnBack,
				this.guiBtnThksSend,
				this.guiBtnThksClose,
				this.guiBtnSendGift,
                this.guiBtnAccept, this.guiBtnRefuse});
			Tool.ActComp(false, new GUIText[] { //赠送交互文字
				this.m_btnBackText,
				this.m_btnThksSendText,
				this.m_btnThksCloseText,
				this.m_btnSendGiftText,
                this.m_btnAcceptText,this.m_btnRefuseText});

		switch (this.type)
		{
		case TYPE_SHOW_EMAIL:
			switch (this.giftData.state)
			{
			case 1:
				ShowEmailBtns();
				break;
			// Presetting firstFocus stops OnGUI from clearing the given text on the first focus.
			case 2:
				this.firstFocus = true;
				ShowEmailBtns();
				break;
			}
			break;
		case TYPE_SHOW_THKS_UI: // 感谢状态
			switch (this.giftData.state)
			{
				// Reply being written: default thanks text, Back and Send buttons, and edit mode.
				case 2:
					this.giftData.msg = LocalLang.CommConst.GIFT_THKS_DFT_MSG;

					Tool.GuiEHV(this.guiBtnBack, this.midX - disOfTwoBtn - this.btnBackResInfo.h, this.initBtmY + this.bgBtmResInfo.v);
					Tool.GuiEHV(this.m_btnBackText,this.midX - disOfTwoBtn -this.btnBackResInfo.h/2, this.initBtmY + this.bgBtmResInfo.v + this.btnBackResInfo.v/2);
					
					Tool.GuiEHV(this.guiBtnThksSend, this.midX + disOfTwoBtn, this.initBtmY + this.bgBtmResInfo.v);
					Tool.GuiEHV(this.m_btnThksSendText, this.midX + disOfTwoBtn+this.btnBackResInfo.h/2, this.initBtmY + this.bgBtmResInfo.v + this.btnBackResInfo.v/2);

					Tool.ActComp(true, new GUITexture[] { // gift msg box
						this.guiBtnBack,
						this.guiBtnThksSend});

					Tool.ActComp(true, new GUIText[] { // gift msg box
						this.m_btnBackText,
						this.m_btnThksSendText});

					HideTxtMsg(null);
					break;
				// States 7 and 8 show the message read-only with a single centred Close button.
				case 7:
				case 8:
					Tool.GuiEHV(this.guiBtnThksClose, this.midX- this.btnFinishCloseResInfo.h/2, this.initBtmY+this.bgBtmResInfo.v);
					Tool.GuiEHV(this.m_btnThksCloseText,this.midX, this.initBtmY+this.bgBtmResInfo.v+this.btnFinishCloseResInfo.v/2);
				
					Tool.ActComp(true, new GUITexture[] {
						this.guiBtnThksClose});

					Tool.ActComp(true, new GUIText[] {
						this.m_btnThksCloseText});

					ShowTxtMsg(this.giftData);
					break;
				// Any other state shows the message read-only with Close and Send gift, placed 10
				// on either side of centre instead of 30.
				default:
					disOfTwoBtn = 10;
					Tool.GuiEHV(this.guiBtnThksClose, this.midX- disOfTwoBtn - this.btnFinishCloseResInfo.h, this.initBtmY+this.bgBtmResInfo.v);
					Tool.GuiEHV(this.m_btnThksCloseText,this.midX- disOfTwoBtn - this.btnFinishCloseResInfo.h/2, this.initBtmY+this.bgBtmResInfo.v+this.btnFinishCloseResInfo.v/2);
					
					Tool.GuiEHV(this.guiBtnSendGift, this.midX + disOfTwoBtn, this.initBtmY+this.bgBtmResInfo.v);
					Tool.GuiEHV(this.m_btnSendGiftText,this.midX+ disOfTwoBtn + this.btnSendResInfo.h/2+40, this.initBtmY+this.bgBtmResInfo.v+this.btnSendResInfo.v/2);

					Tool.ActComp(true, new GUITexture[] { // gift msg box
						this.guiBtnThksClose, 
						this.guiBtnSendGift});

					Tool.ActComp(true, new GUIText[] { // gift msg box
						this.m_btnThksCloseText, 
						this.m_btnSendGiftText});

					ShowTxtMsg(this.giftData);
					break;
			}
			break;
		}

		isAct = true;
    }
	/// <summary>
	/// A single centred send button for the message page, with the page in edit mode.
	/// </summary>
	private void ShowEmailBtns()
	{

		Tool.GuiEHV(this.guiBtnThksSend, this.midX - this.btnSendResInfo.h / 2, this.initBtmY + this.bgBtmResInfo.v);
		Tool.GuiEHV(this.m_btnThksSendText ,this.midX, this.initBtmY + this.bgBtmResInfo.v + this.btnSendResInfo.v / 2);

		Tool.ActComp(true, new GUITexture[] { // gift msg box
			this.guiBtnThksSend});
		Tool.ActComp(true, new GUIText[] { // gift msg box
			this.m_btnThksSendText});
		
		HideTxtMsg(null);


	}
	#endregion

    #region Button(GUI) Events
    /// <summary>
    /// Visual feedback only: swaps in the pressed texture of whichever button or label was hit.
    /// Pressing a part of the friend card shows the Visit button.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        // 送出画面need change tex when clicked
        base.MouseDown(guiE, posi);

        if (guiE == this.guiBtnSend
			||guiE == this.m_btnSendText)
        {
            this.guiBtnSend.texture = this.btnSendDown;
        }
        else if (guiE == this.guiBtnSendClose)
        {
            this.guiBtnSendClose.texture = this.btnTopCloseDown;
        }
        else if (guiE == this.guiBtnBackSend
			|| guiE == this.m_btnBackSendText)
        {
            this.guiBtnBackSend.texture = this.btnBackSendDown;
        }
        else if (guiE == this.guiBtnThks
			|| guiE == this.m_btnThankText)
        {
            this.guiBtnThks.texture = this.btnThksDown;
        }
        else if (guiE == this.guiBtnBack
			|| guiE == this.m_btnBackText)
        {
            this.guiBtnBack.texture = this.btnBackDown;
        }
        else if (guiE == this.guiBtnThksSend
			|| guiE == this.m_btnThksSendText)
        {
            this.guiBtnThksSend.texture = this.btnSendDown;
        }
        else if (guiE == this.guiBtnAddFriend)
        {
            this.guiBtnAddFriend.texture = this.btnAddFriendDown;
        }
		else if (guiE == this.guiBtnFinishClose
			|| guiE == this.m_btnCloseText)
        {
			this.guiBtnFinishClose.texture = this.btnFinishCloseDown;
        }
		else if (guiE == this.guiBtnRecClose)
        {
            this.guiBtnRecClose.texture = this.btnTopCloseDown;
        }
		else if (guiE == this.guiBtnAddFriend)
        {
            this.guiBtnAddFriend.texture = this.btnAddFriendDown;
        }
		else if (guiE == this.guiBtnThksClose
			|| guiE == this.m_btnThksCloseText)
        {
            this.guiBtnThksClose.texture = this.btnFinishCloseDown;
        }
        else if (guiE == this.guiBtnThksTopClose)
        {
            this.guiBtnThksTopClose.texture = this.btnTopCloseDown;
        } 
        else if (guiE == this.guiBtnShare
            || guiE == this.m_btnShareText)
        {
            this.guiBtnShare.texture = this.btnShareDown;
        }
        else if (guiE == this.guiBtnSendGift
    		|| guiE == this.m_btnSendGiftText)// gift msg box
        {
            this.guiBtnSendGift.texture = this.picBtnSendGiftDown;
        }
		else if (guiE == this.guiBtnVisit
			|| guiE == this.m_btnVisitText)
		{
			this.guiBtnVisit.texture = this.picVisitDown;
		}
		else if (guiE == this.guiBgFriend
			|| guiE == this.guiBtnAddFriend
			|| guiE == this.guiFriendHead
			|| guiE == this.txtFriendName
			|| guiE == this.txtFriendLevel)
		{
			Tool.ActComp(true, new object[] { this.guiBtnVisit, this.m_btnVisitText });
		}
    }

    /// <summary>
    /// Acts on release. It restores the normal texture and then runs the action for that element.
    /// Actions that need a yes or no go through MsgConfirmUI with HideTxtMsg as the cancel
    /// callback, so cancelling returns to editing.
    /// </summary>
    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        base.MouseUp(guiE, posi);
		if (guiE == this.guiBtnSend
			|| guiE == this.m_btnSendText)
        {
            this.guiBtnSend.texture = this.btnSend;

            // Ignored once SendGift has run, until ShowUI opens a page again.
            if (sending) { return; }

			// Switches to static text before any dialog opens, so the native field is not drawn
			// over the dialog.
			ShowTxtMsg(giftData);

            if (CommonUtils.IsEmpty(giftData.itemId))
            {
                // No item chosen: an alert whose OK returns to edit mode.
                MsgConfirmUI.i.Alert(false, new OkFunction(this.HideTxtMsg), null, "10041");
            }
            else
            {
				switch (type)
				{
				case TYPE_SHOW_SEND_INTER_UI:
					// Courtship sends use a different confirmation text when the target's game
					// data has a blDogId above 0.
					string confirmStrId = "10040";
					if (interData != null)
					{
						GameData tGameData = DataFactory.GetGameData(interData.targetUserId, interData.tDogId);

						if (tGameData.blDogId > 0)
						{
							confirmStrId = "10246";
						}
					}

					// OK calls SendGift with giftData. The item name and the receiver's name fill
					// in the text.
					MsgConfirmUI.i.Alert(true, new OkFunction(SendGift), giftData, new CancelFunction(HideTxtMsg), null, confirmStrId, new string[] { ItemMgr.i[giftData.itemId].name, giftData.fromUserName });
					break;
				default:
					MsgConfirmUI.i.Alert(true, new OkFunction(SendGift), giftData, new CancelFunction(HideTxtMsg), null, "10040", new string[] { ItemMgr.i[giftData.itemId].name, giftData.fromUserName });
					break;
				}
            }
        }
		else if (guiE == this.guiBtnSendClose)
        {
			this.guiBtnSendClose.texture = this.btnTopClose; 

            // States 0, 1 and 6 close the panel. Any other state, such as one carried over by the
            // clone that Send back makes, returns to ShowRecUI with recGiftData. BagUi is closed
            // in both cases.
            switch (giftData.state)
            {
                // 0状态为主动单方送出
                case 0:
				// 1状态为交互送出
				case 1:
				// 6状态为已送出 但没有firend
				case 6:
					IsAct = false;
					break;
				default:
					ShowRecUI(this.recGiftData);
					break;
            }

			BagUi.i.isAct = false;
        }
		else if (guiE == this.guiBtnBackSend 
			|| guiE == this.m_btnBackSendText)
        {
            this.guiBtnBackSend.texture = this.btnBackSend;

			// Works on a clone so recGiftData stays intact for the way back. The message and the
			// item are reset for a new gift.
			this.giftData = this.recGiftData.Clone();
			this.giftData.msg = LocalLang.CommConst.GIFT_SEND_DFT_MSG;
			this.giftData.itemId = null;

            ShowSendUI(this.giftData, TYPE_SHOW_SEND_UI);
        }
        else if (guiE == this.guiBtnThks 
			|| guiE == this.m_btnThankText)
        {
            this.guiBtnThks.texture = this.btnThks;

			// The thanks page also gets a clone, and its state picks the buttons in ShowThksUI.
			this.giftData = this.recGiftData.Clone();

            ShowThksUI(this.giftData, TYPE_SHOW_THKS_UI);
        }
        else if (guiE == this.guiBtnBack 
			|| guiE == this.m_btnBackText)
        {
            this.guiBtnBack.texture = this.btnBack;

            ShowRecUI(this.recGiftData);
        }
        else if (guiE == this.guiBtnThksSend 
			|| guiE == this.m_btnThksSendText)
        {
			this.guiBtnThksSend.texture = this.btnSend;
        
			ShowTxtMsg(this.giftData);

			switch (this.type)
			{
			case TYPE_SHOW_EMAIL:
				// Message page: sending is refused when EmailMng already holds EAMIL_MAX_CNT
				// messages, and the alert names you in your own room or the visited user
				// elsewhere. The WEB_QQ platform sends the Base64 text at once with the platform's
				// openid, openkey, pf and pfkey. Other platforms confirm first and then call
				// SendEmailMsg.
				if (EmailMng.i.allCnt >= Constants.EAMIL_MAX_CNT)
				{
					string myName = LocalLang.CommConst.STR_YOU;
					if (!Global.i.IsMyRoom)
					{
						myName = DataFactory.GetData<UserData>(DataFactory.VisitUserId).NickName;
					}
					MsgConfirmUI.i.Alert("10092",new string[]{myName});
					return;
				}
				if (Native.i.myPlat == MyPlat.WEB_QQ)
				{
					GameUtils.SendMsg("qq","1"
					                  ,"content",CommonUtils.Base64Encode(this.giftData.msg)
					                  ,"msgtype","sendemail"
					                  ,"openid",QQPlatform.GetInstance().openid
					                  ,"openkey",QQPlatform.GetInstance().openkey
					                  ,"pf",QQPlatform.GetInstance().pf
					                  ,"pfkey",QQPlatform.GetInstance().pfkey);
				}
				else
				{
					MsgConfirmUI.i.Alert(true, new OkFunction(this.SendEmailMsg), this.giftData, new CancelFunction(HideTxtMsg), null, "10045", new string[] { LocalLang.CommConst.GIFT_EMAIL_TITLE});
				}
				break;
			case TYPE_SHOW_THKS_UI:
				// Thanks reply: OK calls SendThksMsg with giftData.
				MsgConfirmUI.i.Alert(true, new OkFunction(this.SendThksMsg), this.giftData, new CancelFunction(HideTxtMsg), null, "10045", new string[] { LocalLang.CommConst.GIFT_THKS_TITLE});
				break;
			}
        }
        else if (guiE == this.guiBtnAddFriend)
        {
            this.guiBtnAddFriend.texture = this.btnAddFriend;

			// At the friend limit, only a tip is shown and the button stays. Otherwise the button
			// is hidden at once, so the request goes out once, and the sender of the current
			// page's gift is asked to become a friend.
			if (ParkMgr.i.GetAllFriendCount() >= ParkMgr.MaxFriendCount)
			{
				TipDlg.i.AlertMsg(string.Format(LocalLang.FRIEND_COUNT_REACH_MAX, ParkMgr.MaxFriendCount));
				
				return;
			}

			Tool.ActComp(false, this.guiBtnAddFriend);

            switch (this.type)
            {
				case TYPE_SHOW_THKS_UI:
				case TYPE_SHOW_EMAIL:
					if (this.giftData != null)
					{
						ParkMgr.i.BeFrd(this.giftData.fromUserId);
					}
					break;
				case TYPE_SHOW_REC_UI:
					if (this.recGiftData != null)
					{
						ParkMgr.i.BeFrd(this.recGiftData.fromUserId);
					}
					break;
            }
        } 
		else if (guiE == this.guiBtnFinishClose
			|| guiE == this.m_btnCloseText)
        {
			this.guiBtnFinishClose.texture = this.btnFinishClose;
			IsAct = false;
			BagUi.i.isAct = false;
        }
		else if (guiE == guiBtnRecClose)
        {
            this.guiBtnRecClose.texture = this.btnTopClose;
            IsAct = false;
        }
        else if (guiE == this.guiBtnThksClose
			|| guiE == this.m_btnThksCloseText)
        {
            this.guiBtnThksClose.texture = this.btnFinishClose;

            IsAct = false;
        }
        else if (guiE == this.guiBtnThksTopClose)
        {
            this.guiBtnThksTopClose.texture = this.btnTopClose; 

			// The message page closes outright. On other pages, state 5 closes, state 2 returns to
			// the received gift, and any other state leaves the page as it is.
			switch (this.type)
			{
			case TYPE_SHOW_EMAIL:
				IsAct = false;
				break;
			default:
				switch (giftData.state)
				{
					case 5: // Close
						IsAct = false;
						break;
					case 2: // 返回recgift
						ShowRecUI(this.recGiftData);
						break;
				}
				break;
			}
        }
        else if (guiE == this.guiBtnShare
            || guiE == this.m_btnShareText)
        {
            guiBtnShare.texture = btnShare;


            // Share is hidden after the first press, so each showing of the page publishes one
            // feed. The feed carries your nickname, the item name and the item id.
            Tool.ActComp(false, new GUITexture[] { this.guiBtnShare });
            Tool.ActComp(false, new GUIText[] { this.m_btnShareText });

            string[] tmpExtra = new string[] { DataFactory.MyUserData.NickName, ItemMgr.i[recGiftData.itemId].name, recGiftData.itemId };
            IPlatform.IPlat.PublishFeed("get_gift", tmpExtra);

        }
        else if (guiE == this.guiBtnSendGift
			|| guiE == this.m_btnSendGiftText)// gift msg box
        {
            this.guiBtnSendGift.texture = this.picBtnSendGift;

            // A new gift for the same user with state 0, so the close button on the send page will
            // close the panel.
            GiftData sendGift = new GiftData();
            sendGift.fromUserId = this.giftData.fromUserId;
            sendGift.fromUserName = this.giftData.fromUserName;
            sendGift.state = 0;
            sendGift.msg = LocalLang.CommConst.GIFT_SEND_DFT_MSG;

            ShowSendUI(sendGift, TYPE_SHOW_SEND_UI);
        }
		else if (guiE == this.guiBtnVisit
			|| guiE == this.m_btnVisitText)
		{
			this.guiBtnVisit.texture = this.picVisit;
			// Visit takes the user from the page: the sender of the thanks gift or the sender of
			// the received gift. With an id, it visits that user and closes the news screen. The
			// gift panel closes in every case.
			string userId = null;
			switch (type)
			{
			case TYPE_SHOW_THKS_UI:
				if (giftData != null)
				{
					userId = giftData.fromUserId;
				}
				break;
			case TYPE_SHOW_REC_UI:
				if (recGiftData != null)
				{
					userId = recGiftData.fromUserId;
				}
				break;
			}
			if (!CommonUtils.IsEmpty(userId))
			{
				ParkMgr.i.VisitUser(userId);
                if (NewsUI.i != null && NewsUI.i.IsAct)
                {
                    NewsUI.i.IsAct = false;
                }
			}
			IsAct = false;

		}
        else if (guiE == this.guiBtnAccept
            || guiE == this.m_btnAcceptText)// gift msg box
        {
            // Index 1 of GetDogIdArr is paired with your user id and index 0 with the sender's,
            // the same order Refuse passes to GetInterData. If the pair is already accepted, an
            // alert names it and nothing is sent.
            int[] dogIdArr = recGiftData.GetDogIdArr();
            if (InterMng.Instance.IsAccept(dogIdArr[1], recGiftData.fromUserId, dogIdArr[0]))
            {
                MsgConfirmUI.i.Alert("10106", new string[]{InterMng.Instance.GetAcceptName(dogIdArr[1], recGiftData.fromUserId, dogIdArr[0])});
                return;
            }
            
            MsgConfirmUI.i.Alert(true, new OkFunction(Accept), recGiftData, null, null, "10093", new string[] { LocalLang.CommConst.STR_ACCEPT, recGiftData.fromUserName});
        }
        else if (guiE == this.guiBtnRefuse
            || guiE == this.m_btnRefuseText)// gift msg box
        {
            // Refuse only needs confirmation; there is no check for an earlier accept.
            MsgConfirmUI.i.Alert(true, new OkFunction(Refuse), recGiftData, null, null, "10093", new string[] { LocalLang.CommConst.STR_REFUSE, recGiftData.fromUserName });
        }
    }
    #endregion
    #region Function detail
	/// <summary>
	/// Accept
    /// </summary>
	private void Accept(object param)
	{
		// Confirmed accept: sends command 6 with the gift uuid, the sender and both dog ids, then
		// closes the panel and refreshes the news screen with 5.
		GiftData data = (GiftData)param;

        int[] dogIdArr = data.GetDogIdArr();

        GiftManager.i.SendMsg("6", "uuid", data.giftUUID, "u", data.fromUserId, "di", dogIdArr[1], "tdi", dogIdArr[0]);

		this.IsAct = false;

        NewsUI.FreshNewUI(5);
	}

	/// <summary>
	/// Refuse
    /// </summary>
	private void Refuse(object param)
    {
		// Confirmed refusal: rolls back the local interaction record and sends command 7 with only
		// the uuid. The rollback undoes the opt changes made by SendGift: 2 or 3 becomes 1, 5 or 6
		// becomes 4, and any other opt is left alone.
		GiftData data = (GiftData)param;

        int[] dogIdArr = data.GetDogIdArr();

        InterData interData = InterMng.Instance.GetInterData(DataFactory.MyUserId, dogIdArr[1], data.fromUserId, dogIdArr[0]);

        switch (interData.opt)
        {
            case "2":
            case "3":
                interData.opt = "1";
                break;
            case "5":
            case "6":
                interData.opt = "4";
                break;
        }

        GiftManager.i.SendMsg("7", "uuid", data.giftUUID);

		this.IsAct = false;

        NewsUI.FreshNewUI(5);
	}

	/// <summary>
	/// Sends the message.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cmd">Command.</param>
	private void SendMsg(GiftData data, string cmd)
	{
        // Builds the gift command as JSON with m = g and cmd. Command 4 also sets recGiftData to
        // state 3 and adds the uuid and the Base64 item name. Commands 6, 7 and 8 add only the
        // uuid. Every other command, and 4 as well, adds the receiver u, the item i and the
        // message sm. For example, command 2 from SendGift yields m, cmd, u, i and sm.
        bool isNeedId = true;
        JSONObject jsonObj = new JSONObject();
        jsonObj.Add("m", "g");
        jsonObj.Add("cmd", cmd);
        switch (cmd)
        {
            case "4":
                if (null != recGiftData)
                {
                    // State 3 makes ShowRecUI hide Thanks the next time this gift is shown.
                    this.recGiftData.state = 3;
                }

                jsonObj.Add("uuid", data.giftUUID);
                jsonObj.Add("in", CommonUtils.Base64Encode(ItemMgr.i[data.itemId].name));
                break;
            case "2":
                break;
            case "6":
            case "7":
            case "8":
                jsonObj.Add("uuid", data.giftUUID);

                isNeedId = false;
                break;
        }

        if (isNeedId)
        {
            jsonObj.Add("u", data.fromUserId);
            jsonObj.Add("i", data.itemId);
            // The typed text is sent only if the field was focused. Otherwise the fixed
            // STR_NOTHING text is sent.
            if (this.firstFocus)
            {
                jsonObj.Add("sm", CommonUtils.Base64Encode(data.msg));
            }
            else
            {
                jsonObj.Add("sm", CommonUtils.Base64Encode(LocalLang.CommConst.STR_NOTHING));
            }
        }

		GameUtils.SendMsg(jsonObj);
	}
	/// <summary>
	/// Sends the Email message.
	/// </summary>
    public void SendEmailMsg(object param)
	{
		// In your own room, the message goes to yourself. While visiting, the visited user is the
		// recipient and TaskExecute(26, 1) runs.
		string userId = DataFactory.MyUserId;
		GiftData data = (GiftData)param;

		if(!Global.i.IsMyRoom)
		{
			userId = DataFactory.VisitUserId;
			TaskManager.TaskExecute(26,1);
		}

		string nickName = DataFactory.GetData<UserData>(DataFactory.MyUserId).NickName;

		MsgData msgData = new MsgData();
		msgData.uuid = string.Empty;
		msgData.UserId = userId;
		msgData.fromId = DataFactory.MyUserId;
		msgData.MsgId = "10091";
		msgData.fromName = nickName;

		// The local copy's text is the 10104 template filled with your nickname, followed by the
		// typed message, and it is stamped with the current time. It is added to EmailMng before
		// the request is sent.
		msgData.SetParamValues(MsgManager.GetMsgContent("10104", new string[]{nickName})+data.msg);
		msgData.DateCreate = CommonUtils.GetFormatDate(System.DateTime.Now, "HH:mm:ss");
		EmailMng.i.AddNewMsg(userId,msgData);
		// The request carries the recipient, the Base64 message and EmailMng's start time for that
		// recipient.
		EmailMng.i.SendMsg("2",
				"tu",userId,
				"em", CommonUtils.Base64Encode(data.msg),
				"st",EmailMng.i.GetStartTime(userId));

        IsAct = false;
	}
	/// <summary>
	/// Sends the thanks message.
	/// </summary>
	/// <param name="param">Parameter.</param>
    private void SendThksMsg(object param)
    {
		// Thanks reply: command 4 through SendMsg, then the panel closes.
		GiftData data = (GiftData)param;

        SendMsg(data, "4");

        IsAct = false;
    }

	/// <summary>
	/// Sends the Gift
	/// </summary>
	/// <param name="param">Parameter.</param>
    private void SendGift(object param)
    {
        // Locks the Send button; only ShowUI releases the lock.
        this.sending = true;

        // friend id 
		GiftData data = (GiftData)param;
		
		// Courtship sends go through GiftManager with command 10 or 11 and move interData.opt
		// forward. Plain sends use SendMsg with command 2. Both run TaskExecute(27, 1). Unlike the
		// other OK callbacks, this one does not close the panel itself.
		switch (this.type)
		{
		case TYPE_SHOW_SEND_INTER_UI:
            TaskManager.TaskExecute(27, 1);
            
            string commandNo = "10";

            // opt transitions: from 1 with the same sex, opt becomes 5 if isMy and 6 otherwise,
            // and the command is 11. From 1 with different sexes, opt becomes 2 or 3, the command
            // stays 10 and task 33 runs. From 4, opt becomes 5 or 6 with command 11. Any other opt
            // is left unchanged and command 10 is sent.
            switch (interData.opt)
            {
                case "1":
                    if (interData.SameSex)
                    {
                        if (interData.isMy)
                        {
                            interData.opt = "5";

                            commandNo = "11";
                        }
                        else
                        {
                            interData.opt = "6";

                            commandNo = "11";
                        }
                    }
                    else
                    {
                        if (interData.isMy)
                        {
                            interData.opt = "2";
                        }
                        else
                        {
                            interData.opt = "3";
                        }

                        TaskManager.TaskExecute(33, 1);
                    }

                    break;
                    // 4表示被打断，这时相当于1状态来处理
                case "4":

                    if (interData.isMy)
                    {
                        interData.opt = "5";

                        commandNo = "11";
                    }
                    else
                    {
                        interData.opt = "6";

                        commandNo = "11";
                    }
                    break;

            }
			// Example: opt 1, different sexes, isMy true. opt becomes 2, and command 10 is sent
			// with the user, both dog ids, the Base64 message and the item.
			GiftManager.i.SendMsg(commandNo, "u", data.fromUserId,
            "di", interData.dogId, "tdi", interData.tDogId, "sm", CommonUtils.Base64Encode(data.msg), "i", data.itemId);
	
            NewsUI.OpenUI(new object[]{5});

            break;
		default: // 直接送
			this.SendMsg(data, "2");

			// 完成“送道具”任务
			TaskManager.TaskExecute(27,1);
			break;
		}
    }
	/// <summary>
	/// Lets other screens switch between static text and the editable field. Both show branches
	/// display giftData.
	/// </summary>
	public void ShowHidenTxtMsg(bool show)
	{
		if (show)
		{
			switch (this.type)
			{
				case TYPE_SHOW_SEND_UI:
				ShowTxtMsg(giftData);
				break;
				default:
				ShowTxtMsg(this.giftData);
				break;
			}
		}
		else
		{
			HideTxtMsg(null);
		}
	}
	/// <summary>
	/// Static mode: OnGUI stops drawing the field, and the message is shown wrapped by
	/// Tool.BreakLine at 24.
	/// </summary>
	private void ShowTxtMsg(object param)
	{
		GiftData data = (GiftData)param;

		this.isOnGUI = false;
		this.txtMsg.text = Tool.BreakLine(data.msg, 24);
		Tool.ActComp(true, this.txtMsg);
	}
	/// <summary>
	/// Edit mode. Its object parameter lets it be passed as an OkFunction or a CancelFunction.
	/// </summary>
	private void HideTxtMsg(object param)
	{
		this.isOnGUI = true;
		Tool.ActComp(false, this.txtMsg);
	}
    #endregion
    #region Common utillities
    /// <summary>
    /// Hides the panel's elements through Tool.ActComp, then sets the GameObject active again, so
    /// the object holding this script stays active for the next page or OpenUI call.
    /// </summary>
    private void _Unact()
    {
        Tool.ActComp(false, this);
		Tool.SetActiveSelf(base.gameObject, true);
    }
    #endregion
}
