// Stand-in for the UniWeibo (Sina Weibo) SDK: no token is valid and no login succeeds, so no one is signed in; a
// status or picture post answers that it was not sent.
using System;
using UniWeibo.Entities.status;

namespace UniWeibo
{
	public enum TokenResult { Success, Invalid }

	public class WeiboException : Exception
	{
		public WeiboException(string message) : base(message) { }
	}

	public class OAuth
	{
		public OAuth(string appKey, string appSecret, string accessToken, string callbackUrl)
		{
			AccessToken = accessToken;
			CallbackUrl = callbackUrl;
		}

		public string AccessToken { get; private set; }
		public string CallbackUrl { get; set; }

		public TokenResult VerifierAccessToken() { return TokenResult.Invalid; }
		public bool ClientLogin(string userName, string password) { return false; }
	}

	public class Client
	{
		public Client(OAuth oauth) { API = new WeiboAPI(); }

		public WeiboAPI API { get; private set; }

		// Runs the call (here at once) and hands its outcome to the callback.
		public void AsyncInvoke<T>(Func<T> invoker, Action<AsyncCallback<T>> callback)
		{
			var result = new AsyncCallback<T>();
			try { result.Data = invoker(); result.IsSuccess = true; }
			catch (Exception e) { result.Error = e; }
			if (callback != null) callback(result);
		}
	}

	public class AsyncCallback<T>
	{
		public bool IsSuccess { get; internal set; }
		public T Data { get; internal set; }
		public Exception Error { get; internal set; }
	}

	public class WeiboAPI
	{
		public StatusesAPI Statuses { get; } = new StatusesAPI();
	}

	public class StatusesAPI
	{
		public Entity Update(string status, float lat, float lon, string annotations)
		{
			throw new WeiboException("not sent: not signed in to Weibo");
		}

		public Entity Upload(string status, byte[] pic, float lat, float lon, string annotations)
		{
			throw new WeiboException("not sent: not signed in to Weibo");
		}
	}
}

namespace UniWeibo.Entities.status
{
	public class Entity
	{
		public string CreatedAt { get; set; }
	}
}
