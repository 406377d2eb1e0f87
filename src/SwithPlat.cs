using System.Collections.Generic;
using UnityEngine;
using Facebook;

/// <summary>
/// The platform switch. The questions are answered from the engine platform, Native.myPlat (the platform the
/// player is on, set by Native.Awake and by the platform sign-ins) and Constants.platFlag (the store channel this
/// package was built for, "plat_flag" in the constants table; on Android it is also the "fp" told to the server).
/// </summary>
public class SwithPlat {
	// Constants.platFlag values. FLAG_DFT is the game's own channel with no partner SDK.
	public const string FLAG_DFT = "1000";
	public const string FLAG_RENREN = "1001";
	public const string FLAG_91 = "1002";
	public const string FLAG_OPPO = "1003";
	public const string FLAG_360 = "1004";
	public const string FLAG_MINU = "1005";
	public const string FLAG_HUAWEI = "1006";
	public const string FLAG_AMAZON = "1007";
	public const string FLAG_KR = "1008";
	public const string FLAG_FACEBOOK = "1009";

	// Set by the handshake ("amozon_pay"): whether the Amazon store may sell paid items now.
	public static bool canBuy = false;
	// The Facebook item being paid for, read back when the payment answers.
	public static ShopItem payItem;
	// True while the channel logo is still to be shown on the load screen.
	public static bool isPlatLogo = true;

	// Simplified character -> traditional character, from Global.fanLut.
	private static Dictionary<char, char> fanLut = new Dictionary<char, char>();

	private static SwithPlat _i;
	private Texture2D platLogo;

	private SwithPlat() {}

	public static SwithPlat i {
		get {
			if (_i == null) {
				_i = new SwithPlat();
			}
			return _i;
		}
	}

	#region engine platform
	public static bool isIPhone {
		get { return Application.platform == RuntimePlatform.IPhonePlayer; }
	}

	public static bool isAndroid {
		get { return Application.platform == RuntimePlatform.Android; }
	}

	public static bool isOSX {
		get {
			return Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor
				|| Application.platform == RuntimePlatform.OSXWebPlayer;
		}
	}

	static bool isWebPlayer {
		get {
			return Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer;
		}
	}
	#endregion

	#region channel
	public static bool IsRenrenPlat() {
		return Native.i.myPlat == MyPlat.ANDROID_RR || Constants.platFlag == FLAG_RENREN;
	}

	public static bool Is91Plat() {
		return Native.i.myPlat == MyPlat.ANDROID_91 || Constants.platFlag == FLAG_91;
	}

	public static bool IsOPPO() {
		return Constants.platFlag == FLAG_OPPO;
	}

	public static bool Is360() {
		return Native.i.myPlat == MyPlat.ANDROID_360 || Constants.platFlag == FLAG_360;
	}

	public static bool IsMinu() {
		return Native.i.myPlat == MyPlat.ANDROID_MINU || Constants.platFlag == FLAG_MINU;
	}

	public static bool IsHuaWei() {
		return Native.i.myPlat == MyPlat.ANDROID_HUAWEI || Constants.platFlag == FLAG_HUAWEI;
	}

	public static bool IsAmazon() {
		return Constants.platFlag == FLAG_AMAZON;
	}

	public static bool IsKR() {
		return Native.i.myPlat == MyPlat.IOS_KR || Native.i.myPlat == MyPlat.ANDROID_KR || Constants.platFlag == FLAG_KR;
	}

	public static bool ISFaceBook() {
		return Constants.platFlag == FLAG_FACEBOOK;
	}

	public static bool ISWebFaceBook() {
		return ISFaceBook() && isWebPlayer;
	}

	// The Chinese web platforms, where the player signs in through the site and has no game account.
	public static bool IsWebCN() {
		switch (Native.i.myPlat) {
		case MyPlat.WEB_RR:
		case MyPlat.WEB_SINA:
		case MyPlat.WEB_QQ:
			return true;
		}
		return false;
	}

	public static bool IsWestern() {
		if (ISFaceBook()) {
			return true;
		}
		switch (LocalLang.myLang) {
		case MyLang.DE:
		case MyLang.EN:
		case MyLang.ES:
		case MyLang.US:
			return true;
		}
		return false;
	}
	#endregion

