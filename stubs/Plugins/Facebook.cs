// Stand-in for the Facebook SDK for Unity (FB, FBResult, namespace Facebook): it starts at once, no one is signed in
// (a login answers so), a feed post answers that it was not sent and a payment that it was not paid.
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();

	public class FBResult
	{
		public FBResult(string text, string error) { Text = text; Error = error; }
		public string Text { get; private set; }
		public string Error { get; private set; }
	}
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return ""; } }
	public static string AppId { get { return ""; } }
	public static string AccessToken { get { return ""; } }

	public static void Init(InitDelegate onInitComplete)
	{
		if (onInitComplete != null) onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult("", "not signed in to Facebook"));
	}

	public static void Logout() { }

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
		FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult("", "not sent: not signed in to Facebook"));
	}

	public static class Canvas
	{
		public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
			string requestId, string pricepointId, string testCurrency, FacebookDelegate callback)
		{
			if (callback != null) callback(new FBResult("", "not paid: not signed in to Facebook"));
		}
	}
}
