/*
 * Runs a multi-step account screen in which the step field picks which group of GUI elements is
 * active: Entry, Login, Reg, Nick or Gain. Start builds every element once, hides them all, then
 * replays any request that the static iActStep or iLoginErr queued while no instance existed.
 * Those two methods queue the request and load the "LoginUi" level. OnGUI draws native text fields
 * for the current step, MouseDown shows pressed textures, and MouseUp validates input and sends
 * requests through LoginAction. Replies come back through LoginOk, LoginErr, RegOk, RegErr and
 * BindSucc, and the isLogin and isReg flags block repeat submissions until an error reply clears
 * them.
 */
using UnityEngine;

public class LoginUi : MouseUi {
	/// <summary>
	/// Set in Awake; while it is null, iActStep and iLoginErr queue their request in static fields
	/// instead of calling the instance.
	/// </summary>
	public static LoginUi i = null;
	public Texture2D lBgTt;
	public Texture2D entryTt;
	public Texture2D entryOnTt;
	public Texture2D chooseTt;
	public Texture2D chooseOnTt;
	public Texture2D idBgTt;
	public Texture2D pwBgTt;
	public Texture2D regTt;
	public Texture2D regOnTt;
	public Texture2D okTt;
	public Texture2D okOnTt;
	public Texture2D lTipBgTt;
	public Texture2D rBgTt;
	public Texture2D goOnTt;
	public Texture2D goOnOnTt;
	public Texture2D rtnTt;
	public Texture2D rtnOnTt;
	public Texture2D rTipBgTt;
	public Texture2D nickBgTt;
	public Texture2D boyTt;
	public Texture2D boyOnTt;
	public Texture2D girlTt;
	public Texture2D girlOnTt;
	public Texture2D endTt;
	public Texture2D endOnTt;
	public Texture2D gBgTt;
	public Texture2D gainTt;
	public Texture2D gainOnTt;
	public Texture2D xRtnTt;
	public Texture2D xRtnOnTt;

	/// <summary>
	/// Starts at None so that the first ActStep call always differs from it and takes effect.
	/// </summary>
	public LoginStep step = LoginStep.None;
	/// <summary>
	/// When true, the Reg screen sends a bind request instead of moving on to Nick, and its back
	/// button is hidden; BindSucc sets it back to false.
	/// </summary>
	public static bool isBind = false;
	/// <summary>
	/// Read only in the Entry step on the Is360 and IsHuaWei branches, where it calls
	/// PlatSwitchAccount instead of showing that platform's button.
	/// </summary>
	public static bool isSwitch = false;
	/// <summary>
	/// Set by Login and cleared by LoginErr; while it is true, releases on the OK and gain buttons
	/// are ignored.
	/// </summary>
	public bool isLogin = false;
	/// <summary>
	/// Set by Reg and cleared by RegErr; while it is true, releases on the end button are ignored.
	/// </summary>
	public bool isReg = false;

// Login

	public GUITexture lBg;
	public GUITexture entry;
	public GUITexture choose;
	public GUITexture idBg;
	public GUITexture pwBg;
	public GUITexture reg;
	public GUITexture ok;
	public GUITexture rr;//renren
	public GUITexture oppo;
	public GUITexture jy;// 91
	public GUITexture fb;// facebook
	public GUITexture qihoo; // 360
	public GUITexture minu; // 米U
	public GUITexture huawei;
	
	public GUITexture lTipBg;
	public GUIText id;
	public GUIText lTip;
	public Rect idRect;
	public Rect pwRect;
	public string idStr;
	public string pwStr;

// Reg
	
	public GUITexture rBg;
	public GUITexture goOn;
	public GUITexture regRtn;
	public GUITexture rTipBg;
	public GUIText pw1;
	public GUIText hint;
	public GUIText rTip;
	public Rect emailRect;
	public Rect pw1Rect;
	public Rect pw2Rect;
	public string emailStr;
	public string pw1Str;
	public string pw2Str;

// Nick

	public GUITexture nickBg;
	public GUITexture boy;
	public GUITexture girl;
	public GUITexture end;
	public GUITexture nickRtn;
	public Rect nickRect;
	public string nickStr;

// Gain
	
	public GUITexture gBg;
	public GUITexture gain;
	public GUITexture xRtn;
	public GUIText num;
	public GUIText reward;
	public GUITexture[] items;
	public GUIText[] itemTxs;

