/*
 * Shared constants: GUI depth layers, hexadecimal item-id masks and types, event label strings,
 * and scaling factors between the 960x640 design size and the real screen, plus a VIP privilege
 * lookup and screenshot path constants. The static float fields are computed from Screen.width and
 * Screen.height when Cons is first initialized.
 */
using UnityEngine;
using System.Collections.Generic;

#region GUI layers
public static class Cons {
	#region GUI layers
	/// <summary>
	/// Layers mostly sit 1000 apart, from 1000 to 32000, so a new layer can go between two
	/// neighbours, as phbDepth (10500) and picDepth (14200) do; topDepth sits far above them all.
	/// </summary>
	public const int userDepth = 1000;
	public const int infoDepth = 2000;
	public const int parkDepth = 3000;
	public const int sportODepth = 4000;
	public const int sportIDepth = 5000;
	public const int interDepth = 6000;
	public const int lIconDepth = 7000;
	public const int fixDepth = 8000;
	public const int optDepth = 9000;
	public const int rMenuDepth = 10000;
	public const int phbDepth = 10500;
	public const int newsUIDepth = 11000;
	public const int giftBgDepth = 12000;
	public const int bagDepth = 13000;
	public const int paintDepth = 14000;
	public const int picDepth = 14200;
	public const int giftDepth = 15000;
	public const int ggDepth = 16000;
	public const int dragDepth = 17000;
	public const int settleDepth = 18000;
	public const int shopDepth = 19000;
	public const int babyDepth = 20000;
	public const int confirmDepth = 21000;
	public const int taskDepth = 22000;
	public const int centerDepth = 23000;
	public const int rwdDepth = 24000;
	public const int adDepth = 25000;
	public const int loadDepth = 26000;
	public const int loginDepth = 27000;
	public const int guideDepth = 28000;	// Guide Layer
	public const int msgDepth = 29000;
	public const int starDepth = 30000;
	public const int noticeDepth = 31000;
	public const int tipDepth = 32000;
	public const int topDepth = 90000;	// IdentifyUi layer
	#endregion
	// CenterUI's content, between its background (23000) and its masks (23300)
	public const int DPT_ALRT = centerDepth + 100;

	#region Item id
	// Item ids are hexadecimal: type & TYPE_MASK, type and sub-kind & SUB_MASK.
	public enum ItemId { TYPE_MASK = 0x70000000, SUB_MASK = 0x7FF00000 }
	// A bone's id up to its platform digits, e.g. 0x62090000 for QQ web.
	public enum BoneId { PLAT_MASK = 0x7FFF0000 }
	/// <summary>
	/// Each type occupies the top hex digit, so masking an id with TYPE_MASK yields one of these
	/// values. For example, 0x40123456 &amp; 0x70000000 = 0x40000000, which is SHOP_WARE.
	/// </summary>
	public enum ItemType {
		SHOP_FOOD = 0x10000000,		// dress
		SHOP_CLOTH = 0x20000000,	// toys
		SHOP_ACTION = 0x30000000,	// food, water, medicine
		SHOP_WARE = 0x40000000,		// house and yard items
		SHOP_MEDICINE = 0x50000000,	// props
		SHOP_OUTDOOR = 0x60000000,	// bones and cards
		SHOP_TOY = 0x70000000		// houses
	}
	// House items of the shop's yard tab (fence, games, tree, farm)
	public enum WareSub { ARCHIVE_1 = 0x40100000, ARCHIVE_2 = 0x40200000, ARCHIVE_3 = 0x40300000, WEDDING = 0x4F000000 }
	public enum BagItemTypeIdx { WARE = 3 }
	#endregion



