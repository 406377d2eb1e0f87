/*
 * Keeps the on-screen icons in a static sorted list grouped by integer type, so groups are walked
 * in ascending order: achievements (1) before tasks (2). Adding or removing an icon resets the
 * start height to INIT_Y_NORMAL and lays out every icon again. The layout stacks icons downward
 * from InitY and shows only the first three that count. IconData and its subclasses wrap the GUI
 * elements, and the manager drives them only through their virtual height, position, visibility,
 * parenting, click and GC calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IconManager
{
    public const int ICON_TYPE_ACHIEVE = 1;	// 達成した実績
	public const int ICON_TYPE_TASK = 2;	// 受けたクエスト

    public const int INIT_Y_NORMAL = 300;
    public const int INIT_Y_BALL = 420;
    private static SortedList<int, List<IconData>> iconList = new SortedList<int, List<IconData>>();
    private static float initY = INIT_Y_NORMAL;
    private static bool updFlg = false;

    public static float InitY {
        get { return initY; }
        set { initY = value; }
    }
    public static SortedList<int, List<IconData>> IconList {
        get { return iconList; }
    }

    public static void Fresh(float y) {
        InitY = y;
        FreshIcons();
    }

    public static void Update() {
        if (!updFlg) return;
        updFlg = false;
        FreshIcons();
    }

    public static void AddIconData(IconData icon) {
        if (!iconList.ContainsKey(icon.Type)) iconList[icon.Type] = new List<IconData>();
        iconList[icon.Type].Add(icon);
        Fresh(INIT_Y_NORMAL);
    }

    private static void FreshIcons() {        
        //--------------------
        // リストの更新
        //--------------------
        if (Global.i.loc == Locale.Park || Global.i.loc == Locale.Sport || Global.i.loc == Locale.Buty || 
			Global.i.loc == Locale.AuctionStreet || Global.i.loc == Locale.AuctionHouse){
            IconViewMng.i.IsAct = false;
            return;
        }

        int cnt = 0;
        foreach (var list in iconList.Values) {
            if (list == null) continue;
            foreach (var icon in list) {
                // An achievement icon that is already hidden takes no slot and no height in the
                // stack.
                if (icon.Type == ICON_TYPE_ACHIEVE && !icon.IsVisible()) {
                    icon.SetVisible(false);
                    continue;
                }
                cnt++;
                // InitY is consumed as a running cursor, which is why every caller resets it
                // through Fresh first. Starting at 300 with two icons of height 80, the first is
                // placed at 219 and the second at 138.
                InitY -= icon.GetHeight() + 1;
                icon.InitPos(0, InitY);
                // Icons past the third are still positioned and still move the cursor, but they
                // are hidden.
                icon.SetVisible(cnt <= 3);
            }
        }
    }

    public static void FreshParent() {
        foreach (var list in iconList.Values) {
            foreach (var icon in list) {
                icon.SetParent();
            }
        }
    }

    /// <summary>
    /// アイコンデータを取得する
    /// </summary>
    public static T GetIconData<T>(int type, int idx) where T : IconData {
        // Throws KeyNotFoundException if no list exists for the type, and InvalidCastException if
        // the stored icon is not a T.
        return (T)iconList[type][idx];
	}

    /// <summary>
    /// 現在表示されているタスクを取得する
    /// </summary>
    public static IconData GetCurTaskIcon() {
        // Expects a task list to exist, which means a task icon has been added at least once;
        // otherwise the indexer throws.
        if (iconList[IconManager.ICON_TYPE_TASK].Count > 0) 
        { 
            return iconList[IconManager.ICON_TYPE_TASK][0]; 
        }
        return null;
}

    /// <summary>
    /// アイコンデータを取得する
    /// </summary>
    public static IconData GetIconData(GUIElement guiE) {
        IconData iconData = null;
        // Returns the first icon whose Clicked matches, in ascending type order, or null if none
        // matches. AchieveIcon never matches.
        foreach (var list in iconList.Values) {
            foreach (var icon in list) {
                if (icon.Clicked(guiE)) {
                    iconData = icon;
                    return iconData;
                }
            }
        }
        return iconData;
    }

    public static void RemoveIconData(int type, params string[] paramValues) {
        if (!iconList.ContainsKey(type)) return;
        switch (type) {
            case ICON_TYPE_TASK:
                if (paramValues == null || paramValues.Length <= 0) {
                    // Walks backwards so that RemoveAt does not shift the indices still to be
                    // visited.
                    for (int i = iconList[type].Count - 1; i >= 0; i--) {
                        var icon = (TaskIcon)iconList[type][i];
                        icon.GC();
                        iconList[type].RemoveAt(i);
                    }
                } else {
                    // Only the first parameter is read. The break means only the first icon with
                    // that TaskId is removed.
                    string questTgtId = paramValues[0];
                    for (int i = iconList[type].Count - 1; i >= 0; i--) {
                        var icon = (TaskIcon)iconList[type][i];
                        if (icon.TaskId.Equals(questTgtId)) {
                            icon.GC();
                            iconList[type].RemoveAt(i);
                            break;
                        }
                    }
                }
                break;
            default:
                break;
        }
        Fresh(INIT_Y_NORMAL);
    }

    public static void LogoutGC() {
        // Empties every group. Unlike RemoveIconData, it does not call each icon's GC.
        iconList.Clear();
    }
}

/// <summary>
/// Base icon around a single GUITexture. Subclasses override the virtual members to carry their
/// extra elements along with it.
/// </summary>
public class IconData
{
    // 型
    private int type = 0;
    public int Type {
        get { return type; }
        set { type = value; }
    }

    // アイコン情報
    private ResInfo iconInfo = null;
    public ResInfo IconInfo {
        get { return iconInfo; }
        set { iconInfo = value; }
    }

    // タップイベント対象
    private GUITexture icon = null;
    public GUITexture Icon {
        get { return icon; }
        set { icon = value; }
    }

    public virtual bool Clicked(GUIElement guiE) {
        if (Icon == guiE) return true;
        return false;
    }

    public virtual float GetHeight() {
        // The vertical size taken from the resource info; the manager subtracts it, plus one, from
        // the layout cursor.
        return iconInfo.v;
    }

    public virtual void InitPos(float posX, float posY) {
        if (Icon != null) Tool.GuiEHV(Icon, posX, posY);
    }

    public virtual void SetParent() {
        icon.transform.parent = IconViewMng.i.transform;
    }

    /// <summary>
    /// Records the last value passed to SetVisible; FreshIcons reads it to skip hidden achievement
    /// icons.
    /// </summary>
    private bool visible = false;
    public virtual void SetVisible(bool val) {
        visible = val;
        Tool.SetActiveSelf(Icon.gameObject, visible);
    }
    public bool IsVisible() {
        return visible;
    }

    public virtual void GC() {
        Tool.Destroy(icon);
    }
}

/// <summary>
/// Quest icon with an optional second image that is also tappable, shown or hidden, parented and
/// destroyed together with the icon.
/// </summary>
public class TaskIcon : IconData
{
    // クエストID
    private string taskId;
    public string TaskId {
        get { return taskId; }
        set { taskId = value; }
    }

    // 画像タップイベント対象
    private GUITexture img = null;
    public GUITexture Img {
        get { return img; }
        set {
            img = value;
            if (img != null) {
                // Caches the inset size when an image is assigned; InitPos later uses half of it
                // as the pixel offset.
                imgV = img.pixelInset.height;
                imgH = img.pixelInset.width;
            }
        }
    }
    private float imgV = 0;
    private float imgH = 0;

    public override bool Clicked(GUIElement guiE) {
        if (Icon == guiE || Img == guiE) return true;
        return false;
    }

    public override void SetVisible(bool val) {
        base.SetVisible(val);
        if (Img != null) Tool.SetActiveSelf(Img.gameObject, val);
    }

    public override void SetParent() {
        base.SetParent();
        if (Img != null) Img.transform.parent = IconViewMng.i.transform;
    }

    public override void InitPos(float posX, float posY) {
        // With posX 0 and posY 219, the icon goes to (-6, 219) and the image to (66, 225).
        base.InitPos(posX - 6, posY);
        Tool.DepthComp(Cons.lIconDepth, Icon);
        if (Img != null) {
            Tool.GuiEHV(Img, posX + 66, posY + 6);
            Tool.GuiTtPxHV(Img, imgH * 0.5f, imgV * 0.5f);
            Tool.DepthComp(7010, Img);
        }
    }

    public override void GC() {
        base.GC();
        if (Img != null) {
            Tool.Destroy(Img);
            // Setting null through the property skips the size caching, so imgV and imgH keep
            // their old values.
            Img = null;
        }
    }
}

/// <summary>
/// Achievement icon with current and maximum score texts that move and toggle with it. It is never
/// reported as clicked.
/// </summary>
public class AchieveIcon : IconData
{
    private GUIText maxScore = null;
    public GUIText MaxScore {
        get { return maxScore; }
        set {
            maxScore = value;
        }
    }

    private GUIText nowScore = null;
    public GUIText NowScore {
        get { return nowScore; }
        set {
            nowScore = value;
        }
    }

    public override bool Clicked(GUIElement guiE) {
        return false;
    }

    public override void InitPos(float posX, float posY) {
        base.InitPos(posX, posY);
        // Both texts sit 48 to the right of the icon, the current score 108.8 above the icon's y
        // and the maximum 57.6 above it.
        Tool.GuiEHV(NowScore, posX + 48, posY + 108.8f);
        Tool.GuiEHV(MaxScore, posX + 48, posY + 57.6f);
    }

    public override void SetVisible(bool val) {
        base.SetVisible(val);
        // Both score texts must be assigned before any visibility change, because they are
        // dereferenced without a null check.
        Tool.SetActiveSelf(MaxScore.gameObject, val);
        Tool.SetActiveSelf(NowScore.gameObject, val);
    }

    public void SetText(int max, int now) {
        maxScore.text = max.ToString();
        nowScore.text = now.ToString();
    }

    public override void GC() {
        base.GC();
        Tool.Destroy(maxScore);
        Tool.Destroy(nowScore);
    }
}
