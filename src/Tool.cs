using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;

/// <summary>
/// 总的工具类
/// </summary>
public static class Tool {

    #region 1.1数值

    /// <summary>
    /// ZH_REGEX has no anchors, so IsMatch is true when any one character falls in the range;
    /// ASC_REGEX and NUM_REGEX are anchored and must match the whole string.
    /// </summary>
    private const string ZH_REGEX = @"[\u4e00-\u9fa5]";
    private const string ASC_REGEX = @"^[\x00-\x7f]*$";
    private const string NUM_REGEX = @"^\d+$";

    private const int NUM_MIN = '0'; // 48
    private const int NUM_MAX = '9'; // 57
    /// <summary>
    /// ZH_MIN and ZH_MAX bound the same range as ZH_REGEX, so the single-character and
    /// multi-character paths of IsZh agree.
    /// </summary>
    private const int ZH_MIN = '一'; // 19968
    private const int ZH_MAX = '龥'; // 40869
    private const int ASC_MIN = '\0'; // 0
    private const int ASC_MAX = (char)255 / 2; // 127

    private const int CHAR_A_U = 'A'; // 65
    private const int CHAR_Z_U = 'Z'; // 90
    private const int CHAR_A_L = 'a'; // 97
    private const int CHAR_Z_L = 'z'; // 122

    /// <summary>
    /// 16进制解析
    /// </summary>
    public static int Parse16(string s) {
        // Parses hex digits without a "0x" prefix, e.g. "ff" gives 255 and "1A" gives 26; eight
        // digits with the top bit set wrap to a negative int, so "ffffffff" gives -1, and non-hex
        // text throws FormatException.
        return Int32.Parse(s, System.Globalization.NumberStyles.HexNumber);
    }

    public static string Parse16(int n) {
        // Writes lowercase hex without padding, e.g. 255 gives "ff"; a negative int gives its
        // 32-bit two's-complement form, so -1 gives "ffffffff".
        return n.ToString("x");
    }

    public static string ParseUnicode(string us) {
        if (string.IsNullOrEmpty(us)) {
            return string.Empty;
        }
        string[] arr = Regex.Split(us, @"\\u");
        StringBuilder sb = new StringBuilder();
        for (int i = 1; i < arr.Length; i++) {
            // Each piece is parsed whole as hex, so text after the digits such as "0041x" throws
            // FormatException, and the char cast keeps only the low 16 bits of larger values.
            var c = (char)Parse16(arr[i]);
            sb.Append(c);
        }
        return sb.ToString();
    }

    public static bool IsOdd(int n) {
        // Testing the low bit also works for negatives in two's complement: -3 & 1 is 1, so
        // IsOdd(-3) is true and IsEven(-3) is false.
        return (n & 1) == 1;
    }
    public static bool IsEven(int n) {
        return (n & 1) == 0;
    }

    /// <summary>
    /// 除后的取值（如果不整除取整数后还要+1）
    /// </summary>
    public static int DivNum(int dividend, int divisor) {
        // Rounds up when there is a positive remainder: DivNum(7, 3) gives 2 + 1 = 3 and DivNum(6,
        // 3) gives 2. A negative dividend has a remainder of zero or less, so it is not rounded
        // up, and a divisor of 0 throws DivideByZeroException.
        var quotient = dividend / divisor;
        return dividend % divisor > 0 ? quotient + 1 : quotient;
    }

    /// <summary>
    /// 除后的取下标（如果不整除直接取整数）
    /// </summary>
    public static int DivIdx(int dividend, int divisor) {
        // Gives the zero-based index of the group that holds the dividend-th item: DivIdx(7, 3)
        // keeps 2, DivIdx(6, 3) drops to 1, and DivIdx(0, 3) reaches -1 and is clamped to 0 on the
        // next line.
        int quotient = dividend / divisor;
        quotient = dividend % divisor > 0 ? quotient : quotient - 1;
        return quotient < 0 ? 0 : quotient;
    }

    /// <summary>
    /// 将屏幕坐标转换为屏幕百分比坐标
    /// PerScreen
    /// </summary>
    public static float PerScrnH(float h) {
        // Turns a pixel coordinate into a fraction of the current screen, e.g. 320 on a
        // 640-pixel-wide screen gives 0.5; the result follows Screen.width and Screen.height as
        // they change.
        return h / Screen.width;
    }
    public static float PerScrnV(float v) {
        return v / Screen.height;
    }
    public static float PerGameH(float h) {
        // Divides by the fixed 960 by 640 layout rather than the real screen, so 480 gives 0.5 on
        // every device; GuiEH(GUIElement) and GuiEV multiply by the same numbers to go back.
        return h / 960f;
    }
    public static float PerGameV(float v) {
        return v / 640f;
    }
    public static float PxH(float h) {
        // Scales a layout size to pixels by Cons.hPer (Cons.vPer for PxV); UnPxH and UnPxV divide
        // by the same factors, so UnPxH(PxH(x)) returns x while the factors are nonzero.
        return h * Cons.hPer;
    }
    public static float PxV(float v) {
        return v * Cons.vPer;
    }
    public static float UnPxH(float h) {
        return h / Cons.hPer;
    }
    public static float UnPxV(float v) {
        return v / Cons.vPer;
    }
    public static GUILayoutOption OptH(float h) {
        // The width goes through PxH before GUILayout sees it, so callers pass layout units rather
        // than pixels.
        h = PxH(h);
        return GUILayout.Width(h);
    }
    public static GUILayoutOption OptV(float v) {
        v = PxV(v);
        return GUILayout.Height(v);
    }
    public static Rect TtPxRect(Texture tt) {
        // Produces a rect at the origin sized from the texture's pixel dimensions scaled by PxH
        // and PxV, as used for pixelInset.
        return PxRect(tt.width, tt.height);
    }
    public static Rect PxRect(float h, float v) {
        return PxRect(0, 0, h, v);
    }
    public static Rect PxRect(float h, float v, float hw, float vw) {
        // All four values are scaled separately: the offsets h and v become pixel positions and hw
        // and vw become pixel width and height. With Cons.hPer 2 and Cons.vPer 1.5, (10, 20, 100,
        // 40) becomes Rect(20, 30, 200, 60).
        h = PxH(h);
        v = PxV(v);

        hw = PxH(hw);
        vw = PxV(vw);

        return new Rect(h, v, hw, vw);
    }

    #endregion

    #region 1.2GUI

    #region 1.2.1Builder

    public static GUIText BldGuiTx() {
        // Each call creates a new GameObject named "GuiText" with a GUIText attached; every other
        // BldGuiTx overload starts from this one and then adds a name, parent, layer or position.
        var go = new GameObject("GuiText");
        var tx = go.AddComponent<GUIText>();
        return tx;
    }
    public static GUIText BldGuiTx(string text) {
        var tx = BldGuiTx();
        // Setting the component's name renames its GameObject, so the object in the hierarchy
        // takes the displayed text as its name.
        tx.name = text;
        tx.text = text;
        return tx;
    }
    public static GUIText BldGuiTx(Component parent) {
        var tx = BldGuiTx();
        // Assigning transform.parent keeps the world position, and a GUIText is placed by its
        // world position as a viewport fraction, so parenting does not move the text on screen.
        tx.transform.parent = parent.transform;
        return tx;
    }
    public static GUIText BldGuiTx(string text, Component parent) {
        var tx = BldGuiTx(text);
        tx.transform.parent = parent.transform;
        return tx;
    }
    public static GUIText BldGuiTx(LayerMask layer) {
        var tx = BldGuiTx();
        // The layer is set after creation; the name and parent come from the overload this one
        // calls.
        tx.gameObject.layer = layer;
        return tx;
    }
    public static GUIText BldGuiTx(string text, LayerMask layer) {
        var tx = BldGuiTx(text);
        tx.gameObject.layer = layer;
        return tx;
    }
    public static GUIText BldGuiTx(Component parent, LayerMask layer) {
        var tx = BldGuiTx(parent);
        tx.gameObject.layer = layer;
        return tx;
    }
    public static GUIText BldGuiTx(string text, Component parent, LayerMask layer) {
        var tx = BldGuiTx(text, parent);
        tx.gameObject.layer = layer;
        return tx;
    }

