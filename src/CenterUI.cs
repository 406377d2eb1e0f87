/*
 * Builds a full-screen personal centre with two tabs, a user-info page and a scrolling achievement
 * list, out of GUITexture and text elements laid out in a fixed design resolution with the origin
 * at the bottom left. A single live instance is kept in the static _i: OpenUI either reactivates
 * and refreshes it, or loads the UI level and parks its arguments in pVals for Start to read. The
 * IsAct setter drives visibility of the frame and the current tab; turning it off clears the
 * instance, re-shows the auction street and destroys the component. Tabs are built lazily on first
 * show, the achievement rows scroll by drag with SmoothDamp easing clamped by ValidDragVal, and
 * the info tab edits and commits the profile as a JSON message with an optional head image upload.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class CenterUI : BaseUI
{
	/// <summary>
	/// Values taken by sltIdx; SetVisible, ShowUI and UpdateData switch on 0 and 1, any other index
	/// shows no tab.
	/// </summary>
	public const int TYPE_INFO = 0;
	public const int TYPE_ACHIEVE = 1;

	public Texture2D menuInfo;
	public Texture2D menuInfoDown;
	public Texture2D menuAchieve;
	public Texture2D menuAchieveDown;
	public Texture2D menuClose;
	public Texture2D menuCloseDown;
	/// <summary>
	/// Built in InitMainUI; MouseDown swaps each to its pressed texture and MouseUp swaps it back
	/// before acting.
	/// </summary>
	private GUITexture btnMenuInfo;
	private GUITexture btnMenuAchieve;
	private GUITexture btnClose;

	//周围背景图
	public Texture2D picTopL;
	public Texture2D picTop;
	public Texture2D picTopR;
	
	public Texture2D picBtmL;
	public Texture2D picBtm;
	public Texture2D picBtmR;
	
	public Texture2D picMidH;
	public Texture2D picMidVTop;
	public Texture2D picMidVBtm;
	
	public Texture2D picBook;
	public Texture2D picWenH;
	public Texture2D picWenV;
	
	private GUITexture guiTopL;
	private GUITexture guiTop;
	private GUITexture guiTopR;
	private GUITexture guiBtmL;
	private GUITexture guiBtm;
	private GUITexture guiBtmR;
	
	private GUITexture guiMidH;
	private GUITexture guiMidVTop;
	private GUITexture guiMidVBtm;
    /// <summary>
    /// Decorations built in InitMainUI: 4 books, 16 horizontal and 6 vertical patterns.
    /// </summary>
    private GUITexture[] guiBooks;
    private GUITexture[] guiWenH;
    private GUITexture[] guiWenV;
	
	//成就画面图片
	public Texture2D bgAItem;
	public Texture2D bgAItem2;
	
	public Texture2D bgCupKing;
	public Texture2D bgCupSliver;
	public Texture2D bgCupCopper;
	public Texture2D bgCupNone;
	
	public Texture2D picMaskTop;
	public Texture2D picMaskBtm;
	public Texture2D picAVal;
	public Texture2D picFamily;
	
	private GUITexture guiMaskTop;
	private GUITexture guiMaskBtm;
	
	public Transform achieveParent;
    //info画面图片
	public Texture2D bgHeadPic;
    public Texture2D bgLvl;
    public Texture2D bgPlate;
    public Texture2D btnHead;
    public Texture2D btnComplete;
    public Texture2D btnCompleteDown;
    public Texture2D btnModify;
    public Texture2D btnModifyDown;

    public Texture2D picLblPlate;
    public Texture2D picTxtSign;
    public Texture2D picTxtName;
    public Texture2D picTxtBirthday;
    public Texture2D picTxtCon;
    public Texture2D picTxtAddress;

    public Texture2D bgViewBk;
    public Texture2D picBtnAddFriend;
    public Texture2D picBtnAddFrendDown;
    public Texture2D picBoy;
    public Texture2D picBoySlt;
    public Texture2D picGirl;
    public Texture2D picGirlSlt;
    public Transform infoParent;

    private UserInfoItem infoItem;
	
	/// <summary>
	/// Last pointer position of each achievement element currently held down; added in MouseDown,
	/// updated in MouseMove and removed in MouseUp, so MouseMove and MouseUp need a prior MouseDown
	/// for the same element.
	/// </summary>
	private KvList<GUIElement, Vector3> dragPosis;
	/// <summary>
	/// Distance still waiting to be applied to the rows by StartDrag, while currDragVal is the
	/// total scroll offset used for clamping; StopDrag subtracts the unapplied remainder so
	/// currDragVal matches how far the rows really moved.
	/// </summary>
	private float dragVal;
    private float currDragVal;
    private float dragTime;

    private bool isDrag;

    /// <summary>
    /// Largest scroll offset, rows times row height minus midHeight; negative when all rows fit in
    /// the visible band.
    /// </summary>
    private float maxDragVal = 0;
    private float dragSpeed;

    private bool isIpt;
    private int shellCnt;
	
	//当前选择页
	private int sltIdx;
	
	/// <summary>
	/// Height of the band between the top and bottom frame pieces, set in Start after InitMainUI
	/// has loaded their sizes.
	/// </summary>
	private float midHeight;

    private bool isAct;
    /// <summary>
    /// Set in Awake and cleared in GC, so i is null once the screen has been closed.
    /// </summary>
    private static CenterUI _i;
    public static CenterUI i
    {
        get
        {
            return _i;
        }
    }

    private ResInfo picTopLInfo, picTopInfo, picTopRInfo, picBtmLInfo, picBtmInfo, picBtmRInfo;
    private ResInfo picMidVTopInfo, picWenHInfo, picWenVInfo;
    private ResInfo picMaskTopInfo, menuInfoInfo, menuAchieveInfo;
    /// <summary>
    /// Filled by InitInfoGui; the h and v of each ResInfo are used throughout as width and height
    /// in layout maths.
    /// </summary>
    public ResInfo bgViewBkInfo, bgInfo2Info, bgHeadInfo, bgLvlInfo, picHeadInfo;
	
	public ResInfo bgAItemInfo;
    private List<CenterAItem> achieveList;
	/// <summary>
	/// Row height also sets the spacing between rows and the scroll range in InitAGui and ShowUI.
	/// </summary>
	private float aItemHeight = 134f;
	private float aItemWidth = 623f;

    /// <summary>
    /// paramVals[0] must be a UserData. When no instance exists the arguments are stored right
    /// after BaseUI.LoadLevel so Start can pick them up and then remove them.
    /// </summary>
    public static void OpenUI(params object[] paramVals)
    {
        if (i != null)
        {
            i.IsAct = true;
            i.UpdateData((UserData)paramVals[0]);
            return;
        }
        BaseUI.LoadLevel(CENTER_UI);
        pVals[CENTER_UI] = paramVals;
    }

    /// <summary>
    /// Setting IsAct false tears the instance down, so a later OpenUI loads the level again.
    /// </summary>
    public static void Unact()
    {
        if (i == null)
        {
            return;
        }
        i.IsAct = false;
    }
	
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

    /// <summary>
    /// The setter shows or hides the menu buttons and the current tab on every assignment. Turning
    /// it off stops any scroll, runs GC so i becomes null, re-enables the auction street object and
    /// destroys this component, so the instance must not be used afterwards.
    /// </summary>
    public bool IsAct
    {
        get
        {
            return this.isAct;
        }
        set
        {
            this.isAct = value;
			this.SetMainVisible(isAct);
			this.SetVisible(sltIdx, isAct);
			if(isAct)
			{
                if (null != AuctionStreetUI.i)
                {
                    AuctionStreetUI.i.gameObject.SetActive(false);
                }
			}
			else
			{
                StopDrag();
				GC();
                if (null != AuctionStreetUI.i)
                {
                    AuctionStreetUI.i.gameObject.SetActive(true);
                }
				Tool.Destroy(this);
				Tool.MemoryUpDeep();
			}
        }
    }
	
	/// <summary>
	/// Clears the static instance first so IsOpen reads false, then lets the info item and each
	/// achievement row release their own resources.
	/// </summary>
	public void GC()
	{
		_i = null;
		
		if(infoItem != null)
		{
			infoItem.GC();
		}
		
		if(achieveList != null&&achieveList.Count>0)
		{
			foreach(CenterAItem cActm in achieveList)
			{
				cActm.GC();
			}
		}
	}

    /// <summary>
    /// Registers the instance and hides the auction street as soon as the object exists, before
    /// Start builds anything.
    /// </summary>
    public void Awake()
    {
        transform.parent = Global.i.transform;
        _i = this;
        if (null != AuctionStreetUI.i)
        {
            AuctionStreetUI.i.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Order matters: InitMainUI loads the frame sizes midHeight needs, and achieveList and
	/// dragPosis must exist before IsAct and UpdateData reach SetVisible, ShowUI or the drag code.
	/// </summary>
	public void Start()
	{
        sltIdx = 0;
        InitMainUI();

        midHeight = DEFAULT_SCREEN_HEIGHT - picTopInfo.v - picBtmInfo.v;
		achieveList = new List<CenterAItem>();
		dragPosis = new KvList<GUIElement, Vector3>();
		IsAct = true;
        UpdateData((UserData)pVals[CENTER_UI][0]);
        RemoveData(CENTER_UI);
	}
	
	/// <summary>
	/// Only the achievement tab animates; while isDrag is set, StartDrag advances the scroll once
	/// per frame.
	/// </summary>
	public void Update()
	{
		if(sltIdx == 0)
		{
			
		}
		else if(sltIdx == TYPE_ACHIEVE)
		{
			if(isDrag)
			StartDrag();
		}
	}
	
	/// <summary>
	/// Text input fields are drawn only while the info item is in edit mode.
	/// </summary>
	public void OnGUI()
	{
        if (infoItem != null && infoItem.IsEditor)
		{
			IptGui();
		}
	}
	
	private void IptGui()
	{
		Native.i.GuiTxSetting();

		infoItem.IptGui();
	}
	
	private void SetMainVisible(bool visible)
	{
        Tool.ActComp(visible, btnMenuAchieve, btnMenuInfo, btnClose);
	}

    /// <summary>
    /// Places the frame in design coordinates with y measured from the bottom, so top pieces sit at
    /// DEFAULT_SCREEN_HEIGHT minus their height and right pieces at DEFAULT_SCREEN_WIDTH minus
    /// their width.
    /// </summary>
    public void InitMainUI()
    {
		string topLPath = "Scene/UiRes/Center/um_bg2_01";
		string topPath = "Scene/UiRes/Center/um_bg2_03";
		string topRPath = "Scene/UiRes/Center/um_bg2_04";
		picTopLInfo = ResInfoMgr.i.GetPic(topLPath);
		picTopInfo = ResInfoMgr.i.GetPic(topPath);
		picTopRInfo = ResInfoMgr.i.GetPic(topRPath);

		string btmLPath = "Scene/UiRes/Center/um_bg_01";
		string btmPath = "Scene/UiRes/Center/um_bg_03";
		string btmRPath = "Scene/UiRes/Center/um_bg_04";
		picBtmLInfo = ResInfoMgr.i.GetPic(btmLPath);
		picBtmInfo = ResInfoMgr.i.GetPic(btmPath);
		picBtmRInfo = ResInfoMgr.i.GetPic(btmRPath);

		string midHPath = "Scene/UiRes/Center/um_bg_002";
		string midVTopPath = "Scene/UiRes/Center/um_bg2_02";
        string midVBtmPath = @"Scene/UiRes/Center/um_bg_02";
		picMidVTopInfo = ResInfoMgr.i.GetPic(midVTopPath);
		
		string wenHPath = "Scene/UiRes/Center/wen_h";
		picWenHInfo = ResInfoMgr.i.GetPic(wenHPath);
		string wenVPath = "Scene/UiRes/Center/wen_v";
		picWenVInfo = ResInfoMgr.i.GetPic(wenVPath);
		
		string maskTopPath = "Scene/UiRes/Center/um_award_bg1";
		picMaskTopInfo = ResInfoMgr.i.GetPic(maskTopPath);
		string maskBtmPath = "Scene/UiRes/Center/um_award_bg2";
		
		string menuInfoPath = "Scene/UiRes/Center/u_m_b1";
		menuInfoInfo = ResInfoMgr.i.GetPic(menuInfoPath);
		string menuAchievePath = "Scene/UiRes/Center/u_m_b2";
		menuAchieveInfo = ResInfoMgr.i.GetPic(menuAchievePath);
		
		guiTopL = Tool.BldGuiTt(picTopL, 0, DEFAULT_SCREEN_HEIGHT - picTopRInfo.v, this, topLPath);
		guiTop = Tool.BldGuiTt(picTop, DEFAULT_SCREEN_WIDTH - picTopRInfo.h - picTopInfo.h , DEFAULT_SCREEN_HEIGHT - picTopInfo.v, this, topPath);
		guiTopR = Tool.BldGuiTt(picTopR, DEFAULT_SCREEN_WIDTH - picTopRInfo.h, DEFAULT_SCREEN_HEIGHT - picTopRInfo.v, this, topRPath);
		guiBtmL = Tool.BldGuiTt(picBtmL, 0, 0, this, btmLPath);
		guiBtm = Tool.BldGuiTt(picBtm, DEFAULT_SCREEN_WIDTH - picBtmRInfo.h - picBtmInfo.h, 0, this, btmPath);
		guiBtmR = Tool.BldGuiTt(picBtmR, DEFAULT_SCREEN_WIDTH - picBtmRInfo.h, 0, this, btmRPath);
		guiMidH = Tool.BldGuiTt(picMidH, 0, picBtmInfo.v, this, midHPath);
		// Stretches the middle fill to the gap between the bottom and top edge pieces plus 10
		// pixels of overlap.
		Tool.GuiTtV(guiMidH, DEFAULT_SCREEN_HEIGHT - picBtmInfo.v - picTopInfo.v + 10f);
		guiMidVTop = Tool.BldGuiTt(picMidVTop, picBtmInfo.h, DEFAULT_SCREEN_HEIGHT - picMidVTopInfo.v, this, midVTopPath);
		// Horizontal strips span the width left after both corners and one edge piece.
		Tool.GuiTtH(guiMidVTop, DEFAULT_SCREEN_WIDTH - picBtmLInfo.h - picBtmRInfo.h - picBtmInfo.h);
		guiMidVBtm = Tool.BldGuiTt(picMidVBtm, picBtmInfo.h, 0, this, midVBtmPath);
		Tool.GuiTtH(guiMidVBtm, DEFAULT_SCREEN_WIDTH - picBtmLInfo.h - picBtmRInfo.h - picBtmInfo.h);
		
		guiBooks = new GUITexture[4];
		for(int i=0; i<guiBooks.Length; i++)
		{
			// Books stack at y 100, 220, 340 and 460.
			guiBooks[i] = Tool.BldGuiTt(picBook, 0, 100 + 120 * i, this, "Scene/UiRes/Center/n_01");
		}
		
		guiWenH = new GUITexture[16];
		for(int i=0; i<guiWenH.Length; i++)
		{
			// i/2 picks the column and i%2 the row: even indices sit at y -7 near the bottom, odd
			// ones at -7 + DEFAULT_SCREEN_HEIGHT + 13 minus the pattern height near the top,
			// giving 8 columns spaced by pattern width plus 20.
			guiWenH[i] = Tool.BldGuiTt(picWenH, picBtmLInfo.h + (picWenHInfo.h + 20f) * (i/2), -7f + (DEFAULT_SCREEN_HEIGHT + 13f - picWenHInfo.v) * (i%2), this, wenHPath);
		}
		
		guiWenV = new GUITexture[6];
		for(int i=0; i<guiWenV.Length; i++)
		{
			// Six vertical patterns stacked upward from the bottom edge, each pattern height plus
			// 20 apart, 100 pixels in from the right edge.
			guiWenV[i] = Tool.BldGuiTt(picWenV, DEFAULT_SCREEN_WIDTH - 100f - picWenVInfo.h, picBtmInfo.v + (picWenVInfo.v + 20f) * i, this, wenVPath);
		}
		
		btnClose = Tool.BldGuiTt(menuClose, 896, 576, this, "Scene/ShopRes/Shop/Close");
        btnClose.gameObject.AddComponent<MsgRecvr>();
		// Both menu buttons share one x; the achievement button sits directly below the info
		// button by its own height.
		btnMenuInfo = Tool.BldGuiTt(menuInfo, DEFAULT_SCREEN_WIDTH - menuInfoInfo.h - 33f, DEFAULT_SCREEN_HEIGHT - picTopRInfo.v - menuInfoInfo.v - 20, this, menuInfoPath);
		btnMenuAchieve = Tool.BldGuiTt(menuAchieve, DEFAULT_SCREEN_WIDTH - menuInfoInfo.h - 33f, DEFAULT_SCREEN_HEIGHT - picTopRInfo.v - menuInfoInfo.v - menuAchieveInfo.v - 20, this, menuAchievePath);
		
		guiMaskTop = Tool.BldGuiTt(picMaskTop, picTopLInfo.h, DEFAULT_SCREEN_HEIGHT - picMaskTopInfo.v, this, maskTopPath);
		guiMaskBtm = Tool.BldGuiTt(picMaskBtm, picBtmLInfo.h, 0, this, maskBtmPath);
		Tool.GuiTtH(guiMaskTop, DEFAULT_SCREEN_WIDTH - picBtmLInfo.h - picBtmRInfo.h - picBtmInfo.h);
		Tool.GuiTtH(guiMaskBtm, DEFAULT_SCREEN_WIDTH - picBtmLInfo.h - picBtmRInfo.h - picBtmInfo.h);
		
		// Frame pieces take the base depth and masks, decorations and buttons 300 above it so they
		// draw over the frame.
		Tool.DepthComp(Cons.centerDepth, guiMidH, guiMidVBtm, guiMidVTop, guiTopL, guiTop, guiTopR, guiBtmL, guiBtm, guiBtmR);
		Tool.DepthComp(Cons.centerDepth + 300, guiMaskTop, guiMaskBtm, guiWenH, guiWenV, guiBooks, btnMenuInfo, btnMenuAchieve, btnClose);
	}
	
	/// <summary>
	/// Builds the info tab under infoParent on first use. The head picture starts as the girl icon,
	/// switches to the boy icon for a boy, is replaced by the user's loaded head texture when there
	/// is one, and otherwise by the NPC icon when the user is the NPC.
	/// </summary>
	private void InitInfoGui()
	{
        string bgViewBkPath = "Scene/UiRes/Center/info/photo-frame";
        bgViewBkInfo = ResInfoMgr.i.GetPic(bgViewBkPath);
        string bgInfo2Path = "Scene/UiRes/Center/info/u_m_info02";
        bgInfo2Info = ResInfoMgr.i.GetPic(bgInfo2Path);
        string bgHeadPath = "Scene/UiRes/Center/info/head_pic_frame";
        bgHeadInfo = ResInfoMgr.i.GetPic(bgHeadPath);
        string bgLvlPath = "Scene/UiRes/Center/info/u_m_info03";
        bgLvlInfo = ResInfoMgr.i.GetPic(bgLvlPath);
        string picHeadPath = "Scene/ParkRes/NbInfo/Textures/npc_photo_b";
        picHeadInfo = ResInfoMgr.i.GetPic(picHeadPath);

		ResInfo btnInfo = ResInfoMgr.i.GetPic("Lang/b_change");
        infoItem = new UserInfoItem();
        infoItem.bgViewBk = Tool.BldGuiTt(bgViewBk, (DEFAULT_SCREEN_WIDTH - bgViewBkInfo.h) / 2f, (DEFAULT_SCREEN_HEIGHT - bgViewBkInfo.v) / 2f, infoParent, bgViewBkPath);
        infoItem.bgHead = Tool.BldGuiTt(bgHeadPic, 140, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v + 30, infoParent, bgHeadPath);
        infoItem.picHead = Tool.BldGuiTt(ResRef.i.girlIcon, 140 + bgHeadInfo.h * 0.1f, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v + 39 + bgHeadInfo.v * 0.1f, infoParent, picHeadPath);
        // Scales the head picture to 0.76 of the frame's pixelInset xMax and yMax.
        Tool.GuiTtPxHV(infoItem.picHead, infoItem.bgHead.pixelInset.xMax*0.76f, infoItem.bgHead.pixelInset.yMax*0.76f);
        infoItem.bgSex = Tool.BldGuiTt(ResRef.i.girlSex, 245f, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v - 50, infoParent, "Scene/ParkRes/Friend/Textures/sex_b");
        infoItem.guiVIP= Tool.BldGuiTt(ResRef.i.vipLvs(DataFactory.MyUserData.vipLvl),  140, 160, this, "Scene/ShopRes/Shop/vip_1");

		if(DataFactory.MyUserData.IsBoy)
		{
			infoItem.picHead.texture = ResRef.i.boyIcon;
			infoItem.bgSex.texture = ResRef.i.boySex;
		}
		
		if(HeadImgManager.MyImgData.HeadTt == null)
		{
			if(DataFactory.MyUserNId == Constants.NPC_NID)
			{
				infoItem.picHead.texture = ResRef.i.npcIcon;
			}
		}
		else
		{
			infoItem.picHead.texture = HeadImgManager.MyImgData.HeadTt;
		}

        infoItem.btnHead = Tool.BldGuiTt(btnHead, 145, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v + 30, infoParent, "Lang/head_pic_frame_choose");
        // Enlarged head view, built from whatever texture the head has at this moment; shown only
        // by tapping the head outside edit mode.
        infoItem.bgView = Tool.BldGuiTt(infoItem.picHead.texture, 240, 160, infoParent);
		infoItem.bgLvl = Tool.BldGuiTt(bgLvl, 125, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v - bgLvlInfo.v - 20, infoParent, bgLvlPath);
		infoItem.bgPlate = Tool.BldGuiTt(bgPlate, 250, 60, infoParent, "Scene/UiRes/Center/info/u_m_key_number");
        infoItem.btnComplete = Tool.BldGuiTt(btnComplete, 560, 50, infoParent, "Lang/b_finish");
        infoItem.btnModify = Tool.BldGuiTt(btnModify, 560, 50, infoParent, "Lang/b_change");

        infoItem.m_btnCompleteText = GameUtils.GetGUITextBtnMat(infoParent, "m_btnCompleteText", TextAnchor.MiddleCenter, 560 + btnInfo.h / 2, 50 + btnInfo.v / 2, LocalLang.UITxtConst.BTNFINISH);
        infoItem.m_btnChangeText = GameUtils.GetGUITextBtnMat(infoParent, "m_btnChangeText", TextAnchor.MiddleCenter, 560 + btnInfo.h / 2, 50 + btnInfo.v / 2, LocalLang.UITxtConst.BTNCHANGE);
        infoItem.m_btnAddFriendText = GameUtils.GetGUITextBtnMat(infoParent, "m_btnAddFriendText", TextAnchor.MiddleCenter, 580 + btnInfo.h / 2, 50 + btnInfo.v / 2, LocalLang.UITxtConst.BTNHAOYOU);
        infoItem.m_btnHeadChgText = GameUtils.GetGUITextOrgMat(infoParent, "m_btnHeadChgText", TextAnchor.MiddleCenter, 145 + btnHead.width / 2, DEFAULT_SCREEN_HEIGHT - picTopLInfo.v - bgHeadInfo.v + 30 + btnHead.height/2, LocalLang.UITxtConst.BTNCHANGE);
        infoItem.guiBtnAddFriend = Tool.BldGuiTt(picBtnAddFriend, 580, 60, infoParent, "Lang/add_b");
        infoItem.guiLblPlate = Tool.BldGuiTt(picLblPlate, infoParent, "Lang/u_m_key");
        infoItem.guiNickName = Tool.BldGuiTt(picTxtName, infoParent, "Scene/UiRes/Center/info/name_frame");
        infoItem.guiTxtSign = Tool.BldGuiTt(picTxtSign, infoParent, "Scene/UiRes/Center/info/chat_frame");
        infoItem.guiTxtName = Tool.BldGuiTt(picTxtName, infoParent, "Scene/UiRes/Center/info/name_frame");
        infoItem.guiTxtBirthday = Tool.BldGuiTt(picTxtBirthday, infoParent, "Scene/UiRes/Center/info/date_frame");
        infoItem.guiTxtCon = Tool.BldGuiTt(picTxtCon, infoParent, "Scene/UiRes/Center/info/xingzuo_frame");
        infoItem.guiTxtAddress = Tool.BldGuiTt(picTxtAddress, infoParent, "Scene/UiRes/Center/info/cp_frame");

        infoItem.m_textRealName = GameUtils.GetGUITextBtnMat(transform, "m_textRealName", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.NAME);
        infoItem.m_textBrithday = GameUtils.GetGUITextBtnMat(transform, "m_textBrithday", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BIRTHDAY);
        infoItem.m_textConstellation = GameUtils.GetGUITextBtnMat(transform, "m_textConstellation", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.XINGZUO);
        infoItem.m_textAddress = GameUtils.GetGUITextBtnMat(transform, "m_textAddress", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.LOCATION);
        infoItem.m_textPlate = GameUtils.GetGUITextBtnMat(transform, "m_textPlate", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNDOORID);
        infoItem.guiBoy = Tool.BldGuiTt(picBoy, infoParent, "Scene/UiRes/Center/info/boy");
        infoItem.guiGirl = Tool.BldGuiTt(picGirl, infoParent, "Scene/UiRes/Center/info/boy");
        infoItem.guiFamily = Tool.BldGuiTt(picFamily, 12*10, 21*10, infoParent, "Scene/UiRes/Center/info/family");
        
        infoItem.InitTexts(infoParent);

		// Masks belong to the achievement tab, so they stay hidden on the info tab.
		Tool.ActComp(false, guiMaskTop, guiMaskBtm);

	}
	
	public void UpdateHead(Texture texture)
	{
		if(infoItem != null)
		{
			infoItem.picHead.texture = texture;
		}
	}
	
	/// <summary>
	/// Creates one row per entry in AchieveManager.propDict, with a 1-based index string as its
	/// type and alternating backgrounds. Row i is placed at DEFAULT_SCREEN_HEIGHT minus the top
	/// piece height minus 134 times (i + 1), so row 0 sits just under the top frame and each next
	/// row 134 lower.
	/// </summary>
	public void InitAGui()
	{
		string p = "Scene/UiRes/Center/achieve/u_m_award03";
		bgAItemInfo = ResInfoMgr.i.GetPic(p);
		
		float posX = 130;
		
		int aidCnt = AchieveManager.propDict.Count;
		for(int i=0; i<aidCnt; i++)
		{
			CenterAItem item = new CenterAItem();
			item.achieveType = (i + 1).ToString();
			if(i%2 == 0)
			{
				item.bgGui = Tool.BldGuiTt(bgAItem, achieveParent, p);
			}
			else
			{
				item.bgGui = Tool.BldGuiTt(bgAItem2, achieveParent, "Scene/UiRes/Center/achieve/u_m_award04");
			}
			Tool.GuiTtHV(item.bgGui, aItemWidth, aItemHeight);
			item.guiAVal = Tool.BldGuiTt(picAVal, achieveParent, "Scene/UiRes/Center/achieve/award_bg_2");
			item.bgCup = Tool.BldGuiTt(bgCupNone, achieveParent, "Scene/UiRes/Center/achieve/award_cup4");
			
			item.InitTexts(achieveParent);
			item.InitPos(posX, DEFAULT_SCREEN_HEIGHT - picTopInfo.v - aItemHeight * (i + 1));
			
			achieveList.Add(item);
		}
		
		// For example 10 rows with midHeight 500 give 10 * 134 - 500 = 840 of scroll range.
		maxDragVal = achieveList.Count * aItemHeight - midHeight;
	}
	
	/// <summary>
	/// Builds the rows on first show and refreshes their data on each show; hiding only disables
	/// the parent and leaves the masks as they are.
	/// </summary>
	private void SetAVisble(bool visible)
	{
		Tool.ActComp(visible, achieveParent);
		
		if(visible)
		{
			if(achieveList.Count <= 0)
			{
				InitAGui();
			}
			FreshAchieve();
			
			Tool.ActComp(true, guiMaskTop, guiMaskBtm);
		}
	}
	
	private void FreshAchieve()
	{
		int aidCnt = achieveList.Count;
		for(int i=0; i<aidCnt; i++)
		{
			CenterAItem item = achieveList[i];
			item.FreshData();
		}
	}
	
	/// <summary>
	/// Builds the info tab on first call even when asked to hide it; showing it leaves edit mode,
	/// and the masks are hidden either way.
	/// </summary>
	private void SetInfoVisible(bool visible)
	{
        if (infoItem == null)
		{
			InitInfoGui();
		}

        infoItem.Visible = visible;
        if (visible)
            infoItem.SetEditor(false);
        Tool.ActComp(false, guiMaskTop, guiMaskBtm);
	}

	/// <summary>
	/// The other tab is hidden before the chosen one is set, so on the achievement tab the masks
	/// end up visible after SetInfoVisible has hidden them.
	/// </summary>
	private void SetVisible(int sltIdx, bool visible)
	{
		switch(sltIdx)
		{
			case 0:
				SetInfoVisible(visible);
				SetAVisble(false);
				break;
			case 1:
				SetInfoVisible(false);
				SetAVisble(visible);
				break;
		}
	}

    /// <summary>
    /// Returns at once for the tab already shown; the caller stores the new index afterwards.
    /// </summary>
    public void ShowUI(int sltIdx)
    {
		if(this.sltIdx == sltIdx)
			return;
		
		switch(sltIdx)
		{
			case 0:
                if (infoItem == null)
				{
					InitInfoGui();
				}
				
				SetVisible(sltIdx, true);
				break;
			case TYPE_ACHIEVE:
				if(achieveList.Count <= 0)
				{
					InitAGui();
				}
				
				SetVisible(sltIdx, true);
				maxDragVal = achieveList.Count * aItemHeight - midHeight;
				break;
		}
	}
	
	/// <summary>
	/// Each frame eases from 0 toward the remaining dragVal with SmoothDamp over dragTime, moves
	/// every row by that step and subtracts it, so the steps shrink as the target nears; once less
	/// than 1 unit remains the scroll stops.
	/// </summary>
	private void StartDrag()
	{
		if(Mathf.Abs(dragVal) < 1f)
		{
			StopDrag();
			return;
		}
		
		float delta = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
		
		int aidCnt = achieveList.Count;
		for(int i=0; i<aidCnt; i++)
		{
			CenterAItem item = achieveList[i];
			item.DragV(delta);
		}
		
		dragVal -= delta;
	}
	
	/// <summary>
	/// Folds any unapplied remainder out of currDragVal before zeroing it, so the offset matches
	/// the rows' real position.
	/// </summary>
	private void StopDrag()
	{
		isDrag = false;
		dragSpeed = 0f;
        currDragVal -= dragVal;
		dragVal = 0f;
	}
	
	/// <summary>
	/// Any press hides the enlarged head view; a press on an achievement row records its start
	/// position for dragging.
	/// </summary>
	public override void MouseDown (GUIElement guiE, Vector3 posi)
	{
        if (infoItem != null) Tool.ActComp(false, infoItem.bgViewBk, infoItem.bgView); 

        if (guiE == btnClose)
        {
            btnClose.texture = menuCloseDown;
        }
        else if (guiE == btnMenuInfo)
        {
            btnMenuInfo.texture = menuInfoDown;
        }
        else if (guiE == btnMenuAchieve)
        {
            btnMenuAchieve.texture = menuAchieveDown;
        }
		else if(guiE.transform.parent == achieveParent)
		{
			dragPosis.Add(guiE, posi);
		}
		else if(guiE.transform.parent == infoParent)
		{
            // The text label over a button counts as the button itself.
            if (guiE == infoItem.btnComplete || guiE == infoItem.m_btnCompleteText)
			{
                infoItem.btnComplete.texture = btnCompleteDown;
			}
            else if (guiE == infoItem.guiBtnAddFriend || guiE == infoItem.m_btnAddFriendText)
            {
                infoItem.guiBtnAddFriend.texture = picBtnAddFrendDown;
            }
		}
	}
	
	/// <summary>
	/// Converts the pixel movement with Tool.UnPxV, adds it to both the pending and total scroll,
	/// and allows up to 168 units of overshoot past either end while the finger is down; the short
	/// 0.1 easing keeps rows close behind the pointer.
	/// </summary>
	public override void MouseMove (GUIElement guiE, Vector3 posi)
	{
		
		if(guiE.transform.parent == achieveParent)
		{
			float delta = Tool.UnPxV(posi.y - dragPosis[guiE].y);
			dragVal += delta;
			currDragVal += delta;
            ValidDragVal(168);
			dragTime = 0.1f;
			isDrag = true;

            dragPosis[guiE] = posi;
			
			return;
		}
	}

    /// <summary>
    /// Releasing a row applies any last movement, forgets the row, then clamps with no overshoot;
    /// if the scroll was past an end, the pending distance now points back to it and rows ease back
    /// over 0.2.
    /// </summary>
    public override void MouseUp (GUIElement guiE, Vector3 posi)
    {
        if (guiE == btnClose)
        {
            btnClose.texture = menuClose;
            IsAct = false;
		}
		else if(guiE == btnMenuInfo)
		{
			btnMenuInfo.texture = menuInfo;
			ShowUI(0);
			sltIdx = 0;
		}
		else if(guiE == btnMenuAchieve)
		{
			btnMenuAchieve.texture = menuAchieve;
			ShowUI(1);
			sltIdx = 1;
		}
		else if(guiE.transform.parent == achieveParent)
		{
			if(posi != dragPosis[guiE])
			{
				MouseMove(guiE, posi);
			}
			
			dragPosis.Del(guiE);
			
			if(ValidDragVal())
			{
				dragTime = 0.2f;
				isDrag = true;
			}
			
			return;
		}
		else if(guiE.transform.parent == infoParent)
		{
            if (guiE == infoItem.btnModify || guiE == infoItem.m_btnChangeText)
			{
                infoItem.SetEditor(true);
				return;
            }
            else if (guiE == infoItem.btnComplete || guiE == infoItem.m_btnCompleteText)
            {
                infoItem.btnComplete.texture = btnComplete;
                // On the MyPlat.WEB_QQ platform the profile text goes through qqwordcheck instead
                // of being committed directly.
                if (Native.i.myPlat == MyPlat.WEB_QQ)
                {
                    qqwordcheck();
                }
                else
                {
                    CommitInfo(true);
                }
                return;
            }

            // In edit mode a tap on the head opens a native view whose chosen image path comes
            // back through SetLocalImgPath.
            if (infoItem.IsEditor && (guiE == infoItem.btnHead || guiE == infoItem.picHead))
            {
                Native.i.ActView("CameIphoneViewController", SetLocalImgPath);
            }
            else if (!infoItem.IsEditor && guiE == infoItem.picHead)
            {
                Tool.ActComp(true, infoItem.bgViewBk, infoItem.bgView);
                if (Native.i.myPlat == MyPlat.WEB_QQ) { }
                else
                {
                    // Shows the cached head at once, then requests the large image under the key
                    // ID plus "_big", reusing the small image's version; FreshHead swaps it in
                    // when it arrives.
                    ImgData iData = HeadImgManager.GetImgData(infoItem.userData.ID);
                    if (iData.HeadTt != null) infoItem.FreshBgView(iData.HeadTt);
						
                    ImgData imgData = HeadImgManager.GetImgData(infoItem.userData.ID + "_big");
                    imgData.HeadUrl = "img/" + infoItem.userData.ID + "_big_head.jpg";
                    imgData.ImgVer = HeadImgManager.GetImgData(infoItem.userData.ID).ImgVer;
                    GameUtils.GetWWW(imgData, FreshHead, infoItem.userData.ID);
                }
            }
            else if (guiE == infoItem.guiBtnAddFriend || guiE == infoItem.m_btnAddFriendText)
            {
                infoItem.guiBtnAddFriend.texture = picBtnAddFriend;

				// Friend requests are refused with a message once the friend count reaches
				// ParkMgr.MaxFriendCount; otherwise the button and its label are hidden after
				// sending.
				if(ParkMgr.i.GetAllFriendCount() >= ParkMgr.MaxFriendCount)
				{
					TipDlg.i.AlertMsg(string.Format(LocalLang.FRIEND_COUNT_REACH_MAX, ParkMgr.MaxFriendCount));
				}
				else
				{
					ParkMgr.i.BeFrd(DataFactory.VisitUserId);
					Tool.ActComp(false, infoItem.guiBtnAddFriend, infoItem.m_btnAddFriendText);
				}
			}
			else if (guiE == infoItem.guiBoy)
			{
				infoItem.guiBoy.texture = picBoySlt;
				infoItem.guiGirl.texture = picGirl;
				// "1" marks boy and "2" girl; the value is sent as "us" by CommitInfo.
				infoItem.sltSex = "1";
			}
			else if (guiE == infoItem.guiGirl)
			{
				infoItem.guiBoy.texture = picBoy;
				infoItem.guiGirl.texture = picGirlSlt;
				infoItem.sltSex = "2";
			}
        }
    }

    /// <summary>
    /// Drops the download if the screen has closed, another user is now shown, or the request
    /// reported an error.
    /// </summary>
    public void FreshHead(WWW www, object param)
    {
        if (IsOpen && infoItem.userData.ID == ((string)param) && CommonUtils.IsEmpty(www.error))
        {
            Texture2D mTexture2D = Tool.WWWTexture(www);
            infoItem.FreshBgView(mTexture2D);
        }
    }

    /// <summary>
    /// Sends the combined profile text Base64-encoded with msgtype "allinfo" and the platform
    /// credentials.
    /// </summary>
    private void qqwordcheck()
    {
        string n = infoItem.makeallinfo();
        GameUtils.SendMsg("qq", "1", "content", CommonUtils.Base64Encode(n), "msgtype", "allinfo",
          "openid", QQPlatform.GetInstance().openid,
              "openkey", QQPlatform.GetInstance().openkey,
              "pf", QQPlatform.GetInstance().pf,
              "pfkey", QQPlatform.GetInstance().pfkey
        );
    }

    /// <summary>
    /// With flag true the edited fields are first copied into the own UserData; with false the
    /// current data is resent as is. Text fields are Base64-encoded and the birthday sent raw. A
    /// chosen head image is named from the user ID, "_head" and the extension from the last dot,
    /// e.g. ID 42 and "/x/photo.png" give "42_head.png", and uploaded separately.
    /// </summary>
    public void CommitInfo(bool flag)
    {
        infoItem.SetEditor(false);

        UserData userData = DataFactory.MyUserData;
        JSONObject jm = new JSONObject();

        if (flag)
        {
            infoItem.CommitInfo();
            infoItem.UpdateData(userData);
        }

        jm.Add("m", "u");
        jm.Add("cmd", "4");
        jm.Add("rn", CommonUtils.Base64Encode(userData.RealName));
        jm.Add("s", CommonUtils.Base64Encode(userData.Sign));
        jm.Add("cn", CommonUtils.Base64Encode(userData.Constellation));
        jm.Add("a", CommonUtils.Base64Encode(userData.Address));
        jm.Add("b", userData.Birthday);
        jm.Add("us", infoItem.sltSex);
        jm.Add("n", CommonUtils.Base64Encode(userData.NickName));
        if (!CommonUtils.IsEmpty(infoItem.headURL))
        {
            int index = infoItem.headURL.LastIndexOf(".");
            string n1 = infoItem.headURL.Substring(index);

            jm.Add("img", userData.ID + "_head" + n1);
			
			JSONObject j = GameUtils.GetJSONObject("u", "6");
			
            GameUtils.UploadImg(infoItem.headURL, j);
        }

        GameUtils.SendMsg(jm);

    }
    /// <summary>
    /// Keeps the full path for upload and stores only the file name as the head URL, e.g.
    /// "/a/b/c.jpg" gives "c.jpg", then loads the file keyed by the own user ID.
    /// </summary>
    public void SetLocalImgPath(object param)
    {
        string path = param as string;
        infoItem.headURL = path;
        HeadImgManager.MyImgData.HeadUrl = path.Substring(path.LastIndexOf('/') + 1);
        GameUtils.StartGetLocalWWW(path, LoadEndFunc, DataFactory.MyUserId);
    }

    /// <summary>
    /// Decodes the loaded image and pushes it to this screen, the user panel if open, and for the
    /// own ID also to the friend and shop screens.
    /// </summary>
    private void LoadEndFunc(WWW res, object param)
    {
        string dKey = param as string;
        ImgData img = HeadImgManager.GetImgData(dKey);

        Texture2D t = GameUtils.GetImgToData(img, res);

        UpdateHead(t);
        if (UserUi.i != null)
            UserUi.i.FreshHead(dKey, t);

        if (infoItem != null)
        {
            infoItem.FreshBgView(t);
        }

        if (dKey == DataFactory.MyUserId)
        {
            Friend.iUpdMyPic(t);
            ShopUi.iUpdHead(t);
        }
    }
	
	/// <summary>
	/// Clamps currDragVal into [-delta, maxDragVal + delta] and moves the same correction into
	/// dragVal so the pending scroll carries rows back. For example with maxDragVal 840, slack 0
	/// and currDragVal 900, dragVal drops by 60, currDragVal becomes 840 and true is returned.
	/// </summary>
	private bool ValidDragVal(int delta = 0)
	{
        float min = 0 - delta;
        float max = maxDragVal + delta;
		if(currDragVal < min)
		{
            dragVal += min - currDragVal;
			currDragVal = min;
			return true;
		}
		else if(max < currDragVal)
		{
            dragVal -= currDragVal - max;
			currDragVal = max;
			return true;
		}
		
		return false;
	}

    /// <summary>
    /// Shows the current tab and refreshes it; the user data is used only on the info tab, the
    /// achievement tab just refreshes its rows.
    /// </summary>
    public void UpdateData(UserData userData)
    {
		SetVisible(sltIdx, true);
		switch (sltIdx)
		{
            case 0:
                infoItem.UpdateData(userData);
                break;
            case 1:
                FreshAchieve();
                break;
        }
    }
}
