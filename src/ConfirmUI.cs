/*
 * Shows a confirmation dialog for one shop item, either as a purchase (type 1) or a gift choice
 * (type 2), with extra boy/girl and nickname controls when MyGameData.type is 0. The static
 * iLayout stores the mode and callbacks, then either lays out the existing instance or keeps the
 * item and icon and loads the "ConfirmUi" level. Awake registers the loaded instance in i, and
 * Start builds the elements before PostStart shows any pending item. Layout works out what the
 * player cannot afford or lacks, Posi stacks the visible pieces and Cont fills in text and
 * textures. Mouse handlers swap pressed textures on down and act on up, and closing through isAct
 * clears the stored mode and callbacks.
 */
using UnityEngine;

public class ConfirmUi : MouseUi {
    /// <summary>
    /// These are never created here; Start only initialises and places them, so they must already
    /// be assigned when the component starts.
    /// </summary>
    public GUITexture bgT, bgAdopt, bgM, bgTip, bgB, close, buy, pay, boy, girl, yes;
    private GUIText m_btnCloseText;
    private GUIText m_btnBuyText;
    private GUIText m_btnPayText;
    private GUIText m_btnBoyText;
    private GUIText m_btnGirlText;
    /// <summary>
    /// Most buttons come in a normal/"On" pair: MouseDown sets the On texture and MouseUp restores
    /// the normal one.
    /// </summary>
    public Texture2D closeTt, closeOnTt, buyTt, buyOnTt, payTt, payOnTt, boyTt,
    boyOnTt, girlTt, girlOnTt, sMoneyTt, sRmbTt, qqRmbTt, bMoneyTt, bRmbTt, m_picColorLeaf, disLineTt,
    cashTt, iconBgTt, picSltTt, picSltOnTt, picBtnVIP, picBtnVIPDown;
    public GUITexture iconBg, icon, priceBg, disLine;
    public GUIText detail, title, priceNum, priceOffNum, tip, nick;
    public Rect nickRect;
    public ShopItem buyData;
    /// <summary>
    /// Heights read once in Start; Posi adds them to its running coordinate to stack pieces, and
    /// the price background switches between the small (S) and big (B) size.
    /// </summary>
    public float bgBV, bgTipV, bgMV, bgAdoptV, bgPriceSV, bgPriceBV;
    private bool _isAct;
    /// <summary>
    /// Set by Posi; decides whether the pay button reads "become VIP" or "get", and which action
    /// MouseUp takes.
    /// </summary>
    private bool needVIP;
    /// <summary>
    /// The live instance, set in Awake; stays null until the loaded level has created one.
    /// </summary>
    public static ConfirmUi i;

    public const int TYPE_SHOP = 1;
    public const int TYPE_GIFT = 2;
    /// <summary>
    /// Static so iLayout can set it before an instance exists. The isAct setter resets it to 0,
    /// which matches neither switch case, so the buy button then keeps whatever texture and label
    /// it had.
    /// </summary>
    private static int type;
    /// <summary>
    /// OkFunc only runs when the buy button is released in gift mode (type 2); CcFunc only runs
    /// after the close button closes the dialog.
    /// </summary>
    private static OkFunction OkFunc;	
    private static object okParam;
    private static CancelFunction CcFunc;	
    private static object ccParam;
    /// <summary>
    /// Item and icon waiting for a freshly loaded instance; a second iLayout before loading
    /// finishes overwrites them, so only the latest item is shown.
    /// </summary>
    private static ShopItem startData;
    private static Texture startTt;
    /// <summary>
    /// Stops a second level load while one is pending; Gc and LogoutGC clear it.
    /// </summary>
    private static bool isLoadLv;
    /// <summary>
    /// Kept across instances; empty means no nickname was entered. GcAdopt empties it.
    /// </summary>
    public static string nickStr = string.Empty;

    public static void iLayout(int type, ShopItem data, Texture tt) {
        ConfirmUi.iLayout(type, data, tt, null, null, null, null);
    }

