/*
 * Runs the shop screen as a single scene instance. Static entry points either forward to the live
 * instance or, when none exists, record a startFlag with arguments and request the "Shop" level
 * once; Start builds every GUI element and PostStart then replays the recorded request. Assigning
 * typeIdx (category) and subIdx (subcategory) loads subDatas from ShopMgr and lays out pages of
 * eight items. Mouse handlers route presses by layer to tabs, a vertically scrolling subcategory
 * column, or horizontally paged items, and Update eases both drags with SmoothDamp. Static records
 * keep the last category, subcategory, scroll offset and page across reopenings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopUi : MouseUi {
    /// <summary>
    /// Assigned in Awake; the static entry points test it to choose between forwarding a call and
    /// requesting a level load.
    /// </summary>
    public static ShopUi i = null;
    public static bool IsAct { get { return i != null && i.isAct; } }

    /// <summary>
    /// Category indices, used directly as indexes into types, typeOns, typeSubss, the static record
    /// arrays and ShopMgr's [type, sub] lookup.
    /// </summary>
    public const int TYPE_FEED  = 0;
    public const int TYPE_PLAY  = 1;
    public const int TYPE_DRESS = 2;
    public const int TYPE_PAINT = 3;
    public const int TYPE_ROOM  = 4;
    public const int TYPE_BONE  = 5;

    private const int FEED_POWER = 4;
    private const int BONE_BONE = 1;

    /// <summary>
    /// Clears the pending-load latch, so the next open request loads the level again instead of
    /// returning early.
    /// </summary>
    public static void LogoutGC() {
        isLoadLv = false;
    }

    /// <summary>
    /// Outside the guide this always returns false. During the guide every shop entry is blocked
    /// until task "10011" is complete; once it is, OptFunc(16) runs before the open is allowed.
    /// </summary>
    public static bool IsForbidAct()
    {
        if (TaskManager.IsOnGuide)
        {
            if (!TaskManager.IsCompleteTask("10011"))
            {
                return true;
            }

            TaskManager.OptFunc(16);
        }
        return false;
    }

    /// <summary>
    /// Same-value assignments return early. Showing enables the frame and currency widgets, shows
    /// saleOff only when ShopMgr.i.saleOff is below 1, and rebuilds the remembered category. Hiding
    /// resets indices, stops both drags, then destroys the instance in Gc, so every later open goes
    /// through a level load.
    /// </summary>
    private bool isAct { get { return _isAct; } set {
        if (_isAct == value) return;

        _isAct = value;
        if (value) {
            Tool.ActComp(true, bgM, bgR, bgL, bgT, bgB, close, moneyTx, head, guiBone, guiBindBone, guiVIPVal, rmbTx, txtBindBone, txtVIPVal, guiColorLeaf, txtColorLeaf);
            Tool.ActComp(ShopMgr.i.saleOff < 1f, saleOff);
            Tool.ActComp(SwithPlat.CanGetFreeBone(), getBone);
            BagUi.i.StopDrag();

            // _typeIdx was reset to -1 by _Unact and _isAct is already true, so this assignment
            // takes the full rebuild path in the typeIdx setter.
            typeIdx = typeRec;
        } else {
            _Unact();

            StopDragSub();
            StopDragItem();

            Gc();

            ConfirmUi.Unact();

            TaskManager.OptFunc(0);
        }

        SoundManager.ClickBtn();
    }}
    /// <summary>
    /// Repeated calls during a load only overwrite startFlag; isLoadLv keeps the level from being
    /// requested twice.
    /// </summary>
    public static void Act() {
        if (IsForbidAct())
        {
            return;
        }

        if (i == null) {
            startFlag = 1;
            if (isLoadLv) return;

            isLoadLv = true;
            Native.i.LoadLv("Shop");

            ConfirmUi.Act();
        } else {
            i.isAct = true;
        }
    }

    /// <summary>
    /// Set when the level is requested, and cleared by Gc and LogoutGC.
    /// </summary>
    private static bool isLoadLv = false;
    /// <summary>
    /// Tells PostStart which deferred request to replay: 1 show, 2 category, 3 subcategory, 4 type
    /// and sub, 5 type, sub and page. The last caller before the load finishes wins.
    /// </summary>
    private static int startFlag = 0;

    /// <summary>
    /// The getter returns typeRec, the remembered category, not _typeIdx. While hidden, the setter
    /// only stores the value and shows the screen, and showing assigns typeRec back here with the
    /// screen active.
    /// </summary>
    private int typeIdx { get { return typeRec; } set {
            if (_typeIdx == value) return;

            if (!isAct) {
                typeRec = value;
                isAct = true;

                return;
            }

            if (_typeIdx > -1) {
                Tool.ActComp(true, types[_typeIdx]);
                Tool.ActComp(false, typeOns[_typeIdx], typeSubss[_typeIdx], typeSubOnss[_typeIdx][subIdx]);
                // StopDragSub saves subCurrVal under typeIdx, which still reads the old typeRec
                // here, so the old category's scroll offset is stored before typeRec changes
                // below.
                StopDragSub();
                StopDragItem();

                // With -1 the subIdx assignment at the end always rebuilds, even if the new
                // category remembers the same sub index as the old one.
                _subIdx = -1;
            } else {
                // No category was selected since the screen was shown, so every tab button is
                // revealed first.
                Tool.ActComp(true, types);
            }

            Tool.ActComp(true, typeOns[value]);
            Tool.ActComp(false, types[value]);

            subCurrVal = subCurrVals[value];
            subMaxVal = subMaxVals[value];

            _typeIdx = value;
            typeRec = value;

            // subRecs holds 0 or, as Start sets it, 1 for categories without a sale list, unless a
            // later selection changed it.
            subIdx = subRecs[value];
    }}
    /// <summary>
    /// These statics outlive the instance that Gc destroys. isInit keeps Start from reallocating
    /// them, so the remembered category, per-category sub, scroll and page survive reopening.
    /// </summary>
    private static int typeRec;
    private static int[] subRecs;
    private static float[] subMaxVals, subCurrVals;
    private static int[][] subPagess;
    private static bool isInit = false;

    private static int flag2Idx = 0;
    /// <summary>
    /// Same deferral pattern as Act, with startFlag 2; on a live instance the assignment also shows
    /// a hidden screen.
    /// </summary>
    private static void ActType(int idx) {
        if (IsForbidAct())
        {
            return;
        }

        if (i == null) {
            startFlag = 2;
            flag2Idx = idx;
            if (isLoadLv) return;

            isLoadLv = true;
            Native.i.LoadLv("Shop");
        } else {
            i.typeIdx = idx;
        }
    }

    private static int flag3Idx = 0;
    /// <summary>
    /// Deferred with startFlag 3; on a live instance a hidden screen stores the sub under the
    /// remembered category and shows it.
    /// </summary>
    private static void ActSub(int idx) {
        if (IsForbidAct())
        {
            return;
        }

        if (i == null) {
            startFlag = 3;
            flag3Idx = idx;
            if (isLoadLv) return;

            isLoadLv = true;
            Native.i.LoadLv("Shop");
        } else {
            i.subIdx = idx;
        }
    }

    private static int flag4Type = 0, flag4Sub = 0;
    /// <summary>
    /// Deferred with startFlag 4; on a live instance it selects the category and then the sub.
    /// </summary>
    public static void ActPage(int type, int sub) {
        if (IsForbidAct())
        {
            return;
        }

        if (i == null) {
            startFlag = 4;
            flag4Type = type;
            flag4Sub = sub;
            if (isLoadLv) return;

            isLoadLv = true;
            Native.i.LoadLv("Shop");
        } else {
            i._ActPage(type, sub);
        }
    }

    private static int flag5Type = 0, flag5Sub = 0, flag5Page = 0;
    /// <summary>
    /// Deferred with startFlag 5; _ActPage writes the page into subPagess before selecting, so the
    /// subIdx setter opens on that page.
    /// </summary>
    private static void ActPage(int type, int sub, int page) {
        if (IsForbidAct())
        {
            return;
        }

        if (i == null) {
            startFlag = 5;
            flag5Type = type;
            flag5Sub = sub;
            flag5Page = page;
            if (isLoadLv) return;

            isLoadLv = true;
            Native.i.LoadLv("Shop");
        } else {
            i._ActPage(type, sub, page);
        }
    }

    /// <summary>
    /// Returns without opening when SwithPlat.IsShowBoneView() is true; otherwise it opens the bone
    /// category at sub 1.
    /// </summary>
    public static void ActBonePage(object param)
    {
        if (SwithPlat.IsShowBoneView())
        {
            return;
        }
        ActPage(TYPE_BONE, 1);
    }

    /// <summary>
    /// Opens the feed category at sub 4.
    /// </summary>
    public static void ActPowerPage(object param) {
        ActPage(TYPE_FEED, 4);
    }

    /// <summary>
    /// Hiding through isAct ends in Gc, which destroys the instance.
    /// </summary>
    public static void Unact() {
        if (i == null) {
            return;
        }
        i.isAct = false;
    }

    /// <summary>
    /// These static forwarders return without effect while no instance exists, so other code can
    /// push updates at any time.
    /// </summary>
    public static void iUpdHead(Texture2D tt) {
        if (i == null) {
            return;
        }
        i.UpdHead(tt);
    }

    public static void iUpdMoney() {
        if (i == null) {
            return;
        }
        i.UpdMoney();
    }

    public static void iUpdVipLv() {
        if (i == null) {
            return;
        }
        i.UpdVipLv();
    }

    public GUITexture bgB, bgL, bgM, bgR, bgT, close, closeOn,
                      prev, prevOn, prevOver, next, nextOn, nextOver;
    public GUITexture itemOn;
    public GUITexture[] types, typeOns, feedSubs, feedSubOns, playSubs, playSubOns, dressSubs, dressSubOns,
                                  paintSubs, paintSubOns, yardSubs, yardSubOns, boneSubs, boneSubOns,
                                  houseSubs, houseSubOns;
    public Texture2D itemBgTt, payBgTt, lockTt, moneyTt, rmbTt, qqTt, cashTt, m_picColorLeaf;
    public Texture2D getBoneTt, getBoneOnTt;
    public Texture2D[] saleOffTts;

    /// <summary>
    /// Per-category sub buttons (normal and highlighted), filled in Start in the same index order
    /// as types.
    /// </summary>
    public GUITexture[][] typeSubss;
    public GUITexture[][] typeSubOnss;

    //SUB
    public bool                    isDragSub;

    /// <summary>
    /// Keyed by the pressed element: the last pointer position and whether movement has passed the
    /// threshold. Entries are added in MouseDown and removed in MouseUp.
    /// </summary>
    public KvList<GUIElement, Vector3> subPosis;
    public KvList<GUIElement, bool>    isSubMoves;

    /// <summary>
    /// subCurrVal is the target scroll offset, including movement still pending in subDragVal; the
    /// applied offset is subCurrVal minus subDragVal. subSpeed is the SmoothDamp velocity and
    /// subTime its smoothing time.
    /// </summary>
    public float                   subDragVal;
    public float                   subCurrVal;
    public float                   subMaxVal;
    public float                   subTime, subSpeed;

    //ITEM
    public GUITexture[] currItems;
    public GUITexture[] currBgs;
    public GUITexture[] currLockBgs;
    private GUITexture[] currGuiVIPArr;
    public GUITexture[] currPriceBgs;
    public GUIText[] currPriceNums;
    // next or prev
    public GUITexture[] nbItems; // next or prev
    public GUITexture[] nbBgs; // next or prev
    public GUITexture[] nbLockBgs;
    private GUITexture[] guiVIPArr;
    public GUITexture[] nbPriceBgs; // next or prev
    public GUIText[]  nbPriceNums; // next or prev

    /// <summary>
    /// The slot-0 backgrounds act as each page's reference position; UpdBg1 refreshes them after
    /// every swap.
    /// </summary>
    public GUITexture  currBg1; // current <- item
    public GUITexture   nbBg1 ; // current <- next or prev
    public List<ShopItem> subDatas;
    public int subPage;

    public bool isDragItem;

    private KvList<GUIElement, Vector3> itemPosis;
    private KvList<GUIElement, bool>    isItemMoves;

    //  <-- [next] [prev] -->
    //  <--  {---[true]}  -->
    //  <--  {[false]---} -->

    //  <-- [current]     -->
    //  <--  {[true]***}  -->
    private float                       itemDragVal;
    private float                       itemCurrVal, itemMinVal;
    private float                       itemTime, itemSpeed;
    /// <summary>
    /// Design-unit layout: itemH is the page origin x (200), itemDelta the page width (750),
    /// itemHalfD half of that (375), and itemEdge the swap margin (280). itemUiH is itemH converted
    /// by Tool.PerGameH.
    /// </summary>
    private float                       itemH, itemUiH, itemDelta, itemHalfD, itemEdge;
    /// <summary>
    /// Armed on release and by TurnPage; cleared on a new press and by SwapItem. While it is set,
    /// DragItem checks the swap thresholds.
    /// </summary>
    private bool                        isSwap;

    /// <summary>
    /// Records which side the neighbour slots were last filled for, so LayoutNb reloads their
    /// content only when the side changes.
    /// </summary>
    public NbType nbType;

    /// <summary>
    /// Index of the last page, from Tool.DivIdx(item count, nPerPage).
    /// </summary>
    private int subDivMax;
    private int nPerPage;
    private GUITexture saleOff, getBone, head;
    private GUIText rmbTx, moneyTx;
    public Texture2D picVIPVal;
    private GUITexture guiVIPVal;
    private GUIText txtVIPVal;

    public Texture2D picColorLeaf;
    private GUITexture guiColorLeaf;
    private GUIText txtColorLeaf;

    public Texture2D picBone;
    private GUITexture guiBone;

    public Texture2D picBindBone;
    private GUITexture guiBindBone;
    private GUIText txtBindBone;

    private bool _isAct;
    private int _typeIdx, _subIdx;

    /// <summary>
    /// Registers this component as the shared instance as soon as the level creates it.
    /// </summary>
    public void Awake() {
        transform.parent = Global.i.transform;

        i = this;
    }

    public void Start() {
        // Worked layout: itemHalfD = 750 / 2 = 375. The next-page swap test below compares against
        // itemH + itemEdge = 480, and the previous-page test against itemH - itemEdge = -80.
        itemH     = 200 ;
        itemUiH   = Tool.PerGameH(itemH);
        itemDelta = 750 ;
        itemEdge  = 280 ;
        itemHalfD = itemDelta / 2;

        nPerPage = 8;

        subPosis    = new KvList<GUIElement, Vector3>();
        isSubMoves  = new KvList<GUIElement,     bool>();

        itemPosis   = new KvList<GUIElement, Vector3>();
        isItemMoves = new KvList<GUIElement,     bool>();

        typeSubss = new GUITexture[types.Length][];
        typeSubss[0] = feedSubs ;
        typeSubss[1] = dressSubs;
        typeSubss[2] = paintSubs;
        typeSubss[3] = yardSubs ;
        typeSubss[4] = houseSubs;
        typeSubss[5] = boneSubs ;

        typeSubOnss    = new GUITexture[typeOns.Length][];
        typeSubOnss[0] = feedSubOns ;
        typeSubOnss[1] = dressSubOns;
        typeSubOnss[2] = paintSubOns;
        typeSubOnss[3] = yardSubOns ;
        typeSubOnss[4] = houseSubOns;
        typeSubOnss[5] = boneSubOns ;

        // Runs for the first instance only. Sub 0 holds ShopMgr's [type, 0] sale list; where that
        // list is off, null or empty, the remembered sub starts at 1.
        if (!isInit) {
            subRecs = new int[types.Length];
            for (int i = 0; i < types.Length; i ++) {
                if (!BaseData.isOnSales || ShopMgr.i[i, 0] == null || ShopMgr.i[i, 0].Count <= 0) {
                    subRecs[i] = 1;
                }
            }
            subMaxVals = new float[types.Length];
            subCurrVals = new float[types.Length];

            // One remembered page number per category and sub.
            subPagess = new int[typeSubss.Length][];
            for (int i = 0; i < typeSubss.Length; i ++) {
                int subLen = typeSubss[i].Length;
                subPagess[i] = new int[subLen];
            }
        }

        // The background pieces are stacked using ResInfo h and v as width and height: bgB at the
        // origin, bgL, bgM and bgR side by side above it, and bgT above bgL.
        ResInfo bgBInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/BgB"),
                bgLInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/BgL"),
                bgMInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/BgM");
        Tool.InitGuiTt(bgB, 0, 0, "Scene/ShopRes/Shop/BgB");
        Tool.InitGuiTt(bgL, 0, bgBInfo.v           , "Scene/ShopRes/Shop/BgL");
        Tool.InitGuiTt(bgM, bgLInfo.h , bgBInfo.v  , "Scene/ShopRes/Shop/BgM");
        Tool.InitGuiTt(bgR, bgLInfo.h + bgMInfo.h  , bgBInfo.v  , "Scene/ShopRes/Shop/BgR");
        Tool.InitGuiTt(bgT, 0, bgBInfo.v + bgLInfo.v, "Scene/ShopRes/Shop/BgT");
        Tool.InitGuiTt(close, 881, 571, "Scene/ShopRes/Shop/Close");
        Tool.InitGuiTt(closeOn, 881, 571, "Scene/ShopRes/Shop/CloseOn");
        Tool.InitGuiTt(itemOn, "Scene/ShopRes/Item/hLight");
        Tool.InitGuiTt(prev, 160, 326, "Scene/ShopRes/Shop/Prev");
        Tool.InitGuiTt(prevOn, 160, 326, "Scene/ShopRes/Shop/Prev");
        Tool.InitGuiTt(next, 865, 326, "Scene/ShopRes/Shop/Next");
        Tool.InitGuiTt(nextOn, 865, 326, "Scene/ShopRes/Shop/Next");
        // Arrow press areas of 100 by 200 built around the arrows; the mouse handlers treat them
        // the same as the arrows themselves.
        prevOver = Tool.BldGuiTt(130f, 276f, 100, 200, this);
        nextOver = Tool.BldGuiTt(835f, 276f, 100, 200, this);
        prev.gameObject.AddComponent<MsgRecvr>();
        next.gameObject.AddComponent<MsgRecvr>();
        // Tabs are spaced by the Paint width starting at x 46, and the highlight is centred over
        // them. Each tab is named by its index for int.Parse in the mouse handlers, and
        // LAYER_TEMP1 marks it as a tab.
        for (int i = 0; i < types.Length; i ++) {
            GUITexture disCurr = types[i],
                       disCurrOn = typeOns[i];
            ResInfo disCurrInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/Paint"),
                    disOnInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/PaintOn");
            float h = 46 + disCurrInfo.h * i;
            disCurr.name = i.ToString();
            disCurrOn.name = disCurr.name;
            Tool.InitGuiTt(disCurr, h, 564.7f, Constants.LAYER_TEMP1, "Scene/ShopRes/Shop/Paint");
            Tool.InitGuiTt(disCurrOn, h - (disOnInfo.h - disCurrInfo.h) / 2f, 554.8f, "Scene/ShopRes/Shop/PaintOn");

            GUITexture[] subs = typeSubss[i],
                         subOns = typeSubOnss[i];
            float subCurrVal = subCurrVals[i];
            ResInfo subInfo = ResInfoMgr.i.GetPic("Scene/ShopRes/Shop/Paint1");
            float v = subInfo.v;

            // Sub 0 is shown only with a non-empty sale list; otherwise the column starts at sub 1
            // so the first visible button sits at the top. Example: v 50, start 1, j 3, scroll 0
            // gives u = 460 - 100 = 360.
            int start = 0;
            bool isActBtnOnSales = (BaseData.isOnSales && ShopMgr.i[i, 0] != null && ShopMgr.i[i, 0].Count > 0);
            if (!isActBtnOnSales) {
                start = 1;
            }
            Tool.ActComp(isActBtnOnSales, subs [0]);
            Tool.ActComp(isActBtnOnSales, subOns[0]);
            for (int j = start; j < subs.Length; j ++) {
                GUITexture sub = subs[j],
                           subOn = subOns[j];
                float u = 460 + subCurrVal - ((j - start) * v);
                sub.name = j.ToString();
                Tool.InitGuiTt(sub, 34, u, Constants.LAYER_TEMP2, "Scene/ShopRes/Shop/Paint1");
                Tool.InitGuiTt(subOn, 34, u, Constants.LAYER_TEMP3, "Scene/ShopRes/Shop/Paint1On");
            }

            if (!isInit) {
                // The column fits five buttons; the overflow sets the scroll limit. Example: 8
                // subs, start 1, v 50 gives (8 - 1 - 5) * 50 - 12 = 88, and negative values clamp
                // to 0. It is computed only on first init.
                subMaxVal = (subs.Length - start - 5)*v - 12;
                if (subMaxVal < 0) {
                    subMaxVal = 0;
                }
                subMaxVals[i] = subMaxVal;
            }
        }

        // Slot 0 of each set is built from templates, and the other slots and the whole neighbour
        // set are cloned from them with Tool.Inst.
        currItems    = new GUITexture[nPerPage];
        currBgs      = new GUITexture[nPerPage];
        currPriceBgs = new GUITexture[nPerPage];
        currPriceNums = new GUIText[nPerPage];
        currLockBgs = new GUITexture[nPerPage];
        currGuiVIPArr = new GUITexture[nPerPage];
        nbItems      = new GUITexture[nPerPage];
        nbBgs        = new GUITexture[nPerPage];
        nbPriceBgs   = new GUITexture[nPerPage];
        nbPriceNums = new GUIText[nPerPage];
        nbLockBgs = new GUITexture[nPerPage];
        guiVIPArr = new GUITexture[nPerPage];
        GUITexture item, itemBg, priceBg, lockBg, guiVIP;
        GUIText priceNum;
        item     = Store.i.GetIcon(this, Constants.LAYER_ITEM);
        itemBg   = Tool.BldGuiTt(itemBgTt, this, Constants.LAYER_BG, "Scene/ShopRes/Item/bg");
        priceBg  = Tool.BldGuiTt(rmbTt   , this, Constants.LAYER_BG, "Scene/ShopRes/Item/rmbS");
        priceNum = FontTool.GetGUITextWhiteMatCR(this, Constants.LAYER_BG);
        lockBg = Tool.BldGuiTt(lockTt, this, Constants.LAYER_BG, "Scene/SettleUI/Res/lock");
        guiVIP = Tool.BldGuiTt(ResRef.i.vipLvs(0), this, Constants.LAYER_BG, "Scene/ShopRes/Shop/vip_1");

        item.gameObject.AddComponent<MsgRecvr>();

        currItems   [0] = item;
        currBgs     [0] = itemBg;
        currPriceBgs[0] = priceBg;
        currGuiVIPArr[0] = guiVIP;
        currPriceNums[0] = priceNum;
        currLockBgs [0] = lockBg;

        nbItems   [0] = Tool.Inst<GUITexture>(item);
        nbBgs     [0] = Tool.Inst<GUITexture>(itemBg);
        nbPriceBgs[0] = Tool.Inst<GUITexture>(priceBg);
        nbPriceNums[0] = Tool.Inst<GUIText>(priceNum);
        nbLockBgs [0] = Tool.Inst<GUITexture>(lockBg);
        guiVIPArr [0] = Tool.Inst<GUITexture>(guiVIP);
        for (int i = 1; i < nPerPage; i ++) {
            currItems   [i] = Tool.Inst<GUITexture>(item);
            currBgs     [i] = Tool.Inst<GUITexture>(itemBg);
            currPriceBgs[i] = Tool.Inst<GUITexture>(priceBg);
            currPriceNums[i] = Tool.Inst<GUIText>(priceNum);
            currLockBgs [i] = Tool.Inst<GUITexture>(lockBg);
            currGuiVIPArr[i] = Tool.Inst<GUITexture>(guiVIP);

            nbItems   [i] = Tool.Inst<GUITexture>(item);
            nbBgs     [i] = Tool.Inst<GUITexture>(itemBg);
            nbPriceBgs[i] = Tool.Inst<GUITexture>(priceBg);
            nbPriceNums[i] = Tool.Inst<GUIText>(priceNum);
            nbLockBgs[i] = Tool.Inst<GUITexture>(lockBg);
            guiVIPArr[i] = Tool.Inst<GUITexture>(guiVIP);
        }

        // The sale badge is shrunk to 90% of its texture size.
        saleOff = Tool.BldGuiTt(saleOffTts[0], 825, 465, this);
        Tool.GuiTtPxHV(saleOff, saleOff.pixelInset.width * 0.9f, saleOff.pixelInset.height * 0.9f);
        getBone = Tool.BldGuiTt(getBoneTt, 816, 16, this);
        head = Tool.BldGuiTt(28, 23, 57, 57, this);
        saleOff.name = "saleOff";
        getBone.name = "getBone";
        head.name = "head";
        // Chooses a fallback head icon (NPC, boy or girl) until UpdHead supplies the portrait.
        if (DataFactory.MyUserNId == Constants.NPC_NID) {
            head.texture = ResRef.i.npcIcon;
        } else if (DataFactory.MyUserData.IsBoy) {
            head.texture = ResRef.i.boyIcon;
        } else {
            head.texture = ResRef.i.girlIcon;
        }
        rmbTx = FontTool.GetGUITextWhiteMatCL(this, 470, 70);
        rmbTx.name = "rmbTx";
        moneyTx = FontTool.GetGUITextWhiteMatCL(this, 219, 47);
        moneyTx.name = "moneyTx";

        guiVIPVal = Tool.BldGuiTt(picVIPVal, 570, 30, this, "Scene/ShopRes/Item/vip_user_icon");
        Tool.GuiTtPxHV(guiVIPVal, guiVIPVal.pixelInset.width * 1.3f, guiVIPVal.pixelInset.height * 1.3f);
        txtVIPVal = GameUtils.GetGUIText(transform, "txtVIPVal", CustomColor.COLOR_WHITE, TextAnchor.MiddleLeft, 640, 47);

        // 绑定钻石
        guiBone = Tool.BldGuiTt(picBone, 390, 50, this, "Scene/ShopRes/Item/bindbones");
        guiBindBone = Tool.BldGuiTt(picBindBone, 390, 10, this, "Scene/ShopRes/Item/bindbones");
        txtBindBone = GameUtils.GetGUIText(transform, "txtBindBone", CustomColor.COLOR_WHITE, TextAnchor.MiddleLeft, 470, 30);

        // 彩叶
        guiColorLeaf    = Tool.BldGuiTt(picColorLeaf, 780, 30, this, "Scene/ShopRes/Item/vip_user_icon");
        Tool.GuiTtPxHV(guiColorLeaf, guiColorLeaf.pixelInset.width * 1.3f, guiColorLeaf.pixelInset.height * 1.3f);
        txtColorLeaf    = GameUtils.GetGUIText(transform, "txtColorLeaf", CustomColor.COLOR_WHITE, TextAnchor.MiddleLeft,870,47f);


        // UpdBg1 needs the slot arrays above to exist, because it reads their slot 0.
        UpdBg1();
        UpdMoney();
        UpdVipLv();
        UpdHead(HeadImgManager.MyImgData.HeadTt);
        Tool.DepthComp(Cons.shopDepth,
                       bgM, currBgs, currItems, currPriceBgs, currPriceNums, currLockBgs, currGuiVIPArr, nbBgs, nbItems, nbPriceBgs, nbPriceNums, nbLockBgs, guiVIPArr, itemOn, bgR, bgL,
                       feedSubs, feedSubOns, playSubs, playSubOns, dressSubs, dressSubOns, paintSubs, paintSubOns,
                       houseSubs, houseSubOns, yardSubs, yardSubOns, boneSubs, boneSubOns,
                       prevOver, nextOver, prev, prevOn, next, nextOn, bgT, types, typeOns, bgB, saleOff, close, closeOn, getBone,
                       moneyTx, head, guiBone, guiBindBone, guiVIPVal, rmbTx, txtBindBone, txtVIPVal, guiColorLeaf, txtColorLeaf);

        // Hides everything and resets the indices to -1. isInit is set afterwards so the statics
        // and subMaxVals are initialised once across instances.
        _Unact();
        isInit = true;

        PostStart();
    }
    /// <summary>
    /// Replays the request recorded before the load, then zeroes every flag so a later load does
    /// not repeat it.
    /// </summary>
    private void PostStart() {
        switch (startFlag) {
            case 1:
                isAct = true; break;
            case 2:
                typeIdx = flag2Idx; break;
            case 3:
                subIdx = flag3Idx; break;
            case 4:
                _ActPage(flag4Type, flag4Sub); break;
            case 5:
                _ActPage(flag5Type, flag5Sub, flag5Page); break;
        }

        startFlag = 0;
        flag2Idx = 0;
        flag3Idx = 0;
        flag4Type = 0; flag4Sub = 0;
        flag5Type = 0; flag5Sub = 0; flag5Page = 0;
    }

    /// <summary>
    /// Setting both indices to -1 makes the next typeIdx and subIdx assignments take their full
    /// rebuild path instead of the same-value early return.
    /// </summary>
    private void _Unact() {
        Tool.ActComp(false, this);
        gameObject.active = true;
        _typeIdx = -1; _subIdx = -1;
    }

    /// <summary>
    /// Each flag stays set until the matching drag reports it has settled, by calling StopDragSub
    /// or StopDragItem.
    /// </summary>
    public void Update() {
        if (isDragSub) {
            DragSub();
        }
        if (isDragItem) {
            DragItem();
        }
    }

    /// <summary>
    /// Presses only highlight; actions happen in MouseUp. Routing is by element or layer: close,
    /// tabs on TEMP1, the sub column on TEMP2/TEMP3 or bgL, items on ITEM/BG, then the arrows and
    /// getBone.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi) {
        if (guiE == close) {
            Tool.ActComp(true, closeOn);
            return;
        }

        if (guiE.gameObject.layer == Constants.LAYER_TEMP1) {
            int idx = int.Parse(guiE.name);
            Tool.ActComp(true, typeOns[idx]);
            return;
        }

        bool isSubMin = guiE.gameObject.layer == Constants.LAYER_TEMP2,
             isSub = guiE.gameObject.layer == Constants.LAYER_TEMP3;
        // Records the start position with moved=false so MouseUp can tell a tap from a drag; a
        // TEMP2 press also highlights that sub.
        if (isSubMin || isSub || guiE == bgL) {
            subPosis.Add(guiE, posi);
            isSubMoves.Add(guiE, false);

            if (isSubMin) {
                Tool.ActComp(true, typeSubOnss[typeIdx][int.Parse(guiE.name)]);
            }
            return;
        }

        bool isItem = guiE.gameObject.layer == Constants.LAYER_ITEM,
             isBg = guiE.gameObject.layer == Constants.LAYER_BG;
        if (isItem || isBg) {
            // A new press disarms any pending page swap. The highlight ring moves to the
            // background whose name equals the item's, since ItemCont names both after sId.
            itemPosis.Add(guiE, posi);
            isItemMoves.Add(guiE, false);
            isSwap = false;
            if (isItem) {
                GUITexture disCurr = GetItemBg(guiE.name);
                Tool.CompXY(itemOn, Tool.CompX(disCurr), Tool.CompY(disCurr));
                Tool.ActComp(true, itemOn);
            }
            return;
        }
        if (guiE == prevOver || guiE == prev) {
            // Arrow presses are ignored while items are still animating, so no highlight appears
            // and MouseUp does not turn the page.
            if (!isDragItem) {
                Tool.ActComp(true, prevOn);
                Tool.ActComp(false, prev);
            }
            return;
        }
        if (guiE == nextOver || guiE == next) {
            if (!isDragItem) {
                Tool.ActComp(true, nextOn);
                Tool.ActComp(false, next);
            }
            return;
        }
        if (guiE == getBone) {
            getBone.texture = getBoneOnTt;
            SoundManager.ClickBtn();
            return;
        }
    }

    /// <summary>
    /// Movement under the threshold before the first move is ignored, so taps stay taps. After that
    /// the pixel delta, converted to design units, goes into both the pending and target values.
    /// </summary>
    public override void MouseMove(GUIElement guiE, Vector3 posi) {
        bool isSubMin = guiE.gameObject.layer == Constants.LAYER_TEMP2,
             isSub = guiE.gameObject.layer == Constants.LAYER_TEMP3;
        if (isSubMin || isSub || guiE == bgL) {
            float subY = posi.y - subPosis[guiE].y;
            if (!isSubMoves[guiE] && Mathf.Abs(subY) < Cons.moveV) return;

            subY = Tool.UnPxV(subY);
            subDragVal += subY;
            subCurrVal += subY;
            // A 99-unit overshoot is allowed while the finger is down. Example: subMaxVal 88 and a
            // target of 200 clamp to 187, and subDragVal is reduced by 13.
            ValidSubVal(99f);

            subTime = 0.1f;
            isDragSub = true;
            subPosis[guiE] = posi;
            isSubMoves[guiE] = true;

            if (isSubMin) {
                Tool.ActComp(false, typeSubOnss[typeIdx][int.Parse(guiE.name)]);
            }

            return;
        }

        bool isItem = guiE.gameObject.layer == Constants.LAYER_ITEM,
             isBg = guiE.gameObject.layer == Constants.LAYER_BG;
        if (isItem || isBg) {
            // Item dragging needs the first current slot to be active, so an empty page cannot be
            // dragged. A 168-unit overshoot is allowed.
            if (!Tool.CompAct(currBg1)) return;
            float itemX = posi.x - itemPosis[guiE].x;
            if (!isItemMoves[guiE] && Mathf.Abs(itemX) < Cons.moveH) return;

            itemX = Tool.UnPxH(itemX);
            itemDragVal += itemX;
            itemCurrVal += itemX;
            ValidItemVal(168f);

            itemTime = 0.1f;
            isDragItem = true;
            itemPosis[guiE] = posi;
            isItemMoves[guiE] = true;

            if (isItem) {
                Tool.ActComp(false, itemOn);
            }
            return;
        }
    }

    public override void MouseUp(GUIElement guiE, Vector3 posi) {
        if (guiE == close) {
            // Hiding destroys the instance; the task hook runs afterwards.
            isAct = false;
			TaskManager.OptFunc(44);
            return;
        }

        if (guiE.gameObject.layer == Constants.LAYER_TEMP1) {
            int idx = int.Parse(guiE.name);
            // Tab 5 (bone) is ignored while SwithPlat.IsShowBoneView() is true.
            if (idx != 5 || !SwithPlat.IsShowBoneView())
            {
                typeIdx = idx;
            }
            return;
        }

        bool isSubMin = guiE.gameObject.layer == Constants.LAYER_TEMP2,
             isSub = guiE.gameObject.layer == Constants.LAYER_TEMP3;
        if (isSubMin || isSub || guiE == bgL) {
            float subY = Mathf.Abs(posi.y - subPosis[guiE].y);
            // The final pointer movement is applied first if it passed the threshold or a drag was
            // already under way.
            if (subY > Cons.moveV || isSubMoves[guiE] && subY > 0) MouseMove(guiE, posi);

            subPosis.Del(guiE);
            // When Del reports the element as moved, a strict clamp follows and, if it bit, a
            // 0.2-second ease back into range; otherwise a tap on a TEMP2 button selects that sub.
            if (isSubMoves.Del(guiE)) {
                if (ValidSubVal(0f)) {
                    subTime = 0.2f;
                    isDragSub = true;
                }
            } else if (isSubMin) {
                subIdx = int.Parse(guiE.name);
            }
            return;
        }

        bool isItem = guiE.gameObject.layer == Constants.LAYER_ITEM,
             isBg = guiE.gameObject.layer == Constants.LAYER_BG;
        if (isItem || isBg) {
            float itemX = Mathf.Abs(posi.x - itemPosis[guiE].x);
            if (itemX > Cons.moveH || isItemMoves[guiE] && itemX > 0) MouseMove(guiE, posi);

            itemPosis.Del(guiE);
            if (isItemMoves.Del(guiE)) {
                // With a neighbour page visible, the release snaps either to it or back to the
                // current page. Example: a next page at nbX 800 gives 800 - 375 = 425 < 480, so
                // dis = 200 - 800 = -600 and a swap is armed. The previous page swaps when nbX
                // exceeds -455.
                if (Tool.CompAct(nbBg1)) {
                    float nbX = Tool.GuiEH(nbBg1);
                    float dis;
                    if ((nbType == NbType.Next && nbX - itemHalfD < itemH + itemEdge) ||
                        (nbType == NbType.Prev && nbX + itemHalfD > itemH - itemEdge)) {
                        dis = itemH - nbX;
                        isSwap = true;
                        SoundManager.Instance.PlaySound("chg_page", false);
                    } else {
                        dis = itemH - Tool.GuiEH(currBg1);
                    }
                    UpdItemDragVal(dis);

                    itemTime = 0.16f;
                    isDragItem = true;
                } else if (ValidItemVal(0f)) {
                    itemTime = 0.16f;
                    isDragItem = true;
                }
                return;
            } else if (isItem) {
                // A tap looks up the item by its sId name and opens ConfirmUi layout 1 with the
                // icon texture.
                ShopItem data = ShopMgr.i[guiE.name];
                Texture tt = (guiE as GUITexture).texture;

                Tool.ActComp(false, itemOn);
                ConfirmUi.iLayout(1, data, tt);
                return;
            }
            return;
        }
        if (guiE == prevOver || guiE == prev) {
            // The turn happens only if the press lit the arrow, which MouseDown skips during a
            // drag. Prev moves content by +itemDelta and next by -itemDelta.
            if (Tool.CompAct(prevOn)) {
                Tool.ActComp(true, prev);
                Tool.ActComp(false, prevOn);
                TurnPage(itemDelta);
            }
            return;
        }
        if (guiE == nextOver || guiE == next) {
            if (Tool.CompAct(nextOn)) {
                Tool.ActComp(true, next);
                Tool.ActComp(false, nextOn);
                TurnPage(-itemDelta);
            }
            return;
        }
        if (guiE == getBone) {
            getBone.texture = getBoneTt;
            // Restores the button texture and asks Native for a free bone.
            Native.i.GetFreeBone(null);
            return;
        }
    }

    /// <summary>
    /// Each frame SmoothDamp takes a step from 0 toward the remaining subDragVal, and every sub
    /// button of the current category moves by it. Below 1 unit the drag ends.
    /// </summary>
    private void DragSub() {
        if (Mathf.Abs(subDragVal) < 1f) {
            StopDragSub();
            return;
        }

        float v = Mathf.SmoothDamp(0, subDragVal, ref subSpeed, subTime);
        subDragVal -= v;
        GUITexture[] dis = typeSubss[typeIdx];
        foreach (GUITexture temp in dis) {
            Tool.GuiEDeltaV(temp, v);
        }
        GUITexture[] disOn = typeSubOnss[typeIdx];
        foreach (GUITexture temp in disOn) {
            Tool.GuiEDeltaV(temp, v);
        }
    }
    /// <summary>
    /// Subtracting the unapplied remainder leaves subCurrVal equal to the applied offset, which is
    /// then saved for the current category.
    /// </summary>
    private void StopDragSub() {
        isDragSub = false;
        subSpeed = 0;
        subCurrVal -= subDragVal;
        subDragVal = 0;
        subCurrVals[typeIdx] = subCurrVal;
    }

    /// <summary>
    /// Clamps the target to [-delta, subMaxVal + delta] and shifts subDragVal by the same amount,
    /// so the easing heads for the clamped value. Returns true when it clamped.
    /// </summary>
    private bool ValidSubVal(float delta) {
        float min = 0 - delta,
              max = subMaxVal + delta;

        if (subCurrVal < min) {
            subDragVal += min - subCurrVal;
            subCurrVal = min;
            return true;
        }
        if (max < subCurrVal) {
            subDragVal -= subCurrVal - max;
            subCurrVal = max;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the eight slots from index nPerPage * subPage at itemH, hiding slots without data.
    /// Example: 20 items on page 2 fill slots 0-3 and hide 4-7.
    /// </summary>
    private void LayoutCurr() {
        int start = nPerPage * subPage;
        for (int i = 0; i < nPerPage; i ++) {
            GUITexture currItem = currItems[i],
                       currBg = currBgs[i],
                       currPriceBg = currPriceBgs[i],
                       curLockBg = currLockBgs[i],
                       curGuiVip = currGuiVIPArr[i];
            GUIText currPriceNum = currPriceNums[i];
            int posi = start + i;
            ShopItem data = posi < subDatas.Count ? subDatas[posi] : null;
            if (data == null) {
                Tool.ActComp(false, currItem, currBg, currPriceBg, currPriceNum, curLockBg, curGuiVip);
            } else {
                ItemCont(currItem, currBg, currPriceBg, currPriceNum, curLockBg, curGuiVip, data);
                ItemPosi(currItem, currBg, currPriceBg, currPriceNum, curLockBg, curGuiVip, data, i, itemH);
            }
        }
    }
    /// <summary>
    /// Places the neighbour page one itemDelta right (Next) or left (Prev) of currBg1, and does
    /// nothing if that page index lies outside subDatas.
    /// </summary>
    private void LayoutNb(NbType type) {
        int mul = type == NbType.Next ? 1 : -1;
        int start = nPerPage * (subPage + mul);
        if (start < 0 || start >= subDatas.Count) return;

        float midH = (Tool.GuiEH(currBg1) + mul * itemDelta);
        for (int i = 0; i < nPerPage; i ++) {
            GUITexture nbItem = nbItems[i],
                       nbBg = nbBgs[i],
                       nbPriceBg = nbPriceBgs[i],
                       nbLockBg = nbLockBgs[i],
                       nbGuiVip = guiVIPArr[i];
            GUIText nbPriceNum = nbPriceNums[i];
            int posi = start + i;
            ShopItem data = posi < subDatas.Count ? subDatas[posi] : null;
            // Content is reloaded only when the side changed; on the same side the slots are just
            // repositioned, and the first empty slot ends the loop since the rest are already
            // hidden.
            if (nbType != type) {
                if (data == null) {
                    Tool.ActComp(false, nbItem, nbBg, nbPriceBg, nbPriceNum, nbLockBg, nbGuiVip);
                    continue;
                }
                data = subDatas[posi];
                ItemCont(nbItem, nbBg, nbPriceBg, nbPriceNum, nbLockBg, nbGuiVip, data);
            } else if (data == null) {
                break;
            }
            ItemPosi(nbItem, nbBg, nbPriceBg, nbPriceNum, nbLockBg, nbGuiVip, data, i, midH);
        }
        nbType = type;
    }

    /// <summary>
    /// Names the item and background after sId so GetItemBg and ShopMgr's lookup on tap match them.
    /// The price icon is colour leaf, rmb for cash, otherwise money; pay items switch to the pay
    /// background and cash icon.
    /// </summary>
    private void ItemCont(GUITexture item, GUITexture itemBg, GUITexture priceBg, GUIText priceNum,
      GUITexture lockBg, GUITexture guiVIP, ShopItem data) {
        item.name = data.sId;
        item.texture = Store.i.GetIconTt(data.std.iconId);

        itemBg.name = data.sId;
        itemBg.texture = itemBgTt;

        priceBg.name = String.Concat(data.sId, "price");
        if (data.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY)
        {
            priceBg.texture = m_picColorLeaf;
        }
        else
        {
            priceBg.texture = data.isCash ? rmbTt : moneyTt;
        }

        priceNum.name = String.Concat(data.sId, data.sPrice);
        priceNum.text = data.sPrice;

        if (PayAction.IsPayItem(data))
        {
            itemBg.texture = payBgTt;
            priceBg.texture = cashTt;

            // On the WEB_QQ platform, a pay item whose bone id maps to Plat.WEB_QQ shows the qq
            // price icon.
            if (Native.i.myPlat == MyPlat.WEB_QQ)
            {
                int plat = Global.BoneId2Plat(data.nId);
                if (plat == Plat.WEB_QQ)
                {
                    priceBg.texture = qqTt;
                }
            }
        }
        
        Tool.ActComp(true, item, itemBg, priceBg, priceNum, guiVIP);
        // The lock shows when the item's level or VIP requirement exceeds the user's; the VIP
        // badge shows only for a VIP requirement above 0.
        Tool.ActComp(data.std.lvl > DataFactory.MyUserData.level || data.std.vip > DataFactory.MyUserData.vipLvl, lockBg);
        Tool.ActComp(data.std.vip > 0, guiVIP);
        guiVIP.texture = ResRef.i.vipLvs(data.std.vip);
    }
    /// <summary>
    /// Even indices go in the top row (h 360) and odd ones in the bottom row (h 200); pairs share a
    /// column 170 apart. Example: idx 5 with initH 200 gives w = 425 - 85 + 200 = 540.
    /// </summary>
    private void ItemPosi(GUITexture item, GUITexture itemBg, GUITexture priceBg, GUIText priceNum,
        GUITexture lockBg, GUITexture guiVIP, ShopItem data, int idx, float initH) {
        float w = 85 * idx, h;
        if (Tool.IsOdd(idx)) {
            w -= 85;
            h = 200;
        } else {
            h = 360;
        }
        w += initH;
        // GUITexture
        Tool.GuiEHV(item, w + 10, h + 10);
        Tool.GuiEHV(itemBg, w, h);
        Tool.GuiEHV(priceBg, w, h - 5);
        Tool.GuiEHV(priceNum, w + 134, h + 14);
        Tool.GuiEHV(lockBg, w + 90, h + 90);
        Tool.GuiEHV(guiVIP, w, h + 120);
        Global.i.ScaleIcon(item, data.std.iconScale);
    }

    /// <summary>
    /// Searches the current slots first, then the neighbour slots; returns null if neither has the
    /// id.
    /// </summary>
    private GUITexture GetItemBg(string id) {
        GUITexture dis = GetItemBg(id, currBgs);
        if (dis == null) {
            dis = GetItemBg(id, nbBgs);
        }
        return dis;
    }
    private GUITexture GetItemBg(string id, GUITexture[] bgs) {
        foreach (GUITexture temp in bgs) {
            if (temp.name == id) {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// Moves only the leading run of active current slots; neighbour slots follow because LayoutNb
    /// repositions them relative to currBg1 each frame.
    /// </summary>
    private void DragItem() {
        if (Mathf.Abs(itemDragVal) < 1f) {
            StopDragItem();
            return;
        }

        float itemX = Mathf.SmoothDamp(0, itemDragVal, ref itemSpeed, itemTime);
        itemDragVal -= itemX;
        for (int i = 0; i < nPerPage; i ++) {
            GUITexture currItem = currItems[i];
            if (currItem == null || !Tool.CompAct(currItem)) {
                break;
            }
            Tool.GuiEDeltaH(currItem, itemX);
            Tool.GuiEDeltaH(currBgs[i], itemX);
            Tool.GuiEDeltaH(currPriceBgs[i], itemX);
            Tool.GuiEDeltaH(currPriceNums[i], itemX);
            Tool.GuiEDeltaH(currLockBgs[i], itemX);
            Tool.GuiEDeltaH(currGuiVIPArr[i], itemX);
        }

        // When the page has moved right of its origin, the previous page is the one coming into
        // view.
        bool isPrev = Tool.CompX(currBg1) > itemUiH;
        LayoutNb(isPrev ? NbType.Prev : NbType.Next);
        // Once a threshold is crossed, subPage steps and the arrays swap, with subPage held within
        // [0, subDivMax].
        if (isSwap) {
            float nbX = Tool.GuiEH(nbBg1);
            if (nbType == NbType.Next && nbX - itemHalfD < itemH + itemEdge) {
                subPage ++;
                if (subPage <= subDivMax) {
                    SwapItem(NbType.Prev);
                } else {
                    subPage = subDivMax;
                }
            }
            if (isSwap && nbType == NbType.Prev && nbX + itemHalfD > itemH - itemEdge) {
                subPage --;
                if (subPage > -1) {
                    SwapItem(NbType.Next);
                } else {
                    subPage = 0;
                }
            }
        }
    }
    /// <summary>
    /// Folds the unapplied remainder out of the target, the item counterpart of StopDragSub.
    /// </summary>
    private void StopDragItem() {
        isDragItem = false;
        itemSpeed = 0;
        itemCurrVal -= itemDragVal;
        itemDragVal = 0;
    }

    /// <summary>
    /// Exchanging arrays turns the neighbour page into the current one without relayout. type names
    /// the side the old page now sits on, so LayoutNb refills it only when needed. The new page
    /// number is then saved.
    /// </summary>
    private void SwapItem(NbType type) {
        GUITexture[] disCurr;

        disCurr = currItems   ;
        currItems    = nbItems   ;
        nbItems      = disCurr   ;
        disCurr = currBgs     ;
        currBgs      = nbBgs     ;
        nbBgs        = disCurr   ;
        disCurr = currPriceBgs;
        currPriceBgs = nbPriceBgs;
        nbPriceBgs   = disCurr   ;

        GUIText[] disText = currPriceNums;
        currPriceNums = nbPriceNums;
        nbPriceNums = disText;

        disCurr = currLockBgs;
        currLockBgs = nbLockBgs;
        nbLockBgs = disCurr;

        disCurr = currGuiVIPArr;
        currGuiVIPArr = guiVIPArr;
        guiVIPArr = disCurr;

        UpdBg1();
        UpdBtn();
        subPagess[typeIdx][subIdx] = subPage;

        nbType = type;
        isSwap = false;
    }

    private void UpdBg1() {
        currBg1 = currBgs[0];
        nbBg1 = nbBgs[0];
    }

    /// <summary>
    /// Prev is hidden on the first page and next on the last.
    /// </summary>
    private void UpdBtn() {
        Tool.ActComp(subPage != 0, prev, prevOver);
        Tool.ActComp(subPage != subDivMax, next, nextOver);
    }

    /// <summary>
    /// The allowed range is [itemMinVal - delta, delta]. Example: subDivMax 2 gives a strict
    /// minimum of -1500.
    /// </summary>
    private bool ValidItemVal(float delta) {
        float min = itemMinVal - delta,
              max = 0 + delta;

        if (itemCurrVal < min) {
            itemDragVal += min - itemCurrVal;
            itemCurrVal = min;
            return true;
        }
        if (max < itemCurrVal) {
            itemDragVal -= itemCurrVal - max;
            itemCurrVal = max;
            return true;
        }
        return false;
    }

    /// <summary>
    /// The target aligns currBg1 back to itemH plus one page. Example: with currBg1 at 200, next
    /// turns by 200 - 200 - 750 = -750.
    /// </summary>
    private void TurnPage(float delta) {
        float val = itemH - Tool.GuiEH(currBg1) + delta;
        UpdItemDragVal(val);
        isSwap = true;
        itemTime = 0.16f;
        isDragItem = true;
        SoundManager.Instance.PlaySound("chg_page", false);
    }

    /// <summary>
    /// Replaces the pending movement while keeping itemCurrVal equal to the applied offset plus the
    /// pending one.
    /// </summary>
    private void UpdItemDragVal(float val) {
        itemCurrVal -= itemDragVal;
        itemDragVal = val;
        itemCurrVal += itemDragVal;
    }

    private void UpdMoney() {
        moneyTx.text = DataFactory.MyUserData.sGameMoney;
        rmbTx.text = DataFactory.MyUserData.sRMBMoney;
        txtBindBone.text = DataFactory.MyUserData.bindRMB.ToString();
        txtColorLeaf.text    = DataFactory.MyUserData.m_nLeaf.ToString();
    }
    /// <summary>
    /// The sale badge texture is indexed by the user's VIP level.
    /// </summary>
    private void UpdVipLv() {
        txtVIPVal.text = DataFactory.MyUserData.vipVal.ToString() + " P";
        saleOff.texture = saleOffTts[DataFactory.MyUserData.vipLvl];
    }
    /// <summary>
    /// A null portrait keeps the current texture.
    /// </summary>
    private void UpdHead(Texture2D tt) {
        if (tt == null) {
            Debug.LogWarning("[ShopUi.UpdHead] My portrait texture is null.");
            return;
        }
        head.texture = tt;
    }

    /// <summary>
    /// The getter reads the remembered sub of the remembered category. While hidden, the setter
    /// stores the value and shows the screen, which rebuilds the category and then this sub.
    /// </summary>
    private int subIdx {
        get {
            return subRecs[typeRec];
        } set {
            if (_subIdx == value) {
                return;
            }

            if (!isAct) {
                subRecs[typeIdx] = value;
                isAct = true;
                return;
            }

            if (_subIdx > -1) {
                Tool.ActComp(true, typeSubss[typeIdx][_subIdx]);
                Tool.ActComp(false, typeSubOnss[typeIdx][_subIdx]);
                StopDragItem();
            } else {
                Tool.ActComp(true, typeSubss[typeIdx]);
            }
            // Without a sale list, sub 0 stays hidden even after all sub buttons were revealed
            // above.
            if (!BaseData.isOnSales ||
                ShopMgr.i[typeIdx, 0] == null ||
                ShopMgr.i[typeIdx, 0].Count <= 0) {
                Tool.ActComp(false, typeSubss[typeIdx][0]);
                Tool.ActComp(false, typeSubOnss[typeIdx][0]);
            }
            Tool.ActComp(true, typeSubOnss[typeIdx][value]);
            Tool.ActComp(false, typeSubss[typeIdx][value], nbItems, nbBgs, nbPriceBgs, nbPriceNums);

            // The page offset follows the saved page: itemCurrVal is -750 per page. Example: page
            // 1 gives -750.
            subDatas = ShopMgr.i[typeIdx, value];
            subPage = subPagess[typeIdx][value];
            subDivMax = Tool.DivIdx(subDatas.Count, nPerPage);
            itemCurrVal = subPage * -itemDelta;
            itemMinVal = subDivMax * -itemDelta;
            nbType = NbType.Curr;
            LayoutCurr();
            UpdBtn();

            _subIdx = value;
            subRecs[typeIdx] = value;
            // The sale sub always shows badge 6; other subs show the VIP-level badge only when
            // ShopMgr.i.saleOff is below 1.
            if (_subIdx == 0) {
                saleOff.texture = saleOffTts[6];
                Tool.ActComp(true, saleOff);
            } else {
                saleOff.texture = saleOffTts[DataFactory.MyUserData.vipLvl];
                Tool.ActComp(ShopMgr.i.saleOff < 1f, saleOff);
            }

            SoundManager.ClickBtn();
        }
    }

    /// <summary>
    /// The category must be set first, because the subIdx setter indexes its arrays through
    /// typeIdx.
    /// </summary>
    private void _ActPage(int type, int sub) {
        typeIdx = type;
        subIdx = sub;
    }
    /// <summary>
    /// The page is stored first so the subIdx setter reads it back from subPagess.
    /// </summary>
    private void _ActPage(int type, int sub, int page) {
        subPagess[type][sub] = page;
        typeIdx = type;
        subIdx = sub;
    }

    /// <summary>
    /// Clears the load latch after destroying the instance, so the next Act loads the level again.
    /// </summary>
    private void Gc() {
        Tool.Destroy(this);
        Tool.MemoryUpDeep();
        isLoadLv = false;
    }
}
