/*
 * Drives the pre-race and post-race sport screen: a menu of three modes (practice, match, bet), a
 * three-slot roster of player cards, a four-digit bet entry and a results panel. Activating the
 * screen through isAct slides the backgrounds and shows either the menu or, when Sport reports the
 * race is over, the results. Picking a mode binds currUs to that mode's static roster array, so
 * rosters survive between visits while currUs itself is cleared by Reset. Play confirms, starts
 * the race and deactivates the screen. Once the slide-out ends, control passes to SportInUi.
 */
using UnityEngine;

public class SportOutUi : MouseUi
{
    /// <summary>
    /// Number of roster slots and cards; also the required roster size checked by IsEnough.
    /// </summary>
    public const int uCnt = 3;

    public static SportOutUi i;

    /// <summary>
    /// One roster per mode, static so they outlive the UI instance; Init rebuilds all three empty,
    /// and SetUser puts the local user into the practice and match rosters only.
    /// </summary>
    private static User[] pUsers;
    private static User[] mUsers;
    private static User[] bUsers;

    public Texture2D[] bgTts;

    public Texture2D practTt;
    public Texture2D practOnTt;
    public Texture2D matchTt;
    public Texture2D matchOnTt;
    public Texture2D betTt;
    public Texture2D betOnTt;

    public Texture2D cardTt;
    public Texture2D xCardTt;
    public Texture2D xCardOnTt;

    public Texture2D betCoinTt;
    public Texture2D betCoinOnTt;
    public Texture2D betBoneTt;
    public Texture2D betBoneOnTt;
    public Texture2D betBgTt;
    public Texture2D betMidTt;
    public Texture2D betUpTt;
    public Texture2D betUpOnTt;
    public Texture2D betDownTt;
    public Texture2D betDownOnTt;
    public Texture2D betMaxTt;
    public Texture2D betMaxOnTt;
    public Texture2D betMinTt;
    public Texture2D betMinOnTt;

    public Texture2D rtnTt;
    public Texture2D rtnOnTt;
    public Texture2D okTt;
    public Texture2D okOnTt;
    public Texture2D okOffTt;
    public Texture2D goTt;
    public Texture2D goOnTt;
    public Texture2D goOffTt;

    public Texture2D slctTt;

    public Texture2D coinTt;
    public Texture2D boneTt;

    public Texture2D pTitleTt;
    public Texture2D mTitleTt;
    public Texture2D bTitleTt;

    public Texture2D gainTt;
    public Texture2D[] cupTts;
    public Texture2D[] rankTts;
    public Texture2D expTt;

    /// <summary>
    /// Result message formats filled from LocalLang in Awake; pmGains entries take the dog's nick
    /// and time, bGains entries only the nick, and both are indexed by finishing rank.
    /// </summary>
    private string[] pmGains = new string[0];
    private string[] bGains = new string[0];

    private Texture2D cardBgTt;
    private Texture2D xCardBgTt;

    // Ui
    private GUITexture mask;

    public GUITexture[] bgs;
    private GUITexture pract;
    private GUITexture match;
    private GUITexture bet;
    private GUITexture title;
    private GUIText mLv;

    public GUITexture[] cardBgs;
    public GUITexture[] sexs;
    public GUITexture[] uPics;
    public GUITexture[] dPics;
    public GUITexture[] cards;
    public GUIText[] lvs;
    public GUIText[] uNicks;
    public GUIText[] dNicks;

    private GUITexture betCoin;
    private GUITexture betBone;
    private GUITexture betMmBg;
    private GUITexture betMax;
    private GUITexture betMin;
    public GUITexture[] betBgs;
    public GUITexture[] betMids;
    public GUITexture[] betNums;
    public GUITexture[] betUps;
    public GUITexture[] betDowns;

    private GUITexture rtn;
    private GUITexture ok;
    private GUITexture go;

    [HideInInspector]
    public GUITexture slct;

    private GUITexture money;
    private GUIText moneyTx;

    private GUITexture gain;
    private GUITexture cup;
    private GUITexture rank;
    private GUITexture coin;
    private GUITexture exp;

    private GUIText gainTx;
    private GUIText reward;
    private GUIText coinTx;
    private GUIText expTx;

    private GUIText txtPract;
    private GUIText txtMatch;
    private GUIText txtBet;
    private GUIText txtTtl;

    // Field
    public bool isExt;
    /// <summary>
    /// Set when the menu has fully slid away and SportInUi has been handed control; cleared when
    /// activation starts.
    /// </summary>
    public bool isFold;
    public bool isMoveBg;

    public float moveBgSpeed;
    public float moveBgTime;
    /// <summary>
    /// Distance still to slide; isAct adds or subtracts bgMaxV and MoveBg consumes it frame by
    /// frame until less than 1 remains.
    /// </summary>
    public float moveBgVal;
    public float bgMaxV;

    public User me;
    
    public User[] currUs;
    public float cardD;
    public float slctH;

    /// <summary>
    /// Number of bet digit columns; the bet can be at most 10^betCnt - 1, for example 9999 with
    /// four columns.
    /// </summary>
    public int betCnt;
    /// <summary>
    /// Current bet amount, kept in step with the digit textures in betNums by the up/down handlers
    /// and UpdCost.
    /// </summary>
    public int cost;

    public bool isWin;

    public bool isPlay;