    /// <summary>
    /// Mode and callbacks are stored before the instance check so they apply both to an immediate
    /// layout and to the deferred one run by PostStart.
    /// </summary>
    public static void iLayout(int t, ShopItem data, Texture tt, OkFunction OkF, object okP, CancelFunction CcF, object ccP) {
        type = t;
        OkFunc = OkF;
        okParam = okP;
        CcFunc = CcF;
        ccParam = ccP;
        if (ConfirmUi.i == null) {
            startData = data;
            startTt = tt;
            ConfirmUi.Act();
        }
        else ConfirmUi.i.Layout(data, tt);
    }

    public static void Act() {
        if (isLoadLv) return;
        isLoadLv = true;
        Native.i.LoadLv("ConfirmUi");
    }

    /// <summary>
    /// Destroys the instance through Gc, which also allows the level to be loaded again.
    /// </summary>
    public static void Unact() {
        if (ConfirmUi.i == null) return;
        ConfirmUi.i.Gc();
    }

    public static void iGcAdopt() {
        if (ConfirmUi.i == null) return;
        ConfirmUi.i.GcAdopt();
    }
    
    /// <summary>
    /// Only resets the load guard; it does not touch an existing instance.
    /// </summary>
    public static void LogoutGC()
    {
        isLoadLv = false;
    }

    /// <summary>
    /// Setting the same value does nothing, so the click sound plays only on a real change. Showing
    /// activates the elements every layout uses; Posi then decides the rest. Hiding deactivates
    /// everything and drops the item, mode and callbacks, which is why MouseUp copies CcFunc and
    /// OkFunc out or calls them before setting this to false.
    /// </summary>
    private bool isAct {
        get { return _isAct; }
        set {
            if (_isAct == value) return;
            _isAct = value;
            if (value) {
                Tool.ActComp(true, bgT, title, priceBg, bgM, iconBg, icon, detail, bgB, close, m_btnCloseText);
            }
            else {
                _Unact(); 
                buyData = null;
                type = 0;
                OkFunc = null;
                okParam = null;
                CcFunc = null;
                ccParam = null;
            }
            SoundManager.ClickBtn();
        }
    }

    public void Awake() {
        transform.parent = Global.i.transform;
        ConfirmUi.i = this;
    }

