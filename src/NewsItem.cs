/*
 * Shows one message as a row in a news list, built from GUI textures and texts that the row fills,
 * places, scrolls and hit-tests. The public SetMsg(MsgData) builds the message text and hands it
 * to the private SetMsg. For interaction messages (id "10098") it first fills the template
 * parameters with a level name. The private SetMsg resets the buttons, then sets the head image
 * and either the interaction level widgets or the date, depending on NewsUI.i.showType. SetPos,
 * SetPosY and DragY keep topY up to date, and SetMsgNext and the ClickTexture setter read it, so
 * those two should run after the row has a position.
 */
using System;
using static LocalLang;
using UnityEngine;

public class NewsItem
{
	public const int BTN_LEFT_ADD_X = 320;
	public const int BTN_RIGHT_ADD_X = 450;
	public int itemIdx;
	public string fromUserId;
	public int msgIdx;
	public float topY;
	public GUITexture bgTexture;
	public GUITexture headTt;
	public GUITexture visitTt;
	public GUITexture guiAddBlackList;
	public GUITexture guiSend;
	public GUITexture guiDetail;
	public GUITexture guiBtnGB;
	public GUITexture guiBtnCancel;
	public GUITexture guiBtnQH;
	public GUITexture guiBtnBack;
	public GUITexture guiBtnDel;
	public GUITexture guiBtnRemove;
	public GUIText msgText;
	public GUIText msgNext;
	public GUIText dateText;
	public GUITexture guiInterLvl;
	public GUIText txtBtnBlackList;
	public GUIText txtBtnVisit;
	public GUIText txtBtnSend;
	public GUIText txtBtnDetail;
	public GUIText txtBtnGB;
	public GUIText txtBtnCancel;
	public GUIText txtBtnQH;
	public GUIText txtBtnBack;
	public GUIText txtBtnDel;
	public GUIText txtBtnRemove;
	public GUIText txtLvlName;
	/// <summary>
	/// Last code returned by InterMng.Instance.InterLvlUp; it decides the level name index and
	/// which interaction button and label appear.
	/// </summary>
	public int interCode = 0;
	private GUITexture clickTexture;
	public MsgData msgData;
	/// <summary>
	/// Horizontal offset of each button label from its button in SetPos; DragY and SetPosY never
	/// change horizontal positions.
	/// </summary>
	private float posAddX = 55;
	/// <summary>
	/// Vertical offset of each button label from its button in SetPos and SetPosY, for example
	/// txtBtnSend at posY + 10 + 30 = posY + 40.
	/// </summary>
	private float posAddY = 30;

	public GUITexture ClickTexture
	{
		get
		{
			return clickTexture;
		}
		// Places the new texture at the row's current topY and gives it depth 11003, above the row
		// parts (11001) and msgNext (11002); the row must already have a position.
		set
		{
			this.clickTexture = value;
			Tool.GuiEV(clickTexture, topY);
			Tool.DepthComp(11003f, clickTexture);
		}
	}
	
	/// <summary>
	/// Replaces the head only when the cache now holds a texture for userId; otherwise the gender
	/// placeholder set in SetMsg stays.
	/// </summary>
	public void FreshHeadImg(string userId)
	{
		ImgData imgData = HeadImgManager.GetImgData(userId);
		if (imgData.HeadTt != null)
		{
			this.headTt.texture = imgData.HeadTt;
		}
	}
	
	/// <summary>
	/// X comes from the caller, but Y is topY + 80, so call this after SetPos or SetPosY.
	/// </summary>
	public void SetMsgNext(float initX)
	{
		Tool.GuiEHV(msgNext, initX + 300, topY + 80);
		Tool.DepthComp(11002f, msgNext);
	}
	