	public const string launchMark = "Launch Application";
	public const string regMark = "Register New User";
	public const string loginMark = "Login Game";
	public const string adoptMark = "Adopt Dog";
	public const string buyMark = "Buy Shop Item";
	public const string payMark = "Pay for Bone";
	public const string parkMark = "Go to Park";
	public const string sportMark = "Go to Sport";
	/// <summary>
	/// 10,000,000 equals TimeSpan.TicksPerSecond, the number of 100-nanosecond ticks in one second.
	/// </summary>
	public const int secTick = 10000000;
	public const string alphaLerpShaderPr = "Custom/Layer/Alpha Lerp Mask with Alpha ";
	// New resolution ratio
	public const float gameWidth = 960;
	public const float gameHeight = 640;
	/// <summary>
	/// hPer and vPer scale design units to screen pixels. On a 1920x1280 screen both are 2; on
	/// 1136x640, hPer is about 1.18 and vPer is 1.
	/// </summary>
	public static float hPer = Screen.width / gameWidth;
	public static float vPer = Screen.height / gameHeight;
	/// <summary>
	/// hScrnH and hScrnV are half the screen size in pixels, while hGameH and hGameV hold half the
	/// design size (960/2 and 640/2) as literals.
	/// </summary>
	public static float hScrnH = Screen.width / 2f;
	public static float hScrnV = Screen.height / 2f;
	public static float hGameH = 480;
	public static float hGameV = 320;
	/// <summary>
	/// These are computed once, during static initialization, from Tool.PxH(60) and Tool.PxV(50).
	/// </summary>
	public static float moveH = Tool.PxH( 60 );
	public static float moveV = Tool.PxV( 50 );
	// 融合版所特有的通讯比例
	public static float hPerFan = gameWidth / Screen.width;
	public static float vPerFan = gameHeight / Screen.height;
	// vital value
	public static Vector2 centerPos = new Vector2( 50, 50 );
	/// <summary>
	/// This always returns false, so any branch guarded by it takes the Unity 4-or-later path.
	/// </summary>
	public static bool VERSION_BEFORE_UNITY_4 {
		get { return false; }
	}
}
#endregion

public class VIPPrivileges {
	#region Constant Members
	public const int VIP_LVL_0 = 0;
	public const int VIP_LVL_1 = 1;
	public const int VIP_LVL_2 = 2;
	public const int VIP_LVL_3 = 3;
	public const int VIP_LVL_4 = 4;
	public const int VIP_LVL_5 = 5;
	public const int VIP_LVL_6 = 6;
	
	/* VIP Power List */
	public const int VIP_NONE = 0;
	public const int VIP_G2_EXP15 = 1;
	public const int VIP_G2_EXP20 = 2;
	public const int VIP_TOP = 3;
	#endregion
	
	#region Methods
	/// <summary>
	/// Gets the V IP p.
	/// </summary>
	/// <returns>The V IP p.</returns>
	/// <param name='vipLvl'>
	/// Vip lvl.
	/// </param>
	public static int GetVIPP( int vipLvl ) {
		// Levels 3 and 4 give VIP_G2_EXP15 (1) and levels 5 and 6 give VIP_G2_EXP20 (2). Levels 0,
		// 1 and 2, and any value outside 0 to 6, return VIP_NONE. Each case ORs a single flag into
		// VIP_NONE, so the result never combines flags, and VIP_TOP (3, equal to EXP15|EXP20) is
		// never returned here.
		int vipP = VIP_NONE;
		
		switch(vipLvl) {
		case VIP_LVL_1:
			break;
		case VIP_LVL_2:
			break;
		case VIP_LVL_3:
			vipP |= VIP_G2_EXP15;
			break;
		case VIP_LVL_4:
			vipP |= VIP_G2_EXP15;
			break;
		case VIP_LVL_5:
			vipP |= VIP_G2_EXP20;
			break;
		case VIP_LVL_6:
			vipP |= VIP_G2_EXP20;
			break;
		}
		
		return vipP;
	}
	#endregion
}


#region BUG修正Constants
#region Shop系统
/// <summary>
/// ALBUM_IMG_NAME already ends with ALBUM_IMG_SUFFIX.
/// </summary>
public class ConsPath {
	public const string ALBUM_PATH_ANDROID = "DCIM/Camera/"; // 各平台截图路径通用常量
	public const string ALBUM_PATH_WINDOWEDITOR = "album/";
	public const string ALBUM_PATH_IPHONE = ""; // 平台无关，为空
	public const string ALBUM_IMG_NAME = "ScreenShot.png";
	public const string ALBUM_IMG_SUFFIX = ".png";
}
#endregion
#endregion
