/*
 * Builds GUIText labels through a chain of overloads. The short names pick an anchor (CC
 * middle-center, CR middle-right, CL middle-left, TC upper-center, TL upper-left) and a colour,
 * and every chain ends in the GetGUIText overload that takes a name and a FontType. That overload
 * gets the GUIText from Tool.BldGuiTx at x, y under the parent. InitFontAndColor then picks the
 * font, material and size from Global.i and Native.i. Overloads without a colour use COLOR_ORG
 * with the content font, and the button overloads use COLOR_BTN with the button font.
 */
using UnityEngine;

public class FontTool {
    #region Static API
    public static GUIText GetGUITextWhiteMatCC(Component parant) {
        // The shorter overloads fill in x and y of 0 and a null text. A null text leaves the text
        // unset rather than empty.
        return GetGUITextWhiteMatCC(parant, null);
    }

    public static GUIText GetGUITextWhiteMatCC(Component parant, string text) {
        return GetGUITextWhiteMatCC(parant, 0, 0, text);
    }

    public static GUIText GetGUITextWhiteMatCC(Component parant, float x, float y) {
        return GetGUITextWhiteMatCC(parant, x, y, null);
    }

    public static GUIText GetGUITextWhiteMatCC(Component parant, float x, float y, string text) {
        return GetGUIText(parant, CustomColor.COLOR_WHITE, TextAnchor.MiddleCenter, x, y, text);
    }

    /// <summary>
    /// 指定GUIText的位置和设置层
    /// </summary>
    public static GUIText GetGUITextWhiteMatCR(Component parant, float x, float y, string text, LayerMask layer) {
        GUIText result = GetGUIText(parant, CustomColor.COLOR_WHITE, TextAnchor.MiddleRight, x, y, text);
        // The LayerMask's raw value is used as the layer index. Pass a LayerMask whose value is
        // the index, for example 8, not a bit mask such as 1 << 8.
        result.gameObject.layer = (int)layer;
        return result;
    }

    /// <summary>
    /// 指定GUIText的层级
    /// </summary>
    public static GUIText GetGUITextWhiteMatCR(Component parant, LayerMask layer) {
        // Same as the overload above, but at 0, 0 with no initial text.
        GUIText result = GetGUIText(parant, CustomColor.COLOR_WHITE, TextAnchor.MiddleRight, 0, 0, null);
        result.gameObject.layer = (int)layer;
        return result;
    }

    public static GUIText GetGUITextWhiteMatCL(Component parant, float x, float y, string text) {
        return GetGUIText(parant, CustomColor.COLOR_WHITE, TextAnchor.MiddleLeft, x, y, text);
    }
    public static GUIText GetGUITextWhiteMatCL(Component parant, float x, float y) {
        return GetGUITextWhiteMatCL(parant, x, y, null);
    }
    public static GUIText GetGUITextGrayMatCC(Component parant, string text) {
        return GetGUITextGrayMatCC(parant, 0, 0, text);
    }
    public static GUIText GetGUITextGrayMatCC(Component parant, float x, float y, string text) {
        return GetGUIText(parant, CustomColor.COLOR_GRAY, TextAnchor.MiddleCenter, x, y, text);
    }
    public static GUIText GetGUITextCC(Component parant, string text) {
        return GetGUITextCC(parant, 0, 0, text);
    }
    public static GUIText GetGUITextCC(Component parant) {
        return GetGUITextCC(parant, null);
    }

    public static GUIText GetGUITextCC(Component parant, float x, float y, LayerMask layer) {
        GUIText result = GetGUITextCC(parant, x, y, null);
        // The text is left unset, so the GUIText keeps whatever Tool.BldGuiTx gave it.
        result.gameObject.layer = (int)layer;
        return result;
    }

    public static GUIText GetGUITextCC(Component parant, float x, float y, string text) {
        return GetGUIText(parant, TextAnchor.MiddleCenter, x, y, text);
    }
    public static GUIText GetGUITextCC(Component parant, float x, float y) {
        return GetGUITextCC(parant, x, y, null);
    }

    public static GUIText GetGUITextCL(Component parant, float x, float y) {
        return GetGUITextCL(parant, x, y, null);
    }
    public static GUIText GetGUITextCL(Component parant, float x, float y, string text) {
        return GetGUIText(parant, TextAnchor.MiddleLeft, x, y, text);
    }

    public static GUIText GetGUITextTC(Component parant, float x, float y, string text) {
        return GetGUIText(parant, TextAnchor.UpperCenter, x, y, text);
    }
    public static GUIText GetGUITextTC(Component parant, float x, float y) {
        return GetGUIText(parant, TextAnchor.UpperCenter, x, y, null);
    }
    public static GUIText GetGUITextTC(Component parant, string text) {
        return GetGUITextTC(parant, 0, 0, text);
    }
    public static GUIText GetGUITextTC(Component parant) {
        return GetGUITextTC(parant, null);
    }

    public static GUIText GetGUITextTL(Component parant, float x, float y, string text) {
        return GetGUIText(parant, TextAnchor.UpperLeft, x, y, text);
    }


    public static GUIText GetGUIText(Component parant, TextAnchor anchor, float x, float y, string text) {
        // Any anchor given without a colour falls back to COLOR_ORG and its material through
        // GetGUITextOrgMat.
        return GetGUITextOrgMat(parant, anchor, x, y, text);
    }
    #endregion

    #region 鎏金线边字体
    /// <summary>
    /// 鎏金线边字体
    /// </summary>
    public static GUIText GetGUITextOrgMat(Component parant, TextAnchor anchor, float x, float y, string text) {
        return GetGUIText(parant, CustomColor.COLOR_ORG, anchor, x, y, text);
    }
    #endregion

