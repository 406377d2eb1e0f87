using Facebook;

/// <summary>
/// Calls the Facebook Graph API. The player's access token authorizes each call, so no signature is asked of the
/// game server.
/// </summary>
public class FBApiClient : ApiClient {
	public override void AddParams(JSONObject json) {
		json.Add("access_token", FB.AccessToken);
	}

	public override void CallMethod(string methodName, JSONObject json, PlatformCallBack callback) {
		json.JustAdd("method", methodName);
		AddParams(json);
		if (callback != null) {
			callbackDict[methodName] = callback;
		}
		HTTPBase.PostDataThread(FBApiConfig.GRAPH_URL + methodName, json, new ResponseExecute(CallMethodCallBack));
	}

	public override void GetSigCallBack(ResponseData data) {
	}
}