	public Texture2D rrTt;//renren
	public Texture2D rrOnTt;//renren
	public Texture2D oppoBtnLoginNomal;
	public Texture2D oppoBtnLoginPressed;
	public Texture2D jyTt;
	public Texture2D jyOnTt;
	public Texture2D fbTt;
	public Texture2D fbOnTt;
	public Texture2D qihooTt; // 360
	public Texture2D qihooOnTt; // 360
	public Texture2D minuTt; // 米U
	public Texture2D minuOnTt; // 米U
	public Texture2D huaweiTt;
	public Texture2D huaweiOnTt;
	/// <summary>
	/// Button labels built in Start; each handler treats a press on a label the same as a press on
	/// the texture under it.
	/// </summary>
	private GUIText m_btnEntryText;
	private GUIText m_btnChooseText;
	private GUIText m_btnRegistText;
	private GUIText m_btnOKText;
	private GUIText m_btnGoonText;
	private GUIText m_btnRegRtnText;
	private GUIText m_btnEndText;
	private GUIText m_btnNickRtnText;
	private GUIText m_UserText;
	private GUIText m_pwdText;
	private GUIText m_pwd1Text;
	private GUIText m_rePwdText;
	private GUIText m_nickText;
	private GUIText m_RegSecText;
	private GUIText m_getBonusText;
	private GUIText m_doorIDText;
	private GUIText m_btnReturnText;
	/// <summary>
	/// Kept after Start because ActStep and MouseUp use its h value to offset the labels over the
	/// goOn and end buttons.
	/// </summary>
	private ResInfo btnEntryInfo;
	

	public void Awake() {
		// Parents this object under Global and publishes the instance, so the static entry points
		// call it directly from then on.
		transform.parent = Global.i.transform;
		i = this;
	}