    public static GUIText BldGuiTx(float h, float v) {
        var tx = BldGuiTx();
        // h and v are layout positions; GuiEHV divides them by 960 and 640 and writes the results
        // to world x and y, so (480, 320) puts the text at viewport (0.5, 0.5).
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(string text, float h, float v) {
        var tx = BldGuiTx(text);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(float h, float v, Component parent) {
        var tx = BldGuiTx(parent);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(string text, float h, float v, Component parent) {
        var tx = BldGuiTx(text, parent);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(float h, float v, LayerMask layer) {
        var tx = BldGuiTx(layer);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(string text, float h, float v, LayerMask layer) {
        var tx = BldGuiTx(text, layer);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(float h, float v, Component parent, LayerMask layer) {
        var tx = BldGuiTx(parent, layer);
        GuiEHV(tx, h, v);
        return tx;
    }
    public static GUIText BldGuiTx(string text, float h, float v, Component parent, LayerMask layer) {
        var tx = BldGuiTx(text, parent, layer);
        GuiEHV(tx, h, v);
        return tx;
    }

    ///////////////////////////////////////////////////////////

    public static GUITexture BldGuiTt() {
        // The zero local scale makes the screen size come only from pixelInset, because a
        // GUITexture's size adds its scale times the screen size to the inset.
        var go = new GameObject("GuiTexture");
        var tt = go.AddComponent<GUITexture>();
        tt.transform.localScale = Vector3.zero;
        return tt;
    }
    public static GUITexture BldGuiTt(Component parent) {
        var tt = BldGuiTt();
        tt.transform.parent = parent.transform;
        return tt;
    }
    public static GUITexture BldGuiTt(LayerMask layer) {
        var tt = BldGuiTt();
        tt.gameObject.layer = layer;
        return tt;
    }
    public static GUITexture BldGuiTt(Component parent, LayerMask layer) {
        var tt = BldGuiTt(parent);
        tt.gameObject.layer = layer;
        return tt;
    }

    public static GUITexture BldGuiTt(float h, float v) {
        var tt = BldGuiTt();
        // In this overload h and v are the size, not the position: _InitGuiTt writes them as the
        // pixelInset width and height scaled by PxH and PxV.
        _InitGuiTt(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(float h, float v, Component parent) {
        var tt = BldGuiTt(parent);
        _InitGuiTt(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(float h, float v, LayerMask layer) {
        var tt = BldGuiTt(layer);
        _InitGuiTt(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(float h, float v, Component parent, LayerMask layer) {
        var tt = BldGuiTt(parent, layer);
        _InitGuiTt(tt, h, v);
        return tt;
    }

    public static GUITexture BldGuiTt(Texture2D tt, float h, float v, float hw, float vw) {
        // The texture is assigned last, after the wrapped overload has set size and position, so
        // the size does not depend on the texture's own dimensions.
        var gui = BldGuiTt(h, v, hw, vw);
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, float hw, float vw) {
        // BldGuiTt(hw, vw) sizes the texture first and GuiEHV then positions it, so here h and v
        // are the position and hw and vw the size, unlike the two-float overload.
        var tt = BldGuiTt(hw, vw);
        GuiEHV(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(Texture2D tt, float h, float v, float hw, float vw, Component parent) {
        var gui = BldGuiTt(h, v, hw, vw, parent);
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, float hw, float vw, Component parent) {
        var tt = BldGuiTt(hw, vw, parent);
        GuiEHV(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(Texture2D tt, float h, float v, float hw, float vw, LayerMask layer) {
        var gui = BldGuiTt(h, v, hw, vw, layer);
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, float hw, float vw, LayerMask layer) {
        var tt = BldGuiTt(hw, vw, layer);
        GuiEHV(tt, h, v);
        return tt;
    }
    public static GUITexture BldGuiTt(Texture2D tt, float h, float v, float hw, float vw, Component parent, LayerMask layer) {
        var gui = BldGuiTt(h, v, hw, vw, parent, layer);
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, float hw, float vw, Component parent, LayerMask layer) {
        var tt = BldGuiTt(hw, vw, parent, layer);
        GuiEHV(tt, h, v);
        return tt;
    }

    private static GUITexture _BldGuiTt(Texture tt) {
        // Shared start for the Texture overloads: the object is named after the texture and the
        // texture is attached before any sizing, because InitGuiTt(GUITexture) reads the size from
        // tt.texture.
        var gui = BldGuiTt();
        gui.name = tt.name;
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt) {
        var gui = _BldGuiTt(tt);
        // Without a path, the pixelInset size comes from the texture's own width and height.
        InitGuiTt(gui);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, Component parent, string path) {
        var gui = _BldGuiTt(tt);
        // With a path, the size comes from ResInfoMgr.i.GetPic(path) instead of the texture, and
        // the object is then parented.
        InitGuiTt(gui, parent, path);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, Component parent) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, parent);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, LayerMask layer, string path) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, layer, path);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, LayerMask layer) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, layer);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, Component parent, LayerMask layer, string path) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, parent, layer, path);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, Component parent, LayerMask layer) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, parent, layer);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, h, v);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v, Component parent, string path) {
        // The size comes from the info looked up by path. Name and texture are set only after that
        // overload returns, so until then the object keeps the default "GuiTexture" name.
        var gui = BldGuiTt(h, v, parent, path);
        gui.name = tt.name;
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, Component parent, string path) {
        // info.h and info.v are passed on as hw and vw, so they become the pixelInset size while h
        // and v give the position.
        var info = ResInfoMgr.i.GetPic(path);
        return BldGuiTt(h, v, info.h, info.v, parent);
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v, Component parent) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, h, v, parent);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v, LayerMask layer) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, h, v, layer);
        return gui;
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v, Component parent, LayerMask layer, string path) {
        var gui = BldGuiTt(h, v, parent, layer, path);
        gui.name = tt.name;
        gui.texture = tt;
        return gui;
    }
    public static GUITexture BldGuiTt(float h, float v, Component parent, LayerMask layer, string path) {
        var info = ResInfoMgr.i.GetPic(path);
        return BldGuiTt(h, v, info.h, info.v, parent, layer);
    }
    public static GUITexture BldGuiTt(Texture tt, float h, float v, Component parent, LayerMask layer) {
        var gui = _BldGuiTt(tt);
        InitGuiTt(gui, h, v, parent, layer);
        return gui;
    }

    private static void _InitGuiTt(GUITexture tt, float h, float v) {
        // The scale is zeroed again because InitGuiTt can be called on a GUITexture that BldGuiTt
        // did not make, whose scale would otherwise add to the inset size.
        tt.transform.localScale = Vector3.zero;
        tt.pixelInset = PxRect(h, v);
    }
    public static void InitGuiTt(GUITexture tt, string path) {
        // Only the size is taken from the lookup; position, parent and layer are left to the
        // caller or to the wrapping overloads.
        var info = ResInfoMgr.i.GetPic(path);
        _InitGuiTt(tt, info.h, info.v);
    }
    public static void InitGuiTt(GUITexture tt) {
        // tt.texture must be assigned before this call; its pixel width and height are scaled by
        // PxH and PxV.
        _InitGuiTt(tt, tt.texture.width, tt.texture.height);
    }
    public static void InitGuiTt(GUITexture tt, Component parent, string path) {
        // Sizing happens before parenting; the overloads that also take a layer or position build
        // on this one and add that step after it.
        InitGuiTt(tt, path);
        tt.transform.parent = parent.transform;
    }
    public static void InitGuiTt(GUITexture tt, Component parent) {
        InitGuiTt(tt);
        tt.transform.parent = parent.transform;
    }
    public static void InitGuiTt(GUITexture tt, LayerMask layer, string path) {
        InitGuiTt(tt, path);
        tt.gameObject.layer = layer;
    }
    public static void InitGuiTt(GUITexture tt, LayerMask layer) {
        InitGuiTt(tt);
        tt.gameObject.layer = layer;
    }
    public static void InitGuiTt(GUITexture tt, Component parent, LayerMask layer, string path) {
        InitGuiTt(tt, parent, path);
        tt.gameObject.layer = layer;
    }
    public static void InitGuiTt(GUITexture tt, Component parent, LayerMask layer) {
        InitGuiTt(tt, parent);
        tt.gameObject.layer = layer;
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, string path) {
        InitGuiTt(tt, path);
        // Position is applied last, after size and after parent or layer in the longer overloads,
        // so the final world x and y are the ones given here.
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v) {
        InitGuiTt(tt);
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, Component parent, string path) {
        InitGuiTt(tt, parent, path);
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, Component parent) {
        InitGuiTt(tt, parent);
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, LayerMask layer, string path) {
        InitGuiTt(tt, layer, path);
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, LayerMask layer) {
        InitGuiTt(tt, layer);
        GuiEHV(tt, h, v);
    }
    public static void InitGuiTt(GUITexture tt, float h, float v, Component parent, LayerMask layer) {
        InitGuiTt(tt, parent, layer);
        GuiEHV(tt, h, v);
    }

    /// <summary>
    /// 从鼠标坐标初始化
    /// </summary>
    public static void MouseGuiTt(GUITexture tt, Vector3 mouse) {
        // Mouse coordinates are screen pixels; UnPxH and UnPxV turn them into layout units, and
        // half the texture size is subtracted to centre the texture on the pointer. With Cons.hPer
        // 2, mouse.x 400 and a 100-pixel-wide texture, h is 200 - 50 = 150, stored as 150 / 960.
        var h = UnPxH(mouse.x) - tt.texture.width / 2f;
        var v = UnPxV(mouse.y) - tt.texture.height / 2f;
        GuiEHV(tt, h, v);
    }

    #endregion


    #region 1.2.2GuiElement

    public static void GuiEHV(GUIElement guiE, float hv) {
        // Uses one value for both axes, so GuiEHV(e, 480) writes x 0.5 but y 0.75, because the
        // axes divide by 960 and 640.
        GuiEHV(guiE, hv, hv);
    }
    public static void GuiEHV(GUIElement guiE, float h, float v) {
        GuiEH(guiE, h);
        GuiEV(guiE, v);
    }
    public static void GuiEH(GUIElement guiE, float h) {
        // Writes world x as a layout fraction; y and z keep their values.
        CompX(guiE, PerGameH(h));
    }
    public static void GuiEV(GUIElement guiE, float v) {
        CompY(guiE, PerGameV(v));
    }

    public static void GuiEDeltaHV(GUIElement guiE, float hv) {
        GuiEDeltaHV(guiE, hv, hv);
    }
    public static void GuiEDeltaHV(GUIElement guiE, float h, float v) {
        GuiEDeltaH(guiE, h);
        GuiEDeltaV(guiE, v);
    }
    public static void GuiEDeltaH(GUIElement guiE, float h) {
        // Adds the delta after dividing it by 960 (640 for GuiEDeltaV), so a delta of 96 moves the
        // element by 0.1 of the viewport width; a zero delta writes nothing.
        CompDeltaX(guiE, PerGameH(h));
    }
    /// <summary>
    /// Declared as an extension method, so it can also be called as element.GuiEDeltaV(v).
    /// </summary>
    public static void GuiEDeltaV(this GUIElement guiE, float v) {
        CompDeltaY(guiE, PerGameV(v));
    }

    public static float GuiEH(GUIElement guiE) {
        // Reverses GuiEH(GUIElement, float): a world x of 0.25 reads back as 240 layout units.
        return 960f * CompX(guiE);
    }
    public static float GuiEV(GUIElement guiE) {
        return 640f * CompY(guiE);
    }

    #endregion

    #endregion

    #region 1.3变换

    #region 1.3.1Comp

    /// <summary> 位置 </summary>
    public static float CompLocalX(Component comp) {
        // The Local getters read transform.localPosition, relative to the parent; the others read
        // world coordinates from transform.position.
        return comp.transform.localPosition.x;
    }
    public static float CompX(this Component comp) {
        return comp.transform.position.x;
    }
    public static float CompLocalY(Component comp) {
        return comp.transform.localPosition.y;
    }
    public static float CompY(Component comp) {
        return comp.transform.position.y;
    }
    public static float CompLocalZ(Component comp) {
        return comp.transform.localPosition.z;
    }
    public static float CompZ(this Component comp) {
        return comp.transform.position.z;
    }

    public static void CompLocalXY(Component comp, float xy) {
        // The single-value form sets x and y to the same number and leaves z untouched.
        CompLocalXY(comp, xy, xy);
    }
    public static void CompXY(Component comp, float xy) {
        CompXY(comp, xy, xy);
    }

    public static void CompLocalXY(Component comp, float x, float y) {
        // Vector3 is a struct, so the position is copied, edited and assigned back; changing pos
        // alone would not move the object.
        var pos = comp.transform.localPosition;
        pos.x = x; pos.y = y;
        comp.transform.localPosition = pos;
    }
    public static void CompXY(Component comp, float x, float y) {
        var pos = comp.transform.position;
        pos.x = x; pos.y = y;
        comp.transform.position = pos;
    }

    public static void CompLocalX(Component comp, float x) {
        var pos = comp.transform.localPosition;
        pos.x = x;
        comp.transform.localPosition = pos;
    }
    public static void CompX(this Component comp, float x) {
        var pos = comp.transform.position;
        pos.x = x;
        comp.transform.position = pos;
    }
    public static void CompLocalY(Component comp, float y) {
        var pos = comp.transform.localPosition;
        pos.y = y;
        comp.transform.localPosition = pos;
    }
    public static void CompY(Component comp, float y) {
        var pos = comp.transform.position;
        pos.y = y;
        comp.transform.position = pos;
    }
    public static void CompLocalZ(Component comp, float z) {
        var pos = comp.transform.localPosition;
        pos.z = z;
        comp.transform.localPosition = pos;
    }
    public static void CompZ(this Component comp, float z) {
        var pos = comp.transform.position;
        pos.z = z;
        comp.transform.position = pos;
    }

    public static void CompDeltaXY(Component comp, float xy) {
        CompDeltaXY(comp, xy, xy);
    }
    public static void CompDeltaXY(Component comp, float x, float y) {
        CompDeltaX(comp, x);
        CompDeltaY(comp, y);
    }

    public static float CompLocalDX(Component comp, float delta) {
        // Returns the value after the change. A zero delta skips the write and returns the current
        // value, so nothing is rewritten when nothing changes.
        var val = CompLocalX(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompLocalX(comp, val);
        return val;
    }
    public static float CompDeltaX(this Component comp, float delta) {
        // Works in world x, unlike CompLocalDX: at x 2, CompDeltaX(comp, 0.5f) sets and returns
        // 2.5.
        var val = CompX(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompX(comp, val);
        return val;
    }
    public static float CompDeltaY(Component comp, float delta) {
        var val = CompY(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompY(comp, val);
        return val;
    }
    public static float CompDeltaZ(Component comp, float delta) {
        var val = CompZ(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompZ(comp, val);
        return val;
    }
    public static float CompDeltaDepth(Component comp, float delta) {
        // Depth here means world z, so CompDeltaDepth, CompDepth and DepthComp(float, Component)
        // all act on z.
        return CompDeltaZ(comp, delta);
    }

    public static float CompDepth(Component comp) {
        return CompZ(comp);
    }
    /// <summary>
    /// DepthComp takes the depth first; with a single Component argument this overload is chosen
    /// over the params version.
    /// </summary>
    public static void DepthComp(float d, Component comp) {
        CompZ(comp, d);
    }

    /// <summary>
    /// Array传入类型支持ArrayList/Dictionary/Array
    /// </summary>
    public static void DepthComp(float d, params object[] eles) {
        // Assigns z values one apart in the order the items are listed, so DepthComp(5, a, b, c)
        // gives z 5, 6 and 7. A call with two floats before the items picks the next overload, so
        // the second float becomes the step.
        _DepthComp(d, 1, eles);
    }
    public static void DepthComp(float depth, float delta, params object[] eles) {
        _DepthComp(depth, delta, eles);
    }
    private static float _DepthComp(float depth, float delta, System.Collections.IEnumerable eles) {
        // Only dictionaries of GUITexture or GUIText are unwrapped to their values; entries of any
        // other dictionary are KeyValuePair structs, which match neither branch below and are
        // skipped.
        var dictGt = eles as Dictionary<string, GUITexture>;
        var dictGtx = eles as Dictionary<string, GUIText>;
        if (dictGt != null) {
            eles = dictGt.Values;
        }
        else if (dictGtx != null) {
            eles = dictGtx.Values;
        }
        foreach (var ele in eles) {
            var comp = ele as Component;
            var arr = ele as System.Collections.IEnumerable;
            // The Component test comes first, so a Transform, which is also enumerable, gets a
            // depth itself instead of its children being walked.
            if (comp != null) {
                DepthComp(depth, comp);
                depth += delta;
            }
            else if (arr != null) {
                // The returned depth carries on after a nested collection, so DepthComp(0, a,
                // new[] { b, c }, d) gives z 0, 1, 2 and 3.
                depth = _DepthComp(depth, delta, arr);
            }
        }
        return depth;
    }

    #endregion

    #region 1.3.2GameObject

    public static void ToggleGo(GameObject go) {
        // The current state is read through NGUITools.GetActive and written with
        // SetActiveRecursively, so toggling also switches every child to the new state.
        ActGo(!IsObjActive(go), go);
    }
    public static void ToggleComp(Component comp) {
        ToggleGo(comp.gameObject);
    }
    public static bool CompAct(this Component comp) {
        return IsObjActive(comp.gameObject);
    }
    public static Vector3 ModY(this Vector3 v, float y) {
        // Vector3 is passed by value, so this returns an edited copy and leaves the caller's
        // vector unchanged unless the result is assigned.
        v.y = y;
        return v;
    }

    public static void ActGo(bool isAct, GameObject go) {
        go.SetActiveRecursively(isAct);
    }
    public static void ActComp(bool isAct, Component comp) {
        ActGo(isAct, comp.gameObject);
    }
    /// <summary>
    /// Array传入类型支持ArrayList/Dictionary/Array
    /// </summary>
    public static void ActComp(bool isAct, params object[] eles) {
        // A single Component argument binds to ActComp(bool, Component); lists, arrays and the two
        // dictionary types reach the recursive walker.
        _ActComp(false, isAct, eles);
    }
    public static void ToggleComp(params object[] eles) {
        // Each element's own current state is flipped, so mixed elements toggle independently
        // instead of all taking one value; the walker does not read the false passed as isAct.
        _ActComp(true, false, eles);
    }
    private static void _ActComp(bool isToggle, bool isAct, System.Collections.IEnumerable eles) {
        var dictGt = eles as Dictionary<string, GUITexture>;
        var dictGtx = eles as Dictionary<string, GUIText>;
        if (dictGt != null) {
            eles = dictGt.Values;
        }
        else if (dictGtx != null) {
            eles = dictGtx.Values;
        }
        foreach (var ele in eles) {
            // Same walk as _DepthComp: Component is tested before IEnumerable, and nested
            // collections are walked with the same flags.
            var comp = ele as Component;
            var arr = ele as System.Collections.IEnumerable;
            if (comp != null) {
                if (isToggle) {
                    ToggleComp(comp);
                }
                else {
                    ActComp(isAct, comp);
                }
            }
            else if (arr != null) {
                _ActComp(isToggle, isAct, arr);
            }
        }
    }
    public static void ActGuiChild(bool isAct, Component comp) {
        // The true argument includes inactive children, and the array also holds any GUIElement on
        // comp itself; the array is passed as the params array, so each element is handled as a
        // Component.
        var eles = comp.GetComponentsInChildren<GUIElement>(true);
        ActComp(isAct, eles);
    }

    /// <summary>
    /// 删除
    /// </summary>
    public static void Destroy(GameObject go) {
        // UnityEngine.Object.Destroy defers removal until after the current update, so the object
        // is still present for the rest of this frame.
        UnityEngine.Object.Destroy(go);
    }
    public static void Destroy(Component comp) {
        Destroy(comp.gameObject);
    }
    public static void Destroy(params object[] eles) {
        _Destroy(eles);
    }
    private static void _Destroy(System.Collections.IEnumerable eles) {
        var dictGt = eles as Dictionary<string, GUITexture>;
        var dictGtx = eles as Dictionary<string, GUIText>;
        if (dictGt != null) {
            eles = dictGt.Values;
        }
        else if (dictGtx != null) {
            eles = dictGtx.Values;
        }
        foreach (var ele in eles) {
            // GameObject is tested before Component and Component before IEnumerable, so a
            // Transform destroys its GameObject rather than being enumerated. Anything else
            // derived from UnityEngine.Object, such as a Texture or Material, reaches the last
            // branch.
            var go = ele as GameObject;
            var comp = ele as Component;
            var arr = ele as System.Collections.IEnumerable;
            var cls = ele as UnityEngine.Object;
            if (go != null) {
                UnityEngine.Object.Destroy(go);
            }
            else if (comp != null) {
                UnityEngine.Object.Destroy(comp.gameObject);
            }
            else if (arr != null) {
                _Destroy(arr);
            }
            else if (cls != null) {
                // DestroyImmediate with true removes the object at once and permits destroying
                // assets, unlike the deferred Destroy used in the other branches.
                UnityEngine.Object.DestroyImmediate(cls, true);
            }
        }
    }

    public static void GcAssetBundle(AssetBundle ab) {
        Global.i.StartCoroutine(DelayUnloadAb(ab));
    }
    static System.Collections.IEnumerator DelayUnloadAb(AssetBundle ab) {
        // WaitForSeconds counts scaled time, so while Pause holds Time.timeScale at 0 the unload
        // waits until time resumes.
        yield return new WaitForSeconds(1.0f);
        // Unload(false) frees the bundle itself but keeps assets already loaded from it; UnloadAb
        // does the same without the delay.
        ab.Unload(false);
    }
    public static void UnloadAb(AssetBundle ab) {
        ab.Unload(false);
    }

    #endregion

    #region 1.3.3GuiTexture

    /// <summary>
    /// 设置GuiTexture的真实大小
    /// </summary>
    public static float GuiTtH(GUITexture tt, float h) {
        // Returns the pixel value actually written: with Cons.hPer 2, GuiTtH(tt, 100) writes and
        // returns 200.
        h = PxH(h);
        GuiTtPxH(tt, h);
        return h;
    }
    public static void GuiTtPxH(GUITexture tt, float h) {
        var pixelInset = tt.pixelInset;
        // Setting xMax moves the right edge and keeps x, so the width becomes h minus the inset's
        // x; with an inset x of 10 and h of 100 the width is 90. GuiTtPxV does the same with yMax
        // and y.
        pixelInset.xMax = h;
        tt.pixelInset = pixelInset;
    }
    public static float GuiTtV(GUITexture tt, float v) {
        v = PxV(v);
        GuiTtPxV(tt, v);
        return v;
    }
    public static void GuiTtPxV(GUITexture tt, float v) {
        var pixelInset = tt.pixelInset;
        pixelInset.yMax = v;
        tt.pixelInset = pixelInset;
    }
    public static void GuiTtHV(GUITexture tt, float hv) {
        GuiTtHV(tt, hv, hv);
    }
    public static void GuiTtHV(GUITexture tt, float h, float v) {
        GuiTtH(tt, h);
        GuiTtV(tt, v);
    }
    public static void GuiTtPxHV(GUITexture tt, float hv) {
        GuiTtPxHV(tt, hv, hv);
    }
    public static void GuiTtPxHV(GUITexture tt, float h, float v) {
        GuiTtPxH(tt, h);
        GuiTtPxV(tt, v);
    }

    public static void GuiTtHV(GUITexture tt, float h, float v, float hw, float vw) {
        // Position is given in layout units through GuiEHV, and size through GuiTtHV, which scales
        // by PxH and PxV; the Px variant below writes the size as raw pixels.
        GuiEHV(tt, h, v);
        GuiTtHV(tt, hw, vw);
    }
    public static void GuiTtPxHV(GUITexture tt, float h, float v, float hw, float vw) {
        GuiEHV(tt, h, v);
        GuiTtPxHV(tt, hw, vw);
    }

    #endregion

    #region 1.3.4Array

    public static void InitArrss<T>(T[][] tss) {
        foreach (var ts in tss) {
            for (int i = 0; i < ts.Length; i++) {
                // Each inner array must already be allocated; every slot gets a new instance from
                // T's public parameterless constructor, and a null inner array throws
                // NullReferenceException.
                ts[i] = (T)Activator.CreateInstance(typeof(T));
            }
        }
    }

    #endregion

    #endregion

    #region 1.4材质

    #region 1.4.1eulerAngles
    /// <summary> 角度 euler </summary>
    public static float CompLocalEX(Component comp) {
        // Euler getters return angles derived from the rotation, normalised to 0..360, so a value
        // written as -30 reads back as 330.
        return comp.transform.localEulerAngles.x;
    }
    public static float CompEX(Component comp) {
        return comp.transform.eulerAngles.x;
    }
    public static float CompLocalEY(Component comp) {
        return comp.transform.localEulerAngles.y;
    }
    public static float CompEY(this Component comp) {
        return comp.transform.eulerAngles.y;
    }
    public static float CompLocalEZ(Component comp) {
        return comp.transform.localEulerAngles.z;
    }
    public static float CompEZ(Component comp) {
        return comp.transform.eulerAngles.z;
    }

    public static void CompLocalEX(Component comp, float x) {
        var eAgl = comp.transform.localEulerAngles;
        eAgl.x = x;
        comp.transform.localEulerAngles = eAgl;
    }
    public static void CompEX(Component comp, float x) {
        var eAgl = comp.transform.eulerAngles;
        eAgl.x = x;
        comp.transform.eulerAngles = eAgl;
    }
    public static void CompLocalEY(Component comp, float y) {
        var eAgl = comp.transform.localEulerAngles;
        eAgl.y = y;
        comp.transform.localEulerAngles = eAgl;
    }
    public static void CompEY(this Component comp, float y) {
        var eAgl = comp.transform.eulerAngles;
        eAgl.y = y;
        comp.transform.eulerAngles = eAgl;
    }
    public static void CompLocalEZ(Component comp, float z) {
        var eAgl = comp.transform.localEulerAngles;
        eAgl.z = z;
        comp.transform.localEulerAngles = eAgl;
    }
    public static void CompEZ(Component comp, float z) {
        var eAgl = comp.transform.eulerAngles;
        eAgl.z = z;
        comp.transform.eulerAngles = eAgl;
    }

    /// <summary>
    /// Adds to the normalised angle that is read back: a rotation at 350 with delta 20 is written
    /// as 370, which is the same rotation and reads back as 10.
    /// </summary>
    public static float CompDeltaEX(Component comp, float delta) {
        var val = CompEX(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompEX(comp, val);
        return val;
    }
    public static float CompDeltaEY(Component comp, float delta) {
        var val = CompEY(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompEY(comp, val);
        return val;
    }
    public static float CompDeltaEZ(Component comp, float delta) {
        var val = CompEZ(comp);
        if (delta == 0) {
            return val;
        }
        val += delta;
        CompEZ(comp, val);
        return val;
    }
    #endregion

    #region 1.4.2MatColor

    public static float MatColorDR(Material mat, float delta) {
        // Material.color reads and writes the material's main colour. Components are not clamped
        // here, so repeated deltas can push them outside 0..1; r 0.9 with delta 0.2 gives 1.1.
        var val = MatColorR(mat);
        if (delta == 0) {
            return val;
        }
        val += delta;
        MatColorR(mat, val);
        return val;
    }
    public static float MatColorR(Material mat) {
        return mat.color.r;
    }
    public static void MatColorR(Material mat, float r) {
        // Color is a struct, so the colour is copied, one channel is changed, and the whole colour
        // is assigned back to take effect.
        var color = mat.color;
        color.r = r;
        mat.color = color;
    }

    public static float MatColorDG(Material mat, float delta) {
        var val = MatColorG(mat);
        if (delta == 0) {
            return val;
        }
        val += delta;
        MatColorG(mat, val);
        return val;
    }
    public static float MatColorG(Material mat) {
        return mat.color.g;
    }
    public static void MatColorG(Material mat, float g) {
        var color = mat.color;
        color.g = g;
        mat.color = color;
    }

    public static float MatColorDB(Material mat, float delta) {
        var val = MatColorB(mat);
        if (delta == 0) {
            return val;
        }
        val += delta;
        MatColorB(mat, val);
        return val;
    }
    public static float MatColorB(Material mat) {
        return mat.color.b;
    }
    public static void MatColorB(Material mat, float b) {
        var color = mat.color;
        color.b = b;
        mat.color = color;
    }

    public static float MatColorDA(Material mat, float delta) {
        var val = MatColorA(mat);
        if (delta == 0) {
            return val;
        }
        val += delta;
        MatColorA(mat, val);
        return val;
    }
    public static float MatColorA(Material mat) {
        return mat.color.a;
    }
    public static void MatColorA(Material mat, float a) {
        var color = mat.color;
        color.a = a;
        mat.color = color;
    }

    #endregion

    #endregion

    #region 1.5创建

    public static GameObject Inst(GameObject go) {
        // Passing the original's parent makes the clone a sibling of the original; for a root
        // object the parent is null and the clone stays at the root.
        return Inst(go, go.transform.parent);
    }
    public static GameObject Inst(GameObject go, Component parent) {
        // Instantiate creates the clone at the root, and the name is reset so the clone does not
        // keep the "(Clone)" suffix Unity appends.
        var tGo = UnityEngine.Object.Instantiate(go) as GameObject;
        tGo.name = go.name;
        if (parent != null) {
            tGo.transform.parent = parent.transform;
        }
        // A clone renderer with no shared material gets the original's; go.renderer is read here,
        // so the original must have a renderer as well.
        if (tGo.renderer != null && tGo.renderer.sharedMaterial == null) {
            tGo.renderer.sharedMaterial = go.renderer.sharedMaterial;
        }
        // Local position, rotation and scale are copied after reparenting, so the clone sits under
        // its new parent as the original sits under its own.
        tGo.transform.localPosition = go.transform.localPosition;
        tGo.transform.localEulerAngles = go.transform.localEulerAngles;
        tGo.transform.localScale = go.transform.localScale;
        return tGo;
    }
    public static GameObject Inst(GameObject go, Vector3 posi, Component parent) {
        var tGo = Inst(go, parent);
        // The world position is set after Inst has copied the local position, so this value
        // overrides it.
        tGo.transform.position = posi;
        return tGo;
    }
    public static GameObject Inst(GameObject go, Quaternion rota, Component parent) {
        var tGo = Inst(go, parent);
        tGo.transform.rotation = rota;
        return tGo;
    }
    public static GameObject Inst(GameObject go, Vector3 posi, Quaternion rota, Component parent) {
        var tGo = Inst(go, posi, parent);
        tGo.transform.rotation = rota;
        return tGo;
    }

    public static T Inst<T>(T comp) where T : Component {
        return Inst(comp, comp.transform.parent);
    }
    public static T Inst<T>(T comp, Component parent) where T : Component {
        // Unlike the GameObject version, local placement is copied only when a parent is given;
        // with a null parent the transform stays as Instantiate set it. No material fallback
        // happens here.
        var tComp = (T)UnityEngine.Object.Instantiate(comp);
        tComp.name = comp.name;
        if (parent != null) {
            tComp.transform.parent = parent.transform;
            tComp.transform.localPosition = comp.transform.localPosition;
            tComp.transform.localEulerAngles = comp.transform.localEulerAngles;
            tComp.transform.localScale = comp.transform.localScale;
        }
        return tComp;
    }
    public static T Inst<T>(T comp, Vector3 posi, Component parent) where T : Component {
        var tComp = Inst(comp, parent);
        tComp.transform.position = posi;
        return tComp;
    }
    public static T Inst<T>(T comp, Quaternion rota, Component parent) where T : Component {
        var tComp = Inst(comp, parent);
        tComp.transform.rotation = rota;
        return tComp;
    }
    public static T Inst<T>(T comp, Vector3 posi, Quaternion rota, Component parent) where T : Component {
        var tComp = Inst(comp, posi, parent);
        tComp.transform.rotation = rota;
        return tComp;
    }

    #endregion

    #region 1.6字符

    /// <summary>
    /// 除掉分行
    /// ',', '.', '!', ' ', '"', '\''
    /// </summary>
    public static bool IsBlankDot(char c) {
        // True for space, comma, full stop, exclamation mark and both quote marks; BreakLineComm
        // and BreakLines use it to keep such a character at the end of a line.
        return c == ' ' || c == ',' || c == '.' || c == '!'
            || c == '"' || c == '\'';
    }

    public static bool IsZh(string zh) {
        // Length 0 returns false and length 1 uses the range check; longer strings use ZH_REGEX,
        // which is true if any character is in the range, so "ab中" is true. A null string throws
        // NullReferenceException at zh.Length.
        switch (zh.Length) {
        case 0:
            return false;
        case 1:
            return IsZh(zh[0]);
        default:
            bool re;
            try {
                // A regex failure is logged as a warning and treated as no match instead of being
                // thrown.
                re = Regex.IsMatch(zh, ZH_REGEX);
            }
            catch (Exception e) {
                Debug.LogWarning("[Tool.IsZh] " + e.Message + e.StackTrace);
                re = false;
            }
            return re;
        }
    }
    public static bool IsZh(char zh) {
        var v = (int)zh;
        return ZH_MIN <= v && v <= ZH_MAX;
    }
    public static bool IsAsc(string asc) {
        // The empty string counts as ASCII; longer strings must match ASC_REGEX in full, so one
        // non-ASCII character anywhere gives false.
        switch (asc.Length) {
        case 0:
            return true;
        case 1:
            return IsAsc(asc[0]);
        default:
            bool re;
            try {
                re = Regex.IsMatch(asc, ASC_REGEX);
            }
            catch (Exception e) {
                Debug.LogWarning("[Tool.IsAsc] " + e.Message + e.StackTrace);
                re = false;
            }
            return re;
        }
    }
    public static bool IsAsc(char asc) {
        // Code points 0 through 127 count, so Latin-1 letters such as 'é' (233) do not.
        int v = asc;
        return ASC_MIN <= v && v <= ASC_MAX;
    }

    public static bool IsNum(string num) {
        // Null and empty give false. For two or more characters the check is \d, which in .NET
        // also matches decimal digits of other scripts; a single character is compared with
        // '0'..'9' only.
        if (num == null) {
            return false;
        }
        switch (num.Length) {
        case 0:
            return false;
        case 1:
            return IsNum(num[0]);
        default:
            bool re;
            try {
                re = Regex.IsMatch(num, NUM_REGEX);
            }
            catch (Exception e) {
                Debug.LogWarning("[Tool.IsNum] " + e.Message + e.StackTrace);
                re = false;
            }
            return re;
        }
    }
    public static bool IsNum(char num) {
        int v = num;
        return NUM_MIN <= v && v <= NUM_MAX;
    }
    public static bool IsLetter(char letter) {
        int v = letter;
        // Only unaccented A-Z and a-z count; accented and non-Latin letters give false.
        return (CHAR_A_L <= v && v <= CHAR_Z_L) || (CHAR_A_U <= v && v <= CHAR_Z_U);
    }

    public static bool IsLetterOrNum(char c) {
        return IsNum(c) || IsLetter(c);
    }

    public static bool IsEmail(string email) {
        // Requires at least five characters before the structural check in IsMail.
        return email.Length >= 5 && IsMail(email);
    }
    public static bool IsMail(string email) {
        int i = 0;
        bool dot = false;
        bool at = false;
        bool dotafterat = false;
        foreach (char c in email) {
            if (i == 0 && !IsLetterOrNum(c))
                return false;
            // dot means the previous character was a separator, so this one must be a letter or
            // digit.
            if (dot) {
                if (!IsLetterOrNum(c))
                    return false;
                dot = false;
            }
            else if (c == '.' || c == '_' || c == '-') {
                dot = true;
                if (at == true && c == '.')
                    dotafterat = true;
            }
            else if (c == '@') {
                if (at)
                    return false;
                at = true;
                // Setting dot after '@' forces a letter or digit right after it, as after the
                // other separators.
                dot = true;
            }
            else if (!IsLetterOrNum(c))
                return false;
            i++;
        }
        // Empty input skips the loop and fails here because no '@' was seen.
        if (!at || dot || !dotafterat)
            return false;
        return true;
    }

    public static string ValidLen(string tx, int len) {
        // Each ASCII character counts 1 and any other counts 2, so a string of 2 * Length or less
        // always fits and is returned as is; a negative len means no limit.
        if (len < 0 || 2 * tx.Length <= len) {
            return tx;
        }
        StringBuilder re = new StringBuilder();
        int l = 0;
        // Newlines are kept but add no width. For "ab中d" with len 4 the running total goes 1, 2,
        // 4, then 5, so the loop stops before 'd' and returns "ab中".
        foreach (char c in tx) {
            if (c != '\n') {
                l += IsAsc(c) ? 1 : 2;
                if (l > len) {
                    break;
                }
            }
            re.Append(c);
        }
        return re.ToString();
    }

    /// <summary>
    /// 德式分行
    /// </summary>
    public static string BreakLineDe(string tx, int len) {
        // Spaces next to newlines are dropped and the remaining spaces become newlines, so
        // splitting on '\n' yields one word per entry and the original line breaks are not kept.
        tx = tx.Replace(" \n", "\n");
        tx = tx.Replace("\n ", "\n");
        tx = tx.Replace(" ", "\n");
        var txs = tx.Split('\n');
        StringBuilder re = new StringBuilder();
        int l = 0;
        // With a single word there is nothing to wrap between words, so the text goes to the
        // width-based BreakLineComm.
        if (txs.Length <= 1) {
            return BreakLineComm(tx, len);
        }
        for (int i = 0; i < txs.Length; i++) {
            var tx1 = txs[i];
            // l counts each placed word plus its following space. For "aa bb cc" with len 5, "aa"
            // makes l 3, "bb" fits at 3 + 2 = 5, and "cc" at 6 + 2 exceeds 5 and starts a new
            // line, giving "aa bb \ncc ". A first word longer than len gets a newline before it.
            if (l + tx1.Length > len) {
                re.Append('\n');
                l = 0;
            }
            l += tx1.Length + 1;
            re.Append(tx1);
            re.Append(" ");
        }
        return re.ToString();
    }
    /// <summary>
    /// 亚式分行
    /// </summary>
    public static string BreakLineComm(string tx, int len) {
        // A negative len, or a string that fits even at two units per character, is returned
        // untouched; after that, a len of 0 or 1 returns empty.
        if (len < 0 || 2 * tx.Length <= len) {
            return tx;
        }
        if (len < 2) {
            return string.Empty;
        }
        StringBuilder re = new StringBuilder();
        int l = 0;
        char prevC = ' ';
        // Widths follow ValidLen: 1 for ASCII and 2 otherwise. For "abcd" with len 2 the result is
        // "ab\ncd", with the break before 'c'. An original '\n' resets the running width.
        foreach (char c in tx) {
            bool isAppC = false;
            if (c == '\n') {
                l = 0;
            }
            else {
                int lt = IsAsc(c) ? 1 : 2;
                if (l + lt > len) {
                    l = lt;
                    // 正好标点打完另起新一行时放置符号到末尾
                    if (!IsBlankDot(prevC) && IsBlankDot(c)) {
                        re.Append(c);
                        isAppC = true;
                    }
                    re.Append('\n');
                }
                else {
                    l += lt;
                }
            }
            if (!isAppC) {
                re.Append(c);
            }
            prevC = c;
        }
        return re.ToString();
    }
    /// <summary>
    /// 根据国家 分行
    /// </summary>
    public static string BreakLine(string tx, int len) {
        // Null or empty text returns the empty string before SwithPlat.IsWestern picks word-based
        // or width-based breaking.
        if (IsEmpty(tx)) { return string.Empty; }
        if (SwithPlat.IsWestern()) {
            return BreakLineDe(tx, len);
        }
        else {
            return BreakLineComm(tx, len);
        }
    }

    /// <summary>
    /// 替换掉换行符
    /// </summary>
    public static string BreakLinesWithN(string tx) {
        if (tx == null) {
            return null;
        }
        // Splits on the two-character sequence backslash and n and rejoins with real newlines;
        // null returns null, and text without the sequence comes back unchanged.
        var txs = tx.Split(new string[] { "\\n" }, StringSplitOptions.None);
        StringBuilder re = new StringBuilder();
        for (int i = 0; i < txs.Length; i++) {
            re.Append(txs[i]);
            if (i != txs.Length - 1) {
                re.Append("\n");
            }
        }
        return re.ToString();
    }
    /// <summary>
    /// 德式多行
    /// </summary>
    public static string[] BreakLinesDe(string tx, int len) {
        tx = tx.Replace(" \n", "\n");
        tx = tx.Replace("\n ", "\n");
        tx = tx.Replace(" ", "\n");
        List<string> res = new List<string>();
        var txs = tx.Split('\n');
        StringBuilder re = new StringBuilder();
        // The check uses the built line's character count, including joining spaces but not the
        // space added before the next word. "aa bb cc" with len 5 gives ["aa bb", "cc"], and a
        // first word longer than len adds an empty first line.
        for (int i = 0; i < txs.Length; i++) {
            var tx1 = txs[i];
            if (re.Length + tx1.Length > len) {
                res.Add(re.ToString());
                re.Length = 0;
            }
            if (re.Length != 0) {
                re.Append(" ");
            }
            re.Append(tx1);
        }
        // 最后剩下的内容若非空则插入
        if (re.Length != 0)
            res.Add(re.ToString());
        return res.ToArray();
    }
    /// <summary>
    /// 根据国家 多行
    /// </summary>
    public static string[] BreakLines(string tx, int len) {
        // Western text goes to BreakLinesDe; otherwise the width rules of BreakLineComm apply,
        // collecting each line into the list instead of joining with '\n'. BreakLine guards null
        // and empty text, but this method does not, so null throws NullReferenceException.
        if (SwithPlat.IsWestern()) {
            return BreakLinesDe(tx, len);
        }
        if (len < 0 || 2 * tx.Length <= len) {
            return new string[] { tx };
        }
        if (len < 2) {
            return new string[] { string.Empty };
        }
        List<string> res = new List<string>();
        StringBuilder re = new StringBuilder();
        int l = 0;
        char prevC = ' ';
        foreach (char c in tx) {
            bool isAppC = false;
            // 截断中文后直接加入里表中
            if (c == '\n') {
                // An original newline ends the current line at once, even an empty one, so
                // "a\n\nb" with len 2 gives ["a", "", "b"].
                l = 0;
                res.Add(re.ToString());
                re.Length = 0;
            }
            else {
                int lt = IsAsc(c) ? 1 : 2;
                if (l + lt > len) {
                    l = lt;
                    // 正好标点打完另起新一行时放置符号到末尾
                    if (!IsBlankDot(prevC) && IsBlankDot(c)) {
                        re.Append(c);
                        isAppC = true;
                    }
                    res.Add(re.ToString());
                    re.Length = 0;
                }
                else {
                    l += lt;
                }
                if (!isAppC) {
                    re.Append(c);
                }
                prevC = c;
            }
        }
        // 最后剩下的内容插入
        res.Add(re.ToString());
        return res.ToArray();
    }

    public static string Concat(string[] texts) {
        StringBuilder re = new StringBuilder();
        // Joins with '\n' between entries and none after the last; an empty array gives the empty
        // string.
        for (int i = 0; i < texts.Length; i++) {
            if (i > 0) {
                re.Append("\n");
            }
            re.Append(texts[i]);
        }
        return re.ToString();
    }

    public static T[] Concat<T>(T[] t1, T[] t2) {
        // A null array is treated as empty, so the result is never null; elements are copied
        // shallowly, t1's first.
        if (t1 == null) {
            t1 = new T[0];
        }
        if (t2 == null) {
            t2 = new T[0];
        }
        T[] re = new T[t1.Length + t2.Length];
        t1.CopyTo(re, 0);
        t2.CopyTo(re, t1.Length);
        return re;
    }

    #endregion

    #region 1.7颜色

    public static Color Colour(float r, float g, float b) {
        // Takes 0..255 channel values and divides them by 255, so (255, 128, 0) gives about (1,
        // 0.502, 0); the three-argument form leaves alpha at 1 through the Color constructor.
        return new Color(r / 255f, g / 255f, b / 255f);
    }
    public static Color Colour(float r, float g, float b, float a) {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
    public static void SetColor(Transform root, Color color) {
        // 如果有子物体递归
        bool hasChild = false;
        // Enumerating a Transform visits its direct children; the recursion colours only leaves,
        // and inner nodes keep their material.
        foreach (Transform child in root) {
            hasChild = true;
            SetColor(child, color);
        }
        // 如果没有子物体说明是叶子
        if (hasChild) {
            return;
        }
        // A leaf must have a renderer with a shared material; changing sharedMaterial.color
        // affects every object using that material, not only this one.
        root.renderer.sharedMaterial.color = color;
    }

    #endregion

    #region 1.8功能

    public static void ScaleTime(float scale) {
        // fixedDeltaTime is scaled along with the time scale from Global.i.fixDTime, so the number
        // of physics steps per real second stays the same. Scale 0.5 with a fixDTime of 0.02 gives
        // 0.01; Pause and Revert pass 0 and 1.
        Time.timeScale = scale;
        Time.fixedDeltaTime = scale * Global.i.fixDTime;
    }
    public static void Pause() {
        ScaleTime(0);
    }
    public static void Revert() {
        ScaleTime(1);
    }

    public static void Quit(object param) {
        // PlayerPrefs.Save runs before NativeToolkitBinding.Exit, so pending SetPrefs values are
        // written first; param is not read.
        PlayerPrefs.Save();
        NativeToolkitBinding.Exit();
    }

    /// <summary>
    /// 手动触发垃圾回收
    /// </summary>
    public static void MemoryUp() {
        // GC.Collect reclaims managed memory only; it does not unload Unity assets by itself.
        GC.Collect();
    }
    /// <summary>
    /// 深层的内存提升，会把一些图片资源释放掉，底层结构的有可能暂不可用
    /// </summary>
    public static void MemoryUpDeep() {
        FingerManager.i.ManualUp();
        Native.i.LoadLv("Empty");
        MemoryUp();
    }

    #endregion

    #region 1.9文件

    #region 1.9.1PlayerPrefs

    public static bool HasPrefs(string key) {
        return PlayerPrefs.HasKey(key);
    }

    public static void SetPrefs(string key, int val) {
        // PlayerPrefs values are held in memory until PlayerPrefs.Save, as called by Quit, or
        // until the application quits normally.
        PlayerPrefs.SetInt(key, val);
    }
    public static void SetPrefs(string key, float val) {
        PlayerPrefs.SetFloat(key, val);
    }
    public static void SetPrefs(string key, string val) {
        PlayerPrefs.SetString(key, val);
    }

    public static int GetIntPrefs(string key) {
        // Without a default, a missing key returns 0, 0f or the empty string.
        return PlayerPrefs.GetInt(key);
    }
    public static int GetIntPrefs(string key, int dftVal) {
        return PlayerPrefs.GetInt(key, dftVal);
    }
    public static float GetFloatPrefs(string key) {
        return PlayerPrefs.GetFloat(key);
    }
    public static float GetFloatPrefs(string key, float dftVal) {
        return PlayerPrefs.GetFloat(key, dftVal);
    }
    public static string GetStrPrefs(string key) {
        return PlayerPrefs.GetString(key);
    }
    public static string GetStrPrefs(string key, string dftVal) {
        return PlayerPrefs.GetString(key, dftVal);
    }

    public static void DelPrefs() {
        // Removes every key, including keys written by any other code in the project.
        PlayerPrefs.DeleteAll();
    }

    public static void DelPrefs(string key) {
        PlayerPrefs.DeleteKey(key);
    }

    #endregion

    #region 1.9.2WWW

    public static Texture2D WWWTexture(WWW res) {
        // 解码原始的资源
        if (!string.IsNullOrEmpty(res.error)) {
            return null;
        }
        // res.texture builds a new Texture2D on each access, so it is read once here;
        // Compress(true) then compresses it in place with the higher-quality setting.
        Texture2D tt = res.texture;
        tt.Compress(true);
        return tt;
    }
    public static Texture2D WWWTexture(WWW res, int h, int v) {
        return WWWTexture(res, h, v, false, false);
    }
    public static Texture2D WWWTexture(WWW res, int h, int v, bool isAlpha) {
        return WWWTexture(res, h, v, isAlpha, false);
    }
    public static Texture2D WWWTexture(WWW res, int h, int v, bool isAlpha, bool isMip) {
        return WWWTexture(res);
    }

    #endregion

    #endregion

    #region 2.0其他

    public static void DftTx(params GUIText[] txs) {
        foreach (var tx in txs) {
            DftTx(tx);
        }
    }
    public static void DftTx(GUIText tx) {
        // Font and material come from Global.i.font and Global.i.fontOrgMat, and the anchor
        // centres the text on its position.
        tx.font = Global.i.font;
        tx.material = Global.i.fontOrgMat;
        tx.anchor = TextAnchor.MiddleCenter;
    }

    public static string ConvPw(string pw) {
        // Replaces each character with '*', so "abc" gives "***"; null or empty gives the empty
        // string.
        if (string.IsNullOrEmpty(pw)) {
            return string.Empty;
        }
        StringBuilder rt = new StringBuilder();
        for (int i = 0; i < pw.Length; i++) {
            rt.Append('*');
        }
        return rt.ToString();
    }
    // 在Gui接口里 总需要按比例缩一下
    public static void ScaleGui() {
        // Only debug builds scale GUI drawing; other builds leave GUI.matrix as it is.
        if (!Debug.isDebugBuild) {
            return;
        }
        GUI.matrix = GuiMatrix();
    }
    public static Matrix4x4 GuiMatrix() {
        // The matrix is built once from Cons.hPer and Cons.vPer and cached in Global.i. Later
        // changes to those factors are not picked up unless Global.i.isSetGuiMatrix is cleared.
        if (!Global.i.isSetGuiMatrix) {
            Global.i.isSetGuiMatrix = true;
            var scale = new Vector3(Cons.hPer, Cons.vPer, 1);
            Global.i.guiMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
        }
        return Global.i.guiMatrix;
    }
    #region GUI辅助方法

    /// <summary>
    /// 获得焦点组 一般为Gui.TextField
    /// </summary>
    public static string GuiFocus() {
        return GUI.GetNameOfFocusedControl();
    }
    /// <summary>
    /// 设置控件Id
    /// </summary>
    public static void GuiFocus(string id) {
        // SetNextControlName names only the next control drawn, so it must be called immediately
        // before that control inside OnGUI.
        GUI.SetNextControlName(id);
    }
    /// <summary>
    /// 省略判断
    /// </summary>
    public static bool IsGuiFocus(string id) {
        // Compares with the name of the control holding keyboard focus; when no named control has
        // focus, that name is the empty string.
        return id == GuiFocus();
    }

    #endregion

    #region 删除行尾的 |

    /// <summary>
    /// 删除行尾的 |，Unity好像光标会有个| 会当做字符，因此醉过时要删
    /// </summary>
    public static string DelShell(string tx) {
        // Removes only one trailing '|', so "ab||" becomes "ab|"; AddShell never adds a second
        // one.
        return tx.EndsWith(@"|") ? tx.Substring(0, tx.Length - 1) : tx;
    }
    /// <summary>
    /// 添加行尾的 |
    /// </summary>
    public static string AddShell(string tx) {
        return tx.EndsWith(@"|") ? tx : tx + "|";
    }

    #endregion

    // 创建1*1的材质
    public static Texture2D Bld1PxTt(float r, float g, float b) {
        // Alpha defaults to 255, which Colour maps to 1, so the pixel is opaque.
        return Bld1PxTt(r, g, b, 255);
    }
    public static Texture2D Bld1PxTt(float r, float g, float b, float a) {
        var c = Colour(r, g, b, a);
        return Bld1PxTt(c);
    }
    public static Texture2D Bld1PxTt(Color color) {
        // Creates a 1 by 1 ARGB32 texture without mipmaps; Apply uploads the pixel so the texture
        // shows the colour.
        var tt = new Texture2D(1, 1, TextureFormat.ARGB32, false);
        tt.SetPixel(0, 0, color);
        tt.Apply();
        return tt;
    }


    /// <summary> 随机数 int/float 注意：最小为0 </summary>
    public static int Rdm(int n) {
        // Integer Random.Range excludes max, so Rdm(6) gives 0..5; the float overloads include
        // max, so Rdm() gives 0..1 inclusive.
        return Rdm(0, n);
    }
    public static int Rdm(int min, int max) {
        return UnityEngine.Random.Range(min, max);
    }
    public static float Rdm(float n) {
        return Rdm(0f, n);
    }
    public static float Rdm(float min, float max) {
        return UnityEngine.Random.Range(min, max);
    }
    public static float Rdm() {
        return Rdm(1f);
    }

    public static bool IsRdm(float per) {
        // True with probability per: because Rdm() is at least 0, a per of 0 or below never passes
        // and a per above 1 always does.
        return Rdm() < per;
    }

    // 字符串解析类型
    // Tool.Split<string>(val, '/')
    // Tool.Split<int>(val, '/')
    public static T[] Split<T>(string val, char s) {
        string[] arr = val.Split(s);
        T[] re = new T[arr.Length];
        // default(T) is null for reference types, so any reference T takes the raw strings; T must
        // then be string, or the cast at the end throws InvalidCastException.
        T t = default(T);
        for (int i = 0; i < arr.Length; i++) {
            var str = arr[i];
            object t2 = t;
            if (t == null) {
                t2 = str;
            }
            else {
                // Empty pieces keep default(T), so Split<int>("1//3", '/') gives [1, 0, 3]. bool
                // is true only for "1", and value types not listed stay at their default.
                if (str != string.Empty) {
                    if (t is int) {
                        // Int32.Parse throws FormatException on text that is not an integer, which
                        // ends the whole split.
                        t2 = Int32.Parse(str);
                    }
                    else if (t is float) {
                        // Floats use the invariant culture, so "1.5" parses the same under every
                        // device locale.
                        t2 = Single.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if (t is bool) {
                        t2 = str == "1";
                    }
                    else if (t is DateTime) {
                        // Int32.Parse and DateTime.Parse use the current culture, so date formats
                        // depend on the device locale.
                        t2 = DateTime.Parse(str);
                    }
                }
            }
            re[i] = (T)t2;
        }
        return re;
    }

    public static void Void(object param) {
    }

    #endregion

    #region 2.1硬件

    #region SysInfo -> Mark

    /// <summary>
    /// 游戏进程的系统标示
    /// </summary>
    public static void MarkSysInfo() {
        // Every pair is added before the final Native.i.MarkParam call with the launch label, and
        // the device unique identifier is among them.
        Native.i.AddMarkParam("Device Model Name", SystemInfo.deviceModel);
        Native.i.AddMarkParam("Device Mobile Equipment IDentifier", SystemInfo.deviceUniqueIdentifier);
        Native.i.AddMarkParam("Operating System", SystemInfo.operatingSystem);
        Native.i.AddMarkParam("CPU Type", SystemInfo.processorType);
        Native.i.AddMarkParam("Memory Size", SystemInfo.systemMemorySize + " MB");
        Native.i.AddMarkParam("GPU Type", SystemInfo.graphicsDeviceName + " @ " + SystemInfo.graphicsDeviceVendor);
        Native.i.AddMarkParam("GPU Identity", SystemInfo.graphicsDeviceID + "-" + SystemInfo.graphicsDeviceVendorID);
        Native.i.AddMarkParam("Graphics Shader Level", SystemInfo.graphicsShaderLevel);
        // Supports build-in image effect
        Native.i.AddMarkParam("Supports Image Effects", SystemInfo.supportsImageEffects);
        Native.i.MarkParam("Launch Application");
    }

    public static string SysInfo() {
        // Lists the same system fields as MarkSysInfo as "Label: value" lines, each ending in
        // '\n'.
        StringBuilder sb = new StringBuilder();
        sb.Append("Model: ");
        sb.Append(SystemInfo.deviceModel);
        sb.Append("\n");
        sb.Append("MEID: ");
        sb.Append(SystemInfo.deviceUniqueIdentifier);
        sb.Append("\n");
        sb.Append("Sys: ");
        sb.Append(SystemInfo.operatingSystem);
        sb.Append("\n");
        sb.Append("CPU: ");
        sb.Append(SystemInfo.processorType);
        sb.Append("\n");
        sb.Append("Memory: ");
        sb.Append(SystemInfo.systemMemorySize);
        sb.Append(" MB\n");
        sb.Append("GPU: ");
        sb.Append(SystemInfo.graphicsDeviceName);
        sb.Append(" @ ");
        sb.Append(SystemInfo.graphicsDeviceVendor);
        sb.Append("\n");
        sb.Append("GPUID: ");
        sb.Append(SystemInfo.graphicsDeviceID);
        sb.Append("-");
        sb.Append(SystemInfo.graphicsDeviceVendorID);
        sb.Append("\n");
        sb.Append("ShaderLv: ");
        sb.Append(SystemInfo.graphicsShaderLevel);
        sb.Append("\n");
        sb.Append("ImgEffect: ");
        sb.Append(SystemInfo.supportsImageEffects);
        sb.Append("\n");
        return sb.ToString();
    }

    #endregion

    #endregion

    #region 2.22物理公式

    /// <summary> 根据速度、加成度、距离 求时间 </summary>
    public static float TimeByVAS(float v, float a, float s) {
        // Solves s = v t + a t^2 / 2 for the positive root, t = (sqrt(v^2 + 2 a s) - v) / a; v 0,
        // a 2 and s 4 give (4 - 0) / 2 = 2. With a of 0 the result is a division by zero, and a
        // negative v^2 + 2 a s gives NaN.
        float t = Mathf.Sqrt(v * v + 2 * a * s) - v;
        return t / a;
    }
    /// <summary> 根据加速度、距离、速度 求速度 </summary>
    public static float VelocityByVAS(float v, float a, float s) {
        // From v^2 = v0^2 + 2 a s, taking the non-negative root: v 3, a 2 and s 4 give sqrt(9 +
        // 16) = 5.
        return Mathf.Sqrt(2 * a * s + v * v);
    }
    /// <summary> 根据时间、加速度、速度 求速度 </summary>
    public static float VelocityByVAT(float v, float a, float t) {
        return v + a * t;
    }
    /// <summary> 根据起始速度、末速度、时间 求 位移 </summary>
    public static float SpaceByVVT(float v0, float vt, float t) {
        // The average of start and end speed times the time: 2, 4 and 3 give 3 * 3 = 9.
        float o = v0 + vt;
        return o * t / 2f;
    }
    /// <summary> 根据速度、加速度、时间 求 位移 </summary>
    public static float SpaceByVAT(float v, float a, float t) {
        // v 1, a 2 and t 3 give 3 + 2 * 9 / 2 = 12.
        return v * t + a * t * t / 2;
    }

    #endregion

    #region 辅助功能

    public static string Datetime() {
        // Local time formatted with the current culture, so the text differs between device
        // locales.
        return System.DateTime.Now.ToString();
    }

    /// <summary>
    /// 把数组转为以name为key的字典
    /// </summary>
    public static void ConvArr2Dic<T>(System.Collections.IEnumerable arr, ref Dictionary<string, T> dic)
        where T : UnityEngine.Object {
        // A null dictionary is created through the ref parameter, and an existing one is added to.
        // Duplicate names keep the last item, and an element that is not a T throws
        // InvalidCastException in the foreach.
        if (dic == null) {
            dic = new Dictionary<string, T>();
        }
        foreach (T t in arr) {
            dic[t.name] = t;
        }
    }

    #region 换行

    /// <summary>
    /// 换行 每行固定长度,不分词
    /// 按固定长度截取每一行，并在每行末尾加换行符
    /// </summary>
    public static string EnterLines(string strSrc, int len) {
        // Null text or a len of zero or less returns null.
        if (strSrc == null || len <= 0) {
            return null;
        }

        //总行数==文本总长度/行长度  
        int lineCount = (strSrc.Length / len);
        Debug.Log("lien count ==" + lineCount);

        //显示文本
        string dspTxt = "";
        // Cuts chunks of len characters with '\n' after each, including the last. "abcde" with len
        // 2 gives "ab\ncd\ne\n", while for "abcd" with len 2 the final pass takes 0 characters and
        // adds one more '\n'. Each call also writes the line count to the log.
        for (int i = 0; i <= lineCount; ++i) {
            int subLen = len;

            //最后一行的长度可能不足len
            if (subLen + i * len > strSrc.Length) {
                subLen = strSrc.Length - i * len;
            }
            string lineTxt = strSrc.Substring(i * len, subLen);

            lineTxt += "\n";
            dspTxt += lineTxt;
        }
        return dspTxt;
    }

    #endregion


    #region 文本初始化

    //BtnFont
    public static void InitBtnTextMesh(TextMesh txtMesh, string txt) {
        // Button text uses Global.i.btnFont and btnMat and content text uses Global.i.nFont and
        // nFontMat, both at unit scale.
        InitTextMesh(txtMesh, Global.i.btnFont, Global.i.btnMat, txt, Vector3.one);
    }
    //NorFont w
    public static void InitContentTextMesh(TextMesh txtMesh, string txt) {
        InitTextMesh(txtMesh, Global.i.nFont, Global.i.nFontMat, txt, Vector3.one);
    }

    public static void InitTextMesh(TextMesh txtMesh, Font font, Material mat, string txt) {
        InitTextMesh(txtMesh, font, mat, txt, Vector3.one);
    }

    public static void InitTextMesh(TextMesh txtMesh, Font font, Material mat, string txt, Vector3 scale) {
        // A null font, material or text leaves the current value in place; the scale is always
        // overwritten.
        if (font != null) {
            txtMesh.font = font;
        }
        if (mat != null) {
            // Assigning sharedMaterial switches which material the renderer uses without making a
            // per-object copy.
            txtMesh.renderer.sharedMaterial = mat;
        }
        if (txt != null) {
            txtMesh.text = txt;
        }
        txtMesh.transform.localScale = scale;
    }

    #endregion

    #region NGUI


    /// <summary>
    /// NGUI 设置激活状态
    /// </summary>
    public static void NGUIActive(Transform tf, bool state) {
        // The Transform overload ignores null, while the GameObject overload passes go straight to
        // NGUITools.SetActive.
        if (tf == null) {
            return;
        }
        NGUITools.SetActive(tf.gameObject, state);
    }
    public static void NGUIActive(GameObject go, bool state) {
        NGUITools.SetActive(go, state);
    }

    public static void NGUIActive(bool state, params GameObject[] gos) {
        // Null or empty arrays return early and null entries are skipped, so partly filled arrays
        // can be passed.
        if (gos == null || gos.Length <= 0) {
            return;
        }
        foreach (GameObject t in gos) {
            if (t == null) {
                continue;
            }
            NGUIActive(t, state);
        }
    }
    public static void NGUIActive(bool state, params Transform[] tfs) {
        if (tfs == null || tfs.Length <= 0) {
            return;
        }
        foreach (Transform t in tfs) {
            if (t == null) {
                continue;
            }
            NGUIActive(t, state);
        }
    }

    #region Common pub

    public static bool IsEmpty(string str) {
        // Same result as string.IsNullOrEmpty.
        return str == null || str.Length == 0;
    }

    #region Set Active  Self
    public static void SetActiveSelf(GameObject obj, bool bActive) {
        NGUITools.SetActiveSelf(obj, bActive);
    }
    #endregion
    #region Set Active
    public static void SetObjActive(GameObject obj, bool bActive) {
        // Calls SetActiveSelf on the object and then on every descendant through SetChildActive,
        // depth first, so the whole subtree ends in one state.
        SetActiveSelf(obj, bActive);
        SetChildActive(obj, bActive);
    }

    //设置子物体的活动状态  不会改变本身
    public static void SetChildActive(GameObject obj, bool bActive) {
        // Only the children are changed here; each child goes back through SetObjActive, so the
        // recursion continues down to the leaves.
        for (int childIndex = 0, childnum = obj.transform.GetChildCount(); childIndex < childnum; childIndex++) {
            Transform childTransform = obj.transform.GetChild(childIndex);
            SetObjActive(childTransform.gameObject, bActive);
        }
    }
    #endregion
    #region Is Active
    public static bool IsObjActive(GameObject obj) {
        return NGUITools.GetActive(obj);
    }
    #endregion
    #region 获取按钮上的纹理和文本
    public static UISprite GetBtnSprite(GameObject btnObj) {
        Transform pChild = null;
        UISprite pSprite = null;
        // Looks only at direct children in hierarchy order and returns the first UISprite found,
        // or null when none match; a sprite on btnObj itself or on a grandchild is not found.
        // GetBtnText does the same for TextMesh.
        for (int childIndex = 0; childIndex < btnObj.transform.childCount; childIndex++) {
            pChild = btnObj.transform.GetChild(childIndex);
            pSprite = pChild.GetComponent<UISprite>();
            if (pSprite != null) {
                return pSprite;
            }
        }
        return null;
    }

    public static TextMesh GetBtnText(GameObject btnObj) {
        Transform pChild = null;
        TextMesh pLabel = null;
        for (int childIndex = 0; childIndex < btnObj.transform.childCount; childIndex++) {
            pChild = btnObj.transform.GetChild(childIndex);
            pLabel = pChild.GetComponent<TextMesh>();
            if (pLabel != null) {
                return pLabel;
            }
        }
        return null;
    }
    #endregion

    #region 清空下级节点
    public static void DestroyAllChild(Transform tfParent) {
        if (tfParent == null || tfParent.childCount == 0) {
            return;
        }
        // GameObject.Destroy is deferred until after the current update, so childCount does not
        // shrink during the loop and every index stays valid.
        for (int i = 0; i < tfParent.childCount; i++) {
            GameObject.Destroy(tfParent.GetChild(i).gameObject);
        }
    }
    #endregion

    public static TweenRotation SetTweenRotation(GameObject obj, float fDelay, float fDuration, Vector3 vFrom, Vector3 vTo) {
        // An existing TweenRotation is reused and reconfigured; otherwise one is added by type
        // name.
        TweenRotation tween = obj.GetComponent<TweenRotation>();
        if (tween == null) {
            tween = (TweenRotation)obj.AddComponent("TweenRotation");
        }
        tween.method = UITweener.Method.EaseInOut;
        tween.delay = fDelay;
        tween.duration = fDuration;
        tween.from = vFrom;
        tween.to = vTo;

        // Ease method, delay and from and to values are set on the component first;
        // UITweener.Begin is then called with the same duration.
        UITweener.Begin<TweenRotation>(obj, fDuration);
        return tween;
    }

    #endregion

    /// <summary>
    /// UIRoot挂载预制
    /// </summary>
    public static GameObject AddUIToParent(Transform parent, string strLayer, string strPrefabName) {
        // Returns null for a null parent or a missing prefab; the prefab is loaded from
        // "UIPrefab/" plus the name under a Resources folder.
        if (null == parent) {
            return null;
        }

        GameObject prefab = Resources.Load("UIPrefab/" + strPrefabName) as GameObject;
        if (null != prefab) {
            GameObject g = GameObject.Instantiate(prefab) as GameObject;
            if (null != g) {
                // Parenting and then resetting local position, rotation and scale places the
                // instance at the parent's origin whatever transform the prefab was saved with.
                g.transform.parent = parent;
                g.transform.localPosition = Vector3.zero;
                g.transform.localRotation = Quaternion.identity;
                g.transform.localScale = Vector3.one;
                g.transform.localEulerAngles = Vector3.zero;
                // The layer is looked up by name, and LayerMask.NameToLayer returns -1 when no
                // layer has that name.
                g.layer = LayerMask.NameToLayer(strLayer);
                return g;
            }
        }

        return null;
    }
    #endregion
    #endregion
}
