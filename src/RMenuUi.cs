/*
 * Drives a right-side menu. Releasing the main box button sets isAct, which adds or subtracts maxV
 * from moveVal. Update then calls Move to slide the column of bag buttons in SmoothDamp steps
 * until less than one unit remains. Closing ends with a coroutine that hides the open box and sets
 * isFold. Menu buttons carry their index as their name, which the mouse handlers parse to choose
 * the highlight and BagUi.typeIdx. While folded, the box also serves as the recycle and pack-clip
 * drop target. PollFlash animates the light and star.
 */
using UnityEngine;
using System.Collections;

public class RMenuUi : MouseUi {
    public GUITexture[] menus;
    public GUITexture[] menuOns;
    public GUITexture menuBg;
    public GUITexture boxBg;
    public GUITexture boxC, boxCOn, boxCC, boxCCC;
    public GUITexture boxOT, boxOTOn, boxOB, boxOBOn;
    public GUITexture dustCC, dustCCC;
    public GUITexture shop; public GUIElement shopOn;
    public GUITexture shine;
    public GUITexture star;

    public static RMenuUi i;
    /// <summary>
    /// isExt becomes true when an opening slide completes and is cleared when closing starts.
    /// isFold becomes true only after the close coroutine hides the box, and the dust and pack
    /// targets show only while it is set.
    /// </summary>
    public bool isExt;
    public bool isFold;
    public bool isMove;//是否在移动
    public float moveSpeed;//移动速度时间
    public float moveTime;//运动时间
    /// <summary>
    /// This is the distance still to slide. Opening adds maxV and closing subtracts it, so
    /// reversing mid-slide moves back only the part already travelled.
    /// </summary>
    public float moveVal;//移动距离
    public int maxV;	//最大移动距离
    public int shineIdx;//光效序列
    public int starIdx;
    public bool isFlash = false;//白夫光效是否被激活
    public int flashCnt;//闪动帧
    public Texture2D[] shineTts;//白夫光集
    public Texture2D[] starTts;//星星光集
    string[] tips = new string[0];
    bool _isAct = false;

    public bool isAct {
        get {
            return _isAct;
        }
        set {
            if (_isAct == value) { return; }
            _isAct = value;
            if (value) {
                moveVal += maxV;
                // Opening slides over about 0.2 seconds and closing over 0.1. Both play the same
                // sound and notify FixUi.
                moveTime = 0.2f;
                isFold = false;
                //待激活状态
                isFlash = true;
                Tool.ActComp(true, boxOB, boxOT, shine, menuBg, menus, star);
                TaskManager.OptFunc(11);
            } else {
                BagUi.i.isAct = false;
                moveVal -= maxV;
                moveTime = 0.1f;
                isExt = false;
                //待关闭状态
                Tool.ActComp(false, menuBg);
                TaskManager.OptFunc(0);
            }
            SoundManager.Instance.PlaySound("openui", false);
            FixUi.i.OnRMenu(value);
            isMove = true;
        }
    }

    void Awake() {
        transform.parent = Global.i.transform;
        i = this;
        Native.i.LoadLv("House");
        tips = new string[]{
			LocalLang.RMenuUi.tip_feed,
			LocalLang.RMenuUi.tip_play,
			LocalLang.RMenuUi.tip_dress,
			LocalLang.RMenuUi.tip_paint,
            LocalLang.RMenuUi.tip_shop};//提示用语
    }