	public void Start() {
		
		lBg = Tool.BldGuiTt(lBgTt, 254.5f, 306f, this, "Scene/LoadRes/Login/login_01");
		entry = Tool.BldGuiTt(entryTt, 352f, 500f, this, "Lang/sound1");
		choose = Tool.BldGuiTt(chooseTt, 352f, 390f, this, "Lang/sound1");
		btnEntryInfo = ResInfoMgr.i.GetPic("Lang/sound1");
		ResInfo btnCloseInfo = ResInfoMgr.i.GetPic("Lang/Close");
		// Each label is centred (MiddleCenter) by adding half the h and v of a picture resource to
		// a base position, e.g. x = 372 + btnEntryInfo.h / 2.
		m_btnEntryText = GameUtils.GetGUITextBtnMat(transform, "m_btnEntryText", TextAnchor.MiddleCenter, 372 + btnEntryInfo.h / 2, 500 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNNEWUSER);
		m_btnChooseText = GameUtils.GetGUITextBtnMat(transform, "m_btnChooseText", TextAnchor.MiddleCenter, 372 + btnEntryInfo.h / 2, 390 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNLOGINUSER);
		m_btnRegistText = GameUtils.GetGUITextBtnMat(transform, "m_btnRegistText", TextAnchor.MiddleCenter, 283 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNREGIST);
		m_btnOKText = GameUtils.GetGUITextBtnMat(transform, "m_btnOKText", TextAnchor.MiddleCenter, 492 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNOK);
		m_btnGoonText = GameUtils.GetGUITextBtnMat(transform, "m_btnGoonText", TextAnchor.MiddleCenter, 492 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNCONTINUE);
		m_btnRegRtnText = GameUtils.GetGUITextBtnMat(transform, "m_btnRegRtnText", TextAnchor.MiddleCenter, 282 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNBACK);
		m_btnEndText = GameUtils.GetGUITextBtnMat(transform, "m_btnEndText", TextAnchor.MiddleCenter, 492 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNFINISH);
		m_btnNickRtnText = GameUtils.GetGUITextBtnMat(transform, "m_btnNickRtnText", TextAnchor.MiddleCenter, 282 + btnCloseInfo.h / 2, 343 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNBACK);
		m_UserText = GameUtils.GetGUITextBtnMat(transform, "m_UserText", TextAnchor.MiddleCenter, 260 + btnCloseInfo.h / 3, 540 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNUSER);
		m_pwdText = GameUtils.GetGUITextBtnMat(transform, "m_pwdText", TextAnchor.MiddleCenter, 260 + btnCloseInfo.h / 3, 455 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNPWD);
		m_pwd1Text = GameUtils.GetGUITextBtnMat(transform, "m_pwd1Text", TextAnchor.MiddleCenter, 480 + btnCloseInfo.h / 4, 550 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNPWD);
		m_rePwdText = GameUtils.GetGUITextBtnMat(transform, "m_rePwdText", TextAnchor.MiddleCenter, 480 + btnCloseInfo.h / 4 + 10, 468 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNREPWD);
		m_nickText = GameUtils.GetGUITextBtnMat(transform, "m_nickText", TextAnchor.MiddleCenter, 262 + btnCloseInfo.h / 3, 536 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNNICK);
		m_RegSecText = GameUtils.GetGUITextBtnMat(transform, "m_RegSecText", TextAnchor.MiddleCenter, 400 + btnCloseInfo.h / 2, 532 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNREGISTSUC);
		m_getBonusText = GameUtils.GetGUITextBtnMat(transform, "m_getBonusText", TextAnchor.MiddleCenter, 180 + btnCloseInfo.h / 3, 336 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNGETBONUS);
		m_doorIDText = GameUtils.GetGUITextBtnMat(transform, "m_doorIDText", TextAnchor.MiddleCenter, 240 + btnCloseInfo.h / 2, 434 + btnEntryInfo.v / 2, LocalLang.UITxtConst.BTNDOORID);
		
		idBg = Tool.BldGuiTt(idBgTt, 388f, 540f, this, "Scene/LoadRes/Login/IptBg");
		// Pixel rectangles for the native text fields that LoginGui draws on each OnGUI pass.
		idRect = Tool.PxRect(389, 24, 292, 86);
		pwBg = Tool.BldGuiTt(pwBgTt, 388, 455, this, "Scene/LoadRes/Login/IptBg");
		pwRect = Tool.PxRect(389, 110, 292, 86);
		reg = Tool.BldGuiTt(regTt, 283, 343, this, "Lang/b_finish");
		ok = Tool.BldGuiTt(okTt, 492, 343, this, "Lang/b_finish");
		lTipBg = Tool.BldGuiTt(lTipBgTt, 263, 323, this, "Scene/LoadRes/Login/login_tips_p01");
		id = FontTool.GetGUITextGrayMatCC(this, 532, 571, LocalLang.LoginUi.idBg);
		lTip = FontTool.GetGUITextCC(this, Cons.hGameH, 383, null);
		// Only the first matching platform check builds its button; the other platform fields stay
		// null but are still passed to DepthComp below.
		if(SwithPlat.IsRenrenPlat()){
			rr = Tool.BldGuiTt(rrTt, 20, 100f, this, "Lang/Login_RR");
		}else if(SwithPlat.Is91Plat()){
            jy = Tool.BldGuiTt(jyTt, 350, 100, this, "Lang/Login_RR");
        }else if(SwithPlat.IsOPPO()){
            oppo = Tool.BldGuiTt(oppoBtnLoginNomal, 20, 100, this, "Lang/Login_RR");
        }else if(SwithPlat.ISFaceBook()){
            fb = Tool.BldGuiTt(fbTt, 20, 100, this, "Lang/Login_RR");
        }else if(SwithPlat.Is360()){
			qihoo = Tool.BldGuiTt(qihooTt, 20, 100, this, "Lang/Login_RR");
		}else if(SwithPlat.IsMinu()){
			minu = Tool.BldGuiTt(minuTt, 20, 100, this, "Lang/Login_RR");
		}else if(SwithPlat.IsHuaWei()){
			huawei = Tool.BldGuiTt(huaweiTt, 20, 100, this, "Lang/Login_RR");
		}

// Reg
		
		rBg = Tool.BldGuiTt(rBgTt, 30, 304, this, "Scene/LoadRes/Login/login_02");
		emailRect = Tool.PxRect(168, 6, 580 - 292, 86);
		pw1Rect = Tool.PxRect(613, 9, 288, 86);
		pw2Rect = Tool.PxRect(613, 95, 288, 86);
		regRtn = Tool.BldGuiTt(rtnTt, 282, 343, this, "Lang/b_finish");
		goOn = Tool.BldGuiTt(goOnTt, 492, 343, this, "Lang/b_finish");
		rTipBg = Tool.BldGuiTt(rTipBgTt, 40, 323, this, "Scene/LoadRes/Login/login_tips_p02");
		pw1 = FontTool.GetGUITextGrayMatCC(this, 756, 588, LocalLang.LoginUi.shortPw);
		hint = FontTool.GetGUITextCC(this, 288f, 493, LocalLang.LoginUi.hint);
		rTip = FontTool.GetGUITextCC(this, Cons.hGameH, 383);

// Nick

		nickBg = Tool.BldGuiTt(nickBgTt, 390, 536, this, "Scene/LoadRes/Login/IptBg");
		nickRect = Tool.PxRect(392, 28, 580 - 288, 86);
		boy = Tool.BldGuiTt(boyTt, 315, 447, this, "Scene/LoadRes/Login/b_female_01");
		girl = Tool.BldGuiTt(girlTt, 499, 447, this, "Scene/LoadRes/Login/b_female_01");
		nickRtn = Tool.BldGuiTt(rtnTt, 282, 343, this, "Lang/b_finish");
		end = Tool.BldGuiTt(endTt, 492, 343, this, "Lang/b_finish");
		
// Gain

		gBg = Tool.BldGuiTt(gBgTt, 136, 41, this, "Scene/LoadRes/Login/login_03");
		gain = Tool.BldGuiTt(gainTt, 365, 75, this, "Lang/b_ok");
		m_btnReturnText = GameUtils.GetGUITextBtnMat(transform, "m_btnReturnText", TextAnchor.MiddleCenter, 365 + btnCloseInfo.h / 2, 75 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNFINISH);

		xRtn = Tool.BldGuiTt(xRtnTt, 666, 580, this);
		num = FontTool.GetGUITextCC(this, 553, 462, null);
		reward = FontTool.GetGUITextCL(this, 380, 365);

		// Every element built above is handed to DepthComp in one call with Cons.loginDepth,
		// including any platform fields left null.
		Tool.DepthComp(Cons.loginDepth, lBg, entry, m_btnEntryText, choose, m_btnChooseText, idBg, m_UserText, pwBg, m_pwdText, id, reg, m_btnRegistText, ok, m_btnOKText, 
		rr,jy,oppo,fb,qihoo,minu,huawei, end, m_btnEndText, nickRtn, m_btnNickRtnText, lTipBg, lTip, rBg, m_pwd1Text, m_rePwdText,
		pw1, hint, goOn, m_btnGoonText, regRtn, m_btnRegRtnText, rTipBg, rTip, nickBg, m_nickText, boy, girl, gBg, m_RegSecText, m_getBonusText,
			m_doorIDText, num, reward, gain, m_btnReturnText, xRtn);
		// Hides everything before PostStart, so a replayed step shows only its own group.
		_Unact();
		PostStart();
	}
	/// <summary>
	/// Replays the request queued while no instance existed: flag 1 runs ActStep and flag 2 runs
	/// LoginErr. The statics hold a single request, so the last one wins. For example,
	/// iActStep(Reg) followed by iLoginErr(t) before the level loads leaves startFlag at 2, and
	/// only LoginErr(t) runs. Clearing the statics afterwards keeps a later instance from replaying
	/// the same request.
	/// </summary>
	private void PostStart() {
		switch (startFlag) {
		case 1:
			ActStep(flag1Step);
			break;
		case 2:
			LoginErr(flag2Tip);
			break;
		}
		startFlag = 0;
		flag1Step = LoginStep.None;
		flag2Tip = null;
	}

