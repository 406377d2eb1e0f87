/*
 * Runs a dog info panel built from GUITexture and GUIText widgets. It has a compact header (head,
 * name, level, sex, mood, experience bar) and an expandable lower area with three tabs: four stat
 * bars, a details page and a relations page. OpenUI loads a GameData through UpdateBar and then
 * sets isAct. Update closes the panel once hideTime has passed since prevTime, and
 * MouseDown/MouseUp route clicks to tabs, name and sex editing, sending the dog out, care and
 * visits. Start must run before the panel opens because it builds the header and bar widgets,
 * while GenGUITxtBgArr builds the shared detail rows lazily on first use.
 */
using System;
using UnityEngine;

public class InfoUi : BaseUI
{
	/// <summary>
	/// Tab indexes shared by guiBtns, picBtns, picBtnsDwon and the switch in ShowUI.
	/// </summary>
	const int TYPE_PROP = 0;
	const int TYPE_DETAIL = 1;
	const int TYPE_DX = 2;
	public Texture2D picBG;
	public Texture2D picEXP;
	
	GUITexture bg, exp;
	
	public Texture2D picMid, picBtm;
	
	GUITexture guiMid, guiBtm;
	
	public Texture2D[] picProps;
	public Texture2D picFullBar, picMidBar, picLowBar, picBarBg;
	
	GUITexture[] guiProps, fullBars, midBars, lowBars, guiBarBgs;

	public Texture2D[] picBtns, picBtnsDwon;
	GUITexture[] guiBtns;

	public Texture2D picBgMdf;
	GUITexture guiBgMdf;
	public Texture2D picBtnModify;
	GUITexture guiBtnNameMdf, guiBtnSexMdf;
	public Texture2D picBtnVisit;
	GUITexture[] guiBtnVisitArr;
	GUITexture guiBtnVisit;
	GUIText[] m_btnVisitTxtArr;
	GUIText m_btnVisitTxt;
	
	public Texture2D picSendDog, picSendDogDown;
	GUITexture guiSendDog;
	
	public Texture2D bgHappy, bgSad, bgCom;
	GUITexture bgMind;
	
	public Texture2D bgHeadFront;
	GUITexture dogHeadFront, dogHead;
	
	GUITexture bgSex;
	
	GUIText txtName;
	
	GUIText txtLevel;
	
	public Texture2D[] careArr;
	GUITexture guiCareDog;

	/// <summary>
	/// Set in Awake; OpenUI dereferences it unguarded, while Unact and IsAct tolerate null.
	/// </summary>
	public static InfoUi i;
	
	/// <summary>
	/// 长条上面那条边线的Y坐标
	/// </summary>
	float barTopY = 520f;
	/// <summary>
	/// X of the stat icons; tab buttons are laid out from it as iconLeft - 10 + 75 * i, giving x
	/// 570, 645 and 720.
	/// </summary>
	float iconLeft = 580f;
	
	// 控制整体上移下移
	float addX = 50f, addY = -17f;
	/// <summary>
	/// Start recomputes this as 500 + + addX, where the second plus is unary, so it stays 550.
	/// </summary>
	float bgLeftX = 500f + 50f;

	/// <summary>
	/// Ignored while the name editor is open. UpdateBar runs before isAct so that the activation
	/// logic sees the new data. If another dog is already shown, UpdateBar ignores the new data and
	/// the panel keeps the old dog.
	/// </summary>
	public static void OpenUI(params object[] paramVals){
		if(i.isOnGUI){
			return;
		}
		Debug.Log("[InfoUI.OpenUI]");
		i.gameData = paramVals[0] as GameData;
		i.UpdateBar(i.gameData);
		i.isAct = true;
	}
	
	public static void Unact()
	{
		if(i == null){
			return;
		}
		i.isAct = false;
	}
	
	public static bool IsAct{ get{
		return i != null && i.isAct;
	} }
	
	/// <summary>
	/// Fill fractions of the four stat bars, filled by UpdateBar in the order hunger, water, clean,
	/// joyful.
	/// </summary>
	float[] barPers;
	
	/// <summary>
	/// Full pixel widths captured in Start; a fraction times these gives the drawn width.
	/// </summary>
	float expLen, barLen;
	
	bool isTime;
	/// <summary>
	/// Time of the last activity. It is reset by the hideTime setter, by every isAct assignment and
	/// by every OnGUI call while editing, so editing the name keeps the panel open.
	/// </summary>
	float prevTime;
	
	/// <summary>
	/// True while the lower area (tabs and pages) is expanded.
	/// </summary>
	bool isExt;
	
	string picAddCleanPath = "Scene/UiRes/Info/add_clean";
	
	public Texture2D flagYoung;
	GUITexture bgFlagYoung;

