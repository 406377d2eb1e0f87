/*
 * Shows one popup at a time for several kinds of notice: a welcome message (type 1), a task reward
 * list (type 2), type 3, which only turns the object on, and a level-up panel (type 4). Callers go
 * through the static OpenUI. It stores an optional callback keyed by task Id or by level, then
 * does one of three things: drives the live instance, queues the request while the scene is still
 * pending, or loads the scene and passes the parameters through BaseUI.pVals for Start to read.
 * The static flags showTask and levelUp mark which dialog is on screen. While either is set,
 * AlertMsg queues more tasks in two parallel lists, and saveLevel holds one pending level. Closing
 * a dialog runs its callback through ExecuteFunc, clears the flags, then shows the next queued
 * task or else the pending level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class TaskComUI : BaseUI
{
    /// <summary>
    /// Set only in Awake, so it stays null until the scene loaded by OpenUI creates the instance;
    /// OpenUI uses that null check to choose between showing now and deferring.
    /// </summary>
    private static TaskComUI _i;
    public static TaskComUI i
    {
        get { return _i; }
    }

    /// <summary>
    /// Callbacks are keyed by TaskData.Id for task notices or by the level as a decimal string for
    /// level-ups (level 12 gives "12"). A second OpenUI with the same key overwrites the earlier
    /// entry, and ExecuteFunc removes each entry after calling it once.
    /// </summary>
    private static Dictionary<string, OkFunction> funcDict = new Dictionary<string, OkFunction>();
    /// <summary>
    /// Holds the argument for each callback under the same key as funcDict. The level-up share
    /// handler also reads the level's entry and casts it to GameData.
    /// </summary>
    private static Dictionary<string, object> okParamDict = new Dictionary<string, object>();

    /// <summary>
    /// These two lists form one FIFO queue: index n of each describes the same pending notice.
    /// Every add and every RemoveAt(0) below touches both lists together, so their lengths stay
    /// equal.
    /// </summary>
    private static List<TaskData> saveTaskDataList = new List<TaskData>();
    private static List<int> showTaskTypeList = new List<int>();

    /// <summary>
    /// paramVals layout: [1] is the type; for type 4, [0] is the level as int and [2] the share
    /// flag as bool; for other types, [0] is a TaskData. Example: OpenUI(f, p, 12, 4, true) stores
    /// f and p under "12" and asks for the level 12 panel with sharing on. A mismatched layout
    /// fails at the casts.
    /// </summary>
    public static void OpenUI(OkFunction okFunc, object okParam, params object[] paramVals)
    {
        if (okFunc != null)
        {
			
			//升级
			if((int)paramVals[1]==4)
            {
				// The level is stored as a string so that ExecuteFunc can find the entry again
				// through nowLevel.ToString().
				funcDict[((int)paramVals[0]).ToString()] = okFunc;
				okParamDict[((int)paramVals[0]).ToString()] = okParam;
			}else{//任务
			funcDict[((TaskData)paramVals[0]).Id] = okFunc;
            okParamDict[((TaskData)paramVals[0]).Id] = okParam;
			}
        }
        if (i != null)
        {
            // Only records the flag; the chosen Alert method then turns on the pieces it needs.
            i.IsAct = true;
			if((int)paramVals[1]==4){		
				
			i.AlertLvlUp((int)paramVals[0],(bool)paramVals[2]);
				
			}else{
            i.AlertMsg((TaskData)paramVals[0], (int)paramVals[1]);
			}
			
        }
        else
        {
            // An entry already in pVals means the scene was requested but Start has not shown it
            // yet, so the request is held. A level-up overwrites saveLevel, so only the last
            // deferred level survives, while tasks queue in order.
            if (BaseUI.pVals.ContainsKey(BaseUI.TASK_COM_UI))
            {
				if((int)paramVals[1]==4){
					saveLevel =(int)paramVals[0];
					shareLevel= (bool)paramVals[2];
				}else{
				
                saveTaskDataList.Add((TaskData)paramVals[0]);
                showTaskTypeList.Add((int)paramVals[1]);
				}
				
            }
            else
            {
                // First request with no instance: the scene is loaded and the parameters are left
                // in pVals, where Start reads them.
                BaseUI.LoadLevel(BaseUI.TASK_COM_UI);
				
                BaseUI.pVals[BaseUI.TASK_COM_UI] = paramVals;
            }
        }
    }

    public void Awake()
    {
        // Moves the UI under Global.i's transform and publishes this instance, so later OpenUI
        // calls go straight to AlertMsg or AlertLvlUp.
        transform.parent = Global.i.transform;
        _i = this;
    }

    /// <summary>
    /// Setting false hides every component through Tool.ActComp but keeps the GameObject itself
    /// active, and calls DarkUi.i.Unact. Setting true only stores the flag.
    /// </summary>
    public bool IsAct
    {
        get
        {
            return isAct;
        }
        set
        {
            isAct = value;
            if (!isAct)
            {
                Tool.ActComp(false, this);
                Tool.SetActiveSelf(gameObject, true);
                DarkUi.i.Unact();
            }
        }
    }

    /// <summary>
    /// Sets the dark overlay depth every time a dialog is shown, toggles the whole GameObject, then
    /// the piece set for the type. Type 4 has no set here; the level-up pieces are switched by
    /// SetLvlUpVisible.
    /// </summary>
    private void SetVisible(bool visible, int type)
    {
        DarkUi.i.darkDepth = 21999;
        Tool.SetActiveSelf(gameObject, visible);
        switch (type)
        {
            case 1:
                WelcomeVisible(visible);
                break;
            case 2:
                AwardVisible(visible);
                break;
            case 3:
                FinishVisible(visible);
                break;
            case 4:
                break;
        }
    }

    private UnityEngine.GUIText txtMsg;
    private UnityEngine.GUIText txtTitle;
    private UnityEngine.GUIText txtRewardTxt;

    public UnityEngine.GUITexture btnOK;
    public UnityEngine.GUITexture btnClose;
    public UnityEngine.GUITexture btnOKDown;
    public UnityEngine.GUITexture btnCloseDown;

    private UnityEngine.GUITexture bgWTop;
    private UnityEngine.GUITexture bgWMid;
    private UnityEngine.GUITexture bgWBtm;

    private UnityEngine.GUITexture bgATop;
    private UnityEngine.GUITexture bgAMid;
    private UnityEngine.GUITexture bgABtm;

    /// <summary>
    /// Normal and pressed textures for the share button; MouseDown swaps in the pressed one and
    /// MouseUp restores the normal one.
    /// </summary>
    public Texture2D btnShare;
    public Texture2D btnShareDown;

    private GUITexture guiBtnShare;


    private GUIText m_btnOKText;
    private GUIText m_btnShareText;


    public Texture2D picLvlUpBgTop;
    public Texture2D picLvlUpBgMid;
    public Texture2D picLvlUpBgBtm;
    public Texture2D picLvlUpBgMidF;

    public Texture2D picLvlUpImg;

    private GUIText guiAwardTitle;
    private GUIText lvlUpTitle;
    private GUIText guiWelcomeTitle;

    private GUITexture lvlUpTop;
    private GUITexture lvlUpMid;
    private GUITexture lvlUpBtm;

    private GUITexture lvlUpMidFTop;
    private GUITexture lvlUpMidFBtm;

    private GUITexture lvlUpImg;
    private GUITexture lvlUpClose;
    private GUITexture lvlUpAnim1;

    private List<GUIText> textList;

    private bool isAct;
	
	
	

    /// <summary>
    /// Left x of the welcome and reward dialogs, set to 200 in Start; most x positions in those
    /// layouts are offsets from it.
    /// </summary>
    private float initX;
	
	private float freshTime = 0;

    private ResInfo btnCloseInfo;
    private ResInfo btnShareInfo;


    private ResInfo lvlUpBtmInfo;
    private ResInfo lvlUpMidInfo;
    private ResInfo lvlUpTopInfo;
    private ResInfo lvlUpMidFInfo;

    private ResInfo lvlUpTitleInfo;
    private ResInfo lvlUpImgInfo;

    private ResInfo picWelcomeTitleInfo;
    private ResInfo picAwardTitleInfo;

    /// <summary>
    /// True while a type 1–3 dialog is on screen. It is static so OpenUI and the instance see the
    /// same value, and it selects the task branch in ExecuteFunc and MouseUp.
    /// </summary>
    private static bool showTask;

    private TaskData nowTask;

    private GUIText lvlUpTxt;
    private GUIText lvlUpGrowupTxt;
    private GUIText lvlUpAnimTxt;
    private GUIText lvlUpAnimDesTxt;

    /// <summary>
    /// True while the level-up panel is on screen; AlertMsg queues tasks while it is set.
    /// </summary>
    private static bool levelUp;

    private int nowLevel;


    /// <summary>
    /// Builds every GUI element once, fixes its x where known and its depth, resets the flags, then
    /// shows the request that OpenUI left in pVals. The y positions are left to the layout methods,
    /// which run for each notice.
    /// </summary>
    public void Start()
    {
        initX = 200;

        const string closeKey = "Scene/ShopRes/Shop/Close";
        btnCloseInfo =  ResInfoMgr.i.GetPic(closeKey);
		
		
		const string shareKey = "Lang/b_share";
        btnShareInfo =  ResInfoMgr.i.GetPic(shareKey);

        const string lvlUpBtmKey = "Scene/SettleUI/TaskRes/award013";
        lvlUpBtmInfo =  ResInfoMgr.i.GetPic(lvlUpBtmKey);

        const string lvlUpMidKey = "Scene/SettleUI/TaskRes/award012";
        lvlUpMidInfo =  ResInfoMgr.i.GetPic(lvlUpMidKey);

        const string lvlUpTopKey = "Scene/SettleUI/TaskRes/award011";
        lvlUpTopInfo =  ResInfoMgr.i.GetPic(lvlUpTopKey);

        const string lvlUpMidFKey = "Scene/SettleUI/TaskRes/award014";
        lvlUpMidFInfo =  ResInfoMgr.i.GetPic(lvlUpMidFKey);

        const string lvlUpTitleKey = "Lang/zhuhe";
        lvlUpTitleInfo =  ResInfoMgr.i.GetPic(lvlUpTitleKey);

        const string lvlUpImgKey = "Scene/SettleUI/TaskRes/grow-up";
        lvlUpImgInfo =  ResInfoMgr.i.GetPic(lvlUpImgKey);

        const string picWelcomeTitleKey = "Lang/welcome_back";
        picWelcomeTitleInfo =  ResInfoMgr.i.GetPic(picWelcomeTitleKey);

        const string picAwardTitleKey = "Lang/jiangli";
        picAwardTitleInfo =  ResInfoMgr.i.GetPic(picAwardTitleKey);

        // The normal and pressed OK textures share one spot; MouseDown and MouseUp swap which one
        // is active.
        Tool.InitGuiTt(btnOK, initX + 180, 140, "Lang/b_ok");
        Tool.InitGuiTt(btnOKDown, initX + 180, 140, "Lang/b_ok");

        m_btnOKText = GameUtils.GetGUITextBtnMat(transform, "m_btnOKText", TextAnchor.MiddleCenter, initX + 180 + btnShareInfo.h / 2, 140 + btnShareInfo.v / 2, LocalLang.UITxtConst.BTNOK);
        m_btnShareText = GameUtils.GetGUITextBtnMat(transform, "m_btnOKText", TextAnchor.MiddleCenter, initX + lvlUpTopInfo.h / 2 + btnShareInfo.h / 2, btnShareInfo.v / 2, LocalLang.UITxtConst.BTNSHARE);
		
        // Welcome dialog background in three pieces. WPosi sets only their y values later and
        // stretches the middle piece to fit the text.
        bgWBtm = Tool.BldGuiTt(picLvlUpBgBtm, initX, 100, this, lvlUpBtmKey);
        bgWMid = Tool.BldGuiTt(picLvlUpBgMid, initX, lvlUpBtmInfo.v, this, lvlUpMidKey);
        bgWTop = Tool.BldGuiTt(picLvlUpBgTop, initX, 100, this, lvlUpTopKey);

       



        guiWelcomeTitle = GameUtils.GetGUITextBtnMat(transform, "lvlUpTitle", TextAnchor.MiddleCenter,
                                                                 initX + lvlUpTopInfo.h / 2,
                                                                 100 + picAwardTitleInfo.h / 2,
                                                                 LocalLang.UITxtConst.WELCOMEBACK);

        guiAwardTitle = GameUtils.GetGUITextBtnMat(transform, "lvlUpTitle", TextAnchor.MiddleCenter,
                                                                 initX + lvlUpTopInfo.h / 2,
                                                                 100 + picAwardTitleInfo.h / 2,
                                                                 LocalLang.UITxtConst.BTNGETBONUS);

        txtMsg = FontTool.GetGUITextTC(this, initX + lvlUpTopInfo.h / 2, lvlUpTopInfo.v + 10);
        txtTitle = FontTool.GetGUITextTC(this, initX + lvlUpTopInfo.h / 2, 640 - lvlUpTopInfo.v - 5);
        txtRewardTxt = FontTool.GetGUITextTC(this, initX + lvlUpTopInfo.h / 2, 640 - lvlUpTopInfo.v - 5 - 48);


        // The reward dialog gets its own copies of the same textures, so each dialog can be placed
        // without moving the other.
        bgABtm = Tool.BldGuiTt(picLvlUpBgBtm, initX, 100, this, lvlUpBtmKey);
        bgAMid = Tool.BldGuiTt(picLvlUpBgMid, initX, lvlUpBtmInfo.v, this, lvlUpMidKey);
        bgATop = Tool.BldGuiTt(picLvlUpBgTop, initX, 100, this, lvlUpTopKey);

        Tool.InitGuiTt(btnClose, closeKey);
        Tool.InitGuiTt(btnCloseDown, closeKey);

        Tool.GuiEH(btnClose, initX + lvlUpTopInfo.h - btnCloseInfo.h - 20);
        Tool.GuiEH(btnCloseDown, initX + lvlUpTopInfo.h - btnCloseInfo.h - 20);

        guiBtnShare = Tool.BldGuiTt(btnShare, initX + lvlUpTopInfo.h / 2, 0, this, shareKey);

        // Level-up pieces are created without positions; AlertLvlUp places all of them each time
        // it runs.
        lvlUpTop = Tool.BldGuiTt(picLvlUpBgTop, this, lvlUpTopKey);
        lvlUpMid = Tool.BldGuiTt(picLvlUpBgMid, this, lvlUpMidKey);
        lvlUpBtm = Tool.BldGuiTt(picLvlUpBgBtm, this, lvlUpBtmKey);

        lvlUpMidFTop = Tool.BldGuiTt(picLvlUpBgMidF, this, lvlUpMidFKey);
        lvlUpMidFBtm = Tool.BldGuiTt(picLvlUpBgMidF, this, lvlUpMidFKey);

        lvlUpTitle = GameUtils.GetGUITextBtnMat(transform, "lvlUpTitle", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.ZHUHENI);
        lvlUpImg = Tool.BldGuiTt(picLvlUpImg, this, lvlUpImgKey);

        lvlUpAnim1 = Tool.BldGuiTt(picLvlUpImg, this, lvlUpImgKey);

        // A separate copy of the close button for the level-up panel, so that MouseUp can tell a
        // level-up close (which also resets saveLevel) from a reward-dialog close.
        lvlUpClose = Tool.Inst<GUITexture>(btnClose);

        lvlUpTxt = FontTool.GetGUITextCC(this);
        lvlUpGrowupTxt = FontTool.GetGUITextCC(this);
		
        lvlUpAnimTxt = FontTool.GetGUITextTC(this);
        lvlUpAnimDesTxt = GameUtils.GetGUITextOrgMat(transform, "lvlUpAnimDesTxt", TextAnchor.MiddleCenter);

        // Every static piece shares Cons.taskDepth; the reward icons and labels created per notice
        // in APos use 22010 instead.
        Tool.DepthComp(Cons.taskDepth, 
            bgWMid, bgWBtm, bgWTop,
            bgABtm, bgAMid, bgATop, 
			 guiWelcomeTitle, guiAwardTitle,
            btnClose, btnCloseDown, btnOK, btnOKDown,
			m_btnOKText,
            txtMsg, txtTitle, txtRewardTxt,
            lvlUpTop, lvlUpBtm, lvlUpMid, lvlUpMidFTop, lvlUpMidFBtm, lvlUpTitle, lvlUpImg, lvlUpAnim1, lvlUpTxt, lvlUpGrowupTxt, lvlUpAnimTxt, lvlUpAnimDesTxt,
            lvlUpClose,guiBtnShare, m_btnShareText);

        textList = new List<GUIText>();
		
        // The flags are cleared before the first notice so it is not queued. IsAct = false hides
        // everything, so only the pieces the chosen layout turns on appear.
        levelUp = false;
        showTask = false;
        IsAct = false;

        // Same index layout as OpenUI's paramVals: type 4 reads the level and the share flag, any
        // other type reads a TaskData.
        if ((int)BaseUI.pVals[BaseUI.TASK_COM_UI][1] == 4)  
            AlertLvlUp((int)BaseUI.pVals[BaseUI.TASK_COM_UI][0],(bool)BaseUI.pVals[BaseUI.TASK_COM_UI][2]);

        else
            AlertMsg((TaskData)BaseUI.pVals[BaseUI.TASK_COM_UI][0], (int)BaseUI.pVals[BaseUI.TASK_COM_UI][1]);

        RemoveData(BaseUI.TASK_COM_UI);
    }

    /// <summary>
    /// If any dialog is up, the notice is queued and MouseUp replays it later in FIFO order.
    /// Otherwise it marks a task as showing, keeps nowTask for ExecuteFunc, plays the sound and
    /// lays out by type; other type values only set the flag and play the sound.
    /// </summary>
    public void AlertMsg(TaskData taskData, int type)
    {
        if (showTask || levelUp)
        {
            saveTaskDataList.Add(taskData);
            showTaskTypeList.Add(type);
            return;
        }


        showTask = true;

        nowTask = taskData;

        SoundManager.Instance.PlaySound("task", false);

        switch (type)
        {
            case 1:
                // The task text is filled with the player's name and broken into lines using 32 as
                // the line-length argument. The line count then sizes the dialog in WPosi.
                string welcomeStr = TaskManager.GetTaskContent(taskData.Id, new string[] { DataFactory.MyGameData.Name });
                string[] welcomes = Tool.BreakLines(welcomeStr, 32);
                string welcomeAll = Tool.Concat(welcomes);
                txtMsg.text = welcomeAll;
                WPosi(welcomes.Length);
                break;
            case 2:
                TaskProp taskProp = TaskManager.GetTask(taskData.Id);
                // No task definition for this Id: everything is hidden and no reward layout is
                // built.
                if (taskProp == null)
                {
                    IsAct = false;
                    return;
                }
				
                string itemStr = taskProp.item;
                // Items are a comma-separated list. An empty string leaves null, so APos counts no
                // item rows; "a,b" gives two rows of 128 each.
                string[] awardItems = null;
                if (!CommonUtils.IsEmpty(itemStr))
                {
                    awardItems = itemStr.Split(',');
                }

                APos(taskProp.Id,taskProp.name, awardItems, taskProp.RMB, taskProp.money, taskProp.exp, taskProp.rewardTxt);

                break;

            case 3:
                FPos(1);
                break;
            default:

                break;
        }
    }
	/// <summary>
	/// Level waiting to be shown or currently shown; 0 means none. MouseUp replays it after a task
	/// dialog when it is nonzero, and the level-up close and share paths reset it to 0.
	/// </summary>
	private static int saveLevel =0;
	private static bool shareLevel =false;
	
    /// <summary>
    /// Stores the level and share flag before the showTask check, so a level that arrives during a
    /// task dialog is kept and shown when that dialog closes. The panel is then built as a vertical
    /// stack of height luH centred on Cons.hGameV.
    /// </summary>
    public void AlertLvlUp(int level,bool share)
    {
        saveLevel = level;
        shareLevel= share;
      
        if(showTask){
		return;
		}
		
        levelUp = true;

		nowLevel = level;
		
        SetLvlUpVisible(true);

        const int sLenPerLine = 38;

        float posiMidX = Cons.hGameH;
        float posiMidY = Cons.hGameV;

        float lvlUpTopInfoX = posiMidX - lvlUpTopInfo.h / 2 - 5;
		
        float imgH = 0;

        float bllfH = 70;
        float bllfDesH = 0;

        // Milestone levels 10, 15, 20 and 25 add a 140-high image band and the growth text.
        if (level == 10 || level == 15 || level == 20 || level == 25)
        {
            imgH = 140;
        }

        string animName = null;
        BehavBaseData behavData = null;
        // A level with an entry in lvlBehavDict and a non-empty Img also gets a 190-high lower
        // band for the unlocked animation.
        if (BehavBase.lvlBehavDict.ContainsKey(level))
        {
            behavData = BehavBase.lvlBehavDict[level];
            animName = behavData.Img;
			 if (!CommonUtils.IsEmpty(animName))
            {
                bllfDesH = 190;
            }
        }

        // Total panel height. Example: level 10 with an animation gives 140 + 70 + 190 plus the v
        // values of the bottom piece, top piece and share button.
        float luH = imgH + bllfH + bllfDesH + (lvlUpBtmInfo.v + lvlUpTopInfo.v)+btnShareInfo.v;

        // Holds posiMidY + luH / 2. The top piece is placed at this minus its own v and the bottom
        // piece at this minus luH, so the stack spans luH around the middle.
        float dialogPosiBottomY = posiMidY + luH / 2;

		
        Tool.GuiEHV(lvlUpTop, lvlUpTopInfoX, dialogPosiBottomY-lvlUpTopInfo.v);
		
        // The middle piece starts just above the bottom piece and is stretched to fill whatever
        // the top and bottom pieces leave of luH.
        Tool.GuiEHV(lvlUpMid, lvlUpTopInfoX, dialogPosiBottomY - luH + lvlUpBtmInfo.v);
        Tool.GuiTtV(lvlUpMid, luH - lvlUpTopInfo.v - lvlUpBtmInfo.v);

		
        Tool.GuiEHV(lvlUpBtm, lvlUpTopInfoX, dialogPosiBottomY - luH);



		
		
		//分享
	
	  if (SwithPlat.IsShare())
        {
		// The share button is centred horizontally on the top piece, 15 below the top of the
		// bottom piece. It is shown only when the platform allows sharing and the caller passed
		// share = true.
		Tool.GuiEHV(guiBtnShare, lvlUpTopInfoX + lvlUpTopInfo.h / 2 - btnShareInfo.h / 2, dialogPosiBottomY - luH + lvlUpBtmInfo.v - 15);
		Tool.GuiEHV(m_btnShareText, lvlUpTopInfoX + lvlUpTopInfo.h / 2, dialogPosiBottomY - luH + lvlUpBtmInfo.v - 15 + btnShareInfo.v/2);
		Tool.ActComp(share, guiBtnShare,m_btnShareText);}
		else
		Tool.ActComp(false,guiBtnShare,m_btnShareText);
		
		
        // Upper filler band of height bllfH just under the top piece; lvlUpTxt is centred in it.
        Tool.GuiEHV(lvlUpMidFTop, Cons.hGameH - lvlUpMidFInfo.h / 2, dialogPosiBottomY - lvlUpTopInfo.v - bllfH);
        Tool.GuiTtV(lvlUpMidFTop, bllfH);


        Tool.GuiEHV(lvlUpMidFBtm, Cons.hGameH - lvlUpMidFInfo.h / 2, dialogPosiBottomY - luH + lvlUpBtmInfo.v+btnShareInfo.v);
        Tool.GuiTtV(lvlUpMidFBtm, bllfDesH);

        Tool.GuiEHV(lvlUpTitle, posiMidX, dialogPosiBottomY-lvlUpTopInfo.v/2+20);





        Tool.GuiEHV(lvlUpTxt, posiMidX, dialogPosiBottomY - lvlUpTopInfo.v - bllfH / 2);

        // Level text, for example the prefix followed by 12.
        lvlUpTxt.text = LocalLang.TaskConst.LVL_UP_TXT + level;

        

        if ( level == 10 || level == 15 || level == 20 || level == 25)
        {
            Tool.GuiEHV(lvlUpGrowupTxt, posiMidX, dialogPosiBottomY - lvlUpTopInfo.v - bllfH - 20);
            lvlUpGrowupTxt.text = LocalLang.TaskConst.LVL_UP_GROWUP_TXT;

            // The image sits under the filler band, imgH below it with a 10 margin.
            Tool.GuiEHV(lvlUpImg, posiMidX - lvlUpImgInfo.h / 2, dialogPosiBottomY - lvlUpTopInfo.v - bllfH - imgH - 10);

            if (!CommonUtils.IsEmpty(animName))
            {
                Tool.GuiEHV(lvlUpMidFBtm, Cons.hGameH - lvlUpMidFInfo.h / 2, dialogPosiBottomY - luH + lvlUpBtmInfo.v+btnShareInfo.v);
                Tool.GuiTtV(lvlUpMidFBtm, bllfDesH);
            }

        }
        else
        {
            // Non-milestone levels hide the image, the growth text and the lower band that
            // SetLvlUpVisible had just turned on.
            Tool.SetActiveSelf(lvlUpImg.gameObject, false);
            Tool.SetActiveSelf(lvlUpGrowupTxt.gameObject, false);
            Tool.SetActiveSelf(lvlUpMidFBtm.gameObject, false);

        }
		
        if (!CommonUtils.IsEmpty(animName))
        {
            Tool.GuiEHV(lvlUpAnimTxt, posiMidX, dialogPosiBottomY - luH + lvlUpBtmInfo.v + bllfDesH - 8+btnShareInfo.v);

            // The animation caption is wrapped using 38 as the line-length argument. Each line
            // beyond the first moves the image and description 30 lower.
            string[] animNames = Tool.BreakLines(LocalLang.TaskConst.LVL_UP_ANIM_TXT, sLenPerLine);
            lvlUpAnimTxt.text = Tool.Concat(animNames);

            // The texture is loaded per level from "ui/lvlup/" plus the behaviour's Img name.
            lvlUpAnim1.texture = Store.i.GetRes<Texture>("ui/lvlup/" + animName);

            Tool.GuiEHV(lvlUpAnim1, posiMidX - (lvlUpMidFInfo.h / 4) - (lvlUpImgInfo.h / 2), dialogPosiBottomY - luH + lvlUpBtmInfo.v + 40 +btnShareInfo.v-5 - 30 * (animNames.Length - 1));
            Tool.GuiEHV(lvlUpAnimDesTxt, posiMidX + (lvlUpMidFInfo.h / 4), dialogPosiBottomY - luH + lvlUpBtmInfo.v + 40 +btnShareInfo.v-5 - 30 * (animNames.Length - 1) + (lvlUpImgInfo.v / 2));

            string[] animDesName = Tool.BreakLines(behavData.Des, 20);
            lvlUpAnimDesTxt.text = Tool.Concat(animDesName);

            // The lower band grows by 30 for each caption and description line beyond one each and
            // moves down by the same amount. Example: 2 caption lines and 3 description lines make
            // it 90 taller.
            Tool.GuiEHV(lvlUpMidFBtm, Cons.hGameH - lvlUpMidFInfo.h / 2, dialogPosiBottomY - luH + lvlUpBtmInfo.v + btnShareInfo.v - 30 * (animNames.Length + animDesName.Length - 2));
            Tool.GuiTtV(lvlUpMidFBtm, bllfDesH + 30 * (animNames.Length + animDesName.Length - 2));
        }
        else
        {
            // Without an animation, all of its pieces and the lower band are hidden.
            Tool.SetActiveSelf(lvlUpAnim1.gameObject, false);
            Tool.SetActiveSelf(lvlUpMidFBtm.gameObject, false);
            Tool.SetActiveSelf(lvlUpAnimTxt.gameObject, false);
            Tool.SetActiveSelf(lvlUpAnimDesTxt.gameObject, false);
        }


        
        // Close button at the upper-right corner of the top piece, 10 below the panel's upper
        // edge.
        Tool.GuiEHV(lvlUpClose, lvlUpTopInfoX + lvlUpTopInfo.h - btnCloseInfo.h, dialogPosiBottomY - btnCloseInfo.v - 10);



        
        
    }

    private void SetLvlUpVisible(bool visible)
    {

        Tool.SetActiveSelf(lvlUpTop.gameObject, visible);
        Tool.SetActiveSelf(lvlUpMid.gameObject, visible);
        Tool.SetActiveSelf(lvlUpBtm.gameObject, visible);

        Tool.SetActiveSelf(lvlUpMidFTop.gameObject, visible);
        Tool.SetActiveSelf(lvlUpMidFBtm.gameObject, visible);

        Tool.SetActiveSelf(lvlUpImg.gameObject, visible);
        Tool.SetActiveSelf(lvlUpTxt.gameObject, visible);
        Tool.SetActiveSelf(lvlUpGrowupTxt.gameObject, visible);
        Tool.SetActiveSelf(lvlUpAnimTxt.gameObject, visible);
        Tool.SetActiveSelf(lvlUpTitle.gameObject, visible);
        Tool.SetActiveSelf(lvlUpClose.gameObject, visible);
        Tool.SetActiveSelf(lvlUpAnim1.gameObject, visible);
        Tool.SetActiveSelf(lvlUpAnimDesTxt.gameObject, visible);
    }

    /// <summary>
    /// The height is 24 per text line plus the share button's v plus a 20 margin. Example: 3 lines
    /// give 72 + v + 20. Each piece is placed relative to Cons.hGameV from that height.
    /// </summary>
    private void WPosi(int len)
    {
        const float disPerLine = 24;
        float posiMidY = Cons.hGameV;

        float welcomeH = disPerLine * len+btnShareInfo.v+20;


        Tool.GuiEV(bgWMid, posiMidY - welcomeH / 2);

        float welcomeBottom = posiMidY - lvlUpBtmInfo.v - welcomeH / 2;
        Tool.GuiEV(bgWBtm, welcomeBottom);

        Tool.GuiEV(bgWTop, posiMidY + welcomeH / 2);

        Tool.GuiEV(guiWelcomeTitle, posiMidY + welcomeH / 2 + 5 + picWelcomeTitleInfo.v / 2);
        Tool.GuiEV(txtMsg, posiMidY + welcomeH / 2-10);

        // The OK button and its label sit directly on top of the bottom piece.
        Tool.GuiEV(btnOK, welcomeBottom + lvlUpBtmInfo.v);
        Tool.GuiEV(m_btnOKText, welcomeBottom + lvlUpBtmInfo.v+btnShareInfo.v/2);
        Tool.GuiEV(btnOKDown, welcomeBottom + lvlUpBtmInfo.v);
        // The middle piece is stretched after it is placed.
        Tool.GuiTtV(bgWMid, welcomeH + btnShareInfo.v +20);
        SetVisible(true, 1);
    }

    private void WelcomeVisible(bool visible)
    {
        Tool.SetActiveSelf(bgWBtm.gameObject, visible);
        Tool.SetActiveSelf(bgWMid.gameObject, visible);
        Tool.SetActiveSelf(bgWTop.gameObject, visible);
        Tool.SetActiveSelf(txtMsg.gameObject, visible);
        Tool.SetActiveSelf(btnOK.gameObject, visible);
        Tool.SetActiveSelf(m_btnOKText.gameObject, visible);
        // The pressed OK texture stays hidden until MouseDown shows it.
        Tool.SetActiveSelf(btnOKDown.gameObject, false);

        Tool.SetActiveSelf(guiWelcomeTitle.gameObject, visible);
    }

    /// <summary>
    /// Counts the rows first: one for each positive rmb, money or exp value, two fixed rows, one
    /// per wrapped reward-text line, and 128 for each item. It then sizes the dialog, places the
    /// pieces and creates per-item icons and labels.
    /// </summary>
    private void APos(string id,string titile, string[] items, int rmb, int money, int exp, string rewardTxt)
    {
        int handleLen = 0;
        int itemLen = 0;
        if (items != null)
        {
            itemLen = items.Length;
        }

        if (rmb > 0)
        {
            handleLen++;
        }
        if (money > 0)
        {
            handleLen++;
        }
        if (exp > 0)
        {
            handleLen++;
        }

        int rewardTxtLen = 0;
        if (!CommonUtils.IsEmpty(rewardTxt))
        {
            string[] rewardTxts = Tool.BreakLines(rewardTxt, 32);
            rewardTxtLen = rewardTxts.Length;
            txtRewardTxt.text = Tool.Concat(rewardTxts);
        }
        else
        {
            txtRewardTxt.text = string.Empty;
        }



        float perLineHeight = 30;
        const float itemLineHeight = 128;
        float posiMidY = Cons.hGameV;

        // Example: rmb and exp positive, no reward text and one item give 30 * lvlUpMidInfo.v * 4
        // + 128.
        float dialogMidHeight = perLineHeight * lvlUpMidInfo.v * (handleLen + 2 + rewardTxtLen) + itemLen * itemLineHeight;

        // Shifts the whole stack by half the difference between the top and bottom piece heights.
        float dialogDisY = (lvlUpTopInfo.v - lvlUpBtmInfo.v) / 2;

        float dialogPosiBottomY = posiMidY - lvlUpBtmInfo.v - dialogMidHeight / 2 - dialogDisY;


		
		
		//分享
	
	   if (SwithPlat.IsShare())
        {
            // Only task "10017" gets the share button. Its height is added to the middle section
            // and the bottom position is recomputed, so the button fits above the bottom piece.
            if (id == "10017")
            {
				
				dialogMidHeight += btnShareInfo.v;
			   dialogPosiBottomY = posiMidY - lvlUpBtmInfo.v - dialogMidHeight / 2 - dialogDisY;
				
				
                Tool.ActComp(true, guiBtnShare,m_btnShareText);
                Tool.GuiEHV(guiBtnShare, initX + lvlUpTopInfo.h / 2 - btnShareInfo.h / 2, dialogPosiBottomY + lvlUpBtmInfo.v);
                Tool.GuiEHV(m_btnShareText, initX + lvlUpTopInfo.h / 2, dialogPosiBottomY + lvlUpBtmInfo.v+btnShareInfo.v/2);

            }
            else
                Tool.ActComp(false,guiBtnShare,m_btnShareText);
        }
        else
            Tool.ActComp(false,guiBtnShare,m_btnShareText);
		
		
        Tool.GuiEV(bgAMid, posiMidY - dialogMidHeight / 2 - dialogDisY);
        Tool.GuiEV(bgABtm, dialogPosiBottomY);
        Tool.GuiEV(bgATop, posiMidY + dialogMidHeight / 2 - dialogDisY);
        Tool.GuiEV(guiAwardTitle, posiMidY + dialogMidHeight / 2 - dialogDisY + 5 + picAwardTitleInfo.v / 2);

        Tool.GuiEV(btnClose, posiMidY + dialogMidHeight / 2 + lvlUpTopInfo.v - btnCloseInfo.v - dialogDisY-38);
        Tool.GuiEV(btnCloseDown, posiMidY + dialogMidHeight / 2 + lvlUpTopInfo.v - btnCloseInfo.v - dialogDisY-38);
        



        

        Tool.GuiTtV(bgAMid, dialogMidHeight);
        txtTitle.text = LocalLang.CommConst.TASK_COMPLETE_PREFIX + ": " + titile;
        Tool.GuiEV(txtTitle, posiMidY + dialogMidHeight / 2 - dialogDisY);


        Tool.GuiEV(txtRewardTxt, posiMidY + dialogMidHeight / 2 - perLineHeight - dialogDisY);
		

        // Item rows start below the wrapped reward text, 30 per line.
        float rewardYPosiTop = rewardTxtLen * perLineHeight;


        int i = 0;

        if (items != null)
        {
            foreach (string item in items)
            {
                // Each item gets an icon from Store at initX + 70 and a name label at initX + 240,
                // one 128 row apart. Icons go to ItemManager and labels to textList, so GCText can
                // destroy the labels later.
                GUITexture t = Store.i.GetIcon(item, initX + 70, posiMidY + dialogMidHeight / 2 - (i + 1) * itemLineHeight - perLineHeight - rewardYPosiTop - dialogDisY + 10, Global.i.itemTier);
                Tool.DepthComp(22010, t);
                GUIText gt = FontTool.GetGUITextTL(this, initX + 240, posiMidY + dialogMidHeight / 2 - i * itemLineHeight - 20 - perLineHeight - rewardYPosiTop - dialogDisY, ItemMgr.i[item].name);
                Tool.DepthComp(22010, gt);
                ItemManager.AddAwardPic(t);
                textList.Add(gt);
                i++;
            }
        }

        // Currency lines use a 32 spacing, while dialogMidHeight above was computed with 30.
        perLineHeight += 2;

        // Starts at 1 so the first currency line sits one line below the last item row. Each
        // positive value takes the next line in the fixed order rmb, money, exp.
        int len = 1;


        if (rmb > 0)
        {
            GUIText gt = FontTool.GetGUITextTL(this, initX + 70, posiMidY + dialogMidHeight / 2 - i * itemLineHeight - len * perLineHeight - rewardYPosiTop - dialogDisY, LocalLang.CommConst.STR_BONE + ": " + rmb);
            Tool.DepthComp(22010, gt);
            len++;
            textList.Add(gt);
        }
        if (money > 0)
        {
            GUIText gt = FontTool.GetGUITextTL(this, initX + 70, posiMidY + dialogMidHeight / 2 - i * itemLineHeight - len * perLineHeight - rewardYPosiTop - dialogDisY, LocalLang.CommConst.STR_MONEY + ": " + money);
            Tool.DepthComp(22010, gt);
            len++;
            textList.Add(gt);
        }
        if (exp > 0)
        {
            GUIText gt = FontTool.GetGUITextTL(this, initX + 70, posiMidY + dialogMidHeight / 2 - i * itemLineHeight - len * perLineHeight - rewardYPosiTop - dialogDisY, LocalLang.CommConst.STR_EXP + ": " + exp);
            Tool.DepthComp(22010, gt);
            len++;
            textList.Add(gt);
        }

        SetVisible(true, 2);
    }

    private void AwardVisible(bool visible)
    {
        Tool.SetActiveSelf(bgABtm.gameObject, visible);
        Tool.SetActiveSelf(bgAMid.gameObject, visible);
        Tool.SetActiveSelf(bgATop.gameObject, visible);
        Tool.SetActiveSelf(txtTitle.gameObject, visible);
        Tool.SetActiveSelf(txtRewardTxt.gameObject, visible);
        Tool.SetActiveSelf(btnClose.gameObject, visible);
        Tool.SetActiveSelf(btnCloseDown.gameObject, false);

        Tool.SetActiveSelf(guiAwardTitle.gameObject, visible);
    }

    /// <summary>
    /// Ignores len; type 3 only turns the GameObject on through SetVisible, and FinishVisible does
    /// nothing.
    /// </summary>
    private void FPos(int len)
    {
        SetVisible(true, 3);
    }


    private void FinishVisible(bool visible) { }

    /// <summary>
    /// Gives press feedback only, by swapping in the pressed textures; the real action happens in
    /// MouseUp.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        if (guiE == btnOK || guiE == m_btnOKText)
        {
            Tool.ActComp(true, btnOKDown);
            Tool.ActComp(false, btnOK);
        }
        else if (guiE == btnClose)
        {
            Tool.ActComp(true, btnCloseDown);
            Tool.ActComp(false, btnClose);
        }
		
		else if(guiE == guiBtnShare||guiE==m_btnShareText){
		
		guiBtnShare.texture = btnShareDown;
		
		}
    }

    /// <summary>
    /// When a task is showing, runs and removes the callback stored under nowTask.Id, then clears
    /// the reward labels. Otherwise, during a level-up, runs and removes the callback under
    /// nowLevel. A missing entry means nothing runs, and each callback runs at most once.
    /// </summary>
    private void ExecuteFunc()
    {
        if (showTask)
        {
            if (nowTask != null && funcDict.ContainsKey(nowTask.Id))
            {
                funcDict[nowTask.Id](okParamDict[nowTask.Id]);
                funcDict.Remove(nowTask.Id);
                okParamDict.Remove(nowTask.Id);
                GCText();
            }
        }
        else if (levelUp && funcDict.ContainsKey(nowLevel.ToString()))
        {
            funcDict[nowLevel.ToString()](okParamDict[nowLevel.ToString()]);
            funcDict.Remove(nowLevel.ToString());
            okParamDict.Remove(nowLevel.ToString());
        }
    }

    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {

        // OK and reward close: restore the unpressed texture, hide, run the callback, then clear
        // both flags before replaying. AlertMsg would re-queue the next notice if showTask were
        // still set. A queued task is shown before a pending level.
        if (guiE == btnOK || guiE == btnClose || guiE == m_btnOKText)
        {
            if (guiE == btnClose)
            {
                Tool.ActComp(true, btnClose);
                Tool.ActComp(false, btnCloseDown);
            }
            else
            {
                Tool.ActComp(true, btnOK);
                Tool.ActComp(false, btnOKDown);
            }
            IsAct = false;
            ExecuteFunc();

			levelUp = false;
            showTask = false;

            if (saveTaskDataList.Count > 0)
            {
                AlertMsg(saveTaskDataList[0], showTaskTypeList[0]);
                saveTaskDataList.RemoveAt(0);
                showTaskTypeList.RemoveAt(0);
            }
			else if (saveLevel !=0)
			{
				AlertLvlUp(saveLevel,shareLevel);
			
			}
            return;
        }
		
		
			  
			  
			
					// Level-up close: the callback and the level message run with the current
					// saveLevel, and then it is reset to 0 so the level is not shown again.
					if (guiE == lvlUpClose)
					{
						ExecuteFunc();
	                     ShowMsg(saveLevel);//升级特殊提示
						levelUp = false;
                        saveLevel = 0;
						
						IsAct = false;
						showTask = false;
						
						if (saveTaskDataList.Count > 0)
			            {
			                AlertMsg(saveTaskDataList[0], showTaskTypeList[0]);
			                saveTaskDataList.RemoveAt(0);
			                showTaskTypeList.RemoveAt(0);
			            }
					}else if(guiE == guiBtnShare|| guiE==m_btnShareText)
					{
			guiBtnShare.texture = btnShare;
			
			// Share during a task dialog publishes the named feed with the user's nickname, then
			// closes the same way as OK.
			if(showTask)
			{
				
				IPlatform.IPlat.PublishFeed("guide_end",new string[]{DataFactory.MyUserData.NickName});
				
				IsAct = false;
				
				ExecuteFunc();
				
				levelUp = false;
				showTask = false;
				
			if (saveTaskDataList.Count > 0)
            {
                AlertMsg(saveTaskDataList[0], showTaskTypeList[0]);
                saveTaskDataList.RemoveAt(0);
                showTaskTypeList.RemoveAt(0);
            }
			else if (saveLevel !=0)
			{
				AlertLvlUp(saveLevel,shareLevel);
			
			}
			}
			else
			{
				
				// Share on a level-up: from level 9 up it reads the level's stored parameter as
				// GameData and publishes a feed that depends on the level kind. On the OPPO
				// platform it also sets the top rank, then shows the level message. The callback,
				// reset and queue replay follow for every level.
				if(saveLevel >=9 ){
				
				GameData data = (GameData)okParamDict[saveLevel.ToString()];
				
			 if (saveLevel == 10 || saveLevel == 15 || saveLevel == 20 || saveLevel == 25)
        {
			IPlatform.IPlat.PublishFeed("dog_growup", new string[]{data.Name});
			
        }
        else if (BehavBase.lvlBehavDict.ContainsKey(saveLevel))
        {
			IPlatform.IPlat.PublishFeed("active_unlock", new string[]{data.Name,saveLevel.ToString()});
			
        }
		
		
		
			if(SwithPlat.IsOPPO()){
				(IPlatform.IPlat as AndroidOppoPlatform).SetTopRank(saveLevel);}
					 
			
				ShowMsg(saveLevel);//升级特殊提示
				}
				ExecuteFunc();
				
				saveLevel = 0;
				levelUp = false;
		
				IsAct = false;
				
				showTask = false;
				
			if (saveTaskDataList.Count > 0)
            {
                AlertMsg(saveTaskDataList[0], showTaskTypeList[0]);
                saveTaskDataList.RemoveAt(0);
                showTaskTypeList.RemoveAt(0);
            }
	
		
			}

	}
	}
	
	
	
	
	/// <summary>
	/// Shows a confirm message for levels 10, 15, 18 and 25 only; any other level shows nothing.
	/// </summary>
	private void ShowMsg(int lvl)
	{
		if(lvl==10)
		{
			MsgConfirmUI.i.Alert("10111");
		}
		else if(lvl==15)
		{
			MsgConfirmUI.i.Alert("10112");
		}
		else if(lvl==18)
		{
			MsgConfirmUI.i.Alert("10113");
		}	
		else if(lvl==25)
		{
			MsgConfirmUI.i.Alert("10114");
		}
	}

    /// <summary>
    /// Destroys the reward labels created by APos, from the end of the list, and clears the list so
    /// the next reward dialog starts empty. It then plays the award effect for the icons that APos
    /// registered.
    /// </summary>
    private void GCText()
    {
        for (int i = textList.Count - 1; i >= 0; i--)
        {
            Tool.Destroy(textList[i]);
        }
		
        textList.Clear();		
		ItemManager.PlayAwardEffect();
    }
}
