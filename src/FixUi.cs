/*
 * Builds and runs the fixed button layer that sits over the room, yard, park and related scenes.
 * Start creates every GUITexture through Tool.BldGuiTt, adds MsgRecvr tooltips, gives all of them
 * one depth and hides the farm action bar. MouseDown swaps a button to its pressed texture.
 * MouseUp restores the normal texture and runs the action, which often means setting House.optType
 * and DogMgr.outOptType before a locale change. The On* methods set which buttons are active for
 * each locale, and ShowBar and ResetBar tie the six action buttons to FarmManager's
 * FarmOptionState. Update checks the camera every 36th frame in Room or Yard and shows the prev or
 * next arrow when the dog leaves the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FixUi : MouseUi {
	/// <summary>
	/// Set in Awake. IsOpen and FreshTxtLove test it, and static code reaches the instance through
	/// it.
	/// </summary>
	public static FixUi i;
	/// <summary>
	/// MouseUp refuses the floor switch when the user's level is below this value, so level 29 is
	/// rejected and level 30 passes.
	/// </summary>
	public const int SECONDFLOOR_LEVEL = 30;//开放2楼等级

	#region 资源
	/// <summary>
	/// Each button has a normal texture and an On or Down texture. MouseDown sets the second one
	/// and MouseUp puts the first one back.
	/// </summary>
	public Texture2D roomTt;
	public Texture2D roomOnTt;

	public Texture2D yardTt;
	public Texture2D yardOnTt;

	public Texture2D picFarm;
	public Texture2D picFarmDown;

	/// <summary>
	/// The six action-bar textures. A Down variant marks the FarmOption that is currently selected.
	/// </summary>
	public Texture2D picAct1;
	public Texture2D picAct1Down;
	public Texture2D picAct2;
	public Texture2D picAct2Down;
	public Texture2D picAct3;
	public Texture2D picAct3Down;
	public Texture2D picAct4;
	public Texture2D picAct4Down;
	public Texture2D picAct5;
	public Texture2D picAct5Down;
	public Texture2D picAct6;
	public Texture2D picAct6Down;
	public Texture2D picActBg;

	public Texture2D parkTt;
	public Texture2D parkOnTt;
	public Texture2D homeTt;
	public Texture2D homeOnTt;
	public Texture2D optTt;
	public Texture2D optOnTt;
	public Texture2D prevTt;
	public Texture2D prevOnTt;
	public Texture2D nextTt;
	public Texture2D nextOnTt;

	public Texture2D picStar;
	public Texture2D picStarDown;
	public Texture2D picCharts;
	public Texture2D picChartsDown;
	public Texture2D picLottery;
	public Texture2D picLotteryDown;
	public Texture2D picStairs;
	public Texture2D picStairsDown;
	public Texture2D picGuild;
	public Texture2D picGuildDown;
	public Texture2D butyTt;
	public Texture2D butyOnTt;
	public Texture2D picBgLove;
	public Texture2D picIconLove;

	/// <summary>
	/// These two textures swap on guiMenuPark as menuParkVisible toggles.
	/// </summary>
	public Texture2D picMenuParkOpen;
	public Texture2D picMenuParkClose;
	public GUITexture guiMenuPark;
	public Texture2D picCity;//新闻
	public Texture2D picCityDown;
	GUITexture guiCity;//新闻
	public Texture2D picSport;
	public Texture2D picSportDown;
	GUITexture guiSport;
	GUITexture guiBgLove;
	GUITexture guiIconLove;
	#endregion

	#region 资源池变量
	/// <summary>
	/// roomYard is one button whose texture and action depend on Global.i.loc: room to yard, yard
	/// to room, park to home, auction street to park, and game back to yard.
	/// </summary>
	GUITexture roomYard;
	GUITexture park;
	GUITexture opt;
	GUITexture prev;
	GUITexture next;

	/// <summary> 摄像机定位检查</summary>
	int camCheckCnt = 0;
	#endregion

	#region 变量
	/// <summary>
	/// Start reuses this for every tooltip receiver, so afterwards it points at the last one
	/// assigned. OnRoom, OnEnterGame, OnYard, OnPark and OnStreetAuction write its tipTxt.
	/// </summary>
	MsgRecvr ryRecvr;

	GUITexture guiAct1;
	GUITexture guiAct2;
	GUITexture guiAct3;
	GUITexture guiAct4;
	GUITexture guiAct5;
	GUITexture guiAct6;
	GUITexture guiActBg;
	GUITexture guiExitFarm;

	GUITexture guiStar;
	GUITexture guiCharts;
	GUITexture guiLottery;
	GUITexture guiStairs;
	GUITexture guiGuild;

	GUITexture butyRank;
	GUITexture buty;

	GUIText txtLove;

	/// <summary>
	/// Start reads this picture's h and v fields to lay out the right-hand column.
	/// </summary>
	ResInfo iconInfo;

	/// <summary>
	/// Toggled by guiMenuPark clicks. OnPark and OnStreetAuction reset it to false so the next
	/// click opens the menu.
	/// </summary>
	bool menuParkVisible;
	/// <summary>
	/// Base height of the left column. With 450: love badge at 505, roomYard at 450, park at 390,
	/// stairs and star at 330.
	/// </summary>
	int menuY=450;
	#endregion

	#region init
	//初始化控件
	public void  Awake(){
		// Needs Global.i to exist already. Publishing i here lets other components use the
		// instance before Start has built the controls.
		transform.parent = Global.i.transform;
		i = this;
	}

	DateTime preFreshFamilyTime = DateTime.Now;

	//载入控件
	public void Start(){
		iconInfo = ResInfoMgr.i.GetPic("Scene/UiRes/Fix/backyard");
		// iYT is minus the icon's v. Every right-column item that adds it is shifted by one v from
		// its base formula.
		float iYT = -iconInfo.v;

		guiBgLove = Tool.BldGuiTt(picBgLove, 0, menuY + 55, this, "Scene/UiRes/Fix/bg_love");
		guiIconLove = Tool.BldGuiTt(picIconLove, 0, menuY + 55, this, "Scene/UiRes/Fix/icon_love");

		// The left column steps down 60 units at a time from menuY. Stairs and star share the same
		// spot.
		roomYard = Tool.BldGuiTt(yardTt, 0, menuY, this, "Scene/UiRes/Fix/backyard");
		park = Tool.BldGuiTt(parkTt, 0, menuY - 60, this, "Scene/UiRes/Fix/neighbour");
		guiStairs = Tool.BldGuiTt(picStairs, 0, menuY - 120, this, "Scene/UiRes/Fix/backyard");//修改位置
		guiStar = Tool.BldGuiTt(picStar, 0, menuY - 120, this, "Scene/UiRes/Fix/backyard");//修改位置
		opt = Tool.BldGuiTt(optTt, 0, 0, this, "Scene/UiRes/Fix/option");
		prev = Tool.BldGuiTt(prevTt, 80, 402, this, "Scene/UiRes/Fix/go_l");
		// next is created without a position. Tool.GuiEV below sets its vertical to 402, and
		// OnRMenu sets its horizontal.
		next = Tool.BldGuiTt(nextTt, this, "Scene/UiRes/Fix/go_r");


		// The action buttons sit 70 apart, from x 280 to x 630, over a background at x 250. The
		// exit button reuses the yard texture at x 890.
		guiAct1 = Tool.BldGuiTt(picAct1, 280, 10, this, "Scene/UiRes/Fix/action1");
		guiAct2 = Tool.BldGuiTt(picAct2, 350, 10, this, "Scene/UiRes/Fix/action2");
		guiAct3 = Tool.BldGuiTt(picAct3, 420, 10, this, "Scene/UiRes/Fix/action3");
		guiAct4 = Tool.BldGuiTt(picAct4, 490, 10, this, "Scene/UiRes/Fix/action4");
		guiAct5 = Tool.BldGuiTt(picAct5, 560, 10, this, "Scene/UiRes/Fix/action5");
		guiAct6 = Tool.BldGuiTt(picAct6, 630, 10, this, "Scene/UiRes/Fix/action6");
		guiActBg = Tool.BldGuiTt(picActBg, 250, 5, this, "Scene/UiRes/Fix/ActionBg");
		guiExitFarm = Tool.BldGuiTt(yardTt, 890, 0, this, "Scene/UiRes/Fix/backyard");

		//Right
		buty = Tool.BldGuiTt(butyTt, 896, 380 + iYT, this);
		// Right-column x is 960 minus the icon's h. For example, with h = 60 the charts button's y
		// is 640 − 180 − 5 + iYT = 455 + iYT.
		guiCharts = Tool.BldGuiTt(picCharts, 960 - iconInfo.h, 640 - 3 * iconInfo.h - 5 + iYT, this, "Scene/UiRes/Fix/backyard");
		// butyRank is a copy of guiCharts. That is why MouseDown and MouseUp give it the charts
		// textures.
		butyRank = Tool.Inst(guiCharts);
		guiLottery = Tool.BldGuiTt(picLottery, 960 - iconInfo.h, 640 - 5 * iconInfo.h - 15 + iYT, this, "Scene/UiRes/Fix/backyard");//修改位置
		guiGuild = Tool.BldGuiTt(picGuild, 960 - iconInfo.h, 640 - 6 * iconInfo.h - 25 + iYT, this, "Scene/UiRes/Fix/backyard");//修改位置
		//右边折叠菜单
		guiMenuPark = Tool.BldGuiTt(picMenuParkOpen, 960 - iconInfo.h, 640 - iconInfo.h - 5, this, "Scene/UiRes/Fix/backyard");

		guiCity = Tool.BldGuiTt(picCity, 960 - iconInfo.h, 640 - iconInfo.v + iYT, this, "Scene/UiRes/Fix/backyard");//修改位置
        // Tooltips for the right column open to the left (Dir.L), so they stay on screen.
        MsgRecvr cityMsg = guiCity.gameObject.AddComponent<MsgRecvr>();//新闻消息图标
        cityMsg.tipDir = Dir.L;
        cityMsg.tipTxt = LocalLang.TipsConst.TIPS_CITY_MSG;
        guiSport = Tool.BldGuiTt(picSport, 960 - iconInfo.h, 640 - iconInfo.v * 2 - 5 + iYT, this, "Scene/UiRes/Fix/backyard");//修改位置
        MsgRecvr sportMsg = guiSport.gameObject.AddComponent<MsgRecvr>();//补运动提示
        sportMsg.tipDir = Dir.L;
        sportMsg.tipTxt = LocalLang.TipsConst.TIPS_SPORT_MSG;

        //设置文本
        this.txtLove = GameUtils.GetGUIText(this.transform, "txtLove", CustomColor.COLOR_WHITE, TextAnchor.MiddleCenter);
        // Places the love value over its badge at x 70, y menuY + 68. FreshTxtLove works here
        // because Awake has already set i.
        Tool.GuiEHV(this.txtLove, 70, (menuY + 68));
        FreshTxtLove();

		Tool.GuiEV(next, 402);

		// prev and next get receivers with no tooltip text.
		next.gameObject.AddComponent<MsgRecvr>();
		prev.gameObject.AddComponent<MsgRecvr>();

		ryRecvr = buty.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.L;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_buty;

		ryRecvr = guiCharts.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.L;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_charts;

		ryRecvr = guiLottery.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.L;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_lottery;

		ryRecvr = butyRank.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.L;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_buty_rank;

		ryRecvr = opt.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.R;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_opt;
		ryRecvr = park.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.R;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_park;

		ryRecvr = guiAct1.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action1;
		ryRecvr = guiAct2.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action2;
		ryRecvr = guiAct3.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action3;
		ryRecvr = guiAct4.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action4;
		ryRecvr = guiAct5.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action5;
		ryRecvr = guiAct6.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.U;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_action6;

		ryRecvr = guiExitFarm.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.L;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_exitFarm;

		ryRecvr = roomYard.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.R;

		ryRecvr = guiStairs.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.R;

		ryRecvr = guiGuild.gameObject.AddComponent<MsgRecvr>();
		ryRecvr.tipDir = Dir.R;
		ryRecvr.tipTxt = LocalLang.FixUi.tip_guild;

		// Gives every created element the same depth, Cons.fixDepth. A new button needs adding
		// here, or it draws at another depth.
		Tool.DepthComp(Cons.fixDepth, roomYard, park, guiBgLove, guiIconLove, txtLove, guiStar, guiCharts, guiLottery, butyRank, buty, opt, prev, next, guiStairs, guiGuild
			, guiMenuPark, guiCity, guiSport
			, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);


		// Places next at x 880, then hides the action bar and exit button until OnEnterPlant shows
		// them.
		this.OnRMenu(false);
		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
	}

	#endregion

	/// <summary>
	/// 游戏启动后初始化的
	/// </summary>
	public static bool IsOpen {
		get {
			// True once Awake has run, whether or not Start has built the controls yet.
			return i != null;
		}
	}
	/// <summary>
	/// 刷新玩家排行值，有排行界面刷新用
	/// </summary>
	public static void FreshTxtLove() {
		// A call made before Awake has run does nothing. Afterwards it copies the current love
		// value into the label.
		if (IsOpen) {
			i.txtLove.text = DataFactory.MyUserData.love.ToString();
		}
	}

	#region 显示动作条
	public void ShowBar(bool b) {
		// Showing needs both b and FarmManager's PlantMode. Hiding always goes through.
		// guiExitFarm is left alone in both cases.
		bool b2 = b;

		if (b && !FarmManager.i.PlantMode) {
			b2 = false;
		}
		Tool.ActComp(b2, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6);
	}

	//重置动作条状态
	public void ResetBar() {
		// Clears the selected farm option and puts all six buttons back to their normal textures.
		FarmManager.i.FarmOptionState = FarmOption.NONE;
		guiAct1.texture = picAct1;
		guiAct2.texture = picAct2;
		guiAct3.texture = picAct3;
		guiAct4.texture = picAct4;
		guiAct5.texture = picAct5;
		guiAct6.texture = picAct6;
	}
	#endregion

	#region 点击事件处理 Update
	public void Update() {
		// The arrow check runs only in Room and Yard. In other locales prev and next stay as the
		// On* methods set them.
		if (Global.i.loc == Locale.Room || Global.i.loc == Locale.Yard) {
			DirectDog();
		}
	}
	#endregion

	/// <summary>
	/// 鼠标按下事件。
	/// </summary>
	public override void MouseDown(GUIElement guiE, Vector3 posi) {
		//动作
		if (guiE == guiAct1) {
			// Only the texture changes here. The FarmOption itself is chosen on MouseUp.
			guiAct1.texture = picAct1Down;
		} else if (guiE == guiAct2) {
			guiAct2.texture = picAct2Down;
		} else if (guiE == guiAct3) {
			guiAct3.texture = picAct3Down;
		} else if (guiE == guiAct4) {
			guiAct4.texture = picAct4Down;
		} else if (guiE == guiAct5) {
			guiAct5.texture = picAct5Down;
		} else if (guiE == guiAct6) {
			guiAct6.texture = picAct6Down;
		} else if (guiE == guiExitFarm) {
			guiExitFarm.texture = yardOnTt;
		}
		// A separate chain from the action-bar one above. Each element matches at most one branch
		// in total.
		if (guiE == buty) {
			buty.texture = butyOnTt;
			SoundManager.ClickBtn();
		} else if (guiE == roomYard) {
			// The pressed texture shows the destination: Room shows yard, Yard shows room, Park
			// shows home, AuctionStreet shows park. Any other locale keeps the texture but still
			// clicks.
			switch (Global.i.loc) {
			case Locale.Room:
				roomYard.texture = yardOnTt;
				break;
			case Locale.Yard:
				roomYard.texture = roomOnTt;
				break;
			case Locale.Park:
				roomYard.texture = homeOnTt;
				break;
			case Locale.AuctionStreet:
				roomYard.texture = parkOnTt;
				break;
			}
			SoundManager.ClickBtn();
		} else if (guiE == guiStairs) {
			// Stairs show as pressed only in Room, matching MouseUp, which acts only there.
			if (Global.i.loc == Locale.Room) {
				guiStairs.texture = picStairsDown;
			}
			SoundManager.ClickBtn();
		} else if (guiE == guiGuild) {
			this.guiGuild.texture = picGuildDown;
			SoundManager.ClickBtn();
		} else if (guiE == park) {
			park.texture = parkOnTt;
			SoundManager.ClickBtn();
		} else if (guiE == opt) {
			opt.texture = optOnTt;
			SoundManager.ClickBtn();
		} else if (guiE == prev) {
			prev.texture = prevOnTt;
			SoundManager.ClickBtn();
		} else if (guiE == next) {
			next.texture = nextOnTt;
			SoundManager.ClickBtn();
		} else if (guiE == guiStar) {
			// Star, charts, lottery, rank, city and sport change texture without a click sound.
			this.guiStar.texture = picStarDown;
		} else if (guiE == guiCharts) {
			this.guiCharts.texture = picChartsDown;
		} else if (guiE == guiLottery) {
			this.guiLottery.texture = picLotteryDown;
		} else if (guiE == butyRank) {
			this.butyRank.texture = picChartsDown;
		} else if (guiE == guiCity) {
			this.guiCity.texture = picCityDown;
		} else if (guiE == guiSport) {
			this.guiSport.texture = picSportDown;
		}
	}
	/// <summary>
	/// 鼠标弹起事件。
	/// </summary>
	public override void MouseUp(GUIElement guiE, Vector3 posi) {

		if (guiE == buty) {
			// House.optType is set before every locale change so House knows which switch is under
			// way.
			House.optType = 5;
			buty.texture = butyTt;
			Park.Act(Locale.Buty);
		} else if (guiE == roomYard) {
			switch (Global.i.loc) {
			case Locale.Room:
				// optType 3 marks room to yard. DogMgr.outOptType is set only in the user's own
				// room. The camera moves to yardCam, and House.i.ActCam is the callback.
				House.optType = 3;
				if (Global.i.IsMyRoom) {
					DogMgr.outOptType = 3;
				}

				roomYard.texture = yardTt;				
				House.i.Room2Yard(new OkFunction(House.i.ActCam), House.i.yardCam);//修改切换idc切换路径

				// On the guide task shows a notice that stays on screen; TaskManager.OptFunc(36)
				// then runs on every room-to-yard switch.
				if (TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10013")) {
					NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_DROG_FRISEBEE_MSG);
				}
				TaskManager.OptFunc(36);
				break;
			case Locale.Yard:
				House.optType = 2;//重置切换错误状态
				if (Global.i.IsMyRoom) {
					DogMgr.outOptType = 2;
				}
				roomYard.texture = roomTt;
				House.i.Yard2Room(new OkFunction(House.i.ActCam), House.i.roomCam);

				// Leaving the yard also leaves plant mode, so the action bar does not carry into
				// the room.
				if (FarmManager.i.PlantMode) {
					FarmManager.i.ExitPlantMode();
				}
				break;
			case Locale.Park:
				roomYard.texture = homeTt;
				House.optType = 2;
				if (Global.i.IsMyRoom) {
					DogMgr.outOptType = 2;
				}
				House.i.Enter();
				break;
			case Locale.AuctionStreet:
				House.optType = 4;
				Park.Act(Locale.Park);
				break;
			case Locale.Game:
				// roomYard's texture is not restored here. Game2Yard does that only when the mini
				// game has not started.
				Game2Yard();
				break;
			}

		} else if (guiE == guiStairs) {
			//两层
			if (Global.i.loc == Locale.Room) {
				guiStairs.texture = picStairs;
				// Floor rules use the data of whoever owns the room: the user's own data, or the
				// visited user's.
				UserData ud = null;
				if (Global.i.IsMyRoom) {
					ud = DataFactory.MyUserData;
				} else {
					ud = DataFactory.OUserData;
				}
				//只有一层
				if (ud.OnlyOneFloor) {
					MsgConfirmUI.i.Alert("10276");
					return;
				}
				//如果等级不够
				if (ud.level < SECONDFLOOR_LEVEL) {
					MsgConfirmUI.i.Alert("10274");
					return;
				}
				House.i.SwitchStairs();
			}


		} else if (guiE == guiGuild) {
			//公会消息
            this.guiGuild.texture = picGuild;
            // When no family lists exist or the current index's list is empty, the end flag is
            // cleared and "familylist" is sent. The count is sent first and then raised: 0 is sent
            // and 1 is stored. The UI opens either way.
            if (FamilyMgr.i.familiesDic.Count == 0 || FamilyMgr.i.familiesDic[FamilyMgr.i.s_index].Count == 0)
            {
                if (FamilyMgr.i.familiesEndDic.ContainsKey(FamilyMgr.i.s_index))
                {
                    FamilyMgr.i.familiesEndDic[FamilyMgr.i.s_index] = false;
                }
                GameUtils.SendMsg("familylist", "1", new object[] { "idx", FamilyMgr.i.familiesCountDic[FamilyMgr.i.s_index]++ });
            }
            FamilyHomePageUI.OpenUI();
		} else if (guiE == park) {
			park.texture = parkTt;
			// While a sport run is active, a confirm dialog asks first. Its OK calls Park.Act with
			// Locale.Park.
			if (Sport.iIsRun) {
				MsgConfirmUI.i.Alert(true, new OkFunction(Park.Act), Locale.Park, null, null, "10077");
			} else {
                // With no dog, the user's own room opens BabyUI with 14. A visited room with cared
                // dogs offers a recall: DogBack on OK, BackCancel on cancel. Otherwise nothing
                // happens.
                if (DogMgr.i.IsNoDog)
                {
                    //没有狗狗时，自己家直接出领养界面
                    if (Global.i.IsMyRoom)
                    {
                        BabyUI.OpenUI(new object[] { 14 });
                    }
                    else if (DogMgr.i.GetCareDogCnt(DataFactory.VisitUserId) > 0) //检测是否有狗代养,如果有-提示召回
                    {
                        MsgConfirmUI.i.Alert(true, new OkFunction(DogBack), DataFactory.VisitUserId, new CancelFunction(BackCancel), null, "10226");
                    }
				} else if (Global.i.loc == Locale.Room && Global.i.IsMyRoom && !DogMgr.i.HasCurFloorDog) {
					// In the user's own room with no dog on this floor, the first dog on the floor
					// becomes the active and selected one. An empty name alerts and stays in the
					// room.
					string fName = DogMgr.i.GetDogNowFloorFirst();
					DogMgr.myNowActName = fName;
					DogMgr.mySltName=DogMgr.myNowActName;
					DogMgr.nowSltName=DogMgr.myNowActName;
					if (CommonUtils.IsEmpty(DogMgr.myNowActName))
                    {
                        MsgConfirmUI.i.Alert("10275");
                    }
                    else
                    {
                        House.optType = 4;
                        Park.Act(Locale.Park);
						FarmManager.i.LevelHouse();
                    }
				} else {
					House.optType = 4;
					Park.Act(Locale.Park);
					FarmManager.i.LevelHouse();
				}
			}
			// Plant mode ends on every path through this branch.
			if (FarmManager.i.PlantMode) {
				FarmManager.i.ExitPlantMode();
			}
		} else if (guiE == opt) {
            opt.texture = optTt;
            OptUI.ToggleUI("OptUI");
		} else if (guiE == prev) {
			prev.texture = prevTt;
			// prev and next both move the camera to the dog's x, so they share a target and differ
			// only in which one is shown.
			float cameraX            = Tool.CompX(DogMgr.i.iDog);
			Global.i.actBaseCam.MoveX2(cameraX);
		} else if (guiE == next) {
			next.texture = nextTt;
			float cameraX              =	Tool.CompX(DogMgr.i.iDog);
			Global.i.actBaseCam.MoveX2(cameraX);
		}  else if (guiE == guiStar) {
			this.guiStar.texture = picStar;
			MsgConfirmUI.i.Alert(true, new OkFunction(StarFunc), null, "10156");
		} else if (guiE == guiCharts) {
			this.guiCharts.texture = picCharts;
			CPhbDataMgr.i.OpenPhbUI(0);
		} else if (guiE == guiLottery) {
            NActivity.OpenUI();
			this.guiLottery.texture = picLottery;
		} else if (guiE == butyRank) {
			this.butyRank.texture = picCharts;
			CPhbDataMgr.i.OpenBeautyPHBUI();
		} else if (guiE == guiCity) {
			this.guiCity.texture = picCity;

            NewsUI.ReqNoticeMsg(6);
			NewsUI.OpenUI(6);
		} else if (guiE == this.guiSport) {
			this.guiSport.texture = picSport;
			// 小于3天提示不出门。
			GameData gData = DataFactory.GetData<GameData>(DogMgr.myNowActName);
			// The test uses <=, so a babyTime of exactly 4320 is also blocked.
			if (gData.babyTime <= 4320) {
				MsgConfirmUI.i.Alert("10149"); // 宝宝小于3天，不能开始运动！
				return;
			}
			Sport.Act();
		} else if (guiE == this.guiMenuPark) {
			menuParkVisible = !menuParkVisible;
			if (menuParkVisible) {
				this.guiMenuPark.texture = this.picMenuParkClose;
			} else {
				this.guiMenuPark.texture = this.picMenuParkOpen;
			}
			// The coroutine runs on Global.i, not on this component.
			Global.i.StartCoroutine(this.ClickMenuPark(menuParkVisible));
		} else if (guiE == guiExitFarm) {
			guiExitFarm.texture = yardTt;
			FarmManager.i.ExitPlantMode();
			// Exiting through this button also sets FarmManager's canShowIcon.
			FarmManager.i.canShowIcon = true;
		} else if (guiE == guiAct1) {
			//重复点击，关闭后再打开
			if (FarmManager.i.FarmOptionState == FarmOption.Water) {
				FarmManager.i.FarmOptionState = FarmOption.NONE;
				guiAct1.texture = picAct1;
			} else {
				FarmManager.i.FarmOptionState = FarmOption.Water;
				guiAct1.texture = picAct1Down;
				guiAct2.texture = picAct2;
				guiAct3.texture = picAct3;
				guiAct4.texture = picAct4;
				guiAct5.texture = picAct5;
				guiAct6.texture = picAct6;
			}
		} else if (guiE == guiAct2) {
			if (FarmManager.i.FarmOptionState == FarmOption.Fertilize) {
				FarmManager.i.FarmOptionState = FarmOption.NONE;
				guiAct2.texture = picAct2;
			} else {
				FarmManager.i.FarmOptionState = FarmOption.Fertilize;
				guiAct1.texture = picAct1;
				guiAct2.texture = picAct2Down;
				guiAct3.texture = picAct3;
				guiAct4.texture = picAct4;
				guiAct5.texture = picAct5;
				guiAct6.texture = picAct6;
			}
		} else if (guiE == guiAct3) {
			if (FarmManager.i.FarmOptionState == FarmOption.Insects) {
				FarmManager.i.FarmOptionState = FarmOption.NONE;
				guiAct3.texture = picAct3;
			} else {
				FarmManager.i.FarmOptionState = FarmOption.Insects;
				guiAct1.texture = picAct1;
				guiAct2.texture = picAct2;
				guiAct3.texture = picAct3Down;
				guiAct4.texture = picAct4;
				guiAct5.texture = picAct5;
				guiAct6.texture = picAct6;
			}
		} else if (guiE == guiAct4) {
			if (FarmManager.i.FarmOptionState == FarmOption.Harvest) {
				FarmManager.i.FarmOptionState = FarmOption.NONE;
				guiAct4.texture = picAct4;
			} else {
				FarmManager.i.FarmOptionState = FarmOption.Harvest;
				guiAct1.texture = picAct1;
				guiAct2.texture = picAct2;
				guiAct3.texture = picAct3;
				guiAct4.texture = picAct4Down;
				guiAct5.texture = picAct5;
				guiAct6.texture = picAct6;
			}
		} else if (guiE == guiAct5) {
			if (FarmManager.i.FarmOptionState == FarmOption.RemoveFlower) {
				FarmManager.i.FarmOptionState = FarmOption.NONE;
				guiAct5.texture = picAct5;
			} else {
				FarmManager.i.FarmOptionState = FarmOption.RemoveFlower;
				guiAct1.texture = picAct1;
				guiAct2.texture = picAct2;
				guiAct3.texture = picAct3;
				guiAct4.texture = picAct4;
				guiAct5.texture = picAct5Down;
				guiAct6.texture = picAct6;
			}
		} else if (guiE == guiAct6) {
			// The sixth button never stays selected. It clears the option, opens NShopUI with 2
			// and 1, and hides the bar.
			FarmManager.i.FarmOptionState = FarmOption.NONE;
			guiAct1.texture = picAct1;
			guiAct2.texture = picAct2;
			guiAct3.texture = picAct3;
			guiAct4.texture = picAct4;
			guiAct5.texture = picAct5;
			guiAct6.texture = picAct6;
			NShopUI.OpenUI(2, 1);
			ShowBar(false);
		}
	}

	/// <summary>
	/// 协程：掀开右侧菜单
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	private IEnumerator ClickMenuPark(bool visible){
		// Opening shows city, sport, charts, buty, lottery, guild in that order. Closing hides
		// them in reverse. Each step waits 0.02 s, so six steps take about 0.12 s.
		GUITexture[] show = new GUITexture[]{
			guiCity,guiSport,guiCharts,buty,guiLottery,guiGuild
		};
		if (visible) {//正向掀开
			for (int i = 0; i < show.Length; i++) {
				Tool.ActComp(visible, show[i]);
				yield return new WaitForSeconds(0.02f);
			}
		} else {//反向收起
			for (int i = show.Length-1; i >=0; i--) {
				Tool.ActComp(visible, show[i]);
				yield return new WaitForSeconds(0.02f);
			}
		}
	}

	/// <summary>
	/// 小游戏切回来返回庭院
	/// </summary>
	public void Game2Yard(){
		// Handles only the two listed game types, and only once the game is no longer started.
		// Otherwise the click does nothing.
		switch (Global.i.m_gameType) {
		case GameType.ENUM_CatchFresbee://抢飞盘
			if (!FresbeeMgr.i.IsGameStart()) {
				// DarkUi.i.isAct is set true here. OnYard sets it false again at its end.
				DarkUi.i.isAct = true;
				FresbeeMgr.i.GC();
				roomYard.texture = yardTt;
				House.i.Game2Yard();
				this.OnYard();
			}
			break;
		case GameType.ENUM_BigStomach://大胃王

			if (!BigStomachDog.i.IsGameStart()) {
				DarkUi.i.isAct = true;
				BigStomachDog.i.GC();
				roomYard.texture = yardTt;
				House.i.Game2Yard();
				this.OnYard();
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 召回寄养的龙
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void DogBack(object param){
		// The parameter is the VisitUserId passed to the recall dialog, and it is sent with
		// "c_all".
		string outUserId=param as string;
		object[] paramObj = new object[]{"c_all",outUserId,null};
		ParkMgr.i.ReqCareDog(paramObj);
	}

	// 取消召回
	private void BackCancel(object param)
	{
		// Same steps as the Park branch of roomYard: it sets the opt types and enters the house.
		House.optType = 2;
		if (Global.i.IsMyRoom)
		{
			DogMgr.outOptType = 2;
		}
		House.i.Enter();
	}

	/// <summary>
	/// 星星评论跳转市场
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void StarFunc(object param)
	{
		// Sends "up" with "3", shows a confirm whose OK runs StarOk, and calls the native
		// "openMarket".
		GameUtils.SendMsg("up", "3");
		MsgConfirmUI.i.Alert(true, new OkFunction(this.StarOk), null, "10160");
		Native.i.CallNative("openMarket");
	}

	/// <summary>
	/// 评价后隐藏星星按钮。
	/// </summary>
	/// <param name="param">Parameter.</param>
	private void StarOk(object param)
	{
		// Setting star to 3 makes visibleStar false, since visibleStar needs star == 2, so the
		// star button stays hidden afterwards.
		Tool.ActComp(false, this.guiStar);
		DataFactory.MyUserData.star = 3;
		GameUtils.SendMsg("up", "3");
	}

	#region 场景状态初始化
	/// <summary>
	/// Ons the room.
	/// </summary>
	public void OnRoom() {
		Tool.ActComp(true, roomYard, park, opt, guiBgLove, guiIconLove, txtLove, guiStairs);
		Tool.ActComp(visibleStar, guiStar);
		Tool.ActComp(false, prev, next, guiCharts, guiLottery, butyRank, buty, guiGuild, guiCity, guiSport, guiMenuPark);
		// OnButy and OnSport move park, so each locale method puts it back at menuY − 60.
		Tool.GuiEHV(park, 0, menuY - 60);

		roomYard.texture = yardTt;

		ryRecvr.tipTxt = LocalLang.FixUi.tip_yard;
		//动作
		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
	}

	public void OnEnterGame() {
		Tool.ActComp(true, roomYard);
		Tool.ActComp(false, park, opt, prev, next, guiStar, guiCharts, guiLottery, butyRank, buty, guiIconLove, txtLove, guiBgLove, guiStairs, guiGuild
			, guiCity, guiSport, guiMenuPark);
		roomYard.texture = yardTt;

		ryRecvr.tipTxt = LocalLang.FixUi.tip_yard;

		//动作
		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
	}

	/// <summary> 视角进庭院</summary>
	public void OnYard() {
		// Same set as OnRoom except stairs, which only make sense in Room.
		Tool.ActComp(true, roomYard, park, opt, guiBgLove, guiIconLove, txtLove);
		Tool.ActComp(visibleStar, guiStar);
		Tool.ActComp(false, prev, next, guiCharts, guiLottery, butyRank, buty, guiStairs
			, guiCity, guiSport, guiMenuPark);
		Tool.GuiEHV(park, 0, menuY - 60);

		roomYard.texture = roomTt;

		ryRecvr.tipTxt = LocalLang.FixUi.tip_room;

		//动作
		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
		DarkUi.i.isAct = false;
	}

	/// <summary> 进入种植模式 </summary>
	public void OnEnterPlant() {
		// The bar appears only in the user's own room, and ShowBar further needs PlantMode.
		Tool.ActComp(true, guiExitFarm);
		ShowBar(Global.i.IsMyRoom);

		RMenuUi.i.Unact();
	}

	/// <summary> 退出种植模式 </summary>
	public void OnExitPlant() {
		// Clears the selected option first, so no farm action stays active after leaving.
		ResetBar();
		Tool.ActComp(false, guiExitFarm);
		ShowBar(false);

		RMenuUi.i.Revert();
		NShopUI.Unact();
	}

	public void OnPark() {
		menuParkVisible = false;
		// Activates the right column, then at once deactivates six of its items. This leaves the
		// column folded behind guiMenuPark, which shows the open texture.
		Tool.ActComp(true, roomYard, guiCharts, guiLottery, buty, guiBgLove, guiIconLove, txtLove
			, guiGuild
			, guiCity, guiSport, guiMenuPark);
		Tool.ActComp(false, guiCity, guiSport, guiCharts, buty, guiLottery, guiGuild);
		guiMenuPark.texture = picMenuParkOpen;

		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
		Tool.GuiEHV(park, 0, menuY - 60);
		Tool.ActComp(visibleStar, guiStar);
		Tool.ActComp(false, park, opt, prev, next, butyRank, guiStairs);
		roomYard.texture = homeTt;

		ryRecvr.tipTxt = LocalLang.FixUi.tip_home;
	}

	public void OnStreetAuction() {
		menuParkVisible = false;
		// Like OnPark, but guiMenuPark is hidden too, so the folded items cannot be opened here.
		Tool.ActComp(true, roomYard, guiCharts, guiLottery, buty, guiBgLove, guiIconLove, txtLove
			, guiGuild, guiCity, guiSport);
		Tool.ActComp(false, guiCity, guiSport, guiCharts, buty, guiLottery, guiGuild, guiMenuPark);
		guiMenuPark.texture = picMenuParkOpen;
		Tool.ActComp(false, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
		Tool.GuiEHV(park, 0, menuY - 60);
		Tool.ActComp(visibleStar, guiStar);
		Tool.ActComp(false, park, opt, prev, next, butyRank, guiStairs);
		roomYard.texture = parkTt;

		ryRecvr.tipTxt = LocalLang.FixUi.tip_home;
	}

	/// <summary> 评星星界面</summary>
	public void OnButy() {
		Tool.ActComp(true, park, butyRank);
		Tool.ActComp(false, roomYard, opt, prev, next, guiStar, buty, guiIconLove, txtLove, guiBgLove, guiCharts, guiLottery, guiStairs, guiGuild, guiCity, guiSport
			, guiMenuPark, guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
		// Moves park to menuY + 4, that is 454 with the default menuY.
		Tool.GuiEHV(park, 0, menuY + 4);
	}

	public void OnSport(){
		Tool.ActComp(true, park);
		Tool.ActComp(false, roomYard, opt, prev, next, guiStar, guiCharts, guiLottery, butyRank, buty, guiIconLove, txtLove, guiBgLove,guiStairs, guiGuild
			, guiCity, guiSport,guiMenuPark,guiActBg, guiAct1, guiAct2, guiAct3, guiAct4, guiAct5, guiAct6, guiExitFarm);
		// 064 + 512 puts park at 576.
		Tool.GuiEHV(park, 0, 064 + 512);
	}
	#endregion

	/// <summary>
	/// 右侧菜单
	/// </summary>
	/// <param name="isAct">If set to <c>true</c> is act.</param>
	public void OnRMenu(bool isAct) {
		if (isAct) {
			// With the right menu active, next moves left by 118, from 880 to 762.
			Tool.GuiEH(next, 880 - 118);
		} else {
			Tool.GuiEH(next, 880);
		}
	}

	private bool visibleStar {
		get {
			// True only while star is 2 and SwithPlat.IsComment() returns true.
			return DataFactory.MyUserData.star == 2 && SwithPlat.IsComment();
		}
	}

	/// <summary>
	/// 隐藏FixUi按钮配合场景变化
	/// </summary>
	public void RevertLocaleBtn() {

		// Only turns buttons on, for use after UnactLocaleBtn. The Park case shows the right
		// column directly and leaves menuParkVisible unchanged.
		switch (Global.i.loc) {
		case Locale.Room:
			Tool.ActComp(true, roomYard, park, guiBgLove, guiIconLove, txtLove, guiStairs);
			Tool.ActComp(visibleStar, guiStar);
			break;
		case Locale.Yard:
			Tool.ActComp(true, roomYard, park, guiBgLove, guiIconLove, txtLove);
			Tool.ActComp(visibleStar, guiStar);
			break;
		case Locale.Park:
			Tool.ActComp(true, roomYard, guiCharts, guiLottery, buty, guiBgLove, guiIconLove, txtLove, guiCity, guiSport, guiMenuPark);
			Tool.ActComp(visibleStar, guiStar);
			break;
		case Locale.Buty:
			Tool.ActComp(true, park, butyRank);
			break;
		case Locale.Sport:
			Tool.ActComp(true, park);
			break;
		}
	}

	/// <summary>
	/// 隐藏所以TAB按钮
	/// </summary>
	public void UnactLocaleBtn() {
		// Hides the locale buttons but leaves opt, prev, next and the action bar as they are.
		Tool.ActComp(false, roomYard, park, guiCharts, guiLottery, butyRank, buty, guiStar, guiBgLove, guiIconLove, txtLove, guiStairs, guiGuild, guiCity, guiSport, guiMenuPark);
	}

	/// <summary>
	/// 检查龙是否超出摄像机的范围，超出范围时显示引导按钮。
	/// </summary>
	private void DirectDog(){
		// Runs the check on every 36th call. At 60 frames per second that is about every 0.6 s.
		camCheckCnt++;
		if (camCheckCnt < 36) {
			return;
		}
		camCheckCnt = 0;
		// With no dog, prev and next keep their state. Otherwise a viewport x below 0 shows prev,
		// above 1 shows next, and both hide while the dog is on screen.
		if (DogMgr.i.iDog != null) {
			Vector3 viewportVec = Global.i.actCamera.camera.WorldToViewportPoint(DogMgr.i.iDog.position);
			Tool.ActComp(viewportVec.x < 0, prev);
			Tool.ActComp(viewportVec.x > 1, next);
		}
	}
}