	/// <summary>
	/// Deactivates every component under this object, then turns its own GameObject back on so that
	/// OnGUI keeps running.
	/// </summary>
	private void _Unact() {
		Tool.ActComp(false, this);
		gameObject.active = true;
	}

	public void OnGUI() { 
        // On this platform no text fields are drawn at all.
        if (SwithPlat.Is91Plat())
            return;
		Native.i.GuiTxSetting();
		// Only Login, Reg and Nick have typed input; Entry and Gain draw nothing here.
		switch (step) {
		case LoginStep.Login:
			LoginGui();
			return;
		case LoginStep.Reg:
			RegGui();
			return;
		case LoginStep.Nick:
			NickGui();
			return;
		}
	}

	/// <summary>
	/// Guards against loading the level twice while a queued request waits for the instance; it is
	/// cleared by LogoutGC and Gc.
	/// </summary>
	private static bool isLoadLv = false;
	private static int startFlag = 0;
	private static LoginStep flag1Step = LoginStep.None;
	private static string flag2Tip = null;
	/// <summary>
	/// Runs the step at once when an instance exists; otherwise it queues the step and loads the
	/// level on the first such call.
	/// </summary>
	public static void iActStep(LoginStep _step) {
		if (i == null) {
			startFlag = 1;
			flag1Step = _step;
			if (isLoadLv) {
				return;
			}
			isLoadLv = true;
			Native.i.LoadLv("LoginUi");
		} else {
			i.ActStep(_step);
		}
	}
	/// <summary>
	/// Same queue-or-call pattern as iActStep, but it ends in LoginErr, which shows the tip on the
	/// Login step.
	/// </summary>
	public static void iLoginErr(string tip) {
		if (i == null) {
			startFlag = 2;
			flag2Tip = tip;
			if (isLoadLv) {
				return;
			}
			isLoadLv = true;
			Native.i.LoadLv("LoginUi");
		} else {
			i.LoginErr(tip);
		}
	}
	/// <summary>
	/// Clears the load guard so that a later request can load the level again.
	/// </summary>
	public static void LogoutGC() {
		isLoadLv = false;
	}
	/// <summary>
	/// Returns false without touching the screen when the step is already shown. Otherwise it hides
	/// everything and activates only the new step's elements, and callers use the return value to
	/// tell whether the screen changed.
	/// </summary>
	private bool ActStep(LoginStep _step) {
		if (step == _step) { return false; }
		step = _step;
		_Unact();
		switch (step) {
		// Each platform shows its own entry: some show only their button, some start a native
		// call, and the default shows the entry and choose buttons.
		case LoginStep.Entry:
            if (SwithPlat.Is91Plat()) {
                Tool.ActComp(true, jy);
            } else if (SwithPlat.IsRenrenPlat()) {
				Tool.ActComp(true, lBg, entry, m_btnEntryText, choose, m_btnChooseText, rr);
			} else if (SwithPlat.IsOPPO()) {
				Tool.ActComp(true, oppo);
				Native.i.LoginOppo();
            } else if (SwithPlat.ISFaceBook()) {
                Tool.ActComp(true, fb);
            }
			else if(SwithPlat.Is360()){
				// When switching accounts, this calls the platform's switch instead of showing the
				// login button.
				if (isSwitch) {
					MobileNative.i.PlatSwitchAccount ();
				} else {
					Tool.ActComp (true, qihoo);
				}
			}else if(SwithPlat.IsMinu()){
				Tool.ActComp(true, minu);
			}else if (SwithPlat.IsHuaWei()){
				if(isSwitch){
					MobileNative.i.PlatSwitchAccount();
				}else{
					Tool.ActComp(true, huawei);
				}
			}
			else {
				Tool.ActComp(true, lBg, entry, m_btnEntryText, choose, m_btnChooseText, rr);
			}
			break;
		case LoginStep.Login:
			Tool.ActComp(true, lBg, idBg, m_UserText, pwBg, m_pwdText, reg, m_btnRegistText, ok, m_btnOKText, xRtn);
			// The grey placeholder is shown only while no id has been typed; LoginGui hides it
			// once the field has focus.
			Tool.ActComp(idStr == string.Empty, id);
			// The password is cleared each time the Login step is entered, while the id is kept.
			pwStr = string.Empty;
			break;
		case LoginStep.Reg:
			Tool.ActComp(true, rBg, m_pwd1Text, m_rePwdText, goOn, m_btnGoonText, regRtn, m_btnRegRtnText, pw1, hint);
			pw1Str = string.Empty;
			pw2Str = string.Empty;
			// In bind mode the continue button moves left to x 388 and the back button is hidden,
			// so the user can only submit. Otherwise it sits at x 492.
			if (isBind) {
				Tool.GuiEH(goOn, 388f);
				Tool.GuiEH(m_btnGoonText, 388f + btnEntryInfo.h / 3);
				Tool.ActComp(false, regRtn, m_btnRegRtnText);
			} else {
				Tool.GuiEH(goOn, 492f);
				Tool.GuiEH(m_btnGoonText, 492f + btnEntryInfo.h / 3);
			}
			break;
		case LoginStep.Nick:
			Tool.ActComp(true, lBg, nickBg, m_nickText, boy, girl, end, m_btnEndText, nickRtn, m_btnNickRtnText);
			// Hiding the gender buttons on iPhone pairs with the end-button check, which skips the
			// gender test there; Reg then sends false, because boy never gets its pressed texture.
			if (SwithPlat.isIPhone) {
				Tool.ActComp(false, boy, girl);
			}
			// Resets the end button to x 492, because the entry path moves it to 388 after calling
			// ActStep.
			Tool.GuiEH(end, 492f);
			Tool.GuiEH(m_btnEndText, 492f + btnEntryInfo.h / 3);
			break;
		case LoginStep.Gain:
			Tool.ActComp(true, gBg, m_RegSecText, m_getBonusText, m_doorIDText, gain, m_btnReturnText, num, reward);
			break;
		}
		return true;
	}