	#region features
	// Platforms whose players can publish feeds to a social site.
	public static bool IsShare() {
		switch (Native.i.myPlat) {
		case MyPlat.WEB_RR:
		case MyPlat.WEB_SINA:
		case MyPlat.WEB_QQ:
		case MyPlat.PLG_WEB_DE:
		case MyPlat.ANDROID_RR:
			return true;
		}
		return ISFaceBook();
	}

	// Store builds, where the player can be asked to rate the game on the market.
	public static bool IsComment() {
		return isIPhone || isAndroid;
	}

	// Renren sells bones in its own order window, so the shop's bone page is not opened there.
	public static bool IsShowBoneView() {
		return Native.i.myPlat == MyPlat.WEB_RR;
	}

	// Free bones come from the native offer wall.
	public static bool CanGetFreeBone() {
		return isIPhone || isAndroid;
	}

	// Channels whose players sign in through the platform and never with a game account or the device id.
	public static bool NeedPlatLogin() {
		switch (Native.i.myPlat) {
		case MyPlat.WEB_RR:
		case MyPlat.WEB_SINA:
		case MyPlat.WEB_QQ:
		case MyPlat.PLG_WEB_DE:
		case MyPlat.PLG_WEB_EN:
		case MyPlat.PLG_WEB_ES:
			return true;
		}
		return Is91Plat() || IsOPPO() || Is360() || IsMinu() || IsHuaWei() || ISFaceBook();
	}

	// A platform SDK that still holds a valid session signs in by itself; its answer comes back in MsgFromPlat.
	public static bool AutoLogin() {
		if (!NeedPlatLogin() || LoginUi.isSwitch || !MobileNative.i.IsTokenValid()) {
			return false;
		}
		MobileNative.i.autoLogin();
		return true;
	}

