/*
 * Runs a notice-board panel where the player edits and posts their own message, reads another
 * user's message, or pays to broadcast a message to a city, friend, love or system channel. OpenUI
 * reuses the live singleton and calls ShowUI directly; otherwise it calls LoadLevel and parks its
 * arguments in pVals[GG_UI], which Start reads after building every texture and text. ShowUI picks
 * the button layout from the type code. OnGUI draws an editable field only while isOnGUI is true,
 * and ShowTxtMsg/HideTxtMsg switch between that field and read-only text. MouseDown/MouseUp swap
 * pressed textures and route clicks to a confirm dialog, SendMsg or NoticeUserMng.
 */
using UnityEngine;

using System;

public class GGUI : BaseUI
{
	/// <summary>
	/// Type codes arrive as paramVals[0]. TYPE_NONE matches no case in ShowUI, so it only blanks
	/// the name line.
	/// </summary>
	public  const int				TYPE_NONE								= 0;
	public  const int				TYPE_PER								= 1;
	public  const int				TYPE_CITY								= 2;
	public  const int				TYPE_FRD								= 3;
	public  const int				TYPE_LOVE								= 4;
	public  const int				TYPE_SYS								= 5;
	
	public	Texture2D				picTitle;
	public	Texture2D				picMid;
	public	Texture2D				picBtm;
	public	Texture2D				picBtnClear;
	public	Texture2D				picBtnClearDown;
	public	Texture2D				picBtnFB;
	public	Texture2D				picBtnFBDown;
	public	Texture2D				picBtnCityFB;
	public	Texture2D				picBtnCityFBDown;
	public	Texture2D				picBtnTopClose;
	public	Texture2D				picBtnTopCloseDown;
	
	private GUITexture 				guiTitle;
	private GUITexture 				guiMid;
	private GUITexture 				guiBtm;
	private GUITexture 				guiBtnClear;
	private GUITexture 				guiBtnFB;
	private GUITexture 				guiBtnCityFB;
	private GUITexture 				guiBtnTopClose;
	private GUIText					guiTxtMsg;
	private GUIText					guiTxtName;
	
	private GUIText					m_BtnFBText;
	private GUIText					m_BtnClearText;
	private GUIText					m_BtnAllCityNotice;
	private GUIText					m_TitleSay;
	
	/// <summary>
	/// Set in Awake; a null value makes OpenUI take the load path.
	/// </summary>
	private static GGUI				_i;
	private bool					isAct								= false;
	
	private int						type								= TYPE_NONE;
	private string					userId								= string.Empty;
		
	private ResInfo					picBtnCityFBInfo					= null;
	private ResInfo					picTitleInfo						= null;
	private ResInfo					picBtnFBInfo						= null;
	/// <summary>
	/// Panel's left X, computed in Start as Cons.hGameH minus half the title width; the TYPE_PER
	/// layout moves the send button back relative to it.
	/// </summary>
	private float					initX;
	
	/// <summary>
	/// Gates OnGUI, so the editable field is hidden while guiTxtMsg shows read-only text.
	/// </summary>
	private bool					isOnGUI								= false;
	public  string					inputMsg							= string.Empty;
	private Rect					textRect;
	
	/// <summary>
	/// False means inputMsg holds placeholder text that the first focus wipes; true keeps real
	/// content when focused.
	/// </summary>
	private bool					firstFocus							= false;

	
	/// <summary>
	/// paramVals must hold an int type then a string userId; the casts throw otherwise.
	/// </summary>
	public static void OpenUI(params object[] paramVals)
	{
		Debug.Log("[GGUI.OpenUI]");
		if (i != null)
		{
			i.IsAct = true;
			i.ShowUI((int)paramVals[0], (string)paramVals[1]);
			return;
		}
		
		LoadLevel(GG_UI);
		pVals[GG_UI] = paramVals;
	}

	public static GGUI i
	{
		get { return _i; }
	}
	
	public void Awake()
	{
		_i = this;
		transform.parent = Global.i.transform;
	}
	
	public static bool IsOpen
	{
		get { return i != null && i.IsAct; }
	}
	