	/// <summary>
	/// Switches step if needed, then shows the tip; Login and Nick share lTip and lTipBg, Reg uses
	/// rTip, and the other steps show no tip.
	/// </summary>
	private void ActStepTip(LoginStep _step, string text) {
		ActStep(_step);
		switch (step) {
		case LoginStep.Login:
			lTip.text = text;
			Tool.ActComp(true, lTipBg, lTip);
			break;
		case LoginStep.Reg:
			rTip.text = text;
			Tool.ActComp(true, rTipBg, rTip);
			break;
		case LoginStep.Nick:
			lTip.text = text;
			Tool.ActComp(true, lTipBg, lTip);
			break;
		}
	}

	/// <summary>
	/// Called with a step, this hides that step's tip and returns whether the step changed.
	/// </summary>
	private bool UnactStepTip(LoginStep _step) {
		bool isAct = ActStep(_step);
		switch (step) {
		case LoginStep.Login:
			Tool.ActComp(false, lTipBg, lTip);
			break;
		case LoginStep.Reg:
			Tool.ActComp(false, rTipBg, rTip);
			break;
		case LoginStep.Nick:
			Tool.ActComp(false, lTipBg, lTip);
			break;
		}
		return isAct;
	}

	/// <summary>
	/// Each press first hides the current step's tip. Presses on backgrounds and input areas return
	/// before UnactKb, so tapping a field does not close the keyboard.
	/// </summary>
	public override void MouseDown(GUIElement guiE, Vector3 posi) {
		if (UnactStepTip(step)) { return; }
		if (guiE == lBg || guiE == idBg || guiE == pwBg || guiE == id ||
			guiE == rBg || guiE == pw1 || guiE == nickBg) { return; }
		Native.i.UnactKb();
		// The pressed texture is only visual; all actions happen in MouseUp.
		if (guiE == entry || guiE == m_btnEntryText) { entry.texture = entryOnTt;m_btnEntryText.text = LocalLang.UITxtConst.BTNNEWUSER;SoundManager.ClickBtn(); return; }
		if (guiE == choose || guiE == m_btnChooseText){ choose.texture = chooseOnTt;m_btnChooseText.text = LocalLang.UITxtConst.BTNLOGINUSER;SoundManager.ClickBtn(); return; }
		if (guiE == reg || guiE == m_btnRegistText) { reg.texture = regOnTt;SoundManager.ClickBtn(); return; }
		if (guiE == ok || guiE == m_btnOKText) { ok.texture = okOnTt;m_btnOKText.text = LocalLang.UITxtConst.BTNOK;SoundManager.ClickBtn(); return; }
		if (guiE == rr) { rr.texture = rrOnTt; SoundManager.ClickBtn();return; }//renren
		if (guiE == oppo) { oppo.texture = oppoBtnLoginPressed; SoundManager.ClickBtn(); return; }
		if (guiE == jy) { jy.texture = jyOnTt; SoundManager.ClickBtn(); return; }
		if (guiE == fb) { fb.texture = fbOnTt; SoundManager.ClickBtn(); return; }
		if (guiE == qihoo) { qihoo.texture = qihooOnTt; SoundManager.ClickBtn(); return; }
		if (guiE == minu) { minu.texture = minuOnTt; SoundManager.ClickBtn(); return; }
		if (guiE == huawei) { huawei.texture = huaweiOnTt; SoundManager.ClickBtn(); return; }
		if (guiE == goOn || guiE == m_btnGoonText){ goOn.texture = goOnOnTt; SoundManager.ClickBtn(); return; }
		// Pressing one gender button resets the other to its unpressed texture, and MouseUp then
		// gives the pressed one its "on" texture. The textures themselves record the choice.
		if (guiE == boy) { girl.texture = girlTt;SoundManager.ClickBtn(); return; }
		if (guiE == girl) { boy.texture = boyTt;SoundManager.ClickBtn(); return; }
		if (guiE == regRtn || guiE == m_btnRegRtnText) { regRtn.texture = rtnOnTt;SoundManager.ClickBtn(); return; }
		if (guiE == end || guiE == m_btnEndText) { end.texture = endOnTt; SoundManager.ClickBtn();return; }
		if (guiE == nickRtn || guiE == m_btnNickRtnText) { nickRtn.texture = rtnOnTt;SoundManager.ClickBtn(); return; }
		if (guiE == gain || guiE == m_btnReturnText) { gain.texture = gainOnTt; SoundManager.ClickBtn();return; }
		if (guiE == xRtn) { xRtn.texture = xRtnOnTt; SoundManager.ClickBtn();return; }
	}