    // Use this for initialization
    void Start() {
        isFold = true;//折叠历史开启		
        // The light and star load 20 and 17 frames, numbered from 1, and PollFlash cycles through
        // them.
        shineTts = new Texture2D[20];
        starTts = new Texture2D[17];
        for (int i = 0; i < shineTts.Length; i++) {
            string snd = "ui/menuLight" + (i + 1);
            shineTts[i] = Store.i.GetRes<Texture2D>(snd);
        }
        for (int i = 0; i < starTts.Length; i++) {
            string snd = "ui/menuStar" + (i + 1);
            starTts[i] = Store.i.GetRes<Texture2D>(snd);
        }
        //应资源更换需要
        Tool.InitGuiTt(shine, 760, 62, "Resources/ui/menuLight1");//风车定位
        Tool.InitGuiTt(star, 766, 20, "Resources/ui/menuStar1");//风车定位

        ResInfo boxBgInfo = ResInfoMgr.i.GetPic("Scene/UiRes/RMenu/BoxBg");
        ResInfo boxOTInfo = ResInfoMgr.i.GetPic("Scene/UiRes/RMenu/BoxOT");
        //控制台主背景
        Tool.InitGuiTt(boxBg, 960 - boxBgInfo.h, 0, "Scene/UiRes/RMenu/BoxBg");
        //展开菜单背景
        Tool.InitGuiTt(menuBg, 840, 68, "Scene/UiRes/RMenu/MenuBg");

        //控制台
        ResInfo boxCInfo = ResInfoMgr.i.GetPic("Scene/UiRes/RMenu/BoxC");
        //设置基础位置
        float boxCX = 960 - boxCInfo.h;
        Tool.InitGuiTt(boxC, boxCX, 0, "Scene/UiRes/RMenu/BoxC");
        Tool.InitGuiTt(boxCOn, boxCX, 0, "Scene/UiRes/RMenu/BoxCOn");
        Tool.InitGuiTt(boxCC, boxCX, 0, "Scene/UiRes/RMenu/BoxCC");
        Tool.InitGuiTt(boxCCC, boxCX, 0, "Scene/UiRes/RMenu/BoxCCC");
        Tool.InitGuiTt(boxOB, boxCX, 0, "Scene/UiRes/RMenu/BoxOB");
        Tool.InitGuiTt(boxOBOn, boxCX, 0, "Scene/UiRes/RMenu/BoxOBOn");
        Tool.InitGuiTt(boxOT, boxCX, boxOTInfo.v, "Scene/UiRes/RMenu/BoxOT");
        Tool.InitGuiTt(boxOTOn, boxCX, boxOTInfo.v, "Scene/UiRes/RMenu/BoxOT");
        Tool.InitGuiTt(dustCC, boxCX, 0, "Scene/UiRes/RMenu/DustCC");
        Tool.InitGuiTt(dustCCC, boxCX, 0, "Scene/UiRes/RMenu/DustCCC");

        // menus and menuOns are paired by index and tips supplies each tooltip. So menuOns must be
        // at least as long as menus, and menus may have at most five entries.
        for (int i = 0; i < menus.Length; i++) {
            GUITexture m = menus[i];
            GUITexture mOn = menuOns[i];
            MsgRecvr mr = m.gameObject.AddComponent<MsgRecvr>();
            // The shop keeps its own name and layer, so a press on it goes through the shop hit
            // test rather than the bag-button branch that parses the name.
            if (m != shop) {
                m.name = i + "";			//编码作为响应开启背包的编号
                mOn.name = m.name;
                m.gameObject.layer = Constants.LAYER_ITEM;
                mOn.gameObject.layer = Constants.LAYER_BG;
            }
            mr.tipDir = Dir.L;
            mr.tipTxt = tips[i];
            // Buttons stack downward 110 apart from y -33. After the loop, maxV is 110 times the
            // last index plus 123, which is the slide distance; with five menus that is 440 plus
            // 123, or 563.
            maxV = 110 * i;
            int y = -33 - maxV;
            //设置基础位置
            Tool.InitGuiTt(m, 833, y, this, "Scene/UiRes/RMenu/Paint");
            Tool.InitGuiTt(mOn, 833, y, this, "Scene/UiRes/RMenu/Paint");
        }
        maxV += 123;
        //排序
        Tool.ActComp(false, boxCOn, boxOT, boxOTOn, shine, menuBg, menus, menuOns, boxOB, boxOBOn, star, boxCC, boxCCC, dustCC, dustCCC);
        Tool.DepthComp(Cons.rMenuDepth, boxBg, boxC, boxCOn, boxOT, boxOTOn, shine, menuBg, menus, menuOns, boxOB, boxOBOn, star, boxCC, boxCCC, dustCC, dustCCC);
        Checker.i.UiOk();
    }