    /// <summary>
    /// Builds the generated elements, reads the heights Posi needs and fixes each element's GuiEH
    /// coordinate once; GuiEV coordinates are set per item in Posi.
    /// </summary>
    public void Start() {
        iconBg = Tool.BldGuiTt(iconBgTt, this, "Scene/ShopRes/Item/bg");
        icon = Store.i.GetIcon(this);
        // The QQ web platform uses its own price background; bgPriceSV below is measured from
        // whichever one was built.
        if (Native.i.myPlat == MyPlat.WEB_QQ) {
            priceBg = Tool.BldGuiTt(qqRmbTt, this, "Scene/ShopRes/Item/qqbg");
        }
        else priceBg = Tool.BldGuiTt(sRmbTt, this, "Scene/ShopRes/Item/rmbS");
        disLine = Tool.BldGuiTt(disLineTt, this, "Scene/ShopRes/Item/disLine");
        detail = FontTool.GetGUITextCC(this);
        title = FontTool.GetGUITextCC(this);
        priceNum = FontTool.GetGUITextWhiteMatCC(this);
        priceOffNum = FontTool.GetGUITextWhiteMatCC(this);
        tip = FontTool.GetGUITextCC(this);
        nick = FontTool.GetGUITextGrayMatCC(this, LocalLang.ConfirmUi.nickBg);
        bgBV = ResInfoMgr.i.GetPic("Scene/LoadRes/Confirm/BgB").v;
        bgTipV = ResInfoMgr.i.GetPic("Scene/LoadRes/Confirm/BgTip").v;
        bgMV = ResInfoMgr.i.GetPic("Scene/LoadRes/Confirm/BgM").v;
        bgAdoptV = ResInfoMgr.i.GetPic("Scene/LoadRes/Confirm/BgAdopt").v;
        bgPriceBV = ResInfoMgr.i.GetPic("Scene/ShopRes/Item/rmbB").v;
        bgPriceSV = Tool.UnPxV(priceBg.pixelInset.height);
        ResInfo close1 = ResInfoMgr.i.GetPic("Lang/Close");
        ResInfo boy1 = ResInfoMgr.i.GetPic("Scene/LoadRes/Confirm/Boy");
        Tool.InitGuiTt(bgT, "Scene/LoadRes/Confirm/BgT");
        Tool.InitGuiTt(bgAdopt, "Scene/LoadRes/Confirm/BgAdopt");
        Tool.InitGuiTt(bgM, "Scene/LoadRes/Confirm/BgM");
        Tool.InitGuiTt(bgTip, "Scene/LoadRes/Confirm/BgTip");
        Tool.InitGuiTt(bgB, "Scene/LoadRes/Confirm/BgB");
        Tool.InitGuiTt(close, "Lang/Close");
        // Buy and pay start from the close button's resource, so they share its size; their
        // textures are replaced when pressed or laid out.
        Tool.InitGuiTt(buy, "Lang/Close");
        Tool.InitGuiTt(pay, "Lang/Close");

        Tool.InitGuiTt(boy, "Scene/LoadRes/Confirm/Boy");
        Tool.InitGuiTt(girl, "Scene/LoadRes/Confirm/Girl");
        Tool.InitGuiTt(yes, "Scene/LoadRes/Confirm/Yes");

        m_btnBoyText = GameUtils.GetGUITextBtnMat(this.transform, "m_btnBoyText", TextAnchor.MiddleCenter, 200.0f + boy1.h / 2, 370 + boyTt.height / 2, LocalLang.UITxtConst.BTNBOY);
        m_btnGirlText = GameUtils.GetGUITextBtnMat(this.transform, "m_btnGirlText", TextAnchor.MiddleCenter, 480.0f + boy1.h / 2, 370 + boyTt.height / 2, LocalLang.UITxtConst.BTNGIRL);

        // Zero coordinates are placeholders: Start and Posi set both coordinates for these labels
        // later.
        m_btnCloseText = GameUtils.GetGUITextBtnMat(this.transform, "m_btnCloseText", TextAnchor.MiddleCenter, 0.0f, 0.0f, LocalLang.UITxtConst.BTNCLOSE);
        m_btnPayText = GameUtils.GetGUITextBtnMat(this.transform, "m_btnPayText", TextAnchor.MiddleCenter, 0.0f, 0.0f, LocalLang.UITxtConst.BTNGET);
        m_btnBuyText = GameUtils.GetGUITextBtnMat(this.transform, "m_btnBuyText", TextAnchor.MiddleCenter, 0.0f, 0.0f, LocalLang.UITxtConst.BTNBUY);

        Tool.GuiEH(bgT, 175);
        Tool.GuiEH(bgAdopt, 175);
        Tool.GuiEH(bgM, 175);
        Tool.GuiEH(bgTip, 175);
        Tool.GuiEH(bgB, 175);

        Tool.GuiEH(buy, 510);
        Tool.GuiEH(m_btnBuyText, 510 + close1.h / 2);
        Tool.GuiEH(pay, 510);
        Tool.GuiEH(m_btnPayText, 510 + close1.h / 2);

        Tool.GuiEH(boy, 217);
        Tool.GuiEH(m_btnBoyText, 200 + boy1.h / 2);
        Tool.GuiEH(girl, 482);
        Tool.GuiEH(m_btnGirlText, 480 + boy1.h / 2);
        Tool.GuiEH(yes, 494);
        Tool.GuiEH(iconBg, 226);
        Tool.GuiEH(icon, 236);
        Tool.GuiEH(priceBg, 580);
        Tool.GuiEH(disLine, 646);
        Tool.GuiEH(detail, 560);
        Tool.GuiEH(title, 383);
        Tool.GuiEH(priceNum, 678);
        Tool.GuiEH(priceOffNum, 678);
        Tool.GuiEH(tip, 480);
        Tool.GuiEH(nick, 480);

        // Every dialog element gets the same confirm depth.
        Tool.DepthComp(Cons.confirmDepth,
                       bgT, title, priceBg, priceNum, priceOffNum, disLine, bgAdopt,
                       boy, m_btnBoyText, girl, m_btnGirlText, yes, nick,
                       bgM, iconBg, icon, detail, bgTip, tip, bgB, close, m_btnCloseText, buy, m_btnBuyText, pay, m_btnPayText);
        // Everything starts hidden; PostStart then shows the dialog only if iLayout left an item
        // waiting.
        _Unact();
        PostStart();
    }