	/// <summary>
	/// Each branch first restores the button's normal texture, then acts.
	/// </summary>
	public override void MouseUp(GUIElement guiE, Vector3 posi) {
		// On IsWebCN the new-user path stops here. Otherwise it opens Nick with xRtn shown and the
		// back button hidden, and moves the end button left to x 388.
		if (guiE == entry || guiE == m_btnEntryText) {
			entry.texture = entryTt;
			if (SwithPlat.IsWebCN()) { return; }
			ActStep(LoginStep.Nick);
			Tool.ActComp(true, xRtn);
			Tool.ActComp(false, nickRtn, m_btnNickRtnText);
			Tool.GuiEH(end, 388f);
			Tool.GuiEH(m_btnEndText, 388f + btnEntryInfo.h / 3);
			return;
		}
		if (guiE == choose || guiE == m_btnChooseText) {
			choose.texture = chooseTt;
			ActStep(LoginStep.Login);
			return;
		}
		if (guiE == reg || guiE == m_btnRegistText) {
			reg.texture = regTt;
			ActStep(LoginStep.Reg);
			return;
		}
		// Checks run in order: a pending login, an empty id, an empty password, then the email
		// format. The id is replaced by the output of CommonUtils.Replace8198 before the format
		// check, so the stored and sent id is that output.
		if (guiE == ok || guiE == m_btnOKText) {
			ok.texture = okTt;
			if (isLogin) { return; }
			if (idStr == string.Empty) {
				ActStepTip(LoginStep.Login, LocalLang.LoginUi.noId);
				return;
			}
			if (pwStr == string.Empty) {
				ActStepTip(LoginStep.Login, LocalLang.LoginUi.noPw);
				return;
			}
			idStr = CommonUtils.Replace8198(idStr);
			if (!Tool.IsEmail(idStr)) {
				ActStepTip(LoginStep.Login, LocalLang.LoginUi.errId);
				return;
			}
			Login(idStr, pwStr);
			return;
		}
		// Each platform button restores its texture and hands off to that platform's own login
		// call.
		if (guiE == rr) {//renren
			rr.texture = rrTt;
			MobileNative.i.LoginRenRen();
			return;
		}
		if (guiE == oppo) {
			oppo.texture = oppoBtnLoginNomal;
			Native.i.LoginOppo();
			return;
		}
		if (guiE == jy) {
			jy.texture = jyTt;
            MobileNative.i.Login91();
            return;
        }
        if (guiE == fb) {
            fb.texture = fbTt;
            SwithPlat.CallFBInit();
            return;
        }
		if (guiE == qihoo) {//360
			qihoo.texture = qihooTt;
			MobileNative.i.PlatLogin();
			return;
		}
		if (guiE == minu) {
			minu.texture = minuTt;
			MobileNative.i.PlatLogin();
			return;
		}
		if (guiE == huawei) {
			huawei.texture = huaweiTt;
			MobileNative.i.PlatLogin();
			return;
		}
		// Checks run in order: empty email, both passwords at least Constants.loginPwLen long,
		// email format, IsZh on pw1, and pw1 equal to pw2. Because equality is tested last, a pw2
		// that passes is identical to the pw1 that passed IsZh.
		if (guiE == goOn || guiE == m_btnGoonText) {
			goOn.texture = goOnTt;
			if (emailStr == string.Empty) {
				ActStepTip(LoginStep.Reg, LocalLang.LoginUi.noId);
				return;
			}
			if (pw1Str.Length < Constants.loginPwLen || pw2Str.Length < Constants.loginPwLen) {
				ActStepTip(LoginStep.Reg, LocalLang.LoginUi.shortPw);
				return;
			}
			emailStr = CommonUtils.Replace8198(emailStr);
			if (!Tool.IsEmail(emailStr)) {
				ActStepTip(LoginStep.Reg, LocalLang.LoginUi.errId);
				return;
			}
			if (Tool.IsZh(pw1Str)) {
				ActStepTip(LoginStep.Reg, LocalLang.LoginUi.errPw);
				return;
			}
			if (pw1Str != pw2Str) {
				ActStepTip(LoginStep.Reg, LocalLang.LoginUi.cfmPw);
				return;
			}
			// In bind mode the request goes out directly; otherwise the email and pw1 stay in
			// their fields until Reg sends them from the Nick step.
			if (isBind) {
				LoginAction.i.ReqBindId(emailStr, pw1Str);
			} else {
				ActStep(LoginStep.Nick);
			}
			return;
		}
		if (guiE == boy) {
			boy.texture = boyOnTt;
			return;
		}
		if (guiE == girl) {
			girl.texture = girlOnTt;
			return;
		}
		if (guiE == regRtn || guiE == m_btnRegRtnText) {
			regRtn.texture = rtnTt;
			ActStep(LoginStep.Login);
			return;
		}
		// Blocks a repeat submission while a registration is pending. It requires a nickname, and
		// off iPhone both gender buttons still holding their unpressed textures means no gender
		// was chosen.
		if (guiE == end || guiE == m_btnEndText) {
			end.texture = endTt;
			if (isReg) { return; }
			if (nickStr == string.Empty) {
				ActStepTip(LoginStep.Nick, LocalLang.LoginUi.noNick);
				return;
			}
			if (!SwithPlat.isIPhone) {
				if (boy.texture == boyTt && girl.texture == girlTt) {
					ActStepTip(LoginStep.Nick, LocalLang.LoginUi.noSex);
					return;
				}
			}
			// Removes the stored "id" and "pw" preferences before the registration request is
			// sent.
			Tool.DelPrefs("id");
			Tool.DelPrefs("pw");
			Reg();
			return;
		}
		if (guiE == nickRtn || guiE == m_btnNickRtnText) {
			nickRtn.texture = rtnTt;
			ActStep(LoginStep.Reg);
			return;
		}
		// Logs in with the email and first password entered on the Reg step.
		if (guiE == gain || guiE == m_btnReturnText) {
			gain.texture = gainTt;
			if (isLogin) { return; }
			Login(emailStr, pw1Str);
			return;
		}
		if (guiE == xRtn) {
			xRtn.texture = xRtnTt;
			ActStep(LoginStep.Entry);
			return;
		}
	}
	