    // Update is called once per frame
    void Update() {
        if (isMove) { Move(); }
        if (isFlash) { PollFlash(); }
    }

    public override void MouseDown(GUIElement guiE, Vector3 posi) {

        //消口令
        if (TreeInfoUI.i != null)
            TreeInfoUI.i.ShowPanel(false);
        if (TreeCtrlUI.i != null)
            TreeCtrlUI.i.HidePanel();

        //主按钮
        if (guiE == boxC) {
            Tool.ActComp(true, boxCOn);
            return;
        }
        //背包按钮,
        if (guiE.gameObject.layer == Constants.LAYER_ITEM) {
            // The button name is its index, set in Start, and it selects the matching highlight.
            Tool.ActComp(true, menuOns[int.Parse(guiE.name)]);
            return;
        }
        //盒子
        if (boxOB.HitTest(posi)) {
            if (isAct) {
                Tool.ActComp(true, boxOBOn, boxOTOn);
                Tool.ActComp(false, boxOB, boxOT);
            }
            return;
        }
        //购物车
        if (isAct && shop.HitTest(posi)) {
            Tool.ActComp(true, shopOn);
            Tool.ActComp(false, shop);
            return;
        }
    }

    public override void MouseUp(GUIElement guiE, Vector3 posi) {
        //种植模式下盒子会自动关闭

        if (boxOT.CompAct() && FarmManager.i.PlantMode) {
            Tool.ActComp(true, boxOB, boxOT);
            Tool.ActComp(false, boxOBOn, boxOTOn);
            isAct = false;
            return;
        }
        //主按钮
        if (guiE == boxC) {
            Tool.ActComp(false, boxCOn);
            isAct = true;
            if (FarmManager.i.PlantMode) {
                Debug.Log("!!!!!!!!!!!!!!!!!!!!!!open SEED bag");
                BagUi.i.typeIdx = 5;
            }
            return;
        }
        //背包按钮
        if (guiE.gameObject.layer == Constants.LAYER_ITEM) {
            int typeIdx = int.Parse(guiE.name);
            // The decoration bag, index 3, opens only in the player's own room. Otherwise the
            // highlight is removed and a notice is shown.
            if (typeIdx == 3) {//装修背包
                string sTip = null;
                if (!Global.i.IsMyRoom) {
                    sTip = LocalLang.RMenuUi.oBan;
                } else if (Global.i.loc != Locale.Room) {
                }

                if (sTip != null) {
                    Tool.ActComp(false, menuOns[typeIdx]);
                    NoticeUi.iNote(sTip);
                    return;
                }
            }
            BagUi.i.typeIdx = typeIdx;
            return;
        }
        //背包背景
        if (guiE.gameObject.layer == Constants.LAYER_BG) {
            BagUi.i.isAct = false;
            return;
        }

        //盒子
        if (boxOBOn.CompAct()) {
            Tool.ActComp(true, boxOB, boxOT);
            Tool.ActComp(false, boxOBOn, boxOTOn);
            isAct = false;
            return;
        }
        //购物车
        if (shopOn.CompAct()) {
            Tool.ActComp(true, shop);
            Tool.ActComp(false, shopOn);
            ShopUi.Act();
            return;
        }
    }
    //菜单移动
    void Move() {
        // Once less than one unit remains the slide stops. After opening, the menu is marked
        // extended; after closing, the flash stops, the light, star and buttons are hidden and
        // CloseBox starts.
        if (Mathf.Abs(moveVal) < 1f) {
            isMove = false;
            moveSpeed = 0f;
            if (isAct) {
                isExt = true;
            } else {
                //退光效
                isFlash = false;
                Tool.ActComp(false, shine, star, menus);
                StartCoroutine(CloseBox());
            }
            return;
        }
        // SmoothDamp from 0 toward the remaining distance gives this frame's step. The step is
        // taken off moveVal and added to each button's vertical position, so the steps add up to
        // the requested distance.
        float vel = Mathf.SmoothDamp(0, moveVal, ref moveSpeed, moveTime);
        moveVal -= vel;
        foreach (GUITexture gt in menus) {
            gt.GuiEDeltaV(vel);
        }
        foreach (GUITexture gt in menuOns) {
            gt.GuiEDeltaV(vel);
        }
    }
    IEnumerator CloseBox() {
        // The box is hidden 0.16 seconds after the slide ends, and only then is isFold set, so the
        // dust and pack targets wait for it.
        yield return new WaitForSeconds(0.16f);
        Tool.ActComp(false, boxOB, boxOT);
        isFold = true;
    }
    /// <summary>
    /// 风车光效
    /// </summary>
    void PollFlash() {
        // Frames advance once every 5 calls. The light loops every 20 steps and the star every 17,
        // independently.
        flashCnt++;
        if (flashCnt < 5) { return; }
        flashCnt = 0;
        shineIdx++;
        if (shineIdx == shineTts.Length) { shineIdx = 0; }
        //设置当前帧
        shine.texture = shineTts[shineIdx];

        //title star flash
        starIdx++;
        if (starIdx == starTts.Length) {
            starIdx = 0;
        }
        star.texture = starTts[starIdx];
    }