	/// <summary>
	/// The setter forwards the flag to Tool.ActComp, so every open and close goes through here.
	/// </summary>
	private bool IsAct
	{
		get { return isAct; }
		set 
		{
			isAct = value;
			Tool.ActComp(isAct, this);
		}
	}
	
	public static void Unact()
	{
		if (IsOpen)
			i.IsAct = false;
	}
	
	private void ShowUI(int type, string userId)
	{
		this.type											= type;
		this.userId											= userId;
		
		guiTxtName.text										= string.Empty;
		
		switch (this.type)
		{
			case GGUI.TYPE_CITY:
			case GGUI.TYPE_FRD:
			case GGUI.TYPE_LOVE:
			case GGUI.TYPE_SYS:
				// Broadcast types start from placeholder text, hide clear and city buttons, and
				// centre the send button: with Cons.hGameH 480 and a 100-wide button it sits at
				// 430 and its label at 480.
				firstFocus									= false;
				inputMsg									= LocalLang.CommConst.STR_NOTICE_MSG;
				Tool.ActComp(false, guiBtnClear, m_BtnClearText, guiBtnCityFB, m_BtnAllCityNotice);
				Tool.GuiEH(guiBtnFB, Cons.hGameH - picBtnFBInfo.h / 2);
				Tool.GuiEH(m_BtnFBText, Cons.hGameH - picBtnFBInfo.h / 2 + picBtnFBInfo.h / 2);
				HideTxtMsg(null);
				break;
				
			case GGUI.TYPE_PER:
				// Own message: editable with clear and send shown, and the send button returns to
				// its Start position because broadcast types recentre it.
				if (DataFactory.MyUserId == userId)
				{
					Tool.ActComp(true, guiBtnClear, m_BtnClearText, guiBtnFB, m_BtnFBText);
					
					Tool.GuiEH(guiBtnFB, this.initX + picTitleInfo.h * 4.0f / 12.0f - 10.0f);
					Tool.GuiEH(m_BtnFBText, this.initX + picTitleInfo.h * 4.0f / 12.0f - 10.0f + picBtnFBInfo.h /2);
				
					FreshMyMsg();
					HideTxtMsg(null);
				}
				else
				{
					// Another user's message is read-only, so every button is hidden and the
					// content is fetched or shown.
					Tool.ActComp(false,  guiBtnClear, m_BtnClearText, guiBtnFB, m_BtnFBText, guiBtnCityFB, m_BtnAllCityNotice);
					FreshMsg(userId);
				}
				break;
		}
	}
	
	/// <summary>
	/// While NoticeUserMng.i.firstClickGGUI is set the field shows a loading string; otherwise
	/// saved content replaces the placeholder only when the stored MsgData is a notice with
	/// non-empty content.
	/// </summary>
	public void FreshMyMsg()
	{		
		if (NoticeUserMng.i.firstClickGGUI)
		{
			inputMsg									= LocalLang.CommConst.STR_NOTICE_GETING;
		}
		else
		{
			inputMsg									= LocalLang.CommConst.STR_NOTICE_MSG;
			MsgData msg									= DataFactory.GetData<MsgData>(DataFactory.MyUserId);
			firstFocus									= msg.isNotice && !CommonUtils.IsEmpty(MsgManager.GetMsgContent(msg));
			if (firstFocus)
			{
				inputMsg								= MsgManager.GetMsgContent(msg);
			}
		}
	}
	