    private bool _isAct;
    /// <summary>
    /// Toggling this drives the whole screen: it queues a slide of bgMaxV, picks the results or
    /// menu view, plays the open sound and lets Update animate via MoveBg.
    /// </summary>
    public bool isAct
    {
        get { return _isAct; }
        set {
            // Repeated assignments of the same value are ignored, so the slide offset is never
            // doubled.
            if (_isAct == value) return;

            _isAct = value;

            if (value)
            {
                // Activation slides one way quickly with a 0.2s smoothing; deactivation slides
                // back with 0.1s.
                moveBgVal -= bgMaxV;
                moveBgTime = 0.2f;
                isFold = false;

                if (Sport.i.isOver) ActGain();
                else
                {
                    ActMenu();
                    // Coming back to the menu rather than the results clears the previous mode,
                    // selection and play guard.
                    Reset();
                }
            }
            else
            {
                moveBgVal += bgMaxV;
                moveBgTime = 0.1f;
                isExt = false;

                ActMenu();
            }

            SoundManager.Instance.PlaySound("openui", false);

            isMoveBg = true;
        }
    }

    /// <summary>
    /// Coin is the chosen currency when the bone tab shows its "on" texture; the selected tab uses
    /// its plain texture and the other tab its "on" one, as set up in Start and swapped in MouseUp.
    /// </summary>
    public bool isBetCoin
    {
        get { return betBone.texture == betBoneOnTt; }
    }

    /// <summary>
    /// Creates the empty static rosters before any instance exists.
    /// </summary>
    static SportOutUi()
    {
        Init();
    }

    /// <summary>
    /// Calling this again discards every roster, including the local user placed by SetUser.
    /// </summary>
    public static void Init()
    {
        pUsers = new User[uCnt];
        mUsers = new User[uCnt];
        bUsers = new User[uCnt];
    }

    /// <summary>
    /// Puts the local user into the slot Sport marks as theirs, so practice and match rosters
    /// always include them; called after Start and after a finished race is acknowledged.
    /// </summary>
    private static void SetUser()
    {
        pUsers[Sport.i.iIdx] = i.me;
        mUsers[Sport.i.iIdx] = i.me;
    }

    /// <summary>
    /// Static entry point for refreshing the balance text; does nothing until an instance has run
    /// Awake.
    /// </summary>
    public static void iUpdMoney()
    {
        if (i == null) return;
        i.UpdMoney();
    }

    /// <summary>
    /// Registers the singleton and loads the localized result formats before Start builds the UI.
    /// </summary>
    public void Awake()
    {
        i = this;
        bGains = new string[] { LocalLang.Sport.bGain1, LocalLang.Sport.bGain2, LocalLang.Sport.bGain3 };
        pmGains = new string[] { LocalLang.Sport.pmGain1, LocalLang.Sport.pmGain2, LocalLang.Sport.pmGain3 };
    }

