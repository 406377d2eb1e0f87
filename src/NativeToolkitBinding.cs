using UnityEngine;

/// <summary>
/// The game's binding to its native plug-in (the device side: store, platform SDKs, pickers, analytics). Calls go
/// to the device; the device answers, where it does, by a message to the Global object on a later frame.
/// </summary>
public class NativeToolkitBinding {
	public static void Init(string server) {
		NativeDevice.Init(server);
	}

	// Licence check; the device answers Global.DoChkBusi.
	public static void ChkBusi() {
		NativeDevice.ChkBusi();
	}

	public static string GetMeid() {
		return NativeDevice.GetMeid();
	}

	public static void Exit() {
		NativeDevice.Exit();
	}

	public static void CallNative(string method, params object[] param) {
		NativeDevice.CallNative(method, param);
	}

	#region storage
	public static bool HasSDCard() {
		return NativeDevice.HasSDCard();
	}

	public static string GetExternalStorageDirectory() {
		return NativeDevice.GetExternalStorageDirectory();
	}

	public static string GetWriteFileDir() {
		return NativeDevice.GetWriteFileDir();
	}
	#endregion

	#region views
	// Opens the native view param.viewController; a picture it takes is answered by Global.CallbackLocalImgPath.
	public static void activateUIWithController(NativeToolParam param) {
		NativeDevice.OpenView(param.viewController, param.rwPath);
	}

	// Lets the player choose a picture for path (w x h); answered by Global.ChooseOk.
	public static void ChooseImg(string path, int w, int h) {
		NativeDevice.ChooseImg(path, w, h);
	}

	// Takes a picture of the screen into path; answered by Global.CallbackScreenShot.
	public static void CropScreenShot(string path) {
		NativeDevice.CropScreenShot(path);
	}

	public static void InviteFrd(NativeToolParam param) {
		NativeDevice.OpenView(param.viewController, null);
	}

	public static void GetFreeBone(NativeToolParam param) {
		NativeDevice.OpenOfferWall();
	}
	#endregion

	#region store
	// Buys param.productId from the store; the receipt is answered by Global.BuyReceiveExecute.
	public static void purchaseProduct(NativeToolParam param) {
		NativeDevice.Purchase(param.productId, param.userid);
	}

	public static void DoOppoBuy(string amount, string callBackUrl, string partnerOrder, string productDesc,
			string productName, string type, string count) {
		NativeDevice.OrderPay(partnerOrder, amount, callBackUrl);
	}
	#endregion

	#region platform SDKs (sign-in answers come by Global.MsgFromPlat)
	public static bool IsTokenValid() {
		return NativeDevice.HasSession();
	}

	public static bool IsRenrenTokenValid() {
		return NativeDevice.HasSession();
	}

	public static bool Is91TokenValid() {
		return NativeDevice.HasSession();
	}

	public static void PlatLogin() {
		NativeDevice.SignIn();
	}

	public static void autoLogin() {
		NativeDevice.SignIn();
	}

	public static void PlatSwitchAccount() {
		NativeDevice.SignIn();
	}

	public static void LoginRenren() {
		NativeDevice.SignIn();
	}

	public static void Login91() {
		NativeDevice.SignIn();
	}

	public static void LoginOppo() {
		NativeDevice.SignIn();
	}

	public static void ReloginOppo() {
		NativeDevice.SignIn();
	}

	public static void PlatLogout() {
		NativeDevice.SignOut();
	}

	public static void RenrenLoginOut() {
		NativeDevice.SignOut();
	}

	public static void Logout91() {
		NativeDevice.SignOut();
	}

	public static void RenrenFeedDialog(string name, string description, string url, string imageUrl, string caption,
			string actionName, string actionLink, string message) {
		NativeDevice.PlatCall("feed", message);
	}

	public static void RenrenInvite(string url, string platId, string msg) {
		NativeDevice.PlatCall("invite", platId);
	}

	public static void SetOPPOLevelScore(string lev) {
		NativeDevice.PlatCall("level", lev);
	}

	public static void UnlockOPPOAche(string ach) {
		NativeDevice.PlatCall("achievement", ach);
	}

	public static void EnterNearMe() {
		NativeDevice.OpenView("NearMe", null);
	}

	public static void Enter91() {
		NativeDevice.OpenView("91", null);
	}
	#endregion

	#region analytics
	public static void UserInfo(string id, int lv, bool isBoy, string nick) {
		NativeDevice.Mark("UserInfo", id);
	}

	public static void MarkErr(string errId, string msg, string cls) {
		NativeDevice.Mark(errId, msg);
	}

	public static void MarkEvt(string evtId) {
		NativeDevice.Mark(evtId, null);
	}

	public static void MarkParam(string evtId) {
		NativeDevice.Mark(evtId, null);
	}

	public static void AddMarkParam(string key, object val) {
		NativeDevice.Mark(key, val);
	}
	#endregion
}