	/// <summary>
	/// 设置消息
	/// </summary>
	/// <param name="msgData">消息数据</param>
	public void SetMsg(MsgData msgData)
	{
		this.msgData = msgData;
		// A null message clears the row: the empty user id hides the head and blocks clicks, and
		// the empty text clears msgText.
		if(this.msgData == null){
			this.SetMsg(string.Empty, string.Empty, string.Empty);
			return;
		}
		
		// 询问爱爱
		if (this.msgData.MsgId == "10098")
		{
			InterData inter = this.msgData.interData;
			// The level index is adjusted before it picks a name. Codes 4 and 5 force index
			// INTER_LVL_CNT - 3, and codes 0 and 10 keep it. Any other code steps back one, so
			// level 4 with code 3 uses the name at index 3.
			int curLvl = InterMng.GetInterLvl(inter.Val);
			this.interCode = InterMng.Instance.InterLvlUp(inter, curLvl, false);
			if (this.interCode == 5 ||
			    this.interCode == 4)
			{
				curLvl = Constants.INTER_LVL_CNT - 3;
			}
			else if (this.interCode != 0
			         && this.interCode != 10)
			{
				curLvl--;
			}
			
			string strLvlName = NewsUI.m_textDiffSex[curLvl];
			if (inter.SameSex)
			{
				strLvlName = NewsUI.m_textSameSex[curLvl];
			}
			// The parameter order is target user name, target dog name, level name, then the name
			// of the local dog given by inter.dogId.
			this.msgData.SetParamValues(new string[] {inter.tUserName, inter.tDogName, 
								strLvlName, DataFactory.GetMyGameData(inter.dogId).Name});
		}
		
		// For notices, the text from template "10104" with the sender name is prepended to the
		// normal content.
		string content = this.msgData.isNotice ? MsgManager.GetMsgContent("10104", 
			new string[] {this.msgData.fromName}) + MsgManager.GetMsgContent(this.msgData) 
			: MsgManager.GetMsgContent(this.msgData);
		this.SetMsg(this.msgData.fromId, content, this.msgData.DateCreate);
	}
	
	private void DownCallBack(DownLoadData data)
	{
		if(!CommonUtils.IsEmpty(data.www.error)){
			return;
		}
		
		string userid = data.param as string;
		ImgData imgData = HeadImgManager.GetImgData(userid);
		// The texture is cached for the requested user even if this row has moved on. It is shown
		// only if the row still belongs to that user, so a late download cannot put a stale head
		// on a reused row.
		imgData.HeadTt = data.www.texture;
		if (userid == this.fromUserId)
		{
			this.headTt.texture = imgData.HeadTt;
		}
	}