    public void Start()
    {
        isFold = true;
        bgMaxV = 512.0f;

        cardD = 251.0f;
        slctH = 220.0f;
        
        // me must exist before SetUser, which copies it into the rosters.
        me = Global.i.BldMe();
        SetUser();
        cardBgTt = Tool.Bld1PxTt(251, 191, 79);
        xCardBgTt = Tool.Bld1PxTt(218, 188, 148);
        
        mask = Tool.BldGuiTt(DarkUi.i.darkTtD, 0.0f, 0.0f, 960.0f, 640.0f, this);     

        pract = Tool.BldGuiTt(practTt, 82.0f, 782.0f, this);
        match = Tool.BldGuiTt(matchTt, 332.0f, 847.0f, this);
        bet = Tool.BldGuiTt(betTt, 600.0f, 752.0f, this);

        rtn = Tool.BldGuiTt(rtnTt, 804.0f, 576.0f, this);
        ok = Tool.BldGuiTt(okOffTt, 352.0f, 683.0f, this, "Scene/SportRes/Ui/Ok");
        go = Tool.BldGuiTt(goOffTt, 690.0f, 28.0f, this);

        slct = Tool.BldGuiTt(slctTt, 0.0f, 472.0f, this);

        money = Tool.BldGuiTt(coinTt, 10.0f, 0.0f, this);
        moneyTx = FontTool.GetGUITextWhiteMatCL(this, 78.0f, 30.0f);

        // Backgrounds are placed at a running offset that starts at 32 and grows by each picture's
        // h taken from its resource info, so they sit edge to edge.
        bgs = new GUITexture[bgTts.Length];
        float bgY = 32.0f;
        for (int i = 0; i < bgs.Length; i++)
        {
            // Resource names are "Bg0", "Bg1" and so on, matching the bgTts order.
            ResInfo ri = ResInfoMgr.i.GetPic("Scene/SportRes/Ui/Bg" + i);
            bgs[i] = Tool.BldGuiTt(bgTts[i], bgY, 640.0f, ri.h, ri.v, this);
            bgY += ri.h;
        }
        float cardX = 136.0f;
        float cardY = 295.0f;
        cardBgs = new GUITexture[uCnt];
        sexs = new GUITexture[uCnt];
        uPics = new GUITexture[uCnt];
        dPics = new GUITexture[uCnt];
        cards = new GUITexture[uCnt];
        lvs = new GUIText[uCnt];
        uNicks = new GUIText[uCnt];
        dNicks = new GUIText[uCnt];
        for (int i = 0; i < uCnt; i++)
        {
            // Cards are 251 apart starting at 136, so slots 0..2 sit at 136, 387 and 638.
            float x = cardX + i * cardD;
            GUITexture cardBg = Tool.BldGuiTt(x + 14.0f, cardY + 32.0f, 152.0f, 247.0f, this);
            GUITexture sex = Tool.BldGuiTt(ResRef.i.boySex, x + 83.0f, cardY + 236.0f, this);
            GUITexture uPic = Tool.BldGuiTt(x + 18.0f, cardY + 212.0f, 60.0f, 60.0f, this);
            GUITexture dPic = Tool.BldGuiTt(ResRef.i.dogPics(0), x + 24.0f, cardY + 42.0f, this);
            GUITexture card = Tool.BldGuiTt(x, cardY, this, Constants.LAYER_ITEM, "Scene/SportRes/Ui/Card");
            GUIText lv = FontTool.GetGUITextCC(this, x + 140.0f, cardY + 221.0f, Constants.LAYER_ITEM);
            GUIText uNick = FontTool.GetGUITextCC(this, x + 90.0f, cardY + 183.0f, Constants.LAYER_ITEM);
            GUIText dNick = FontTool.GetGUITextCC(this, x + 90.0f, cardY + 28.0f, Constants.LAYER_ITEM);
            // The card, level and nick elements share the slot index as their name and the item
            // layer, so a click on any of them is parsed back to the same card index in the mouse
            // handlers.
            card.name = i.ToString();
            lv.name = card.name;
            uNick.name = card.name;
            dNick.name = card.name;
            cardBgs[i] = cardBg;
            sexs[i] = sex;
            uPics[i] = uPic;
            dPics[i] = dPic;
            cards[i] = card;
            lvs[i] = lv;
            uNicks[i] = uNick;
            dNicks[i] = dNick;
        }

        // Bet layout: digit column i sits at 495 - i*118, so column 0 (ones) is rightmost and
        // column 3 (thousands) is at 141; the currency tabs go at orgA = 495 - 4*118 = 23 and
        // max/min at orgB = 613.
        betCnt = 4;

        float mng = 25.0f;
        float mid = mng + 64.0f;
        float num = mid + 32.0f;
        float upAy = mid + 128.0f;
        float orgX = 495.0f;
        float unit = 118.0f;
        float orgA = orgX - betCnt * unit;
        float orgB = orgX + unit;

        betCoin = Tool.BldGuiTt(betCoinTt, orgA, 60.0f, this);
        betBone = Tool.BldGuiTt(betBoneOnTt, orgA, 141.0f, this);
        betMmBg = Tool.BldGuiTt(betBgTt, orgB, mng, this, "Scene/SportRes/Ui/BetBg");
        betMax = Tool.BldGuiTt(betMaxTt, orgB, upAy, this, "Scene/SportRes/Ui/BetUp");
        betMin = Tool.BldGuiTt(betMinTt, orgB, mng, this, "Scene/SportRes/Ui/BetUp");

        betBgs = new GUITexture[betCnt];
        betUps = new GUITexture[betCnt];
        betMids = new GUITexture[betCnt];
        betNums = new GUITexture[betCnt];
        betDowns = new GUITexture[betCnt];

        // Each up/down button is named with its column index, which is also the decimal place it
        // changes; the layers TEMP1 and TEMP2 tell the handlers which direction was pressed.
        for (int i = betCnt - 1; i > -1; i--)
        {
            float posX = orgX - i * unit;
            GUITexture tmpBetBg = Tool.BldGuiTt(betBgTt, posX, mng, this, "Scene/SportRes/Ui/BetBg");
            GUITexture tmpBetMid = Tool.BldGuiTt(betMidTt, posX, mid, this);
            GUITexture tmpBetNum = Tool.BldGuiTt(ResRef.i.nums(0), posX + 32.0f, num, this);
            GUITexture tmpBetUp = Tool.BldGuiTt(betUpTt, posX, upAy, this, Constants.LAYER_TEMP1, "Scene/SportRes/Ui/BetUp");
            GUITexture tmpBetDown = Tool.BldGuiTt(betDownTt, posX, mng, this, Constants.LAYER_TEMP2, "Scene/SportRes/Ui/BetUp");
            tmpBetUp.name = i.ToString();
            tmpBetDown.name = tmpBetUp.name;
            tmpBetUp.gameObject.AddComponent<MsgRecvr>();
            tmpBetDown.gameObject.AddComponent<MsgRecvr>();
            betBgs[i] = tmpBetBg;
            betMids[i] = tmpBetMid;
            betNums[i] = tmpBetNum;
            betUps[i] = tmpBetUp;
            betDowns[i] = tmpBetDown;
        }

        title = Tool.BldGuiTt(pTitleTt, 120.0f, 575.0f, this, "Lang/SportTitleP");
        mLv = FontTool.GetGUITextCC(this, 331.0f, 610.0f);

        gain = Tool.BldGuiTt(gainTt, 250.0f, 822.0f, 460.0f, 256.0f, this);
        cup = Tool.BldGuiTt(cupTts[0], 370.0f, 922.0f, this);
        rank = Tool.BldGuiTt(rankTts[0], 260.0f, 992.0f, this);
        coin = Tool.BldGuiTt(coinTt, 300.0f, 822.0f, this);
        exp = Tool.BldGuiTt(expTt, 515.0f, 827.0f, this, "Scene/ShopRes/Item/coins");

        gainTx = FontTool.GetGUITextCC(this, 480.0f, 937.0f);
        reward = FontTool.GetGUITextCL(this, 270.0f, 892.0f);
        coinTx = FontTool.GetGUITextCL(this, 380.0f, 852.0f);
        expTx = FontTool.GetGUITextCL(this, 600.0f, 852.0f);

        pract.gameObject.AddComponent<MsgRecvr>();
        match.gameObject.AddComponent<MsgRecvr>();
        bet.gameObject.AddComponent<MsgRecvr>();
        rtn.gameObject.AddComponent<MsgRecvr>();
        betMax.gameObject.AddComponent<MsgRecvr>();
        betMin.gameObject.AddComponent<MsgRecvr>();

        UpdMoney();

        int temp = 140;
        int temp2 = 50;
        txtPract = GameUtils.GetGUITextBtnMatMidCenter(transform, "txtPract", 82 + temp, 782 + temp2, LocalLang.UITxtConst.TIAOZHANSAI);
        txtMatch = GameUtils.GetGUITextBtnMatMidCenter(transform, "txtMatch", 332 + temp, 847 + temp2, LocalLang.UITxtConst.JINGJISAI);
        txtBet = GameUtils.GetGUITextBtnMatMidCenter(transform, "txtBet", 600 + temp, 752 + temp2, LocalLang.UITxtConst.BTNDUZHU);
        txtTtl = GameUtils.GetGUITextOrgMat(transform, "txtTtl", TextAnchor.MiddleLeft, 210, 610, LocalLang.UITxtConst.SAIPAODUZHU);

        // Assigns draw depths starting from Cons.sportODepth in the listed order, so later entries
        // layer over earlier ones.
        Tool.DepthComp(Cons.sportODepth, mask, bgs, pract, match, bet, txtPract, txtMatch, txtBet, title, txtTtl, mLv,
            cardBgs, sexs, uPics, dPics, cards, lvs, uNicks, dNicks, ok, slct, money, moneyTx, betBone, betCoin,
            betMmBg, betMax, betMin, betBgs, betMids, betNums, betUps, betDowns, go, rtn, gain, cup, rank, coin, exp,
            gainTx, reward, coinTx, expTx);

        _Unact();
    }