	// Login

	private void Login(string id, string pw) {
		isLogin = true;
		DarkUi.i.TopWait();
        if (SwithPlat.ISFaceBook()) {
            Debug.Log("Login");
            return;
        }
		LoginAction.i.ReqLogin(id == string.Empty, id, pw);
	}
	/// <summary>
	/// Hides the platform button if one is shown, starts LoadUi, then destroys this screen through
	/// Gc, which also clears the load guard.
	/// </summary>
	public void LoginOk() {
		if (SwithPlat.Is360()) {
			Tool.ActComp (false, qihoo);
		} else if(SwithPlat.IsMinu()){
			Tool.ActComp(false, minu);
		} else if (SwithPlat.IsHuaWei()){
			Tool.ActComp(false, huawei);
		}
		LoadUi.i.Go();
		Gc();
		DarkUi.i.isAct = false;
	}
	/// <summary>
	/// Shows the error on the Login step and clears isLogin, so the OK button works again.
	/// </summary>
	private void LoginErr(string tip) {
		ActStepTip(LoginStep.Login, tip);
		DarkUi.i.isAct = false;
		isLogin = false;
	}
	private void LoginGui() {
		// The field ids "Login.id" and "Login.pw" are reused by RegGui for the email and the first
		// password. Both calls cap input at Constants.loginIdPwLen.
		idStr = Native.i.EmailField("Login.id", idRect, idStr, false, Constants.loginIdPwLen);
		pwStr = Native.i.PwField("Login.pw", pwRect, pwStr, false, Constants.loginIdPwLen);
		if(Native.i.IsFieldFocus("Login.id")) {
			id.gameObject.active = false;
		}
	}
	