    public void SetMenu() {
        // Indices 0 to 3 have their own button pair; higher bag types return without change.
        int x = BagUi.i.typeIdx;
        if (x > 3) {//头条:Shop
            return;
        }
        Tool.ActComp(true, menuOns[x]);
        Tool.ActComp(false, menus[x]);
    }
    /// <summary>
    /// 背包类型菜单设置
    /// </summary>
    public void UnsetMenu() {
        int x = BagUi.i.typeIdx;
        if (x > 3) {//头条:Shop
            return;
        }
        Tool.ActComp(true, menus[x]);
        Tool.ActComp(false, menuOns[x]);
    }
    //回收
    public void DustDown(Vector3 posi) {
        // This closes the menu. While folded, the recycle target shows dustCCC when the point is
        // over it and dustCC otherwise.
        isAct = false;
        if (isFold) {
            if (dustCCC.HitTest(posi)) {
                Tool.ActComp(true, dustCCC);
                Tool.ActComp(false, dustCC);
                return;
            }
            Tool.ActComp(true, dustCC);
            Tool.ActComp(false, dustCCC);
        }
    }
    //回收
    public bool DustUp(Vector3 posi) {
        // Returns whether the drop ended on the highlighted recycle target, then hides both target
        // images.
        bool isDust = dustCCC.CompAct();
        Tool.ActComp(false, dustCC, dustCCC);
        return isDust;
    }
    //背包夹
    public void PackDown(Vector3 posi) {
        // While the guide is on task 10005 or 10004, the pack clip does nothing.
        if (TaskManager.IsOnGuide) {
            if (TaskManager.IsCurrentTask("10005") || TaskManager.IsCurrentTask("10004")) {
                return;
            }
        }

        isAct = false;
        if (isFold) {
            // boxCCC shows only when the point is over it, while boxCC always shows.
            Tool.ActComp(boxCCC.HitTest(posi), boxCCC);
            Tool.ActComp(true, boxCC);

        }
    }
    //背包夹
    public bool PackUp(Vector3 posi) {
        bool isClip = boxCCC.CompAct();
        Tool.ActComp(false, boxCC, boxCCC);
        return isClip;
    }
    //菜单无效
    public void Unact() {
        // Hides the whole menu, including the main button; Revert shows the background and button
        // again.
        isAct = false;
        Tool.ActComp(false, boxBg, boxC);
    }
    //还原
    public void Revert() {
        Tool.ActComp(true, boxBg, boxC);
    }
}