	public void Start()
	{
		const string		STR_ACCEPTIMG					= "Lang/neighbour_Bulletin_board";
		const string		STR_mid							= "Scene/SettleUI/MsgRes/tips_panel_02";
		const string		STR_btm							= "Scene/SettleUI/MsgRes/tips_panel_03";
		const string		STR_BTNSEND						= "Lang/broadcast_b";
		const string		STR_BTNCLOSE					= "Scene/ShopRes/Shop/Close";
		const string		STR_BTNSEND2					= "Lang/accept_b";
		
		
		picTitleInfo										= ResInfoMgr.i.GetPic(STR_ACCEPTIMG);
		ResInfo picBtmInfo									= ResInfoMgr.i.GetPic(STR_btm);
		picBtnCityFBInfo									= ResInfoMgr.i.GetPic(STR_BTNSEND);
		ResInfo picBtnTopCloseInfo							= ResInfoMgr.i.GetPic(STR_BTNCLOSE);
		picBtnFBInfo										= ResInfoMgr.i.GetPic(STR_BTNSEND2);
		
		
		// Six rows of 30 give a 180-tall middle; total height adds the title and bottom heights
		// (.v).
		int rowCount										= 6;
		int midHeight										= rowCount * 30;
		float height										= picTitleInfo.v + picBtmInfo.v + midHeight;
		// The local initX stays the screen centre, used by the city button and its label, while
		// the field becomes the left edge.
		float initX											= Cons.hGameH;
		this.initX											= initX - picTitleInfo.h / 2;
		float initY											= Cons.hGameV + 50;
		float fixX											= -16;
		
		guiTitle											= Tool.BldGuiTt(picTitle, this.initX, initY + midHeight / 2, this, STR_ACCEPTIMG);
		guiMid												= Tool.BldGuiTt(picMid,   this.initX + fixX, initY- midHeight / 2, this, STR_mid);			// 空白处-16
		Tool.GuiTtV(guiMid, midHeight + 2);
		guiBtm												= Tool.BldGuiTt(picBtm,   this.initX + fixX, initY - height / 2, this, STR_btm);
		
		float fixY											= 45;
		// Clear and send sit at 1/12 and 4/12 of the title width minus 10; a 480-wide title puts
		// them 30 and 150 from the left edge.
		guiBtnClear											= Tool.BldGuiTt(picBtnClear, this.initX + picTitleInfo.h * 1.0f / 12.0f - 10.0f, initY - height / 2 + fixY, this, STR_BTNSEND2);
		guiBtnFB											= Tool.BldGuiTt(picBtnFB, this.initX + picTitleInfo.h * 4.0f / 12.0f - 10.0f, initY - height / 2 + fixY, this, STR_BTNSEND2);
		
		m_BtnFBText											= GameUtils.GetGUITextBtnMat(this.transform, "m_BtnFBText", TextAnchor.MiddleCenter, this.initX + picTitleInfo.h * 4.0f / 12.0f - 10.0f + picBtnFBInfo.h / 2, initY - height / 2 + fixY + picBtnFBInfo.v / 2, LocalLang.UITxtConst.BTNSEND);
		m_BtnClearText										= GameUtils.GetGUITextBtnMat(this.transform, "m_BtnClearText", TextAnchor.MiddleCenter, this.initX + picTitleInfo.h * 1.0f / 12.0f - 10.0f + picBtnFBInfo.h / 2, initY - height / 2 + fixY + picBtnFBInfo.v / 2, LocalLang.UITxtConst.BTNCLEAR);
		m_BtnAllCityNotice									= GameUtils.GetGUITextBtnMat(this.transform, "m_BtnAllCityNotice", TextAnchor.MiddleCenter, initX + picTitleInfo.h / 4 - picBtnCityFBInfo.h / 2 + picBtnCityFBInfo.h / 2, initY - height / 2 + fixY + picBtnCityFBInfo.v / 2, LocalLang.UITxtConst.BTNCITYNOTICE);
		m_TitleSay											= GameUtils.GetGUITextBtnMat(this.transform, "m_TitleSay", TextAnchor.MiddleCenter, this.initX + picTitle.width / 2, initY + midHeight / 5 * 4, LocalLang.UITxtConst.BTNSHUOSHUO);
		
		guiBtnCityFB										= Tool.BldGuiTt(picBtnCityFB, initX + picTitleInfo.h / 4 - picBtnCityFBInfo.h / 2, initY - height / 2 + fixY, this, STR_BTNSEND);
		guiBtnTopClose										= Tool.BldGuiTt(picBtnTopClose,	this.initX + picTitleInfo.h - picBtnTopCloseInfo.h, initY + midHeight / 2, this, STR_BTNCLOSE);
		
		guiTxtMsg											= GameUtils.GetGUITextOrgMat(this.transform, "txtMsg", TextAnchor.MiddleCenter);
		Tool.GuiEHV(guiTxtMsg,	initX	, initY);
		guiTxtName											= GameUtils.GetGUITextOrgMat(this.transform, "txtName", TextAnchor.MiddleLeft);
		Tool.GuiEHV(guiTxtName, this.initX	+ 40, initY + midHeight / 2 - 15);
		
		// All parts share Cons.ggDepth.
		Tool.DepthComp(Cons.ggDepth, guiMid, guiTitle, m_TitleSay, guiBtm, guiTxtMsg, guiTxtName, guiBtnCityFB, m_BtnAllCityNotice, guiBtnClear, m_BtnClearText, guiBtnFB, m_BtnFBText, guiBtnTopClose);

		IsAct												= true;
		// Text field area: inset 40 from the left and 80 narrower than the title.
		textRect											= Tool.PxRect(this.initX + 40, initY - 100 - midHeight / 2, picTitleInfo.h - 80, midHeight - 10);
		firstFocus											= false;
		isOnGUI												= true;
		// Only the load path reaches here, so pVals[GG_UI] holds the arguments OpenUI stored.
		ShowUI((int)pVals[GG_UI][0], (string)pVals[GG_UI][1]);
	}

