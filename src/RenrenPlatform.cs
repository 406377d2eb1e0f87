using UnityEngine;

/// <summary>
/// The Renren web site: its page signs the player in and the feeds go out through the Renren API, signed by the
/// game server (RenrenApiClient).
/// </summary>
public class RenrenPlatform : IWebPlatform
{
	private static RenrenPlatform instance;

	private RenrenPlatform() {}

	public static RenrenPlatform GetInstance()
	{
		if (instance == null)
		{
			instance = new RenrenPlatform();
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
		this.ApiClient = new RenrenApiClient();
		SetPlatData(new PlatformData());
	}

	// {"plat":"rr", "m":"lg", "uid":..., "session_key":...} from the page once the player is signed in.
	public override void SetPlatformInfo(JSONObject json)
	{
		if (json.GetRecd<string>("m") != "lg")
			return;
		string uid = json.GetRecd<string>("uid");
		string sessionKey = json.GetRecd<string>("session_key");
		RenrenAPIValidation.AddField(RenrenAPIValidation.UID, uid);
		RenrenAPIValidation.AddField(RenrenAPIValidation.SESSION_KEY, sessionKey);
		Native.i.platCmd = "6";
		Native.i.myPlat = MyPlat.WEB_RR;
		LoadMgr.i.uId = uid;
		LoadMgr.i.uPw = sessionKey;
		Native.i.ChkBusi();
	}

	public override void PublishFeed(string feedId, params string[] argus)
	{
		if (!feedDict.ContainsKey(feedId))
			return;
		FeedItem fi = feedDict[feedId];
		string msg = FeedMsg(feedId, argus);
		string img = FeedImg(feedId, argus);
		ApiClient.AddParam(RenrenAPIConfig.METHOD_PUBLISH_FEED,
			"name", fi.Name, "description", fi.Description, "url", RenrenAPIConfig.APP_URL,
			"image", UrlMgr.downServer + "feed/" + img, "caption", fi.Caption,
			"action_name", fi.Action_name, "action_link", RenrenAPIConfig.APP_URL, "message", msg);
		ApiClient.CallMethod(RenrenAPIConfig.METHOD_PUBLISH_FEED, GameUtils.GetJSONObject("rr", "1"), PublishFeedExecute);
	}
}
