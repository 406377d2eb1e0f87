using UnityEngine;

/// <summary>
/// The Sina Weibo game site: its page signs the player in, shows the feed dialog and keeps the achievements.
/// </summary>
public class SinaPlatform : IWebPlatform
{
	private static SinaPlatform instance;

	private SinaPlatform() {}

	public static SinaPlatform GetInstance()
	{
		if (instance == null)
		{
			instance = new SinaPlatform();
			instance.SetPlatData(new PlatformData());
		}
		return instance;
	}

	public static void SubLogout()
	{
		instance = null;
	}

	// {"plat":"xl", "m":"lg", "uid":..., "token":...} from the page once the player is signed in.
	public override void SetPlatformInfo(JSONObject json)
	{
		if (json.GetRecd<string>("m") != "lg")
			return;
		Native.i.platCmd = "7";
		Native.i.myPlat = MyPlat.WEB_SINA;
		LoadMgr.i.uId = json.GetRecd<string>("uid");
		LoadMgr.i.uPw = json.GetRecd<string>("token");
		Native.i.ChkBusi();
	}

	public override void PublishFeed(string feedId, params string[] argus)
	{
		if (!feedDict.ContainsKey(feedId))
			return;
		FeedItem fi = feedDict[feedId];
		string msg = FeedMsg(feedId, argus);
		string img = FeedImg(feedId, argus);
		Native.i.JSCall("FeedDialog", fi.Name, fi.Caption, msg, fi.Description, UrlMgr.downServer + "feed/" + img, fi.Action_name);
	}

	// Unlocks achievement id at level lvl on the site.
	public void SetAchievements(int id, int lvl)
	{
		Native.i.JSCall("SetAchievements", id, lvl);
	}
}