	public void OnGUI()
	{
		// Skipped while read-only text is shown so the input field does not overlap it.
		if (!this.isOnGUI)
			return;
		
		Native.i.GuiTxSetting();
		inputMsg											= Native.i.NameField("GGUI.msg", textRect, inputMsg, false, 140);
		// The first focus on placeholder text clears it and the keyboard buffer; after that, edits
		// are kept.
		if (!firstFocus && Native.i.IsFieldFocus("GGUI.msg"))
		{
			firstFocus										= true;
			inputMsg										= string.Empty;
			Native.i.ClearKb();
		}
	}
	
	public override void MouseDown(GUIElement guiE, Vector3 posi)
	{
		base.MouseDown(guiE, posi);
		
		// Labels share their button's pressed texture, so clicking either one looks the same.
		if (guiE == guiBtnCityFB || guiE == m_BtnAllCityNotice)
			guiBtnCityFB.texture							= picBtnCityFBDown;
		else if (guiE == guiBtnTopClose)
			guiBtnTopClose.texture							= picBtnTopCloseDown;
		else if (guiE == guiBtnFB || guiE == m_BtnFBText)
			guiBtnFB.texture								= picBtnFBDown;
		else if (guiE == guiBtnClear || guiE == m_BtnClearText)
			guiBtnClear.texture								= picBtnClearDown;
	}
	
	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		base.MouseUp(guiE, posi);
		
