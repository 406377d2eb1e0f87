// Stand-in for the Facebook SDK for Unity (FB, FBResult, namespace Facebook): no one is signed in, and a feed post
// answers that it was not sent.
using System.Collections.Generic;
using Facebook;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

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

	public static void Logout() { }

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties,
		FacebookDelegate callback)
	{
		if (callback != null) callback(new FBResult("", "not sent: not signed in to Facebook"));
	}
}