	/// <summary>
	/// 设置消息
	/// </summary>
	/// <param name="userId">发送消息人</param>
	/// <param name="msg">消息内容</param>
	/// <param name="date">消息日期</param>
	private void SetMsg(string userId, string msg, string date)
	{
		this.fromUserId = userId;
		// Hides every action button and label first so nothing from the row's previous message
		// stays visible; the showType branches below turn the needed ones back on.
		Tool.ActComp(false,
			this.visitTt,
			this.guiAddBlackList,
			this.guiSend,
			this.guiDetail,
			this.guiBtnGB,
			this.guiBtnCancel,
			this.guiBtnRemove,
			this.guiBtnQH,
			this.guiBtnBack,
			this.guiBtnDel,
			this.txtBtnVisit,
			this.txtBtnBlackList,
			this.txtBtnSend,
			this.txtBtnDetail,
			this.txtBtnGB,
			this.txtBtnCancel,
			this.txtBtnRemove,
			this.txtBtnQH,
			this.txtBtnBack,
			this.txtBtnDel);
		
		// 没有发送人ＩＤ　即为系统消息
		if (CommonUtils.IsEmpty(userId))
		{
			Tool.ActComp(false, this.headTt);
		}
		else
		{
			//加载头像
			Tool.ActComp(true, this.headTt);
			// Uses the cached head if there is one. Otherwise it shows a boy or girl placeholder
			// and starts a load: a threaded download with DownCallBack on WEB_QQ, or
			// HeadImgManager.LoadHead on other platforms.
			ImgData imgData = HeadImgManager.GetImgData(this.fromUserId);
			if (imgData.HeadTt != null)
			{
				this.headTt.texture = imgData.HeadTt;
			}
			else
			{
				UserData uData = DataFactory.GetData<UserData>(userId);
				this.headTt.texture = uData.IsBoy ? 
					NewsUI.i.bgBoy : NewsUI.i.bgGirl;
				
				if(Native.i.myPlat == MyPlat.WEB_QQ){
					ImgData imgData1 = HeadImgManager.GetImgData(userId);
					DownLoadData data = new DownLoadData();
					data.param = uData.ID;
					data.imgData = imgData1;
					HTTPBase.DownloadFileThread(imgData1.HeadUrl, string.Empty, DownCallBack, data);
				}
				else{
					HeadImgManager.LoadHead(this.fromUserId, 1);
				}
			}
		}
		
		// Wrap width for Tool.BreakLine; the interaction view (showType 5) uses 26 because the
		// level icon and name share the row.
		int maxWordPerLine = 30;
		switch (NewsUI.i.showType)
		{
			case 5:			// 爱爱
			{
				maxWordPerLine = 26;
				Tool.ActComp(false, this.dateText);
				
				InterData inter = null;
				// The row can be filled without a MsgData (the null path), so inter stays null and
				// no level widgets are set.
				if(this.msgData != null){
					inter = this.msgData.interData;
				}
				// 设置爱爱信息
				if (inter != null)
				{
					int curLvl = InterMng.GetInterLvl(inter.Val);
					this.interCode = InterMng.Instance.InterLvlUp(inter, curLvl, false);
					if (inter.SameSex)
					{
						// 同性
						this.guiInterLvl.texture = NewsUI.i.picInterLvl[curLvl];	
						this.txtLvlName.text = NewsUI.m_textSameSex[curLvl];
					}
					else
					{
						this.guiInterLvl.texture = NewsUI.i.picInterLvl2[curLvl];	
						this.txtLvlName.text = NewsUI.m_textDiffSex[curLvl];	
					}
					
					// The code-specific label and button apply only at the top levels: the
					// second-to-last level for different-sex pairs, or the last level for any
					// pair.
					if((curLvl == Constants.INTER_LVL_CNT - 2 && !inter.SameSex) || curLvl >= Constants.INTER_LVL_CNT - 1)
					{
						// Same-sex rows use the icon one level below curLvl unless the code is 0;
						// different-sex rows use picInterLvl2[curLvl].
						int iconLvl = curLvl -1;
						switch (this.interCode)
						{
							case 10:
								this.txtLvlName.text = UITxtConst.BTNBABYREQ;	
								Tool.ActComp(true, this.guiDetail, this.txtBtnDetail);
								break;
							
							case 4:
							{
								// These codes replace the message text with a formatted status
								// line. Names are filled in the order target user, target dog,
								// local dog.
								msg = string.Format(CommConst.STR_INTER_GB_ING,
										inter.tUserName, 
										inter.tDogName, 
										DataFactory.GetMyGameData(inter.dogId).Name);
								this.txtLvlName.text = UITxtConst.BTNWAITING;	
								break;	
							}
							
							case 7:
							{
								msg = string.Format(CommConst.STR_INTER_QH_ING,
										inter.tUserName, 
										inter.tDogName, 
										DataFactory.GetMyGameData(inter.dogId).Name);
								this.txtLvlName.text = UITxtConst.BTNWAITING;	
								break;	
							}
							
							case 3:
							{
								this.txtLvlName.text = UITxtConst.BTNGAOBAIOK;	
								Tool.ActComp(true, this.guiBtnGB, this.txtBtnGB);
								break;
							}
							
							case 5:
							{
								msg = string.Format(CommConst.STR_INTER_GB_ED,
										inter.tUserName, 
										inter.tDogName, 
										DataFactory.GetMyGameData(inter.dogId).Name);
								this.txtLvlName.text = UITxtConst.BTNZHUIQIUZHE;	
								Tool.ActComp(true, this.guiDetail, this.txtBtnDetail);
								break;
							}
							
							case 8:
							{
								msg = string.Format(CommConst.STR_INTER_QH_ED,
										inter.tUserName, 
										inter.tDogName, 
										DataFactory.GetMyGameData(inter.dogId).Name);
								this.txtLvlName.text = UITxtConst.BTNZHUIQIUZHE;	
								Tool.ActComp(true, this.guiDetail, this.txtBtnDetail);
								break;
							}
							
							case 1:
							case 2:
							case 6:
							{
								this.txtLvlName.text = UITxtConst.BTNQIUHUNOK;	
								Tool.ActComp(true, this.guiBtnQH, this.txtBtnQH);
								break;	
							}
							
							case 0:
								iconLvl = curLvl;
								break;
						}
						
						if (inter.SameSex)
						{
							// 同性
							this.guiInterLvl.texture = NewsUI.i.picInterLvl[iconLvl];
						}
						else
						{
							this.guiInterLvl.texture = NewsUI.i.picInterLvl2[curLvl];
						}
					}
				}
				
				// The level icon and name show only when there is message text to go with them.
				Tool.ActComp(!CommonUtils.IsEmpty(msg), this.guiInterLvl, this.txtLvlName);
				break;
			}
			
			default:
			{
				Tool.ActComp(true, this.dateText);
				Tool.ActComp(false, this.guiInterLvl, this.txtLvlName);
				// An empty date leaves the date blank. Today's dates show the time as "HH:mm:ss"
				// and older dates show "yy-MM-dd", so something created yesterday at 23:10 shows
				// as a date.
				if (CommonUtils.IsEmpty(date))
				{
					this.dateText.text = string.Empty;
				}
				else
				{
					DateTime createTime = CommonUtils.DateParse(date);
					if (CommonUtils.IsSameDay(createTime, DateTime.Now))
					{
						this.dateText.text = CommonUtils.GetFormatDate(createTime, "HH:mm:ss");
					}
					else
					{
						this.dateText.text = CommonUtils.GetFormatDate(createTime, "yy-MM-dd");
					}
				}
				break;
			}
		}
		
		if (CommonUtils.IsEmpty(msg))
		{
			this.msgText.text = string.Empty;
		}
		else
		{
			string newBreakMsg = Tool.BreakLine(msg, maxWordPerLine);
			switch (NewsUI.i.showType)
			{
				case 6:
				case 7:
				case 8:
				case 9:
				{
					// For showTypes 6 to 9 the wrapped text is cut to 30 characters plus "...",
					// with line breaks counted. A 45-character result becomes 33 characters.
					if(newBreakMsg.Length > 30){
						newBreakMsg = newBreakMsg.Substring(0, 30) + "...";
					}
				}
				break;
			}
			
			try
			{
				// If assigning the text throws, the exception is caught and the text is cleared
				// instead.
				this.msgText.text = newBreakMsg;
			}
			catch (Exception)
			{
				this.msgText.text = string.Empty;	
			}
		}
		
		// New content drops any extra next-marker or click highlight; the caller has to create
		// them again through SetMsgNext or ClickTexture.
		if(this.msgNext != null){
			Tool.Destroy(msgNext);
			this.msgNext = null;
		}
		
		if(this.clickTexture != null){
			Tool.Destroy(clickTexture);
			this.clickTexture = null;
		}
	
	}
	
