/*
 * Loading screen with a background, a progress bar and a percentage label. The bar is made of a
 * left cap, a middle piece that stretches with progress, and a right cap that follows the middle's
 * end. Progress rises by 1% per frame only while it is below tarPer. GoFaster raises tarPer by
 * 12.5 and GoFastest sets it to 100; Go must be called for the bar to move at all. At 100% the
 * screen waits 0.3 seconds, releases the platform logo, destroys itself and calls Global.i.Undraw.
 */
using System.Collections;

using UnityEngine;

public class LoadUi : MouseUi {
    /// <summary> Screens opened on a loaded record: BabyData is BabyUI's page for a puppy just born. </summary>
    public enum LoadUiType { BabyData = BabyUI.TYPE_6_BABY_DATA }
    const string DFT_NUM = "0%";
    public static LoadUi i;
    public Texture2D bgTt;
    public Texture2D lBarTt;
    public Texture2D mBarTt;
    public Texture2D rBarTt;
    public Texture2D mBarBgTt;
    public Texture2D rBarBgTt;

    public Texture2D picKRAll;

    GUITexture guiKRAll;

    GUITexture bg;
    GUITexture lBar;
    GUITexture mBar;
    GUITexture rBar;
    GUITexture mBarBg;
    GUITexture rBarBg;
    GUIText num;

    float barH;
    int per;
    float eachPer;
    float tarPer;
    bool isGo = false;

    public void Awake() {
        i = this;
    }

    public IEnumerator Start()
    {
        float mBarH = 612f;
        // barH is the pixel width of the 612-unit bar track. At 40%, for example, the middle piece
        // is barH * 0.4 wide.
        barH = Tool.PxH(mBarH);
        eachPer = 12.5f;
        tarPer = eachPer;

        Texture2D _bgTt = SwithPlat.i.GetPlatLogo() ?? bgTt;
        bg = Tool.BldGuiTt(_bgTt, 0, 0, this, "Scene/LoadRes/Load/Ui/Bg");
        Tool.DepthComp(27500f, bg);
		#region
        if (SwithPlat.isPlatLogo)
        {
            SwithPlat.isPlatLogo = false;
            // The bar parts are built after this wait. Until then num is null, and Update will not
            // advance.
            yield return new WaitForSeconds(2);
        }
        bg.texture = bgTt;
		#endregion
        lBar = Tool.BldGuiTt(lBarTt, 158f, 62f, this, "Scene/LoadRes/Load/Ui/Bar1");
        mBar = Tool.BldGuiTt(mBarTt, 174f, 62f, 1f, 32f, this);
        rBar = Tool.BldGuiTt(rBarTt, 0f, 62f, this, "Scene/LoadRes/Load/Ui/Bar1");
        mBarBg = Tool.BldGuiTt(mBarBgTt, 174f, 62f, mBarH, 32f, this);
        rBarBg = Tool.BldGuiTt(rBarBgTt, 786f, 62f, this, "Scene/LoadRes/Load/Ui/Bar1");
        // Shows 0% at once if Go was called before Start reached this point.
        num = FontTool.GetGUITextWhiteMatCC(this, 480, 45f, isGo ? DFT_NUM : string.Empty);
        guiKRAll = Tool.BldGuiTt(picKRAll, 832, 512, this);

        UpdRBar();
        Tool.DepthComp(Cons.loadDepth, bg, mBarBg, rBarBg, lBar, mBar, rBar, num, guiKRAll);
		
        // The extra picture is shown only on a KR platform with Korean selected.
        Tool.ActComp(SwithPlat.IsKR() && LocalLang.myLang == MyLang.KR, guiKRAll);

    }
	
    public void Update() {
        // per is an integer compared with a float target. At tarPer 12.5 it stops at 13, and after
        // one GoFaster (25) it stops at 25.
        if (isGo && num != null && per < tarPer) {
            UpdBar();
        }
    }

    public override void MouseDown(GUIElement guiE, Vector3 posi) {
        // Any click on the screen hides the native keyboard.
        Native.i.UnactKb();
    }

    public void Go() {
        isGo = true;
        if (num != null) {
            num.text = DFT_NUM;
        }
    }
	
    public void GoFaster() {
        tarPer += eachPer;
    }
    public void GoFastest() {
        tarPer = 100f;
    }

    void UpdBar() {
        per++;
        num.text = per + "%";
        Tool.GuiTtPxH(mBar, barH *per /100f);
        UpdRBar();
        if (per == 100) {
            isGo = false;
            StartCoroutine(Undraw());
        }
    }

    void UpdRBar() {
        // Puts the right cap at the end of the middle piece. At 100%, 174 + 612 = 786, which
        // matches the position of the right background cap.
        float x = 174f + Tool.UnPxH(mBar.pixelInset.width);
        Tool.GuiEH(rBar, x);
    }

    IEnumerator Undraw() {
        yield return new WaitForSeconds(0.3f);
        SwithPlat.i.GcPlatLogo();
        Tool.Destroy(this);
        // Clears the static handle, so later calls through LoadUi.i find null.
        i = null;
        Global.i.Undraw();
    }
}
