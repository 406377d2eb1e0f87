/*
 * Native is a lazily created singleton that, in Awake, picks the server and sets per-platform
 * paths, texture formats, text sizes and platform codes, then checks reachability and posts an
 * HTTP handshake whose reply sets cookies, the CDN URL, the purchase flag and event data. Update
 * polls netState until the handshake settles, then hides the connecting notice once and either
 * checks business or shows a reconnect alert. It also drives keyboard text fields, keeping focus
 * on one field id at a time. Calls to MobileNative and NativeToolkitBinding report back through
 * Callback, which runs each registered handler once. Awake must run before Update or Callback,
 * since it creates the callback dictionary.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class Native {

	/// <summary>
	/// Null until the first read of i; LogoutGC sets it back to null.
	/// </summary>
	private static Native _i;
	public string rwPath;						// read write path
	/// <summary>
	/// Defaults to the data folder; the editor uses the project root (dataPath without "/Assets"),
	/// and iOS and Android use persistentDataPath.
	/// </summary>
	public string ablumPath;
	/// <summary>
	/// Set only for the editor, iOS and Android; it stays null on web players and any other
	/// platform.
	/// </summary>
	public string ablumSavePath;
	/// <summary>
	/// Opaque texture format: DXT1 by default, PVRTC on iOS, ETC on Android; ttFormatA holds the
	/// matching format with alpha.
	/// </summary>
	public TextureFormat ttFormat; 
	public TextureFormat ttFormatA; 
	public bool isLog;
	public bool isProfile;

	/// <summary>
	/// NONE while a handshake is in flight; ENABLE once there is no network or retries run out;
	/// UpdNet reacts only to ABLE and ENABLE.
	/// </summary>
	public NetState netState;
	public string platCmd;
	public MyPlat myPlat;
	public int fontSize_default;
	public int fontSize_btn;
	public int desLen;
	public int noticeLen;
	public float noticeScale;

	public NetSettings NetSetting;
	/// <summary>
	/// True when NetSetting differs from its value at the previous read; each read stores the
	/// current value, so two reads in a row with no change in between give true then false.
	/// </summary>
	public bool netChged{
		get{
			bool isChged = preNetSet != NetSetting;
			preNetSet = NetSetting;
			return isChged;
		}
	}
	public int checkNetCnt;
	/// <summary>
	/// Failed handshake attempts since the last CheckNetAble; HandShakeCheck compares it with 3 on
	/// WiFi and 6 on mobile data.
	/// </summary>
	private int handShakeCnt;
	private bool isSetGuiTx;
	/// <summary>
	/// Once true, Update stops calling UpdNet; Reconnect can clear it so polling resumes.
	/// </summary>
	private bool isChkNet;
	public bool useCache;
	private NetSettings preNetSet;
	/// <summary>
	/// Keyed by view controller name, purchase key or call id; registering a key again replaces the
	/// earlier handler.
	/// </summary>
	private Dictionary<string, NativeCallback> callbacks;
	/// <summary>
	/// The open keyboard and the id of the field that opened it; both are null when no field has
	/// focus.
	/// </summary>
	private iPhoneKeyboard kb;
	private string kbId;
	/// <summary>
	/// Holds the transform, bag item and relative path from ChooseImg for ChooseOk to use.
	/// </summary>
	private object[] chooseParas;

	private Native(){}

	/// <summary>
	/// The constructor is private, so this getter is the only way to obtain the instance.
	/// </summary>
	public static Native i{
		get{ 
			if(_i == null){
				_i = new Native();
			}
			return _i; 
		}
	}

	/// <summary>
	/// The next read of i builds a new instance with default fields, so Awake has to run again
	/// before Callback or the keyboard helpers are used.
	/// </summary>
	public static void LogoutGC(){
		_i = null;
	}

	public bool HasNet(){
		// True in every state except ENABLE, which is set when there is no network or handshake
		// retries are used up.
		return netState != NetState.ENABLE;
	}

	public void Awake(){
		// Editors talk to the local debug server; every other platform uses the online one.
		string srv = Constants.dbgOnlineSrv;
		switch(Application.platform){
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			srv = Constants.dbgLocalSrv;
			break;
		}
		UrlMgr.Init(srv);
		AwakeNative();
		ttFormat = TextureFormat.DXT1;
		ttFormatA = TextureFormat.DXT5;
		desLen = Constants.desLenF16;
		noticeLen = Constants.noticeLenF16;
		noticeScale = Constants.noticeScaleF16;
		// Sizes scale from a 960-pixel-wide reference: on a 1920-wide screen the default is
		// 20*1920/960 = 40 and the button size 44.
		fontSize_default = Mathf.RoundToInt(20f * Screen.width / 960f);
		fontSize_btn = Mathf.RoundToInt(22f * Screen.width / 960f);
		rwPath = Application.persistentDataPath + "/";
		platCmd = "0";
		myPlat = MyPlat.NONE;
		ablumPath = Application.dataPath + "/";
		switch(Application.platform){
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
			// In the editor the writable folder is a sibling of persistentDataPath named after the
			// project.
			rwPath += "../" + Constants.projName + "/";
			ablumSavePath = rwPath + "album/";
			ablumPath = Application.dataPath;
			ablumPath = ablumPath.Replace("/Assets", null) + "/";
			platCmd = "3";
			myPlat = MyPlat.EDITOR;
			break;
		case RuntimePlatform.IPhonePlayer:
			// Cuts persistentDataPath at "/Documents/" and appends Library/Caches, e.g.
			// ".../App/Documents/" becomes ".../App/Library/Caches/<project>/"; the path is
			// expected to contain "/Documents/".
			int index = rwPath.LastIndexOf("/Documents/");
			rwPath = rwPath.Substring(0, index);
			ablumPath = Application.persistentDataPath + "/";
			ablumSavePath = "/var/mobile/Media/Photos/Thumbs/";
			rwPath += "/Library/Caches/" + Constants.projName + "/";
			ttFormat = TextureFormat.PVRTC_RGB4;
			ttFormatA = TextureFormat.PVRTC_RGBA4;
			desLen = Constants.desLenF22;
			noticeLen = Constants.noticeLenF22;
			noticeScale = Constants.noticeScaleF22;
			platCmd = "1";
			myPlat = MyPlat.IOS_CN;
			// Language picks the iOS platform variant; languages not listed keep IOS_CN.
			switch(LocalLang.myLang){
			case MyLang.TW: myPlat = MyPlat.IOS_TW; break;
			case MyLang.JP: myPlat = MyPlat.IOS_JP; break;
			case MyLang.DE: myPlat = MyPlat.PLG_IOS_DE; break;
			case MyLang.EN: myPlat = MyPlat.PLG_IOS_EN; break;
			case MyLang.ES: myPlat = MyPlat.PLG_IOS_ES; break;
			}
			break;
		case RuntimePlatform.Android:
			// The storage root is joined to the project name with no separator added, so it is
			// expected to end in a slash like the fallback.
			string rp = GetExternalStorageDirectory();
			if(rp == null || rp.Length == 0){
				rp = "/mnt/sdcard/";
			}
			rwPath = rp + Constants.projName + "/";
			ablumPath = Application.persistentDataPath + "/";
			ablumSavePath = rp + "DCIM/Camera/";
			ttFormat = TextureFormat.ETC_RGB4;
			ttFormatA = TextureFormat.ARGB4444;
			desLen = Constants.desLenF22;
			noticeLen = Constants.noticeLenF22;
			noticeScale = Constants.noticeScaleF22;
			isLog = true;
			isProfile = Constants.isProfile;
			platCmd = "2";
			// The final platCmd on Android is the value from SwithPlat.HandShake, the same value
			// HandShake sends as "fp".
			platCmd = SwithPlat.HandShake ();
			myPlat = MyPlat.ANDROID;
			break;
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			platCmd = "5";
			myPlat = MyPlat.WEB;
			break;
		}
		// Runs last so the Android no-SD-card case overrides the path chosen above.
		FreshRwPath();
	}

	/// <summary>
	/// On Android without an SD card, moves rwPath under the app's persistent data folder; other
	/// platforms are left as they are, so it can be called again to re-check.
	/// </summary>
	public void FreshRwPath(){
		switch(Application.platform){
		case RuntimePlatform.Android:
			if(!HasSDCard()){
				rwPath = Application.persistentDataPath + "/" + Constants.projName + "/";
				Debug.Log("rwPath : " + rwPath);
			}
			break;
		}
	}

	public void Test(){

	}

	public void Start(){
		CheckNet();
	}

	public void CheckNet(){
		// CheckNetAble branches on NetSetting, so the reachability check has to come first.
		CheckNetSettings();
		CheckNetAble();
	}

	public void Update(){
		if(!isChkNet){
			UpdNet();
		}
		UpdNative();
	}

	private void UpdNet(){
		// In NONE nothing happens, so Update keeps polling until netState changes; the isChkNet
		// flag makes each outcome fire once.
		switch(netState){
		case NetState.ABLE:
			NoticeUi.Unact();
			isChkNet = true;
			// IsPlatInit returns true, so ChkBusi runs whenever the state is ABLE.
			if(IsPlatInit() || SwithPlat.ISWebFaceBook()){
				ChkBusi();
			}
			break;
		case NetState.ENABLE:
			NoticeUi.Unact();
			isChkNet = true;
			AlertNetEnable(true);
			break;
		}
	}
	
	public bool NotReachable {
		get{
			// Re-reads reachability on every access, so NetSetting is refreshed as a side effect.
			CheckNetSettings();
			return NetSetting == NetSettings.NONE;
		}
	}

	private void SetUseCookie(JSONObject json){
		// "1" turns cookies on and any other value off; a missing key leaves the setting
		// unchanged.
		if(json.RecdHasKey("use_cookie")){
			ProtocolConstants.CookieConst.USE_COOKIE = json.GetRecd<string>("use_cookie") == "1";
		}
	}

	private bool StopServer(JSONObject json){
		// Only msgid "11003" counts: it shows an alert with the base64-decoded "ssm" text and
		// Tool.Quit, and the caller then stops processing the reply. Any other msgid returns
		// false.
		if(json.RecdHasKey("msgid")){
			string msgId = json.GetRecd<string>("msgid");
			switch(msgId){
			case "11003":
				MsgConfirmUI.i.Alert(false, Tool.Quit, null, "11003", 
					CommonUtils.Base64Decode(json.GetRecd<string>("ssm")));
				return true;
			}
		}
		return false;
	}

	private void ParseHandshake(JSONObject json){
		// Every key is optional and a missing one leaves the earlier value; flags are true only
		// for "1". The null test guards just the cookie; the other lookups rely on callers passing
		// a parsed object.
		if(json != null && json.RecdHasKey("cookie")){
			HTTPBase.SetCookie(json.GetRecd<string>("cookie") + "; path=/");
		}
		if(json.RecdHasKey("amozon_pay")){
			SwithPlat.canBuy = json.GetRecd<string>("amozon_pay") == "1";
		}
		if(json.RecdHasKey("ignore_online")){
			Global.i.ignoreOnline = json.GetRecd<string>("ignore_online") == "1";
		}
		if(json.RecdHasKey("cdn_server_url")){
			UrlMgr.cdnServer = CommonUtils.URLDecode(json.GetRecd<string>("cdn_server_url"));
		}
		if(json.RecdHasKey("act_key")){
			string actKey = json.GetRecd<string>("act_key");
			if(!CommonUtils.IsEmpty(actKey)){
				// "3_7" becomes ["3", "7"]; an empty value keeps the previous ids.
				string[] act_ids = actKey.Split('_');
				BaseData.actIds = act_ids;
			}
		}
		if(json.RecdHasKey("now_server_time")){
			BaseData.nowServerTime = json.GetRecd<string>("now_server_time");
			BaseData.nowServerDateTime = CommonUtils.DateParse(BaseData.nowServerTime);
		}
		if(json.RecdHasKey("cur_root_ver")){
			BaseData.curRootVer = json.GetRecd<string>("cur_root_ver");
		}
		if(json.RecdHasKey("weather")){
			BaseData.weather = json.GetRecd<int>("weather");
		}
		if(json.RecdHasKey("act_view")){
			BaseData.actView = json.GetRecd<int>("act_view");
		}
		if(json.RecdHasKey("act_start_time")){
			BaseData.actStartTime = json.GetRecd<string>("act_start_time");
		}
		if(json.RecdHasKey("act_end_time")){
			BaseData.actEndTime = json.GetRecd<string>("act_end_time");
		}
		if(json.RecdHasKey("act_spring_view")){
			BaseData.actSpringView = json.GetRecd<int>("act_spring_view");
		}
		if(json.RecdHasKey("act_spring_start_time")){
			BaseData.actSpringStartTime = json.GetRecd<string>("act_spring_start_time");
		}
		if(json.RecdHasKey("act_spring_end_time")){
			BaseData.actSpringEndTime = json.GetRecd<string>("act_spring_end_time");
		}
		if(json.RecdHasKey("show_world_msg")){
			// Only the integer 1 gives true; any other number gives false.
			BaseData.showWorldMsg = json.GetRecd<int>("show_world_msg") == 1 ? true : false ;
		}
		if(json.RecdHasKey("sale_start_time")){
			BaseData.saleStartTime = json.GetRecd<string>("sale_start_time");
		}
		if(json.RecdHasKey("sale_end_time")){
			BaseData.saleEndTime = json.GetRecd<string>("sale_end_time");
		}
		
	}

	// 以下为内部实现
	private void AwakeNative(){
		checkNetCnt = 3;
		useCache = true;
		callbacks = new Dictionary<string, NativeCallback>();
		// Called from Awake after UrlMgr.Init, so UrlMgr.server is already set here.
		NativeToolkitBinding.Init(UrlMgr.server);
	}

	private void UpdNative(){
		// When the keyboard finishes, focus is dropped; TxField has already returned kb.text on
		// each earlier frame, so the caller holds the last text.
		if(kb != null && kb.done){
			SetKbDone();
		}
	}

	public AsyncOperation LoadLv(string name){
		return Application.LoadLevelAsync(name);
	}

	public void GuiTxSetting(){
 		// GUI.skin is only usable during OnGUI; the flag makes this a one-time setup for this
 		// instance.
 		if(isSetGuiTx){
			return;
		}
		isSetGuiTx = true;
		GUI.skin.button = Global.i.BldTxStyle();
	}

	// 限数字输入
	public string NumField(string id, Rect rect, string tx, bool isHint, int len){
		return TxField(id, rect, tx, len, iPhoneKeyboardType.NumberPad, false, isHint);
	}

	// 限ID或昵称输入
	public string NameField(string id, Rect rect, string tx, bool isHint, int len){
		return TxField(id, rect, tx, len, iPhoneKeyboardType.Default, false, isHint);
	}

	// 限密码输入
	public string PwField(string id, Rect rect, string tx, bool isHint, int len){
		return TxField(id, rect, tx, len, iPhoneKeyboardType.Default, true, isHint);
	}
	
	// 限電郵输入
	public string EmailField(string id, Rect rect, string tx, bool isHint, int len){
		return TxField(id, rect, tx, len, iPhoneKeyboardType.EmailAddress, false, isHint);
	}
	
	// 文字输入框
	private string TxField(string id, Rect rect, string tx, int len, iPhoneKeyboardType type, bool isPw, bool isHint){
		// The field is drawn as a button: passwords are masked by Tool.ConvPw and the focused
		// field is wrapped by Tool.AddShell. Clicking an unfocused field opens a keyboard, empty
		// for passwords, replacing any earlier kb and kbId so only one field has focus.
		bool isFocus = IsFieldFocus(id);
		string dsp = isPw ? Tool.ConvPw(tx) : tx;
		dsp = isFocus ? Tool.AddShell(dsp) : dsp;
		if(GUI.Button(rect, dsp) && !isFocus){
			kbId = id;
			MobileNative.i.HideKbInput(!isHint);
			kb = iPhoneKeyboard.Open(isPw ? string.Empty : tx, type, false, false, isPw);
		}
		// isFocus is taken before the click, so on the click frame the old text is returned and
		// keyboard text appears from the next frame, cut to len by Tool.ValidLen.
		tx = Tool.ValidLen(isFocus ? kb.text : tx, len);
		return SwithPlat.IptLut(tx);
	}

	// 该Field是否有焦点
	public bool IsFieldFocus(string id){
		return id == kbId;
	}

	private void SetKbDone(){
		kbId = null;
		kb = null;
	}

	// 清空输入文本
	public void ClearKb(){
		// Only empties the text; the field keeps focus, unlike UnactKb.
		if(kb == null){
			return;
		}
		kb.text = string.Empty;
	}

	// 取消文本输入状态
	public void UnactKb(){
		if(kb == null){
			return;
		}
		kb.active = false;
		SetKbDone();
	}

	// 震动
	public void Vibrate(){
		iPhoneUtils.Vibrate();
	}

	public long FileLen(FileInfo fi){
		return fi.Length;
	}

	// 设备唯一性硬件ID
	public string UniqueId(){
		// Uses the MEID from MobileNative and falls back to Unity's deviceUniqueIdentifier when it
		// is empty.
		string meId = MobileNative.i.GetMeid();
		if(CommonUtils.IsEmpty(meId)){
			meId = SystemInfo.deviceUniqueIdentifier;
		}
		return meId;
	}

	// 打开原生view控制器
	public void ActView(string viewController, NativeCallback callback){
		Debug.Log("[Native.ActView] viewController: " + viewController);
		// The native result returns through Callback with the controller name as key; the image
		// path is always img/head.jpg under rwPath.
		NativeToolParam param = new NativeToolParam();
		param.viewController = viewController;
		param.rwPath = rwPath + "img/head.jpg";
		this.callbacks[viewController] = callback;
		NativeToolkitBinding.activateUIWithController(param);
	}

	// 隐私截屏
	public void CropScreenShot(string path){
		NativeToolkitBinding.CropScreenShot(path);
	}

	// 截屏
	public void ScreenShot(string savePath, string time){
	}

	// 购买金币
	public void BuyItem(string key, ShopItem item, params object[] objs){
		Debug.Log("[Native.BuyItem] key: " + key + ", prodId: " + item.sId);
		// OPPO skips both the wait overlay and the callback and sends straight to the server; KR,
		// HuaWei, Minu and 360 skip only the overlay but still register SwithPlat.PayReceive under
		// key.
		if(SwithPlat.IsOPPO()){		// OPPO支付时无回调，不显示等待界面，而是直接发送至中间件
			BuyItem(item);
			return;
		}
		if(!SwithPlat.IsKR() && !SwithPlat.IsHuaWei() && !SwithPlat.IsMinu() && !SwithPlat.Is360()){
			DarkUi.i.TopWait();
		}
		callbacks[key] = SwithPlat.PayReceive;
		MobileNative.i.BuyItem(key, item, objs);
	}

	public void BuyItem(ShopItem item){
		// The "p" value depends only on the OPPO check; the ShopItem object rides along through
		// JustAdd.
		JSONObject jsonObj = null;
		if(SwithPlat.IsOPPO()){
			jsonObj = GameUtils.GetJSONObject("p", "5", "i", item.sId);
		}else{
			jsonObj = GameUtils.GetJSONObject("p", "4", "i", item.sId);
		}
		jsonObj.JustAdd("ShopItem", item);
		GameUtils.SendMsg(jsonObj);		
	}

	public void CallNative(ShopItem item){
		MobileNative.i.CallNative(item);
	}

	public void JSCall(string funcName, params object[] args){

	}

	// -------------通用回调--------------------
	public void Callback(string callId, string param){
		// Unknown ids are ignored. The entry is removed before the handler runs, so each
		// registration fires at most once and the handler may register the same id again.
		if(!callbacks.ContainsKey(callId)){
			return;
		}
		Debug.Log("[Native.Callback] key: " + callId + ", param: " + param);
		NativeCallback func = callbacks[callId];
		callbacks.Remove(callId);
		func(param);
	}

	private bool IsPlatInit(){
		return true;
	}

	// 检测网络设置 - WIFI, 2G3G, 离线
	public void CheckNetSettings(){
		// Unknown reachability values are treated as WiFi; GPRS is never picked here, only
		// HandShakeCheck switches into it.
		switch(iPhoneSettings.internetReachability){
		case iPhoneNetworkReachability.ReachableViaLocalAreaNetwork:
			Debug.Log("[Native.CheckNetSettings] WiFi");
			NetSetting = NetSettings.WIFI;
			break;
		case iPhoneNetworkReachability.ReachableViaCarrierDataNetwork:
			Debug.Log("[Native.CheckNetSettings] GPRS or 3G");
			NetSetting = NetSettings.G3;
			break;
		case iPhoneNetworkReachability.NotReachable:
			Debug.Log("[Native.CheckNetSettings] Not Reachable");
			NetSetting = NetSettings.NONE;
			break;
		default:
			Debug.Log("[Native.CheckNetSettings] default WiFi");
			NetSetting = NetSettings.WIFI;
			break;
		}
	}

	// 检测联网握手
	public void CheckNetAble(){
		// Resets the retry count and state and shows the connecting notice; with no network the
		// state goes straight to ENABLE, so the next Update shows the reconnect alert.
		handShakeCnt = 0;
		netState = NetState.NONE;
		NoticeUi.iNote(LocalLang.NetConst.CONNECTING);
		switch(NetSetting){
		case NetSettings.WIFI:
		case NetSettings.G3:
		case NetSettings.GPRS:
			HandShake();
			break;
		case NetSettings.NONE:
			netState = NetState.ENABLE;
			break;
		}
	}

	private void ReHandShke(JSONObject json){
		// Only GPRS sets a proxy before posting; the reply arrives through HandShakeRet.
		switch(NetSetting){
		case NetSettings.WIFI:
		case NetSettings.G3:
			break;
		case NetSettings.GPRS:
			HTTPBase.Proxy = new System.Net.WebProxy(Constants.gprs3gProxy);
			break;
		}
		HTTPBase.PostDataThread(UrlMgr.server, json, HandShakeRet);
	}

	private void HandShake(){
		JSONObject json = new JSONObject();
		// The handshake carries "m", "fp" and "ver_num"; with cookies on, fp is mirrored into a
		// cookie, and ver_num too except on iPhone.
		json.Add("m", "h");
		json.Add("fp", SwithPlat.HandShake());
		json.Add("ver_num", Constants.intInnerVer);
		if(ProtocolConstants.CookieConst.USE_COOKIE){
			HTTPBase.SetCookieVal("fp", SwithPlat.HandShake());
			if (!SwithPlat.isIPhone) {
				HTTPBase.SetCookieVal("ver_num", Constants.intInnerVer.ToString ());
			}
		}
		ReHandShke(json);
	}
	
	private void HandShakeRet(ResponseData data){
		// GPRS reads the HTTP status and raw response, other settings read the WWW error and text;
		// in both, an error or unparsable reply goes to HandShakeCheck and a stop message ends
		// processing.
		if(NetSetting == NetSettings.GPRS){
			switch(data.status){
			case System.Net.HttpStatusCode.OK:
				Debug.Log("[Native.HandShakeRet] OK ");
				JSONObject json = JSONObject.Parse(data.resp);
				if(json == null){
					Debug.Log("[Native.HandShakeRet] OK Parse JSON Error : " + data.resp);
					HandShakeCheck(data);
				}else{
					if(StopServer(json)){
						return;
					}
					if(json.RecdHasKey("amozon_pay")){
						SwithPlat.canBuy = json.GetRecd<string>("amozon_pay") == "1";
					}
					if(json.RecdHasKey("ignore_online")){
						Global.i.ignoreOnline = json.GetRecd<string>("ignore_online") == "1";
					}
					if (json.RecdHasKey("cdn_server_url")) {
						UrlMgr.cdnServer = CommonUtils.URLDecode(json.GetRecd<string>("cdn_server_url"));
					}
					// 修改Url　部分内容
					ParseHandshake(json);
					MobileNative.i.VerCompare(json);
					AdUi.setURL(json);
					SetUseCookie(json);
				}
				break;
			default:
				Debug.Log("[Native.HandShakeRet] status : " + data.status);
				HandShakeCheck(data);
				break;
			}
		}else{
			string wwwErr = data.www.error;
			if(!CommonUtils.IsEmpty(data.respError) || !CommonUtils.IsEmpty(wwwErr)){
				Debug.Log("[Native.HandShakeRet] data.respError : " + data.respError + ", data.www.error : " + wwwErr);
				HandShakeCheck(data);
			}else{
				Dictionary<string, string> headers = data.www.responseHeaders;
				Debug.Log("[Native.HandShakeRet] data.www.text : " + data.www.url + " - " + data.wwwText);
				Debug.Log("[Native.HandShakeRet] data.www.text : " + data.wwwText);
				JSONObject json = JSONObject.Parse(data.wwwText);
				if(json == null){
					HandShakeCheck(data);
				}else{
					if(StopServer(json)){
						return;
					}
					MobileNative.i.VerCompare(json);
					AdUi.setURL(json);
					SetUseCookie(json);
					// Only this non-GPRS path stores a cookie from the SET-COOKIE response header.
					if(headers.ContainsKey("SET-COOKIE")){
						string cookie = headers["SET-COOKIE"];
						Debug.Log("[Native.HandShakeRet] Cookie received");
						HTTPBase.SetCookie(cookie);
					}
					if(json.RecdHasKey("amozon_pay")){
						SwithPlat.canBuy = json.GetRecd<string>("amozon_pay") == "1";
					}
					if(json.RecdHasKey("ignore_online")){
						Global.i.ignoreOnline = json.GetRecd<string>("ignore_online") == "1";
					}
					if (json.RecdHasKey("cdn_server_url")) {
						UrlMgr.cdnServer = CommonUtils.URLDecode(json.GetRecd<string>("cdn_server_url"));
					}
					ParseHandshake(json);
				}
			}
		}
	}

	private void HandShakeCheck(ResponseData data){
		// WiFi retries on failures 1 to 3 and gives up on the 4th. Mobile data flips between G3
		// and GPRS on each failure, so attempts alternate between direct and proxy, and the 7th
		// failure sets ENABLE. NONE has no case, so nothing happens.
		switch(NetSetting){
		case NetSettings.WIFI:
			handShakeCnt++;
			Debug.Log("[Native.HandShakeRet] handShakeCnt: " + handShakeCnt);
			if(handShakeCnt > 3){
				netState = NetState.ENABLE;
			}else{
				ReHandShke(data.sendJson);
			}
			break;
		case NetSettings.G3:
			handShakeCnt++;
			NetSetting = NetSettings.GPRS;
			if(handShakeCnt > 6){
				netState = NetState.ENABLE;
			}else{
				ReHandShke(data.sendJson);
			}
			break;
		case NetSettings.GPRS:
			handShakeCnt++;
			NetSetting = NetSettings.G3;
			if(handShakeCnt > 6){
				netState = NetState.ENABLE;
			}else{
				ReHandShke(data.sendJson);
			}
			break;
		}
	}

	public void AlertNetEnable(bool isSetUpdFlag){
		// The flag is handed to Reconnect as its parameter; the other choice quits through
		// Tool.Quit.
		MsgConfirmUI.i.Alert(true, Reconnect, isSetUpdFlag, Tool.Quit, null, "10500");
	}
	
	public void Reconnect(object param){
		// CheckNet restarts the handshake; a true flag clears isChkNet so Update resumes polling
		// UpdNet, while false leaves polling off.
		bool isSetUpdFlag = (bool)param;
		CheckNet();
		NoticeUi.iNote(LocalLang.NetConst.CONNECTING);
		if(isSetUpdFlag){
			this.isChkNet = false;
		}
	}

	// 返回sdk平台登入信息
	public void MsgFromPlat(string param){
		IPlatform.IPlat.MsgFromPlat(param);
		DarkUi.i.isAct = false;
	}

	// 登入验证阶段出错
	public void LoginErr(string tip){
		LoginUi.iLoginErr(tip);
		// Also clears stored preferences through Tool.DelPrefs after showing the error.
		Tool.DelPrefs();
	}


	// 登录界面输入的帐号密码通过方法SaveIdPw传入
	public void LoadIdPw(){
		// Reads the "id" and "pw" preferences that SaveIdPw writes.
		LoadMgr.i.uId = Tool.GetStrPrefs ("id");
		LoadMgr.i.uPw = Tool.GetStrPrefs ("pw");
	}
	
	public void SaveIdPw(string id, string pw){
		LoadMgr.i.uId = id;
		LoadMgr.i.uPw = pw; 
		Tool.SetPrefs ("id", id);
		Tool.SetPrefs ("pw", pw);    
	}
	
	// 代用方法
	public void Logout(object param){
		Global.i.Logout(param);
	}
	
	// 好友邀请界面
	public void InviteFrd(string callId, NativeCallback callback){
		Debug.Log("[Native.InviteFrd] callId : " + callId);
		// A null callback leaves any handler already registered for callId in place.
		if(callback != null){
			callbacks[callId] = callback;
		}
		NativeToolParam param = new NativeToolParam();
		param.viewController = callId;
		MobileNative.i.InviteFrd(param);
	}

	// 获取骨头
	public void GetFreeBone(object param){
		MobileNative.i.GetFreeBone(param);
	}

	// 邀请好友用户信息
	public void InviteFrd(User u){
		MobileNative.i.InviteFrd(u);
	}

	// 跳转到關於我們頁面
	public void AboutUs(){
		Application.OpenURL (Constants.aboutUrl);
	}

	/*
	 * 用户行为统计
	 */
	public void UserInfo(string id, int lv, bool isBoy, string nick){
		NativeToolkitBinding.UserInfo(id, lv, isBoy, nick);
	}
	
	// 与服务端交互错误
	public void MarkErr(string errId, string msg, string cls){
		NativeToolkitBinding.MarkErr(errId, msg, cls);
	}

	// 事件开始, id是事件名
	public void MarkEvt(string evtId){
		NativeToolkitBinding.MarkEvt(evtId);
	}

	// 事件参数标记, id是事件名
	public void MarkParam(string evtId){
		NativeToolkitBinding.MarkParam(evtId);
	}

	// 添加事件参数, 对应上述事件
	public void AddMarkParam(string key, object val){
		NativeToolkitBinding.AddMarkParam(key, val);
	}

	// 选择图片
	public void ChooseImg(Transform tf, BagItem item){
		// A pick still pending is closed first, clearing chooseParas; the handler for "GetPhoto"
		// is then replaced.
		if(callbacks.ContainsKey("GetPhoto")){
			ChooseOk("close");
		}
		string path = BagMgr.i.ConcatPath(item);
		PicViewUi.i.isAct = false;
		chooseParas = new object[]{tf, item, path};
		callbacks["GetPhoto"] = ChooseOk;
		Debug.Log("[Native.ChooseImg] " + item.key);
		// The picked image is written to rwPath plus the item's path at the item's width and
		// height.
		NativeToolkitBinding.ChooseImg(rwPath + path, item.std.hw, item.std.vw);
	}

	public void ChooseOk(object param){
		string str = param as string;
		// "close" only clears the saved parameters; any other string is taken as the path of the
		// local image to use.
		if(str == "close"){
			chooseParas = null;
			return;
		}
		Transform tf = chooseParas[0] as Transform;
		BagItem item = chooseParas[1] as BagItem;
		string path = chooseParas[2] as string;
		item.path = path;
		// Bumping the version before building the message lets ConcatPaintPosi and the cache entry
		// use the new version.
		item.ver++;
		JSONObject jsonObj = new JSONObject();
		string posi = BagMgr.i.ConcatPaintPosi(item, item.ver);
		jsonObj.Add("m", "u");
		jsonObj.Add("cmd", "13");
		jsonObj.Add("p", posi);
		jsonObj.Add("item_id", item.sId);
		jsonObj.Add("item_idx", item.idx);
		jsonObj.Add("item_p", item.path);
		GameUtils.UploadImg(str, jsonObj);

		// The old cached image is dropped before the upload's display step; with no transform
		// nothing is shown.
		HeadImgManager.DelData(item.path);
		if(tf == null || item.path == null){
			return;
		}
		ImgData data = HeadImgManager.AddData(item.path, item.path, item.ver);
		object[] objs = new object[]{tf, data};
		GameUtils.StartGetLocalWWW(str, GetPhotoImg, objs);
		// Clears chooseParas once the local image load has started; the objs array already holds
		// what GetPhotoImg needs.
		ChooseOk("close");
	}

	public void GetPhotoImg(WWW www, object param){
		object[] objs = param as object[];
		Transform tf = objs[0] as Transform;
		ImgData data = objs[1] as ImgData;
		Texture2D tt = GameUtils.GetImgToData(data, www);
		// Writes to the second material, so the renderer needs at least two materials.
		tf.renderer.materials[1].mainTexture = tt;
	}

	// 去AppStore看商情
	public void ChkBusi(){
		Debug.Log("[Native.ChkBusi]");
		MobileNative.i.ChkBusi();
	}

	// 呼叫Native代碼(配合JAVA代碼的static擴展方法)
	// method為方法名, param為可變參數
	public void CallNative(string method, params object[] param){
		MobileNative.i.CallNative(method, param);
	}

	// 讀寫資料存储路径
	public bool HasSDCard(){
		// FreshRwPath relies on this to decide where Android writes its files.
		return MobileNative.i.HasSDCard();
	}
	
	public string GetExternalStorageDirectory(){
		return MobileNative.i.GetExternalStorageDirectory();
	}
	
	public string GetWriteFileDir(){
		return MobileNative.i.GetWriteFileDir();
	}

	// PCM播放
	public void PCMStart(){
		MobileNative.i.PCMStart();
	}
	
	public void PCMStop(){
		MobileNative.i.PCMStop();
	}
	
	public void PCMPlay(){
		MobileNative.i.PCMPlay();
	}

	public bool IsWebPlayer(){
		// Returns false on every platform; platform checks elsewhere use myPlat instead.
		return false;
	}

	public bool IgnoreItem(string itemId){
		return MobileNative.i.IgnoreItem(itemId);
	}

	public bool IgnoreOnlineItem(string itemId){
		return MobileNative.i.IgnoreOnlineItem(itemId);
	}

	// OPPO平台用
	public void LoginOppo(){
		MobileNative.i.LoginOppo();
	}

	public void DoOppoBuy(string amount, string callBackUrl, string partnerOrder, string productDesc, 
	                      string productName, string type, string count){
		MobileNative.i.DoOppoBuy(amount, callBackUrl, partnerOrder, productDesc, productName, type, count);
	}

	public void ReloginOppo(){
		MobileNative.i.ReloginOppo();
	}

	public bool IsEditor(){
		// Returns false on every platform, even though Awake sets myPlat to EDITOR in the editor.
		return false;
	}

	public void Faq(){
		Application.OpenURL(Constants.faqUrl);
	}
}
