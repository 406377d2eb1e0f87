/*
 * Bridges the game to native mobile code through a lazily created singleton, mostly forwarding
 * calls to NativeToolkitBinding and choosing branches by the current platform. VerCompare checks
 * the server's version against Constants.innerVer and sets Native.i.netState. It also shows an
 * update prompt whose callbacks either open a link and quit or restore play. Purchases flow from
 * BuyItem into CallNative, which fills a NativeToolParam with item, user and cookie data before
 * handing it to the native purchase or the Facebook pay path. Logout picks a platform-specific
 * sign-out and, for some platforms, resets Native.i.myPlat to plain Android.
 */
using System;
using static LocalLang;
using UnityEngine;

public class MobileNative {
	/// <summary>
	/// Backing field for the singleton; null until i is first read and again after LogoutGC.
	/// </summary>
	static MobileNative _i;
	public string AssetPrefix = "res/android/";

	private MobileNative() { }

	public static MobileNative i {
		get {
			if (_i == null) {
				_i = new MobileNative();
			}
			return _i;
		}
	}

	// 垃圾回收用这个
	public static void LogoutGC() {
		// Dropping the reference lets the old instance be collected; the next read of i builds a
		// new one.
		_i = null;
	}

	// 按返回键
	public bool ClickExit() {
		// GetKeyDown is true only on the frame Escape goes down, so returning true marks that
		// frame's back press as handled.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (SwithPlat.Is360()) {
				PlatLogout();
				return true;
			}
			TipDlg.i.AlertMsg(2, "10052", Tool.Quit, null);
			return true;
		}
		return false;
	}

	// 隐藏键盘
	public void HideKbInput(bool isHide) {

	}
	
	/// <summary>
	/// Compares only the part before the first dot. For server "3.2.1" against inner "3.1.0" both
	/// majors are 3, and because the full strings differ the update is optional. Server "4.0.0"
	/// gives a forced update whose cancel quits. int.Parse throws if that part is not a number.
	/// </summary>
	public void VerCompare(JSONObject json) {
		string ver = json.GetRecd<string>("ver");
		string bigVer = ver.Split('.')[0];
		int bigVerCmp = int.Parse(bigVer);
		int bigVerInner = int.Parse(Constants.innerVer.Split('.')[0]);
		if (bigVerCmp == bigVerInner) {
			// 同一大版本
			Native.i.netState = NetState.ABLE;
			// Equal versions leave netState ABLE. Any difference pauses the game until the user
			// answers, and UpdateCancel undoes that pause.
			if (ver != Constants.innerVer) {
				Native.i.netState = NetState.NONE;
				Tool.Pause();
				string updateMsg = string.Empty;
				// The message key is optional; without it an empty message is passed.
				if (json.RecdHasKey("um")) {
					updateMsg = CommonUtils.Base64Decode(json.GetRecd<string>("um"));
				}
				MsgConfirmUI.i.Alert(true, UpdateVer, CommonUtils.URLDecode(json.GetRecd<string>("da")), UpdateCancel, null, "11002", updateMsg);
			}
		} else {
			// 大版本不同
			Native.i.netState = NetState.NONE;
			string updateMsg = string.Empty;
			if (json.RecdHasKey("um")) {
				updateMsg = CommonUtils.Base64Decode(json.GetRecd<string>("um"));
			}
			MsgConfirmUI.i.Alert(true, UpdateVer, CommonUtils.URLDecode(json.GetRecd<string>("da")), Tool.Quit, null, "11001", updateMsg);
		}
	}

	/// <summary>
	/// Cancel path of the optional update: reopens the network state and reverses the Tool.Pause
	/// done in VerCompare.
	/// </summary>
	void UpdateCancel(object param) {
		Native.i.netState = NetState.ABLE;
		Tool.Revert();
	}

	/// <summary>
	/// Treats its parameter as the URL to open, then quits the game.
	/// </summary>
	void UpdateVer(object param) {
		Application.OpenURL(param as string);
		Tool.Quit(null);
	}
	
	public void BuyItem(string key, ShopItem item, params object[] objs) {
		// Masking with 0x7FFF0000 keeps the upper 16 bits without the sign bit, so ids sharing a
		// prefix fall into one case. A parsed id of 0x60130005 masks to 0x60130000 and opens the
		// native dialog instead of starting a purchase.
		int tItemId = CommonUtils.ParseInt16(item.sId) & 0x7FFF0000;
		switch (tItemId) {
		case 0x60130000:
		case 0x60160000:
		case 0x60170000:
			NativeToolkitBinding.CallNative("createDialog", item.sId);
			break;
		default:
			CallNative(item);
			break;
		}
	}
	
	/// <summary>
	/// Parses sId as hex. "62080001" becomes 0x62080001, which masks to 0x62080000 and goes to
	/// Facebook pay, and that does nothing unless the user is logged in. Every other id goes to the
	/// native purchase, with platform id and token added for two platforms.
	/// </summary>
	public void CallNative(ShopItem item) {
		NativeToolParam param = new NativeToolParam();
		param.itemId = item.sId;
		param.itemName = item.std.name;
		param.itemDesc = item.std.des;
		param.itemPrice = item.std.prodId;
		param.productId = item.std.prodId;

		param.userid = DataFactory.MyUserId;
		param.cookie = HTTPBase.GetCookie();

		int tItemId = int.Parse(item.sId, System.Globalization.NumberStyles.HexNumber);
		if ((tItemId & 0x7FFF0000) == 0x62080000) {
			if (FB.IsLoggedIn) {
				Debug.Log("[CallNative] FACEBOOK: " + item.std.prodId);
				// The item is stored on SwithPlat before FBPay runs, so code there can read it
				// after the payment call.
				SwithPlat.payItem = item;
				SwithPlat.FBPay(item);
			}
		} else {
			if (SwithPlat.Is360()) {
				param.platId = Android360Platform.GetInstance().platId;
				param.platToken = Android360Platform.GetInstance().platToken;
				param.userName = DataFactory.MyNickName;
			} else if (SwithPlat.IsMinu()) {
				param.platId = AndroidMinuPlatform.GetInstance().platId;
				param.platToken = AndroidMinuPlatform.GetInstance().platToken;
			}
			NativeToolkitBinding.purchaseProduct(param);
		}
	}
	
	public void InviteFrd(NativeToolParam param) {
		NativeToolkitBinding.InviteFrd(param);
	}
	
	/// <summary>
	/// InviteOK casts its parameter to NativeToolParam, so whatever reaches it through the dialog
	/// must be that type.
	/// </summary>
	public void GetFreeBone(object param) {
		MsgConfirmUI.i.Alert(false, InviteOK, param, null, null, "10164");
	}

	void InviteOK(object param) {
		NativeToolkitBinding.GetFreeBone((NativeToolParam)param);
	}
	
	public bool IsTokenValid() {
		return NativeToolkitBinding.IsTokenValid();
	}

	public bool IsRenrenTokenValid() {
		return NativeToolkitBinding.IsRenrenTokenValid();
	}

	// 人人登录
	public void LoginRenRen() {
		NativeToolkitBinding.LoginRenren();
	}

	public bool Is91TokenValid() {
		return NativeToolkitBinding.Is91TokenValid();
	}

	// 91登录
	public void Login91() {
		NativeToolkitBinding.Login91();
	}

	// 人人分享
	public void FeedDialog(string name, string description, string url, string imageUrl, string caption,
			string actionName, string actionLink, string message) {
		NativeToolkitBinding.RenrenFeedDialog(name, description, url, imageUrl, caption, actionName, actionLink, message);
	}

	public void InviteFrd(User u) {
		// Sends the invite only on the ANDROID_RR platform; on any other platform the call does
		// nothing.
		if (Native.i.myPlat == MyPlat.ANDROID_RR) {
			NativeToolkitBinding.RenrenInvite(Constants.rrIvtUrl, u.platId, CommConst.RR_IVT_MSG);
		}
	}

	// 登出
	public void Logout() {
		// The first matching platform wins. The first three branches reset myPlat to ANDROID,
		// while the last leaves myPlat unchanged.
		if (SwithPlat.IsRenrenPlat()) {
			NativeToolkitBinding.RenrenLoginOut();
			Native.i.myPlat = MyPlat.ANDROID;
		} else if (SwithPlat.Is91Plat()) {
			NativeToolkitBinding.Logout91();
			Native.i.myPlat = MyPlat.ANDROID;
		} else if (SwithPlat.ISFaceBook()) {
			FB.Logout();
			Native.i.myPlat = MyPlat.ANDROID;
		} else if (SwithPlat.IsMinu() || SwithPlat.IsHuaWei()) {
			PlatLogout();
		}
	}

	public void PlatLogin() {
		NativeToolkitBinding.PlatLogin();
	}

	public void autoLogin() {
		NativeToolkitBinding.autoLogin();
	}

	public void PlatSwitchAccount() {
		NativeToolkitBinding.PlatSwitchAccount();
	}

	public void PlatLogout() {
		NativeToolkitBinding.PlatLogout();
	}

	public void SetLevelScore(string lev) {
		if (SwithPlat.IsOPPO()) {
			NativeToolkitBinding.SetOPPOLevelScore(lev);
		}
	}

	public void UnlockAche(string ach) {
		if (SwithPlat.IsOPPO()) {
			NativeToolkitBinding.UnlockOPPOAche(ach);
		}
	}

	public void UpdLiteVer(object param) {
	}

	//附近的我聊天室
	public void EnterNearMe() {
		NativeToolkitBinding.EnterNearMe();
	}

	public void Enter91() {
		NativeToolkitBinding.Enter91();
	}

	public void ChkBusi() {
		NativeToolkitBinding.ChkBusi();
	}

	//推送通知消息
	public void PushMsg(string msg, int delay) { 
	}

	//清除所有推送通知消息
	public void ClearPushMsgAll() { 
	}

	public string GetMeid() {
		string deviceId = NativeToolkitBinding.GetMeid();
		// Falls back to Unity's device identifier when the native side returns an empty id.
		if (CommonUtils.IsEmpty(deviceId)) {
			deviceId = SystemInfo.deviceUniqueIdentifier;
		}
		return deviceId;
	}

	public void CallNative(string method, params object[] param) {
		NativeToolkitBinding.CallNative(method, param);
	}

	public bool HasSDCard() {
		return NativeToolkitBinding.HasSDCard();
	}
	public string GetExternalStorageDirectory() {
        return NativeToolkitBinding.GetExternalStorageDirectory();
	}
	public string GetWriteFileDir() {
        return NativeToolkitBinding.GetWriteFileDir();
	}
    #region PCM
    /// <summary>
    /// The PCM calls go through the string-based CallNative, naming the native method directly.
    /// </summary>
    public void PCMStart()
    {
        CallNative("pcmStart");
    }
    public void PCMStop()
    {
        CallNative("pcmStop");
    }
    public void PCMPlay()
    {
        CallNative("pcmPlay");
    }
	#endregion

	/// <summary>
	/// Both filters return false for every id, so no item is skipped.
	/// </summary>
	public bool IgnoreItem(string itemId) {
		return false;
	}
	
	public bool IgnoreOnlineItem(string itemId) {
		return false;
	}

	public void LoginOppo() {
		NativeToolkitBinding.LoginOppo();
	}

	public void DoOppoBuy(string amount, string callBackUrl, string partnerOrder, string productDesc, string productName, string type, string count) {
		NativeToolkitBinding.DoOppoBuy(amount, callBackUrl, partnerOrder, productDesc, productName, type, count);
	}

	public void ReloginOppo() {
		NativeToolkitBinding.ReloginOppo();
	}

}