    /// <summary>
    /// Hides every element of this UI but keeps the game object active so Update and the singleton
    /// keep running.
    /// </summary>
    private void _Unact()
    {
        Tool.ActComp(false, this);
        gameObject.active = true;
    }

    public void Update()
    {
        if (isMoveBg) MoveBg();
    }

    /// <summary>
    /// Press feedback only: swaps to the pressed texture, while all actions happen in MouseUp. Ok,
    /// go and cards only react while showing their enabled or empty texture.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        if (guiE == pract || guiE == txtPract)
        {
            pract.texture = practOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == match || guiE == txtMatch)
        {
            match.texture = matchOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == bet || guiE == txtBet)
        {
            bet.texture = betOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == rtn)
        {
            rtn.texture = rtnOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == ok)
        {
            if (ok.texture == okTt)
            {
                ok.texture = okOnTt;
                SoundManager.ClickBtn();
            }
        }
        else if (guiE == go)
        {
            if (go.texture == goTt)
            {
                go.texture = goOnTt;
                SoundManager.ClickBtn();
            }
        }
        else if (guiE.gameObject.layer == Constants.LAYER_ITEM)
        {
            // Cards and their texts share the item layer; the element name holds the slot index.
            int idx = int.Parse(guiE.name);
            GUITexture gue = cards[idx];
            if (gue.texture == xCardTt)
            {
                gue.texture = xCardOnTt;
                SoundManager.ClickBtn();
            }
        }
        else if (guiE.gameObject.layer == Constants.LAYER_TEMP1)
        {
            (guiE as GUITexture).texture = betUpOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE.gameObject.layer == Constants.LAYER_TEMP2)
        {
            (guiE as GUITexture).texture = betDownOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == betCoin)
        {
            // The currency tab already showing its plain texture is the selected one, so pressing
            // it again does nothing.
            if (betCoin.texture == betCoinTt) return;
            betCoin.texture = betCoinTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == betBone)
        {
            if (betBone.texture == betBoneTt) return;
            betBone.texture = betBoneTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == betMax)
        {
            betMax.texture = betMaxOnTt;
            SoundManager.ClickBtn();
        }
        else if (guiE == betMin)
        {
            betMin.texture = betMinOnTt;
            SoundManager.ClickBtn();
        }
    }

    /// <summary>
    /// Performs the action for each released element and restores the released texture.
    /// </summary>
    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        if (guiE == pract || guiE == txtPract)
        {
            pract.texture = practTt;
            if (SportMgr.i.IsForbidP()) return;

            // Binds the mode's static roster; practice opens the friend list so the player picks
            // the opponents.
            currUs = pUsers;
            Sport.i.mode = SportMode.Pract;
            Friend.Act();

            ActMode();
            title.texture = pTitleTt;
            txtTtl.text = LocalLang.UITxtConst.TIAOZHANSAI;
            Tool.ActComp(true, ok);
        }
        else if (guiE == match || guiE == txtMatch)
        {
            match.texture = matchTt;
            if (SportMgr.i.IsForbidM()) return;

            currUs = mUsers;
            Sport.i.mode = SportMode.Match;
            // Match and bet rosters that are not full are filled with random players before the
            // cards are drawn.
            if (!IsEnough()) SportMgr.i.RdmPlayer();

            ActMode();
            title.texture = mTitleTt;
            txtTtl.text = LocalLang.UITxtConst.JINGJISAI;
            mLv.text = SportMgr.jobLvs[SportMgr.i.mLv];
            Tool.ActComp(true, mLv, ok);
        }
        else if (guiE == bet || guiE == txtBet)
        {
            bet.texture = betTt;
            if (SportMgr.i.IsForbidB()) return;

            currUs = bUsers;
            Sport.i.mode = SportMode.Bet;
            if (!IsEnough()) SportMgr.i.RdmPlayer();

            ActMode();
            title.texture = bTitleTt;
            txtTtl.text = LocalLang.UITxtConst.SAIPAODUZHU;
            Tool.ActComp(true, money, moneyTx, betCoin, betBone, betMmBg, betMax, betMin, betBgs, betMids, betNums, betUps, betDowns, go);
        }
        else if (guiE == rtn)
        {
            rtn.texture = rtnTt;
            ActMenu();
            Reset();
        }
        else if (guiE == ok)
        {
            // After a race, ok acknowledges the results: reports the end, clears race state,
            // returns to the menu and puts the local user back into the rosters.
            if (Sport.i.isOver)
            {
                SoundManager.Instance.PlayMusic();
                SportMgr.i.PostOver();
                Sport.i.OverGc();
                ActMenu();
                Reset();
                SetUser();
            }
            else
            {
                // Before a race, all uCnt slots must be filled; the notice shows the required
                // count.
                if (!IsEnough())
                {
                    NoticeUi.iNoteFormat(LocalLang.Sport.noPlayer, new string[] { uCnt.ToString() });
                    return;
                }

                ok.texture = okTt;
                Play();
            }
        }
        else if (guiE == go)
        {
            // Bet checks in order: balance of the chosen currency, minimum bet, a selected dog, a
            // full roster. Only then is the race confirmed.
            if (cost > (isBetCoin ? DataFactory.MyUserData.gameMoney : DataFactory.MyUserData.rmbMoney))
            {
                GameUtils.AlertMoney();
                return;
            }
            if (cost < SportMgr.i.bMinCost)
            {
                NoticeUi.iNoteFormat(LocalLang.Sport.noCoin, new string[] { SportMgr.i.bMinCost.ToString() });
                return;
            }
            if (slct.name == string.Empty)
            {
                NoticeUi.iNote(LocalLang.Sport.noBet);
                return;
            }
            if (!IsEnough())
            {
                NoticeUi.iNoteFormat(LocalLang.Sport.noPlayer, new string[] { uCnt.ToString() });
                return;
            }

            go.texture = goTt;
            Play();
        }
        else if (guiE.gameObject.layer == Constants.LAYER_ITEM)
        {
            int idx = int.Parse(guiE.name);
            GUITexture gue = cards[idx];
            // Releasing on an empty card only restores its texture; it has no other effect.
            if (gue.texture == xCardOnTt)
            {
                gue.texture = xCardTt;
                return;
            }
            switch (Sport.i.mode)
            {
                case SportMode.Pract:
                    if (idx == Sport.i.iIdx) NoticeUi.iNote(LocalLang.Sport.myCard);
                    else UnsetCard(idx);
                    break;
                case SportMode.Match:
                    NoticeUi.iNote(LocalLang.Sport.chgPlayer);
                    break;
                case SportMode.Bet:
                    // Moves the selection marker along the same 251 spacing as the cards, starting
                    // at 220, and stores the chosen user's sId; an empty name means no selection.
                    Tool.GuiEH(slct, slctH + idx * cardD);
                    Tool.ActComp(true, slct);
                    slct.name = currUs[idx].sId;
                    ChkBet();
                    break;
            }
        }
        else if (guiE.gameObject.layer == Constants.LAYER_TEMP1)
        {
            (guiE as GUITexture).texture = betUpTt;
            // The shown digit is read back from the digit texture's name. Stepping past 9 wraps to
            // 0 and changes cost by -9 * 10^idx instead of +10^idx; for example, tens at 9 with
            // cost 95 becomes 0 and cost becomes 5.
            int idx = int.Parse(guiE.name);
            GUITexture gue = betNums[idx];
            int num = int.Parse(gue.texture.name) + 1;
            int unit = (int)Mathf.Pow(10.0f, idx);
            if (num > 9)
            {
                num = 0;
                unit *= -9;
            }
            gue.texture = ResRef.i.nums(num);
            cost += unit;
            ChkBet();
        }
        else if (guiE.gameObject.layer == Constants.LAYER_TEMP2)
        {
            (guiE as GUITexture).texture = betDownTt;
            int idx = int.Parse(guiE.name);
            GUITexture gue = betNums[idx];
            int num = int.Parse(gue.texture.name) - 1;
            int unit = (int)Mathf.Pow(10.0f, idx);
            // Stepping below 0 wraps to 9: unit becomes -9 * 10^idx, so subtracting it adds; for
            // example, cost 5 with the tens at 0 becomes 95.
            if (num < 0)
            {
                num = 9;
                unit *= -9;
            }
            gue.texture = ResRef.i.nums(num);
            cost -= unit;
            ChkBet();
        }
        else if(guiE == betCoin)
        {
            // Switching to coin: the "on" texture moves to the bone tab, the two tabs swap draw
            // depth, and the balance and result icons switch to coins.
            if (betBone.texture == betBoneOnTt) return;
            betBone.texture = betBoneOnTt;
            Tool.CompDeltaDepth(betCoin, 1.0f);
            Tool.CompDeltaDepth(betBone, -1.0f);
            money.texture = coinTt;
            coin.texture = coinTt;
            int tmp = UpdMoney();
            // A bet above the new currency's balance is lowered to that balance.
            if (tmp < cost) UpdCost(tmp);
        }
        else if (guiE == betBone)
        {
            if (betCoin.texture == betCoinOnTt) return;
            betCoin.texture = betCoinOnTt;
            Tool.CompDeltaDepth(betBone, 1.0f);
            Tool.CompDeltaDepth(betCoin, -1.0f);
            money.texture = boneTt;
            coin.texture = boneTt;
            int tmp = UpdMoney();
            if (tmp < cost) UpdCost(tmp);
        }
        else if (guiE == betMax)
        {
            betMax.texture = betMaxTt;
            // The largest value the digit columns can show (9999 for four columns), capped at the
            // balance of the chosen currency.
            int tmp = (int)Mathf.Pow(10, betCnt) - 1;
            if (isBetCoin)
            {
                tmp = Mathf.Min(tmp, DataFactory.MyUserData.gameMoney);
            }
            else
            {
                tmp = Mathf.Min(tmp, DataFactory.MyUserData.rmbMoney);
            }
            UpdCost(tmp);
        }
        else if (guiE == betMin)
        {
            betMin.texture = betMinTt;
            int tmp = 0;
            if (isBetCoin)
            {
                tmp = Mathf.Min(SportMgr.i.bMinCost, DataFactory.MyUserData.gameMoney);
            }
            else
            {
                tmp = Mathf.Min(SportMgr.i.bMinCost, DataFactory.MyUserData.rmbMoney);
            }
            UpdCost(tmp);
        }
    }

    /// <summary>
    /// Called each frame while isMoveBg is set; moves the sliding elements by a smoothed step until
    /// the remaining offset is under 1, then finishes the open or close.
    /// </summary>
    private void MoveBg()
    {
        // Finish of a slide: an opened screen becomes extended and, after a race, reports the win
        // task and plays the win or lose sound; a closed screen hides the menu and activates
        // SportInUi.
        if (Mathf.Abs(moveBgVal) < 1.0f)
        {
            isMoveBg = false;
            moveBgSpeed = 0.0f;
            if (isAct)
            {
                isExt = true;
                if (Sport.i.isOver)
                {
                    if (isWin)
                    {
                        switch (Sport.i.mode)
                        {
                            case SportMode.Pract:
                            case SportMode.Match:
                                // Practice and match wins report one task id and bet wins another,
                                // each with count 1.
                                TaskManager.TaskExecute(30, 1);
                                break;
                            case SportMode.Bet:
                                TaskManager.TaskExecute(31, 1);
                                break;
                        }
                        SoundManager.Instance.PlaySound("iwin", false);
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound("lose", false);
                    }
                }
            }
            else
            {
                Tool.ActComp(false, bgs, pract, match, bet, txtPract, txtMatch, txtBet);
                isFold = true;
                SportInUi.i.isAct = true;
            }
        }
        else
        {
            // SmoothDamp from 0 toward the remaining offset yields this frame's displacement;
            // subtracting it leaves what is still to move, and the same displacement is applied
            // vertically to every sliding element.
            float moveBgVel = Mathf.SmoothDamp(0, moveBgVal, ref moveBgSpeed, moveBgTime);
            moveBgVal -= moveBgVel;
            foreach (GUITexture gue in bgs) Tool.GuiEDeltaV(gue, moveBgVel);
            Tool.GuiEDeltaV(pract, moveBgVel);
            Tool.GuiEDeltaV(match, moveBgVel);
            Tool.GuiEDeltaV(bet, moveBgVel);
            Tool.GuiEDeltaV(ok, moveBgVel);
            Tool.GuiEDeltaV(gain, moveBgVel);
            Tool.GuiEDeltaV(cup, moveBgVel);
            Tool.GuiEDeltaV(rank, moveBgVel);
            Tool.GuiEDeltaV(coin, moveBgVel);
            Tool.GuiEDeltaV(exp, moveBgVel);
            Tool.GuiEDeltaV(gainTx, moveBgVel);
            Tool.GuiEDeltaV(reward, moveBgVel);
            Tool.GuiEDeltaV(coinTx, moveBgVel);
            Tool.GuiEDeltaV(expTx, moveBgVel);
            Tool.GuiEDeltaV(txtPract, moveBgVel);
            Tool.GuiEDeltaV(txtMatch, moveBgVel);
            Tool.GuiEDeltaV(txtBet, moveBgVel);
        }
    }

    /// <summary>
    /// Switches from the mode menu to the roster view and draws each slot, using the empty card
    /// texture for null entries.
    /// </summary>
    private void ActMode()
    {
        Tool.ActComp(true, title, txtTtl, cardBgs, sexs, uPics, dPics, cards, rtn);
        Tool.ActComp(false, pract, match, bet, txtPract, txtMatch, txtBet);
        for (int i = 0; i < uCnt; i++)
        {
            User u = currUs[i];
            if (u == null)
            {
                cards[i].texture = xCardTt;
                continue;
            }
            SetCard(i, u);
        }
    }

    /// <summary>
    /// Resets ok and go to disabled, hides everything, then shows only the mask, backgrounds and
    /// mode buttons; it also closes the friend list and any notices.
    /// </summary>
    private void ActMenu()
    {
        ok.texture = okOffTt;
        go.texture = goOffTt;
        _Unact();

        Tool.ActComp(true, mask, bgs, pract, match, bet, txtPract, txtMatch, txtBet);

        Friend.Unact();

        NoticeUi.iUnactAll();
    }

    /// <summary>
    /// Builds the results panel. The rank starts as Sport's iRank, but outside bet mode it is
    /// replaced by the position of the local dog in the finish order. The user ids are joined with
    /// "_" in finish order, for example "a_b_c", and dTypes is passed as an empty string.
    /// </summary>
    private void ActGain()
    {
        int rank = Sport.i.iRank;
        SportDog winDog = Sport.i.iDog;
        string uIds = string.Empty;
        string dTypes = string.Empty;
        for (int i = 0; i < uCnt; i++)
        {
            SportDog tmp = Sport.i.dRanks[i];
            if (Sport.i.mode != SportMode.Bet)
            {
                if (tmp == Sport.i.iDog) rank = i;
            }
            if (i != 0) uIds += "_";
            uIds += tmp.u.sId;
        }
        // Rank 0 is a win; the rank also indexes cupTts, rankTts, pmGains, bGains and pGainCoins,
        // so each must hold at least uCnt entries.
        isWin = rank == 0;
        SportMgr.i.PerOver(rank, uIds, dTypes);

        ok.texture = okTt;
        cup.texture = cupTts[rank];
        this.rank.texture = rankTts[rank];
        Tool.ActComp(true, mask, bgs, ok, money, moneyTx, gain, cup, this.rank, coin, gainTx, reward, coinTx);
        money.texture = coinTt;
        switch (Sport.i.mode)
        {
            case SportMode.Pract:
                gainTx.text = string.Format(pmGains[rank], winDog.u.dNick, winDog.time);
                reward.text = LocalLang.Sport.reward;
                coinTx.text = SportMgr.i.pGainCoins[rank].ToString();
                expTx.text = SportMgr.i.pGainExps[rank].ToString();
                Tool.ActComp(true, exp, expTx);
                break;
            case SportMode.Match:
                gainTx.text = string.Format(pmGains[rank], winDog.u.dNick, winDog.time);
                reward.text = LocalLang.Sport.reward;
                coinTx.text = SportMgr.i.mGainCoin.ToString();
                expTx.text = SportMgr.i.mGainExp.ToString();
                Tool.ActComp(true, exp, expTx);
                break;
            case SportMode.Bet:
                gainTx.text = string.Format(bGains[rank], winDog.u.dNick);
                if (isWin)
                {
                    if (isBetCoin)
                    {
                        reward.text = LocalLang.Sport.winBet;
                    }
                    else
                    {
                        reward.text = LocalLang.Sport.winBone;
                    }
                    // A winning bet shows double the stake (a cost of 150 shows 300); a losing bet
                    // shows the stake.
                    coinTx.text = (2 * cost).ToString();
                }
                else
                {
                    if (isBetCoin)
                    {
                        reward.text = LocalLang.Sport.loseBet;
                    }
                    else
                    {
                        reward.text = LocalLang.Sport.loseBone;
                    }
                    coinTx.text = cost.ToString();
                }
                break;
        }
        UpdMoney();
    }

    /// <summary>
    /// Empties a slot and disables the start button of the current mode, since the roster is no
    /// longer full.
    /// </summary>
    private void UnsetCard(int idx)
    {
        currUs[idx] = null;
        cards[idx].texture = xCardTt;
        Tool.ActComp(false, lvs[idx], uNicks[idx], dNicks[idx]);
        switch (Sport.i.mode)
        {
            case SportMode.Pract:
            case SportMode.Match:
                ok.texture = okOffTt;
                break;
            case SportMode.Bet:
                go.texture = goOffTt;
                break;
        }
    }

    /// <summary>
    /// Adds or removes a user from outside this class. With isUnset, the first matching slot is
    /// emptied and true is returned. Otherwise, or when the user is not found, the user goes into
    /// the first empty slot. Returns false when no slot is free.
    /// </summary>
    public bool SetCard(User user, bool isUnset)
    {
        if (isUnset)
        {
            for (int i = 0; i < uCnt; i++)
            {
                if (user != currUs[i]) continue;
                UnsetCard(i);
                return true;
            }
        }
        for (int i = 0; i < uCnt; i++)
        {
            if (currUs[i] != null) continue;
            currUs[i] = user;
            SetCard(i, user);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Draws one filled slot: sex and avatar by gender, the NPC icon for NPC users, a distinct
    /// background for the local user, the dog picture by dType, and the level and nick texts.
    /// </summary>
    private void SetCard(int idx, User u)
    {
        string st = "[SportOutUi.SetCard] idx: {0}, id: {1}";
        Debug.Log(string.Format(st, idx, u.sId));
        GUITexture cardBg = cardBgs[idx];
        GUITexture sex = sexs[idx];
        GUITexture uPic = uPics[idx];
        GUITexture dPic = dPics[idx];
        GUITexture card = cards[idx];
        GUIText lv = lvs[idx];
        GUIText uNick = uNicks[idx];
        GUIText dNick = dNicks[idx];

        Tool.ActComp(true, lv, uNick, dNick);
        if (u.uIsBoy)
        {
            sex.texture = ResRef.i.boySex;
            uPic.texture = ResRef.i.boyIcon;
        }
        else
        {
            sex.texture = ResRef.i.girlSex;
            uPic.texture = ResRef.i.girlIcon;
        }
        if (u.nId == Constants.NPC_NID)
        {
            uPic.texture = ResRef.i.npcIcon;
        }
        cardBg.texture = u == me ? cardBgTt : xCardBgTt;
        dPic.texture = ResRef.i.dogPics(u.dType);
        card.texture = cardTt;
        lv.text = u.lv.ToString();
        uNick.text = u.uNick;
        dNick.text = u.dNick;
        // Once the roster is full, practice and match enable ok, while bet mode still needs a
        // stake and a selection, which ChkBet checks.
        if (IsEnough())
        {
            switch (Sport.i.mode)
            {
                case SportMode.Pract:
                case SportMode.Match:
                    ok.texture = okTt;
                    break;
                case SportMode.Bet:
                    ChkBet();
                    break;
            }
        }
        // The avatar slot is tagged with the user's sId so GetImgBack can tell whether the slot
        // still belongs to the same user when the image arrives.
        uPic.name = u.sId;
        GameUtils.GetImg(u.sId, GetImgBack, uPic);
    }

    /// <summary>
    /// Applies a loaded avatar only if the target slot still carries the requested id, so a late
    /// image cannot overwrite a slot reassigned meanwhile.
    /// </summary>
    private void GetImgBack(string id, Texture tt, object param)
    {
        GUITexture img = param as GUITexture;
        if (tt == null)
        {
            Debug.LogWarning("[SportOutUi.GetImgBack] Callback texture is null. id: " + id);
            return;
        }
        if (img == null || img.name != id) return;
        img.texture = tt;
    }

    /// <summary>
    /// Asks for confirmation; the race starts in the Play(object) overload when the dialog calls
    /// back.
    /// </summary>
    public void Play()
    {
        MsgConfirmUI.i.Alert(true, Play, null, "10074", new string[0]);
    }

    /// <summary>
    /// Starts the race once: isPlay stops a second confirmation from starting it again, and
    /// clearing isAct slides this screen away.
    /// </summary>
    private void Play(object param)
    {
        if (isPlay) return;
        isPlay = true;
        isAct = false;

        for (int i = 0; i < uCnt; i++)
        {
            User user = currUs[i];
            object[] param2 = { user, i };
            // The local user's dog is initialized directly; the other users' data is fetched
            // first, and InitDog is called back with the user and slot index.
            if (user == me) Sport.i.InitDog(user.sId, param2);
            else ParkMgr.i.VisitData(user.sId, Sport.i.InitDog, param2);
        }
    }

    /// <summary>
    /// Clears the mode binding and bet selection; the static rosters keep their users for the next
    /// visit.
    /// </summary>
    private void Reset()
    {
        isPlay = false;
        currUs = null;
        slct.name = string.Empty;
        Sport.i.mode = SportMode.None;
    }

    /// <summary>
    /// True only when a roster is bound and every one of its uCnt slots holds a user.
    /// </summary>
    private bool IsEnough()
    {
        if (currUs == null)
        {
            Debug.LogWarning("[SportOutUi.IsEnough] currUs == null");
            return false;
        }
        foreach (User user in currUs) if (user == null) return false;
        return true;
    }

    /// <summary>
    /// Go is enabled only when the bet reaches bMinCost and a dog is selected.
    /// </summary>
    private void ChkBet()
    {
        go.texture = (cost < SportMgr.i.bMinCost || slct.name == string.Empty) ? goOffTt : goTt;
    }

    /// <summary>
    /// Writes num into the digit columns from the ones place up, filling missing places with 0; for
    /// example, 350 shows 0, 5, 3, 0 in columns 0 to 3. Only the low betCnt digits have a column,
    /// but cost takes the full value.
    /// </summary>
    private void UpdCost(int num)
    {
        char[] arr = num.ToString().ToCharArray();
        int cntC = arr.Length;
        for (int i = 0; i < betCnt; i++)
        {
            if (i < cntC)
            {
                string st2 = arr[cntC - 1 - i].ToString();
                int idx = int.Parse(st2);
                betNums[i].texture = ResRef.i.nums(idx);
            }
            else betNums[i].texture = ResRef.i.nums(0);
        }
        cost = num;
        ChkBet();
    }

    /// <summary>
    /// Shows and returns the balance of the currency chosen by the bet tabs.
    /// </summary>
    private int UpdMoney()
    {
        int num = isBetCoin ? DataFactory.MyUserData.gameMoney : DataFactory.MyUserData.rmbMoney;
        moneyTx.text = num.ToString();
        return num;
    }

    public void Undraw()
    {
        Tool.ActComp(false, mask);
    }

    /// <summary>
    /// Shifts the mask down by a ratio-specific amount while the friend list is shown; other screen
    /// ratios leave it unchanged, and FrdUnact puts it back to 0.
    /// </summary>
    public void FrdAct()
    {
        switch (Global.scrnRatio)
        {
            case ScrnRatio.H5V3:
                Tool.GuiEV(mask, 133.0f);
                break;
            case ScrnRatio.H3V2:
                Tool.GuiEV(mask, 118.0f);
                break;
        }
    }

    public void FrdUnact()
    {
        Tool.GuiEV(mask, 0.0f);
    }
}