    /// <summary>
	/// 设置位置
	/// </summary>
	/// <param name="posX">位置x</param>
	/// <param name="posY">位置y</param>
	public void SetPos(float posX, float posY)
	{
		// Sets the full layout relative to (posX, posY) and stores posY as topY for later
		// placements. Buttons share column posX + 450, except delete at posX + 345. Labels sit at
		// their buttons plus posAddX and posAddY, for example txtBtnDetail at (posX + 510, posY +
		// 40).
		this.topY = posY;
		Tool.GuiEHV(headTt, posX + 40, posY + 10);
		Tool.GuiEHV(visitTt, posX + 150, posY + 60);
		Tool.GuiEHV(guiAddBlackList, posX + 150, posY - 10);
		Tool.GuiEHV(guiSend, posX + 450, posY + 10);
		Tool.GuiEHV(guiDetail, posX + 450, posY + 10);
		Tool.GuiEHV(guiBtnGB, posX + 450, posY + 10);
		Tool.GuiEHV(guiBtnCancel, posX + 450, posY + 10);
		Tool.GuiEHV(guiBtnQH, posX + 450, posY + 10);
		Tool.GuiEHV(guiBtnBack, posX + 450, posY + 10);
		Tool.GuiEHV(guiBtnDel, posX + 345, posY + 10);
		Tool.GuiEHV(guiBtnRemove, posX + 450, posY + 10);
		Tool.GuiEHV(msgText, posX + 170, posY + 110);
		Tool.GuiEHV(dateText, posX + 550, posY + 130);
		Tool.GuiEHV(bgTexture, posX + 34, posY);
		Tool.GuiEHV(guiInterLvl, posX + 475, posY + 85);
		Tool.GuiEHV(txtLvlName, posX + 510, posY + 75);
		
		Tool.GuiEHV(txtBtnVisit, (posX + 150 + posAddX), (posY + 75 + posAddY));
		Tool.GuiEHV(txtBtnBlackList, (posX + 150 + posAddX), (posY + 8 + posAddY));
		Tool.GuiEHV(txtBtnSend, (posX + 470 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnDetail, (posX + 455 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnGB, (posX + 455 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnCancel, (posX + 455 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnQH, (posX + 455 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnBack, (posX + 455 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnDel, (posX + 350 + posAddX), (posY + 10 + posAddY));
		Tool.GuiEHV(txtBtnRemove, (posX + 455 + posAddX), (posY + 10 + posAddY));
		
		// Puts all row parts at depth 11001, below msgNext (11002) and the click texture (11003).
		Tool.DepthComp(11001f, 
			this.bgTexture,
			this.msgText,
			this.dateText,
			this.headTt,
			this.guiInterLvl,
			this.txtLvlName,
			this.visitTt,
			this.guiAddBlackList,
			this.guiSend,
			this.guiDetail,
			this.guiBtnGB,
			this.guiBtnCancel,
			this.guiBtnRemove,
			this.guiBtnQH,
			this.guiBtnBack,
			this.guiBtnDel,
			this.txtBtnVisit,
			this.txtBtnBlackList,
			this.txtBtnSend,
			this.txtBtnDetail,
			this.txtBtnGB,
			this.txtBtnCancel,
			this.txtBtnRemove,
			this.txtBtnQH,
			this.txtBtnBack,
			this.txtBtnDel);	
	}
	
	/// <summary>
	/// 设置位置
	/// </summary>
	/// <param name="posY">位置y</param>
	public void SetPosY(float posY)
	{
		// Moves only vertically, with the same Y offsets as SetPos, apart from headTt. X values
		// from the last SetPos stay, and msgNext and clickTexture are not moved.
		this.topY = posY;
		Tool.GuiEV(headTt, posY + 20);
		Tool.GuiEV(visitTt, posY + 60);
		Tool.GuiEV(guiAddBlackList, posY - 10);
		Tool.GuiEV(guiSend, posY + 10);
		Tool.GuiEV(guiDetail, posY + 10);
		Tool.GuiEV(guiBtnGB, posY + 10);
		Tool.GuiEV(guiBtnCancel, posY + 10);
		Tool.GuiEV(guiBtnQH, posY + 10);
		Tool.GuiEV(guiBtnBack, posY + 10);
		Tool.GuiEV(guiBtnDel, posY + 10);
		Tool.GuiEV(guiBtnRemove, posY + 10);
		Tool.GuiEV(msgText, posY + 110);
		Tool.GuiEV(dateText, posY + 130);
		Tool.GuiEV(bgTexture, posY);
		Tool.GuiEV(guiInterLvl, posY + 85);
		Tool.GuiEV(txtLvlName, posY + 75);
		
		Tool.GuiEV(txtBtnVisit, posY + 75 + posAddY);
		Tool.GuiEV(txtBtnBlackList, posY + 8 + posAddY);
		Tool.GuiEV(txtBtnSend, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnDetail, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnGB, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnCancel, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnQH, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnBack, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnDel, posY + 10 + posAddY);
		Tool.GuiEV(txtBtnRemove, posY + 10 + posAddY);
	}
	
	/// <summary>
	/// 纵向移动
	/// </summary>
	/// <param name="lerp">移动距离</param>
	public void DragY(float lerp)
	{
		// Shifts every part by lerp and adds lerp to topY, so later SetMsgNext or ClickTexture
		// placements match the scrolled position. msgNext and clickTexture move only when they
		// exist.
		this.topY += lerp;
		Tool.GuiEDeltaV(headTt, lerp);
		Tool.GuiEDeltaV(visitTt, lerp);
		Tool.GuiEDeltaV(guiAddBlackList, lerp);
		Tool.GuiEDeltaV(guiSend, lerp);
		Tool.GuiEDeltaV(guiDetail, lerp);
		Tool.GuiEDeltaV(guiBtnGB, lerp);
		Tool.GuiEDeltaV(guiBtnCancel, lerp);
		Tool.GuiEDeltaV(guiBtnQH, lerp);
		Tool.GuiEDeltaV(guiBtnBack, lerp);
		Tool.GuiEDeltaV(guiBtnDel, lerp);
		Tool.GuiEDeltaV(guiBtnRemove, lerp);
		Tool.GuiEDeltaV(msgText, lerp);
		Tool.GuiEDeltaV(dateText, lerp);
		Tool.GuiEDeltaV(bgTexture, lerp);
		Tool.GuiEDeltaV(guiInterLvl, lerp);
		Tool.GuiEDeltaV(txtLvlName, lerp);
		
		if(this.msgNext != null){
			Tool.GuiEDeltaV(msgNext, lerp);
		}
		
		if(this.clickTexture != null){
			Tool.GuiEDeltaV(clickTexture, lerp);
		}
		
		Tool.GuiEDeltaV(txtBtnVisit, lerp);
		Tool.GuiEDeltaV(txtBtnBlackList, lerp);
		Tool.GuiEDeltaV(txtBtnSend, lerp);
		Tool.GuiEDeltaV(txtBtnDetail, lerp);
		Tool.GuiEDeltaV(txtBtnGB, lerp);
		Tool.GuiEDeltaV(txtBtnCancel, lerp);
		Tool.GuiEDeltaV(txtBtnQH, lerp);
		Tool.GuiEDeltaV(txtBtnBack, lerp);
		Tool.GuiEDeltaV(txtBtnDel, lerp);
		Tool.GuiEDeltaV(txtBtnRemove, lerp);
	}
	
	public bool Clicked(GUIElement guiE)
	{
		// Rows with no sender (system messages or a cleared row) never report a click.
		if(CommonUtils.IsEmpty(this.fromUserId)){
			return false;
		}
		
		// True when the element is one of this row's parts; msgNext and clickTexture are not
		// checked, so clicks on them never match.
		if (guiE == this.headTt
			|| guiE == this.msgText
			|| guiE == this.dateText
			|| guiE == this.bgTexture
			|| guiE == this.visitTt
			|| guiE == this.guiAddBlackList
			|| guiE == this.guiSend
			|| guiE == this.guiDetail
			|| guiE == this.guiBtnGB
			|| guiE == this.guiBtnCancel
			|| guiE == this.guiBtnQH
			|| guiE == this.guiBtnBack
			|| guiE == this.guiBtnDel
			|| guiE == this.guiBtnRemove
			|| guiE == this.guiInterLvl
			|| guiE == this.txtBtnVisit
			|| guiE == this.txtBtnBlackList
			|| guiE == this.txtBtnSend
			|| guiE == this.txtBtnDetail
			|| guiE == this.txtBtnGB
			|| guiE == this.txtBtnCancel
			|| guiE == this.txtBtnQH
			|| guiE == this.txtBtnBack
			|| guiE == this.txtBtnDel
			|| guiE == this.txtBtnDetail
			|| guiE == this.txtLvlName)
		{
			return true;
		}
		
		return false;
	}
    
	public void GC()
	{
	
	}
}
