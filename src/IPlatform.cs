using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The platform the player is on: the social site or store SDK the game talks to for sign-in, friends, feeds and
/// payment. IPlat gives the current one; the members do nothing where the platform has nothing to do.
/// </summary>
public abstract class IPlatform
{
	public const string FEED_ID_GETDOG = "get_dog";
	public const string FEED_ID_ACHIEVEMENT = "get_achievement";
	public const string FEED_ID_GROWUP = "dog_growup";
	public const string FEED_ID_SICK = "dog_sick";
	public const string FEED_ID_REHAB = "dog_rehabilitation";
	public const string FEED_ID_GETGIFT = "get_gift";
	public const string FEED_ID_BREAKRECORD = "break_record";
	public const string FEED_ID_GUIDEEND = "guide_end";
	public const string FEED_ID_EARN1000 = "earn_1000";
	public const string FEED_ID_ACTIVEUNLOCK = "active_unlock";

	// The feeds of xml/lang/feed by id.
	protected static Dictionary<string, FeedItem> feedDict = new Dictionary<string, FeedItem>();

	protected IPlatform() {}

	/// <summary>
	/// The current platform: the Android channel's SDK where the build has one, else the web platform (the default
	/// one on the editor and the stores).
	/// </summary>
	public static IPlatform IPlat {
		get {
			if (SwithPlat.IsOPPO()) {
				return AndroidOppoPlatform.GetInstance();
			}
			if (SwithPlat.Is360()) {
				return Android360Platform.GetInstance();
			}
			if (SwithPlat.IsMinu()) {
				return AndroidMinuPlatform.GetInstance();
			}
			return IWebPlatform.IWebPlat;
		}
	}

	public static string xml {
		set {
			feedDict.Clear();
			XmlNode xn = XMLFactory.ParseXML(value);
			foreach (XmlNode node in xn.ChildNodes) {
				string id = null;
				FeedItem item = new FeedItem();
				foreach (XmlAttribute at in node.Attributes) {
					switch (at.Name) {
					case "id": id = at.Value; break;
					case "name": item.Name = at.Value; break;
					case "caption": item.Caption = at.Value; break;
					case "message": item.Message = at.Value; break;
					case "description": item.Description = at.Value; break;
					case "image": item.Image = at.Value; break;
					case "action_name": item.Action_name = at.Value; break;
					}
				}
				feedDict[id] = item;
			}
		}
	}

	// A feed's message: its values in order, the dog's name for a new dog.
	protected static string FeedMsg(string feedId, string[] argus) {
		FeedItem fi = feedDict[feedId];
		if (feedId == FEED_ID_GETDOG) {
			return string.Format(fi.Message, Constants.DOG_NAMES[int.Parse(argus[0]) - 1]);
		}
		return string.Format(fi.Message, argus);
	}

	// A feed's picture: named after the dog type, the achievement or level, or the gift's item.
	protected static string FeedImg(string feedId, string[] argus) {
		string img = feedDict[feedId].Image;
		switch (feedId) {
		case FEED_ID_GETDOG:
			return string.Format(img, argus[0]);
		case FEED_ID_ACHIEVEMENT:
		case FEED_ID_ACTIVEUNLOCK:
			return string.Format(img, argus[1]);
		case FEED_ID_GETGIFT:
			return string.Format(img, argus[2]);
		}
		return img;
	}

	public static void LogoutGC() {
		IWebPlatform.Logout();
		DftWebPlat.SubLogout();
		RenrenPlatform.SubLogout();
		SinaPlatform.SubLogout();
		QQPlatform.SubLogout();
		FBPlatform.SubLogout();
		PlgWebPlat.SubLogout();
		AndroidOppoPlatform.SubLogout();
		Android360Platform.SubLogout();
		AndroidMinuPlatform.SubLogout();
	}

	public PlatformData PlatData {
		get { return GetPlatData(); }
	}

	protected virtual PlatformData GetPlatData() {
		return null;
	}

	// A message from the platform's SDK or page (sign-in answers, friends).
	public virtual void MsgFromPlat(string val) {
		Debug.Log("[IPlatform.MsgFromPlat] " + val);
	}

	// An Android store SDK's sign-in answer ({"m":"lg","rs":"1","uid":...,"token":...}, rs "0" when not signed in):
	// not signed in goes back to the entry step; signed in logs in to the game with the id and token, for plat
	// (NONE: the platform stays as it is).
	protected static bool SdkLogIn(string val, MyPlat plat, out string uid, out string token) {
		uid = token = null;
		JSONObject json = JSONObject.Parse(val);
		if (json == null || json.GetRecd<string>("m") != "lg")
			return false;
		if (json.GetRecd<string>("rs") != "1") {
			LoginUi.iActStep(LoginStep.Entry);
			return false;
		}
		uid = json.GetRecd<string>("uid");
		token = json.GetRecd<string>("token");
		if (plat != MyPlat.NONE)
			LoginAction.i.tempPlat = plat;
		LogIn(uid, token);
		return true;
	}

	// Logs in to the game with a platform's id and token.
	public static void LogIn(string uid, string token) {
		LoadMgr.i.uId = uid;
		LoadMgr.i.uPw = token;
		LoginAction.i.ReqLogin(false, uid, token);
	}

	// The game server's answer to a login, for the platform to act on.
	public virtual void PlatformServerMsg(JSONObject json) {}

	public virtual void SetPlatformServerInfo(JSONObject json) {}

	// The login cookie, for platforms whose page keeps it.
	public virtual void SetCookie(string val) {}

	public virtual void ChkPlatFrds() {}

	public virtual void PublishFeed(string feedId, params string[] argus) {}

	public virtual void PublishFeedExecute(JSONObject json, JSONObject preJson) {}

	public virtual void PublishStatus(string status) {}

	public virtual void PublishStatusExecute(JSONObject json, JSONObject preJson) {}

	public virtual void PayRegOrder(string id) {}

	public virtual void PayRegOrderCallback(JSONObject json, JSONObject preJson) {}
}
