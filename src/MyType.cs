/*
 * Shared declarations: an interface for handling a JSON response, callback delegate signatures,
 * and enums and constant holders for compression, downloads, language, platform, network,
 * preferences and resources. Nothing here holds state or runs logic. Each delegate is its own
 * type, so two with the same shape, such as OkFunction and CancelFunction, are not implicitly
 * convertible and must be wrapped to swap one for the other.
 */
using UnityEngine;
public interface BaseAction
{
	void DoProcess(JSONObject respData);
}
/// <summary>
/// No access modifier, so this enum is internal and visible only inside this assembly.
/// </summary>
enum BlockState
{
	NeedMore,
	BlockDone,
	FinishStarted,
	FinishDone
}
public delegate void BtnClickCall(object param);
public delegate void CancelFunction(object param);
public delegate bool CallFunc(object param);
public delegate void CallOKBack();
public delegate void ChooseCall(string url, object param);
public delegate void CloseFunction(object param);
/// <summary>
/// Names share values in pairs: None and Level0 are 0, BestSpeed and Level1 are 1, Default and
/// Level6 are 6, BestCompression and Level9 are 9. A switch with case labels for both names in a
/// pair will not compile, and ToString on a shared value may return either name.
/// </summary>
public enum CompressionLevel
{
	None = 0,
	Level0 = 0,
	BestSpeed = 1,
	Level1 = 1,
	Level2 = 2,
	Level3 = 3,
	Level4 = 4,
	Level5 = 5,
	Default = 6,
	Level6 = 6,
	Level7 = 7,
	Level8 = 8,
	BestCompression = 9,
	Level9 = 9
}
public enum CompressionMode
{
	Compress,
	Decompress
}
public enum CompressionStrategy
{
	Default,
	Filtered,
	HuffmanOnly
}
enum DeflateFlavor
{
	Store,
	Fast,
	Slow
}
public delegate void DownCallBack(DownLoadData data);
public enum DownState
{
	DOWN_START,
	DOWN_SUCCESS,
	DOWN_FAIL
}
public delegate bool FilterItem(BaseItem item);
public enum FlushType
{
	None,
	Partial,
	Sync,
	Full,
	Finish
}
public enum FontType
{
	CONTENT,
	BTN
}
public enum IWantOpenUIType
{
	E_NONE,
	E_MY_STORE,
	E_OPEN_STORE
}
public delegate void ImgCall(string key, Texture tt, object param);
public delegate void LoadCallback(WWW www, object param);
public delegate void LoadCallbackDown(DownLoadData data);
public enum LoginStep
{
	None,
	Entry,
	Login,
	Reg,
	Nick,
	Gain
}
public enum MyLang
{
	NONE,
	CN,
	TW,
	JP,
	DE,
	EN,
	ES,
	KR,
	US
}
/// <summary>
/// NONE is 0, so an unset MyPlat field reads as NONE, and the other members run from 1 to 26 in
/// declaration order. Inserting a member mid-list shifts the value of every member after it.
/// </summary>
public enum MyPlat
{
	NONE,
	EDITOR,
	WEB,
	WEB_RR,
	WEB_SINA,
	WEB_QQ,
	IOS_CN,
	IOS_TW,
	IOS_JP,
	IOS_KR,
	ANDROID,
	ANDROID_RR,
	ANDROID_91,
	ANDROID_KR,
	ANDROID_US,
	ANDROID_360,
	ANDROID_MINU,
	ANDROID_HUAWEI,
	PLG_IOS_DE,
	PLG_ANDR_DE,
	PLG_WEB_DE,
	PLG_IOS_EN,
	PLG_ANDR_EN,
	PLG_WEB_EN,
	PLG_IOS_ES,
	PLG_ANDR_ES,
	PLG_WEB_ES
}
/// <summary>
/// Holds only const strings and no instance data, so each is read as NativeCall.NAME without
/// creating an instance.
/// </summary>
public struct NativeCall
{
	public const string FLURRY_USER_INFO = "FlurryUserInfo";
	public const string CAME_VIEW = "CameIphoneViewController";
	public const string CAME_FAMILY = "CameFamily";
	public const string MAIL_SMS = "MailDemoViewController";
	public const string BUY_RECEIVE_MSG = "BuyReceiveMsg";
	public const string JS_CALLBACK = "JSCallback";
	public const string RET_WELCOME = "RetWelcome";
	public const string POST_ORDER = "PostOrder";
	public const string TOKEN_INFO = "GetTokenInfo";
	public const string GET_COOKIE = "GetUnityCookie";
	public const string SET_COOKIE = "SetUnityCookie";
	public const string IVT_ALL_FRD = "InvaidMyFrd_ALL";
	public const string IVT_TAR_FRD = "InvaidMyFrd_SINGLE";
	public const string ABOUT_US = "OpenHome";
	public const string ABOUT_FAQ = "OpenFaq";
	public const string FEED_DIALOG = "FeedDialog";
	public const string CHOOSE_IMG = "GetPhoto";
	public const string SCREEN_SHOT = "ScreenShot";
	public const string CHOOSE_CLOSE = "close";
	public const string LEVEL_UP = "LevelUp";
	public const string OPEN_MARKET = "openMarket";
	public const string WRITE_FILE_DIR = "getWriteFileDir";
	public const string METHOD_GG_PAY_SUCCESS = "PaySuccess";
}
public delegate void NativeCallback(object param);
public enum NetSettings
{
	NONE,
	WIFI,
	G3,
	GPRS,
	WEB,
	STAND_ALONE,
	EDITOR
}
public enum NetState
{
	NONE,
	ABLE,
	ENABLE
}
public delegate void OkFunction(object param);
public delegate void ParamMsgCallBack(object param);
public delegate void PlatformCallBack(JSONObject jo, JSONObject perJo);
/// <summary>
/// Constant keys, plus the strings "1" and "0" that stand for on and off for the music and
/// sound-effect switches.
/// </summary>
public struct Prefs
{
	public const string uId = "id";
	public const string uPw = "pw";
	public const string shit = "shit";
	public const string music = "music";
	public const string MUSIC_ON = "1";
	public const string MUSIC_OFF = "0";
	public const string soundEffect = "soundEffect";
	public const string SOUND_EFFECT_ON = "1";
	public const string SOUND_EFFECT_OFF = "0";
	public const string btySessPrefix = "bty_sess_";
	public const string adNoRemindData = "adNoRemindData";
	public const string dogMoneyDate = "dogMoneyDate";
	public const string dogMoneyVal = "dogMoneyVal";
}
public delegate void ResCallback(string path, object obj, object param);
/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum ResourceModule
{
	RM_ICON = 1,
	RM_PAINT,
	RM_BATTLE,
	RM_LEVEL
}
public enum ResourceType
{
	None,
	icon,
	Prefab,
	paint,
	paintTexture,
	Textures,
	skillIcon,
	skillName,
	damageState,
	damageNumber,
	buffIcon,
	particle,
	level
}
public delegate void ResponseExecute(ResponseData respData);
public delegate void SimpleCall();
public delegate void SimpleMsgCall(JSONObject jo);
public delegate void UserCall(User u, object param);
public delegate void VisitCall(string id, object param);
