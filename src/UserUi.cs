/*
 * Builds and runs the on-screen panel of player stats and shortcut buttons. Awake registers the
 * instance in the static i and checks the activity window. Start then creates every GUITexture and
 * GUIText from the inspector textures at fixed coordinates, attaches MsgRecvr tip data and sets
 * depths. Scene handlers such as OnRoom, OnYard, OnPark, OnAuction, OnButy and OnSport pass
 * per-element flags to Tool.ActComp based on Global.i.IsMyRoom and Global.i.loc; all but OnSport
 * then call UpdateData to fill either the owner's or the visited user's fields. Each frame, Update
 * blinks the feeds button while isShow is set, requests a power refresh on a timer, moves the
 * floating power popups and alternates the robot image. MouseDown swaps a button to its pressed
 * texture, and MouseUp restores it and opens the matching screen.
 */
using UnityEngine;

//玩家属性
public class UserUi : MouseUi
{
	public Texture2D picUser;
	public Texture2D picUserExt;
	public Texture2D picBar;
	
	private GUITexture user;
	private GUITexture userExt;
	private GUITexture bar;
	private GUITexture userHeadBg;
	private GUITexture userHead;
	private GUIText userName;
	private GUIText txtMoney;
	private GUIText txtLvl;
	private GUIText txtExp;
	
	/// <summary>
	/// Overwritten by CheckActivity in Awake and read by OnRoom and OnYard as the flag for
	/// m_btnActivity, so it is settled before any scene handler runs.
	/// </summary>
	private bool isInActivity = true;

	//留言button feeds状态
	private GUITexture btnFeeds2;
	public Texture2D feedTt2;
	//送礼物button
	public Texture2D picInter;
	public Texture2D picInterDown;
	public Texture2D picGetBaby;
	public Texture2D picGetBabyDown;
	private GUITexture guiGetBaby;
	public Texture2D picExpRate;
	private GUITexture guiExpRate;

	//体力槽
	public Texture2D picPowerBg;
	public Texture2D picPowerLine;
	public Texture2D picPowerSub;
	private GUITexture bgPower;
	private GUITexture bgPowerLine;
	private GUIText txtPower;

	//访问状态下的背景图片
	public Texture2D bgOBK;
	public Texture2D bgMoney;
	
	private GUITexture guiOBK;
	private GUITexture guiHeadBK;
	private GUITexture guiMoney;
	private GUITexture guiOHead;
	private GUIText txtOName;
	private GUIText txtOLvl;
	private GUIText txtOExp;
	private GUIText txtCMoney;
	
	public Texture2D picGiftSend;
	public Texture2D picGiftSendDown;
	private GUITexture btnGift;

	//照顾机器人
	public Texture2D picCareMach;
	public Texture2D picCareMachDown;
	private GUITexture m_btnCareMach;

	//活动
	public Texture2D picActivity;
	public Texture2D picActivityDown;
	private GUITexture m_btnActivity;
	
	private GUITexture guiBtnInter;

	//留言button
	public Texture2D picMsgs;
	public Texture2D picMsgsDown;

	//截屏
	public Texture2D picCamera;
	public Texture2D picCameraDown;

	//绑定
	public Texture2D picBinding;
	public Texture2D picBindingDown;
	private GUITexture guiBinding;
	
	private GUITexture guiMsgs;
	private GUITexture guiCamera;
	private GUITexture guiBtyVote;

	//机器人
	public Texture2D[] picRobot;
	private GUITexture guiRobot;

	//选美门票
	public Texture2D picTicketBar;
	private GUITexture guiTicketBar;
	private GUIText txtTicket;

	//增加门票
	public Texture2D picBeautyAdd;
	public Texture2D picBeautyAddDown;
	private GUITexture guiBeautyAdd;

	//选美详情
	public Texture2D picBeautyDetail;
	public Texture2D picBeautyDetailDown;
	private GUITexture guiBeautyDetail;

	//仓库
	public Texture2D picStorageLight;
	public Texture2D picStorageDown;
	private GUITexture guiStorage;

	//百宝集市
	public Texture2D picMarket;
	public Texture2D picMarketDown;
	private GUITexture guiMarket;

	//体力不足提示
	public Texture2D picPowerTip;
	[System.NonSerialized]
	public GUITexture guiPowerTip;
	[System.NonSerialized]
	public GUIText guiTxtPowerTip;

	/// <summary>
	/// Holds the instance whose Awake ran last.
	/// </summary>
	public static UserUi i;
	/// <summary>
	/// Full pixel width of the experience bar, read in Start; expPer scales it, e.g. 0.4 with a
	/// width of 200 gives 80.
	/// </summary>
	public float barLen;
	/// <summary>
	/// Full width of the power line, read in Start before FreshPowerLine first shrinks it;
	/// FreshPowerLine scales it by power over maxPower.
	/// </summary>
	public float powerLineWidth;

	/// <summary>
	/// Gates FreshFeedsPic in Update; Start sets it true, the scene handlers set it to IsMyRoom,
	/// and OnSport sets it false.
	/// </summary>
	public bool isShow;

