/*
 * UI base that defines scene-name keys, keeps a static per-scene parameter table pVals, and loads
 * a scene through Native.i.LoadLv unless that table already holds values for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseUI:MouseUi {
	// The design resolution that screen layouts are written in (see Tool.GuiEH/GuiEV).
	public const int DEFAULT_SCREEN_WIDTH = (int)Cons.gameWidth;
	public const int DEFAULT_SCREEN_HEIGHT = (int)Cons.gameHeight;
	#region sence name constants
	public const string ICON_DATA_VIEW_UI = "IconDataViewUI";
	public const string ICON_VIEW_TIER = "IconViewTier";
	public const string TASK_COM_UI = "TaskComUI";
	public const string SETTLE_UI = "SettleUI";
	public const string NEWS_UI = "NewsUI";
	public const string NEW_MSG_UI = "NewMsgUI";
	public const string CENTER_UI = "CenterUI";
	public const string INFO_UI = "InfoUI";
	public const string OPT_UI = "OptUI";
	public const string GIFT_UI = "GiftUI";
	public const string INTER_UI = "InterUI";
	public const string GG_UI = "GGUI";
	public const string RWD_UI = "RwdUI";
	public const string BABY_UI = "BabyUI";
	public const string PHB_UI = "PhbUI";
	public const string BEAUTY_UI = "BeautyUI";
	public const string AD_UI = "AdUI";
	#endregion
	/// <summary>
	/// pVals maps a scene name to its parameters. It is static, so it outlives any BaseUI instance
	/// and is emptied only by RemoveData or LogoutGC.
	/// </summary>
	public static Dictionary<string, object[]> pVals = new Dictionary<string, object[]>();
	/// <summary>
	/// If pVals["NewsUI"] holds one or more entries, LoadLevel("NewsUI") returns without loading. A
	/// missing key, a null array or an empty array all lead to the load.
	/// </summary>
	public static void LoadLevel(string sence) {
		if( pVals.ContainsKey(sence) ) {
			if( pVals[sence] != null && pVals[sence].Length > 0 )
				return;
		}
		
		Native.i.LoadLv( sence );
	}
	public void RemoveData(string sence) {
		if( pVals.ContainsKey(sence) )
			pVals.Remove(sence);
	}
	/// <summary>
	/// Clearing on logout drops every scene's parameters, so a later LoadLevel loads each scene
	/// again.
	/// </summary>
	public static void LogoutGC() {
		pVals.Clear();
	}
}