	// Reg
	
	private void Reg() {
		isReg = true;
		DarkUi.i.TopWait();
		LoginAction.i.ReqReg(emailStr, pw1Str, nickStr, boy.texture == boyOnTt);
	}
	/// <summary>
	/// gDepth sits 0.1 above the Gain background, so the item icons and labels layer onto it. Icons
	/// step 200 px and labels 206 px from x 205 and 266; the third item, i = 2, puts its icon at x
	/// 605 and its label at x 678.
	/// </summary>
	public void RegOk(string uNum, string[] gains, string rwd) {
		float gDepth = Tool.CompDepth(gBg) + 0.1f;
		items = new GUITexture[gains.Length];
		itemTxs = new GUIText[gains.Length];
		ActStep(LoginStep.Gain);
		num.text = uNum;
		reward.text = string.Format(LocalLang.LoginUi.rwd, rwd);
		for (int i = 0; i < gains.Length; i++) {
			string id = gains[i];
			StdItem item = ItemMgr.i[id];
			int bracketsPosi = item.name.IndexOf('(');
			// Drops everything from the first '(' onward, so "Sword(x3)" becomes "Sword". A name
			// that starts with '(' is kept whole, because the position must be greater than 0.
			string name = (bracketsPosi > 0) ? item.name.Substring(0, bracketsPosi) : item.name;
			GUITexture icon = Store.i.GetIcon(item.iconId, 205f + 200 * i, 208f, this);
			GUIText itemText = FontTool.GetGUITextCC(this, 266f + 206 * i, 192, name);
			Global.i.ScaleIcon(icon, item.iconScale);
			items[i] = icon;
			itemTxs[i] = itemText;
		}
		Tool.DepthComp(gDepth, items, itemTxs);
		DarkUi.i.isAct = false;
		ItemManager.PlayStarEffect(new Vector2(50,50));
	}
	/// <summary>
	/// Shows the error on the Reg step and clears isReg so that end can be pressed again.
	/// </summary>
	public void RegErr(string tip) {
		ActStepTip(LoginStep.Reg, tip);
		DarkUi.i.isAct = false;
		isReg = false;
	}
	/// <summary>
	/// Clears bind mode and the email, returns to Entry, sets bindEnd, then starts LoadMgr.
	/// </summary>
	public void BindSucc() {
		MsgConfirmUI.i.Alert("10153", emailStr, pw1Str);
		isBind = false;
		emailStr = string.Empty;
		ActStep(LoginStep.Entry);
		bindEnd = true;
		LoadMgr.i.StartLoad();
	}
	private void RegGui() {
		// Each OnGUI pass redraws the fields and writes the returned text back into the same
		// string fields.
		emailStr = Native.i.EmailField("Login.id", emailRect, emailStr, false, Constants.loginIdPwLen);
		pw1Str = Native.i.PwField("Login.pw", pw1Rect, pw1Str, false, Constants.loginIdPwLen);
		pw2Str = Native.i.PwField("Login.pw2", pw2Rect, pw2Str, false, Constants.loginIdPwLen);
		// The placeholder pw1 stays visible until the first password field gets focus.
		if (Native.i.IsFieldFocus("Login.pw")) {
			pw1.gameObject.active = false;
		}
	}

	// Nick

	public static bool bindEnd = false;
	private void NickGui() {
		// The nickname length is capped at Constants.loginNickLen.
		nickStr = Native.i.NameField("Login.nick", nickRect, nickStr, false, Constants.loginNickLen);
	}

	// private
	
	private void Gc() {
		Tool.Destroy(this);
		isLoadLv = false;
	}
}