	/// <summary>
	/// Starts true so that the isAct = false assignment in Start is a real change and runs the
	/// setter's layout.
	/// </summary>
	private bool _isAct = true;
	public bool isAct {
		get{
			return _isAct;
		}
		set{
			// Assigning the current value does nothing, so CenterUI is not reopened and the layout
			// is not redone.
			if(_isAct == value)
				return;
			_isAct = value;
			// The same flag goes to Tool.ActComp for the extended panel, exp bar, name and level,
			// so the toggle in MouseUp drives these four together.
			Tool.ActComp( value, userExt, bar, userName, txtLvl );
			// Resets the camera tip to point down, undoing the Dir.R set by OnSport.
			UpdateGuiCameraTipDir( Dir.D );
			//绑定
			if(CommonUtils.IsEmpty(LoadMgr.i.uId) && !SwithPlat.ISFaceBook())
				Tool.ActComp( true, guiBinding );
			
			// The expanded layout puts the row at horizontal 270, with binding, gift and
			// interaction one feeds-button width plus 4 further on. For example, a width of 60
			// puts the gift button at 334. The collapsed layout uses 120, or 125 for binding. The
			// camera gets -100 in both branches.
			if(value)
			{
				Tool.GuiEH( guiMsgs, 270f );
				Tool.GuiEH( guiCamera, -100 );
				Tool.GuiEH( guiBinding, 270f + btnFeedsInfo.h + 4 );
				Tool.GuiEH( btnFeeds2, 270f );
				Tool.GuiEH( guiBtyVote, 270f );
				Tool.GuiEH( btnGift, 270f + btnFeedsInfo.h + 4  );
				Tool.GuiEH( guiBtnInter, 270f + btnFeedsInfo.h + 4 );
				//自动打开仓库
				if(Global.i.IsMyRoom){
					UserData usd = DataFactory.MyUserData;
					CenterUI.OpenUI( usd ) ;
				}
			}
			else
			{
				Tool.GuiEH( guiMsgs, 120f );
				Tool.GuiEH( guiCamera, -100 );
				Tool.GuiEH( guiBinding, 125f + btnFeedsInfo.h + 4 );
				Tool.GuiEH( btnFeeds2, 120f );
				Tool.GuiEH( guiBtyVote, 120f );
				Tool.GuiEH( btnGift, 120f + btnFeedsInfo.h + 4 );
				Tool.GuiEH( guiBtnInter, 120f + btnFeedsInfo.h + 4 );
			}
		}
	}
	