	// The "plat"/"fp" value that tells the server which platform the player is on.
	public static string HandShake() {
		switch (Native.i.myPlat) {
		case MyPlat.WEB_RR: return "6";
		case MyPlat.WEB_SINA: return "7";
		case MyPlat.WEB_QQ: return "201";
		case MyPlat.PLG_WEB_DE: return "161";
		case MyPlat.PLG_WEB_EN: return "162";
		case MyPlat.PLG_WEB_ES: return "163";
		}
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			return "1";
		case RuntimePlatform.Android:
			return Constants.platFlag == FLAG_DFT ? "2" : Constants.platFlag;
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			return "5";
		}
		return "3";
	}
	#endregion

	#region resources and bones (true = leave the entry out)
	public static bool IsLoadMgrIos(string val) {
		return val != "ios";
	}

	public static bool IsLoadMgrAndr(string val) {
		if (val == "android") {
			return false;
		}
		return !(ISFaceBook() && val == "android_facebook_tw");
	}

	static bool IsWebBone(int plat) {
		return plat == Plat.WEB || plat == Plat.WEB_RR || plat == Plat.WEB_SINA || plat == Plat.WEB_QQ || plat == Plat.WEB_365;
	}

	public static bool IsLoadIosBone(int plat) {
		return IsWebBone(plat);
	}

	public static bool IsLoadAndrBone(int plat) {
		// The Facebook build sells the Facebook bones (MobileNative pays them through Facebook).
		return IsWebBone(plat) && !(ISFaceBook() && plat == Plat.WEB);
	}

	public static bool IsLoadWebBones(int plat, int webPlat) {
		return plat != webPlat;
	}
	#endregion

	#region logo
	// The channel's logo for the load screen, once; the game's own channel has none.
	public Texture2D GetPlatLogo() {
		if (!isPlatLogo || Constants.platFlag == FLAG_DFT) {
			isPlatLogo = false;
			return null;
		}
		if (platLogo == null) {
			platLogo = Resources.Load("Logo/plat_" + Constants.platFlag, typeof(Texture2D)) as Texture2D;
		}
		isPlatLogo = platLogo != null;
		return platLogo;
	}

	public void GcPlatLogo() {
		if (platLogo != null) {
			Resources.UnloadAsset(platLogo);
			platLogo = null;
		}
	}
	#endregion

	#region simplified / traditional
	// The table is one pair a line: a simplified character followed by its traditional character.
	public static void InitFanLut(string text) {
		fanLut.Clear();
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		foreach (string line in text.Split('\n')) {
			string pair = line.Trim();
			if (pair.Length >= 2) {
				fanLut[pair[0]] = pair[1];
			}
		}
	}

	// Text typed by a player of the traditional-Chinese version is shown in traditional characters.
	public static string IptLut(string tx) {
		if (LocalLang.myLang != MyLang.TW || string.IsNullOrEmpty(tx) || fanLut.Count == 0) {
			return tx;
		}
		char[] cs = tx.ToCharArray();
		for (int n = 0; n < cs.Length; n++) {
			char fan;
			if (fanLut.TryGetValue(cs[n], out fan)) {
				cs[n] = fan;
			}
		}
		return new string(cs);
	}
	#endregion

	#region pay
	// The native store's answer to a purchase ("BuyReceiveMsg"). An empty answer means nothing was paid.
	public static void PayReceive(object param) {
		string receipt = param as string;
		DarkUi.i.isAct = false;
		if (string.IsNullOrEmpty(receipt)) {
			Debug.Log("[SwithPlat.PayReceive] Not paid.");
			return;
		}
		if (isIPhone) {
			PayReceiveIphone(receipt, true);
			return;
		}
		// Android stores give the whole request to send; it is kept until the server confirms it.
		string plat = IsKR() ? PayFileOpt.PAY_PLAT_KR : PayFileOpt.PAY_PLAT_ANDROID;
		JSONObject json = JSONObject.Parse(receipt);
		if (json == null) {
			Debug.LogWarning("[SwithPlat.PayReceive] Bad receipt: " + receipt);
			return;
		}
		PayFileOpt.i.Save(receipt, plat);
		json.SetRecdToSend();
		json.JustAdd("json_str", receipt);
		GameUtils.SendMsg(json);
	}

	// Sends an App Store receipt as p/1; isSave keeps it first so it is sent again until the server takes it.
	public static void PayReceiveIphone(object val, bool isSave) {
		string receipt = val as string;
		if (isSave) {
			PayFileOpt.i.Save(receipt, PayFileOpt.PAY_PLAT_IPHONE);
		}
		JSONObject json = new JSONObject();
		json.Add("m", "p");
		json.Add("cmd", "1");
		json.Add("receipt", receipt);
		json.JustAdd("pay_plat", PayFileOpt.PAY_PLAT_IPHONE);
		json.JustAdd("json_str", receipt);
		GameUtils.SendMsg(json);
	}

	// Pays a Facebook bone through the Facebook payment dialog; a payment is confirmed by the server as p/facebook.
	public static void FBPay(ShopItem item) {
		FB.Canvas.Pay(FBApiConfig.PRODUCT_URL + item.sId, "purchaseitem", 1, null, null, null, null, null, FBPayCallback);
	}

	static void FBPayCallback(FBResult result) {
		DarkUi.i.isAct = false;
		if (result == null || !Tool.IsEmpty(result.Error) || Tool.IsEmpty(result.Text) || payItem == null) {
			return;
		}
		JSONObject json = JSONObject.Parse(result.Text);
		if (json == null || !json.RecdHasKey("payment_id")) {
			return;
		}
		GameUtils.SendMsg("p", "facebook", "i", payItem.sId, "payment_id", json.GetRecd<string>("payment_id"));
		payItem = null;
	}

	// Starts the Facebook sign-in; a signed-in player logs in to the game with the Facebook id and token.
	public static void CallFBInit() {
		FB.Init(OnFBInit);
	}

	static void OnFBInit() {
		if (FB.IsLoggedIn) {
			FBLoginOk();
		} else {
			FB.Login("email,publish_actions", OnFBLogin);
		}
	}

	static void OnFBLogin(FBResult result) {
		DarkUi.i.isAct = false;
		if (FB.IsLoggedIn) {
			FBLoginOk();
		} else {
			Debug.Log("[SwithPlat.OnFBLogin] Not signed in.");
			LoginUi.iActStep(LoginStep.Entry);
		}
	}

	static void FBLoginOk() {
		if (isWebPlayer) {
			IWebPlatform.SetPlat(FBPlatform.GetInstance());
		}
		IPlatform.LogIn(FB.UserId, FB.AccessToken);
	}
	#endregion
}
