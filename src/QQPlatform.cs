/*
 * Handles QQ web logins and feed publishing for the shared web platform layer. GetInstance lazily
 * builds one instance with a QQApiClient and a fresh PlatformData, and SubLogout discards it.
 * SetPlatformInfo reads the m field. A lg message stores the openid, openkey, pf and pfkey
 * credentials and starts the login check, while buyok reports a purchase to the game server.
 * PublishFeed fills the feed templates and hands them to the page's FeedDialog script.
 */
using UnityEngine;
using Facebook;

public class QQPlatform : IWebPlatform

{
	private static QQPlatform instance;
	
	public string openid;
	public string openkey;
	public string pf;
	public string pfkey;

	private QQPlatform(){
	}
	
	public static QQPlatform GetInstance()
	{
		if (instance == null) {
			instance = new QQPlatform ();
			instance.Init ();
		}
		return instance;
	}
	
	public static void SubLogout()
	{
		instance = null;
	}
	
	private void Init()
	{
		this.ApiClient = new QQApiClient();
		SetPlatData(new PlatformData());
	}
    
	public override void SetPlatformInfo(JSONObject json) {
        string action = json.GetRecd<string>("m");
		Debug.Log ("QQPlatForm:" + action);
		switch(action)
		{
		case "buyok":
			// Sends p=qq with req_type 1; no other field of the incoming message is read.
			GameUtils.SendMsg ("p","qq", "req_type","1");
			break;
		case "lg":
			//platform login success
			string openid = json.GetRecd<string>("openid");
			string openkey = json.GetRecd<string>("openkey");
			string platform = json.GetRecd<string>("pf");
			string pfkey = json.GetRecd<string>("pfkey");
			this.openid = openid;
			this.openkey = openkey;
			this.pf = platform;
			this.pfkey = pfkey;
			
			Debug.Log ("QQ user login  " + openid + " " + platform);
			
			// 201 matches the code that PlatformServerMsg accepts and that ChkPlatFrds sends as fp
			// for QQ.
			Native.i.platCmd = "201";
			Native.i.myPlat = MyPlat.WEB_QQ;
			LoadMgr.i.uId = openid;
			// The password field joins key and platform with one space, so openkey abc and pf xyz
			// give "abc xyz".
			LoadMgr.i.uPw = openkey + " "+platform;
			Debug.Log("Native.i.platCmd="+Native.i.platCmd+" Native.i.myPlat="+Native.i.myPlat+" LoadMgr.i.uId="+LoadMgr.i.uId);
			Native.i.ChkBusi();
			break;
		}
	}
	
	public override void SetPlatformServerInfo(JSONObject json)
	{
	}
	
	public override void GetInfo(JSONObject json){
	}

	public override void GetFriendsId(JSONObject json){
	}
	
	public override void SetCookie(string val)
	{
		base.SetCookie(val);
		Native.i.JSCall("SetUnityCookie",val);
	}

	public override void GetFriendsInfo(JSONObject json){
	}
	
	
	public override void PublishFeed(string feedId, params string[] argus){
		if (feedDict[feedId] == null)
			return;
		string msg = feedDict[feedId].Message;
		string img = feedDict[feedId].Image;
		
		// The Renren app URL serves as both link arguments of the dialog.
		string t_url = RenrenAPIConfig.APP_URL;
		
		switch(feedId)
		{
		case FEED_ID_GETDOG:
			img = string.Format(img,argus[0]);
			// argus[0] is a one-based dog number, so "1" selects Constants.DOG_NAMES[0].
			msg = string.Format(msg, Constants.DOG_NAMES[int.Parse(argus[0]) - 1]);
			break;
		case FEED_ID_ACHIEVEMENT:
			msg = string.Format(msg, argus[0]);
			img = string.Format(img, argus[1]);
			break;
		case FEED_ID_GROWUP:	
		case FEED_ID_SICK:
		case FEED_ID_REHAB:
			msg = string.Format(feedDict[feedId].Message,argus[0]);
			break;
		case FEED_ID_GETGIFT:
			msg = string.Format(feedDict[feedId].Message,argus[0],argus[1]);
			// Gift feeds need three arguments; the third names the image.
			img = string.Format(img,argus[2]);
			break;
		case FEED_ID_BREAKRECORD:
			msg = string.Format(feedDict[feedId].Message,argus[0],argus[1]);
			break;
		case FEED_ID_GUIDEEND:
			msg = string.Format(feedDict[feedId].Message,argus[0]);
			break;
		case FEED_ID_EARN1000:
			msg = string.Format(feedDict[feedId].Message,argus[0],argus[1]);
			break;
		case FEED_ID_ACTIVEUNLOCK:
			msg = string.Format(feedDict[feedId].Message,argus[0]);
			img = string.Format(img,argus[1]);
			break;
		default:
			msg = string.Format (feedDict[feedId].Message, argus);
			break;
		}
        
		// The arguments go in this order: link, message, name, caption, description, action name,
		// the link again, then the image file name.
		Native.i.JSCall("FeedDialog", t_url, msg,
						feedDict[feedId].Name, feedDict[feedId].Caption,
				        feedDict[feedId].Description, feedDict[feedId].Action_name,
						t_url,img);
	}
	
	public override void PublishStatus(string status){
	}
	
	public void SubmitOrder(ResponseData data){
		Debug.Log("SubmitOrder " + data.wwwText);
	}
	
	public override void PayRegOrder(string id)
	{
	}
	
	public override void PayRegOrderCallback(JSONObject json, JSONObject preJson)
	{
	}
}