	private void UpdateGuiCameraTipDir( Dir dir )
	{
		// Does nothing when the camera button has no MsgRecvr attached.
		MsgRecvr msgr = guiCamera.GetComponent<MsgRecvr>();
		if( msgr == null)
			return;
		msgr.tipDir = dir;
	}
	public void OnRoom(){
		// In the room layout, owner-only elements follow IsMyRoom and visitor elements follow its
		// negation. The beauty-contest elements get false. The care-robot button also needs loc to
		// be Room and a positive m_fLeftTime on the owner's data.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiBtyVote );
		Tool.ActComp( true, bgPower, bgPowerLine, guiMsgs, txtPower );
		Tool.ActComp( Global.i.IsMyRoom && Global.i.loc == Locale.Room && DataFactory.MyUserData.prop.m_fLeftTime > 0, m_btnCareMach );
		Tool.ActComp( Global.i.IsMyRoom, guiStorage );
		Tool.ActComp( true, guiMarket );
		Tool.ActComp( isInActivity, m_btnActivity );
		Tool.ActComp( Global.i.IsMyRoom, txtMoney, user, userHead, userHeadBg, guiBtnInter, guiGetBaby );
		// On iPhone, the get-baby flag is recomputed to also require !ignoreOnline; this later
		// call overrides the one on the line above.
		if( SwithPlat.isIPhone )	Tool.ActComp( Global.i.IsMyRoom && !Global.i.ignoreOnline, guiGetBaby );
		Tool.ActComp( !Global.i.IsMyRoom, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( false, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail );
		// The robot also needs the friend card to be unexpired.
		Tool.ActComp( Global.i.IsMyRoom && Global.i.loc == Locale.Room && !DataFactory.MyUserData.isCardFrdExpire, guiRobot );
		isShow = Global.i.IsMyRoom;
		// Runs before UpdateData, which fills the texts and moves the button row through
		// ShowVisible.
		FreshCardExpExpire();
		UpdateData();
	}

	/// <summary>
	/// Freshs the card exp expire.
	/// </summary>
	public void FreshCardExpExpire(){
		// The exp-rate badge gets true only in the owner's room while the exp card is unexpired;
		// OnRoom calls this, and it can also be called alone when that card changes.
		Tool.ActComp( Global.i.IsMyRoom && !DataFactory.MyUserData.isCardExpExpire, guiExpRate );
	}

	public void FreshCareRobot(){
		// Applies the same condition that OnRoom uses for the care-robot button.
		Tool.ActComp( Global.i.IsMyRoom && Global.i.loc == Locale.Room && DataFactory.MyUserData.prop.m_fLeftTime > 0, m_btnCareMach );
	}

	public void OnYard(){
		// Differs from OnRoom in passing false for storage, get-baby, robot and exp-rate, and it
		// has no iPhone rule.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiGetBaby, guiRobot, guiExpRate, guiBtyVote );
		Tool.ActComp( true, bgPower, bgPowerLine, guiMsgs, txtPower );
		Tool.ActComp( Global.i.IsMyRoom && Global.i.loc == Locale.Room && DataFactory.MyUserData.prop.m_fLeftTime > 0, m_btnCareMach );
		Tool.ActComp( false, guiStorage );
		Tool.ActComp( true, guiMarket );
		Tool.ActComp( isInActivity, m_btnActivity );
		Tool.ActComp( Global.i.IsMyRoom, txtMoney, user, userHead, userHeadBg, guiBtnInter );
		Tool.ActComp( !Global.i.IsMyRoom, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( false, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail );
		isShow = Global.i.IsMyRoom;
		UpdateData();
	}
	public void OnPark(){
		// In the park layout, power, messages, money and the owner portrait follow IsMyRoom
		// instead of getting true. Market, activity, storage and care robot all get false.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiGetBaby, guiRobot, guiExpRate, guiBtyVote, m_btnCareMach, guiStorage, guiMarket, m_btnActivity );
		Tool.ActComp( Global.i.IsMyRoom, bgPower, bgPowerLine, guiMsgs, txtMoney, txtPower, user, userHead, userHeadBg, guiBtnInter );
		Tool.ActComp( !Global.i.IsMyRoom, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( false, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail );
		isShow = Global.i.IsMyRoom;
		UpdateData();
	}
	public void OnAuction(){
		// Works like OnPark, but the final call passes false for camera, messages, gift and
		// interaction. Because the later Tool.ActComp call wins, this overrides the flags given on
		// the two lines above.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiGetBaby, guiRobot, guiExpRate, guiBtyVote, m_btnCareMach, guiStorage, guiMarket, m_btnActivity );
		Tool.ActComp( Global.i.IsMyRoom, bgPower, bgPowerLine, guiMsgs, txtMoney, txtPower, user, userHead, userHeadBg, guiBtnInter );
		Tool.ActComp( !Global.i.IsMyRoom, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( false, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail, guiCamera, guiMsgs, btnGift, guiBtnInter );
		isShow = Global.i.IsMyRoom;
		UpdateData();
	}
	public void OnButy(){
		// In the beauty-contest layout, power and message controls get false, and the ticket bar,
		// ticket text, add, detail and vote buttons get true. UpdButyTicket fills the count before
		// UpdateData runs.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiGetBaby, guiRobot, guiExpRate, bgPower, bgPowerLine, guiBtnInter, guiMsgs, txtPower, btnFeeds2, m_btnCareMach, guiStorage, guiMarket, m_btnActivity );
		Tool.ActComp( Global.i.IsMyRoom, txtMoney, user, userHead, userHeadBg );
		Tool.ActComp( !Global.i.IsMyRoom, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( true, guiBeautyAdd, guiBeautyDetail, guiTicketBar, txtTicket, guiBtyVote );
		isShow = Global.i.IsMyRoom;
		UpdButyTicket();
		UpdateData();
	}
	public void OnSport(){
		// Passes false for nearly every element but not for guiCamera. The camera is moved to 3
		// with its tip pointing right. This handler skips UpdateData, so ShowVisible never moves
		// the camera back here.
		Tool.ActComp( false, userExt, bar, userName, txtLvl, guiGetBaby, guiRobot, guiExpRate, guiBtyVote, btnFeeds2, m_btnCareMach, guiStorage, guiMarket, m_btnActivity );
		Tool.ActComp( false, bgPower, bgPowerLine, guiMsgs, txtMoney, txtPower, user, userHead, userHeadBg, guiBtnInter );
		Tool.ActComp( false, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, btnGift );
		Tool.ActComp( false, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail );
		Tool.GuiEH( guiCamera, 3 );
		Tool.ActComp( false, guiBinding );
		UpdateGuiCameraTipDir( Dir.R );
		isShow = false;
	}

	public void OnEnterPlant(){
		Tool.ActComp( false, guiMarket );
	}

	public void OnExitPlant(){
		Tool.ActComp( true, guiMarket );
	}

	public void OnLittleGame(){
		// Reuses the sport layout unchanged.
		OnSport();
	}

	public void UpdButyTicket(){
		// Shows tickets owned over the fixed cap, e.g. beautyCnt 2 with a cap of 5 gives "2/5".
		txtTicket.text = DataFactory.MyUserData.beautyCnt + "/" + Constants.butyVoteCnt;
	}
	
	private void ShowVisible(bool isMy)
	{
		// Positions the button row for the owner view (isMy) or the visitor view. On WEB_QQ the
		// camera goes to -100 in both views; elsewhere it goes to 125 for the owner and 270 for
		// visitors. The owner view leaves btnGift where it was.
		UpdateGuiCameraTipDir( Dir.D );
		// Uses the same binding condition as the isAct setter.
		if(CommonUtils.IsEmpty(LoadMgr.i.uId) && !SwithPlat.ISFaceBook())
			Tool.ActComp( true, guiBinding );
		if(isMy)
		{
			Tool.GuiEH( guiMsgs, 120f );
			if( Native.i.myPlat == MyPlat.WEB_QQ ) {
				Tool.GuiEH( guiCamera, -100 );
			}
			else {
				Tool.GuiEH( guiCamera, 125 );
			}
			Tool.GuiEH( guiBinding, 125f + btnFeedsInfo.h + 4 );
			Tool.GuiEH( btnFeeds2, 120f );
			Tool.GuiEH( guiBtnInter, 120f + btnFeedsInfo.h + 4 );
		}
		else
		{
			Tool.GuiEH( guiMsgs, 270f );
			if( Native.i.myPlat == MyPlat.WEB_QQ ) {
				Tool.GuiEH( guiCamera, -100 );
			}
			else {
				Tool.GuiEH( guiCamera, 270 );
			}
			Tool.GuiEH( guiBinding, 270f + btnFeedsInfo.h + 4 );
			// btnFeeds2 stays at 120 in both views.
			Tool.GuiEH( btnFeeds2, 120f );
			Tool.GuiEH( btnGift, 270f + btnFeedsInfo.h + 4 );
			Tool.GuiEH( guiBtnInter, 270f + btnFeedsInfo.h + 4 );
		}
	}
	
	#region exp
	
	/// <summary>
	/// Public raw field; Start writes -1 here directly, bypassing the setter, so the first
	/// UpdateExpBar always differs and sizes the bar even at 0 progress.
	/// </summary>
	public float _expPer = 0;
	public float expPer
	{
		get{
			return _expPer;
		}
		set{
			if(_expPer == value)
				return;
			_expPer = value;
			// Only the upper end is clamped, e.g. exp 150 of 100 gives 1.5, which is stored as 1
			// and drawn at the full barLen.
			if(_expPer > 1){
				_expPer = 1;
			}
			// The width is the fraction times barLen, e.g. 0.25 with barLen 200 gives 50 pixels.
			Tool.GuiTtPxH( bar, _expPer * barLen );
		}
	}
	#endregion
	
	public void Awake(){
		// Parents the panel under the Global object and registers the instance before Start;
		// CheckActivity runs here so isInActivity is ready for the scene handlers.
		transform.parent = Global.i.transform;
		i = this;
		CheckActivity();
	}
	
	private ResInfo userInfo;
	private ResInfo userExtInfo;
	private ResInfo powerInfo;
	private ResInfo btnFeedsInfo;
	private ResInfo btnFeedsInfo2;
	private ResInfo bgOBKInfo;
	private ResInfo bgMoneyInfo;

	/// <summary>
	/// Wall-clock time of the last power refresh request, compared in FreshPower.
	/// </summary>
	private System.DateTime prePowerTime;
	/// <summary>
	/// Time.time of the last robot image swap.
	/// </summary>
	private float preRobot = 0f;
	/// <summary>
	/// Index into picRobot that alternates between 0 and 1; Start builds guiRobot from index 0, so
	/// picRobot needs two textures.
	/// </summary>
	private int picRobotIdx;
	/// <summary>
	/// Records that the friend card was seen expired, so FreshRobot passes false once rather than
	/// every frame; FreshRobotVisible resyncs it.
	/// </summary>
	private bool isExp;
	
	public void Start()
	{
		// The ResInfo lookups supply the picture sizes (h, v) used below; elements are placed by
		// measuring down from 640.
		string picUserName = "Scene/UiRes/User/user01_2";
		userInfo = ResInfoMgr.i.GetPic(picUserName);
		string picUserExtName = "Scene/UiRes/User/UserExt";
		userExtInfo = ResInfoMgr.i.GetPic(picUserExtName);
		string picBarName = "Scene/UiRes/User/Bar";
		string picPowerName = "Scene/UiRes/User/power";
		powerInfo = ResInfoMgr.i.GetPic(picPowerName);
		string picBtnFeedsName = "Scene/UiRes/User/log_xinxianshi";
		btnFeedsInfo = ResInfoMgr.i.GetPic(picBtnFeedsName);
		string picBtnFeeds2Name = "Scene/UiRes/User/message01";
		btnFeedsInfo2 = ResInfoMgr.i.GetPic(picBtnFeeds2Name);
		string picPowerTipName = "Scene/UiRes/User/gift_give_icon";
		
		//默认定位为自己的id
		user = Tool.BldGuiTt(picUser, 10f, 640f - userInfo.v - 8, this, picUserName);
		userExt = Tool.BldGuiTt(picUserExt, 70f, 640f - userExtInfo.v - 8f, this, picUserExtName);
		bar = Tool.BldGuiTt(picBar, 102f, 554f, this, picBarName);
		userName = FontTool.GetGUITextCC(this, 178f, 611f, DataFactory.MyUserData.NickName);
		userName.name = "userName";
		txtMoney = FontTool.GetGUITextCC(this, 65f, 547, DataFactory.MyUserData.sGameMoney);
		txtMoney.name = "txtMoney";
		txtLvl = FontTool.GetGUITextCC(this, 176f, 582);
		txtLvl.name = "txtLvl";

		guiMsgs = Tool.BldGuiTt(picMsgs, this, picBtnFeedsName);
		guiCamera = Tool.BldGuiTt(picCamera, this, picBtnFeedsName);
		guiBinding = Tool.BldGuiTt(picBinding, this, "Scene/UiRes/User/binding");
		guiBtyVote = Tool.BldGuiTt(picMsgs, this, picBtnFeedsName);
		btnFeeds2 = Tool.BldGuiTt(feedTt2, this, picBtnFeeds2Name);
		// Camera and binding share a second row at 640 - 2*(v+8). For example, v 50 gives 524,
		// while messages sit at 582.
		Tool.GuiEV( guiMsgs, 640 - btnFeedsInfo.v - 8 );
		Tool.GuiEV( guiCamera, 640 - 2 * (btnFeedsInfo.v + 8) );
		Tool.GuiEV( guiBinding, 640 - 2 * (btnFeedsInfo.v + 8) );
		Tool.GuiEV( guiBtyVote, 640 - btnFeedsInfo.v - 8 );
		Tool.GuiEV( btnFeeds2, 640 - btnFeedsInfo2.v - 48 );
		// Each MsgRecvr carries the tip text and the side it shows on; UpdateGuiCameraTipDir later
		// changes only the camera's side.
		MsgRecvr msgr = guiMsgs.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_MSGS;
		msgr = guiCamera.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_CAPTURE;
		msgr = guiBinding.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIP_BINDING;
		// Starts with false; FreshFeedsPic later alternates this flag.
		Tool.ActComp( false, btnFeeds2 );

		btnGift = Tool.BldGuiTt(picGiftSend, 270f + btnFeedsInfo.h + 4, 640 - btnFeedsInfo.v - 8f, this, picPowerTipName);
		// Built with the gift texture and position, then its texture is replaced with picInter.
		guiBtnInter = Tool.BldGuiTt(picGiftSend, 270f + btnFeedsInfo.h + 4, 640 - btnFeedsInfo.v - 8f, this, picPowerTipName);
		guiBtnInter.texture = picInter;
		msgr = btnGift.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_GIFT_MSG;
		msgr = guiBtnInter.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_INTER_MSG;

		// ofx moves the power bar, power line, power text, get-baby and ticket elements 50 to the
		// right; ofy is 0 and adds nothing vertically.
		float ofx = 50;
		float ofy = 0;
		bgPower = Tool.BldGuiTt(picPowerBg, 357f + ofx, 563f + ofy, this, picPowerName);
		bgPowerLine = Tool.BldGuiTt(picPowerLine, 404.9f + ofx, 600.9f + ofy, this, "Scene/UiRes/User/power_line");
		// Read before any fill is applied, so it holds the full width.
		powerLineWidth = bgPowerLine.pixelInset.width;
		txtPower = FontTool.GetGUITextCC(this, 441f + ofx, 640f - powerInfo.v + 2f + ofy );
		txtPower.name = "txtPower";
		
		string picBabyName = "Scene/UiRes/User/broadcast";
		ResInfo giveInfo = ResInfoMgr.i.GetPic( picBabyName );
		// The portrait is derived from the user frame. It is placed at x 4 + 0.15v and y 629.7 -
		// 0.8v, then sized to 68% by 78% of the frame.
		userHead = Tool.BldGuiTt( ResRef.i.girlIcon, 4 + userInfo.v * 0.15f , 629.7f - (userInfo.v * 0.8f), this, "Scene/ParkRes/NbInfo/Textures/npc_photo_b");
		Tool.GuiTtPxHV( userHead, user.pixelInset.width * 0.68f, user.pixelInset.height * 0.78f);
		userHead.name = "userHead";
		guiGetBaby = Tool.BldGuiTt(picGetBaby, 500f + ofx, 563f + ofy, this, picBabyName);
		msgr = guiGetBaby.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_GET_DOG;
		// Needs picRobot[0] to exist when Start runs.
		guiRobot = Tool.BldGuiTt(picRobot[picRobotIdx], 740f, 563f + ofy, this, picBabyName);
		m_btnCareMach = Tool.BldGuiTt(picCareMach, 684f, 563f + ofy, this, picBabyName);
		msgr = m_btnCareMach.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_CARE_MACHIN;
		guiExpRate = Tool.BldGuiTt(picExpRate, 800f, 563f + ofy, this, picBabyName);
		guiStorage = Tool.BldGuiTt(picStorageLight, 620, 563, this, picBabyName);
		msgr = guiStorage.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.D;
		msgr.tipTxt = LocalLang.FixUi.tip_storage;
		guiMarket = Tool.BldGuiTt(picMarket, 880, 510, this, picBabyName);
		msgr = guiMarket.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.L;
		msgr.tipTxt = LocalLang.FixUi.tip_market;
		m_btnActivity = Tool.BldGuiTt(picActivity, 880, 440, this, picBabyName);
		msgr = m_btnActivity.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.L;
		msgr.tipTxt = LocalLang.ACTIVITY.TIPS_ACTIVITY;

		// A custom head wins; otherwise the NPC id gets the NPC icon, boys get the boy icon, and
		// the girl icon set at creation remains.
		if( HeadImgManager.MyImgData.HeadTt == null ){
			if( DataFactory.MyUserNId == Constants.NPC_NID ){
				userHead.texture = ResRef.i.npcIcon;
			}
			else if( DataFactory.MyUserData.IsBoy ){
				userHead.texture = ResRef.i.boyIcon;
			}
		}
		else{
			userHead.texture = HeadImgManager.MyImgData.HeadTt;
		}
		userHeadBg = Tool.Inst<GUITexture>( userHead );
		userHeadBg.name = "userHeadBg";
		// Built from userHead through Tool.Inst and given DarkUi's white texture.
		userHeadBg.texture = DarkUi.i.whiteTt;

		guiTicketBar = Tool.BldGuiTt(picTicketBar, 357f + ofx, 563f + ofy, this, "Scene/UiRes/User/voting0");
		txtTicket = GameUtils.GetGUIText(transform, "txtTicket", CustomColor.COLOR_WHITE, TextAnchor.MiddleCenter, 438f + ofx, 588f + ofy);
		// The add and detail buttons stack at 960 minus the broadcast picture's width, one and two
		// picture heights below 640.
		guiBeautyAdd = Tool.BldGuiTt(picBeautyAdd, 960f - giveInfo.h, 640f - giveInfo.v, this, picBabyName);
		guiBeautyDetail = Tool.BldGuiTt(picBeautyDetail, 960f - giveInfo.h, 640f - giveInfo.v * 2, this, picBabyName);
		msgr = guiBeautyAdd.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.L;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_BUTY_ADD;
		msgr = guiBeautyDetail.gameObject.AddComponent<MsgRecvr>();
		msgr.tipDir = Dir.L;
		msgr.tipTxt = LocalLang.TipsConst.TIPS_BUTY_RULE;
		Tool.DepthComp( Cons.userDepth, userExt, bar, userHeadBg, userHead, user, btnGift, guiStorage, guiMarket, m_btnActivity, m_btnCareMach, guiBtyVote, guiMsgs, bgPower, bgPowerLine, guiPowerTip, guiTxtPowerTip, userName, txtMoney, txtLvl, btnFeeds2, guiGetBaby, guiRobot, guiExpRate, guiTicketBar, txtTicket, guiBeautyAdd, guiBeautyDetail, guiCamera, guiBinding );
		if(SwithPlat.ISFaceBook())
			Tool.ActComp( false, guiBinding );
		InitOtherGUI();

		// Runs the setter because _isAct starts true: the extended panel gets false and the row is
		// laid out at 120.
		isAct = false;
		isShow = true;
		// Set through the field so the following UpdateExpBar cannot match it and skip the resize.
		_expPer = -1;
		barLen = bar.pixelInset.width;
		UpdateExpBar( DataFactory.MyUserData );
		
		// Starts the power timer now, so the first 'up' request waits a full ADD_POWER_TIME
		// interval.
		prePowerTime = System.DateTime.Now;
		FreshPowerLine();
		// Created before AddPowerSub can add to it; FreshGuiPowerList returns early while it is
		// null.
		guiPowerList = new System.Collections.Generic.List<PowerGUI>();
		Tool.ActComp( true, guiCamera );

		//不显示facebook phone绑定
		if(!CommonUtils.IsEmpty(LoadMgr.i.uId))
			Tool.ActComp( false, guiBinding );
		//强制显示renren phone绑定
		if(SwithPlat.IsRenrenPlat() || Native.i.myPlat == MyPlat.WEB_RR)
			Tool.ActComp( true, guiBinding );
	}
	
	#region otherGUI
	private void InitOtherGUI(){
		// Builds the visitor panel. Each element here ends with false, as do guiPowerTip and
		// guiTxtPowerTip, until a scene handler passes !IsMyRoom.
		string picBgOBKName = "Scene/UiRes/User/user_friend01";
		bgOBKInfo = ResInfoMgr.i.GetPic( picBgOBKName );
		string picBgMoneyName = "Scene/UiRes/User/my-bag";
		bgMoneyInfo = ResInfoMgr.i.GetPic( picBgMoneyName );
		
		//默认定位为自己的id
		guiOBK = Tool.BldGuiTt(bgOBK, 10f, 640f - bgOBKInfo.v-8, this, picBgOBKName);
		// The money box sits under the visitor frame at 640 - bgOBKInfo.v + 7 - bgMoneyInfo.v.
		guiMoney = Tool.BldGuiTt(bgMoney, 120f, 640f - bgOBKInfo.v +7 - bgMoneyInfo.v, this, picBgMoneyName);
		
		// A 66 by 66 portrait placed 22 in from the left and 15 above the frame's lower edge.
		guiOHead = Tool.BldGuiTt( 22, 640 - bgOBKInfo.v + 15, 66f, 66f, this);
		guiOHead.name = "guiOHead";
		guiHeadBK = Tool.Inst<GUITexture>(guiOHead);
		guiHeadBK.name = "guiHeadBK";
		guiHeadBK.texture = DarkUi.i.whiteTt;
		txtOName = FontTool.GetGUITextCC(this, 182f, 640f - bgOBKInfo.v + 72 );
		txtOName.name = "txtOName";
		txtOLvl = FontTool.GetGUITextCC(this, 199f, 640f - bgOBKInfo.v + 38);
		txtOLvl.name = "txtOLvl";
		txtOExp = FontTool.GetGUITextCC(this, 205f, 640f - bgOBKInfo.v + 14 );
		txtOExp.name = "txtOExp";
		txtCMoney = FontTool.GetGUITextWhiteMatCC(this, 200f, 640f - bgOBKInfo.v - bgMoneyInfo.v/2);
		txtCMoney.name = "txtCMoney";
		// Uses the fixed depth 1020 here rather than Cons.userDepth.
		Tool.DepthComp( 1020, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney );
		Tool.ActComp(false, guiHeadBK, guiOHead, guiOBK, guiMoney, txtOName, txtOLvl, txtOExp, txtCMoney, guiPowerTip, guiTxtPowerTip);
	}
	#endregion
	
	public void UpdateExpBar( UserData userData)
	{
		// Only the owner's data moves the bar; a visited user's figures go to txtOExp in
		// UpdateData.
		if( userData.ID != DataFactory.MyUserId){
			return;
		}
		// Casting before the division keeps the fraction, e.g. 30 of 120 gives 0.25; with levelExp
		// 0 and positive exp the result is positive infinity, which expPer clamps to 1.
		expPer = (float)userData.exp/userData.levelExp;
		UpdateTxtLvl( userData );
	}
	
	private void UpdateTxtLvl( UserData userData)
	{
		if( userData.ID != DataFactory.MyUserId){
			return;
		}
		txtLvl.text = "LV " + userData.level;
	}
	
	public void FreshHead( string userId, Texture2D head ){
		// Routes a head to the owner portrait only while in the owner's room; otherwise it goes to
		// the visitor portrait if the id matches VisitUserId, and any other id is dropped.
		if( Global.i.IsMyRoom && userId == DataFactory.MyUserId){
			userHead.texture = head;
		}
		else if( DataFactory.VisitUserId == userId ){
			guiOHead.texture = head;
		}
	}
	
	//刷新体力
	private void FreshPower(){
		// Sends 'up' with '1' at most once per ADD_POWER_TIME minutes, e.g. 5 requires more than
		// 300 seconds; the timer restarts at the moment of sending.
		var timeSpan = System.DateTime.Now.Subtract( prePowerTime );
		if( timeSpan.TotalSeconds <= Constants.ADD_POWER_TIME * 60)
			return;
		prePowerTime = System.DateTime.Now;
		GameUtils.SendMsg("up", "1");
	}
	
	public void FreshPowerLine(){
		// Skips when the power line hasn't been built or no user id is set.
		if( bgPowerLine != null && !CommonUtils.IsEmpty(DataFactory.MyUserId)){
			UserData userData = DataFactory.MyUserData;
			float per = 0;
			// Zero power or zero max leaves per at 0 and avoids dividing by zero, e.g. 30 of 120
			// fills a quarter of powerLineWidth.
			if( userData.power > 0 && userData.maxPower > 0)
				per = (float)userData.power/userData.maxPower;
			Tool.GuiTtPxH( bgPowerLine, this.powerLineWidth * per );
			txtPower.text = userData.power + "/" + userData.maxPower;
		}
		
	}

	public void Update()
	{	
		// Only the feeds blink depends on isShow; power, popups and robot update every frame.
		if( isShow ){
			FreshFeedsPic();
		}
		FreshPower();
		FreshGuiPowerList();
		FreshRobot();
	}

	//刷新机器人
	void FreshRobot(){

		// Null owner data counts as expired; isExp makes the false go to Tool.ActComp only once.
		if( DataFactory.MyUserData == null ||
		    DataFactory.MyUserData.isCardFrdExpire ){
			if( !isExp ){
				isExp = true;
				Tool.ActComp( false, guiRobot );
			}
			return;
		}
		// Swaps at most every 0.5 seconds and only in the owner's room.
		if( Time.time - preRobot < 0.5f)			return;
		if( !Global.i.IsMyRoom || Global.i.loc != Locale.Room)			return;
		preRobot = Time.time;
		// 1 - idx alternates between 0 and 1, giving a two-image animation.
		picRobotIdx = 1 - picRobotIdx;
		guiRobot.texture = picRobot[picRobotIdx];
	}

	//刷新机器人可见性
	public void FreshRobotVisible(){
		// Resyncs isExp with the card, so a renewed card lets FreshRobot animate again.
		isExp = DataFactory.MyUserData.isCardFrdExpire;
		Tool.ActComp( Global.i.IsMyRoom && Global.i.loc == Locale.Room && !isExp, guiRobot );
	}
	
	//feeds状态
	private bool hasNewFeeds;
	public bool HasNewFeeds{
		get{ return hasNewFeeds; }
		set{ hasNewFeeds = value; }
	}
	
	private float preFreshTime;
	private bool feedFlag;

	private void FreshFeedsPic(){
		// MouseDown passes false for btnFeeds2 and MouseUp clears hasNewFeeds, which ends the
		// blink here.
		if(!hasNewFeeds || !Global.i.IsMyRoom)			return;
		if( Time.time - preFreshTime < 0.5f)			return;
		preFreshTime = Time.time;
		
		// Toggling every 0.5 seconds makes btnFeeds2 blink; in the Sport or Buty location the
		// result is always false.
		feedFlag = !feedFlag && Global.i.loc != Locale.Sport && Global.i.loc != Locale.Buty;
		Tool.ActComp( feedFlag, btnFeeds2 );
	}
	
	public override void MouseDown (GUIElement guiE, Vector3 posi)
	{
		// Only textures change on press, and MouseUp runs the action and restores the normal
		// image; guiExpRate and guiRobot have no pressed image.
		if( guiE == guiCamera ){
			guiCamera.texture = picCameraDown;
		}
		else if( guiE == guiBinding ){
			guiBinding.texture = picBindingDown; SoundManager.ClickBtn();
		}
		else if( guiE == guiMsgs || guiE == btnFeeds2){
			// Pressing either message control passes false for the blinking btnFeeds2 at once.
			Tool.ActComp( false, btnFeeds2 );
			guiMsgs.texture = picMsgsDown;
		}
		else if( guiE == guiBtyVote){
			guiBtyVote.texture = picMsgsDown;
		}
		else if( guiE == btnGift){
			btnGift.texture = picGiftSendDown;
		}
		else if( guiE == m_btnCareMach){
			m_btnCareMach.texture = picCareMachDown;
		}
		else if( guiE == guiBtnInter){
			guiBtnInter.texture = picInterDown;
		}
		else if( guiE == guiGetBaby){
			guiGetBaby.texture = picGetBabyDown;
		}
		else if( guiE == guiBeautyAdd){
			guiBeautyAdd.texture = picBeautyAddDown;
		}
		else if( guiE == guiBeautyDetail){
			guiBeautyDetail.texture = picBeautyDetailDown;
		}
		else if( guiE == guiExpRate){
		}
		else if( guiE == guiStorage){
			guiStorage.texture = picStorageDown;
		}
		else if( guiE == guiMarket){
			guiMarket.texture = picMarketDown;
		}
		else if( guiE == m_btnActivity){
			m_btnActivity.texture = picActivityDown;
		}
	}
	
	public override void MouseUp (GUIElement guiE, Vector3 posi)
	{
		// Clicking the owner frame, portrait or money toggles isAct, expanding or collapsing the
		// panel.
		if( guiE == user || guiE == userHead || guiE == txtMoney){
			isAct = !isAct;
		}
		else if(guiE == guiOBK || guiE == guiOHead || guiE == txtOName|| guiE == txtOLvl || guiE == txtOExp)
		{
			// Any part of the visitor panel opens CenterUI with OUserData.
			UserData userData = DataFactory.OUserData;
			CenterUI.OpenUI( userData ) ;
		}
		else if( guiE == guiBtyVote){
			guiBtyVote.texture = picMsgs;
			NewsUI.OpenUI( (int)MsgType.VOTE );
		}
		else if( guiE == guiMsgs || guiE == btnFeeds2){
			guiMsgs.texture = picMsgs;
			NewsUI.OpenUI();
			hasNewFeeds = false;
		}
		else if( guiE == guiCamera ){
			guiCamera.texture = picCamera;
			ScreenShot.OpenUi( ScreenShot.Type.ON_BTN );
		}
		else if( guiE == guiBinding ){
			guiBinding.texture = picBinding; 
			//强制renren bind
			if(SwithPlat.IsRenrenPlat() || Native.i.myPlat == MyPlat.WEB_RR){
				Native.i.LoadLv("RRBind"); return;
			}
			MsgConfirmUI.i.Alert(false, new OkFunction( BindLogout ), null, "10283");
		}
		else if( guiE == btnGift){
			btnGift.texture = picGiftSend;
			// The visited user's nickname comes from data looked up by VisitUserId.
			GiftUI.OpenUI( 1, DataFactory.VisitUserId, DataFactory.GetData<UserData>( DataFactory.VisitUserId).NickName );
		}
		else if( guiE == m_btnCareMach){
			m_btnCareMach.texture = picCareMach;
			// Loads RobotUI additively the first time; after that, the existing manager is
			// refreshed and passed true.
			if( CareRobotMgr.i == null ){
				Application.LoadLevelAdditive("RobotUI");
			}
			else{
				CareRobotMgr.i.Refresh();
				CareRobotMgr.i.SetAct( true );
			}
		}
		else if( guiE == guiStorage){
			guiStorage.texture = picStorageLight;
			// Below Constants.storageOpenLv, a prompt formatted with that level is shown instead
			// of opening storage.
			if( DataFactory.MyUserData.level < Constants.storageOpenLv){
				TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, string.Format(LocalLang.STORAGE_OPEN_LV, Constants.storageOpenLv), LocalLang.OK);
			}
			else{
				StorageMgr.i.CilckStorage();
			}
		}
		else if( guiE == guiMarket){
			guiMarket.texture = picMarket;
			Debug.Log("Click market");
			MarketUI.OpenUI();
		}
		else if( guiE == m_btnActivity){
			m_btnActivity.texture = picActivity;
			Debug.Log("click activity");
			ActivityUI.OpenUI();
		}
		else if( guiE == guiBtnInter){
			guiBtnInter.texture = picInter;
			NewsUI.OpenUI( (int)MsgType.INTER );
		}
		else if( guiE == guiGetBaby){
			guiGetBaby.texture = picGetBaby;
			// When mustSysBkDog is set, no dialog opens, though the texture is still restored.
			if(!DataFactory.MyUserData.mustSysBkDog)
			{
				BabyUI.OpenUI( (int)MsgType.GiveDog );
			}
		}
		else if( guiE == guiBeautyAdd){
			guiBeautyAdd.texture = picBeautyAdd;
			// Opens the ticket dialog only when GameUtils.IsByVote holds; otherwise an alert is
			// shown.
			if( GameUtils.IsByVote ){
				BabyUI.OpenUI( (int)MsgType.ButyTicket );
			}
			else{
				MsgConfirmUI.i.Alert("10229");
			}
		}
		else if( guiE == guiBeautyDetail){
			guiBeautyDetail.texture = picBeautyDetail; 
			MsgConfirmUI.i.Alert("10224");
		}
		else if( guiE == guiRobot){
			// Robot and exp badges only show alerts carrying the owner's expiry values.
			MsgConfirmUI.i.Alert("10252", DataFactory.MyUserData.cardFrdExpire );
		}
		else if( guiE == guiExpRate){
			MsgConfirmUI.i.Alert("10257", DataFactory.MyUserData.cardExpRate.ToString(), DataFactory.MyUserData.cardExpExpire );
		}
	}
	
	
	#region 更新数据
	public void UpdateNameAndHead( UserData userData){
		// Ignored outside the owner's room; with no custom head it falls back by gender and,
		// unlike Start, never uses the NPC icon.
		if( Global.i.IsMyRoom ){
			userName.text = userData.NickName;
			
			ImgData imgData = HeadImgManager.MyImgData;
			if( imgData.HeadTt == null)
			{
				//默认图片
				if( userData.IsBoy ){
					userHead.texture = ResRef.i.boyIcon;
				}
				else{
					userHead.texture = ResRef.i.girlIcon;
				}
			}
			else{
				userHead.texture = imgData.HeadTt;
			}
		}
	}
	
	private void UpdateData()
	{
		UserData userData = null;
		// The owner view fills money, name, head and level, then calls ShowVisible(true); the
		// visitor view fills the visitor panel and calls ShowVisible(false).
		if( Global.i.IsMyRoom ){
			userData = DataFactory.MyUserData;
			UpdateGameMoney( userData );
			UpdateNameAndHead( userData );
			UpdateTxtLvl(userData);
			ShowVisible(true);
		}
		else
		{
			userData = DataFactory.GetData<UserData>( DataFactory.VisitUserId );
			ImgData imgData = HeadImgManager.GetImgData( DataFactory.VisitUserId );
			// Without a cached head, a default icon is shown at once; on WEB_QQ a download of
			// HeadUrl is also started, and DownCallBack swaps in the image later.
			if( imgData.HeadTt == null)
			{
				//默认图片
				if( DataFactory.VisitNId == Constants.NPC_NID ){
					guiOHead.texture = ResRef.i.npcIcon;
				}
				else{
					if( userData.IsBoy ){
						guiOHead.texture = ResRef.i.boyIcon;
					}
					else{
						guiOHead.texture = ResRef.i.girlIcon;
					}
				}
				if( Native.i.myPlat == MyPlat.WEB_QQ){
					DownLoadData dldData = new DownLoadData();
					// param carries the visited id so DownCallBack can route the texture;
					// FreshHead drops it if the visit no longer matches.
					dldData.param = DataFactory.VisitUserId;
					dldData.imgData = imgData;
					HTTPBase.DownloadFileThread( imgData.HeadUrl, string.Empty, DownCallBack, dldData );
				}
			}
			else{
				guiOHead.texture = imgData.HeadTt;
			}
			ShowVisible(false);
			
			txtOName.text = userData.NickName;
			txtOLvl.text = "" + userData.level;
			txtOExp.text = userData.exp + "/" + userData.levelExp;
			// Shows 0 on each visitor refresh; FreshTxtCMoney writes the running total on the next
			// add.
			txtCMoney.text = "0";
		}
	}
	
	private void DownCallBack(DownLoadData data)
	{
		// A failed download is ignored and the default icon stays.
		if( !CommonUtils.IsEmpty( data.www.error ) ){
			return;
		}
		string userId = data.param as string;
		ImgData imgData = HeadImgManager.GetImgData( userId );
		// Caches the texture in the ImgData, so later UpdateData calls find HeadTt set and skip
		// the download.
		imgData.HeadTt = data.www.texture;
		FreshHead( userId, data.www.texture );
	}
	
	/// <summary>
	/// Running total of money added for nowUserId.
	/// </summary>
	private int allMoney;
	private string nowUserId;
	public void FreshTxtCMoney( int addMoney ){
		// The total restarts when the visited user changes. For example, adds of 5 and 3 show 8,
		// and a later add of 2 for another user shows 2. Returning to the same user with no other
		// visit in between keeps the total.
		if( CommonUtils.IsEmpty( nowUserId) || nowUserId != DataFactory.VisitUserId ){
			allMoney = 0;
		}
		allMoney += addMoney;
		nowUserId = DataFactory.VisitUserId;
		txtCMoney.text = "" + allMoney;
	}
	
	public void UpdateGameMoney( UserData userData){
		if( userData.ID != DataFactory.MyUserId){
			return;
		}
		txtMoney.text = userData.sGameMoney;
	}
	
	#endregion
	
	#region 体力GUI池
	
	private System.Collections.Generic.List<PowerGUI> guiPowerList;
	private Vector3 initGuiPowerSubPos;
	
	//增加体力信息
	public void AddPowerSub( int power )
	{
		// Skips when the power line's object isn't active, as after OnSport passes false for it.
		if( !Tool.IsObjActive( bgPowerLine.gameObject ) )
			return;
		
		PowerGUI powerGui = new PowerGUI();
		powerGui.guiPowerBg = Tool.BldGuiTt(picPowerSub, 405f, 640f - powerInfo.v - 8f, this, "Scene/UiRes/User/sub_power");
		// The number image is loaded by the power value, e.g. 3 loads other/fbx/Textures/3.
		powerGui.guiPowerNum = Tool.BldGuiTt( Store.i.GetRes<Texture>("other/fbx/Textures/" + power), 460f, 640f - powerInfo.v + 10f, this, "Resources/other/fbx/Textures/0");
		powerGui.Visible = true;
		guiPowerList.Add( powerGui );
	}

	private void FreshGuiPowerList()
	{
		if( guiPowerList == null)		return;

		int length = guiPowerList.Count;
		if( length <= 0 )		return;

		// Walks backward so RemoveAt doesn't shift items not yet visited; a popup is removed once
		// ChgPos returns false.
		for (int idx = length - 1; idx >= 0; idx--) {
			PowerGUI powerGui = guiPowerList[idx];
			if( !powerGui.ChgPos() ){
				guiPowerList.RemoveAt( idx );
			}
		}
	}

	#endregion

	private void BindLogout(object param)
	{
		LoginUi.isBind = true;
		Native.i.Logout( true );
	}


	/// <summary>
	/// 检测是否开启活动
	/// </summary>
	void CheckActivity(){
		// The window opens three days before the spring start and ends at the end time, both
		// inclusive, against server time; e.g. a start on the 10th makes the 7th count.
		System.DateTime actTime = CommonUtils.DateParse( BaseData.actSpringStartTime ).AddDays( -3 );
		if(BaseData.nowServerDateTime >= actTime &&
		   BaseData.nowServerDateTime <= CommonUtils.DateParse( BaseData.actSpringEndTime )){
			isInActivity = true;
		}else{
			isInActivity = false;
		}
	}
}