	/// <summary>
	/// Makes the guide touch notice appear only once per instance.
	/// </summary>
	bool showTouchMsg;
	private bool _isAct;
	/// <summary>
	/// Every assignment refreshes prevTime, even when it changes nothing. While guide task 10003
	/// runs, b forces the body to run again, so the panel re-expands and re-arms its timer. Opening
	/// also hides the interaction bar in someone else's room when no interaction is running.
	/// Closing clears gameData, which also nulls userData and resets dogCare.
	/// </summary>
	public bool isAct{ get{
		return _isAct;
	} set{
		bool b = TaskManager.IsOnGuide && TaskManager.IsCurrentTask("10003");
		prevTime = Time.time;
		if(_isAct == value && !b){
			return;
		}
		_isAct = value;
		if(value){
			hideTime = Constants.infoHideTimes[0];
			isTime = true;
			if(b){
				if(!Tool.CompAct(guiBtm))
					ShowDetail();
				if(!showTouchMsg){
					showTouchMsg = true;
					NoticeUi.iNoteForever(LocalLang.TaskConst.TASK_TOUCH_MSG);
				}
			}
			if (!Global.i.IsMyRoom && InterUI.i != null && !InterUI.i.intering)
            {
				InterUI.i.SetBarVisible(false, Vector2.zero);
			}
            //修复产蛋光影效果再上游戏UI弹框出现时，还未结束的bug
            GameObject temObj = GameObject.Find("TreeInfoUI");
            if (temObj != null && temObj.active)
            {
                NGUITools.SetActive(temObj, false);
            }
		} else {
			_Unact();
			isTime = false;
			isExt = false;
			gameData = null;
			nowDogScript = null;
			if (!Global.i.IsMyRoom && InterUI.i != null && !InterUI.i.intering)
            {
				InterUI.i.SetBarVisible(true, InterUI.initBarPos);
			}
		}
	} }
	
	private float _expPer;
	/// <summary>
	/// Clamps only above 1. Start seeds _expPer with -1 so that the first real value, even 0,
	/// passes the equality check and resizes the bar. Example: DogExp 30 of MaxExp 120 gives 0.25,
	/// so the bar width is 0.25 * expLen.
	/// </summary>
	public float expPer{ get{
		return _expPer;
	} set{
		if(_expPer == value){
			return;
		}
		_expPer = value;
		if(_expPer > 1f){
			_expPer = 1f;
		}
		Tool.GuiTtPxH(exp, _expPer * expLen);
	} }
	
	private float _hideTime;
	
	private bool isOnGUI;
	/// <summary>
	/// Setting a duration also restarts the countdown from now.
	/// </summary>
	public float hideTime{
		set{
			prevTime = Time.time;
			_hideTime = value;
		}
		get{ return _hideTime; }
	}
	
	/// <summary>
	/// Builds the localized label tables here because ShowDetails and ShowDX read them. SEX_DES_ARR
	/// index 0 is used for boys and index 1 for girls; DETAIL_ARR and DX_ARR each label the five
	/// text rows.
	/// </summary>
	public void Awake(){
		transform.parent = Global.i.transform;
		i = this;
		
		SEX_DES_ARR = new string[]{
			LocalLang.DogInfoConst.ARR_11,
			LocalLang.DogInfoConst.ARR_12
		};
		DETAIL_ARR = new string[]{
			LocalLang.DogInfoConst.ARR_6,
			LocalLang.DogInfoConst.ARR_7,
			LocalLang.DogInfoConst.ARR_8,
			LocalLang.DogInfoConst.ARR_9,
			LocalLang.DogInfoConst.ARR_10
		};
		DX_ARR = new string[]{
			LocalLang.DogInfoConst.ARR_1,
			LocalLang.DogInfoConst.ARR_2,
			LocalLang.DogInfoConst.ARR_3,
			LocalLang.DogInfoConst.ARR_4,
			LocalLang.DogInfoConst.ARR_5
		};
	}

