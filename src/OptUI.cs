/*
 * Shows an options panel as a single instance: ToggleUI loads its scene the first time, and after
 * that it flips visibility. Awake records the instance that later calls use. Start loads size info
 * and builds the background, four main buttons with labels, one platform-dependent fifth button
 * and the close button. It lays them out on a 960 by 640 screen, sets draw depth and then shows
 * the panel. MouseDown swaps a pressed element to its Down texture, and MouseUp restores it and
 * runs the action. Music and effect choices live in Constants and are saved through Tool.SetPrefs.
 */
using UnityEngine;

public class OptUI : BaseUI{
	public Texture2D picBgTop,
		picBg,
		picBgBtm,
		picMusicOn,
		picMusicOff,
		picSoundEffectOn,
		picSoundEffectOff,
		picLogout,
		picLogoutDown,
		picClose,
		picCloseDown,
		picAbout,
		picAboutDown,
		picFaq,
		picFaqDown,
	    pic91Center,
		pic91CenterDown,
		picNearMeCenter,
		picNearMeCenterDown;
		
	private GUITexture guiPlatCenter;
	private GUITexture bgTop,
		bg,
		bgBtm,
		btnMusic,
		btnEffect,btnLogout,btnClose,btnAbout,btnFaq;
	
	private GUIText m_btnMusucText
					,m_btnSoundText
					,m_btnLogoutText
					,m_btnAboutText
					,m_btnFaqText;
	private static OptUI _i;public static OptUI i{get{return _i;}}
	/// <summary>
	/// Before the first load i is null, so the scene is loaded and paramVals is stored in pVals
	/// under the scene name. Once Awake has set the instance, each further call only flips IsAct.
	/// </summary>
	public static void ToggleUI(string sence,params object[] paramVals){
		if(i!=null){
			i.IsAct=!i.IsAct;
		}else{
			LoadLevel(sence);
			pVals[sence]=paramVals;
		}
	}
	public static void Unact(){
		if(i==null){return;}
		i.IsAct=false;
	}
	private bool isAct=false;
	private bool IsAct{
		get{
			return isAct;
		}
		set{
			isAct=value;
			// Buttons are built with their On textures, so showing the panel switches the music
			// and effect buttons to Off when the saved flags are false.
			if(isAct){
				Tool.ActComp(true,this);
				if(!Constants.isEffectOn){
					btnEffect.texture = picSoundEffectOff;
				}
				if(!Constants.isMusicOn){
					btnMusic.texture = picMusicOff;
				}
			// On WEB_QQ the About, Logout and FAQ buttons and their labels are hidden each time
			// the panel is shown.
			if(Native.i.myPlat == MyPlat.WEB_QQ)
				{
					Tool.ActComp(false,btnAbout,btnLogout,btnFaq,m_btnAboutText,m_btnFaqText,m_btnLogoutText);
				}
			}else{
				// Hiding turns this component off through Tool.ActComp but then sets the game
				// object active again, so only the component is switched off.
				Tool.ActComp(false,this);
				gameObject.active=true;
			}
		}
	}
	// Use this for initialization
	public void Awake(){
		transform.parent=Global.i.transform;
		_i=this;
	}
	//准备材质，文字（区别于texture）
	private ResInfo picCloseInfo,picBgInfo,picBgTopInfo,picBgBtmInfo,picLogoutInfo,picFaqInfo;
	public void Start(){
		string p_close = "Scene/ShopRes/Shop/Close";
		picCloseInfo=ResInfoMgr.i.GetPic(p_close);
		string p_opt = "Scene/UiRes/Opt/option_panel02";
		picBgInfo=ResInfoMgr.i.GetPic(p_opt);
		string p_optTop = "Scene/UiRes/Opt/option_panel01";
		picBgTopInfo=ResInfoMgr.i.GetPic(p_optTop);
		string p_optBtm = "Scene/UiRes/Opt/option_panel01";
		picBgBtmInfo=ResInfoMgr.i.GetPic(p_optBtm);
		string p_but = "Lang/sound1";
		picLogoutInfo=ResInfoMgr.i.GetPic(p_but);
		string p_controMode = "Scene/UiRes/Opt/faq";
		picFaqInfo=ResInfoMgr.i.GetPic(p_controMode);
		string p_aboutUs="Scene/UiRes/Opt/about";

		//赋予材质
		bgTop=Tool.BldGuiTt(picBgTop,this,p_optTop);
		bg=Tool.BldGuiTt(picBg,this,p_opt);
		bgBtm=Tool.BldGuiTt(picBgBtm,this,p_optBtm);
		btnMusic=Tool.BldGuiTt(picMusicOn,this,"Lang/sound1");
		btnEffect=Tool.BldGuiTt(picSoundEffectOn,this,"Lang/sound1");
		btnLogout=Tool.BldGuiTt(picLogout,this,p_but);
		btnFaq=Tool.BldGuiTt(picFaq,this,p_controMode);
		btnClose=Tool.BldGuiTt(picClose,this,p_close);

		//赋予Text
		m_btnMusucText = GameUtils.GetGUITextOrgMat(transform,"m_btnMusucText",TextAnchor.MiddleCenter, 0, 0,
			LocalLang.UITxtConst.BTNMUSIC);
		m_btnSoundText = GameUtils.GetGUITextOrgMat(transform,"m_btnSoundText",TextAnchor.MiddleCenter, 0, 0,
			LocalLang.UITxtConst.BTNSOUND);
		m_btnLogoutText = GameUtils.GetGUITextOrgMat(transform,"m_btnLogoutText",TextAnchor.MiddleCenter, 0, 0,
			LocalLang.UITxtConst.BTNLOGOUT);
		m_btnFaqText = GameUtils.GetGUITextOrgMat(transform,"m_btnFaqText",TextAnchor.MiddleCenter, 0, 0,
			LocalLang.UITxtConst.BTNFAQ);
		

		// Each row is the button height plus 20, and four rows form the panel body, centred
		// vertically. For example a height of 60 gives tn 80, hBarV 320, yBarV 160 and uY 480.
		float tn=picLogoutInfo.v+20;
		float hBarV=tn*4;//最下边那条bar落点
		float yBarV=(640-hBarV)/2;//最下边那条bar落点
		float uY=yBarV+hBarV;//控制台最上边那条bar落点
		// Here h is used as the horizontal size, so these centre the panel and the buttons on a
		// 960 wide screen.
		float xCtr=(960-picBgInfo.h)/2;//控制台左起落点
		float xBtn=(960-picLogoutInfo.h)/2;//按钮
		int yDelta=50;//把底部条拉长50

		Tool.GuiEHV(bgTop,xCtr,uY		);
		Tool.GuiEHV(bg,xCtr,yBarV-4		);
		Tool.GuiTtV(bg,hBarV+4);
		Tool.GuiEHV(bgBtm,xCtr,yBarV-picBgBtmInfo.v		);

		//主按钮坐标
		Tool.GuiEHV(btnMusic,xBtn,uY+yDelta-tn		);
		// Rows go downward from uY plus yDelta in steps of tn. With the numbers above, the four
		// buttons sit at y 450, 370, 290 and 210, and a fifth row sits at 130.
		Tool.GuiEHV(btnEffect,xBtn,uY+yDelta-tn*2		);
		Tool.GuiEHV(btnLogout,xBtn,uY+yDelta-tn*3		);
		Tool.GuiEHV(btnFaq,xBtn,uY+yDelta-tn*4		);
		//文字坐标:主按钮坐标＋资源大小/2+偏离
		ResInfo ri = ResInfoMgr.i.GetPic("Lang/sound1");
		// Labels go at the centre of the shared button image plus 50 to the right; the About label
		// uses 20 instead.
		Tool.GuiEHV(m_btnMusucText,xBtn+ ri.h/2 +50,uY+yDelta-tn+ ri.v/2);
		Tool.GuiEHV(m_btnSoundText,xBtn+ ri.h/2 +50,uY+yDelta-tn*2+ ri.v/2);
		Tool.GuiEHV(m_btnLogoutText,xBtn+ ri.h/2 +50,uY+yDelta-tn*3+ ri.v/2);
		Tool.GuiEHV(m_btnFaqText,xBtn+ ri.h/2 +50,uY+yDelta-tn*4+ ri.v/2);
		
		// The fifth row holds the 91 or OPPO platform-centre button, or otherwise About, which is
		// not built on PLG_WEB_DE. On the first two platforms btnAbout and its label stay
		// unassigned, which is why the depth call below has two forms.
		if(SwithPlat.Is91Plat())
		{
			guiPlatCenter=Tool.BldGuiTt(pic91Center,this,p_aboutUs);
			Tool.GuiEHV(guiPlatCenter,xBtn,uY+yDelta-tn*5);
		}else if(SwithPlat.IsOPPO())
		{
			guiPlatCenter=Tool.BldGuiTt(picNearMeCenter,this,p_aboutUs);
			Tool.GuiEHV(guiPlatCenter,xBtn,uY+yDelta-tn*5);
		}else if(Native.i.myPlat != MyPlat.PLG_WEB_DE)
		{
			btnAbout=Tool.BldGuiTt(picAbout,this,p_aboutUs);
			Tool.GuiEHV(btnAbout,xBtn,uY+yDelta-tn*5);
			m_btnAboutText = GameUtils.GetGUITextOrgMat(transform,"m_btnAboutText",TextAnchor.MiddleCenter, 0, 0,
				LocalLang.UITxtConst.BTNABOUTUS);
			Tool.GuiEHV(m_btnAboutText,xBtn+ ri.h/2 +20,uY+yDelta-tn*5 + ri.v/2);
		}

		//关闭按钮坐标
		Tool.GuiEHV(btnClose,xCtr+picBgInfo.h-picCloseInfo.h-6,uY+picBgTopInfo.v-picCloseInfo.v+6);

		// Only elements that were actually built are passed in, because the 91 and OPPO layouts
		// have no About.
		if(SwithPlat.Is91Plat() || SwithPlat.IsOPPO())
		{
			Tool.DepthComp(Cons.optDepth,bgTop,bg,bgBtm,btnMusic,m_btnMusucText,btnEffect,m_btnSoundText,btnLogout,m_btnLogoutText,btnFaq,m_btnFaqText,guiPlatCenter,btnClose);
		}else
		{
			//设置深度
			Tool.DepthComp(Cons.optDepth,bgTop,bg,bgBtm,btnMusic,m_btnMusucText,btnEffect,m_btnSoundText,btnLogout,m_btnLogoutText,btnAbout,
				m_btnAboutText,btnFaq,m_btnFaqText,btnClose);
		}

		if(SwithPlat.ISWebFaceBook())
		{
			// On Facebook web the Logout button keeps its Down texture, and the press and release
			// handlers below leave it that way.
			btnLogout.texture = picLogoutDown;
		}

		// Setting IsAct last applies the saved sound states to the textures built above.
		IsAct = true;
	}
	public override void MouseDown(GUIElement guiE, Vector3 posi)
	{
		if(guiE == btnClose)
		{
			btnClose.texture = picCloseDown;
		}else if(guiE == btnLogout || guiE == m_btnLogoutText)
		{
			if(!SwithPlat.ISWebFaceBook())
			{
				btnLogout.texture = picLogoutDown;
			}	
		}else if(guiE == btnAbout || guiE == m_btnAboutText)
		{
			btnAbout.texture = picAboutDown;
		}else if(guiE == btnFaq || guiE == m_btnFaqText)
		{
			btnFaq.texture = picFaqDown;
		}else if(guiE == guiPlatCenter)
		{
			if(SwithPlat.Is91Plat())
			{
				guiPlatCenter.texture = pic91CenterDown;
			}else if(SwithPlat.IsOPPO())
			{
				guiPlatCenter.texture = picNearMeCenterDown;
			}
		}
	}
	public override void MouseUp(GUIElement guiE, Vector3 posi){
		if(guiE == btnMusic || guiE == m_btnMusucText)
		{
			// Each toggle flips the flag in Constants, swaps the texture and saves the choice as 1
			// or 0. Only music also starts or stops playback.
			if(Constants.isMusicOn)
			{
				Constants.isMusicOn = false;
				btnMusic.texture = picMusicOff;
				SoundManager.Instance.StopMusic();
				Tool.SetPrefs("music","0");
			}else
			{
				Constants.isMusicOn = true;
				btnMusic.texture = picMusicOn;
				SoundManager.Instance.PlayMusic();
				Tool.SetPrefs("music","1");
			}	
		}else if(guiE == btnEffect || guiE == m_btnSoundText)
		{
			if(Constants.isEffectOn)
			{
				Constants.isEffectOn = false;
				btnEffect.texture = picSoundEffectOff;
				Tool.SetPrefs("soundEffect","0");
			}else
			{
				Constants.isEffectOn = true;
				btnEffect.texture = picSoundEffectOn;
				Tool.SetPrefs("soundEffect","1");
			}
		}else if(guiE == btnLogout || guiE == m_btnLogoutText)
		{
			if(!SwithPlat.ISWebFaceBook())
			{
				btnLogout.texture = picLogout;
				// With no user id, an alert is shown with BindLogout as its callback. On HuaWei
				// only a hint is shown, and otherwise a confirm dialog is given Native.i.Logout.
				if(string.IsNullOrEmpty(LoadMgr.i.uId))
				{
					MsgConfirmUI.i.Alert(false, BindLogout, null, "10152");
				}
				else
					if(SwithPlat.IsHuaWei()) 
				{
					MsgConfirmUI.i.AlertMsg(LocalLang.CommConst.STR_PROMPT,LocalLang.SWITCH_ACCOUNT_HINT_HUWEI);
				}else
				{
						MsgConfirmUI.i.Alert(true, Native.i.Logout, true, null, null, "10037");
				}
			}
		}else if(guiE == btnClose)
		{
			btnClose.texture = picClose;
			IsAct = false;	
		}else if(guiE == btnAbout || guiE == m_btnAboutText)
		{
			btnAbout.texture = picAbout;
			Native.i.AboutUs();
		}else if(guiE == btnFaq|| guiE == m_btnFaqText)
		{
			btnFaq.texture = picFaq;
			Native.i.Faq();
		}else if(guiE == guiPlatCenter)
		{
			// Only 91 and OPPO builds create guiPlatCenter, and each opens its own platform
			// centre.
			if(SwithPlat.Is91Plat())
			{
				guiPlatCenter.texture = pic91Center;
				MobileNative.i.Enter91();
			}else if(SwithPlat.IsOPPO())
			{
				guiPlatCenter.texture = picNearMeCenter;
				MobileNative.i.EnterNearMe();
			}
		}
	}
	
	/// <summary>
	/// This is the Alert callback for a player with no user id; the bind flag is set before Logout
	/// runs.
	/// </summary>
	private void BindLogout(object param)
	{
		LoginUi.isBind = true;
		Native.i.Logout(true);
	}
}