    /// <summary>
    /// Consumes the pending item once and clears it, so a later Start cannot show it again.
    /// </summary>
    private void PostStart() {
        if (startData == null) return;
        this.Layout(ConfirmUi.startData, ConfirmUi.startTt);
        ConfirmUi.startData = null;
        ConfirmUi.startTt = null;
    }

    /// <summary>
    /// Deactivates the component's parts while leaving the GameObject itself active.
    /// </summary>
    private void _Unact() {
        Tool.ActComp(false, this);
        Tool.SetActiveSelf(gameObject, true);
    }

    /// <summary>
    /// The nickname text field only exists in the mode with adopt controls (MyGameData.type 0).
    /// </summary>
    public void OnGUI() {
        if (DataFactory.MyGameData.type == 0) this.IptGui();
    }

    /// <summary>
    /// Presses on the adopt background or the nickname hint are ignored entirely, so they do not
    /// hide the keyboard; any other press hides it first.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi) {
        if (guiE == bgAdopt || guiE == nick) return;
        Native.i.UnactKb();
        if (guiE == close 
            || guiE == m_btnCloseText){
                close.texture = closeOnTt;
                m_btnCloseText.text = LocalLang.UITxtConst.BTNCLOSE;
            }
        else if (guiE == buy 
            || guiE == m_btnBuyText) {
            // The pressed look depends on the mode: shop buy or gift choose. With type 0 the
            // button is left unchanged.
            switch (type) {
                case 1:
                    buy.texture = buyOnTt;
                    m_btnBuyText.text = LocalLang.UITxtConst.BTNBUY;
                    break;
                case 2:
                    buy.texture = picSltOnTt;
                    m_btnBuyText.text = LocalLang.UITxtConst.BTNCHOOSE;
                    break;
            }
            
        }
        else if (guiE == pay
                 || guiE == m_btnPayText) {
                        if (needVIP)
                        {
                            pay.texture = picBtnVIPDown;
                            m_btnPayText.text = LocalLang.UITxtConst.BTNBECOMEVIP;
                        }
                        else
                        {
                            pay.texture = payOnTt;
                            m_btnPayText.text = LocalLang.UITxtConst.BTNGET;
                        }
        }
        else if (guiE == boy || guiE == m_btnBoyText) {
            boy.texture = boyOnTt;
            girl.texture = girlTt;
            m_btnBoyText.text = LocalLang.UITxtConst.BTNBOY;
            m_btnGirlText.text = LocalLang.UITxtConst.BTNGIRL;
        }
        else if (guiE == girl || guiE == m_btnGirlText) {
            girl.texture = girlOnTt;
            boy.texture = boyTt;

            m_btnBoyText.text = LocalLang.UITxtConst.BTNBOY;
            m_btnGirlText.text = LocalLang.UITxtConst.BTNGIRL;
        }
    }

    /// <summary>
    /// Close copies the cancel callback and its argument before hiding, because the isAct setter
    /// clears them.
    /// </summary>
    public override void MouseUp(GUIElement guiE, Vector3 posi) {
        if (guiE == close || guiE == m_btnCloseText) {
            close.texture = closeTt;
            CancelFunction cc = CcFunc;
            object ccP = ccParam;
            isAct = false;
            if (cc != null) cc(ccP);
        }
        else if (guiE == buy || guiE == m_btnBuyText) {
            switch (type) {
                case 1:
                        buy.texture = buyTt;
                        // In adopt mode an empty nickname only shows an alert. Otherwise QQ web
                        // sends an adopt message with the nickname Base64-encoded, and other
                        // platforms call Adopt.MakeSure with the gender choice. The return skips
                        // the isAct = false below, so the dialog stays open.
                        if (DataFactory.MyGameData.type == 0) {
                            if (ConfirmUi.nickStr == string.Empty) {
                                MsgConfirmUI.i.Alert("10108");
                            }
                            else {
                                if (Native.i.myPlat == MyPlat.WEB_QQ) {
                                    GameUtils.SendMsg("qq","1","content",CommonUtils.Base64Encode(ConfirmUi.nickStr),
                                                      "msgtype","adoptmsg","openid",QQPlatform.GetInstance().openid,
                                                      "openkey",QQPlatform.GetInstance().openkey,"pf",QQPlatform.GetInstance().pf,
                                                      "pfkey",QQPlatform.GetInstance().pfkey);
                                }
                                else Adopt.i.MakeSure(buyData.sId, boy.texture == boyOnTt, ConfirmUi.nickStr);

                            }
                            return;
                        }
                        else {
                            // Too low a VIP level alerts and returns, keeping the dialog open.
                            if (DataFactory.MyUserData.vipLvl < buyData.std.vip) {
                                MsgConfirmUI.i.Alert("10184",buyData.std.vip.ToString());
                                return;
                            } else {
                                // Service items go through a second confirmation whose OK calls
                                // ShopMgr.BuyItem with the item id.
                                if (buyData.type == (int)KindType.SERVICE) {
                                    MsgConfirmUI.i.Alert(true, new OkFunction(ShopMgr.i.BuyItem), buyData.sId, null, null, "10056", buyData.std.name);
                                } else if (buyData.sId == "60201001"
                                    && DataFactory.MyUserData.foreverCardCnt >= Constants.MAX_DOG_CNT - 2) {
                                    MsgConfirmUI.i.Alert("10183", (Constants.MAX_DOG_CNT - 2).ToString());
                                } else if (buyData.sId == "60204001"
                                    && DataFactory.MyUserData.storage_maxdogs >= Constants.MAX_STORAGE_DOG_CNT) {
                                    MsgConfirmUI.i.Alert("10183", Constants.MAX_STORAGE_DOG_CNT.ToString());
                                } else {
                                    if (buyData.sId == "60203001"
                                        && (DataFactory.MyUserData.cardExpType == 2
                                            || DataFactory.MyUserData.cardExpType == 3)
                                        && !DataFactory.MyUserData.isCardExpExpire) { //体验卡未过期，不允许再购买体验卡
                                        MsgConfirmUI.i.Alert("10256");
                                    }
                                    else if(buyData.sId == "60203002"
                                        && DataFactory.MyUserData.cardExpType == 3
                                        && !DataFactory.MyUserData.isCardExpExpire){//永久体验卡未过期，不允许再购买体验卡
                                        MsgConfirmUI.i.Alert("10256");
                                    }
                                    else if (buyData.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY && buyData.nColorLeaf > DataFactory.MyUserData.m_nLeaf)//判断兑换的彩叶价格不能大于用户当前拥有量
                                    {
                                        MsgConfirmUI.i.Alert("10264");
                                        return;
                                    }
                                    else {
                                       
                                        ShopMgr.i.BuyItem(buyData.sId);
                                    }
                                }
                            }
                        }
                    break;
                // The callback runs before the isAct = false below, which would otherwise clear
                // OkFunc first.
                case 2:
                    buy.texture = picSltTt;
                    if (OkFunc != null) OkFunc(okParam);
                    break;
            }
            // Reached after a shop purchase attempt or a gift choice, unless a branch above
            // returned early.
            isAct = false;
        }
        else if (guiE == pay || guiE == m_btnPayText) {
            // Both branches close the dialog first, then open the VIP description or the page that
            // ShopUi.ActBonePage shows.
            if (needVIP) {
                pay.texture = picBtnVIP;
                isAct = false;
                MoneyAction.ShowVIPDes(0);
            } else {
                pay.texture = payTt;
                isAct = false;
                ShopUi.ActBonePage(null);
            }
        }
        else if (guiE == boy || guiE == m_btnBoyText) {
            // Moves the "yes" marker under the chosen button: 229 for boy, 494 for girl.
            Tool.GuiEH(yes, 229f);
            SoundManager.ClickBtn();
        }
        else if (guiE == girl || guiE == m_btnGirlText) {
            Tool.GuiEH(yes, 494f);
            SoundManager.ClickBtn();
        }
    }

    /// <summary>
    /// A price of 0 never counts as unaffordable in RMB: with saleRmb 0, isRmbPay is false whatever
    /// allRMB is. isPay also covers too little game money, but pay items are never flagged. isAct
    /// is set before Posi so the shared elements are active before Posi shows or hides the others.
    /// </summary>
    private void Layout(ShopItem data, Texture iconTt) {
        int saleRmb = GameUtils.GetSalePrice(data, data.rmb);
        int saleMoney = GameUtils.GetSalePrice(data, data.money);
        bool isRmbPay = saleRmb > 0 && DataFactory.MyUserData.allRMB < saleRmb;
        bool isPay = isRmbPay || DataFactory.MyUserData.gameMoney < saleMoney;
        bool isLv = data.std.lvl > DataFactory.MyUserData.level;
        bool isAdopt = DataFactory.MyGameData.type == 0;
        bool isVIP = DataFactory.MyUserData.vipLvl < data.std.vip;
        if (PayAction.IsPayItem(data)) isPay = false;
        buyData = data;
        
            isAct = true;
            this.Posi(isAdopt, isRmbPay, isPay, isLv, isVIP);
            this.Cont(iconTt, isRmbPay, isPay, isLv, isVIP);
            // Outside adopt mode the stored nickname is cleared.
            if (!isAdopt) this.GcAdopt();
    }

    /// <summary>
    /// Stacks pieces from the bottom background upward, adding each piece's height to posiV.
    /// Example: outside adopt mode with nothing blocking, bgB sits at 25 + 66 + 39 = 130, and the
    /// buttons at 130 + bgBV - 90.
    /// </summary>
    private void Posi(bool isAdopt, bool isRmbPay, bool isPay, bool isLv, bool isVIP) {
        float posiV = 25;
        ResInfo close1 = ResInfoMgr.i.GetPic("Lang/Close");
        if (!isAdopt) posiV += 66;
        if (!isPay && !isLv && !isVIP)
            posiV += 39;
        Tool.GuiEV(bgB, posiV);
        posiV += bgBV;
        Tool.GuiEV(close, posiV - 90);
        Tool.GuiEV(m_btnCloseText, posiV - 90 + close1.v / 2);
        // When blocked, buy is hidden and a tip is shown. An RMB shortage shows a "get" button,
        // except for the RING item whose sub-index matches RING_GW. Otherwise a VIP shortage shows
        // a "become VIP" button. Otherwise only the close button shows, placed at 388 instead of
        // 265. The RMB case wins over the VIP case.
        if (isPay || isLv || isVIP) {

            Tool.ActComp(true, bgTip, tip);
            Tool.ActComp(false, buy, m_btnBuyText);
            if (isRmbPay && !(buyData.type == (int)KindType.RING && buyData.subIdx == Global.ItemSub2Idx((int)ItemType.RING_GW))) {
                Tool.ActComp(true, pay, m_btnPayText);
            
                Tool.GuiEH(close, 265);
                Tool.GuiEH(m_btnCloseText, 265 + close1.h / 2);
                Tool.GuiEV(pay, posiV - 90);
                Tool.GuiEV(m_btnPayText, posiV - 90 + close1.v / 2);
                pay.texture = payTt;
                m_btnPayText.text = LocalLang.UITxtConst.BTNGET;
                needVIP = false;
            }else if(isVIP)
            {
                Tool.ActComp(true, pay, m_btnPayText);
             
                Tool.GuiEH(close, 265);
                Tool.GuiEH(m_btnCloseText, 265 + close1.h / 2);
                Tool.GuiEV(pay, posiV - 90);
                Tool.GuiEV(m_btnPayText, posiV - 90 + close1.v / 2);
                pay.texture = picBtnVIP;
                m_btnPayText.text = LocalLang.UITxtConst.BTNBECOMEVIP;
                needVIP = true;
            } else {
                Tool.ActComp(false, pay, m_btnPayText);
                
                Tool.GuiEH(close, 388);
                Tool.GuiEH(m_btnCloseText, 388 + close1.h / 2);
            }
            Tool.GuiEV(bgTip, posiV);
            Tool.GuiEV(tip, posiV + bgTipV / 2);
            posiV += bgTipV;
            // The nickname field rectangle moves with the layout: 118 here, 159 when no tip band
            // is shown.
            nickRect = Tool.PxRect(213, 118, 534, 58);
        }
        else {
            Tool.ActComp(true, buy, m_btnBuyText);
            Tool.ActComp(false, pay, m_btnPayText, bgTip, tip);
            
            Tool.GuiEH(close, 265);
            Tool.GuiEV(buy, posiV - 90);
            Tool.GuiEH(m_btnCloseText, 265 + close1.h / 2);
            Tool.GuiEV(m_btnBuyText, posiV - 90 + close1.v / 2);
            switch (type) {
                case 1:
                    buy.texture = buyTt;
                    m_btnBuyText.text = LocalLang.UITxtConst.BTNBUY;
                    break;
                case 2:
                    buy.texture = picSltTt;
                    m_btnBuyText.text = LocalLang.UITxtConst.BTNCHOOSE;
                    break;
            }
            nickRect = Tool.PxRect(213, 159, 534, 58);
        }
        Tool.GuiEV(bgM, posiV);
        Tool.GuiEV(iconBg, posiV + 3);
        Tool.GuiEV(icon, posiV + 13);
        Tool.GuiEV(detail, posiV + bgMV / 2);
        posiV += bgMV;
        // The nickname hint shows only while no nickname is stored. On iPhone and OSX the boy/girl
        // labels' coordinate is reduced by 100. useGUILayout follows adopt mode, since OnGUI draws
        // the field only then.
        if (isAdopt) {
            Tool.ActComp(true, bgAdopt, boy, m_btnBoyText, girl, m_btnGirlText, yes);
            Tool.ActComp(nickStr == string.Empty, nick);
            Tool.GuiEV(bgAdopt, posiV);
            Tool.GuiEV(boy, posiV + 16);
            Tool.GuiEV(girl, posiV + 16);
            float temp = posiV;



            if (SwithPlat.isIPhone || SwithPlat.isOSX) {
                temp -= 100;
            }
            Tool.GuiEV(m_btnBoyText, temp + 16 + boyTt.height / 2);
            Tool.GuiEV(m_btnGirlText, temp + 16 + girlTt.height / 2);
            Tool.GuiEV(yes, posiV + 34);
            posiV += bgAdoptV;
            Tool.GuiEV(nick, posiV - 30);
            this.useGUILayout = true;
        }
        else {
            Tool.ActComp(false, bgAdopt, boy, m_btnBoyText, girl, m_btnGirlText, yes, nick);
            this.useGUILayout = false;
        }
        Tool.GuiEV(bgT, posiV);
        Tool.GuiEV(title, posiV + 30);
        // Sales show the big price background with two price lines and a strike line; otherwise a
        // single price on the small background.
        if (GameUtils.IsSaleOff(buyData) || (BaseData.isOnSales && buyData.isPromotion)) {
            Tool.ActComp(true, priceNum, priceOffNum, disLine);
            Tool.GuiTtV(priceBg, bgPriceBV);
            Tool.GuiEV(priceBg, posiV + 2);
            Tool.GuiEV(disLine, posiV + 30);
            Tool.GuiEV(priceNum, posiV + 44);
            Tool.GuiEV(priceOffNum, posiV + 20);
        }
        else {
            Tool.ActComp(true, priceNum);
            Tool.GuiTtV(priceBg, bgPriceSV);
            Tool.GuiEV(priceBg, posiV + 12);
            Tool.GuiEV(priceNum, posiV + 31);
        }
    }

    /// <summary>
    /// A global promotion wins over a shop sale for the discounted figure; both switch the money
    /// and RMB icons to their big variants.
    /// </summary>
    private void Cont(Texture iconTt, bool isRmbPay, bool isPay, bool isLv, bool isVIP) {
        title.text = buyData.std.name;
        detail.text = buyData.std.des;
        icon.texture = iconTt;
        priceNum.text = buyData.sPrice;
        Texture2D sMoney;
        Texture2D sRmb;
        if (BaseData.isOnSales && buyData.isPromotion) {
            sMoney = bMoneyTt;
            sRmb = bRmbTt;
            priceOffNum.text = GameUtils.GetSaleOffPrice(buyData.nPrice, BaseData.saleOff).ToString();
        }
        else if(GameUtils.IsSaleOff(buyData)) {
            sMoney = bMoneyTt;
            sRmb = bRmbTt;
            priceOffNum.text = GameUtils.GetSaleOffPrice(buyData.nPrice, ShopMgr.i.saleOff).ToString();
        }
        else {
            sMoney = sMoneyTt;
            sRmb = sRmbTt;
        }

        // Price background priority: pay items (QQ or cash texture), then colour-leaf items, then
        // RMB or money by isCash.
        Texture2D sColorLeaf = m_picColorLeaf; //设置彩叶Tt
        if (PayAction.IsPayItem(buyData)) {
            if (Native.i.myPlat == MyPlat.WEB_QQ) {
                priceBg.texture = qqRmbTt;
            }
            else {
                priceBg.texture = cashTt;
            }
        }
        else if (buyData.m_nBuyType == ShopMgr.BUY_TYPE.COLOR_LEAF_BUY)//如果是彩叶兑换
        {
            priceBg.texture = sColorLeaf;
        }
        else priceBg.texture = buyData.isCash ? sRmb : sMoney;
        // Only one tip is shown, by priority: RMB shortage, then level (showing required and
        // current level), then VIP, then the general payment tip for short game money.
        if (isPay || isLv || isVIP) {
            if (isRmbPay) {
                tip.text = LocalLang.ConfirmUi.rmbTip;
            }
            else if (isLv) {
                tip.text = string.Format(LocalLang.ConfirmUi.lvTip, buyData.std.lvl, DataFactory.MyUserData.level);
            }
            else if(isVIP) {
                tip.text = string.Format(LocalLang.ConfirmUi.vipTip,buyData.std.vip);
            } else {
                tip.text = LocalLang.ConfirmUi.payTip;
            }

        }
    }
    
    /// <summary>
    /// Runs every OnGUI in adopt mode: redraws the nickname field from nickStr and stores the
    /// edited text back. The grey hint is hidden while the field has focus.
    /// </summary>
    private void IptGui() {
        Native.i.GuiTxSetting();
        ConfirmUi.nickStr = Native.i.NameField("Conf.nick", nickRect, ConfirmUi.nickStr, false, 12);
        if (Native.i.IsFieldFocus("Conf.nick")) {
            Tool.SetActiveSelf(nick.gameObject, false);
        }
    }

    /// <summary>
    /// Clears the stored nickname unless boyTt is unassigned.
    /// </summary>
    private void GcAdopt() {
        if (boyTt == null) return;
        ConfirmUi.nickStr = string.Empty;
    }

    /// <summary>
    /// Destroys the component and clears the load guard, so the next iLayout loads the level again.
    /// </summary>
    private void Gc() {
        Tool.Destroy(this);
        isLoadLv = false;
    }
}