	public void Start()
    {
		bgLeftX = 500f +  + addX;
        bg = Tool.BldGuiTt(picBG, bgLeftX,
            540f + addY, this, "Scene/UiRes/Info/dpi_01_1");
		dogHeadFront = Tool.BldGuiTt(bgHeadFront, 460f + addX,
            540f + addY, this, "Scene/UiRes/Info/dpi_01_2");
		// Starts with the player's own dog; UpdateBar replaces the texture for the dog being
		// shown.
		dogHead = Tool.BldGuiTt(ResRef.i.dogPics(DataFactory.MyGameData.type),
			510f + addX,  572f + addY, this, "Scene/LoadRes/Adopt/Icon/d_01");
		// Scales the head to 55% of the frame texture's size.
		Tool.GuiTtPxHV(dogHead, dogHeadFront.pixelInset.width * 0.55f,
			dogHeadFront.pixelInset.height * 0.55f);
		exp = Tool.BldGuiTt(picEXP, 644f + addX,
            578f + addY, this, "Scene/UiRes/Info/dog_line");
        bgSex = Tool.BldGuiTt(DataFactory.MyGameData.IsBoy ? ResRef.i.boySex : ResRef.i.girlSex,
            718f + addX, 610f + addY, this, "Scene/ParkRes/Friend/Textures/sex_b");
		bgMind = Tool.BldGuiTt(bgHappy, bgLeftX + 60f, 620f + addY, this,
            "Scene/UiRes/Info/happy");
		bgFlagYoung = Tool.BldGuiTt(flagYoung, bgLeftX, 620f + addY, this,
            "Scene/UiRes/Info/happy");
		guiBtm = Tool.BldGuiTt(picBtm, bgLeftX, 300, this, "Scene/UiRes/Info/props_bg2");
		guiMid = Tool.BldGuiTt(picMid, bgLeftX, 320, this, "Scene/UiRes/Info/props_bg2");
		Tool.GuiTtV(guiMid, 250);
		
		string bcPath = "Scene/UiRes/User/broadcast";
		
		guiProps = new GUITexture[4];
		fullBars = new GUITexture[4];
		midBars = new GUITexture[4];
		lowBars = new GUITexture[4];
		guiBarBgs = new GUITexture[4];
		float x = 588f + addX;
		// One row per stat, 40 px apart: y = 520 - 40 * i - 17 + 2 gives 505, 465, 425 and 385.
		// Each row stacks a background and three colored fills at the same spot, and ActBar leaves
		// only one fill visible.
		for(int i = 0; i < fullBars.Length; ++i){
			float y = barTopY - 40 * i + addY+2;
			guiProps[i] = Tool.BldGuiTt(picProps[i], iconLeft, y, this, picAddCleanPath);
			fullBars[i] = Tool.BldGuiTt(picFullBar, x, y, this, "Scene/UiRes/Info/line4_01");
			midBars[i] = Tool.BldGuiTt(picMidBar, x, y, this, "Scene/UiRes/Info/line4_01");
			lowBars[i] = Tool.BldGuiTt(picLowBar, x, y, this, "Scene/UiRes/Info/line4_01");
			guiBarBgs[i] = Tool.BldGuiTt(picBarBg, x, y, this, "Scene/UiRes/Info/line4_01");
		}
		guiBtns = new GUITexture[picBtns.Length];
		string pathD_3 = "Scene/UiRes/Info/d_p_info01";
		for(int i = 0; i < picBtns.Length; ++i){
			// Tab buttons sit in one row at y 305.
			guiBtns[i] = Tool.BldGuiTt(picBtns[i], iconLeft - 10 + 75* i, barTopY - 215, this, pathD_3);
		}
		
		// 昵称
		this.txtName = GameUtils.GetGUITextOrgMat(transform, "txtName",  TextAnchor.MiddleCenter,
		                                             655 + addX, 623 + addY);
		
		// 出门玩
		guiSendDog = Tool.BldGuiTt(picSendDog, 740 + addX, 580 + addY, this, bcPath);
		// MsgRecvr supplies the hover tip text and its direction for this button.
		MsgRecvr recvr = guiSendDog.gameObject.AddComponent<MsgRecvr>();
		recvr.tipDir = Dir.D;
		recvr.tipTxt = LocalLang.TipsConst.TIPS_SEND;
		// 托管狗
		guiCareDog = Tool.BldGuiTt(careArr[0], 802 + addX, 580 + addY, this);
		recvr = guiCareDog.gameObject.AddComponent<MsgRecvr>();
		recvr.tipDir = Dir.D;
		recvr.tipTxt = LocalLang.TipsConst.TIPS_CARE_AUTH;
		
		// 查看等级
		txtLevel = GameUtils.GetGUITextOrgMat(transform, "txtLevel",  TextAnchor.MiddleCenter,
		                                             bgLeftX + 127, 586 + addY);
		
		// Expanded-area widgets share Cons.infoDepth, header widgets use 2050, and detail rows use
		// 2100 in GenGUITxtBgArr.
		Tool.DepthComp(Cons.infoDepth, guiMid, guiBtm, guiBarBgs, lowBars, midBars, fullBars, guiProps);
		Tool.DepthComp(2050, guiBtns, bg, exp, dogHead, bgSex, dogHeadFront, txtName, bgMind
		               , bgFlagYoung, guiSendDog, guiCareDog, txtLevel);
		
		// The panel starts hidden; _expPer is seeded below any real fraction.
		_Unact();
		_expPer = -1f;
		
		// Widths are read only after the textures exist, because they depend on the built widgets.
		this.expLen = this.exp.pixelInset.width;
		this.barLen = fullBars[0].pixelInset.width;
		
		this.barPers = new float[4];

		// Reassigns each stat of the player's dog to its own value, so any work the property
		// setters do runs once at startup.
		DataFactory.MyGameData.Hunger = DataFactory.MyGameData.Hunger;
		DataFactory.MyGameData.Water = DataFactory.MyGameData.Water;
		DataFactory.MyGameData.Clean = DataFactory.MyGameData.Clean;
		DataFactory.MyGameData.Joyful = DataFactory.MyGameData.Joyful;
	}
	
	/// <summary>
	/// Hides every widget but keeps the GameObject active so Update and OnGUI keep running; it also
	/// ends name editing.
	/// </summary>
	void _Unact(){
		Tool.ActComp(false, this);
		Tool.SetActiveSelf(this.gameObject, true);
		isOnGUI = false;
	}
	
	/// <summary>
	/// The countdown runs only while the shown dog is not busy. A dog whose characterName becomes
	/// empty closes the panel.
	/// </summary>
	public void Update(){
		if(isTime && nowDogScript != null && !nowDogScript.IsBusing()){
			Time2Hide();
		}
		if(nowDogScript != null && CommonUtils.IsEmpty(nowDogScript.characterName)){
			isAct = false;
		}
	}
	
	/// <summary>
	/// Paid sex change. It is refused below 50, the same cost shown in its confirm dialog. vals
	/// holds [dogId, newSex]. The local model changes before the server message is sent.
	/// </summary>
	void ChgSex(object param){
		if(DataFactory.MyUserData.allRMB < 50){
			MsgConfirmUI.i.Alert("10042");
			return;
		}
		object[] vals = param as object[];
		int dogId = (int)vals[0];
		string newSex = vals[1] as string;
		DataFactory.GetMyGameData(dogId).sex = newSex;
		GameUtils.SendMsg("d", "15", "di", dogId, "s", newSex);
	}