    #region 字体设置：设置父结点，锚点，字体颜色，初始位置、坐标、初始文字

    public static GUIText GetGUIText(Component parent, Color fontMat, TextAnchor anchor, float x, float y, string text) {
        return GetGUIText(parent, FontType.CONTENT, fontMat, anchor, x, y, text);
    }
    public static GUIText GetGUIText(Component parent, Color fontMat, TextAnchor anchor, float x, float y) {
        return GetGUIText(parent, FontType.CONTENT, fontMat, anchor, x, y, null);
    }
    #endregion

    #region btn字体
    #region 黄色字体
    public static GUIText GetGuiBtnTextCC(Component parant, string text) {
        return GetGuiBtnTextCC(parant, 0, 0, text);
    }

    public static GUIText GetGuiBtnTextCC(Component parant, float x, float y, string text) {
        return GetGUIBtnText(parant, TextAnchor.MiddleCenter, x, y, text);
    }


    public static GUIText GetGUIBtnText(Component parant, TextAnchor anchor, float x, float y, string text) {
        return GetGUITextBtnMat(parant, anchor, x, y, text);
    }
    #endregion

    #region 黄色线边字体
    /// <summary>
    /// 黄色线边字体
    /// </summary>
    public static GUIText GetGUITextBtnMat(Component parent, TextAnchor anchor, float x, float y, string text) {
        return GetGUIBtnText(parent, CustomColor.COLOR_BTN, anchor, x, y, text);
    }
    #endregion

    #region
    public static GUIText GetGUIBtnText(Component parent, Color fontMat, TextAnchor anchor, float x, float y, string text) {
        // Only the button path passes FontType.BTN. In InitFontAndColor, the BTN type differs from
        // content text only in font size.
        return GetGUIText(parent, FontType.BTN, fontMat, anchor, x, y, text);
    }
    #endregion

    #endregion
    /// <summary>
    /// name and text are applied only when they are non-null. The font, material and colour are set
    /// before the anchor and text.
    /// </summary>
    public static GUIText GetGUIText(Component parent, string name, FontType font, Color fontMat, TextAnchor anchor, float x, float y, string text) {
        GUIText result = null;
        result = Tool.BldGuiTx(x, y, parent);
        if(name != null) {
            result.name = name;
        }
        InitFontAndColor(result, font, fontMat);
        result.anchor = anchor;
        if(text != null) {
            result.text = text;
        }
        return result;
    }
    public static GUIText GetGUIText(Component parent, FontType font, Color fontMat, TextAnchor anchor, float x, float y, string text) {
        return GetGUIText(parent, null, font, fontMat, anchor, x, y, text);
    }

    #region 聪明
    private static void InitFontAndColor(GUIText retVal, FontType fontType, Color colorType) {
        // Both font types end up with Global.i.font. The type matters only for the font size
        // chosen further down.
        Font font = Global.i.font;
        switch(fontType) {
            case FontType.BTN:
                break;
            case FontType.CONTENT:
                font = Global.i.font;
                break;
            default:
                break;
        }

        // fontOrgMat is kept for a colour that matches none of the four, such as Color.red. The
        // checks run in order, so a colour equal to COLOR_ORG takes fontOrgMat even when it also
        // equals COLOR_BTN. The two hold the same values whenever Global.i was null when
        // CustomColor was first set up.
        Material mat = Global.i.fontOrgMat;
        if(colorType == CustomColor.COLOR_ORG) {
            mat = Global.i.fontOrgMat;
        }
        else if(colorType == CustomColor.COLOR_BTN) {
            mat = Global.i.btnMat;
        }
        else if(colorType == CustomColor.COLOR_GRAY) {
            mat = Global.i.fontGrayMat;
        }
        else if(colorType == CustomColor.COLOR_WHITE) {
            mat = Global.i.fontWhiteMat;
        }
        retVal.font = font;
        retVal.material = mat;
        // The colour is applied as given, even when it matched no material.
        retVal.color = colorType;

        // Font size is set only when Cons.VERSION_BEFORE_UNITY_4 is false, and only for BTN and
        // CONTENT. Any other type keeps its default size.
        if(!Cons.VERSION_BEFORE_UNITY_4) {
            switch(fontType) {
                case FontType.BTN:
                    retVal.fontSize = Native.i.fontSize_btn;
                    break;
                case FontType.CONTENT:
                    retVal.fontSize = Native.i.fontSize_default;
                    break;
            }
        }
    }

    #endregion

}

/// <summary>
/// The colours are static, non-readonly fields computed once, when the class is first used.
/// InitFontAndColor compares against them with ==, so reassigning one changes which material that
/// colour maps to.
/// </summary>
public class CustomColor {
    #region 长度为3的定义
    /// <summary>
    /// 灰色
    /// </summary>
    public static Color COLOR_GRAY = new Color32(200, 200, 200, 255);
    /// <summary>
    /// 白色
    /// </summary>
    public static Color COLOR_WHITE = new Color32(255, 255, 255, 255);
    /// <summary>
    /// 香辛色:橙色
    /// </summary>
    public static Color COLOR_ORG = Global.i == null ? new Color(102f / 255f, 42f / 255f, 2f / 255f) : Global.i.orgColor;
    #endregion

    #region 长度为4的定义
    /// <summary>
    /// Same RGB as the COLOR_ORG fallback (102/255, 42/255, 2/255) with full alpha.
    /// </summary>
    public static Color COLOR_BTN = new Color32(102, 42, 2, 255);
    #endregion
}
