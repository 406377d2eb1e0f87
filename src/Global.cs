/*
 * Keeps one persistent game-wide object that sets up platform, fonts and managers at launch, pumps
 * several managers every frame, and switches which camera and scene location are active. Awake
 * stores the instance in the static field i and keeps it across scene loads; Start then builds the
 * item maps and mouse tables and activates the preparation camera through the actCamera setter,
 * which leaves the old location and enters the new one. Mouse input goes to handler components
 * found on nearby ancestors and is remembered per pressed object until release. Item id helpers
 * split numeric ids into type and sub fields and map them to bag and shop tab indices. Logout
 * commits data, clears the managers and destroys this object before reloading. KvList is the small
 * ordered pair list behind the mouse tables.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class Global : MonoBehaviour
{
    //当前游戏的状态
    public GameType m_gameType = GameType.ENUM_NONE;
    /// <summary>
    /// Set once in Start from the screen size and shared statically.
    /// </summary>
    public static ScrnRatio scrnRatio;
    public Transform dogTier;
    public Transform itemTier;
    public Transform tempTier;
    public Transform cam;
    public Font bFont;
    public Font sFont;
    [HideInInspector]
    public Font nFont;
    public Material nFontMat;
    public Material nFontWhiteMat;
    public TextAsset fanLut;
    public Material fontGrayMat;
    public Material fontOrgMat;
    public Color orgColor;
    public Font font;
    public Font btnFont;
    public Material btnMat;
    public Material fontWhiteMat;
    public Matrix4x4 guiMatrix;
    public bool isSetGuiMatrix;
    public BaseCam actBaseCam;
    public GUILayer actGuiLayer;

    // seperate pick and shop item type define.
    public static Dictionary<int, int> itemTypeMap;
    public static Dictionary<int, int> shopItemTypeMap;
    /// <summary>
    /// Inverse of itemTypeMap for tab positions 0 to 5, read by ItemIdx2Type; for example, index 2
    /// gives SHOP_FOOD. Medicine has no slot here.
    /// </summary>
    public int[] itemTypes;
    /// <summary>
    /// Current scene location. The actCamera setter reads it to decide what to leave, then rewrites
    /// it from the new camera.
    /// </summary>
    public Locale loc;
    public bool IsMyRoom;
    public bool isInitGame;
    public bool isEnterGame;
    public bool isDay;
    /// <summary>
    /// When true, the next actCamera assignment runs the full leave and enter sequence even if the
    /// camera is unchanged. The setter clears it.
    /// </summary>
    public bool isForceCam;
    /// <summary>
    /// Remembers which MouseUi handler took each pressed GUI element, from mouse-down until
    /// mouse-up; mouseGos does the same for world objects.
    /// </summary>
    public KvList<GUIElement, MouseUi> mouseUis;
    public KvList<Transform, MouseGo> mouseGos;
    /// <summary>
    /// Time.time of the last day/night check. Starting at negative infinity makes the first check
    /// run at once.
    /// </summary>
    public float prevDressTime;
    public float prevMemoryUpTime;
    public float fixDTime;
    public int fixTick;
    public static Global i = null;
    public Shader shader;
    public bool   ignoreOnline;
    public bool loadAll;

    private Transform _actCam;
    public Transform actCamera
    {
        get { return _actCam; }
        // Leaves the location recorded in loc before switching, so loc still names the old place
        // during the first switch statement.
        set
        {
            if (!isForceCam && (_actCam == value))
                return;
            isForceCam = false;
            switch (loc)
            {
                case Locale.Prep:
                    LeavePrep();
                    break;
                case Locale.Room:
                    House.i.LeaveRoom();
                    break;
                case Locale.Yard:
                    House.i.LeaveYard();
                    break;
                case Locale.Park:
                case Locale.Buty:
                    Park.i.Leave();
                    break;
                case Locale.AuctionStreet:
                    AuctionStreetScene.i.Leave();
                    break;
                case Locale.Sport:
                    Sport.i.Leave();
                    break;
                case Locale.AuctionHouse:
                    AuctionHouseScene.i.LeaveHouse();
                    break;
            }
            // The old camera's BaseCam is switched off here because actBaseCam still points at it;
            // it is reassigned to the new camera just below.
            if (_actCam != null)
            {
                Tool.SetActiveSelf(_actCam.gameObject, false);
                actBaseCam.srcAct = false;
            }
            _actCam = value;
            // value must carry a BaseCam component, since srcAct and Init are called on it right
            // away.
            actGuiLayer = value.GetComponent<GUILayer>();
            actBaseCam = value.GetComponent<BaseCam>();
            Tool.SetActiveSelf(value.gameObject, true);
            actBaseCam.srcAct = true;
            actBaseCam.Init();
            // Works out the new location by matching value against each scene's camera. When none
            // matches, loc keeps its old value. Park and auction street supply their own loc
            // value.
            if (cam == value)
                loc = Locale.Prep;
            else if (House.i != null && House.i.yardCam == value)
                loc = Locale.Yard;
            else if (House.i != null && House.i.roomCam == value)
                loc = Locale.Room;
            else if (Park.i != null && Park.i.cam == value)
                loc = Park.loc;
            else if (AuctionStreetScene.i != null && AuctionStreetScene.i.cam == value)
                loc = AuctionStreetScene.loc;
            else if (Sport.i != null && Sport.i.cam == value)
                loc = Locale.Sport;
            else if (AuctionHouseScene.i != null && AuctionHouseScene.i.cam == value)
                loc = Locale.AuctionHouse;
            else if (FresbeeMgr.i != null && FresbeeMgr.i.m_camera == value)
                loc = Locale.Game;

            // Only the room and yard get an explicit enter call here; other locations get nothing.
            switch (loc)
            {
                case Locale.Room:
                    House.i.EnterRoom();
                    break;
                case Locale.Yard:
                    House.i.EnterYard();
                    break;
            }
        }
    }

    /// <summary>
    /// Order matters: the singleton is set first, then XML is pre-parsed and Native.Awake runs
    /// before SysSetting, which reads Native.i's log, profile and path settings.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
        i = this;
        if (!Application.isEditor)
        {
        }
        Tool.MarkSysInfo();
        Debug.Log("[Global.Awake] Launch application.");
        Debug.Log("[Global.Awake] Streamed bytes: " + Application.streamedBytes / 1024f / 1024f);
        if (!Application.isEditor)
        {
        }
        LoadMgr.i.PreParseXml();
        if (!Application.isEditor)
        {
        }
        Native.i.Awake();
        if (Application.isEditor)
        {
        }
        SysSetting();
        if (DarkUi.i != null)
            DarkUi.i.Awake();
        if (NewDarkUI.i!= null)
            NewDarkUI.i.Awake();
        ignoreOnline = false;
    }

    void Start()
    {
        // isInitGame stays true until EnterScene clears it. While it is set, UpdDress and Undraw
        // do nothing.
        isInitGame = true;
        IsMyRoom = true;
        isDay = true;
        prevDressTime = float.NegativeInfinity;
        shader = Shader.Find ("Unlit/Texture");
        // Exact 5:3 screens get H5V3; for example, 800x480 gives 2400 == 2400. Any other shape,
        // such as 960x640, falls back to H3V2.
        if(3 * Screen.width == 5 * Screen.height)
        {
            scrnRatio = ScrnRatio.H5V3;
        }
        else
        {
            scrnRatio = ScrnRatio.H3V2;
        }
        fixDTime = Time.fixedDeltaTime;
        // The fixed step in DateTime ticks. For example, 0.02 s gives 200000.
        fixTick = (int)(Cons.secTick * fixDTime);
        mouseUis = new KvList<GUIElement, MouseUi>();
        mouseGos = new KvList<Transform, MouseGo>();

        // InitMap must run before any ItemType2Idx or ShopItemType2Idx call, because those read
        // the static dictionaries it builds.
        InitMap();
        itemTypes = new int[] 
        { 
            (int) Cons.ItemType.SHOP_ACTION
            , (int) Cons.ItemType.SHOP_CLOTH
            , (int) Cons.ItemType.SHOP_FOOD
            , (int) Cons.ItemType.SHOP_WARE
            , (int) Cons.ItemType.SHOP_TOY
            , (int) Cons.ItemType.SHOP_OUTDOOR
        };
        BeanFactory.Start();
        NoticeUi.i._Start();
        Constants.Start();
        Native.i.Start();

        // Assigning the preparation camera runs the full setter, which activates it and sets loc
        // to Prep.
        actCamera = cam;
        SoundManager.Instance.PlayMusic();
        LoginUi.bindEnd = false;
    }

    /// <summary>
    /// Builds both dictionaries anew, so calling it again replaces them rather than failing on
    /// repeated Add calls.
    /// </summary>
    public static void InitMap()
    {
        itemTypeMap = new Dictionary<int, int>();
        // Pick tab indices: action and outdoor share index 0, and no type maps to 5. ItemType2Idx
        // throws KeyNotFoundException for any type not listed.
        itemTypeMap.Add((int)Cons.ItemType.SHOP_ACTION, 0);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_CLOTH, 1);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_FOOD, 2);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_WARE, 3);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_TOY, 4);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_OUTDOOR, 0);
        itemTypeMap.Add((int)Cons.ItemType.SHOP_MEDICINE, 6);

        shopItemTypeMap = new Dictionary<int, int>();
        // Shop tab indices: action and cloth share index 0.
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_ACTION, 0);
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_CLOTH, 0);
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_FOOD, 1);
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_WARE, 2); // the archive condition process will change this to 3.
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_TOY, 4);
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_OUTDOOR, 5);
        shopItemTypeMap.Add((int)Cons.ItemType.SHOP_MEDICINE, 6);
    }

    /// <summary>
    /// Per-frame pump. Request timeouts are checked before the HTTP manager updates, and the queued
    /// hint is shown last.
    /// </summary>
    void Update ()
    {
        HTTPBase.CheckTimeOut();
        Character.i.Update();
        Poller.i.Update();
        GameUtils.Update();
        HTTPClientManager.i.Update();
        Native.i.Update();
        UpdDress();
        UpdMemoryUp();

        CheckAndHint();
    }
    
    void OnApplicationQuit()
    {
        // On quit, ItemManager.preShitDate is written to player prefs so it is kept after the
        // application closes.
        MoneyManager.Instance.Exit();
        Tool.SetPrefs("shit", ItemManager.preShitDate);
        Debuger.Exit();
        CacheMng.LogoutGC();
    }

    void SysSetting()
    {
        // Only debug builds touch the log callback. Registering null first clears any earlier
        // handler; HandleLog is then attached only when Native.i.isLog is set.
        if(Debug.isDebugBuild)
        {
            Application.RegisterLogCallback(null);
            if(Native.i.isLog)
                Application.RegisterLogCallback(HandleLog);
            if(Native.i.isProfile)
            {
                Profiler.logFile = Native.i.rwPath + "Profile.yxlog";
                Profiler.enabled = true;
            }
        }
        else
        {

        }
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // Both font and nFont become bFont, and the gray, orange and nFont materials reuse its
        // texture. fontGrayMat, fontOrgMat, nFontMat and fanLut must therefore be assigned before
        // Awake runs.
        font = bFont;
        nFont = bFont;
        fontWhiteMat = font.material;
        fontGrayMat.mainTexture = fontWhiteMat.mainTexture;
        fontOrgMat.mainTexture = fontWhiteMat.mainTexture;
        nFontMat.mainTexture = bFont.material.mainTexture;
        SwithPlat.InitFanLut(fanLut.text);
        String deviceInfo = Tool.SysInfo();
        Debug.Log("[Global.SysSetting]\n\nLaunch application.\n\n" + deviceInfo);
    }

    void HandleLog(string log, string trace, LogType type)
    {
        // Any type other than a plain log, such as warnings, errors, asserts and exceptions, gets
        // its stack trace appended before writing.
        if(type != LogType.Log)
        {
            log = log + "\n\n" + trace;
        }
        Debuger.WriteLog(type, log);
    }

    /// <summary>
    /// Parses the bag and requests tasks first, then branches. A game-data type of 0 starts
    /// adoption and speeds up loading; anything else goes to Checker.AdoptOk. In debug builds with
    /// Constants.isReAdopt, the type is forced to 0 to repeat adoption.
    /// </summary>
    public void AdoptDog()
    {
        BagMgr.i.ParseData(DataFactory.MyUserId);
        TaskManager.SendTaskGetMsg();
        if(Debug.isDebugBuild && Constants.isReAdopt)
        {
            DataFactory.MyGameData.type = 0;
        }
        if(DataFactory.MyGameData.type == 0)
        {
            Adopt.Act();
            LoadUi.i.GoFastest();
        }
        else
        {
            Checker.i.AdoptOk();
        }
    }

    public void LoadScene()
    {
        Native.i.LoadLv("ResRef");
    }

    /// <summary>
    /// EnterGame runs from here only when no LoadUi exists. Otherwise it waits for Undraw, which is
    /// ignored until isInitGame has been cleared here.
    /// </summary>
    public void EnterScene()
    {
        isInitGame = false;
        DarkUi.i.isAct = false;
        if(LoadUi.i == null)
        {
            EnterGame();
        }
    }

    public void Undraw()
    {
        if(isInitGame)
        {
            return;
        }
        EnterGame();
    }

    /// <summary>
    /// Marks the game entered, so periodic memory cleanup starts. It then loads tasks, dung,
    /// friends and popups, and asks the server for world messages after WorldMsgMng.i.maxId.
    /// </summary>
    void EnterGame()
    {

        SoundManager.Instance.PlayMusic();
       
        Tool.MemoryUpDeep();
        isEnterGame = true;
        UserDataAction.GetMyHead();

        TaskManager.CheckTask();
        ShitManager.CreateAllShit();
        ParkMgr.i.InitFrd(null);
        DailyShow();
        AdShow();
        if(Native.i.myPlat == MyPlat.WEB_QQ)
        {
            GameUtils.SendMsg("p", "qq", "req_type", "1");
        }

        GameUtils.SendMsg("world_msg", "1", "id", WorldMsgMng.i.maxId);
    }

    void AdShow()
    {
        if(TaskManager.IsOnGuide)
        {
            return;
        }
        AdUi.OpenUI();
    }

    /// <summary>
    /// loadAll is set before the guide check, so it is true even when the popups are skipped.
    /// </summary>
    void DailyShow()
    {
        loadAll = true;
        if(TaskManager.IsOnGuide)
        {
            return;
        }
        UserData userData = DataFactory.MyUserData;

        #region//小狗数量更新弹出
        // The dog-count notice is inserted at the front of alertList, so it is shown before other
        // queued alerts once alerts flush.
        if (userData.nowDogCntNoStore > DataFactory.MyUserData.liveDogCnt)
        {
            if (DataFactory.MyUserData.mustSysBkDog == true)
            {
                BabyUI.OpenUI(11);
            }
            else
            {
                MsgData msd = new MsgData();
                msd.MsgId = "10147";
                msd.SetParamValues(DataFactory.MyUserData.liveDogCnt.ToString());

                MsgManager.alertList.Insert(0, msd);
            }
        }
        #endregion
        #region//每日登陆奖励
        // Only one opening popup is shown, in this priority: login reward, then baby birthday,
        // then the queued alerts. While a popup is open, alertFlag is false, so queued alerts
        // wait.
        if (userData.rwdTimes > 0)
        {
            RwdUI.OpenUI();           
            MsgManager.Instance.alertFlag = false;
        }
        #endregion

        #region//小狗生日提示
        else if (userData.hasBaby)
        {
            // hasBaby must come with a non-empty babyList, since the first entry is read.
            BabyUI.OpenUI(5, userData.babyList[0], false);
            MsgManager.Instance.alertFlag = false;
        }
        #endregion
        else
        {
            MsgManager.Instance.alertFlag = true;
            MsgManager.AlertMsgData();
        }

        // The bone bonus alert is outside the chain above and can show alongside any of its
        // popups.
        if(userData.isAddBone)
            MsgConfirmUI.i.Alert("10161", userData.addBoneCnt.ToString());

        DogMgr.i.FreshCareMsg();

        //Cache Logic
        CacheMng.i.SyncData(true);
    }
    #region Gui Mouse
    /// <summary>
    /// The pair is recorded even when no handler is found, so a later UiMouseUp still removes this
    /// element's entry.
    /// </summary>
    public void UiMouseDown(GUIElement e, Vector3 posi)
    {
        Debug.Log("[Global.UiMouseDown] " + e.name);
        MouseUi mu = GuiEMouseUi(e);
        mouseUis.Add(e, mu);
        if(mu == null)
        {
            return;
        }
        mu.MouseDown(e, posi);
    }

    public void UiMouseMove(GUIElement e, Vector3 posi)
    {
        // Returns null for an element that was never pressed, so stray moves are ignored.
        MouseUi mu = mouseUis[e];
        if(mu == null)
        {
            return;
        }
        mu.MouseMove(e, posi);
    }

    public void UiMouseUp(GUIElement e, Vector3 posi)
    {
        MouseUi mu = mouseUis.Del(e);
        if(mu == null)
        {
            return;
        }
        mu.MouseUp(e, posi);
    }

    /// <summary>
    /// Searches only the parent and grandparent, never the element itself, because the first pass
    /// moves to the parent before calling GetComponent. It stops early at the hierarchy root.
    /// </summary>
    MouseUi GuiEMouseUi(GUIElement guiE)
    {
        Component c = guiE;
        MouseUi retMu = null;
        for(int i = 0; i < 2; i ++)
        {
            if(retMu != null || c == null)
            {
                break;
            }
            c = c.transform.parent;
            if(c == null)
            {
                break;
            }
            retMu = c.GetComponent<MouseUi>();
        }
        return retMu;
    }

    /// <summary>
    /// Returns whether a handler took the press, so callers can tell a handled touch from an
    /// unhandled one.
    /// </summary>
    public bool GoMouseDown(Transform tf, Vector3 posi)
    {
        MouseGo mg = TfMouseGo(tf);
        mouseGos.Add(tf, mg);
        if(mg == null)
        {
            return false;
        }
        mg.MouseDown(tf, posi);
        return true;
    }

    public bool GoMouseMove(Transform tf, Vector3 posi)
    {
        MouseGo mg = mouseGos[tf];
        if(mg == null)
        {
            return false;
        }
        mg.MouseMove(tf, posi);
        return true;
    }

    public bool GoMouseUp(Transform tf, Vector3 posi)
    {
        MouseGo mg = mouseGos.Del(tf);
        if(mg == null)
        {
            return false;
        }
        mg.MouseUp(tf, posi);
        return true;
    }

    /// <summary>
    /// Same ancestor search as GuiEMouseUi, for world objects. It checks two levels normally and
    /// six on the auction street, so a handler on the sixth ancestor is found there but missed
    /// elsewhere.
    /// </summary>
    MouseGo TfMouseGo(Transform tf)
    {
        Component c = tf;
        MouseGo retMg = null;
        int times = 2;
        if (loc == Locale.AuctionStreet)
        {
            times = 6;
        }
        for (int i = 0; i < times; i++)
        {
            if (retMg != null || c == null)
            {
                break;
            }
            c = c.transform.parent;
            if (c == null)
            {
                break;
            }
            retMg = c.GetComponent<MouseGo>();
        }
        return retMg;
    }
    #endregion

    #region I/O Id
    /// <summary>
    /// The id string is converted by Tool.Parse16, then masked with PLAT_MASK to keep only those
    /// bits.
    /// </summary>
    public static int BoneId2Plat(string id)
    {
        return BoneId2Plat(Tool.Parse16(id));
    }

    public static int BoneId2Plat(int id)
    {
        return (int)Cons.BoneId.PLAT_MASK & id;
    }
    #endregion

    /// <summary>
    /// Throws KeyNotFoundException for types missing from itemTypeMap.
    /// </summary>
    public static int ItemType2Idx(int type)
    {
        return itemTypeMap[type];
    }

    public static int ShopItemType2Idx(BaseItem item)
    {
        // Archive and wedding wares skip the map and go to the WARE bag index. Other types use
        // shopItemTypeMap and throw if unmapped.
        if(item.type == (int)Cons.ItemType.SHOP_WARE &&
            (item.sub == (int)Cons.WareSub.ARCHIVE_1 ||
            item.sub == (int)Cons.WareSub.ARCHIVE_2 ||
            item.sub == (int)Cons.WareSub.ARCHIVE_3 ||
            item.sub == (int)Cons.WareSub.WEDDING)
           )
            return (int)Cons.BagItemTypeIdx.WARE;

        return shopItemTypeMap[item.type];
    }

    public int ItemIdx2Type(int idx)
    {
        return itemTypes[idx];
    }

    /// <summary>
    /// Keeps bits 20 to 27 of sub and subtracts one. For example, 0x00300000 shifts left to
    /// 0x03000000, then right to 3, giving index 2. A zero field gives -1, and bit 27 set gives a
    /// negative value because the right shift is arithmetic.
    /// </summary>
    public static int ItemSub2Idx(int sub)
    {
        return ((sub << 4) >> 24) - 1;
    }

    public int ItemId2Type(string id)
    {
        return ItemId2Type(Tool.Parse16(id));
    }

    public static int ItemId2Type(int id)
    {
        return (int)Cons.ItemId.TYPE_MASK & id;
    }

    public int ItemId2Sub(string id)
    {
        return ItemId2Sub(Tool.Parse16(id));
    }

    public static int ItemId2Sub(int id)
    {
        return (int)Cons.ItemId.SUB_MASK & id;
    }

    public int ItemId2TypeIdx(string id)
    {
        return ItemId2TypeIdx(Tool.Parse16(id));
    }

    public int ItemId2TypeIdx(int id)
    {
        int type = ItemId2Type(id);
        return ItemType2Idx(type);
    }

    public int ItemId2SubIdx(string id)
    {
        return ItemId2SubIdx(Tool.Parse16(id));
    }

    /// <summary>
    /// Passes the whole id, not its masked sub, so the result comes from bits 20 to 27 of the id.
    /// </summary>
    public int ItemId2SubIdx(int id)
    {
        return ItemSub2Idx(id);
    }

    /// <summary>
    /// Fills derived fields in a fixed order: type and sub must be set before ShopItemType2Idx,
    /// which reads both. std is loaded from ItemMgr only when missing.
    /// </summary>
    public static void ImproveItem(BaseItem item)
    {
        if(item.std == null)
        {
            item.std = ItemMgr.i[item.sId];
        }
        item.nId = Tool.Parse16(item.sId);
        item.type = ItemId2Type(item.nId);
        item.sub = ItemId2Sub(item.nId);
        item.typeIdx = ItemType2Idx(item.type);
        item.sTypeIdx = ShopItemType2Idx(item);
        item.subIdx = ItemSub2Idx(item.sub);
        // transform the baby's color-leaf to ware
        if (item.GetType() == typeof(ShopItem))
        {
            // Reached only when the runtime type is exactly ShopItem, so subclasses don't match.
            // Color-leaf buys then override the shop tab to 3 and the sub index to 2.
            ShopItem tempItem = (ShopItem)item;
            if (tempItem.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY)
            {
                item.sTypeIdx = 3;
                item.subIdx = 2;
            }
        }
    }
    #region Build
    public GUIStyle BldTxStyle()
    {
        GUIStyle s = new GUIStyle();
        s.font = font;
        // The size comes from Native.i.fontSize_default only when VERSION_BEFORE_UNITY_4 is false.
        if(!Cons.VERSION_BEFORE_UNITY_4)
            s.fontSize = Native.i.fontSize_default;
        s.imagePosition = ImagePosition.TextOnly;
        s.alignment = TextAnchor.MiddleCenter;
        s.wordWrap = true;
        s.clipping = TextClipping.Overflow;
        s.normal.textColor = orgColor;
        return s;
    }

    /// <summary>
    /// Copies the current user's ids, sex, level, nicknames and dog type from DataFactory into a
    /// new User.
    /// </summary>
    public User BldMe()
    {
        return new User
        {
            sId = DataFactory.MyUserId,
            nId = DataFactory.MyUserNId,
            uIsBoy = DataFactory.MyUserData.IsBoy,
            dType = DataFactory.MyGameData.type,
            lv = DataFactory.MyUserData.level,
            uNick = DataFactory.MyUserData.NickName,
            dNick = DataFactory.MyGameData.Name
        };
    }
    #endregion

    /// <summary>
    /// Sizes the icon to 128 times scale and offsets it by half the leftover of a 128 box to keep
    /// it centred. For example, scale 0.5 gives size 64 and offset 32.
    /// </summary>
    public void ScaleIcon(GUITexture tt, float scale)
    {
        float ttV = 128f * scale;
        Tool.GuiTtHV(tt, ttV);
        Tool.GuiEDeltaHV(tt, 64f - ttV / 2);
    }

    /// <summary>
    /// Returns false when there is no active dog or no dog in the house. Otherwise it blocks going
    /// out, with a notice, when the active dog is sick or its command state is "sleep".
    /// </summary>
    public bool IsForbidOut()
    {
        if(CommonUtils.IsEmpty(DogMgr.myNowActName) || DataFactory.MyUserData.IsNoDogInHouse)
        {
            return false;
        }
        GameData data = DataFactory.GetData<GameData>(DogMgr.myNowActName);
        if(data != null && data.IsSick)
        {
            NoticeUi.iNoteFormat(LocalLang.DogMsg.SICK, data.Name);
            return true;
        }
        CmdData cmdData = DataFactory.GetData<CmdData>(DogMgr.myNowActName);
        if(cmdData.NowState == "sleep")
        {
            NoticeUi.iNoteFormat(LocalLang.DogMsg.SLEEP, data.Name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Leaving preparation destroys the preparation camera, so cam can't be activated again
    /// afterwards.
    /// </summary>
    void LeavePrep()
    {
        Adopt.iLeave();
        Tool.Destroy(cam);
    }

    public void FoldUi()
    {
        RMenuUi.i.isAct = false;
        UserUi.i.isAct = false;
        ConfirmUi.Unact();
        InfoUi.Unact();
        SettleUi.Unact();
        GiftUI.Unact();
        CenterUI.Unact();
        NewsUI.Unact();
        IconDataViewUI.Unact();
        GGUI.Unact();
        OptUI.Unact();
    }

    /// <summary>
    /// Does everything FoldUi does, then also calls RMenuUi.Unact on top of clearing its isAct
    /// flag.
    /// </summary>
    public void UnactUi()
    {
        FoldUi();
        RMenuUi.i.Unact();
    }

    public void RevertUi()
    {
        RMenuUi.i.Revert();
    }

    public void CallbackScreenShot(string param)
    {
        Debug.LogWarning("[CallbackScreenShot]: " + param);
        // Expects at least two comma-separated fields; shorter parameters are only logged.
        String[] ps = param.Split(',');
        if(ps != null && ps.Length >= 2)
        {
            //新版截屏通知
            ScreenShotShow.OpenUi(ps[0],ps[1]);
        }
    }
    public void CallbackClickScreenShotMenu(string param)
    {
        Debug.LogWarning("[CallbackClickScreenShotMenu]: " + param);
        ScreenShot.OpenUi(ScreenShot.Type.ON_MENU);
    }

    /// <summary>
    /// The same path is forwarded in turn to three named callbacks.
    /// </summary>
    public void CallbackLocalImgPath(string param)
    {
        Native.i.Callback("CameIphoneViewController", param);
        Native.i.Callback("GetPhoto", param);
        Native.i.Callback("CameFamily", param);
    }

    /// <summary>
    /// Pausing stops music and effects and frees memory. Resuming waits one second before
    /// restarting Constants and the music.
    /// </summary>
    IEnumerator OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("Global:OnApplicationPause: " + pauseStatus);
        if(pauseStatus)
        {
            SoundManager.Instance.StopMusic();
            Constants.isEffectOn = false;
            Tool.MemoryUpDeep();
        }
        else
        {
            yield return new WaitForSeconds(1);
            Constants.Start();
            SoundManager.Instance.PlayMusic();
        }
    }

    public void BuyReceiveExecute(string param)
    {
        Native.i.Callback("BuyReceiveMsg", param);
    }

    public void JSCallBack(string param)
    {
        Native.i.Callback(null, param);
    }

    public void AndroidJAVACallBack(string param)
    {
        IPlatform.IPlat.MsgFromPlat(param);
    }

    public void MsgFromPlat(string param)
    {
        Native.i.MsgFromPlat(param);
    }

    public void ChooseOk(string url)
    {
        Debug.Log("[Global.ChooseOk] " + url);
        Native.i.ChooseOk(url);
    }

    /// <summary>
    /// "0" shows an alert whose confirm quits the game, and "1" continues the business flow. Any
    /// other value is only logged.
    /// </summary>
    public void DoChkBusi(string val)
    {
        Debug.Log("[Global.DoChkBusi] " + val);
        switch(val)
        {
            case "0":
                Debug.Log("[Global.DoChkBusi] Invalid permission, alert exiting game.");
                MsgConfirmUI.i.Alert(false, Tool.Quit, null, "10154", new string[0]);
                break;
            case "1":
                LoadMgr.i.Business();
                break;
        }
    }

    /// <summary>
    /// Daily reset: refreshes sport and bag state and requests tasks. It also restores the money
    /// cap, vote counts, PK id, lottery count and tree data to their daily starting values.
    /// </summary>
    public void ChgDay()
    {
        SportMgr.i.ChgDay();
        BagMgr.i.ChgDay();
        TaskManager.SendTaskGetMsg();
        
        DataFactory.MyUserData.maxMoney = Constants.DOG_MAX_MONEY;

        DataFactory.MyUserData.beautyCnt = Constants.butyVoteCnt;
        DataFactory.MyUserData.uglyCnt = Constants.butyVoteCnt;
        DataFactory.MyUserData.pkId = string.Empty;
        DataFactory.MyUserData.lotteryCnt = 0;
        DataFactory.MyUserData.prop.m_treeData.Reset();
    }

    void DressScene()
    {
        actBaseCam.SwitchMusic();
        House.i.Dress();
        Park.iDress();
        Sport.iDress();
    }

    /// <summary>
    /// Checked at most every dressCheckTime seconds, and not while isInitGame is set. Hours 6 to 17
    /// count as day, so 5:59 is night and 6:00 is day. The scene is redressed only when isDay
    /// flips.
    /// </summary>
    void UpdDress()
    {
        if(isInitGame || Time.time - prevDressTime < Constants.dressCheckTime)
        {
            return;
        }
        prevDressTime = Time.time;
        int hour = System.DateTime.Now.Hour;
        if(5 < hour && hour < 18)
        {
            if(!isDay)
            {
                isDay = true;
                DressScene();
            }
        }
        else
        {
            if(isDay)
            {
                isDay = false;
                DressScene();
            }
        }
    }

    /// <summary>
    /// Runs Tool.MemoryUpDeep every memoryUpTime seconds once the game is entered. prevMemoryUpTime
    /// starts at 0.
    /// </summary>
    void UpdMemoryUp()
    {
        if(!isEnterGame || Time.time - prevMemoryUpTime < Constants.memoryUpTime)
        {
            return;
        }
        prevMemoryUpTime = Time.time;
        Debug.Log("[Global.UpdMemoryUp] Execute memory up completely.");
        Tool.MemoryUpDeep();
    }

    /// <summary>
    /// param must be a boxed bool, or the cast throws. Data is committed and money exited before
    /// managers are cleared. True also clears the login id and logs out of the platform. The object
    /// is then destroyed and the game reloaded.
    /// </summary>
    public void Logout(object param)
    {
        bool logoutPlat = (bool)param;
        // 退出之前进行数据提交
        Commit();
        // 取钱的接口
        MoneyManager.Instance.Exit();

        isEnterGame = false;
        GcData();

        // 退出系统做非游戏数据清理
        if (logoutPlat)
        {
            LoadMgr.i.uId = String.Empty;
            MobileNative.i.Logout();
        }
        LoginUi.isSwitch = true;
        Destroy(this.gameObject);
        Preload.LoadGame();
    }

    void Commit()
    {
        // 放置提交
        BagMgr.i.CommitPlace();
        BagMgr.i.CommitSale();
    }

    /// <summary>
    /// Calls LogoutGC on each manager, UI and data store in turn. BaseUI is cleared twice.
    /// </summary>
    void GcData()
    {
        // 系统Mgr
        HTTPBase.LogoutGC();
        ItemManager.LogoutGC();
        CmdBehavClses.LogoutGC();
        IconManager.LogoutGC();
        DataFactory.LogoutGC();
        TaskManager.LogoutGC();
        BeanFactory.LogoutGC();
        AnimationManager.LogoutGC();
        HeadImgManager.LogoutGC();

        // 功能: UI
        BaseUI.LogoutGC();
        Park.LogoutGC();
        Friend.LogoutGC();
        Sport.LogoutGC();

        ShopUi.LogoutGC();
        LoginUi.LogoutGC();
        ConfirmUi.LogoutGC();
        Adopt.LogoutGC();
        PaintUi.LogoutGC();
        BaseUI.LogoutGC();

        // 功能: 模块
        IPlatform.LogoutGC();
        DogMgr.LogoutGC();
        ResInfoMgr.LogoutGC();
        LoadMgr.LogoutGC();
        SoundManager.LogoutGC();

        // 数据: 用户产生和操作的数据
        Checker.LogoutGC();
        PaintMgr.LogoutGC();
        ItemMgr.LogoutGC();
        ShopMgr.LogoutGC();
        BagMgr.LogoutGC();
        ParkMgr.LogoutGC();
        SportMgr.LogoutGC();
        Native.LogoutGC();
        GiftManager.LogoutGC();
        MsgManager.LogoutGC();
        MoneyManager.LogoutGC();
        HTTPClientManager.LogoutGC();
        LoginAction.LogoutGC();
        InterMng.LogoutGC();
        EmailMng.LogoutGC();
        NoticeUserMng.LogoutGC();
        CPhbDataMgr.LogoutGC();
        CacheMng.LogoutGC();
        PayFileOpt.LogoutGC();
        StorageMgr.LogoutGC();
        FamilyUI.LogouGC();
        FarmManager.LogoutGC();
    }

    /// <summary>
    /// hasTip and str form a one-slot queue: AddAsynNoticeHint fills it and CheckAndHint empties it
    /// on the next Update. A second call before then replaces the text.
    /// </summary>
    static public bool hasTip = false;
    static public string str;

    void CheckAndHint()
    {
        // A queued empty or null text is not shown, and hasTip stays set.
        if (hasTip && !Tool.IsEmpty(str))
        {
            NoticeUi.iNote(str);
            hasTip = false;
            str = null;
        }
    }
    static public void AddAsynNoticeHint(String str)
    {
        hasTip = true;
        Global.str = str;
    }
}

// K-V list
public class KvList<KeyT,ValT>
{
    public KvList()
    {
        Init();
    }

    public KvList(KeyT key, ValT val)
    {
        Init();
        Add(key, val);
    }

    /// <summary>
    /// Pairs are kept in insertion order, and every lookup is a linear scan. Stored keys and values
    /// are compared with Equals, so they must be non-null.
    /// </summary>
    private LinkedList<DualObj<KeyT, ValT>> datas;

    /// <summary>
    /// Reading a missing key returns default(ValT). Writing replaces the first match or appends.
    /// </summary>
    public ValT this[KeyT key]
    {
        get
        {
            return Get(key);
        }
        set
        {
            Cover(key, value);
        }
    }
    void Init()
    {
        datas = new LinkedList<DualObj<KeyT, ValT>>();
    }
    /// <summary>
    /// Appends without checking, so the same key can appear more than once; lookups and deletes
    /// then act on the first copy only.
    /// </summary>
    public void Add(KeyT key, ValT val)
    {
        DualObj<KeyT, ValT> dual = new DualObj<KeyT, ValT>();
        dual.obj1 = key;
        dual.obj2 = val;
        datas.AddLast(dual);
    }

    public void Cover(KeyT key, ValT val)
    {
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj1.Equals(key))
            {
                continue;
            }
            dual.obj2 = val;
            return;
        }
        Add(key, val);
    }

    public bool Has(KeyT key)
    {
        return HasKey(key);
    }

    public bool HasKey(KeyT key)
    {
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj1.Equals(key))
            {
                continue;
            }
            return true;
        }
        return false;
    }

    public bool HasVal(ValT val)
    {
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj2.Equals(val))
            {
                continue;
            }
            return true;
        }
        return false;
    }

    public ValT Get(KeyT key)
    {
        return GetVal(key);
    }

    public ValT GetVal(KeyT key)
    {
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj1.Equals(key))
            {
                continue;
            }
            return dual.obj2;
        }
        return default(ValT);
    }

    public KeyT GetKey(ValT val)
    {
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj2.Equals(val))
            {
                continue;
            }
            return dual.obj1;
        }
        return default(KeyT);
    }

    public ValT Del(KeyT key)
    {
        return DelKey(key);
    }

    /// <summary>
    /// Removes only the first matching pair and returns its value. It returns default(ValT) when
    /// the key is absent, which the mouse handlers treat as no handler.
    /// </summary>
    public ValT DelKey(KeyT key)
    {
        DualObj<KeyT, ValT> reDual = null;
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj1.Equals(key))
            {
                continue;
            }
            reDual = dual;
            break;
        }
        if(reDual == null)
        {
            return default(ValT);
        }
        datas.Remove(reDual);
        return reDual.obj2;
    }

    /// <summary>
    /// Mirror of DelKey: removes the first pair holding val and returns its key, or default(KeyT)
    /// when none holds it.
    /// </summary>
    public KeyT DelVal(ValT val)
    {
        DualObj<KeyT, ValT> reDual = null;
        foreach(DualObj<KeyT, ValT> dual in datas)
        {
            if(!dual.obj2.Equals(val))
            {
                continue;
            }
            reDual = dual;
            break;
        }
        if(reDual == null)
        {
            return default(KeyT);
        }
        datas.Remove(reDual);
        return reDual.obj1;
    }

    public void DelAll()
    {
        datas.Clear();
    }
}