	/// <summary>
	/// Free sex change, offered only while FirstSex is 1. Setting FirstSex to 2 makes later changes
	/// go through the paid path, and the "free" flag marks the server message.
	/// </summary>
	void FreeChgSex(object param)
	{
		object[] vals = param as object[];
		int dogId = (int)vals[0];
		string newSex = vals[1] as string;
		DataFactory.GetMyGameData(dogId).sex = newSex;
		DataFactory.GetMyGameData(dogId).FirstSex = 2;
		JSONObject jo = GameUtils.GetJSONObject("d", "15", "di", dogId, "s", newSex);
		jo.JustAdd("free", true);
		GameUtils.SendMsg(jo);
	}
	/// <summary>
	/// msgRect is assigned in GenGUITxtBgArr; wordLen caps the name length passed to NameField.
	/// </summary>
	Rect msgRect;
	int wordLen = 14;
	public string inputMsg;
	public string[] SEX_DES_ARR;
	/// <summary>
	/// Draws the name input only while editing.
	/// </summary>
	public void OnGUI(){
		if(!isOnGUI)
			return;
		
		prevTime = Time.time;
		Native.i.GuiTxSetting();
		inputMsg = Native.i.NameField("InfoUI.name", msgRect, inputMsg, false, wordLen);
	}

	/// <summary>
	/// Only swaps press visuals and plays the click; the actions happen in MouseUp.
	/// </summary>
	public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
		if(guiE == guiSendDog)
        {
			guiSendDog.texture = picSendDogDown;
			SoundManager.ClickBtn();
			return;
		}
		