		if (guiE == guiBtnCityFB || guiE == m_BtnAllCityNotice)
		{
			guiBtnCityFB.texture							= picBtnCityFB;
			// The message is shown read-only while the dialog is up; both outcomes end in
			// HideTxtMsg to restore editing.
			ShowTxtMsg(inputMsg);
			// Below NOTICE_CITY_RMB an alert shows and nothing is sent; otherwise the confirm
			// dialog passes inputMsg to SendMsg.
			if (DataFactory.MyUserData.allRMB < Constants.NOTICE_CITY_RMB)
			{
				MsgConfirmUI.i.Alert(false, HideTxtMsg, HideTxtMsg, "10042");
				return;
			}
			MsgConfirmUI.i.Alert(true, SendMsg, inputMsg, Cancel, null, "10097", Constants.NOTICE_CITY_RMB.ToString());
		}
		else if (guiE == guiBtnTopClose)
		{
			guiBtnTopClose.texture							= picBtnTopClose;
			IsAct											= false;
		}
		else if (guiE == guiBtnFB || guiE == m_BtnFBText)
		{
			guiBtnFB.texture								= picBtnFB;
			
			switch (type)
			{
				case GGUI.TYPE_CITY:
				case GGUI.TYPE_FRD:
				case GGUI.TYPE_LOVE:
				case GGUI.TYPE_SYS:
					ShowTxtMsg(inputMsg);
					if (DataFactory.MyUserData.allRMB < Constants.NOTICE_CITY_RMB)
					{
						MsgConfirmUI.i.Alert(false, HideTxtMsg, HideTxtMsg, "10042");
						return;
					}
					MsgConfirmUI.i.Alert(true, SendMsg, inputMsg, Cancel, null, "10097", Constants.NOTICE_CITY_RMB.ToString());
					break;
					
				// The personal message is stored locally and sent at once with type "4", with no
				// cost check, confirm step or "st" field.
				case GGUI.TYPE_PER:
					MsgData msg								= DataFactory.GetData<MsgData>(DataFactory.MyUserId);
					NoticeUserMng.i.ParseMsgData(DataFactory.MyUserId, DataFactory.MyUserData.NickName, inputMsg, CommonUtils.GetFormatDate(DateTime.Now, "HH:mm:ss"), msg);
					NoticeUserMng.i.SendMsg("4", "nm", CommonUtils.Base64Encode(inputMsg), "s", 1);
					break;
			}
		}
		else if (guiE == guiBtnClear || guiE == m_BtnClearText)
		{
			guiBtnClear.texture								= picBtnClear;
			// Clearing leaves firstFocus as it is, so a later focus will not wipe new text.
			inputMsg										= string.Empty;
		}
	}
	
	private void Cancel(object param)
	{
		HideTxtMsg(null);
	}
	
	/// <summary>
	/// Maps the panel type to a protocol type string and matching start time. A type not listed
	/// keeps "3" with startTime, and TYPE_PER also keeps startTime.
	/// </summary>
	private void SendMsg(object param)
	{
		string type											= "3";
		string config5										= NoticeUserMng.i.startTime;
		switch (this.type)
		{
			case GGUI.TYPE_SYS:
				type										= "10";
				config5										= NoticeUserMng.i.startSysTime;
				break;
			case GGUI.TYPE_CITY:
				type										= "3";
				config5										= NoticeUserMng.i.startTime;
				break;
			case GGUI.TYPE_FRD:
				type										= "7";
				config5										= NoticeUserMng.i.startFrdTime;
				break;
			case GGUI.TYPE_LOVE:
				type										= "8";
				config5										= NoticeUserMng.i.startLoveTime;
				break;
			case GGUI.TYPE_PER:
				type										= "4";
				MsgData msg									= DataFactory.GetData<MsgData>(DataFactory.MyUserId);
				NoticeUserMng.i.ParseMsgData(DataFactory.MyUserId, DataFactory.MyUserData.NickName, (string)param, CommonUtils.GetFormatDate(DateTime.Now, "HH:mm:ss"), msg);
				break;
		}
		
		int config2											= 2;
		TaskManager.TaskExecute(25,1);
		NoticeUserMng.i.SendMsg(type, 
								"nm", CommonUtils.Base64Encode((string)param), 
								"s", config2, 
								"st", config5);
		// Restores the editable field after sending.
		HideTxtMsg(null);
	}
	
	public void ShowTxtMsg(string param)
	{
		this.isOnGUI										= false;
		// Wraps the message at 24 before showing it as read-only text.
		guiTxtMsg.text										= Tool.BreakLine(param, 24);
		Tool.ActComp(true, guiTxtMsg);
	}
	
	public void HideTxtMsg(object param)
	{
		this.isOnGUI										= true;
		Tool.ActComp(false, guiTxtMsg);
	}
	
	/// <summary>
	/// Ignores a request for a user the panel no longer shows. Cached notice data is displayed;
	/// otherwise a loading text shows and type "1" asks for it.
	/// </summary>
	private void FreshMsg(string userId)
	{
		if (this.userId != userId)
			return;
		
		MsgData msgData										= DataFactory.GetData<MsgData>(userId);
		if (msgData.isNotice)
		{
			FreshMsg(msgData);
		}
		else
		{
			ShowTxtMsg(LocalLang.CommConst.STR_NOTICE_GETING);
			NoticeUserMng.i.SendMsg("1", "u", userId);
		}
	}
	
	/// <summary>
	/// Ignores null data or data from another user, so late replies cannot overwrite the panel. The
	/// name line is filled from template "10104" with the user's nickname.
	/// </summary>
	public void FreshMsg(MsgData msgData)
	{
		if (msgData == null || userId != msgData.fromId)
			return;

		string							msg					= MsgManager.GetMsgContent(msgData);
		ShowTxtMsg(msg);
		guiTxtName.text										= MsgManager.GetMsgContent("10104", ParkMgr.i.GetNbById(userId).uNick);
	}
}
