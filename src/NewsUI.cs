/*
 * Runs a full-screen message panel that lists one category of messages at a time: visits, votes,
 * gifts, notices, mail, relationships, or one of four notice feeds. The panel lets the user scroll
 * the list and act on each entry. Static OpenUI picks a category and stores it in
 * BaseUI.pVals[NEWS_UI], then either loads the level or sets IsAct on the live instance. The IsAct
 * setter calls SetVisible, which sets showType, rebuilds the rows through ShowNews, GetMsgList and
 * InitItemDatas, and shows the header parts for that type. A fixed pool of showCnt NewsItem rows
 * is recycled while scrolling: StartDrag moves the rows and rebinds any row that leaves the view
 * through SetItemMsg. MouseDown, MouseMove and MouseUp share dragPosis to tell taps from drags and
 * to run the button actions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewsUI : BaseUI
{
	/// <summary>
	/// These values are also the keys of MsgManager.Instance.hasNewMsgDict. For types 1 to 3 the
	/// value minus one is the index into guiMenuArr and its two background arrays: VISIT 0, GIFT 1,
	/// NOTICE 2.
	/// </summary>
	public const int SHOW_TYPE_NONE = 0;
	public const int SHOW_TYPE_VISIT = 1;
	public const int SHOW_TYPE_GIFT = 2;
	public const int SHOW_TYPE_NOTICE = 3;
	public const int SHOW_TYPE_EMAIL = 4;
	public const int SHOW_TYPE_INTER = 5;
	public const int SHOW_TYPE_CITY = 6;
	public const int SHOW_TYPE_FRD = 7;
	public const int SHOW_TYPE_LOVE = 8;
	public const int SHOW_TYPE_SYS = 9;
	public const int SHOW_TYPE_BTY_VOTE = 10;
	/// <summary>
	/// Set in Awake and cleared in GC. The static methods treat null as "no panel exists".
	/// </summary>
	private static NewsUI _i;
	/// <summary>
	/// Flipped every half second by Update to blink logLight while MsgManager reports new messages.
	/// </summary>
	private bool logFlag;
	/// <summary>
	/// Distance one up or down arrow scrolls. Start sets it to three row heights.
	/// </summary>
	private float pageV;
	public Texture2D picMenuBg, picMenuBgDown, picMenuVisit, picMenuNotice, picMenuGift, picMenuEmail, picInterTitle, picEmailTitle, picCityTitle;
	public Texture2D picTop, picMid, picMid2, picBtm, picBtnClose, picBtnCloseDown, picLogLight;
	private GUITexture guiMenuBg, guiMenuBgDown;
	private GUITexture[] guiMenuBgArr;
	private GUITexture[] guiMenuBgDownArr;
	private GUITexture guiMenuVisit, guiMenuNotice, guiMenuGift, guiMenuEmail;
	private GUITexture[] guiMenuArr;
	private GUITexture guiInterTitle, guiEmailTitle;
	private GUIText txtTtl;

	/// <summary>
	/// Empty fallback, so newMsgList holds a list rather than null after GetMsgList and ShowNews.
	/// </summary>
	private List<MsgData> dftList = new List<MsgData> ();
	/// <summary>
	/// Number of row objects. They are created once and then reused for every message index.
	/// </summary>
	private int showCnt = 10;

	public Texture2D picMenuCity, picMenuFrd, picMenuLove, picMenuSys;
	private GUITexture guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG,
		guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove;
	public Texture2D picBtnGB, picBtnGBDown, picBtnCancel, picBtnCancelDown,
		picBtnQH, picBtnQHDown, picBtnBack, picBtnBackDown, picBtnDel, picBtnDelDown,
		picBtnRemove, picBtnRemoveDown;

	private GUITexture bgTop, bgMid, bgMid2, bgMid3, bgBtm, btnClose, logLight, up, upAll, down, downAll;
	public Texture2D picMid3;
	public Texture2D picSend, picSendDown, picDetail, picDetailDown;
	public Texture2D bgBlackList, bgBlackListDown;
	public Texture2D bgVisit, bgVisitDown, bgBoy, bgGirl;
	public Texture2D upTt, upOnTt, upAllTt, upAllOnTt, downTt, downOnTt, downAllTt, downAllOnTt;
	public Texture2D[] picInterLvl, picInterLvl2;

	public Texture2D picBtnCity, picBtnCityDown;
	private GUITexture guiBtnCity;

	public Texture2D picBtnEmail, picBtnEmailDown, picBtnClear, picBtnClearDown;

	private GUITexture guiBtnEmail, guiBtnClear;
	private GUIText txtBtnEmail, txtBtnClear;

	public Texture2D[] picBtnGGArr, picBtnGGDownArr;

	private GUIText txtBtnCity;

	public Transform dragParent;
	/// <summary>
	/// Time.time of the last blink toggle. Update uses it to pace the 0.5 second blink.
	/// </summary>
	private float preFreshTime;
	/// <summary>
	/// Height of one row, computed in Start as 144 times bgMidInfo.v. Scroll bounds, page size and
	/// row placement all derive from it.
	/// </summary>
	private float itemHeight;
	private float initX;
	private bool isAct;
	private bool isFirst;
	/// <summary>
	/// Last pointer position of each pressed element under dragParent. MouseDown adds it, MouseMove
	/// updates it, and MouseUp reads and removes it, so a MouseUp or MouseMove on a row element
	/// expects a prior MouseDown.
	/// </summary>
	private KvList<GUIElement, Vector3> dragPosis = new KvList<GUIElement, Vector3> ();
	/// <summary>
	/// Scroll distance still to animate. StartDrag consumes it in SmoothDamp steps until less than
	/// 1 unit remains.
	/// </summary>
	private float dragVal;
	/// <summary>
	/// Total scroll offset from the top of the list. ValidDragVal keeps it between 0 and
	/// maxDragVal, with extra slack allowed while a finger drags.
	/// </summary>
	private float currDragVal;
	/// <summary>
	/// SmoothDamp smoothing time: 0.1 for finger drags and 0.2 for arrow jumps and snap-backs.
	/// </summary>
	private float dragTime;
	/// <summary>
	/// While true, Update calls StartDrag every frame.
	/// </summary>
	private bool isDrag;
	/// <summary>
	/// Largest scroll offset for the current list. ShowNews and FreshNews recompute it.
	/// </summary>
	private float maxDragVal;
	/// <summary>
	/// Velocity state that SmoothDamp updates by reference. StopDrag zeroes it so a new animation
	/// starts at rest.
	/// </summary>
	private float dragSpeed;
	/// <summary>
	/// Current category. It is public because static OpenUI reads it to decide which view to
	/// reopen.
	/// </summary>
	public int showType = 0;

	private ResInfo bgBtmInfo;
	private ResInfo bgMidInfo;
	private ResInfo bgTopInfo;
	private ResInfo logTitleInfo;
	private ResInfo giftTitleInfo;
	private ResInfo picBtnCityInfo;
	private ResInfo picBtnEmailInfo;
	/// <summary>
	/// X of the first menu tab, laid out for four tabs. FreshMenu positions the third of the three
	/// main tabs from it.
	/// </summary>
	private float menuInitX;
	private float itemWidth;
	/// <summary>
	/// Tap area of the latest "get more" row. MouseUp compares against it to send the load-more
	/// request.
	/// </summary>
	private GUITexture clickTexture;
	/// <summary>
	/// List the rows are currently bound to. Indexes stored in showMsgIdx and NewsItem.msgIdx point
	/// into it.
	/// </summary>
	private List<MsgData> newMsgList;
	/// <summary>
	/// Rows in on-screen order from top to bottom. StartDrag moves rows between the ends of this
	/// list as they wrap.
	/// </summary>
	public List<NewsItem> itemList;
	/// <summary>
	/// Set by MouseDown for relationship rows and read by MouseUp when the remove button is
	/// released. True confirms with DeleteRelationFunc; false confirms with RemoveFunc. It is one
	/// field for all rows, so the most recently pressed row decides.
	/// </summary>
	private bool deleteRelation = true;

    /// <summary>
    /// Seven relationship labels indexed by InterData.GetLvl(). initText fills them. The same-sex
    /// and different-sex tables differ only at indices 5 and 6.
    /// </summary>
    public static string[] m_textSameSex = new string[7];

    public static string[] m_textDiffSex = new string[7];

	/// <summary>
	/// Labels for the shared feed button, indexed city 0, friend 1, love 2, system 3. This is the
	/// same order as picBtnGGArr and picBtnGGDownArr.
	/// </summary>
	public string[] TXT_BTN_GG_ARR;
	public void Awake ()
	{
		// Parents the panel under Global's transform and registers the singleton. The label arrays
		// are filled here because Start already reads TXT_BTN_GG_ARR[0].
		transform.parent = Global.i.transform;
		_i = this;
		TXT_BTN_GG_ARR = new string[] {
				LocalLang.UITxtConst.BTNQUANCHENGSEND,
				LocalLang.UITxtConst.BTNFINDFRIEND,
				LocalLang.UITxtConst.BTNDOGLOVE,
				LocalLang.UITxtConst.SYSNOTICE,
		};
		ALERT_TITLES = new string[] {
				LocalLang.CommConst.ALERT_TITLE_1,
				LocalLang.CommConst.ALERT_TITLE_2,
				LocalLang.CommConst.ALERT_TITLE_3,
				LocalLang.CommConst.ALERT_TITLE_4,
		};
	}

	/// <summary>
	/// Feed detail alert titles, indexed system 0, city 1, friend 2, love 3, as mapped in MouseUp.
	/// </summary>
	public string[] ALERT_TITLES;
	public static NewsUI i {
		get { return _i; }
	}

	/// <summary>
	/// Chooses the category when called without arguments. Visiting someone else's room always
	/// gives VISIT. In your own room, pending news selects the first key still flagged and marks it
	/// read. Otherwise the last showType is reused unless it was a feed, mail or relationship view,
	/// and in that case VISIT is used.
	/// </summary>
	public static void OpenUI (params object[] paramVals)
	{
		/**没有传递参数或参数为0时，使用消息列表*/
		if (paramVals == null || paramVals.Length <= 0) {
			Dictionary<int, bool> dict = MsgManager.Instance.hasNewMsgDict;
			if (!Global.i.IsMyRoom) {
				paramVals = new object[] {
						SHOW_TYPE_VISIT	
				};
			}
			else if (MsgManager.Instance.hasNewMsg && dict != null) {
				foreach (int key in dict.Keys) {
					if (dict [key]) {
						paramVals = new object[] {
								key
								};
						/**标为已读**/
						dict [key] = false;
						break;
					}
				}
			}
			else if (_i != null && 
				_i.showType != SHOW_TYPE_INTER && 
				_i.showType != SHOW_TYPE_SYS && 
				_i.showType != SHOW_TYPE_CITY && 
				_i.showType != SHOW_TYPE_FRD && 
				_i.showType != SHOW_TYPE_LOVE && 
				_i.showType != SHOW_TYPE_EMAIL) {
				paramVals = new object[] {
						_i.showType	
				};
			}
			else {
				paramVals = new object[] {
						SHOW_TYPE_VISIT	
				};
			}
		}
		// Opening mail clears the new-mail marker, but only while a House instance exists.
		if (paramVals != null && paramVals.Length == 1) {
			int type = (int)paramVals [0];
			if (type == SHOW_TYPE_EMAIL) {
				if (House.i != null) {
					House.i.HideNewEmail ();
					EmailMng.i.HasNewEmailData = false;
				}
			}
		}
		// pVals must be written before IsAct is set, because the setter reads pVals[NEWS_UI][0].
		// For a fresh load, the new instance's Start ends by setting IsAct, which reads the values
		// stored here.
		if (_i != null) {
			BaseUI.pVals [NEWS_UI] = paramVals;
			_i.IsAct = true;
			return;
		}
		BaseUI.LoadLevel (NEWS_UI);
		BaseUI.pVals [NEWS_UI] = paramVals;
	}

	/// <summary>
	/// Hides the panel without destroying it, so the rows and layout survive for the next OpenUI.
	/// </summary>
	public static void Unact ()
	{
		if (_i == null) {
			return;
		}
		_i.IsAct = false;
	}

	public static bool IsOpen {
		get {
			return _i != null && _i.IsAct;
		}
	}

	/// <summary>
	/// True only when the panel exists, is active, and is showing exactly this category.
	/// </summary>
	public static bool IsOpenType (int type)
	{
		return _i != null && _i.IsAct && _i.showType == type;
	}

	/// <summary>
	/// Reopening with the same type re-fetches the list and rebuilds the rows, but only if that
	/// category is on screen.
	/// </summary>
	public static void FreshNewUI (int type)
	{
		if (IsOpenType (type)) {
			OpenUI (type);
		}
	}

	public bool IsAct {
		get {
			return isAct;
		}
		// Also runs when closing, and still casts the first stored parameter to int. The entry
		// therefore has to be a boxed int even when only hiding.
		set {
			isAct = value;
			SetVisible (isAct, (int)BaseUI.pVals [NEWS_UI] [0]);
		}
	}

	/// <summary>
	/// In your own room the Notice tab (index 2) takes the third slot. When visiting, the Gift tab
	/// is hidden, so Notice moves into the second slot. For example, with itemWidth 126 it sits at
	/// menuInitX + 252 at home and menuInitX + 126 away.
	/// </summary>
	private void FreshMenu ()
	{
		if (Global.i.IsMyRoom) {
			Tool.GuiEH (guiMenuArr [2], menuInitX + itemWidth * 2);
			Tool.GuiEH (guiMenuBgArr [2], menuInitX + itemWidth * 2);
			Tool.GuiEH (guiMenuBgDownArr [2], menuInitX + itemWidth * 2);
		}
		else {
			Tool.GuiEH (guiMenuArr [2], menuInitX + itemWidth);
			Tool.GuiEH (guiMenuBgArr [2], menuInitX + itemWidth);
			Tool.GuiEH (guiMenuBgDownArr [2], menuInitX + itemWidth);
		}
	}

	/// <summary>
	/// SHOW_TYPE_NONE keeps the previous showType. On hide, any scroll animation is stopped so it
	/// cannot resume on reopen. In both cases the global new-message flag is cleared and the
	/// blinking light is hidden.
	/// </summary>
	private void SetVisible (bool visible, int type)
	{
		Tool.ActComp (visible, this);
		if (visible && type != SHOW_TYPE_NONE) {
			showType = type;
		}
		if (visible) {
			// bgMid and bgMid3 are the prototypes that CreateItem clones for row backgrounds, so
			// the originals stay hidden.
			Tool.SetActiveSelf (bgMid.gameObject, false);
			Tool.SetActiveSelf (bgMid3.gameObject, false);
			ShowNews ();
			// Every header part is hidden first, and the switch below turns on only the parts the
			// current type needs.
			Tool.ActComp (false, guiMenuBgDownArr, guiMenuArr, guiMenuBgArr, guiInterTitle, guiEmailTitle, txtTtl, guiBtnCity, guiBtnEmail, guiBtnClear, txtBtnEmail, txtBtnClear
				, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove
				, txtBtnCity);
			switch (showType) {
			// For the three main tabs, the pressed background at index showType - 1 marks the
			// selected tab. Visiting also hides the Gift tab at index 1.
			case SHOW_TYPE_VISIT:
				if (Global.i.IsMyRoom) {
					MsgManager.Instance.hasNewMsgDict [showType] = false;
					Tool.ActComp (true, guiMenuBgDownArr [showType - 1], guiMenuArr, guiMenuBgArr);
				}
				else {
					Tool.ActComp (true, guiMenuBgDownArr [showType - 1], guiMenuArr, guiMenuBgArr);
					Tool.ActComp (false, guiMenuArr [1], guiMenuBgArr [1]);
				}
				break;
			// Vote lists show no tabs or title, only the rows.
			case SHOW_TYPE_BTY_VOTE:
				break;
			case SHOW_TYPE_GIFT:
				// Gift is cleared as read in both own and visited rooms, unlike VISIT and NOTICE,
				// which clear only at home.
				MsgManager.Instance.hasNewMsgDict [showType] = false;
				Tool.ActComp (true, guiMenuBgDownArr [showType - 1], guiMenuArr, guiMenuBgArr);
				break;
			case SHOW_TYPE_NOTICE:
				if (Global.i.IsMyRoom) {
					MsgManager.Instance.hasNewMsgDict [showType] = false;
					Tool.ActComp (true, guiMenuBgDownArr [showType - 1], guiMenuArr, guiMenuBgArr);
				}
				else {
					Tool.ActComp (true, guiMenuBgDownArr [showType - 1], guiMenuArr, guiMenuBgArr);
					Tool.ActComp (false, guiMenuArr [1], guiMenuBgArr [1]);
				}
				break;
			// At home the mail button sits just right of centre (Cons.hGameH + 2), with the clear
			// button on the left. When visiting, the mail button is centred by shifting it half
			// its width left, and clear is hidden.
			case SHOW_TYPE_EMAIL:
				Tool.ActComp (true, guiEmailTitle, txtTtl, guiBtnEmail, guiBtnClear, txtBtnEmail, txtBtnClear);
				txtTtl.text = LocalLang.UITxtConst.BTNLIUYANBAN;
				if (Global.i.IsMyRoom) {
					Tool.GuiEH (guiBtnEmail, Cons.hGameH + 2);
					Tool.GuiEH (txtBtnEmail, Cons.hGameH + 2 + picBtnEmailInfo.h / 2);
				}
				else {
					Tool.GuiEH (guiBtnEmail, Cons.hGameH - picBtnEmailInfo.h / 2);
					Tool.GuiEH (txtBtnEmail, Cons.hGameH);
					Tool.ActComp (false, guiBtnClear, txtBtnClear);
				}
				break;
			case SHOW_TYPE_INTER:
				Tool.ActComp (true, guiInterTitle, txtTtl);
				txtTtl.text = LocalLang.UITxtConst.BTNRELAITONSHIP;
				break;
			// The four feed views share one layout. The selected feed tab gets picMenuBgDown and
			// the shared button takes that feed's art and label. The system view uses the pressed
			// art picBtnGGDownArr[3], while the others use normal art.
			case SHOW_TYPE_SYS:
				guiMenuSysBG.texture = picMenuBgDown;
				guiMenuCityBG.texture = picMenuBg;
				guiMenuFrdBG.texture = picMenuBg;
				guiMenuLoveBG.texture = picMenuBg;

				guiBtnCity.texture = picBtnGGDownArr [3];
				txtBtnCity.text = TXT_BTN_GG_ARR [3];
				Tool.ActComp (true, guiBtnCity);
				Tool.ActComp (true, txtBtnCity);
				Tool.ActComp (true, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG
					, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove);
				break;
			case SHOW_TYPE_CITY:
				guiMenuSysBG.texture = picMenuBg;
				guiMenuCityBG.texture = picMenuBgDown;
				guiMenuFrdBG.texture = picMenuBg;
				guiMenuLoveBG.texture = picMenuBg;

				guiBtnCity.texture = picBtnGGArr [0];
				txtBtnCity.text = TXT_BTN_GG_ARR [0];
				Tool.ActComp (true, guiBtnCity);
				Tool.ActComp (true, txtBtnCity);
				Tool.ActComp (true, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG
					, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove);
				break;
			case SHOW_TYPE_FRD:
				guiMenuSysBG.texture = picMenuBg;
				guiMenuCityBG.texture = picMenuBg;
				guiMenuFrdBG.texture = picMenuBgDown;
				guiMenuLoveBG.texture = picMenuBg;

				guiBtnCity.texture = picBtnGGArr [1];
				txtBtnCity.text = TXT_BTN_GG_ARR [1];
				Tool.ActComp (true, guiBtnCity);
				Tool.ActComp (true, txtBtnCity);
				Tool.ActComp (true, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG
					, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove);
				break;
			case SHOW_TYPE_LOVE:
				guiMenuSysBG.texture = picMenuBg;
				guiMenuCityBG.texture = picMenuBg;
				guiMenuFrdBG.texture = picMenuBg;
				guiMenuLoveBG.texture = picMenuBgDown;

				guiBtnCity.texture = picBtnGGArr [2];
				txtBtnCity.text = TXT_BTN_GG_ARR [2];

				Tool.ActComp (true, guiBtnCity);
				Tool.ActComp (true, txtBtnCity);
				Tool.ActComp (true, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG
					, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove);
				break;
			default:
				break;
			}
			// Run after the switch so the Notice tab's position matches whether the Gift tab is
			// shown.
			FreshMenu ();
		}
		else {
			Tool.SetActiveSelf (gameObject, true);
			StopDrag ();
		}
		MsgManager.Instance.hasNewMsg = false;

		Tool.SetActiveSelf (logLight.gameObject, false);
	}

	public void GC ()
	{
		// Clearing the singleton makes IsOpen, Unact and OpenUI treat the panel as gone. itemList
		// must exist, so Start must have run.
		_i = null;
		int len = itemList.Count;
		for (int i = 0; i < len; i++) {
			NewsItem item = itemList [i];
			item.GC ();
		}
	}

	private void GotoTop ()
	{
		// Resets only the scroll state and the first visible index. InitItemDatas moves the rows
		// back separately.
		showMsgIdx = 0;
		isDrag = false;
		dragSpeed = 0;
		dragVal = 0;
		currDragVal = 0;
	}

    /// <summary>
    /// 初始化文本
    /// </summary>
    public static void initText()
    {
        // Indices 0 to 4 are the same for both tables. Only the two highest levels, 5 and 6, have
        // separate same-sex and different-sex labels.
        m_textSameSex[0] = LocalLang.UITxtConst.BTNENERMY;

        m_textSameSex[1] = LocalLang.UITxtConst.BTNLENGMO;

        m_textSameSex[2] = LocalLang.UITxtConst.BTNFRIEND;
		
		m_textSameSex[3] = LocalLang.UITxtConst.BTNHAOYOU;
		
		m_textSameSex[4] = LocalLang.UITxtConst.BTNQINMI;
		
		m_textSameSex[5] = LocalLang.UITxtConst.BTNSIDANG;
		
		m_textSameSex[6] = LocalLang.UITxtConst.BTNHAOJIYOU;
		
		
		m_textDiffSex[0] = LocalLang.UITxtConst.BTNENERMY;
		
		m_textDiffSex[1] = LocalLang.UITxtConst.BTNLENGMO;
		
		m_textDiffSex[2] = LocalLang.UITxtConst.BTNFRIEND;
		
		m_textDiffSex[3] = LocalLang.UITxtConst.BTNHAOYOU;
		
		m_textDiffSex[4] = LocalLang.UITxtConst.BTNQINMI;
		
		m_textDiffSex[5] = LocalLang.UITxtConst.BTNXIANGLOVE;
		
		m_textDiffSex[6] = LocalLang.UITxtConst.BTNLOVER;
        
    }

	public void Start ()
	{
		// isFirst makes the first InitItemDatas create the rows instead of reusing them.
		isFirst = true;
        initText();
		string picBtmPath = "Scene/SettleUI/Res/find-out_03";
		bgBtmInfo = ResInfoMgr.i.GetPic (picBtmPath);
		string picMidPath = "Scene/SettleUI/NewsRes/message_p02";
		bgMidInfo = ResInfoMgr.i.GetPic (picMidPath);
		string picMid2Path = "Scene/SettleUI/Res/projects_p03";
		string picTopPath = "Scene/SettleUI/NewsRes/message_p01";
		bgTopInfo = ResInfoMgr.i.GetPic (picTopPath);
		string logTitlePath = "Lang/button_liwu";
		ResInfo logTitleInfo = ResInfoMgr.i.GetPic (logTitlePath);
		// Layout is in a 960 by 640 space, and ResInfo.h is used as the art's width. initX centres
		// the panel: a top art 600 wide gives initX = 180.
		initX = (960 - bgTopInfo.h) / 2;
		// Tabs sit at the bottom edge of the top frame, which is itself drawn flush with the top
		// of the screen.
		float menuY = 640 - bgTopInfo.v;
		//处理菜单相关的预置
		{
			// These two are templates only. They are cloned three times below and then destroyed.
			guiMenuBg = Tool.BldGuiTt (picMenuBg, initX, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			guiMenuBgDown = Tool.BldGuiTt (picMenuBgDown, initX, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			guiMenuVisit = Tool.BldGuiTt (picMenuVisit, initX, menuY, this, logTitlePath);
			guiMenuNotice = Tool.BldGuiTt (picMenuNotice, initX, menuY, this, logTitlePath);
			guiMenuGift = Tool.BldGuiTt (picMenuGift, initX, menuY, this, logTitlePath);
			guiMenuArr = new GUITexture[] {
				guiMenuVisit, guiMenuGift, guiMenuNotice
   			};
			int len = 3;
			guiMenuBgArr = new GUITexture[len];
			guiMenuBgDownArr = new GUITexture[len];
//			初始化菜单
			itemWidth = logTitleInfo.h + 6;
			menuInitX = initX + (bgTopInfo.h - itemWidth * 4) / 2;
			for (int i = 0; i < len; i++) {
				guiMenuBgArr [i] = Tool.Inst (guiMenuBg);
				guiMenuBgDownArr [i] = Tool.Inst (guiMenuBgDown);
				Tool.GuiEH (guiMenuBgArr [i], menuInitX + i * itemWidth);
				Tool.GuiEH (guiMenuBgDownArr [i], menuInitX + i * itemWidth);
				Tool.GuiEH (guiMenuArr [i], menuInitX + i * itemWidth);
			}
			Tool.Destroy (guiMenuBg, guiMenuBgDown);
			string relationshipPath="Lang/relationship_p00";
			ResInfo relationshipInfo=ResInfoMgr.i.GetPic(relationshipPath);
			// Both titles are centred using the relationship title's width.
			guiInterTitle = Tool.BldGuiTt (picInterTitle, initX + bgTopInfo.h / 2 - relationshipInfo.h / 2, 640 - bgTopInfo.v, this, relationshipPath);
			guiEmailTitle = Tool.BldGuiTt (picEmailTitle, initX + bgTopInfo.h / 2 - relationshipInfo.h / 2, 640 - bgTopInfo.v, this, relationshipPath);
			
			txtTtl = GameUtils.GetGUITextBtnMatMidCenter (transform, "txtInterTtl", initX + bgTopInfo.h / 2 + 20, 640 - bgTopInfo.v / 2 - 20, 
					LocalLang.UITxtConst.BTNRELAITONSHIP);
			
			menuInitX = initX + (bgTopInfo.h - itemWidth * 4) / 2;
			
			// The four feed tabs in slot order are city, friend, love, system. Each icon is inset
			// 25 from its slot.
			guiMenuCityBG = Tool.BldGuiTt (picMenuBg, menuInitX, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			guiMenuFrdBG = Tool.BldGuiTt (picMenuBg, menuInitX + itemWidth, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			guiMenuLoveBG = Tool.BldGuiTt (picMenuBg, menuInitX + itemWidth * 2, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			guiMenuSysBG = Tool.BldGuiTt (picMenuBg, menuInitX + itemWidth * 3, menuY, this, "Scene/SettleUI/NewsRes/button_defult");
			
			guiMenuCity = Tool.BldGuiTt (picMenuCity, menuInitX + 25, menuY, this);
			guiMenuFrd = Tool.BldGuiTt (picMenuFrd, menuInitX + itemWidth + 25, menuY, this);
			guiMenuLove = Tool.BldGuiTt (picMenuLove, menuInitX + itemWidth * 2 + 25, menuY, this);
			guiMenuSys = Tool.BldGuiTt (picMenuSys, menuInitX + itemWidth * 3 + 25, menuY, this);
		}
		//处理上半背景
		{
			bgBtm = Tool.BldGuiTt (picBtm, initX, 0, this, picBtmPath);
			// The middle backgrounds are parented to dragParent, which MouseDown uses to recognise
			// touches on the scrolling area.
			bgMid = Tool.BldGuiTt (picMid, initX, bgBtmInfo.v, dragParent, picMidPath);
			bgMid2 = Tool.BldGuiTt (picMid2, initX, bgBtmInfo.v, dragParent, picMid2Path);
			bgTop = Tool.BldGuiTt (picTop, initX, 640 - bgTopInfo.v, this, picTopPath);

			logLight = Tool.BldGuiTt (picLogLight, initX + 70, 640 - bgTopInfo.v + 10, this, "Scene/UiRes/User/message01");

			btnClose = Tool.BldGuiTt (picBtnClose, initX + 560, 585, this, "Scene/ShopRes/Shop/Close");

			// Stretches bgMid2 to fill the list box between the top and bottom frames. ShowNews
			// uses the same height as BOX_V.
			Tool.GuiTtV (bgMid2, 640 - bgTopInfo.v - bgBtmInfo.v);
			bgMid3 = Tool.BldGuiTt (picMid3, this, picMidPath);
			string picUpDownArrPath="Scene/SettleUI/NewsRes/up1";
			// The up arrows are placed on the right and the down arrows on the left, all at y 58
			// alongside the bottom buttons.
			up = Tool.BldGuiTt (upTt, initX + 420, 58, this, picUpDownArrPath);
			upAll = Tool.BldGuiTt (upAllTt, initX + 490, 58, this, picUpDownArrPath);
			down = Tool.BldGuiTt (downTt, initX + 120, 58, this, picUpDownArrPath);
			downAll = Tool.BldGuiTt (downAllTt, initX + 50, 58, this, picUpDownArrPath);
			up.gameObject.AddComponent<MsgRecvr> ();
			upAll.gameObject.AddComponent<MsgRecvr> ();
			down.gameObject.AddComponent<MsgRecvr> ();
			downAll.gameObject.AddComponent<MsgRecvr> ();
		}
		{
			string picBtnArrPath = "Lang/broadcast_b";
			string picBtn128Path = "Lang/btn_128_64";
			picBtnEmailInfo = ResInfoMgr.i.GetPic (picBtn128Path);
			picBtnCityInfo = ResInfoMgr.i.GetPic (picBtnArrPath);
			// The feed button is centred on Cons.hGameH. The mail and clear buttons sit on either
			// side of it with a gap of 2.
			guiBtnCity = Tool.BldGuiTt (picBtnCity, Cons.hGameH - picBtnCityInfo.h / 2, 58, this, picBtnArrPath);
			guiBtnEmail = Tool.BldGuiTt (picBtnEmail, Cons.hGameH + 2, 58, this, picBtn128Path);
			guiBtnClear = Tool.BldGuiTt (picBtnClear, Cons.hGameH - picBtnEmailInfo.h - 2, 58, this, picBtn128Path);

			txtBtnEmail = GameUtils.GetGUITextBtnMatMidCenter (transform, "txtBtnEmail", Cons.hGameH + 2 + picBtnEmailInfo.h / 2, 58 + picBtnEmailInfo.v / 2, LocalLang.UITxtConst.BTNLIUYAN);
			txtBtnClear = GameUtils.GetGUITextBtnMatMidCenter (transform, "txtBtnClear", Cons.hGameH - picBtnEmailInfo.h / 2 - 2, 58 + picBtnEmailInfo.v / 2, LocalLang.UITxtConst.BTNCLEAR);

			txtBtnCity = GameUtils.GetGUITextBtnMatMidCenter (transform, "txtBtnGGArr", Cons.hGameH + 10, 58 + picBtnEmailInfo.v / 2, TXT_BTN_GG_ARR [0]);
		}

		// The scrolling backgrounds use Cons.newsUIDepth, while the frame, tabs and buttons share
		// depth 11100, so the two layers are ordered independently.
		Tool.DepthComp (Cons.newsUIDepth, bgMid2, bgMid, bgMid3);
		Tool.DepthComp (11100, bgTop, bgBtm, up, upAll, down, downAll, logLight, guiMenuBgArr, guiMenuBgDownArr, guiMenuArr, btnClose
			, guiInterTitle, guiEmailTitle, txtTtl, guiBtnCity, guiBtnEmail, guiBtnClear, txtBtnEmail, txtBtnClear
			, guiMenuSysBG, guiMenuCityBG, guiMenuFrdBG, guiMenuLoveBG
			, guiMenuSys, guiMenuCity, guiMenuFrd, guiMenuLove, txtBtnCity);
		// Each arrow page is three rows. For example, itemHeight 100 gives pageV 300.
		itemHeight = 144 * bgMidInfo.v;
		pageV = 3 * itemHeight;
		// These must exist before IsAct is set, because that path reaches CreateNewsItems, which
		// adds rows to itemList.
		itemList = new List<NewsItem> ();
		dragPosis = new KvList<GUIElement, Vector3> ();
		IsAct = true;
	}

	public void Update ()
	{
		// Each frame advances any pending scroll by one smoothed step.
		if (isDrag) {
			StartDrag ();
		}
		// Blinks the light while new messages are flagged, toggling at most once every 0.5
		// seconds.
		if (MsgManager.Instance.hasNewMsg && Time.time - preFreshTime > 0.5f) {
			if (Time.time - preFreshTime > 0.5f) {
				preFreshTime = Time.time;
				logFlag = !logFlag;
				Tool.ActComp (logFlag, logLight);
			}
		}
	}

	private void StopDrag ()
	{
		isDrag = false;
		dragSpeed = 0;
		// Subtracting the unconsumed remainder makes currDragVal match how far the rows actually
		// moved. For example, an offset of 300 with 0.6 still pending becomes 299.4.
		currDragVal -= dragVal;
		dragVal = 0;
	}

	private void StartDrag ()
	{
		// Movement under one unit is dropped and the animation ends.
		if (Mathf.Abs (dragVal) < 1) {
			StopDrag ();
			return;
		}
		// Each frame steps from 0 toward the remaining distance, so the step shrinks as dragVal is
		// consumed.
		float nextDragVal = Mathf.SmoothDamp (
			currentValue: 0, 
			targetValue: dragVal, 
			currentVelocity: ref dragSpeed, 
			smoothTime: dragTime);
		int len = itemList.Count;
		// A positive step moves rows upward. A row whose top passes 960 is moved just below the
		// last row and bound to index showMsgIdx + showCnt. The loop index does not advance after
		// a move because Remove shifts the list, and the moved row is then reached again at the
		// end and dragged too. With showMsgIdx 0 and 10 rows, the first wrap binds message 10 and
		// the rows then show messages 1 to 10.
		if (nextDragVal > 0) {
			for (int i = 0; i < len;) {
				NewsItem item = itemList [i];
				if (item.topY > 960) {
					item.SetPosY (itemList [len - 1].topY - itemHeight);
					itemList.Remove (item);
					itemList.Add (item);
					SetItemMsg (showMsgIdx + showCnt, item);
					showMsgIdx++;
				}
				else {
					item.DragY (nextDragVal);
					i++;
				}
			}
		}
		else {
			// A negative step walks from the bottom. A row that falls below -320 is rebound to
			// showMsgIdx - 1 and moved above the first row.
			for (int i = len - 1; i >= 0;) {
				NewsItem item = itemList [i];
				if (item.topY < -320) {
					showMsgIdx--;
					SetItemMsg (showMsgIdx, item);
					item.SetPosY (itemList [0].topY + itemHeight);
					itemList.Remove (item);
					itemList.Insert (0, item);
				}
				else {
					item.DragY (nextDragVal);
					i--;
				}
			}
		}
		// Only the distance actually stepped is removed, leaving the rest for later frames.
		dragVal -= nextDragVal;
	}

	private void SetItemMsg (int msgIdx, NewsItem item)
	{
		// Binds a row to message msgIdx, or makes it blank. The index is stored on the row in
		// every case.
		if (newMsgList == null) {
			return;
		}
		int len = newMsgList.Count;
		if (msgIdx < len && msgIdx >= 0) {
			MsgData msgData = newMsgList [msgIdx];
			item.SetMsg (msgData);
		}
		else {
			// Only the slot exactly one past the end of a non-empty list can become a "get more"
			// row, and only while the category's end flag says the server has more. With 25
			// messages, index 25 gets the prompt, while index 26 or any negative index is blank.
			if (len != 0 && msgIdx == len) {
				if ((showType == SHOW_TYPE_VISIT && !MsgManager.msgEnd) ||
					(showType == SHOW_TYPE_BTY_VOTE && !MsgManager.msgBtyVoteEnd) ||
					(showType == SHOW_TYPE_GIFT && !GiftManager.i.msgEnd) 
					|| (showType == SHOW_TYPE_CITY && !NoticeUserMng.i.msgEnd) 
					|| (showType == SHOW_TYPE_SYS && !NoticeUserMng.i.msgSysEnd) 
					|| (showType == SHOW_TYPE_FRD && !NoticeUserMng.i.msgFrdEnd) 
					|| (showType == SHOW_TYPE_LOVE && !NoticeUserMng.i.msgLoveEnd) 
					|| (showType == SHOW_TYPE_EMAIL && !EmailMng.i.msgEnd)
					) {
					Debug.Log ("[NewsUI.SetItemMsg] show click get more msg... ");
					item.SetMsg (null);
					// Each prompt creates a new label and tap texture. clickTexture keeps the
					// latest one, which is the one MouseUp responds to.
					GUIText msgNext = GameUtils.GetGUIText (dragParent, "msgNext", CustomColor.COLOR_ORG, TextAnchor.UpperCenter);
					msgNext.text = LocalLang.CommConst.STR_CLICK_GET_MORE;
					item.msgNext = msgNext;
					clickTexture = Tool.BldGuiTt (initX, 0, 600, (int)itemHeight, dragParent);
					item.ClickTexture = clickTexture;
					item.SetMsgNext (initX);
					Tool.ActComp (true, clickTexture);
				}
				else {
					item.SetMsg (null);
				}
			}
			else {
				item.SetMsg (null);
			}
		}
		item.msgIdx = msgIdx;
	}

	private void CreateNewsItems ()
	{
		// Initial rows are bound to messages 0 through showCnt - 1, top to bottom.
		for (int i = 0; i < showCnt; i++) {
			NewsItem item = CreateItem ();
			SetItemMsg (i, item);
		}
	}

	public int showMsgIdx;

	private void ShowNews ()
	{
		newMsgList = GetMsgList ();
		if (newMsgList == null) {
			newMsgList = dftList;
		}
		int len = newMsgList.Count;
		showMsgIdx = 0;
		float BOX_V = 640 - bgTopInfo.v - bgBtmInfo.v;
		// The extra row leaves room for the "get more" slot. For example, 5 messages, itemHeight
		// 100 and a box 400 high give 200. With 2 messages the result is -100, which is clamped to
		// 0, so the list cannot scroll.
		maxDragVal = (len + 1) * itemHeight - BOX_V;
		if (maxDragVal < 0) {
			maxDragVal = 0;
		}
		InitItemDatas ();
	}

	private List<MsgData> GetMsgList ()
	{
		List<MsgData> newMsgList = null;
		string myUserId = DataFactory.MyUserId;
		// When visiting another room, the visited user's id is used for the visit, vote and mail
		// lists. The gift list and notice feeds do not depend on it.
		if (!Global.i.IsMyRoom) {
			myUserId = DataFactory.VisitUserId;
		}
		{
			switch (showType) {
			case SHOW_TYPE_VISIT:
				newMsgList = MsgManager.Instance.GetMsgDataList (myUserId, 5);
				break;
			case SHOW_TYPE_BTY_VOTE:
				newMsgList = MsgManager.Instance.GetMsgDataList (myUserId, 11);
				break;
			case SHOW_TYPE_NOTICE:
				newMsgList = MsgManager.Instance.GetMsgDataList (Constants.MSG_SYSTEM_SID, 1);
				break;
			case SHOW_TYPE_GIFT:
				newMsgList = GiftManager.i.giftMsgList;
				break;
			case SHOW_TYPE_EMAIL:
				newMsgList = EmailMng.i.GetMsgList (myUserId);
				break;
			case SHOW_TYPE_INTER:
				newMsgList = InterMng.Instance.GetMsgList ();
				break;
			case SHOW_TYPE_SYS:
				newMsgList = NoticeUserMng.i.msgSysList;
				break;
			case SHOW_TYPE_CITY:
				newMsgList = NoticeUserMng.i.msgList;
				break;
			case SHOW_TYPE_FRD:
				newMsgList = NoticeUserMng.i.msgFrdList;
				break;
			case SHOW_TYPE_LOVE:
				newMsgList = NoticeUserMng.i.msgLoveList;
				break;
			default:
				break;
			}
		}
		if (newMsgList == null) {
			newMsgList = dftList;
		}
		return newMsgList;
	}

	public void FreshNews (int newCnt)
	{
		// Keeps the rows on the same messages after newCnt entries appear ahead of them: both the
		// index and the scroll offset shift. For example, with newCnt 3 and itemHeight 100,
		// showMsgIdx goes from 0 to 3 and currDragVal grows by 300, so the new entries sit above
		// and can be scrolled to.
		showMsgIdx += newCnt;
		newMsgList = GetMsgList ();
		int len = newMsgList.Count;
		currDragVal += newCnt * itemHeight;
		float BOX_V = 640 - bgTopInfo.v - bgBtmInfo.v;
		maxDragVal = (len + 1) * itemHeight - BOX_V;
		if (maxDragVal < 0) {
			maxDragVal = 0;
		}
		for (int i = 0; i < itemList.Count; i++) {
			NewsItem item = itemList [i];
			SetItemMsg (showMsgIdx + i, item);
		}
	}

	private void InitItemDatas ()
	{
		// Rows are created once. Later calls reset the scroll and put each row back at its
		// starting slot.
		if (isFirst) {
			isFirst = false;
			CreateNewsItems ();
		}
		else {
			GotoTop ();
			for (int i = 0; i < showCnt; i++) {
				NewsItem item = itemList [i];
				// Row i's y is 640 minus the top frame height minus (i + 1) row heights. For
				// example, a top height of 100 and itemHeight 100 put row 0 at 440 and row 1 at
				// 340.
				item.SetPos (initX, 640 - bgTopInfo.v - i * itemHeight - itemHeight);
				SetItemMsg (i, item);
			}
		}
	}

	public void FreshHead (string userId)
	{
		// Refreshes the avatar only on rows currently showing messages from userId. Null rows are
		// skipped.
		foreach (NewsItem item in itemList) {
			if (item == null) {
				continue;
			}
			if (item.fromUserId == userId) {
				item.FreshHeadImg (userId);
			}
		}
	}

	private NewsItem CreateItem ()
	{
		NewsItem item = new NewsItem ();
		GUIText msgText = GameUtils.GetGUITextOrgMat (dragParent, "msgText", TextAnchor.UpperLeft);
		GUIText dateText = GameUtils.GetGUITextOrgMat (dragParent, "dateText", TextAnchor.UpperRight);
		// itemIdx is the row's creation order. Odd rows clone bgMid and even rows clone bgMid3,
		// which alternates the row backgrounds.
		item.itemIdx = itemList.Count;
		GUITexture itemBgTexture = null;
		if (itemList.Count % 2 == 1) {
			itemBgTexture = (GUITexture)GameObject.Instantiate (bgMid);
		}
		else {
			itemBgTexture = (GUITexture)(GameObject.Instantiate (bgMid3));
		}
		Tool.GuiTtV (itemBgTexture, itemHeight);
		itemBgTexture.transform.parent = dragParent;
		item.bgTexture = itemBgTexture;
		// Every action button a row could need is built once per row. MouseDown shows the subset
		// that fits the message type.
		item.guiAddBlackList = Tool.BldGuiTt (bgBlackList, dragParent, "Lang/visit01");
		item.visitTt = Tool.BldGuiTt (bgVisit, dragParent, "Lang/visit01");
		item.guiSend = Tool.BldGuiTt (picSend, dragParent, "Lang/gift_log_b");
		item.guiDetail = Tool.BldGuiTt (picDetail, dragParent, "Lang/accept_b");

		item.headTt = Tool.BldGuiTt (bgBoy, dragParent, "Scene/ParkRes/NbInfo/Textures/npc_photo_b");
		item.guiBtnGB = Tool.BldGuiTt (picBtnGB, dragParent, "Lang/accept_b");
		item.guiBtnCancel = Tool.BldGuiTt (picBtnCancel, dragParent, "Lang/accept_b");
		item.guiBtnQH = Tool.BldGuiTt (picBtnQH, dragParent, "Lang/accept_b");
		item.guiBtnBack = Tool.BldGuiTt (picBtnBack, dragParent, "Lang/accept_b");
		item.guiBtnDel = Tool.BldGuiTt (picBtnDel, dragParent, "Lang/accept_b");
		item.guiBtnRemove = Tool.BldGuiTt (picBtnRemove, dragParent, "Lang/accept_b");
		Tool.GuiTtHV (item.headTt, itemHeight - 20);
		item.msgText = msgText;
		item.dateText = dateText;

		GUIText txtBtnBlackList = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnBlackList",  0, 0, 
			LocalLang.UITxtConst.JUEJIAO);
		GUIText txtBtnVisit = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnVisit",  0, 0, 
			LocalLang.UITxtConst.BTNVISIT);
		GUIText txtBtnSend = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnSend",  0, 0, 
			LocalLang.UITxtConst.BTNSENDGIFT);
		GUIText txtBtnDetail = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnDetail",  0, 0, 
			LocalLang.UITxtConst.BTNWATCH);

		GUIText txtBtnGB = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnGB",  0, 0, 
			LocalLang.UITxtConst.BTNGAOBAI);
		GUIText txtBtnCancel = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnCancel",  0, 0, 
			LocalLang.UITxtConst.BTNCANCEL);
		GUIText txtBtnQH = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnQH",  0, 0, 
			LocalLang.UITxtConst.BTNQIUHUN);
		GUIText txtBtnBack = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnBack",  0, 0, 
			LocalLang.UITxtConst.BTNHUIFU);
		GUIText txtBtnDel = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnDel",  0, 0, 
			LocalLang.UITxtConst.BTNDELETE);
		GUIText txtBtnRemove = GameUtils.GetGUITextBtnMatMidCenter (dragParent, "txtBtnRemove",  0, 0, 
			LocalLang.UITxtConst.BTNJIECHU);

		item.txtBtnBlackList = txtBtnBlackList;
		item.txtBtnVisit = txtBtnVisit;
		item.txtBtnSend = txtBtnSend;
		item.txtBtnDetail = txtBtnDetail;
		item.txtBtnGB = txtBtnGB;
		item.txtBtnCancel = txtBtnCancel;
		item.txtBtnQH = txtBtnQH;
		item.txtBtnBack = txtBtnBack;
		item.txtBtnDel = txtBtnDel;
		item.txtBtnRemove = txtBtnRemove;

		item.guiInterLvl = Tool.BldGuiTt (picInterLvl [0], dragParent, "Scene/InterUI/res/bar_sign1");
		// This label is parented to the panel's transform rather than dragParent, so touching it
		// does not enter the row handling in MouseDown.
		item.txtLvlName = GameUtils.GetGUITextBtnMatMidCenter (
			transform, "txtLvlName",
			0, 0, 
			m_textSameSex[0]);

		// Uses the same slot formula as InitItemDatas, placing the new row below the ones already
		// created.
		item.SetPos (initX, 640 - bgTopInfo.v - itemList.Count * itemHeight - itemHeight);
		itemList.Add (item);
		return item;
	}

	public override void MouseDown (GUIElement guiE, Vector3 posi)
	{
		if (guiE == btnClose) {
			btnClose.texture = picBtnCloseDown;
			return;
		}
		// A press on the scrolling area records the start point for drag and tap checks. It then
		// hides action buttons row by row until the press is found to hit a button, which only
		// switches that button to its pressed art.
		if (guiE.transform.parent == dragParent) {
			dragPosis.Add (guiE, posi);
			foreach (NewsItem item in itemList) {
				Tool.ActComp (false, item.visitTt, item.guiAddBlackList, item.guiSend, item.guiDetail, item.guiBtnBack, item.guiBtnDel, item.guiBtnCancel, item.guiBtnRemove
					, item.txtBtnVisit, item.txtBtnBlackList, item.txtBtnSend, item.txtBtnDetail, item.txtBtnBack, item.txtBtnDel, item.txtBtnCancel, item.txtBtnRemove);
				if (guiE == item.visitTt || guiE == item.txtBtnVisit) {
					item.visitTt.texture = bgVisitDown;
					return;
				}
				if (guiE == item.guiAddBlackList || guiE == item.txtBtnBlackList) {
					item.guiAddBlackList.texture = bgBlackListDown;
					return;
				}
				if (guiE == item.guiSend || guiE == item.txtBtnSend) {
					item.guiSend.texture = picSendDown;
					return;
				}
				if (guiE == item.guiDetail || guiE == item.txtBtnDetail) {
					item.guiDetail.texture = picDetailDown;
					return;
				}
				if (guiE == item.guiBtnGB || guiE == item.txtBtnGB) {
					item.guiBtnGB.texture = picBtnGBDown;
					return;
				}
				if (guiE == item.guiBtnQH || guiE == item.txtBtnQH) {
					item.guiBtnQH.texture = picBtnQHDown;
					return;
				}
				if (guiE == item.guiBtnBack || guiE == item.txtBtnBack) {
					item.guiBtnBack.texture = picBtnBackDown;
					return;
				}
				if (guiE == item.guiBtnDel || guiE == item.txtBtnDel) {
					item.guiBtnDel.texture = picBtnDelDown;
					return;
				}
				if (guiE == item.guiBtnRemove || guiE == item.txtBtnRemove) {
					item.guiBtnRemove.texture = picBtnRemoveDown;
					return;
				}
				if (guiE == item.guiBtnCancel || guiE == item.txtBtnCancel) {
					item.guiBtnCancel.texture = picBtnCancelDown;
					return;
				}
				// If the press was not on a button, Clicked reports whether it hit this row. If
				// so, the buttons for this message type are shown. Rows sent by the current user
				// get none.
				switch (showType) {
				case SHOW_TYPE_VISIT:
					if (item.Clicked (guiE)) {
						if (item.fromUserId != DataFactory.MyUserId) {
							/**离线到访*/
							if (Global.i.IsMyRoom && 
								item.msgData.MsgId == "10099" 
								&& !ParkMgr.i.HasFrdByYxId (item.fromUserId)
								) {
								Tool.ActComp (true, item.visitTt, item.guiDetail, item.txtBtnVisit, item.txtBtnDetail);
							}
							else {
								Tool.ActComp (true, item.visitTt, item.guiSend, item.txtBtnVisit, item.txtBtnSend);
								if (!ParkMgr.i.IsInBlackList (item.msgData.fromId)) {
									Tool.ActComp (true, item.guiAddBlackList, item.txtBtnBlackList);
								}
								else {
									Tool.ActComp (false, item.guiAddBlackList, item.txtBtnBlackList);
								}
							}
						}
					}
					break;
				case SHOW_TYPE_BTY_VOTE:
					if (item.Clicked (guiE)) {
						if (item.fromUserId != DataFactory.MyUserId) {
							Tool.ActComp (true, item.visitTt, item.txtBtnVisit);
						}
					}
					break;
				case SHOW_TYPE_GIFT:
					if (item.Clicked (guiE)) {
						if (item.fromUserId != DataFactory.MyUserId) {
							GiftData giftData = item.msgData.gift;
							// Gift rows offer actions only when a gift is attached.
							if (giftData != null) {
								Tool.ActComp (true, item.visitTt, item.guiDetail, item.txtBtnVisit, item.txtBtnDetail);
							}
						}
					}
					break;
				case SHOW_TYPE_EMAIL:
					if (item.Clicked (guiE)) {
						// In your own room, others' mail gets visit, reply, delete and a
						// conditional blacklist button, while your own mail gets only delete. When
						// visiting, others' mail gets visit, blacklist and reply, and delete is
						// never shown.
						if (Global.i.IsMyRoom) {
							if (item.fromUserId != DataFactory.MyUserId) {
								Tool.ActComp (true, item.visitTt, item.guiBtnBack, item.guiBtnDel, item.txtBtnVisit, item.txtBtnBack, item.txtBtnDel);
								if (!ParkMgr.i.IsInBlackList (item.msgData.fromId)) {
									Tool.ActComp (true, item.guiAddBlackList, item.txtBtnBlackList);
								}
								else {
									Tool.ActComp (false, item.guiAddBlackList, item.txtBtnBlackList);
								}
							}
							else {
								Tool.ActComp (true, item.guiBtnDel, item.txtBtnDel);
							}
						}
						else {
							if (item.fromUserId != DataFactory.MyUserId) {
								Tool.ActComp (true, item.visitTt, item.guiAddBlackList, item.guiBtnBack, item.txtBtnVisit, item.txtBtnBlackList, item.txtBtnBack);
							}
						}
					}
					break;
				case SHOW_TYPE_INTER:
					if (item.Clicked (guiE)) {
						if (item.fromUserId != DataFactory.MyUserId) {
							Tool.ActComp (true, item.visitTt, item.txtBtnVisit);
							int tmpIdx = 0;
							deleteRelation = true;
							InterData interData; 
							// Detail is shown for interCode 5 or 8, and cancel for 4 or 7. Code
							// 10, or code 0 with opt "7", sets deleteRelation false so remove
							// confirms with RemoveFunc. Whatever the code, the remove button ends
							// up visible at initX + 330, with its label 60 further right.
							switch (item.interCode) {
							case 5:
							case 8:
								Tool.ActComp (true, item.guiDetail, item.txtBtnDetail);
								tmpIdx++;
								break;
							case 4:
							case 7:
								Tool.ActComp (true, item.guiBtnCancel, item.txtBtnCancel);
								tmpIdx++;
								break;
							case 10:
								Tool.ActComp (true, item.guiDetail, item.guiBtnRemove, item.txtBtnDetail, item.txtBtnRemove);
								Tool.GuiEH (item.guiBtnRemove, initX + 320);
								Tool.GuiEH (item.txtBtnRemove, initX + 320 + 60);
								deleteRelation = false;
								tmpIdx++;
								break;
							case 0:
								interData = item.msgData.interData;
								if (interData.opt == "7") {
									Tool.ActComp (true, item.guiBtnRemove, item.txtBtnRemove);
									Tool.GuiEH (item.guiBtnRemove, initX + 450);
									Tool.GuiEH (item.txtBtnRemove, initX + 450 + 60);
									deleteRelation = false;
								}
								break;
							}
							
							Tool.ActComp (true, item.guiBtnRemove, item.txtBtnRemove);
							Tool.GuiEH (item.guiBtnRemove, initX + 450 - 120);
							Tool.GuiEH (item.txtBtnRemove, initX + 450 + 60 - 120);
						}
					}
					break;
				case SHOW_TYPE_SYS:
				case SHOW_TYPE_CITY:
				case SHOW_TYPE_FRD:
				case SHOW_TYPE_LOVE:
					if (item.Clicked (guiE)) {
						// Feed rows always get detail. Visit is shown only when someone else sent
						// the row.
						Tool.ActComp (item.fromUserId != DataFactory.MyUserId, item.visitTt, item.txtBtnVisit);
						Tool.ActComp ( 
							true,
							item.guiDetail, item.txtBtnDetail);
					}
					break;
				}
			}
			return;
		}
		if (guiE == up) {
			up.texture = upOnTt;
			return;
		}
		if (guiE == upAll) {
			upAll.texture = upAllOnTt;
			return;
		}
		if (guiE == down) {
			down.texture = downOnTt;
			return;
		}
		if (guiE == downAll) {
			downAll.texture = downAllOnTt;
			return;
		}
		if (guiE == guiBtnCity || guiE == txtBtnCity) {
			// Maps the feed type to its pressed art and label. Presses in non-feed views are
			// ignored.
			int idx = 0;
			switch (showType) {
			case SHOW_TYPE_CITY:
				idx = 0;
				break;
			case SHOW_TYPE_FRD:
				idx = 1;
				break;
			case SHOW_TYPE_LOVE:
				idx = 2;
				break;
			case SHOW_TYPE_SYS:
				idx = 3;
				break;
			default:
				return;
			}
			guiBtnCity.texture = picBtnGGDownArr [idx];
			Tool.ActComp (true, txtBtnCity);
			txtBtnCity.text = TXT_BTN_GG_ARR [idx];
		}
		else if (guiE == guiBtnEmail || guiE == txtBtnEmail) {
			guiBtnEmail.texture = picBtnEmailDown;
		}
		else if (guiE == guiBtnClear || guiE == txtBtnClear) {
			guiBtnClear.texture = picBtnClearDown;
		}
		else if (guiE == guiMenuCityBG || guiE == guiMenuCity) {
			guiMenuCityBG.texture = picMenuBgDown;
			guiMenuFrdBG.texture = picMenuBg;
			guiMenuLoveBG.texture = picMenuBg;
		}
		else if (guiE == guiMenuFrdBG || guiE == guiMenuFrd) {
			guiMenuCityBG.texture = picMenuBg;
			guiMenuFrdBG.texture = picMenuBgDown;
			guiMenuLoveBG.texture = picMenuBg;
		}
		else if (guiE == guiMenuLoveBG || guiE == guiMenuLove) {
			guiMenuCityBG.texture = picMenuBg;
			guiMenuFrdBG.texture = picMenuBg;
			guiMenuLoveBG.texture = picMenuBgDown;
		}
		else {
			// Highlights only the pressed main tab, at index 0 to 2.
			int len = guiMenuArr.Length;
			for (int i = 0; i < len; i++) {
				if (guiE == guiMenuBgArr [i] || guiE == guiMenuArr [i]) {
					Tool.ActComp (false, guiMenuBgDownArr);
					Tool.ActComp (true, guiMenuBgDownArr [i]);
					break;
				}
			}
		}
	}
	#region 请求通知信息, 包括：城市通知，好友通知，恋爱通知 type = SHOW_TYPE_CITY:6, SHOW_TYPE_FRD:7, SHOW_TYPE_LOVE:8
	/// <summary>
	/// Reqs the notice msg.
	/// type = SHOW_TYPE_CITY:6, SHOW_TYPE_FRD:7, SHOW_TYPE_LOVE:8
	/// </summary>
	public static void ReqNoticeMsg (int type)
	{
		// 避免每次跳转都请求服务器
		string startTime = NoticeUserMng.i.startTime;
		// Defaults apply to types outside the four feeds.
		string reqType = "9";
		DateTime preTime = NoticeUserMng.i.preSysGetTime;
		switch (type) {
		case SHOW_TYPE_SYS:
			startTime = NoticeUserMng.i.startSysTime;
			reqType = "9";
			preTime = NoticeUserMng.i.preSysGetTime;
			break;
		case SHOW_TYPE_CITY:
			startTime = NoticeUserMng.i.startTime;
			reqType = "2";
			preTime = NoticeUserMng.i.preGetTime;
			break;
		case SHOW_TYPE_FRD:
			startTime = NoticeUserMng.i.startFrdTime;
			reqType = "5";
			preTime = NoticeUserMng.i.preFrdGetTime;
			break;
		case SHOW_TYPE_LOVE:
			startTime = NoticeUserMng.i.startLoveTime;
			reqType = "6";
			preTime = NoticeUserMng.i.preLoveGetTime;
			break;
		default:
			break;
		}
		// No stored start time sends gt "1" with no st. Otherwise a request with gt "2" and the
		// stored start time goes out only if more than 5 minutes have passed, measured with
		// TotalMinutes. A fetch 3 minutes ago sends nothing, while one 6 minutes ago sends.
		if (CommonUtils.IsEmpty(startTime)) {
			NoticeUserMng.i.SendMsg (reqType, "gt", "1");
			// 记录第一次请求的时间
			FreshPreGetTime (type);
		}
		else if (System.DateTime.Now.Subtract (preTime).TotalMinutes > 5) {
            // 每次间隔大于5分钟才重新请求
			FreshPreGetTime (type);
			NoticeUserMng.i.SendMsg (reqType, "gt", "2", "st", startTime);
		}
	}
	
	private static void FreshPreGetTime (int type)
	{
		// Stamps the current time for the feed, which starts the next 5-minute wait in
		// ReqNoticeMsg. Unknown types are ignored.
		switch (type) {
		case SHOW_TYPE_SYS:
			NoticeUserMng.i.preSysGetTime = System.DateTime.Now;
			break;
		case SHOW_TYPE_CITY:
			NoticeUserMng.i.preGetTime = System.DateTime.Now;
			break;
		case SHOW_TYPE_FRD:
			NoticeUserMng.i.preFrdGetTime = System.DateTime.Now;
			break;
		case SHOW_TYPE_LOVE:
			NoticeUserMng.i.preLoveGetTime = System.DateTime.Now;
			break;
		default:
			break;
		}
	}
	#endregion
	/**解除*/
	private void RemoveFunc (System.Object param)
	{
		Debug.Log ("RemoveFunc");
		// The payload is the row's InterData given to the confirm alert in MouseUp. The request
		// carries the target user, both dog ids, and ss "1" for a same-sex pair or "2" otherwise.
		InterData interData = (InterData)param;
		InterMng.Instance.SendMsg (
			"4", 
			"tu", interData.targetUserId, 
			"di", interData.dogId, 
			"tdi", interData.tDogId, 
			"ss", interData.SameSex ? "1" : "2"
		);
	}
	/**解除*/
	private void DeleteRelationFunc (System.Object param)
	{
		Debug.Log ("DeleteRelationFunc");
		// Sends request "10" with the same ids as RemoveFunc but no ss field.
		InterData interData = (InterData)param;
		InterMng.Instance.SendMsg (
			"10", 
			"tu", interData.targetUserId, 
			"di", interData.dogId, 
			"tdi", interData.tDogId
		);
	}

	private void CancelGB (System.Object param)
	{
		// Confirm callback for the cancel button on a relationship row. It sends the target user,
		// both dog ids and the row's opt code through GiftManager.
		InterData interData = (InterData)param;
		GiftManager.i.SendMsg (
			"9", 
			"u", interData.targetUserId, 
			"di", interData.dogId, 
			"tdi", interData.tDogId, 
			"oc", interData.opt
		);
	}

	private void DelFunc (System.Object param)
	{
		// Deletes one mail on the server by uuid, removes it locally, then reopens the mail view
		// so the rows rebuild from the shortened list.
		MsgData fndMsg = (MsgData)param;
		EmailMng.i.SendMsg ("3", "uuid", fndMsg.uuid);
		EmailMng.i.DelMsg (DataFactory.MyUserId, fndMsg);
		OpenUI (SHOW_TYPE_EMAIL);
	}

	private void DelAllFunc (System.Object param)
	{
		// Clears the local mail list directly after sending request "4", then rebuilds the view.
		EmailMng.i.SendMsg ("4");
		EmailMng.i.emailMsgList.Clear ();
		OpenUI (SHOW_TYPE_EMAIL);
	}

	private void FreshItems (NewsItem clickItem, bool flag)
	{
	}

	private void TurnPage (float delta)
	{
		// Arrow paging clamps with no slack. For example, paging up by 300 from offset 100 gives
		// -200. The clamp raises the offset to 0 and lowers the pending distance from -300 to
		// -100, so the rows move only 100.
		dragVal += delta;
		currDragVal += delta;
		ValidDragVal (0);
		dragTime = 0.2f;
		isDrag = true;
		SoundManager.Instance.PlaySound ("chg_page", false);
	}

	private bool ValidDragVal (int delta)
	{
		// delta is the overscroll slack. If the offset passes a bound, the offset is set to the
		// bound and the pending distance is shortened by the excess. Returns true when it clamped.
		float min = 0 - delta;
		float max = maxDragVal + delta;
		if (currDragVal < min) {
			dragVal += (min - currDragVal);
			currDragVal = min;
			return true;
		}
		if (max < currDragVal) {
			dragVal -= (currDragVal - max);
			currDragVal = max;
			return true;
		}
		return false;
	}

	public override void MouseMove (GUIElement guiE, Vector3 posi)
	{
		if (guiE.transform.parent == dragParent) {
			// Converts the pixel movement since the last event with Tool.UnPxV. The 168 slack lets
			// a finger pull past either end, and MouseUp snaps back.
			float move = Tool.UnPxV (posi.y - dragPosis [guiE].y);
			dragVal += move;
			currDragVal += move;
			ValidDragVal (168);
			dragTime = 0.1f;
			isDrag = true;
			dragPosis [guiE] = posi;
			return;
		}
	}

	public override void MouseUp (GUIElement guiE, Vector3 posi)
	{
		if (guiE == btnClose) {
			IsAct = false;
			btnClose.texture = picBtnClose;
			return;
		}
		// The squared distance from the press point tells taps from drags: under 400 means under
		// 20 pixels.
		float sqrM = (posi - dragPosis [guiE]).sqrMagnitude;
		if (guiE == clickTexture) {
			if (sqrM < 400) {
				string myUserId = DataFactory.MyUserId;
				if (!Global.i.IsMyRoom) {
					myUserId = DataFactory.VisitUserId;
				}
				// Load-more requests use gt "3" with each category's oldest known time, or the
				// count-typed message call for visits and votes.
				switch (showType) {
				case SHOW_TYPE_VISIT:
					MsgManager.Instance.SendMsg (myUserId, 5, "3");
					break;
				case SHOW_TYPE_BTY_VOTE:
					MsgManager.Instance.SendMsg (myUserId, 11, "3");
					break;
				case SHOW_TYPE_GIFT:
					GiftManager.i.SendGetGiftMsg (DataFactory.MyUserId, "3");
					break;
				case SHOW_TYPE_SYS:
					NoticeUserMng.i.SendMsg ("9", "gt", "3", "st", NoticeUserMng.i.oldSysTime);
					break;
				case SHOW_TYPE_CITY:
					NoticeUserMng.i.SendMsg ("2", "gt", "3", "st", NoticeUserMng.i.oldTime);
					break;
				case SHOW_TYPE_FRD:
					NoticeUserMng.i.SendMsg ("5", "gt", "3", "st", NoticeUserMng.i.oldFrdTime);
					break;
				case SHOW_TYPE_LOVE:
					NoticeUserMng.i.SendMsg ("6", "gt", "3", "st", NoticeUserMng.i.oldLoveTime);
					break;
				case SHOW_TYPE_EMAIL:
					EmailMng.i.SendMsg ("1", "tu", myUserId, "gt", "3", "st", EmailMng.i.GetOldTime (myUserId));
					break;
				}
				Tool.ActComp (false, clickTexture);
			}
			return;
		}
		// Releasing on the list applies any last movement, drops the press point, and snaps back
		// if the list was pulled past an end. It then checks whether the release hit a row button.
		if (guiE.transform.parent == dragParent) {
			if (posi != dragPosis [guiE]) {
				MouseMove (guiE, posi);
			}
			dragPosis.Del (guiE);
			if (ValidDragVal (0)) {
				dragTime = 0.2f;
				isDrag = true;
			}
			foreach (NewsItem item in itemList) {
				if (guiE == item.visitTt || guiE == item.txtBtnVisit) {
					IsAct = false;
					ParkMgr.i.VisitUser (item.fromUserId);
					item.visitTt.texture = bgVisit;
					return;
				}
				if (guiE == item.guiAddBlackList || guiE == item.txtBtnBlackList) {
					MsgConfirmUI.i.Alert (true, ParkMgr.i.SendAddToBlacklistRQ, item.fromUserId, null, null, "10260");
					item.guiAddBlackList.texture = bgBlackList;
					return;
				}
				if (guiE == item.guiBtnGB || guiE == item.txtBtnGB) {
					item.guiBtnGB.texture = picBtnGB;
					InterData interData = item.msgData.interData;
					GiftUI.OpenUI (GiftUI.TYPE_5_GAO_BAI, interData);
					return;
				}
				if (guiE == item.guiBtnQH || guiE == item.txtBtnQH) {
					item.guiBtnQH.texture = picBtnQH;
					InterData interData = item.msgData.interData;
					// Proposals need the target level to be at least 25. The gift UI then opens
					// only if AlertInterMsg approves the level computed from the row's value.
					if (interData.tLvl < 25) {
						MsgConfirmUI.i.Alert ("10084", Constants.INTER_LAST_OPEN_LVL + "");
						return;
					}
					int interLvl = InterMng.Instance.InterLvlUp (
						interData, 
						InterMng.GetInterLvl (interData.Val), false);
					if (InterMng.Instance.AlertInterMsg (interLvl)) {
						GiftUI.OpenUI (GiftUI.TYPE_5_GAO_BAI, interData);
					}
					return;
				}
				if (guiE == item.guiBtnBack || guiE == item.txtBtnBack) {
					item.guiBtnBack.texture = picBtnBack;
					// A reply is built as a back-state GiftData, addressed with the sender's id
					// and name, and opens the leave-message UI.
					GiftData interData = new GiftData ();
					interData.state = GiftData.STATE_2_BACK;
					interData.fromUserId = item.fromUserId;
					interData.fromUserName = item.msgData.fromName;
					interData.msg = string.Format (LocalLang.CommConst.GIFT_EMAIL_BACK, interData.fromUserName);
					GiftUI.OpenUI (GiftUI.TYPE_6_LEAVE_MSG, interData);
					return;
				}
				if (guiE == item.guiBtnDel || guiE == item.txtBtnDel) {
					item.guiBtnDel.texture = picBtnDel;
					MsgConfirmUI.i.Alert (true, DelFunc, item.msgData, null, null, "10089");
					return;
				}

				if (guiE == item.guiBtnRemove || guiE == item.txtBtnRemove) {
					item.guiBtnRemove.texture = picBtnRemove;
					InterData interData = item.msgData.interData;
					OkFunction okFunc = null;
					// deleteRelation was set by the last row press in MouseDown and decides which
					// request the confirmation will send.
					if(deleteRelation){
						okFunc = DeleteRelationFunc;
					}else{
						okFunc = RemoveFunc;
					}
					MsgConfirmUI.i.Alert (true, okFunc, interData, null, null, "10107", 
					                      new string[]{
						interData.tUserName, interData.SameSex ? m_textSameSex[interData.GetLvl()] : m_textDiffSex[interData.GetLvl()]
					});
					return;
				}
				switch (showType) {
				case SHOW_TYPE_VISIT:
					if (guiE == item.guiSend || guiE == item.txtBtnSend) {
						item.guiSend.texture = picSend;
						GiftUI.OpenUI (GiftUI.TYPE_1_ADD_FRD, item.fromUserId, item.msgData.ParamValues [0]);
					}
					else if (guiE == item.guiDetail || guiE == item.txtBtnDetail) {
						item.guiDetail.texture = picDetail;
						MsgManager.ShowAddFrdMsg (item.msgData);
					}
					break;
				case SHOW_TYPE_GIFT:
					if (guiE == item.guiSend || guiE == item.txtBtnSend) {
						item.guiSend.texture = picSend;
						GiftUI.OpenUI (GiftUI.TYPE_1_ADD_FRD, item.fromUserId, item.msgData.gift.fromUserName);
					}
					else if (guiE == item.guiDetail || guiE == item.txtBtnDetail) {
						item.guiDetail.texture = picDetail;
						GiftData giftData = item.msgData.gift;
						// Gift states new, back and accept open the viewer. The four response
						// states open the response UI. Any other state does nothing.
						switch (giftData.state) {
						case GiftData.STATE_1_NEW:
						case GiftData.STATE_2_BACK:
						case GiftData.STATE_3_ACCEPT:
							GiftUI.OpenUI (GiftUI.TYPE_2_SEE, item.msgData.gift);
							break;
						case GiftData.STATE_4_BOY_SAVE:
						case GiftData.STATE_5_YI_HUO:
						case GiftData.STATE_7_GIRL_SAVE:
						case GiftData.STATE_8_YI_GAN:
							GiftUI.OpenUI (GiftUI.TYPE_3_RESPONSE, item.msgData.gift);
							break;
						}
					}
					break;
				case SHOW_TYPE_EMAIL:
					break;
				case SHOW_TYPE_INTER:
					InterData interData;
					if (item.msgData == null) {
						break;
					}
					interData = item.msgData.interData;
					if (guiE == item.guiDetail || guiE == item.txtBtnDetail) {
						item.guiDetail.texture = picDetail;
						// Details with a gift open the viewer, unless the relationship is in the
						// falling or ask state. Apart from that, only the ask state continues to
						// the baby flow below.
						if (interData.opt != InterMng.OPT_4_FALLING && interData.opt != InterMng.OPT_7_ASK && item.msgData.gift != null) {
							GiftUI.OpenUI (GiftUI.TYPE_2_SEE, item.msgData.gift);
						}
						else {
							if (interData.opt != InterMng.OPT_7_ASK) {
								return;
							}
							bool isToBaby = false;
							// States 5 and 4 require the row to be the user's own, and states 3
							// and 2 require it not to be. A mismatch shows an alert, and state 1
							// does nothing. States 5 and 3 set isToBaby, which picks the message
							// id used below.
							switch (interData.baby) {
							case IBaby.STATE_1_NOT_YET:
								return;
							case IBaby.STATE_5_YING_BABY_LV3:
								if (!interData.isMy) {
									MsgConfirmUI.i.Alert ("10124", new string[]{ });
									return;
								}
								isToBaby = true;
								break;
							case IBaby.STATE_4_YING_BABY_LV3:
								if (!interData.isMy) {
									MsgConfirmUI.i.Alert ("10124", new string[]{ });
									return;
								}
								break;
							case IBaby.STATE_3_YING_BABY_LV2:
								if (interData.isMy) {
									MsgConfirmUI.i.Alert ("10124", new string[]{ });
									return;
								}
								isToBaby = true;
								break;
							case IBaby.STATE_2_YING_BABY_LV2:
								if (interData.isMy) {
									MsgConfirmUI.i.Alert ("10124", new string[]{ });
									return;
								}
								break;
							}
							MsgData msgData = new MsgData ();
							if (isToBaby) {
								msgData.MsgId = "10125";
							}
							else {
								msgData.MsgId = "10121";
							}
							msgData.fromId = interData.targetUserId;
							msgData.SetParamValues (new string[]{interData.tUserName, interData.tDogId + "", interData.dogId + ""});
							MsgManager.AlertBabyMsg (msgData);
						}
					}
					else if (guiE == item.guiBtnGB || guiE == item.guiBtnGB) {
						item.guiBtnGB.texture = picBtnGB;
						GiftUI.OpenUI (GiftUI.TYPE_5_GAO_BAI, item.fromUserId, interData.tUserName);
					}
					else if (guiE == item.guiBtnCancel || guiE == item.txtBtnCancel) {
						item.guiBtnCancel.texture = picBtnCancel;
						MsgConfirmUI.i.Alert (true, CancelGB, interData, null, null, "10094", 
						                      new string[]{
							interData.tUserName
						});
					}
					break;
				case SHOW_TYPE_SYS:
				case SHOW_TYPE_CITY:
				case SHOW_TYPE_FRD:
				case SHOW_TYPE_LOVE:
					if (guiE == item.guiDetail || guiE == item.txtBtnDetail) {
						item.guiDetail.texture = picDetail;
						// Maps the feed to its ALERT_TITLES index. The alert text joins a sender
						// line with the message content.
						int type =0;
						switch (showType) {
						case SHOW_TYPE_SYS:
							type = 0;
							break;
						case SHOW_TYPE_CITY:
							type = 1;
							break;
						case SHOW_TYPE_FRD:
							type = 2;
							break;
						case SHOW_TYPE_LOVE:
							type = 3;
							break;
						default:
							break;
						}
						MsgConfirmUI.i.AlertMsg (
							ALERT_TITLES [type],
								MsgManager.GetMsgContent ("10104", new string[]{item.msgData.fromName}) +
								MsgManager.GetMsgContent (item.msgData)
								);
					}
					break;
				}
			}
			return;
		}
		if (guiE == up) {
			up.texture = upTt;
			// Up and down page by three rows. upAll and downAll jump by the full range, and the
			// clamp stops them at the ends.
			TurnPage (-pageV);
			return;
		}
		if (guiE == upAll) {
			upAll.texture = upAllTt;
			TurnPage (-maxDragVal);
			return;
		}
		if (guiE == down) {
			down.texture = downTt;
			TurnPage (pageV);
			return;
		}
		if (guiE == downAll) {
			downAll.texture = downAllTt;
			TurnPage (maxDragVal);
			return;
		}
		if (guiE == guiBtnCity || guiE == txtBtnCity) {
			// Maps the feed to a GGUI type from 2 to 5. The system feed opens only for the account
			// whose id equals Constants.NPC_SID. Other views fall through with type 2.
			int type = 2;
			switch (showType) {
			case SHOW_TYPE_CITY:
				type = 2;
				guiBtnCity.texture = picBtnGGArr [0];
				break;
			case SHOW_TYPE_FRD:
				type = 3;
				guiBtnCity.texture = picBtnGGArr [1];
				break;
			case SHOW_TYPE_LOVE:
				type = 4;
				guiBtnCity.texture = picBtnGGArr [2];
				break;
			case SHOW_TYPE_SYS:
				type = 5;
				guiBtnCity.texture = picBtnGGDownArr [3];
				//系统消息
				if (DataFactory.MyUserId != Constants.NPC_SID) {
					return;
				}
				break;
			default:
				break;
			}
			GGUI.OpenUI (type, DataFactory.MyUserId);
		}
		else if (guiE == guiBtnEmail || guiE == txtBtnEmail) {
			guiBtnEmail.texture = picBtnEmail;
			GiftData giftData = new GiftData ();
			giftData.state = GiftData.STATE_1_NEW;
			giftData.msg = LocalLang.CommConst.GIFT_EMAIL_NEW;
			// New mail is tied to the owner of the room being viewed.
			if (Global.i.IsMyRoom) {
				giftData.fromUserId = DataFactory.MyUserId;
			}
			else {
				giftData.fromUserId = DataFactory.VisitUserId;
			}
			GiftUI.OpenUI (GiftUI.TYPE_6_LEAVE_MSG, giftData);
		}
		else if (guiE == guiBtnClear || guiE == txtBtnClear) {
			guiBtnClear.texture = picBtnClear;
			MsgConfirmUI.i.Alert (true, DelAllFunc, null, "10105");
		}
		else if (guiE == guiMenuSysBG || guiE == guiMenuSys) {
			// Switches the view first, so cached rows show at once. ReqNoticeMsg then asks the
			// server only if its 5-minute limit allows.
			SetVisible (true, SHOW_TYPE_SYS);
			ReqNoticeMsg (SHOW_TYPE_SYS);
		}
		else if (guiE == guiMenuCityBG || guiE == guiMenuCity) {
			SetVisible (true, SHOW_TYPE_CITY);
			ReqNoticeMsg (SHOW_TYPE_CITY);
		}
		else if (guiE == guiMenuFrdBG || guiE == guiMenuFrd) {
			SetVisible (true, SHOW_TYPE_FRD);
			ReqNoticeMsg (SHOW_TYPE_FRD);
		}
		else if (guiE == guiMenuLoveBG || guiE == guiMenuLove) {
			SetVisible (true, SHOW_TYPE_LOVE);
			ReqNoticeMsg (SHOW_TYPE_LOVE);
		}
		else {
			int len = guiMenuArr.Length;
			for (int i = 0; i < len; i++) {
				if (guiE == guiMenuBgArr [i] || guiE == guiMenuArr [i]) {
					// Tab index i selects type i + 1, matching the mapping SetVisible uses.
					showType = i + 1;
					SetVisible (true, showType);
					break;
				}
			}
		}
	}
}