		if(guiE == guiCareDog)
        {
			guiCareDog.texture = careArr[0];
            SoundManager.ClickBtn();
            return;
		}
	}
	
	/// <summary>
	/// Trims the input, updates the model and the visible name row, and sends the name
	/// Base64-encoded. It needs txtValArr, which exists once the detail rows are built.
	/// </summary>
	public void changeName()
    {
		string tempName = inputMsg.Trim();
		gameData.Name = tempName;
		txtValArr[0].text = tempName;
		// 通知服务器修改昵称
		GameUtils.SendMsg("d", "16", "di", gameData.dogId, "name", CommonUtils.Base64Encode(tempName));
	}
	
	/// <summary>
	/// Order matters here: the care button comes first, then the name editor toggle. While editing,
	/// the early return in the else branch blocks everything below, including header toggling,
	/// visits and tabs.
	/// </summary>
	public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
		if(guiE == guiCareDog){
			ClickCareBtn();
			return;
		}
		// 昵称修改
		if(guiE == guiBtnNameMdf){
			// A second click closes the editor. An unchanged name returns without a message. On
			// WEB_QQ, inputMsg is sent Base64-encoded with the platform credentials and the local
			// name is not changed here.
			if(isOnGUI){
				isOnGUI = false;
				Tool.ActComp(false, guiBgMdf);
				Tool.ActComp(true, txtValArr[0]);
				string content = inputMsg.Trim();
				if(gameData.Name == content){
					return;
				} else{
					if (Native.i.myPlat == MyPlat.WEB_QQ)
					{
						GameUtils.SendMsg("qq", "1", "content", CommonUtils.Base64Encode(inputMsg), "msgtype", "changename", "openid", QQPlatform.GetInstance().openid, "openkey", QQPlatform.GetInstance().openkey, "pf", QQPlatform.GetInstance().pf, "pfkey", QQPlatform.GetInstance().pfkey);
					}
					else
					{
						changeName();
					}
				}
			} else{
				// A first click opens the editor, prefilled with the current name, and hides the
				// name row under it.
				isOnGUI = true;
				Tool.ActComp(true, guiBgMdf);
				Tool.ActComp(false, txtValArr[0]);
				inputMsg = gameData.Name;
			}
		}
		// 性别修改
		else {
            if (isOnGUI)
            {
                return;
            }
			
			if (guiE == guiBtnSexMdf){
				// The new sex is the opposite one: "2" for a boy, otherwise "1". The dialog
				// arguments are the name, the current label, the new label and the cost, "0" or
				// "50".
				string newSex = gameData.IsBoy ? "2" : "1";
                if (gameData.FirstSex == 1)
                {
                    MsgConfirmUI.i.Alert(true, FreeChgSex, new object[]{gameData.dogId, newSex},
                                         null, null, "10155", 
                                         gameData.Name, gameData.IsBoy ? SEX_DES_ARR[0] : SEX_DES_ARR[1], 
                                         gameData.IsBoy ? SEX_DES_ARR[1] : SEX_DES_ARR[0], 0.ToString());
                }
                else
                {
                    MsgConfirmUI.i.Alert(true, ChgSex, new object[] { gameData.dogId, newSex },
                                         null, null, "10155",
                                         gameData.Name, gameData.IsBoy ? SEX_DES_ARR[0] : SEX_DES_ARR[1],
                                         gameData.IsBoy ? SEX_DES_ARR[1] : SEX_DES_ARR[0], 50.ToString());
                }

            }
			// 出门玩
			else if(guiE == guiSendDog){
				guiSendDog.texture = picSendDog;
				
				// Going out is refused silently for someone else's dog, with an alert for dogId 1,
				// and with an alert while babyTime is below 4321.
				GameData dData = DataFactory.GetData<GameData>(NowGameKey);
				// 不能出门
				if(dData.UserId != DataFactory.MyUserId){
					return;
				}
				if (dData.dogId == 1)
				{
					MsgConfirmUI.i.Alert("10135");
					return;
				}
				if (dData.babyTime < 4321){
					MsgConfirmUI.i.Alert("10247");
					return;
				}
				MsgConfirmUI.i.Alert(true, SendDog, dData,
				                     null, null, "10136", dData.Name);
				return;
			}
		}
		
		// 产生交互UI
		if(guiE == bg || guiE == bgSex || guiE == dogHeadFront
		   || guiE == txtName || guiE == bgMind
		   || guiE == txtLevel || guiE == exp){
			// A header click toggles the lower area. Collapsing switches the countdown to
			// infoHideTimes[1].
			if(!isExt){
				ShowDetail();
			} else{
				Tool.ActComp(false, guiBtm, guiMid, guiBtns);
				ShowProps(false);
				ShowDetails(false);
				ShowDX(false);
				isExt = false;
				hideTime = Constants.infoHideTimes[1];
			}
			return;
		}
		
		// 关系
		if(guiE == guiBtnVisit || guiE == m_btnVisitTxt){
			// Visits the user stored in blUserId, shown on row 4 of the relations page.
			if(!CommonUtils.IsEmpty(gameData.blUserId)){
				ParkMgr.i.VisitUser(gameData.blUserId);
			}
		} else {
			if(guiBtnVisitArr != null || m_btnVisitTxtArr != null){
				for(int i = 0; i < guiBtnVisitArr.Length; i++){
					if(guiE == guiBtnVisitArr[i] || guiE == m_btnVisitTxtArr[i]){
						if(gameData == null || gameData.relationArr == null || gameData.relationArr.Length == 0)
							return;
						// Visit button i matches relationArr[i + 1], the same index passed to
						// GetRelaName for rows 2 and 3. The user id is the text before the first
						// '_'. In both room modes, only users other than the player and the
						// currently visited user are visited.
						string str = gameData.relationArr[i + 1];
						string uid = str.Split(new char[] { '_' })[0];
						if (!Global.i.IsMyRoom)
	                    {
							if (uid == DataFactory.MyUserId)
	                        {
							} else if (uid == DataFactory.VisitUserId)
	                        {
							} else
	                        {
								ParkMgr.i.VisitUser(uid);
							}
						} else
	                    {
							if (uid != DataFactory.MyUserId && uid != DataFactory.VisitUserId)
	                        {
								ParkMgr.i.VisitUser(uid);
							}
						}
						return;
					}
				}
			}
			
			// Buttons before the clicked one that aren't the current tab get their normal texture
			// back; ShowUI also restores the previously selected tab.
			for(int i = 0; i < guiBtns.Length; ++i){
				if(guiE == guiBtns[i])
	            {
					ShowUI(i);
					break;
				} else if (i != nowType) {
					guiBtns[i].texture = picBtns[i];
				}
			}
		}
	}
	int nowType;

	/// <summary>
	/// The details and relations pages share the same text rows. Each case therefore hides the
	/// other pages before showing its own, because hiding afterwards would blank the rows just
	/// filled. Showing a tab also expands the area and sets the countdown to infoHideTimes[2].
	/// </summary>
	private void ShowUI(int type){
		guiBtns[nowType].texture = picBtns[nowType];
		guiBtns[type].texture = picBtnsDwon[type];
		nowType = type;
		switch(nowType){
		case TYPE_PROP:
			ShowDetails(false);
			ShowDX(false);
			ShowProps(true);
			break;
		case TYPE_DETAIL:
			ShowProps(false);
			ShowDX(false);
			ShowDetails(true);
			break;
		case TYPE_DX:
			ShowProps(false);
			ShowDetails(false);
			ShowDX(true);
			break;
		}
		
		Tool.ActComp(true, guiMid, guiBtm, guiBtns);
		hideTime = Constants.infoHideTimes[2];
		isExt = true;
	}

	void ShowProps(bool visible){
		// Turns on all three fills along with the rest; ActBar then leaves only the one that
		// matches each value.
		Tool.ActComp(visible, guiBarBgs,  guiProps, fullBars, midBars, lowBars);
		if(visible){
			ActBar();
		}
	}
	
	public string[] DETAIL_ARR;
	public string[] DX_ARR;
	GUITexture[] guiTxtBgArr;
	GUIText[] txtDesArr, txtValArr;
	
	/// <summary>
	/// Builds the shared rows even when hiding, because guiBgMdf is used right away. The day count
	/// is the floor of the days since creation, clamped at 0, plus 1. A dog created today shows 1,
	/// and one created 2.5 days ago shows 3. The modify buttons appear only for the player's own
	/// dogs.
	/// </summary>
	private void ShowDetails(bool visible){
		GenGUITxtBgArr();
		Tool.ActComp(false, guiBgMdf);

		if(visible){
            for (int i = 0; i < txtDesArr.Length; ++i )
            {
                txtDesArr[i].text = DETAIL_ARR[i];
            }
			txtValArr[0].text = gameData.Name;
            txtValArr[1].text = gameData.IsBoy ? SEX_DES_ARR[0] : SEX_DES_ARR[1];
			txtValArr[2].text = CommonUtils.GetFormatDate(gameData.dateCreate, "yyyy-MM-dd");
            int currentBirthday = Mathf.FloorToInt((float)(System.DateTime.Now.Subtract(gameData.dateCreate).TotalDays));
			if (currentBirthday < 0) {
				currentBirthday = 0;
			}
			currentBirthday = currentBirthday + 1;

            txtValArr[3].text = currentBirthday + " " + LocalLang.DogInfoConst.STR_DAY;
			txtValArr[4].text = BagMgr.i.GetMVal(gameData).ToString();
			
			Tool.ActComp(visible && gameData.UserId == DataFactory.MyUserId, guiBtnNameMdf, guiBtnSexMdf);
		} else{
			Tool.ActComp(false, guiBtnNameMdf, guiBtnSexMdf);
		}

        Tool.ActComp(visible, guiTxtBgArr, txtDesArr, txtValArr);
	}
	
	private void ShowDX(bool visible){
		if(visible){
			GenGUITxtBgArr();
			for(int i = 0; i < txtDesArr.Length; ++i){
				txtDesArr[i].text = DX_ARR[i];
			}
			txtValArr[0].text = gameData.dx.ToString();
			// Up to 50 shows the STR_FCZ label. Above 50, the row shows the breed name with its
			// percentage: type 3 with xt 75 gives DOG_NAMES[2] followed by "(75%)".
			txtValArr[1].text = gameData.xt <= 50 ? LocalLang.DogInfoConst.STR_FCZ :
                Constants.DOG_NAMES[gameData.type - 1] + "(" + gameData.xt + "%)";
			txtValArr[2].text = gameData.GetRelaName(1);
			txtValArr[3].text = gameData.GetRelaName(2);
			Tool.ActComp(false, guiBgMdf);
			txtValArr[4].text = gameData.blName;
		}
		Tool.ActComp(visible, guiTxtBgArr, txtDesArr, txtValArr);
		// The two relation visit buttons appear only when dx > 1, and the owner visit button only
		// when blUserId is set.
		Tool.ActComp(visible && gameData.dx > 1, guiBtnVisitArr, m_btnVisitTxtArr);
		Tool.ActComp(visible && !CommonUtils.IsEmpty(gameData.blUserId), guiBtnVisit, m_btnVisitTxt);
	}
	
	/// <summary>
	/// Runs once, guarded by guiTxtBgArr. Text rows step 35 px from y 528 down to 388. The three 35
	/// px strips at y 510, 440 and 370 are 70 apart, so they shade every other row.
	/// </summary>
	void GenGUITxtBgArr(){
		if(guiTxtBgArr != null){
			return;
		}
		guiTxtBgArr = new GUITexture[3];
		for(int i = 0; i < guiTxtBgArr.Length; ++i){
			guiTxtBgArr[i] = Tool.BldGuiTt(Tool.Bld1PxTt(255, 237, 163), bgLeftX + 8,
			                               barTopY - 10 - 70 * i, this);
			Tool.GuiTtHV(guiTxtBgArr[i], 240, 35);
		}
		
		msgRect = Tool.PxRect(bgLeftX + 70 ,barTopY - 425 ,150 ,30);
		
		guiBgMdf = Tool.BldGuiTt(picBgMdf, bgLeftX + 60,
		                         barTopY - 13, this, "Scene/UiRes/Info/input_bg");
		
		guiBtnNameMdf = Tool.BldGuiTt(picBtnModify, bgLeftX + 214,
		                              barTopY - 10, this, picAddCleanPath);
		guiBtnSexMdf = Tool.BldGuiTt(picBtnModify, bgLeftX + 214,
		                             barTopY - 10 - 35, this, picAddCleanPath);
		
		guiBtnVisitArr = new GUITexture[2];
		m_btnVisitTxtArr = new GUIText[2];
		for(int i = 0; i < 2; i++){
			// Visit buttons at y 440, 405 and 370 sit beside rows 2, 3 and 4: the two relation
			// rows and the owner row.
			guiBtnVisitArr[i] = Tool.BldGuiTt(picBtnVisit, bgLeftX + 190, barTopY - 10 - 70 - 35 * i, this, "Scene/UiRes/Info/visit");
		}
		guiBtnVisit = Tool.BldGuiTt(picBtnVisit, bgLeftX + 190, barTopY - 10 - 70 - 70, this, "Scene/UiRes/Info/visit");
		
		for(int i = 0; i < 2; i++){
			m_btnVisitTxtArr[i] = GameUtils.GetGUITextOrgMat(transform, "m_btnVisitTxtArr",  TextAnchor.MiddleCenter,
			                                             bgLeftX + 220, barTopY - 10 - 70 + 15 - 35 * i , LocalLang.UITxtConst.BTNVISIT);
		}
		m_btnVisitTxt = GameUtils.GetGUITextOrgMat(transform, "m_btnVisitTxt",  TextAnchor.MiddleCenter,
			                                             bgLeftX + 220, barTopY - 10 - 70 + 15 - 70 , LocalLang.UITxtConst.BTNVISIT);
		
		txtDesArr = new GUIText[5];
		txtValArr = new GUIText[5];
		// Labels are right-anchored and values left-anchored at the same x, so each pair meets at
		// bgLeftX + 90.
		for(int i = 0; i < txtDesArr.Length; ++i){
			txtDesArr[i] = GameUtils.GetGUITextOrgMat(transform, "txtDes",  TextAnchor.MiddleRight,
			                                             bgLeftX + 90, barTopY + 8 - 35 * i);
		}
		for(int i = 0; i < txtValArr.Length; ++i){
			txtValArr[i] = GameUtils.GetGUITextOrgMat(transform, "txtVal",  TextAnchor.MiddleLeft,
			                                             bgLeftX + 90, barTopY + 8 - 35 * i);
		}
		Tool.DepthComp(2100, guiTxtBgArr, guiBgMdf,
		               txtValArr, txtDesArr, guiBtnNameMdf, guiBtnSexMdf
		               , guiBtnVisitArr, m_btnVisitTxtArr, guiBtnVisit, m_btnVisitTxt);
	}
	
	/// <summary>
	/// Confirm callback for sending the dog out; it does nothing while BabyUI is already open.
	/// </summary>
	void SendDog(object param){
		if(BabyUI.IsOpen)
			return;
		BabyUI.OpenUI(9, param);
	}
	
	private void ShowDetail(){
		ShowUI(TYPE_PROP);
	}
	
	/// <summary>
	/// idx must be 0 to 3, the length of barPers; an unchanged value returns early.
	/// </summary>
	public void UpdBar(int idx, float per){
		// Bar values are always recorded; they are drawn only while the props page is the
		// current tab, and other tabs pick them up when the props page is shown.
		if(barPers[idx] == per){
			return;
		}
		barPers[idx] = per;
		if(isExt && nowType == TYPE_PROP)
			ActBar();
	}
	
	/// <summary>
	/// Also restarts the countdown at infoHideTimes[2]. Values up to 0.3 use the low fill, above
	/// 0.3 up to 0.8 the mid fill, and anything higher the full fill. Example: 0.5 shows the mid
	/// fill at half of barLen, and 0.9 shows the full fill. Values above 1 are not clamped.
	/// </summary>
	void ActBar(){
		hideTime = Constants.infoHideTimes[2];
		for(int i = 0; i < barPers.Length; ++i){
			float per = barPers[i];
			GUITexture guiT;
			if(per <= 0.3){
				guiT = lowBars[i];
				Tool.ActComp(true, guiT);
				Tool.ActComp(false, fullBars[i], midBars[i]);
			} else if(0.3 < per && per <= 0.8){
				guiT = midBars[i];
				Tool.ActComp(true, guiT);
				Tool.ActComp(false, fullBars[i], lowBars[i]);
			} else{
				guiT = fullBars[i];
				Tool.ActComp(true, guiT);
				Tool.ActComp(false, midBars[i], lowBars[i]);
			}
			Tool.GuiTtPxH(guiT, per * barLen);
		}
	}
	
	private void Time2Hide(){
		if(Time.time - prevTime > hideTime){
			isAct = false;
		}
	}
	
	private GameData _gameData;
	/// <summary>
	/// Derives the owner's userData and the care mode that ClickCareBtn acts on. In the player's
	/// room, the player's own dogs show their care setting; another user's dog shows the care
	/// button only if the player is caring for it. Elsewhere, a dog's mode depends on whether it is
	/// being cared for. The button appears only for the visited user's dogs or the player's own.
	/// Setting null clears state but leaves the header visible; _Unact hides it.
	/// </summary>
	public GameData gameData{
		get{ return _gameData; }
		set{
			_gameData = value;
			
			if(value == null){
				userData = null;
				dogCare = CareType.None;
			} else{
				userData = DataFactory.GetData<UserData>(value.UserId);
				bool showCare = true;
				bool isMyData = userData == DataFactory.MyUserData;
				if(Global.i.IsMyRoom){
					dogCare = isMyData ? CareType.iDogIn : CareType.iDogOut;
					if(isMyData){
						guiCareDog.texture = careArr[(int)userData.allowCare];
					} else{
						showCare = gameData.isCared && gameData.careUID == DataFactory.MyUserId;
						guiCareDog.texture = careArr[4];
					}
				} else{
					dogCare = isMyData ? (gameData.isCared ? CareType.oDogIn : CareType.iDogIn)
						: (gameData.isCared ? CareType.oDogOut : CareType.iDogOut);
					if(gameData.UserId == DataFactory.VisitUserId){
						if(isMyData){
							guiCareDog.texture = careArr[(int)userData.allowCare];
						} else if(gameData.isCared){
							guiCareDog.texture = careArr[4];
						} else{
							guiCareDog.texture = careArr[(int)userData.allowCare];
						}
					} else if(gameData.UserId == DataFactory.MyUserId){
						if(gameData.isCared){
							guiCareDog.texture = careArr[4];
						} else{
							guiCareDog.texture = careArr[(int)userData.allowCare];
						}
					} else{
						showCare = false;
					}
				}
				Tool.ActComp(true, bg, exp, dogHead, bgSex, dogHeadFront, txtName, bgMind, txtLevel);
				Tool.ActComp(gameData.UserId == DataFactory.MyUserId, guiSendDog);
				Tool.ActComp(showCare, guiCareDog);
				Tool.ActComp(!gameData.IsGrow, bgFlagYoung);
			}
		}
	}
	
	public string NowGameKey{
		get{
			if(gameData == null){
				return string.Empty;
			}
			return gameData.key;
		}
	}
	
	public void UpdateBar(GameData gameData){
		// While a dog is shown, data for another key is ignored, so updates for other dogs don't
		// replace it. Switching dogs requires closing first, which clears gameData.
		if(this.gameData != null && gameData.key != this.gameData.key){
			return;
		}
		this.gameData = gameData;
		
		Transform tp = DogMgr.i.GetDog(gameData.key);
		// Without a live dog object, gameData is kept but the bars and header stay as they were.
		if(tp == null){
			Debug.Log(gameData.key);
			return;
		}
		nowDogScript = DogMgr.i.GetDog(gameData.key).GetComponent<BaseDogScript>();
		txtName.text = gameData.Name;
		
		// Each stat becomes a fraction of its maximum; for example, Hunger 40 of 80 gives 0.5.
		UpdBar(0, (float)gameData.Hunger / gameData.MaxHunger);
		UpdBar(1, (float)gameData.Water / gameData.MaxWater);
		UpdBar(2, (float)gameData.Clean / gameData.MaxClean);
		float per = (float)gameData.Joyful / gameData.MaxJoyful;
		UpdBar(3, per);
		per = (float)gameData.DogExp / gameData.MaxExp;
		expPer = per;
		
		dogHead.texture = ResRef.i.dogPics(gameData.type);
		bgSex.texture = gameData.IsBoy ? ResRef.i.boySex : ResRef.i.girlSex;
		
		UpdateMind(gameData);
		
		txtLevel.text = gameData.Level.ToString();

		// If the area is expanded, it returns to the stats tab so the refreshed bars are shown.
		if(isExt)
			ShowUI(TYPE_PROP);
	}
	
	private void UpdateMind(GameData gameData){
		// Joy states 1, 2 and 3 select the happy, neutral and sad icons; any other value keeps the
		// previous icon.
		switch(gameData.GetJoyState()){
		case 1:
			bgMind.texture = bgHappy;
			break;
		case 2:
			bgMind.texture = bgCom;
			break;
		case 3:
			bgMind.texture = bgSad;
			break;
		}
	}
	
	BaseDogScript nowDogScript;
	CareType dogCare;
	private UserData userData;
	
	/// <summary>
	/// Acts on dogCare from the gameData setter. iDogIn cycles the player's own care permission.
	/// oDogIn starts taking the dog back. iDogOut asks with "c_o_o". oDogOut first takes back a dog
	/// the player is caring for, and the checks below still run afterwards.
	/// </summary>
	private void ClickCareBtn(){
		switch(dogCare){
		case CareType.iDogIn:
			SwitchCare();
			break;
		case CareType.oDogIn:
			TakeDogBack();
			break;
		case CareType.oDogOut:
			if(gameData.isCared && gameData.careUID == DataFactory.MyUserId){
				TakeDogBack();
			}
			// Checks run in order: already cared for, owner level below careLvl, owner online, and
			// owner allowing no care. Only then are relations checked.
			if(gameData.isCared){
				MsgConfirmUI.i.Alert("10202", gameData.Name);
			} else if(userData.level < Constants.careLvl){
				MsgConfirmUI.i.Alert("10227", Constants.careLvl.ToString());
			} else if(userData.isOnline){
				MsgConfirmUI.i.Alert("10190", gameData.Name);
			} else if(userData.allowCare == CareType.None){
				MsgConfirmUI.i.Alert("10191", userData.NickName, gameData.Name);
			} else{
				InterData itd = InterMng.Instance.GetMaxInterData(DataFactory.MyUserId, gameData.UserId);
				// Lover permission needs an interaction whose opt is "7"; Friend permission needs
				// dbData and an interaction level of at least 2. The request then also needs
				// nowDogCntNoStore below liveDogCnt.
				bool f1 = userData.allowCare == CareType.Lover && itd.opt == "7";
				bool f2 = userData.allowCare == CareType.Friend && itd.dbData && itd.GetLvl() >= 2;
				if(f1 || f2){
					UserData uData = DataFactory.MyUserData;
					if(uData.nowDogCntNoStore < uData.liveDogCnt){
						object[] vals = new object[]{"c_on", gameData.key, gameData};
						MsgConfirmUI.i.Alert(true, ParkMgr.i.ReqCareDog, vals, null, null, "10188", Constants.careNeedRMB.ToString());
					} else{
						MsgConfirmUI.i.Alert("10195");						
					}
				} else if(userData.allowCare == CareType.Lover){
					MsgConfirmUI.i.Alert("10193", userData.NickName);
				} else if(userData.allowCare == CareType.Friend){
					MsgConfirmUI.i.Alert("10192", userData.NickName);
				}
				break;
			}
			break;
		case CareType.iDogOut:
			object[] valss = new object[]{"c_o_o", gameData.key, gameData};
			MsgConfirmUI.i.Alert(true, ParkMgr.i.ReqCareDog, valss, null, null
			                     , "10230", gameData.Name);
			break;
		}
	}

	/// <summary>
	/// Shows the button texture for the current permission: None uses careArr[1], Friend careArr[2]
	/// and Lover careArr[3].
	/// </summary>
	private void ClickUp(){
		switch(userData.allowCare){
		case CareType.None:
			guiCareDog.texture = careArr[1];
			break;
		case CareType.Friend:
			guiCareDog.texture = careArr[2];
			break;
		case CareType.Lover:
			guiCareDog.texture = careArr[3];
			break;
		}
	}
	
	/// <summary>
	/// Cycles None to Friend to Lover and back to None, sends the new value, and shows its alert.
	/// Example: Friend becomes Lover and alert "10194" appears.
	/// </summary>
	private void SwitchCare(){
		switch(userData.allowCare){
		case CareType.None:
			userData.allowCare = CareType.Friend;
			break;
		case CareType.Friend:
			userData.allowCare = CareType.Lover;
			break;
		case CareType.Lover:
			userData.allowCare = CareType.None;
			break;
		}
		
		// 提交服务器
		ParkMgr.i.ReqCareSwitch(userData.allowCare);
		
		string[] val = new string[0];
		string path = string.Empty;
		switch(userData.allowCare){
		case CareType.None:
			path = "10187";
			break;
		case CareType.Friend:
			path =  "10186";
			break;
		case CareType.Lover:
			path =  "10194";
			break;
		}
		MsgConfirmUI.i.Alert(path, val);
		
		ClickUp();
	}
	
	/// <summary>
	/// Asks to end care with "c_off". The button switches to careArr[4] at once, before the dialog
	/// is answered.
	/// </summary>
	private void TakeDogBack(){
		object[] vals = new object[]{"c_off", gameData.key, gameData};
		MsgConfirmUI.i.Alert(true, ParkMgr.i.ReqCareDog, vals, null, null, "10189");
		guiCareDog.texture = careArr[4];
	}
}
