/*
 * Routes the shared web platform feed and cookie calls through the Facebook SDK. GetInstance
 * lazily builds one instance, gives it an FBApiClient and a fresh PlatformData, and SubLogout
 * drops it so the next GetInstance starts over. PublishFeed fills the feed templates from feedDict
 * with the caller's arguments and posts them with FB.Feed when a user is logged in. CallBackFeed
 * reports success once the reply carries a post id. Most other platform hooks are left empty.
 */
using UnityEngine;
using Facebook;

public class FBPlatform : IWebPlatform
{
	private static FBPlatform instance;

	public string openid;
	public string openkey;
	public string pf;
	public string pfkey;
	
	private FBPlatform(){
	}
	
	public static FBPlatform GetInstance()
	{
		if (instance == null)
		{
			instance = new FBPlatform();
			instance.Init();
		}
		return instance;
	}
	
	public static void SubLogout()
	{
		instance = null;
	}
	
	private void Init()
	{
		this.ApiClient = new FBApiClient();
		SetPlatData(new PlatformData());
	}
	
	public override void SetPlatformInfo(JSONObject json){
		// The incoming json is not read; the only effect is setting Native.i.myPlat.
		Native.i.myPlat = MyPlat.WEB_QQ;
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
		// The cookie goes to the base class first and is then handed to the page's SetUnityCookie
		// function.
		Native.i.JSCall("SetUnityCookie",val);
	}

	public override void GetFriendsInfo(JSONObject json){
	}

	public override void PublishFeed(string feedId, params string[] argus){
		if (feedDict[feedId] == null)
			return;
		string msg = feedDict[feedId].Message;
		string img = feedDict[feedId].Image;
		switch (feedId){
		case FEED_ID_GETDOG:
			// argus[0] is a one-based dog number used both in the image template and as an index,
			// so "3" picks Constants.DOG_NAMES[2].
			img = string.Format(img, argus[0]);
			msg = string.Format(msg, Constants.DOG_NAMES[int.Parse(argus[0]) - 1]);
			break;
		case FEED_ID_ACHIEVEMENT:
			msg = string.Format(msg, argus[0]);
			img = string.Format(img, argus[1]);
			break;
		case FEED_ID_GROWUP:
		case FEED_ID_SICK:
		case FEED_ID_REHAB:
			msg = string.Format(feedDict[feedId].Message, argus[0]);
			break;
		case FEED_ID_GETGIFT:
			msg = string.Format(feedDict[feedId].Message,argus[0],argus[1]);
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
		// When no user is logged in, the formatted feed is dropped without any notice.
		if (FB.IsLoggedIn)
		{
			// The template image is a file name placed under the feed folder of the download
			// server.
			string imgUrl = UrlMgr.downServer + "feed/" + img;
			Debug.Log("[FBPlatform.PublishFeed] imgUrl:" + imgUrl);
			FB.Feed(
				 FB.UserId,
				 FBApiConfig.APP_URL + FB.AppId,
				 feedDict[feedId].Name,
				 feedDict[feedId].Caption,
				 msg + feedDict[feedId].Description,
				 imgUrl,
				 null,
				 null,
				 null,
				 null,
				 null,
				 CallBackFeed
				 );
		}
	}
	
	private void CallBackFeed(FBResult result){
		Debug.Log("[FBPlatform.CallBackFeed] Text: " + result.Text);
		// The success notice appears only when there is no error, the reply text is non-empty and
		// its post_id field is present.
		if (result != null && Tool.IsEmpty(result.Error) && !Tool.IsEmpty(result.Text))
		{
			JSONObject json = JSONObject.Parse(result.Text);
			string payid = json.GetRecd<string>("post_id");
			if (!Tool.IsEmpty(payid))
			{
				NoticeUi.iNote(LocalLang.PUBLISH_FB_SUC);
			}
		}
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
